// Stand-in for Process Simulate (Tecnomatix API): RRS simulation services and the robot's RRS controller module (RCS).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The services of RRS simulation: targets handed to the robot's RCS module, which moves to them when a motion
    /// is started. The stand-in keeps the settings and targets it is given; at the motion's end it moves the robot to
    /// each target in turn (a location through the stand-in's inverse, external axes to their values), the simulation
    /// time going forward by the largest joint move at C_DOUBLE_JOINT_SPEED, and tells the RRS controller each target
    /// reached, then asks it for the next one. A location with no inverse solution fails the motion.
    /// </summary>
    public class TxRobotSimulationRRSServicesProvider : TxRobotSimulationEngineServicesProvider
    {
        /// <summary>Status code of a motion to a location that no robot pose reaches.</summary>
        private const int C_NUM_NO_INVERSE_SOLUTION = 1;

        /// <summary>The speed of every joint in a motion (rad/s, or mm/s for a sliding joint).</summary>
        private const double C_DOUBLE_JOINT_SPEED = Math.PI / 2;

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

        /// <summary>
        /// Moves the robot to the targets set, in turn, selecting the robot as the active arm of a multi-arm
        /// controller first; false (the motion failed) at a location with no inverse solution.
        /// </summary>
        protected override bool OnMotionEnded(ITxRobotSimulationController controller)
        {
            ITxRRSController rrsController = controller as ITxRRSController;
            if (rrsController == null)
            {
                return true;
            }
            if (controller is ITxMultiArmRRSController)
            {
                ((ITxMultiArmRRSController)controller).SelectActiveArm(Robot);
            }
            List<object> targets = new List<object>(m_pendingTargets);
            m_pendingTargets.Clear();
            foreach (object target in targets)
            {
                TxRRSLocationTargetParameters location = target as TxRRSLocationTargetParameters;
                TxRRSExternalsTargetParameters externals = target as TxRRSExternalsTargetParameters;
                double dMove = 0;
                if (location != null)
                {
                    TxPoseData pose = new TxOLPUtilities().GetRobotPose(location.Location, null);
                    if (pose == null)
                    {
                        rrsController.OnMotionFailed(new TxRRSErrorData(string.Format("No inverse solution for target {0} ({1})",
                            location.TargetId, location.Location.Name), C_NUM_NO_INVERSE_SOLUTION));
                        return false;
                    }
                    System.Collections.ArrayList from = Robot.CurrentPose.JointValues;
                    for (int i = 0; i < pose.JointValues.Count; i++)
                    {
                        dMove = Math.Max(dMove, Math.Abs(Convert.ToDouble(pose.JointValues[i]) - Convert.ToDouble(from[i])));
                    }
                    Robot.CurrentPose = pose;
                    m_currentTargetId = location.TargetId;
                }
                else
                {
                    foreach (TxRobotExternalAxisData axis in externals.Externals ?? new TxRobotExternalAxisData[0])
                    {
                        dMove = axis.Joint == null ? dMove : Math.Max(dMove, Math.Abs(axis.JointValue - axis.Joint.CurrentValue));
                    }
                    SetExternals(externals.Externals);
                    m_currentTargetId = externals.TargetId;
                }
                CurrentSimulationTime += dMove / C_DOUBLE_JOINT_SPEED;
                rrsController.OnTargetReached();
            }
            rrsController.OnNextTargetRequested();
            return true;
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
