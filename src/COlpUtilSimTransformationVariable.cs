using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A transformation simulation variable. In commands and expressions a transformation is written
    /// TR{{x,y,z,rx,ry,rz}}: translation in mm, RPY (XYZ) rotation in degrees. The translation components are
    /// read in expressions as T.X, T.Y, T.Z.
    /// \endif
    public class COlpUtilSimTransformationVariable : COlpUtilSimVariable
    {
        #region Constants

        private const string C_STR_TRANSFORMATION_FMT = "TR{{{{{0},{1},{2},{3},{4},{5}}}}}";

        // TR{{0,0,100,0,90,0}}; [1] the values
        private static readonly Regex C_REGEX_TRANSFORMATION = new Regex(@"^\s*TR\{\{([^\}]+)\}\}\s*$", RegexOptions.IgnoreCase);

        #endregion

        private TxTransformation m_trValue;

        /// \if EnglishDoc
        /// \brief Creates the variable with a copy of the transformation.
        /// \endif
        public COlpUtilSimTransformationVariable(string name, TxTransformation value)
            : base(name)
        {
            m_trValue = new TxTransformation(value);
        }

        /// \if EnglishDoc
        /// \brief The transformation.
        /// \endif
        public TxTransformation Value
        {
            get
            {
                return m_trValue;
            }
        }

        /// \if EnglishDoc
        /// \brief The X translation (mm) as a number string.
        /// \endif
        public string XAsString
        {
            get
            {
                return NumberToString(m_trValue.Translation.X);
            }
        }

        /// \if EnglishDoc
        /// \brief The Y translation (mm) as a number string.
        /// \endif
        public string YAsString
        {
            get
            {
                return NumberToString(m_trValue.Translation.Y);
            }
        }

        /// \if EnglishDoc
        /// \brief The Z translation (mm) as a number string.
        /// \endif
        public string ZAsString
        {
            get
            {
                return NumberToString(m_trValue.Translation.Z);
            }
        }

        /// \if EnglishDoc
        /// \brief The transformation as TR{{x,y,z,rx,ry,rz}}.
        /// \endif
        public override string ValueAsString
        {
            get
            {
                return TxTransformationToString(m_trValue);
            }
        }

        /// \if EnglishDoc
        /// \brief The three rotation angles of the transformation, in degrees, in the given representation
        /// (RPY when the representation is undefined).
        /// \endif
        public TxVector GetRotation(EnumOlpUtilOrientationRepresentation eOrientation)
        {
            TxVector rot;
            switch (eOrientation)
            {
                case EnumOlpUtilOrientationRepresentation.EULER_ZYZ:
                    rot = m_trValue.RotationEulerZYZ;
                    break;
                case EnumOlpUtilOrientationRepresentation.CARDAN:
                    TxVector cardanTrans;
                    COlpUtilMath.TransformationToCardan(m_trValue, out cardanTrans, out rot);
                    break;
                case EnumOlpUtilOrientationRepresentation.ROTATION_VECTOR:
                    double dAngleRad;
                    TxVector axis;
                    COlpUtilMath.GetRotationVectorFromTransformation(m_trValue, out axis, out dAngleRad);
                    rot = new TxVector(axis.X * dAngleRad, axis.Y * dAngleRad, axis.Z * dAngleRad);
                    break;
                default:
                    rot = m_trValue.RotationRPY_XYZ;
                    break;
            }
            return new TxVector(COlpUtilMath.RadToDeg(rot.X), COlpUtilMath.RadToDeg(rot.Y), COlpUtilMath.RadToDeg(rot.Z));
        }

        /// \if EnglishDoc
        /// \brief True if the string is written as a transformation TR{{...}}.
        /// \endif
        public static bool IsTransformation(string sValue)
        {
            return sValue != null && C_REGEX_TRANSFORMATION.IsMatch(sValue);
        }

        /// \if EnglishDoc
        /// \brief Reads a transformation written TR{{x,y,z,rx,ry,rz}} (mm, RPY degrees; commas or blanks between
        /// the values). Returns null if the string is not such a transformation.
        /// \endif
        public static TxTransformation StringToTxTransformation(string sValue)
        {
            if (sValue == null)
            {
                return null;
            }
            Match theMatch = C_REGEX_TRANSFORMATION.Match(sValue);
            if (!theMatch.Success)
            {
                return null;
            }
            string[] sValues = theMatch.Groups[1].Value.Split(new char[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (sValues.Length != 6)
            {
                return null;
            }
            double[] dValues = new double[6];
            for (int i = 0; i < 6; i++)
            {
                if (!double.TryParse(sValues[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dValues[i]))
                {
                    return null;
                }
            }
            TxVector translation = new TxVector(dValues[0], dValues[1], dValues[2]);
            TxVector rotation = new TxVector(COlpUtilMath.DegToRad(dValues[3]), COlpUtilMath.DegToRad(dValues[4]), COlpUtilMath.DegToRad(dValues[5]));
            return new TxTransformation(translation, rotation, TxTransformation.TxRotationType.RPY_XYZ);
        }

        /// \if EnglishDoc
        /// \brief Writes a transformation as TR{{x,y,z,rx,ry,rz}} (mm, RPY degrees).
        /// \endif
        public static string TxTransformationToString(TxTransformation tr)
        {
            TxVector translation = tr.Translation;
            TxVector rotation = tr.RotationRPY_XYZ;
            return string.Format(C_STR_TRANSFORMATION_FMT,
                NumberToString(translation.X), NumberToString(translation.Y), NumberToString(translation.Z),
                NumberToString(COlpUtilMath.RadToDeg(rotation.X)), NumberToString(COlpUtilMath.RadToDeg(rotation.Y)), NumberToString(COlpUtilMath.RadToDeg(rotation.Z)));
        }
    }
}
