// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Globalization;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A 4x4 homogeneous transformation: a rotation and a translation (mm), angles in radians.
    /// </summary>
    public class TxTransformation
    {
        /// <summary>How a rotation vector is read.</summary>
        public enum TxRotationType
        {
            /// <summary>Roll, pitch, yaw about the fixed X, Y, Z axes: R = Rz(Z) * Ry(Y) * Rx(X).</summary>
            RPY_XYZ,
            /// <summary>Same as RPY_XYZ.</summary>
            rpyXYZ = RPY_XYZ,
            /// <summary>Same as RPY_XYZ.</summary>
            RPY = RPY_XYZ,
            /// <summary>Same as RPY_XYZ.</summary>
            Cartesian = RPY_XYZ,
            /// <summary>About the fixed Z, Y, X axes: R = Rx(X) * Ry(Y) * Rz(Z).</summary>
            RPY_ZYX = 10,
            /// <summary>About the moving X, Y, Z axes: R = Rx(X) * Ry(Y) * Rz(Z).</summary>
            XYZ_INTRINSIC = RPY_ZYX,
            /// <summary>Euler angles: R = Rz(X) * Ry(Y) * Rz(Z).</summary>
            EulerZYZ = 20,
            /// <summary>A rotation vector: the axis scaled by the angle.</summary>
            Vector = 30
        }

        private readonly double[,] m_m = new double[4, 4];

        public TxTransformation()
        {
            SetIdentity();
        }

        public TxTransformation(TxTransformation other)
        {
            Array.Copy(other.m_m, m_m, 16);
        }

        public TxTransformation(TxVector translation, TxVector rotation, TxRotationType rotationType)
        {
            SetIdentity();
            SetRotation(RotationMatrix(rotation ?? new TxVector(), rotationType));
            Translation = translation ?? new TxVector();
        }

        public double this[int row, int column]
        {
            get { return m_m[row, column]; }
            set { m_m[row, column] = value; }
        }

        public TxVector Translation
        {
            get { return new TxVector(m_m[0, 3], m_m[1, 3], m_m[2, 3]); }
            set
            {
                m_m[0, 3] = value.X;
                m_m[1, 3] = value.Y;
                m_m[2, 3] = value.Z;
            }
        }

        /// <summary>The rotation as roll, pitch, yaw about the fixed X, Y, Z axes.</summary>
        public TxVector RotationRPY_XYZ
        {
            get
            {
                double pitch = Math.Atan2(-m_m[2, 0], Math.Sqrt(m_m[0, 0] * m_m[0, 0] + m_m[1, 0] * m_m[1, 0]));
                double cosPitch = Math.Cos(pitch);
                if (Math.Abs(cosPitch) > 1e-9)
                {
                    return new TxVector(Math.Atan2(m_m[2, 1], m_m[2, 2]), pitch, Math.Atan2(m_m[1, 0], m_m[0, 0]));
                }
                double roll = pitch > 0 ? Math.Atan2(m_m[0, 1], m_m[1, 1]) : Math.Atan2(-m_m[0, 1], m_m[1, 1]);
                return new TxVector(roll, pitch, 0.0);
            }
            set { SetRotation(RotationMatrix(value, TxRotationType.RPY_XYZ)); }
        }

        /// <summary>The rotation as Euler Z, Y, Z angles.</summary>
        public TxVector RotationEulerZYZ
        {
            get
            {
                double y = Math.Atan2(Math.Sqrt(m_m[0, 2] * m_m[0, 2] + m_m[1, 2] * m_m[1, 2]), m_m[2, 2]);
                if (Math.Abs(Math.Sin(y)) > 1e-9)
                {
                    return new TxVector(Math.Atan2(m_m[1, 2], m_m[0, 2]), y, Math.Atan2(m_m[2, 1], -m_m[2, 0]));
                }
                double z = y < Math.PI / 2 ? Math.Atan2(m_m[1, 0], m_m[0, 0]) : Math.Atan2(m_m[1, 0], m_m[1, 1]);
                return new TxVector(0.0, y, z);
            }
        }

        /// <summary>The inverse matrix (general 4x4 inverse).</summary>
        public TxTransformation Inverse
        {
            get
            {
                double[,] a = new double[4, 8];
                for (int r = 0; r < 4; r++)
                {
                    for (int c = 0; c < 4; c++)
                    {
                        a[r, c] = m_m[r, c];
                    }
                    a[r, r + 4] = 1.0;
                }
                for (int col = 0; col < 4; col++)
                {
                    int pivot = col;
                    for (int r = col + 1; r < 4; r++)
                    {
                        if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
                        {
                            pivot = r;
                        }
                    }
                    if (Math.Abs(a[pivot, col]) < 1e-15)
                    {
                        throw new InvalidOperationException("The transformation cannot be inverted.");
                    }
                    for (int c = 0; c < 8; c++)
                    {
                        double t = a[col, c];
                        a[col, c] = a[pivot, c];
                        a[pivot, c] = t;
                    }
                    double p = a[col, col];
                    for (int c = 0; c < 8; c++)
                    {
                        a[col, c] /= p;
                    }
                    for (int r = 0; r < 4; r++)
                    {
                        if (r != col && a[r, col] != 0.0)
                        {
                            double f = a[r, col];
                            for (int c = 0; c < 8; c++)
                            {
                                a[r, c] -= f * a[col, c];
                            }
                        }
                    }
                }
                TxTransformation inv = new TxTransformation();
                for (int r = 0; r < 4; r++)
                {
                    for (int c = 0; c < 4; c++)
                    {
                        inv.m_m[r, c] = a[r, c + 4];
                    }
                }
                return inv;
            }
        }

        /// <summary>Transforms a point: M * (v, 1).</summary>
        public TxVector Transform(TxVector point)
        {
            return new TxVector(m_m[0, 0] * point.X + m_m[0, 1] * point.Y + m_m[0, 2] * point.Z + m_m[0, 3],
                                m_m[1, 0] * point.X + m_m[1, 1] * point.Y + m_m[1, 2] * point.Z + m_m[1, 3],
                                m_m[2, 0] * point.X + m_m[2, 1] * point.Y + m_m[2, 2] * point.Z + m_m[2, 3]);
        }

        /// <summary>
        /// Mirrors the frame through the plane; the frame is then flipped in its own flipPlane so that it
        /// stays right-handed.
        /// </summary>
        public void MirrorByPlane(TxPlaneData plane, Tx3DPlane flipPlane)
        {
            TxVector n = new TxVector(plane.Normal);
            n.Normalize();
            double[] nn = { n.X, n.Y, n.Z };
            double[,] mirror = new double[3, 3];
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    mirror[r, c] = (r == c ? 1.0 : 0.0) - 2.0 * nn[r] * nn[c];
                }
            }
            double[] flip = { 1.0, 1.0, 1.0 };
            switch (flipPlane)
            {
                case Tx3DPlane.YZ: flip[0] = -1.0; break;
                case Tx3DPlane.XZ: flip[1] = -1.0; break;
                case Tx3DPlane.XY: flip[2] = -1.0; break;
            }
            double[,] rot = new double[3, 3];
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    double s = 0.0;
                    for (int k = 0; k < 3; k++)
                    {
                        s += mirror[r, k] * m_m[k, c];
                    }
                    rot[r, c] = s * flip[c];
                }
            }
            TxVector p = Translation;
            TxVector origin = plane.Point;
            double dist = TxVector.DotProduct(p - origin, n);
            SetRotation(rot);
            Translation = p - n * (2.0 * dist);
        }

        public static TxTransformation operator *(TxTransformation a, TxTransformation b)
        {
            TxTransformation res = new TxTransformation();
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    double s = 0.0;
                    for (int k = 0; k < 4; k++)
                    {
                        s += a.m_m[r, k] * b.m_m[k, c];
                    }
                    res.m_m[r, c] = s;
                }
            }
            return res;
        }

        public override string ToString()
        {
            TxVector t = Translation;
            TxVector r = RotationRPY_XYZ;
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2}), ({3}, {4}, {5})", t.X, t.Y, t.Z, r.X, r.Y, r.Z);
        }

        private void SetIdentity()
        {
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                {
                    m_m[r, c] = r == c ? 1.0 : 0.0;
                }
            }
        }

        private void SetRotation(double[,] rot)
        {
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    m_m[r, c] = rot[r, c];
                }
            }
        }

        private static double[,] Rx(double a)
        {
            double c = Math.Cos(a), s = Math.Sin(a);
            return new double[,] { { 1, 0, 0 }, { 0, c, -s }, { 0, s, c } };
        }

        private static double[,] Ry(double a)
        {
            double c = Math.Cos(a), s = Math.Sin(a);
            return new double[,] { { c, 0, s }, { 0, 1, 0 }, { -s, 0, c } };
        }

        private static double[,] Rz(double a)
        {
            double c = Math.Cos(a), s = Math.Sin(a);
            return new double[,] { { c, -s, 0 }, { s, c, 0 }, { 0, 0, 1 } };
        }

        private static double[,] Mul(double[,] a, double[,] b)
        {
            double[,] res = new double[3, 3];
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                {
                    res[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c];
                }
            }
            return res;
        }

        private static double[,] RotationMatrix(TxVector v, TxRotationType type)
        {
            switch (type)
            {
                case TxRotationType.RPY_ZYX:
                    return Mul(Rx(v.X), Mul(Ry(v.Y), Rz(v.Z)));
                case TxRotationType.EulerZYZ:
                    return Mul(Rz(v.X), Mul(Ry(v.Y), Rz(v.Z)));
                case TxRotationType.Vector:
                {
                    double angle = Math.Sqrt(TxVector.DotProduct(v, v));
                    if (angle < 1e-15)
                    {
                        return Rx(0.0);
                    }
                    double x = v.X / angle, y = v.Y / angle, z = v.Z / angle;
                    double c = Math.Cos(angle), s = Math.Sin(angle), t = 1.0 - c;
                    return new double[,]
                    {
                        { t * x * x + c, t * x * y - s * z, t * x * z + s * y },
                        { t * x * y + s * z, t * y * y + c, t * y * z - s * x },
                        { t * x * z - s * y, t * y * z + s * x, t * z * z + c }
                    };
                }
                default:
                    return Mul(Rz(v.Z), Mul(Ry(v.Y), Rx(v.X)));
            }
        }
    }
}
