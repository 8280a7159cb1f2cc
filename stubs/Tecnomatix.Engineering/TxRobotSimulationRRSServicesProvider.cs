// Stand-in for Process Simulate (Tecnomatix API): RRS simulation services; the RRS controller module (RCS) always refuses.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The services of RRS simulation: targets handed to the robot's RCS module, which moves to them when a motion
    /// is started. The RCS module is the controller's and cannot be had: this stand-in keeps the settings and targets
    /// it is given and always refuses the motion (the RRS controller is told the motion failed at its first target).
    /// </summary>
    public class TxRobotSimulationRRSServicesProvider : TxRobotSimulationEngineServicesProvider
    {
        /// <summary>Status code of a motion that the RCS module refused.</summary>
        public const int C_NUM_MOTION_REFUSED = 1;

        private readonly List<object> m_pendingTargets = new List<object>();
        private readonly SortedDictionary<int, TxRRSEventArgs> m_events = new SortedDictionary<int, TxRRSEventArgs>();
        private readonly Dictionary<string, string> m_robotData = new Dictionary<string, string>();
        private readonly Dictionary<string, string> m_memoryData = new Dictionary<string, string>();
        private readonly Dictionary<string, TxTransformation> m_cellFrames = new Dictionary<string, TxTransformation>();
        private readonly Dictionary<int, double> m_pointAccuracyParameters = new Dictionary<int, double>();
        private readonly Dictionary<TxJoint, double> m_jointThresholds = new Dictionary<TxJoint, double>();
        private readonly HashSet<string> m_recordedMotionKeys = new HashSet<string>();
        private int m_nextEventId = 1;
        private string m_sMotionKey;
        private uint m_currentTargetId;
        private TxRRSMotionType m_motionType;
        private TxRRSMode m_rrsMode;
        private TxRobot m_recordedRobot;
        private TxRRSDebugOption m_debugOption;
        private string m_sDebugFileName;
        private TxFrame m_referenceFrame;
        private string m_sToolWorkFrameId;
        private string m_sObjectWorkFrameId;
        private BitVector32 m_trackingFlags;
        private int m_nPointAccuracy;
        private TxRRSDominantInterpolationType m_dominantInterpolation;
        private int m_nDominantInterpolationParameter;
        private int m_nFlybyCriteria;
        private bool m_bUsesSpeedInSetConveyorPosition;

        public TxRobotSimulationRRSServicesProvider(TxRobot robot)
            : base(robot)
        {
            m_rrsMode = TxRRSMode.Recording;
        }

        #region Targets and motion

        public void SelectMotionType(TxRRSMotionType motionType)
        {
            m_motionType = motionType;
        }

        public void SetNextTarget(TxRRSLocationTargetParameters target)
        {
            m_pendingTargets.Add(target);
        }

        public void SetNextTarget(TxRRSExternalsTargetParameters target)
        {
            m_pendingTargets.Add(target);
        }

        /// <summary>Moves to the targets set; they are reached when the motion ends.</summary>
        public void StartMotion()
        {
            BeginMotion();
        }

        public uint GetCurrentTargetId()
        {
            return m_currentTargetId;
        }

        /// <summary>
        /// Sets the robot to the pose and its external axes to their values; the axes whose value lies outside
        /// the joint's soft limits are left and listed in errorAxis (their indices).
        /// </summary>
        public void SetInitialPosition(TxPoseData pose, TxRobotExternalAxisData[] externals, out int[] errorAxis)
        {
            if (pose != null)
            {
                Robot.CurrentPose = pose;
            }
            errorAxis = SetExternals(externals);
            m_pendingTargets.Clear();
            m_currentTargetId = 0;
        }

        public void SetJointThreshold(TxJoint joint, double threshold)
        {
            m_jointThresholds[joint] = threshold;
        }

        public void ResetJointThreshold(TxJoint joint)
        {
            m_jointThresholds.Remove(joint);
        }

        /// <summary>The RCS module refuses the motion: the RRS controller is told it failed at the first target.</summary>
        protected override bool OnMotionEnded(ITxRobotSimulationController controller)
        {
            if (m_pendingTargets.Count == 0)
            {
                return true;
            }
            object first = m_pendingTargets[0];
            m_pendingTargets.Clear();
            TxRRSLocationTargetParameters location = first as TxRRSLocationTargetParameters;
            ITxRRSController rrsController = controller as ITxRRSController;
            if (rrsController != null)
            {
                rrsController.OnMotionFailed(new TxRRSErrorData(location != null
                    ? string.Format("The RCS module refused target {0} ({1})", location.TargetId, location.Location.Name)
                    : "The RCS module refused the motion", C_NUM_MOTION_REFUSED));
            }
            return false;
        }

        private int[] SetExternals(TxRobotExternalAxisData[] externals)
        {
            List<int> errorAxis = new List<int>();
            if (externals == null)
            {
                return errorAxis.ToArray();
            }
            for (int i = 0; i < externals.Length; i++)
            {
                TxJoint joint = externals[i].Joint;
                double value = externals[i].JointValue;
                if (joint == null || value < joint.LowerSoftLimit || value > joint.UpperSoftLimit)
                {
                    errorAxis.Add(i);
                    continue;
                }
                joint.CurrentValue = value;
            }
            return errorAxis.ToArray();
        }

        #endregion

        #region Events

        /// <summary>Defines the event and returns its id.</summary>
        public int DefineEvent(TxRRSEventArgs eventArgs)
        {
            int eventId = m_nextEventId++;
            m_events.Add(eventId, eventArgs);
            return eventId;
        }

        /// <summary>Events are defined anew in every mode here: the id is the one defined.</summary>
        public int GetEventIdForRecordedMode(int eventId)
        {
            return eventId;
        }

        #endregion

        #region RRS recording

        public TxRRSMode GetRRSMode()
        {
            return m_rrsMode;
        }

        public void SetRobot(TxRobot robot)
        {
            m_recordedRobot = robot;
        }

        /// <summary>
        /// Names the motion to the location by its information; in recorded mode a motion never recorded switches
        /// the simulation to recording.
        /// </summary>
        public void SetInformationForRRSMotionKey(ITxRoboticLocationOperation location, string information, bool isDummyLocation)
        {
            m_sMotionKey = location.Name + "|" + information + "|" + isDummyLocation;
            if (m_rrsMode == TxRRSMode.Recorded && !IsRRSMotionKeyFound())
            {
                m_rrsMode = TxRRSMode.Recording;
            }
        }

        public bool IsRRSMotionKeyFound()
        {
            return m_sMotionKey != null && m_recordedMotionKeys.Contains(m_sMotionKey);
        }

        public void NotifyMotionToLocationEndedForRRSRecording(ITxRoboticLocationOperation location, bool isDummyLocation)
        {
            if (m_sMotionKey != null)
            {
                m_recordedMotionKeys.Add(m_sMotionKey);
            }
        }

        #endregion

        #region RCS settings

        public void DebugRCSModule(TxRRSDebugOption option, string debugFileName)
        {
            m_debugOption = option;
            m_sDebugFileName = debugFileName;
        }

        public TxRCSParameter GetRCSData(TxRRSStorageType storage, string id)
        {
            string contents;
            return new TxRCSParameter(Data(storage).TryGetValue(id, out contents) ? contents : string.Empty);
        }

        public void ModifyRCSData(TxRRSStorageType storage, string id, string contents)
        {
            Data(storage)[id] = contents;
        }

        public void SetReferenceFrameForRCS(TxFrame frame)
        {
            m_referenceFrame = frame;
        }

        public void ModifyCellFrame(TxRRSStorageType storage, string frameId, TxTransformation location)
        {
            m_cellFrames[frameId] = location;
        }

        public void SelectWorkFrame(string toolId, string objectId)
        {
            m_sToolWorkFrameId = toolId;
            m_sObjectWorkFrameId = objectId;
        }

        public void SelectTracking(BitVector32 conveyorFlags)
        {
            m_trackingFlags = conveyorFlags;
        }

        public void SelectPointAccuracy(int accuracyType)
        {
            m_nPointAccuracy = accuracyType;
        }

        public void SetPointAccuracyParameter(int accuracyType, double value)
        {
            m_pointAccuracyParameters[accuracyType] = value;
        }

        public void SelectDominantInterpolation(TxRRSDominantInterpolationType type, int parameter)
        {
            m_dominantInterpolation = type;
            m_nDominantInterpolationParameter = parameter;
        }

        public void SelectFlybyCriteria(int criteria)
        {
            m_nFlybyCriteria = criteria;
        }

        public void UseSpeedInSetConveyorPositionService(bool onOff)
        {
            m_bUsesSpeedInSetConveyorPosition = onOff;
        }

        private Dictionary<string, string> Data(TxRRSStorageType storage)
        {
            return storage == TxRRSStorageType.RCS ? m_robotData : m_memoryData;
        }

        #endregion
    }
}
