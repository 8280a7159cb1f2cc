// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The services the simulation engine gives a robot simulation controller: simulation time, signals, device
    /// motions, attachments, display, notifications (by id) and the simulation's end. Notifications are dispatched to
    /// the controller by TxRobotSimulationEngine.Run.
    /// </summary>
    public class TxRobotSimulationEngineServicesProvider
    {
        private enum NotificationKind
        {
            LocationReached,
            DeviceReachedPose,
            DeviceReachedPoseData,
            SignalChanged,
            SignalCrossedValue,
            TimeReached,
            AsyncOperationFinished
        }

        private class Notification
        {
            public int Id;
            public NotificationKind Kind;
            public ITxDevice Device;
            public TxPose Pose;
            public TxPoseData PoseData;
            public string SignalName;
            public object Value;
            public double Time;
            public ITxRoboticOperation Operation;
            public bool Fired;
        }

        private readonly TxRobot m_robot;
        private readonly Dictionary<string, object> m_signalValues = new Dictionary<string, object>();
        private readonly List<Notification> m_notifications = new List<Notification>();
        private readonly List<string> m_changedSignals = new List<string>();
        private readonly List<string> m_errors = new List<string>();
        private readonly List<ITxObject> m_processingTargets = new List<ITxObject>();
        private readonly Stack<ITxOperation> m_subOperations = new Stack<ITxOperation>();
        private int m_nextNotificationId = 1;
        private bool m_bMotionPending;

        public TxRobotSimulationEngineServicesProvider(TxRobot robot)
        {
            m_robot = robot;
        }

        public TxRobot Robot
        {
            get { return m_robot; }
        }

        public double CurrentSimulationTime { get; protected set; }

        /// <summary>True once the controller reported the end of its simulation.</summary>
        public bool HasEnded { get; private set; }

        /// <summary>True once the controller reported a failure.</summary>
        public bool HasFailed { get; private set; }

        /// <summary>The errors the controller reported.</summary>
        public IList<string> Errors
        {
            get { return m_errors.AsReadOnly(); }
        }

        public bool IsMotionFrozen { get; private set; }

        public TxTransformation SimulatedRobotTcpf { get; private set; }

        #region Simulation process

        public void SimulationProcessEnded()
        {
            HasEnded = true;
        }

        public void SimulationProcessFailed()
        {
            HasFailed = true;
        }

        public void SimulationBreakPointReached()
        {
            BreakPointReachedCount++;
        }

        public int BreakPointReachedCount { get; private set; }

        public void ReportError(string message)
        {
            m_errors.Add(message);
        }

        public void SubOperationExecutionStarted(ITxOperation calledOperation, ITxOperation callingOperation)
        {
            m_subOperations.Push(calledOperation);
        }

        public void SubOperationExecutionEnded(ITxOperation operation)
        {
            if (m_subOperations.Count > 0)
            {
                m_subOperations.Pop();
            }
        }

        public void ProcessingTargetStarted(ITxLocationOperation location)
        {
            m_processingTargets.Add(location);
        }

        public void ProcessingTargetEnded(ITxLocationOperation location)
        {
            m_processingTargets.Remove(location);
        }

        #endregion

        #region Motion

        /// <summary>
        /// Marks a robot motion as started; it ends (location reached) at the next dispatch.
        /// </summary>
        protected void BeginMotion()
        {
            m_bMotionPending = true;
        }

        /// <summary>
        /// Called when a motion ends, before the controller is told the location is reached; false when the motion
        /// failed (the location is not reached).
        /// </summary>
        protected virtual bool OnMotionEnded(ITxRobotSimulationController controller)
        {
            return true;
        }

        public void StopMotion()
        {
            m_bMotionPending = false;
        }

        public bool FreezeMotion(TxRobot robot)
        {
            IsMotionFrozen = true;
            return true;
        }

        public bool UnFreezeMotion(TxRobot robot)
        {
            IsMotionFrozen = false;
            return true;
        }

        public void SetSimulatedRobotTcpf(TxTransformation tcpf)
        {
            SimulatedRobotTcpf = tcpf;
            if (m_robot != null && tcpf != null)
            {
                m_robot.TCPF.AbsoluteLocation = tcpf;
            }
        }

        public void AddExternalAxesToSimulatedRobot(TxObjectList joints)
        {
            m_robot.AddExternalAxes(joints);
        }

        public void RemoveExternalAxesFromSimulatedRobot(TxObjectList joints)
        {
            m_robot.RemoveExternalAxes(joints);
        }

        /// <summary>
        /// Moves the device to the pose (at once) and notifies the registrations for it.
        /// </summary>
        public void DriveDevice(ITxDevice device, TxPose pose)
        {
            device.CurrentPose = pose.PoseData;
        }

        /// <summary>
        /// Moves the device to the joint values (at once).
        /// </summary>
        public void DriveDevice(ITxDevice device, TxPoseData poseData)
        {
            device.CurrentPose = poseData;
        }

        #endregion

        #region Objects

        public void AttachOneWay(ITxLocatableObject obj, ITxLocatableObject target)
        {
            obj.AttachTo(target);
        }

        public void Detach(ITxLocatableObject obj)
        {
            obj.Detach();
        }

        public void Blank(ITxDisplayableObject obj)
        {
            obj.Blank();
        }

        public void Display(ITxDisplayableObject obj)
        {
            obj.Display();
        }

        /// <summary>
        /// Grips the objects attached to nothing that lie at the gripping frame: the frame's attachment descendants
        /// are attached to the gripper.
        /// </summary>
        public void Grip(TxGripper gripper, TxFrame frame)
        {
            gripper.Grip(frame);
        }

        public void ReleaseGripper(TxFrame frame)
        {
            TxGripper gripper = TxGripper.FindByGrippingFrame(frame);
            if (gripper != null)
            {
                gripper.Release();
            }
        }

        public void OpenPaintGun(TxOpenPaintGunActionData actionData)
        {
        }

        public void ClosePaintGun(TxClosePaintGunActionData actionData)
        {
        }

        public void ChangePaintGunBrush(TxChangePaintGunBrushActionData actionData)
        {
            ((TxPaintGun)actionData.PaintGun).ActiveBrush = actionData.BrushName;
        }

        public void ExecuteTCPFTrackerCommand(ITxDevice owner, TxColor color, TxTcpfTrackerStatusType status)
        {
            TcpfTrackerStatus = status;
            TcpfTrackerColor = color;
        }

        public TxTcpfTrackerStatusType TcpfTrackerStatus { get; private set; }

        public TxColor TcpfTrackerColor { get; private set; }

        public void CallAsyncOperation(ITxRoboticOperation operation)
        {
            m_calledOperations.Add(operation);
        }

        private readonly List<ITxRoboticOperation> m_calledOperations = new List<ITxRoboticOperation>();

        #endregion

        #region Signals

        /// <summary>
        /// The value last sent on the signal; 0 for a signal of the robot that nothing set yet; null for no signal.
        /// </summary>
        public object GetSignalValue(string signalName)
        {
            object value;
            if (m_signalValues.TryGetValue(signalName, out value))
            {
                return value;
            }
            if (m_robot != null)
            {
                foreach (ITxObject signal in m_robot.GetDirectDescendants(new TxTypeFilter(typeof(TxPlcSignalBase))))
                {
                    if (signal.Name == signalName)
                    {
                        return 0;
                    }
                }
            }
            return null;
        }

        public void SendSignal(string signalName, object value)
        {
            object oldValue = GetSignalValue(signalName);
            m_signalValues[signalName] = value;
            if (!Equals(oldValue, value))
            {
                m_changedSignals.Add(signalName);
            }
        }

        public void SendSignalToRobot(TxRobot robot, string signalName, object value)
        {
            SendSignal(robot.Name + "." + signalName, value);
        }

        /// <summary>
        /// The conveyor speed (mm/s) as last sent on the signal named "conveyor speed &lt;number&gt;".
        /// </summary>
        public double GetConveyorCurrentSpeedByConveyorNumber(ushort conveyorNumber)
        {
            object value = GetSignalValue("conveyor speed " + conveyorNumber);
            return value == null ? 0.0 : Convert.ToDouble(value);
        }

        public TxPlcValue GetConveyorPositionSignalValue(ushort conveyorNumber)
        {
            return GetSignalValue("conveyor position " + conveyorNumber) as TxPlcValue;
        }

        public TxPlcValue GetConveyorTriggerSignalValue(ushort conveyorNumber)
        {
            return GetSignalValue("conveyor trigger " + conveyorNumber) as TxPlcValue;
        }

        #endregion

        #region Notifications

        public void RegisterToLocationReachedNotification(TxRobotTargetReachAccuracy accuracy)
        {
            Add(new Notification { Kind = NotificationKind.LocationReached });
        }

        public int RegisterToDeviceReachedPoseNotification(ITxDevice device, TxPose pose)
        {
            return Add(new Notification { Kind = NotificationKind.DeviceReachedPose, Device = device, Pose = pose });
        }

        public int RegisterToDeviceReachedPoseNotification(ITxDevice device, TxPoseData poseData)
        {
            return Add(new Notification { Kind = NotificationKind.DeviceReachedPoseData, Device = device, PoseData = poseData });
        }

        public int RegisterToSignalChangedNotification(string signalName)
        {
            return Add(new Notification { Kind = NotificationKind.SignalChanged, SignalName = signalName });
        }

        public int RegisterToSignalCrossedValueNotification(string signalName, object value)
        {
            return Add(new Notification { Kind = NotificationKind.SignalCrossedValue, SignalName = signalName, Value = value });
        }

        public int RegisterToTimeReachedNotification(double time)
        {
            return Add(new Notification { Kind = NotificationKind.TimeReached, Time = time });
        }

        public void RegisterToCalledAsyncOperationFinished(ITxRoboticOperation operation)
        {
            Add(new Notification { Kind = NotificationKind.AsyncOperationFinished, Operation = operation });
        }

        public void UnRegisterNotification(int notificationId)
        {
            m_notifications.RemoveAll(n => n.Id == notificationId);
        }

        private int Add(Notification notification)
        {
            notification.Id = m_nextNotificationId++;
            m_notifications.Add(notification);
            return notification.Id;
        }

        /// <summary>
        /// Calls the controller back for the first notification whose condition holds (a motion reaches its
        /// location, a device is at its pose, a registered signal changed or crossed its value, a called operation
        /// finished); else advances the time to the earliest registered time. Returns false when nothing is left.
        /// </summary>
        internal bool DispatchNext(ITxRobotSimulationController controller)
        {
            foreach (Notification n in new List<Notification>(m_notifications))
            {
                bool fire = false;
                switch (n.Kind)
                {
                    case NotificationKind.LocationReached:
                        fire = m_bMotionPending && !IsMotionFrozen;
                        break;
                    case NotificationKind.DeviceReachedPose:
                        fire = SamePose(n.Device.CurrentPose, n.Pose.PoseData);
                        break;
                    case NotificationKind.DeviceReachedPoseData:
                        fire = SamePose(n.Device.CurrentPose, n.PoseData);
                        break;
                    case NotificationKind.SignalChanged:
                        fire = m_changedSignals.Contains(n.SignalName);
                        break;
                    case NotificationKind.SignalCrossedValue:
                        object value = GetSignalValue(n.SignalName);
                        fire = value != null && m_changedSignals.Contains(n.SignalName)
                            && Convert.ToDouble(value) >= Convert.ToDouble(n.Value);
                        break;
                    case NotificationKind.AsyncOperationFinished:
                        fire = m_calledOperations.Contains(n.Operation);
                        break;
                }
                if (!fire)
                {
                    continue;
                }
                m_notifications.Remove(n);
                switch (n.Kind)
                {
                    case NotificationKind.LocationReached:
                        m_bMotionPending = false;
                        if (OnMotionEnded(controller))
                        {
                            controller.OnLocationReached();
                        }
                        break;
                    case NotificationKind.DeviceReachedPose:
                        controller.OnDeviceReachedPose(n.Device, n.Pose);
                        break;
                    case NotificationKind.DeviceReachedPoseData:
                        controller.OnDeviceReachedPose(n.Device, n.PoseData);
                        break;
                    case NotificationKind.SignalChanged:
                        m_changedSignals.Remove(n.SignalName);
                        controller.OnSignalChanged(n.SignalName);
                        break;
                    case NotificationKind.SignalCrossedValue:
                        m_changedSignals.Remove(n.SignalName);
                        controller.OnSignalCrossedValue(n.SignalName, n.Value);
                        break;
                    case NotificationKind.AsyncOperationFinished:
                        m_calledOperations.Remove(n.Operation);
                        controller.OnCalledAsyncOperationFinished(n.Operation);
                        break;
                }
                return true;
            }
            Notification next = null;
            foreach (Notification n in m_notifications)
            {
                if (n.Kind == NotificationKind.TimeReached && (next == null || n.Time < next.Time))
                {
                    next = n;
                }
            }
            if (next == null)
            {
                return false;
            }
            m_notifications.Remove(next);
            CurrentSimulationTime = Math.Max(CurrentSimulationTime, next.Time);
            controller.OnTimeReached(next.Time);
            return true;
        }

        private static bool SamePose(TxPoseData a, TxPoseData b)
        {
            System.Collections.ArrayList va = a.JointValues;
            System.Collections.ArrayList vb = b.JointValues;
            for (int i = 0; i < va.Count && i < vb.Count; i++)
            {
                if (Math.Abs(Convert.ToDouble(va[i]) - Convert.ToDouble(vb[i])) > 1e-6)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
