// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Globalization;

namespace Tecnomatix.Engineering
{
    /// <summary>A 3D vector (mm for positions, radians for rotations).</summary>
    public class TxVector
    {
        private double m_dX;
        private double m_dY;
        private double m_dZ;

        public TxVector()
        {
        }

        public TxVector(double x, double y, double z)
        {
            m_dX = x;
            m_dY = y;
            m_dZ = z;
        }

        public TxVector(TxVector other)
        {
            m_dX = other.m_dX;
            m_dY = other.m_dY;
            m_dZ = other.m_dZ;
        }

        public double X
        {
            get { return m_dX; }
            set { m_dX = value; }
        }

        public double Y
        {
            get { return m_dY; }
            set { m_dY = value; }
        }

        public double Z
        {
            get { return m_dZ; }
            set { m_dZ = value; }
        }

        /// <summary>Scales the vector to length 1 (a zero vector stays zero).</summary>
        public void Normalize()
        {
            double length = Math.Sqrt(DotProduct(this, this));
            if (length > 0.0)
            {
                m_dX /= length;
                m_dY /= length;
                m_dZ /= length;
            }
        }

        public static double DotProduct(TxVector a, TxVector b)
        {
            return a.m_dX * b.m_dX + a.m_dY * b.m_dY + a.m_dZ * b.m_dZ;
        }

        public static TxVector CrossProduct(TxVector a, TxVector b)
        {
            return new TxVector(a.m_dY * b.m_dZ - a.m_dZ * b.m_dY,
                                a.m_dZ * b.m_dX - a.m_dX * b.m_dZ,
                                a.m_dX * b.m_dY - a.m_dY * b.m_dX);
        }

        public static TxVector operator +(TxVector a, TxVector b)
        {
            return new TxVector(a.m_dX + b.m_dX, a.m_dY + b.m_dY, a.m_dZ + b.m_dZ);
        }

        public static TxVector operator -(TxVector a, TxVector b)
        {
            return new TxVector(a.m_dX - b.m_dX, a.m_dY - b.m_dY, a.m_dZ - b.m_dZ);
        }

        public static TxVector operator -(TxVector a)
        {
            return new TxVector(-a.m_dX, -a.m_dY, -a.m_dZ);
        }

        public static TxVector operator *(TxVector a, double d)
        {
            return new TxVector(a.m_dX * d, a.m_dY * d, a.m_dZ * d);
        }

        public static TxVector operator *(double d, TxVector a)
        {
            return a * d;
        }

        public static TxVector operator /(TxVector a, double d)
        {
            return new TxVector(a.m_dX / d, a.m_dY / d, a.m_dZ / d);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", m_dX, m_dY, m_dZ);
        }
    }
}
