/*
 * Holds plain data records for instructions that a robot simulation treats as active: a location,
 * a robotic command with its parent operation or location, or a line index in a customized
 * simulation layer under a location or a command. They share an empty base class, so code holding
 * one must test its concrete type. Each property only reads and writes its public backing field,
 * so either can be used.
 */
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// This is an empty class, not an interface; it serves only as the common base type.
    /// </summary>
    public class ITxActiveInstruction
    {
    }

    public class TxLocationActiveInstruction : ITxActiveInstruction
    {
        public ITxRoboticLocationOperation m_location;

        public ITxRoboticLocationOperation Location
        {
            set { m_location = value; }
            get { return m_location; }
        }
    }

    public class TxRoboticCommandActiveInstruction : ITxActiveInstruction
    {
        public TxRoboticCommand m_command;
        public ITxRoboticOperation m_parentOperationOrLocation;

        public TxRoboticCommand Command
        {
            set { m_command = value; }
            get { return m_command; }
        }

        public ITxRoboticOperation ParentOperationOrLocation
        {
            set { m_parentOperationOrLocation = value; }
            get { return m_parentOperationOrLocation; }
        }
    }

    public class TxCustomizedLocationSimulationLayerActiveInstruction : ITxActiveInstruction
    {
        public ITxRoboticLocationOperation m_parentLocation;
        /// <summary>
        /// Any int is accepted; nothing here checks it against the layer's line count.
        /// </summary>
        public int m_iSimulationLayerLineIndex;

        public ITxRoboticLocationOperation ParentLocation
        {
            set { m_parentLocation = value; }
            get { return m_parentLocation; }
        }

        public int SimulationLayerLineIndex
        {
            set { m_iSimulationLayerLineIndex = value; }
            get { return m_iSimulationLayerLineIndex; }
        }
    }

    public class TxCustomizedCommandSimulationLayerActiveInstruction : ITxActiveInstruction
    {
        public TxRoboticCommand m_parentCustomizedCmd;
        public ITxRoboticOperation m_parentOperationOrLocation;
        /// <summary>
        /// As with the location variant, nothing here checks this index against any range.
        /// </summary>
        public int m_iSimulationLayerLineIndex;

        public TxRoboticCommand ParentCustomizedCmd
        {
            set { m_parentCustomizedCmd = value; }
            get { return m_parentCustomizedCmd; }
        }

        public ITxRoboticOperation ParentOperationOrLocation
        {
            set { m_parentOperationOrLocation = value; }
            get { return m_parentOperationOrLocation; }
        }

        public int SimulationLayerLineIndex
        {
            set { m_iSimulationLayerLineIndex = value; }
            get { return m_iSimulationLayerLineIndex; }
        }
    }
}
