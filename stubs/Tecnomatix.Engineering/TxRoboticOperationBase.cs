// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;

namespace Tecnomatix.Engineering
{
    /// The common state of the stand-in's robotic operations that hold locations (and OLP commands, parameters).
    public abstract class TxRoboticOperationBase : TxOperationBase, ITxRoboticOperation, ITxOrderedCompoundOperation, ITxRoboticProgramElement
    {
        private ITxRobot m_robot;

        protected TxRoboticOperationBase(TxObjectCreationData data)
            : base(data)
        {
            ITxRoboticCreationDataRobot robotData = data as ITxRoboticCreationDataRobot;
            if (robotData != null)
            {
                m_robot = robotData.Robot;
            }
        }

        /// The robot that executes the operation.
        public ITxRobot Robot
        {
            get { return m_robot; }
            set { m_robot = value; }
        }

        private readonly TxRoboticOperationContent m_content = new TxRoboticOperationContent();

        public event TxRoboticOperation_CommandCreatedEventHandler CommandCreated;

        public event TxRoboticOperation_CommandMovedEventHandler CommandMoved;

        public event TxRoboticOperation_CommandExtractedEventHandler CommandExtracted;

        public event TxRoboticOperation_ParameterSetEventHandler ParameterSet;

        public event TxRoboticOperation_ParameterRemovedEventHandler ParameterRemoved;

        public TxObjectList Commands
        {
            get { return m_content.Commands; }
        }

        public ArrayList Parameters
        {
            get { return m_content.Parameters; }
        }

        public ArrayList Arguments
        {
            get { return m_content.Arguments; }
            set { m_content.Arguments = value; }
        }

        public TxRoboticOperationReturnType ReturnType
        {
            get { return m_content.ReturnType; }
            set { m_content.ReturnType = value; }
        }

        public bool IsMountedWorkpieceOperation
        {
            get { return m_content.IsMountedWorkpieceOperation; }
            set { m_content.IsMountedWorkpieceOperation = value; }
        }

        public TxRoboticCommand CreateCommand(TxRoboticCommandCreationData data)
        {
            return AddCommand(new TxRoboticCommand(data.Text));
        }

        public TxRoboticCompositeCommand CreateCompositeCommand(TxRoboticCompositeCommandCreationData data)
        {
            return (TxRoboticCompositeCommand)AddCommand(new TxRoboticCompositeCommand(data));
        }

        public TxRoboticCommand GetCommandAt(int index)
        {
            return m_content.GetCommandAt(index);
        }

        public void MoveCommandAfter(TxRoboticCommand command, TxRoboticCommand after)
        {
            m_content.MoveCommandAfter(command, after);
            if (CommandMoved != null)
            {
                CommandMoved(this, new TxRoboticOperation_CommandMovedEventArgs(command));
            }
        }

        public TxRoboticParam GetParameter(string name)
        {
            return m_content.GetParameter(name);
        }

        public void SetParameter(TxRoboticParam param)
        {
            m_content.SetParameter(param);
            if (ParameterSet != null)
            {
                ParameterSet(this, new TxRoboticOperation_ParameterSetEventArgs(param.Type));
            }
        }

        public void RemoveParameter(string name)
        {
            if (m_content.RemoveParameter(name) && ParameterRemoved != null)
            {
                ParameterRemoved(this, new TxRoboticOperation_ParameterRemovedEventArgs(name));
            }
        }

        private TxRoboticCommand AddCommand(TxRoboticCommand command)
        {
            m_content.AddCommand(command);
            if (CommandCreated != null)
            {
                CommandCreated(this, new TxRoboticOperation_CommandCreatedEventArgs(command));
            }
            return command;
        }


        protected override void OnDeleted()
        {
            m_content.DeleteCommands();
            base.OnDeleted();
        }
    }
}
