using System;
using System.Collections.Generic;
using System.Globalization;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Mathematical helpers of the OLP utilities: unit conversions (angles, lengths, times),
    /// comparisons with a tolerance, and transformations built from or read into the orientation
    /// representations of the robot controllers (RPY, Euler ZYZ, Cardan, rotation vector).
    /// Lengths are in mm and angles in radians unless the name says otherwise.
    /// \endif
    public static class COlpUtilMath
    {
        /// \if EnglishDoc
        /// \brief Tolerance used when two values are compared and the caller gives none.
        /// \endif
        private const double C_DBL_EPSILON = 1e-6;

        #region Units

        /// \if EnglishDoc
        /// \brief Converts an angle from radians to degrees.
        /// \endif
        public static double RadToDeg(double dRad)
        {
            return dRad * 180.0 / Math.PI;
        }

        /// \if EnglishDoc
        /// \brief Converts an angle from radians to degrees.
        /// \endif
        public static decimal RadToDeg(decimal dRad)
        {
            return (decimal)RadToDeg((double)dRad);
        }

        /// \if EnglishDoc
        /// \brief Converts the three angles of a vector from radians to degrees.
        /// \endif
        public static TxVector RadToDeg(TxVector vRad)
        {
            return new TxVector(RadToDeg(vRad.X), RadToDeg(vRad.Y), RadToDeg(vRad.Z));
        }

        /// \if EnglishDoc
        /// \brief Converts an angle from degrees to radians.
        /// \endif
        public static double DegToRad(double dDeg)
        {
            return dDeg * Math.PI / 180.0;
        }

        /// \if EnglishDoc
        /// \brief Converts an angle from degrees to radians.
        /// \endif
        public static decimal DegToRad(decimal dDeg)
        {
            return (decimal)DegToRad((double)dDeg);
        }

        /// \if EnglishDoc
        /// \brief Converts the three angles of a vector from degrees to radians.
        /// \endif
        public static TxVector DegToRad(TxVector vDeg)
        {
            return new TxVector(DegToRad(vDeg.X), DegToRad(vDeg.Y), DegToRad(vDeg.Z));
        }

        /// \if EnglishDoc
        /// \brief Converts a length from meters to millimeters.
        /// \endif
        public static double MToMm(double dM)
        {
            return dM * 1000.0;
        }

        /// \if EnglishDoc
        /// \brief Converts a length from millimeters to meters.
        /// \endif
        public static double MmToM(double dMm)
        {
            return dMm / 1000.0;
        }

        /// \if EnglishDoc
        /// \brief Converts a time from milliseconds to seconds.
        /// \endif
        public static double MsToS(double dMs)
        {
            return dMs / 1000.0;
        }

        #endregion Units

        #region Tests and comparisons

        /// \if EnglishDoc
        /// \brief True if the value has no fractional part.
        /// \endif
        public static bool IsInteger(double dVal)
        {
            return Math.Abs(dVal - Math.Round(dVal)) < C_DBL_EPSILON;
        }

        /// \if EnglishDoc
        /// \brief True if the value has no fractional part.
        /// \endif
        public static bool IsInteger(decimal dVal)
        {
            return dVal == decimal.Truncate(dVal);
        }

        /// \if EnglishDoc
        /// \brief True if the string is an integer number (optional sign, digits only).
        /// \endif
        public static bool IsInteger(string sVal)
        {
            if (sVal == null)
            {
                return false;
            }
            int n;
            return int.TryParse(sVal.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out n);
        }

        /// \if EnglishDoc
        /// \brief True if the three coordinates of the vector are (nearly) zero.
        /// \endif
        public static bool IsVectorNull(TxVector v)
        {
            return v == null
                || (Math.Abs(v.X) < C_DBL_EPSILON && Math.Abs(v.Y) < C_DBL_EPSILON && Math.Abs(v.Z) < C_DBL_EPSILON);
        }

        /// \if EnglishDoc
        /// \brief True if both arrays have the same length and their values differ by no more than 1e-6.
        /// \endif
        public static bool AreDoubleArraysEqual(IList<double> ad1, IList<double> ad2)
        {
            return AreDoubleArraysEqual(ad1, ad2, C_DBL_EPSILON);
        }

        /// \if EnglishDoc
        /// \brief True if both arrays have the same length and their values differ by no more than dEps.
        /// Two null arrays are equal.
        /// \endif
        public static bool AreDoubleArraysEqual(IList<double> ad1, IList<double> ad2, double dEps)
        {
            if (ad1 == null || ad2 == null)
            {
                return ad1 == null && ad2 == null;
            }
            if (ad1.Count != ad2.Count)
            {
                return false;
            }
            for (int i = 0; i < ad1.Count; i++)
            {
                if (Math.Abs(ad1[i] - ad2[i]) > dEps)
                {
                    return false;
                }
            }
            return true;
        }

        /// \if EnglishDoc
        /// \brief True if the 4x4 matrices of both transformations differ by no more than 1e-6 in each term.
        /// \endif
        public static bool AreMatricesEqual(TxTransformation t1, TxTransformation t2)
        {
            return AreMatricesEqual(t1, t2, C_DBL_EPSILON);
        }

        /// \if EnglishDoc
        /// \brief True if the 4x4 matrices of both transformations differ by no more than dEps in each term.
        /// \endif
        public static bool AreMatricesEqual(TxTransformation t1, TxTransformation t2, double dEps)
        {
            if ((object)t1 == null || (object)t2 == null)
            {
                return (object)t1 == null && (object)t2 == null;
            }
            for (int row = 0; row < 4; row++)
            {
                for (int col = 0; col < 4; col++)
                {
                    if (Math.Abs(t1[row, col] - t2[row, col]) > dEps)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion Tests and comparisons

        #region Transformations

        /// \if EnglishDoc
        /// \brief The location of "absolute" expressed in the frame "reference": reference^-1 * absolute.
        /// \endif
        public static TxTransformation GetRelativeTransformation(TxTransformation reference, TxTransformation absolute)
        {
            return reference.Inverse * absolute;
        }

        /// \if EnglishDoc
        /// \brief The column iColumn (0..3) of the 4x4 matrix: X, Y, Z axis or translation.
        /// \endif
        public static TxVector GetColumnVector(TxTransformation trans, int iColumn)
        {
            return new TxVector(trans[0, iColumn], trans[1, iColumn], trans[2, iColumn]);
        }

        /// \if EnglishDoc
        /// \brief The X axis of the transformation.
        /// \endif
        public static TxVector GetColumnVectorX(TxTransformation trans)
        {
            return GetColumnVector(trans, 0);
        }

        /// \if EnglishDoc
        /// \brief The Y axis of the transformation.
        /// \endif
        public static TxVector GetColumnVectorY(TxTransformation trans)
        {
            return GetColumnVector(trans, 1);
        }

        /// \if EnglishDoc
        /// \brief The Z axis of the transformation.
        /// \endif
        public static TxVector GetColumnVectorZ(TxTransformation trans)
        {
            return GetColumnVector(trans, 2);
        }

        /// \if EnglishDoc
        /// \brief Copies the rotation part (upper 3x3) of source into target; the translation of target is kept.
        /// \endif
        public static void CopyOrientation(TxTransformation source, TxTransformation target)
        {
            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < 3; col++)
                {
                    target[row, col] = source[row, col];
                }
            }
        }

        /// \if EnglishDoc
        /// \brief A rotation (no translation) from three angles (radians) read in the given representation.
        /// \endif
        public static TxTransformation InitRotationMatrix(double rx, double ry, double rz, EnumOlpUtilOrientationRepresentation eOriRep)
        {
            return InitTransformation(0, 0, 0, rx, ry, rz, eOriRep);
        }

        /// \if EnglishDoc
        /// \brief A transformation from a translation (mm) and three angles (radians) read in the given
        /// representation: RPY (fixed X, Y, Z; also used when undefined), Euler ZYZ, Cardan (moving X, Y, Z)
        /// or rotation vector (axis scaled by the angle).
        /// \endif
        public static TxTransformation InitTransformation(double x, double y, double z, double rx, double ry, double rz,
                                                          EnumOlpUtilOrientationRepresentation eOriRep)
        {
            TxVector trans = new TxVector(x, y, z);
            TxVector rot = new TxVector(rx, ry, rz);
            switch (eOriRep)
            {
                case EnumOlpUtilOrientationRepresentation.EULER_ZYZ:
                    return new TxTransformation(trans, rot, TxTransformation.TxRotationType.EulerZYZ);
                case EnumOlpUtilOrientationRepresentation.CARDAN:
                    return CardanToTransformation(trans, rot);
                case EnumOlpUtilOrientationRepresentation.ROTATION_VECTOR:
                    double dAngle = Math.Sqrt(TxVector.DotProduct(rot, rot));
                    TxTransformation tr;
                    if (dAngle < C_DBL_EPSILON)
                    {
                        tr = new TxTransformation();
                    }
                    else
                    {
                        tr = GetTransformationFromRotationVector(rot / dAngle, dAngle);
                    }
                    tr.Translation = trans;
                    return tr;
                default:
                    return new TxTransformation(trans, rot, TxTransformation.TxRotationType.RPY_XYZ);
            }
        }

        /// \if EnglishDoc
        /// \brief A transformation from a translation and Cardan angles (radians): successive rotations about
        /// the moving X, Y and Z axes, R = Rx * Ry * Rz.
        /// \endif
        public static TxTransformation CardanToTransformation(TxVector translation, TxVector angles)
        {
            return new TxTransformation(translation, angles, TxTransformation.TxRotationType.XYZ_INTRINSIC);
        }

        /// \if EnglishDoc
        /// \brief Reads a transformation as a translation and Cardan angles (radians, R = Rx * Ry * Rz).
        /// \endif
        public static void TransformationToCardan(TxTransformation trans, out TxVector translation, out TxVector angles)
        {
            translation = trans.Translation;

            // R = Rx(a) * Ry(b) * Rz(c): r02 = sin(b), r12 = -sin(a)cos(b), r22 = cos(a)cos(b),
            // r01 = -cos(b)sin(c), r00 = cos(b)cos(c)
            double sb = Math.Max(-1.0, Math.Min(1.0, trans[0, 2]));
            double b = Math.Asin(sb);
            double a, c;
            if (Math.Abs(Math.Cos(b)) > 1e-9)
            {
                a = Math.Atan2(-trans[1, 2], trans[2, 2]);
                c = Math.Atan2(-trans[0, 1], trans[0, 0]);
            }
            else
            {
                // gimbal lock: only a + c (or a - c) is defined, keep c = 0
                a = Math.Atan2(trans[2, 1], trans[1, 1]);
                c = 0;
            }
            angles = new TxVector(a, b, c);
        }

        /// \if EnglishDoc
        /// \brief A rotation of dAngleRad about the (unit) axis, without translation (Rodrigues formula).
        /// \endif
        public static TxTransformation GetTransformationFromRotationVector(TxVector axis, double dAngleRad)
        {
            TxVector u = new TxVector(axis);
            double len = Math.Sqrt(TxVector.DotProduct(u, u));
            TxTransformation tr = new TxTransformation();
            if (len < C_DBL_EPSILON)
            {
                return tr;
            }
            u = u / len;
            double c = Math.Cos(dAngleRad);
            double s = Math.Sin(dAngleRad);
            double t = 1 - c;
            tr[0, 0] = t * u.X * u.X + c;
            tr[0, 1] = t * u.X * u.Y - s * u.Z;
            tr[0, 2] = t * u.X * u.Z + s * u.Y;
            tr[1, 0] = t * u.X * u.Y + s * u.Z;
            tr[1, 1] = t * u.Y * u.Y + c;
            tr[1, 2] = t * u.Y * u.Z - s * u.X;
            tr[2, 0] = t * u.X * u.Z - s * u.Y;
            tr[2, 1] = t * u.Y * u.Z + s * u.X;
            tr[2, 2] = t * u.Z * u.Z + c;
            return tr;
        }

        /// \if EnglishDoc
        /// \brief Reads the rotation of a transformation as a unit axis and an angle (radians, 0..pi).
        /// Without rotation the axis is Z and the angle 0.
        /// \endif
        public static void GetRotationVectorFromTransformation(TxTransformation trans, out TxVector axis, out double dAngleRad)
        {
            double cosAngle = (trans[0, 0] + trans[1, 1] + trans[2, 2] - 1.0) / 2.0;
            cosAngle = Math.Max(-1.0, Math.Min(1.0, cosAngle));
            dAngleRad = Math.Acos(cosAngle);

            if (dAngleRad < C_DBL_EPSILON)
            {
                axis = new TxVector(0, 0, 1);
                dAngleRad = 0;
                return;
            }

            if (Math.PI - dAngleRad > 1e-6)
            {
                axis = new TxVector(trans[2, 1] - trans[1, 2], trans[0, 2] - trans[2, 0], trans[1, 0] - trans[0, 1]);
            }
            else
            {
                // angle of pi: R = 2uu' - I, take the largest diagonal term
                double xx = (trans[0, 0] + 1) / 2.0;
                double yy = (trans[1, 1] + 1) / 2.0;
                double zz = (trans[2, 2] + 1) / 2.0;
                if (xx >= yy && xx >= zz)
                {
                    double x = Math.Sqrt(xx);
                    axis = new TxVector(x, (trans[0, 1] + trans[1, 0]) / (4 * x), (trans[0, 2] + trans[2, 0]) / (4 * x));
                }
                else if (yy >= zz)
                {
                    double y = Math.Sqrt(yy);
                    axis = new TxVector((trans[0, 1] + trans[1, 0]) / (4 * y), y, (trans[1, 2] + trans[2, 1]) / (4 * y));
                }
                else
                {
                    double z = Math.Sqrt(zz);
                    axis = new TxVector((trans[0, 2] + trans[2, 0]) / (4 * z), (trans[1, 2] + trans[2, 1]) / (4 * z), z);
                }
            }
            axis.Normalize();
        }

        /// \if EnglishDoc
        /// \brief The shift, expressed in the location's own frame, that moves a location taught with the
        /// TCP "wrongTcp" to where the TCP "correctTcp" reaches the same place: wrongTcp^-1 * correctTcp.
        /// ALL keeps the whole shift, TRANSLATION only its translation, ORIENTATION only its rotation.
        /// \endif
        public static TxTransformation ComputeOffsetBetweenTransformations(TxTransformation wrongTcp, TxTransformation correctTcp,
                                                                           EnumOlpUtilShiftMethod update)
        {
            TxTransformation offset = GetRelativeTransformation(wrongTcp, correctTcp);
            switch (update)
            {
                case EnumOlpUtilShiftMethod.TRANSLATION:
                    return new TxTransformation(offset.Translation, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
                case EnumOlpUtilShiftMethod.ORIENTATION:
                    offset.Translation = new TxVector();
                    return offset;
                default:
                    return offset;
            }
        }

        #endregion Transformations
    }
}
