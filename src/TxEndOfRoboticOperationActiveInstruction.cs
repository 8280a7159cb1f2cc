using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief The active instruction when the simulation reached the end of a robotic operation: the operation.
    /// \endif
    public class TxEndOfRoboticOperationActiveInstruction : ITxActiveInstruction
    {
        public ITxRoboticOperation m_operation;

        public ITxRoboticOperation Operation
        {
            set { m_operation = value; }
            get { return m_operation; }
        }
    }
}
