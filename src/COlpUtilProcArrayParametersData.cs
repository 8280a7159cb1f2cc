using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief An array of booleans as procedure parameter.
    /// \endif
    public class COlpUtilProcedureBoolArrayParameter : COlpUtilProcedureArrayParameter
    {
        #region constructors
        public COlpUtilProcedureBoolArrayParameter(string name, EnumOlpUtilParameterDirection direction)
                : base(name, direction)
        {
        }
        #endregion
    }

    /// \if EnglishDoc
    /// \brief An array of integers as procedure parameter.
    /// \endif
    public class COlpUtilProcedureIntArrayParameter : COlpUtilProcedureArrayParameter
    {
        #region constructors
        public COlpUtilProcedureIntArrayParameter(string name, EnumOlpUtilParameterDirection direction)
                : base(name, direction)
        {
        }
        #endregion
    }

    /// \if EnglishDoc
    /// \brief An array of reals as procedure parameter.
    /// \endif
    public class COlpUtilProcedureDoubleArrayParameter : COlpUtilProcedureArrayParameter
    {
        #region constructors
        public COlpUtilProcedureDoubleArrayParameter(string name, EnumOlpUtilParameterDirection direction)
                : base(name, direction)
        {
        }
        #endregion
    }

    /// \if EnglishDoc
    /// \brief An array of strings as procedure parameter.
    /// \endif
    public class COlpUtilProcedureStringArrayParameter : COlpUtilProcedureArrayParameter
    {
        #region constructors
        public COlpUtilProcedureStringArrayParameter(string name, EnumOlpUtilParameterDirection direction)
                : base(name, direction)
        {
        }
        #endregion
    }
}
