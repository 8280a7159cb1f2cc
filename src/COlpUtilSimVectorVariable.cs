using System;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief A vector simulation variable; its components are read in expressions as V.X, V.Y, V.Z.
    /// \endif
    public class COlpUtilSimVectorVariable : COlpUtilSimVariable
    {
        private TxVector m_vValue;

        /// \if EnglishDoc
        /// \brief Creates the variable with a copy of the vector.
        /// \endif
        public COlpUtilSimVectorVariable(string name, TxVector value)
            : base(name)
        {
            m_vValue = new TxVector(value);
        }

        /// \if EnglishDoc
        /// \brief The vector.
        /// \endif
        public TxVector Value
        {
            get
            {
                return m_vValue;
            }
        }

        /// \if EnglishDoc
        /// \brief The X component as a number string.
        /// \endif
        public string XAsString
        {
            get
            {
                return NumberToString(m_vValue.X);
            }
        }

        /// \if EnglishDoc
        /// \brief The Y component as a number string.
        /// \endif
        public string YAsString
        {
            get
            {
                return NumberToString(m_vValue.Y);
            }
        }

        /// \if EnglishDoc
        /// \brief The Z component as a number string.
        /// \endif
        public string ZAsString
        {
            get
            {
                return NumberToString(m_vValue.Z);
            }
        }

        /// \if EnglishDoc
        /// \brief The vector as V{{x,y,z}}.
        /// \endif
        public override string ValueAsString
        {
            get
            {
                return "V{{" + XAsString + "," + YAsString + "," + ZAsString + "}}";
            }
        }
    }
}
