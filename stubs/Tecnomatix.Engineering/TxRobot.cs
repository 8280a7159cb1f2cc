// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A robot: a device whose last driving joint carries the tool frame (flange), with its TCP frame, base frame,
    /// external axes, system frames, tools, parameters, controller and programs.
    /// </summary>
    public class TxRobot : TxDevice, ITxRobot
    {
        private const int C_MAX_IK_ITERATIONS = 200;
        private const double C_IK_POSITION_TOLERANCE = 1e-4;
        private const double C_IK_ROTATION_TOLERANCE = 1e-6;

        private readonly List<TxJoint> m_externalAxes = new List<TxJoint>();
        private readonly List<TxFrame> m_systemFrames = new List<TxFrame>();
        private readonly Dictionary<TxFrame, ushort> m_conveyorMovingFrames = new Dictionary<TxFrame, ushort>();
        private readonly List<ITxObject> m_mountedTools = new List<ITxObject>();
        private readonly List<ITxObject> m_safetyObjects = new List<ITxObject>();
        private readonly List<ITxObject> m_programs = new List<ITxObject>();
        private readonly Dictionary<ushort, ITxPlcConveyor> m_plcConveyors = new Dictionary<ushort, ITxPlcConveyor>();
        private readonly Dictionary<ushort, TxPlcToRobotSignal> m_conveyorTriggerSignals = new Dictionary<ushort, TxPlcToRobotSignal>();
        private readonly Dictionary<ushort, TxPlcToRobotSignal> m_conveyorPositionSignals = new Dictionary<ushort, TxPlcToRobotSignal>();
        private readonly List<TxRoboticParam> m_parameters = new List<TxRoboticParam>();
        private readonly List<TxRoboticParam> m_instanceParameters = new List<TxRoboticParam>();
        private TxTransformation m_toolframeOffset = new TxTransformation();
        private TxTransformation m_tcpfOffset = new TxTransformation();
        private readonly TxFrame m_baseframe;
        private readonly TxFrame m_toolframe;
        private readonly TxFrame m_tcpf;

        /// <summary>
        /// Creates a robot with its base frame, tool frame and TCP frame; joints are added by creating TxJoint objects
        /// on it.
        /// </summary>
        public TxRobot(string name)
            : base(name)
        {
            m_baseframe = new TxFrame(name + "_BASEFRAME");
            m_toolframe = new TxFrame(name + "_TOOLFRAME");
            m_tcpf = new TxFrame(name + "_TCPF");
            AddObject(m_baseframe);
            AddObject(m_toolframe);
            AddObject(m_tcpf);
            Controller = new TxRobotController("default");
        }

        public event TxRobot_ExternalAxisAddedEventHandler ExternalAxisAdded;

        public event TxRobot_ExternalAxisRemovedEventHandler ExternalAxisRemoved;

        public event TxRobot_ComponentMountedEventHandler ComponentMounted;

        public event TxRobot_ComponentUnmountedEventHandler ComponentUnmounted;

        public event TxRobot_InstanceParameterSetEventHandler InstanceParameterSet;

        #region Frames and kinematics

        /// <summary>
        /// The robot base frame (it follows the robot's absolute location).
        /// </summary>
        public TxFrame Baseframe
        {
            get { return m_baseframe; }
        }

        /// <summary>
        /// The tool frame (flange): fixed on the last driving joint at ToolframeOffset.
        /// </summary>
        public TxFrame Toolframe
        {
            get { return m_toolframe; }
        }

        /// <summary>
        /// The offset of the tool frame from the last driving joint's frame.
        /// </summary>
        public TxTransformation ToolframeOffset
        {
            get { return new TxTransformation(m_toolframeOffset); }
            set
            {
                m_toolframeOffset = new TxTransformation(value);
                OnJointValueChanged();
            }
        }

        /// <summary>
        /// The TCP frame; its location relative to the tool frame is kept when the robot moves.
        /// </summary>
        public TxFrame TCPF
        {
            get { return m_tcpf; }
        }

        internal override void OnJointValueChanged()
        {
            if (m_tcpf == null)
            {
                return;
            }
            m_tcpfOffset = m_toolframe.AbsoluteLocation.Inverse * m_tcpf.AbsoluteLocation;
            TxTransformation flange = ComputeToolframe(CurrentJointValues());
            m_toolframe.AbsoluteLocation = flange;
            m_tcpf.AbsoluteLocation = flange * m_tcpfOffset;
            m_baseframe.AbsoluteLocation = AbsoluteLocation;
        }

        private TxTransformation ComputeToolframe(double[] values)
        {
            return ComputeJointFrame(JointCount - 1, values) * m_toolframeOffset;
        }

        /// <summary>
        /// Inverse kinematics by damped least squares from the current pose, for the TCP frame to reach the target.
        /// Returns the solutions found (TxPoseData), none when the target is out of reach.
        /// </summary>
        public ArrayList CalcInverseSolutions(TxRobotInverseData inverseData)
        {
            ArrayList solutions = new ArrayList();
            int n = JointCount;
            if (n == 0 || inverseData == null || inverseData.Target == null)
            {
                return solutions;
            }
            TxTransformation tcpOffset = m_toolframe.AbsoluteLocation.Inverse * m_tcpf.AbsoluteLocation;
            TxTransformation target = inverseData.Target;
            double[] q = CurrentJointValues();
            TxObjectList joints = DrivingJoints;
            for (int iter = 0; iter < C_MAX_IK_ITERATIONS; iter++)
            {
                double[] err = PoseError(ComputeToolframe(q) * tcpOffset, target);
                double posErr = Math.Sqrt(err[0] * err[0] + err[1] * err[1] + err[2] * err[2]);
                double rotErr = Math.Sqrt(err[3] * err[3] + err[4] * err[4] + err[5] * err[5]);
                if (posErr < C_IK_POSITION_TOLERANCE && rotErr < C_IK_ROTATION_TOLERANCE)
                {
                    bool inLimits = true;
                    for (int i = 0; i < n; i++)
                    {
                        TxJoint joint = (TxJoint)joints[i];
                        if (joint.Type != TxJoint.TxJointType.Prismatic)
                        {
                            q[i] = Math.IEEERemainder(q[i], 2 * Math.PI); // a revolute joint reaches the same pose every turn
                        }
                        if (q[i] < joint.LowerSoftLimit - 1e-9 || q[i] > joint.UpperSoftLimit + 1e-9)
                        {
                            inLimits = false;
                        }
                    }
                    if (inLimits)
                    {
                        solutions.Add(new TxPoseData(new ArrayList(q)));
                    }
                    return solutions;
                }
                // numeric Jacobian (6 x n); rotation errors weighted to millimetre scale
                double[,] jac = new double[6, n];
                for (int j = 0; j < n; j++)
                {
                    double[] dq = (double[])q.Clone();
                    double h = 1e-6;
                    dq[j] += h;
                    double[] errH = PoseError(ComputeToolframe(dq) * tcpOffset, target);
                    for (int r = 0; r < 6; r++)
                    {
                        jac[r, j] = (err[r] - errH[r]) / h;
                    }
                }
                double[] step = SolveDampedLeastSquares(jac, err, n, 1e-3);
                for (int j = 0; j < n; j++)
                {
                    q[j] += step[j];
                }
            }
            return solutions;
        }

        // position error (mm) and rotation error (rad, in the target frame, scaled by 1000)
        private static double[] PoseError(TxTransformation current, TxTransformation target)
        {
            TxVector ct = current.Translation;
            TxVector tt = target.Translation;
            TxVector rot = (current.Inverse * target).RotationRPY_XYZ;
            return new double[] { tt.X - ct.X, tt.Y - ct.Y, tt.Z - ct.Z, rot.X * 1000.0, rot.Y * 1000.0, rot.Z * 1000.0 };
        }

        // solves (J^T J + l^2 I) x = J^T e
        private static double[] SolveDampedLeastSquares(double[,] jac, double[] err, int n, double lambda)
        {
            double[,] a = new double[n, n + 1];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    double sum = 0;
                    for (int r = 0; r < 6; r++)
                    {
                        sum += jac[r, i] * jac[r, j];
                    }
                    a[i, j] = sum + (i == j ? lambda * lambda : 0);
                }
                double rhs = 0;
                for (int r = 0; r < 6; r++)
                {
                    rhs += jac[r, i] * err[r];
                }
                a[i, n] = rhs;
            }
            for (int c = 0; c < n; c++)
            {
                int pivot = c;
                for (int r = c + 1; r < n; r++)
                {
                    if (Math.Abs(a[r, c]) > Math.Abs(a[pivot, c]))
                    {
                        pivot = r;
                    }
                }
                for (int k = 0; k <= n; k++)
                {
                    double tmp = a[c, k];
                    a[c, k] = a[pivot, k];
                    a[pivot, k] = tmp;
                }
                if (Math.Abs(a[c, c]) < 1e-15)
                {
                    continue;
                }
                for (int r = 0; r < n; r++)
                {
                    if (r == c)
                    {
                        continue;
                    }
                    double f = a[r, c] / a[c, c];
                    for (int k = c; k <= n; k++)
                    {
                        a[r, k] -= f * a[c, k];
                    }
                }
            }
            double[] x = new double[n];
            for (int i = 0; i < n; i++)
            {
                x[i] = Math.Abs(a[i, i]) < 1e-15 ? 0 : a[i, n] / a[i, i];
            }
            return x;
        }

        /// <summary>
        /// The configuration of a pose: each revolute joint's sign state and turn, the overhead state from the
        /// sign of the second joint.
        /// </summary>
        public TxRobotConfigurationData GetPoseConfiguration(TxPoseData poseData)
        {
            TxRobotConfigurationData config = new TxRobotConfigurationData();
            ArrayList values = poseData.JointValues;
            TxObjectList joints = DrivingJoints;
            ArrayList jointConfigs = new ArrayList();
            for (int i = 0; i < values.Count && i < joints.Count; i++)
            {
                double value = Convert.ToDouble(values[i]);
                TxJointConfigurationData.TxJointState state = value >= 0
                    ? TxJointConfigurationData.TxJointState.positive
                    : TxJointConfigurationData.TxJointState.negative;
                int turn = (int)Math.Floor((value + Math.PI) / (2 * Math.PI));
                jointConfigs.Add(new TxJointConfigurationData(state, new TxJointTurnValue(turn)));
            }
            config.JointsConfigurations = jointConfigs;
            if (values.Count > 1)
            {
                config.OverheadState = Convert.ToDouble(values[1]) >= 0
                    ? TxRobotConfigurationData.TxOverheadState.positive
                    : TxRobotConfigurationData.TxOverheadState.negative;
            }
            return config;
        }

        /// <summary>
        /// A 6-axis pose is wrist singular when the fifth joint is near zero (axes 4 and 6 aligned).
        /// </summary>
        public bool IsPoseWristSingular(TxPoseData poseData)
        {
            ArrayList values = poseData.JointValues;
            return values.Count >= 6 && Math.Abs(Convert.ToDouble(values[4])) < 1e-3;
        }

        public bool UsesNumericInverse
        {
            get { return true; }
        }

        /// <summary>
        /// No coupled (follow) joints in the stand-in: the pose data is returned unchanged.
        /// </summary>
        public TxPoseData AddFollowFactorsToPoseData(TxPoseData poseData)
        {
            return new TxPoseData(poseData);
        }

        public TxPoseData EliminateFollowFactorsFromPoseData(TxPoseData poseData)
        {
            return new TxPoseData(poseData);
        }

        public TxObjectList Links
        {
            get
            {
                List<ITxObject> links = new List<ITxObject>();
                foreach (TxJoint joint in DrivingJoints)
                {
                    links.Add(joint.ChildLink);
                }
                return ToList(links);
            }
        }

        #endregion

        #region External axes

        public TxObjectList ExternalAxes
        {
            get { return ToList(m_externalAxes); }
        }

        public void AddExternalAxes(TxObjectList joints)
        {
            foreach (ITxObject obj in joints)
            {
                TxJoint joint = obj as TxJoint;
                if (joint != null && !m_externalAxes.Contains(joint))
                {
                    m_externalAxes.Add(joint);
                    if (ExternalAxisAdded != null)
                    {
                        ExternalAxisAdded(this, new TxRobot_ExternalAxisAddedEventArgs(joint));
                    }
                }
            }
        }

        public void RemoveExternalAxes(TxObjectList joints)
        {
            foreach (ITxObject obj in joints)
            {
                TxJoint joint = obj as TxJoint;
                if (joint != null && m_externalAxes.Remove(joint))
                {
                    if (ExternalAxisRemoved != null)
                    {
                        ExternalAxisRemoved(this, new TxRobot_ExternalAxisRemovedEventArgs(joint));
                    }
                }
            }
        }

        #endregion

        #region System frames, tools, safety objects, programs

        public void AddSystemFrame(TxFrame frame)
        {
            if (!m_systemFrames.Contains(frame))
            {
                m_systemFrames.Add(frame);
                frame.Deleted += delegate { m_systemFrames.Remove(frame); };
            }
        }

        public TxObjectList GetAllSystemFrames()
        {
            return ToList(m_systemFrames);
        }

        public void SetSystemFrameAsConveyorMovingFrame(TxFrame frame, ushort conveyorNumber)
        {
            m_conveyorMovingFrames[frame] = conveyorNumber;
        }

        public void UnsetSystemFrameAsConveyorMovingFrame(TxFrame frame)
        {
            m_conveyorMovingFrames.Remove(frame);
        }

        public TxObjectList MountedTools
        {
            get { return ToList(m_mountedTools); }
        }

        /// <summary>
        /// Mounts a tool on the robot (fires ComponentMounted).
        /// </summary>
        public void MountTool(ITxObject tool)
        {
            if (!m_mountedTools.Contains(tool))
            {
                m_mountedTools.Add(tool);
                if (ComponentMounted != null)
                {
                    ComponentMounted(this, new TxRobot_ComponentMountedEventArgs(tool));
                }
            }
        }

        public TxRobotToolbox Toolbox { get; private set; }

        public TxRobotToolbox CreateToolbox()
        {
            if (Toolbox == null)
            {
                Toolbox = new TxRobotToolbox(this);
            }
            return Toolbox;
        }

        public TxObjectList SafetyObjects
        {
            get { return ToList(m_safetyObjects); }
        }

        public TxObjectList RoboticPrograms
        {
            get { return ToList(m_programs); }
        }

        public TxRoboticProgram DefaultProgram { get; set; }

        internal void AddRoboticProgram(ITxObject program)
        {
            if (!m_programs.Contains(program))
            {
                m_programs.Add(program);
            }
        }

        #endregion

        #region Controller, settings

        public TxRobotController Controller { get; set; }

        public bool AutoTeach { get; set; }

        public bool AlwaysStoreTaughtPose { get; set; }

        public bool IsVRC { get; set; }

        public bool IsRCSTurnedOffForSimulationActions { get; set; }

        public bool IsRCSTurnedOffForNonSimulationActions { get; set; }

        /// <summary>
        /// The robot's folder under the working directory (the system root of the stand-in).
        /// </summary>
        public string ComputePathName()
        {
            return Path.Combine(TxApplication.SystemRootDirectory, Name);
        }

        /// <summary>
        /// Marks the robot's files as modified (kept as a counter).
        /// </summary>
        public void SetDataInPathAsModified()
        {
            DataInPathModificationCount++;
        }

        internal int DataInPathModificationCount { get; private set; }

        #endregion

        #region PLC

        public bool HasPlcAspect
        {
            get { return m_plcConveyors.Count > 0 || EmergencyStopSignal != null || ProgramPauseSignal != null; }
        }

        public TxPlcToRobotSignal EmergencyStopSignal { get; set; }

        public TxPlcToRobotSignal ProgramPauseSignal { get; set; }

        public ITxPlcConveyor GetPlcConveyorByNumber(ushort number)
        {
            ITxPlcConveyor conveyor;
            return m_plcConveyors.TryGetValue(number, out conveyor) ? conveyor : null;
        }

        public TxPlcToRobotSignal GetConveyorTriggerSignal(ushort number)
        {
            TxPlcToRobotSignal signal;
            return m_conveyorTriggerSignals.TryGetValue(number, out signal) ? signal : null;
        }

        public TxPlcToRobotSignal GetConveyorPositionSignal(ushort number)
        {
            TxPlcToRobotSignal signal;
            return m_conveyorPositionSignals.TryGetValue(number, out signal) ? signal : null;
        }

        #endregion

        #region Parameters

        public TxRoboticParam GetParameter(string name)
        {
            return Find(m_parameters, name);
        }

        public void SetParameter(TxRoboticParam param)
        {
            Replace(m_parameters, param);
        }

        public void RemoveParameter(string name)
        {
            m_parameters.Remove(Find(m_parameters, name));
        }

        public TxRoboticParam GetInstanceParameter(string name)
        {
            return Find(m_instanceParameters, name);
        }

        public void SetInstanceParameter(TxRoboticParam param)
        {
            Replace(m_instanceParameters, param);
            if (InstanceParameterSet != null)
            {
                InstanceParameterSet(this, new TxRobot_InstanceParameterSetEventArgs(param.Type));
            }
        }

        public void RemoveInstanceParameter(string name)
        {
            m_instanceParameters.Remove(Find(m_instanceParameters, name));
        }

        public ArrayList GetAllInstanceParameters()
        {
            return new ArrayList(m_instanceParameters);
        }

        private static TxRoboticParam Find(List<TxRoboticParam> list, string name)
        {
            return list.Find(p => p.Type == name);
        }

        private static void Replace(List<TxRoboticParam> list, TxRoboticParam param)
        {
            list.RemoveAll(p => p.Type == param.Type);
            list.Add(param);
        }

        #endregion
    }
}
