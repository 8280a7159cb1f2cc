/*
 * Describes the formal parameters of a procedure as objects. An abstract base holds the name, the
 * direction and whether the parameter may be omitted, and each subclass adds a default value or a
 * data type name for one kind of value. The integer parameter derives from the double one and the
 * boolean one from the integer one, and each passes fixed values up to its base constructor, so a
 * boolean parameter also carries integer and double defaults set to those fixed values. Everything
 * is set through constructors, since no member has a setter.
 */
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    public abstract class COlpUtilProcedureParameter
    {
        protected string m_name;
        protected EnumOlpUtilParameterDirection m_direction;
        protected bool m_bIsOptional;
		
        /// <summary>
        /// bIsOptional defaults to false, so subclasses that call this constructor with only two
        /// arguments (the no-type, transformation and array parameters) are never optional.
        /// </summary>
        public COlpUtilProcedureParameter(string name, EnumOlpUtilParameterDirection direction, bool bIsOptional = false)
        {
            m_name = name;
            m_direction = direction;
            m_bIsOptional = bIsOptional;
        }
        public string Name { get { return m_name; } }
        public EnumOlpUtilParameterDirection Direction { get { return m_direction; } }
        public bool IsOptional { get { return m_bIsOptional; } }
    }   

    /// <summary>
    /// Keeps its default as text whatever the source type, so each constructor overload converts
    /// its argument to a string once, at construction time; the two-argument overload leaves the
    /// default null, meaning no default.
    /// </summary>
    public class COlpUtilProcedureNoTypeParameter : COlpUtilProcedureParameter
    {
        #region private members
        private string m_sDefaultValue;
        #endregion

        #region constructors
        public COlpUtilProcedureNoTypeParameter(string name, EnumOlpUtilParameterDirection direction)
            :base(name, direction)
        {
            m_sDefaultValue = null;
        }
        public COlpUtilProcedureNoTypeParameter(string name, EnumOlpUtilParameterDirection direction, string sDefaultValue)
            :base(name, direction)
        {
            m_sDefaultValue = sDefaultValue;
        }
        public COlpUtilProcedureNoTypeParameter(string name, EnumOlpUtilParameterDirection direction, double dDefaultValue)
            :base(name, direction)
        {
            // The double is turned into text by COlpUtilMisc.DoubleToString with the "f9" format
            // string, so the stored default depends on that helper's formatting rather than on
            // double.ToString.
            m_sDefaultValue = COlpUtilMisc.DoubleToString(dDefaultValue, "f9", true);
        }
        public COlpUtilProcedureNoTypeParameter(string name, EnumOlpUtilParameterDirection direction, int iDefaultValue)
            : base(name, direction)
        {
            m_sDefaultValue = iDefaultValue.ToString();
        }
        public COlpUtilProcedureNoTypeParameter(string name, EnumOlpUtilParameterDirection direction, TxTransformation trDefaultValue)
            : base(name, direction)
        {
            // A null transformation is replaced by a newly constructed TxTransformation before
            // conversion, so this overload never stores a null default.
            if (trDefaultValue == null)
            {
                trDefaultValue = new TxTransformation();
            }
            m_sDefaultValue = COlpUtilSimTransformationVariable.TxTransformationToString(trDefaultValue);
        }
        #endregion
    }     
    public class COlpUtilProcedureTransformationParameter : COlpUtilProcedureParameter
    {
        #region private members
        private TxTransformation m_trDefaultValue;
        #endregion

        #region constructors
        public COlpUtilProcedureTransformationParameter(string name, EnumOlpUtilParameterDirection direction, TxTransformation trDefaultValue = null)
                :base(name, direction)
        {
            // The default argument null is replaced by a newly constructed TxTransformation, so
            // m_trDefaultValue is never null after construction.
            if(trDefaultValue != null)
            {
                m_trDefaultValue = trDefaultValue;
            }
            else
            {
                m_trDefaultValue = new TxTransformation();
            }
        }
        #endregion
    }
    public class COlpUtilProcedureDoubleParameter : COlpUtilProcedureParameter
    {
        #region private fields
        private double m_dDefaultValue = -9.99999270470999999E+05; //Must be as the same value as the C_DOUBLE_DEFAULT_VALUE in the simulation script
        #endregion

        #region constructors
        /// <summary>
        /// The optional dDefaultValue uses the same literal as the field initializer, so the
        /// initializer is always overwritten; both literals must stay equal if either changes.
        /// </summary>
        public COlpUtilProcedureDoubleParameter(string name, EnumOlpUtilParameterDirection direction, bool bIsOptional = false, double dDefaultValue = -9.99999270470999999E+05)
                : base(name, direction, bIsOptional)
            {
            m_dDefaultValue = dDefaultValue;
        }
        #endregion
    }
    public class COlpUtilProcedureIntParameter : COlpUtilProcedureDoubleParameter
    {
        #region private fields
        private int m_iDefaultValue = -99999;
        #endregion

        #region constructors
        /// <summary>
        /// Always passes the double sentinel to the base, whatever the integer default, so an
        /// integer parameter's inherited double default is fixed; its own default is -99999 unless
        /// one is given.
        /// </summary>
        public COlpUtilProcedureIntParameter(string name, EnumOlpUtilParameterDirection direction, bool bIsOptional = false, int iDefaultValue = -99999)
            : base(name, direction, bIsOptional, -9.99999270470999999E+05)
        {
            m_iDefaultValue = iDefaultValue;
        }
        #endregion
    }

    public class COlpUtilProcedureBoolParameter : COlpUtilProcedureIntParameter
    {
        #region private fields
        private EnumOlpUtilBool m_bDefaultValue = EnumOlpUtilBool.UNDEFINED;
        #endregion

        #region constructors
        /// <summary>
        /// Likewise passes -99999 up to the integer constructor, so only the EnumOlpUtilBool
        /// default varies between boolean parameters, and it is UNDEFINED when none is given.
        /// </summary>
        public COlpUtilProcedureBoolParameter(string name, EnumOlpUtilParameterDirection direction, bool bIsOptional = false, EnumOlpUtilBool bDefaultValue = EnumOlpUtilBool.UNDEFINED)
            : base(name, direction, bIsOptional, -99999)
        {
            m_bDefaultValue = bDefaultValue;
        }
        #endregion
    }

    public class COlpUtilProcedureStringParameter : COlpUtilProcedureParameter
    {
        #region private fields
        private string m_sDefaultValue;
        #endregion

        #region constructors
        public COlpUtilProcedureStringParameter(string name, EnumOlpUtilParameterDirection direction, bool bIsOptional = false, string sDefaultValue = null)
                : base(name, direction, bIsOptional)
        {
            // A null default is stored as null, with no replacement.
            m_sDefaultValue = sDefaultValue;
        }
        #endregion
    }

    public class COlpUtilProcedureDataParameter : COlpUtilProcedureParameter
    {
        #region private fields
        private string m_sDataTypeName;
        #endregion

        #region constructors
        /// <summary>
        /// Unlike the other subclasses, bIsOptional comes after sDataTypeName here; the type name
        /// is stored as given, and null is accepted.
        /// </summary>
        public COlpUtilProcedureDataParameter(string name, EnumOlpUtilParameterDirection direction, string sDataTypeName, bool bIsOptional = false)
                : base(name, direction, bIsOptional)
        {
            m_sDataTypeName = sDataTypeName;
        }
        #endregion

        #region public properties
        public string DataTypeName
        {
            get { return m_sDataTypeName; }
        }
        #endregion
    }
    /// <summary>
    /// Array parameters go through the two-argument base constructor, so they are never optional
    /// and this base holds no default value.
    /// </summary>
    public abstract class COlpUtilProcedureArrayParameter : COlpUtilProcedureParameter
    {
        #region constructors
        public COlpUtilProcedureArrayParameter(string name, EnumOlpUtilParameterDirection direction)
                : base(name, direction)
        {
        }
        #endregion
    }
    public class COlpUtilProcedureDataArrayParameter : COlpUtilProcedureArrayParameter
    {
        #region private fields
        private string m_sDataTypeName;
        #endregion

        #region constructors
        public COlpUtilProcedureDataArrayParameter(string name, EnumOlpUtilParameterDirection direction, string sDataTypeName)
                : base(name, direction)
        {
            m_sDataTypeName = sDataTypeName;
        }
        #endregion

        #region public properties
        public string DataTypeName
        {
            get { return m_sDataTypeName; }
        }
        #endregion
    }
}
