// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;

namespace Tecnomatix.Engineering
{
    /// The common state of the stand-in's robotic locations: placement, OLP commands, parameters and the taught robot data.
    public abstract class TxRoboticLocationOperationBase : TxLocatableObjectBase, ITxRoboticLocationOperation
    {
        private string m_description = string.Empty;
        private double m_duration;
        private TxRobotConfigurationData m_configurationData;
        private TxRobotExternalAxisData[] m_externalAxesData;
        private TxRobotExternalAxisData[] m_departureExternalAxesData;
        private TxPoseData m_taughtPose;

        protected TxRoboticLocationOperationBase(TxLocationOperationCreationData data)
            : base(data == null ? string.Empty : data.Name)
        {
            if (data != null)
            {
                m_description = data.Description;
                m_duration = data.Duration;
                AbsoluteLocation = data.AbsoluteLocation;
            }
        }

        public event TxRoboticLocationOperation_ConfigurationSetEventHandler RobotConfigurationSet;

        public string Description
        {
            get { return m_description; }
            set { m_description = value ?? string.Empty; }
        }

        public double Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }

        public bool CanBeDeleted
        {
            get { return IsValid(); }
        }

        public TxObjectList IncomingLinks
        {
            get { return TxOperationLink.LinksTo(this); }
        }

        public TxObjectList OutgoingLinks
        {
            get { return TxOperationLink.LinksFrom(this); }
        }

        /// A location holds no child operations.
        public void MoveChildOperationToEnd(ITxOperation child)
        {
            throw new InvalidOperationException("A location operation has no child operations.");
        }

        /// The robotic operation (path) that holds this location.
        public ITxRoboticOrderedCompoundOperation ParentRoboticOperation
        {
            get
            {
                for (ITxObjectCollection parent = Collection; parent != null; parent = parent.Collection)
                {
                    ITxRoboticOrderedCompoundOperation op = parent as ITxRoboticOrderedCompoundOperation;
                    if (op != null)
                    {
                        return op;
                    }
                }
                return null;
            }
        }

        /// The robot of the operation that holds this location.
        public ITxRobot Robot
        {
            get
            {
                ITxRoboticOrderedCompoundOperation parent = ParentRoboticOperation;
                return parent == null ? null : parent.Robot;
            }
        }

        public TxRobotConfigurationData RobotConfigurationData
        {
            get { return m_configurationData; }
            set
            {
                m_configurationData = value;
                if (RobotConfigurationSet != null)
                {
                    RobotConfigurationSet(this, new TxRoboticLocationOperation_ConfigurationSetEventArgs());
                }
            }
        }

        public TxRobotExternalAxisData[] RobotExternalAxesData
        {
            get { return m_externalAxesData; }
            set { m_externalAxesData = value; }
        }

        public TxRobotExternalAxisData[] RobotDepartureExternalAxesData
        {
            get { return m_departureExternalAxesData; }
            set { m_departureExternalAxesData = value; }
        }

        public TxPoseData GetTaughtPose()
        {
            return m_taughtPose;
        }

        public void SetTaughtPose(TxPoseData pose)
        {
            m_taughtPose = pose;
        }

        public bool IsTaughtPoseValid()
        {
            return m_taughtPose != null;
        }

        /// The stand-in keeps the location where it is: its absolute location is the taught position.
        public void TeachPosition()
        {
            AbsoluteLocation = AbsoluteLocation;
        }

        /// Clears the taught configuration, so that the robot's configuration at the location applies.
        public void TeachCurrentRobotConfiguration()
        {
            RobotConfigurationData = null;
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
            TxOperationLink.DeleteLinksOf(this);
            base.OnDeleted();
        }
    }
}
