using System;
using System.Collections;
using System.Collections.Generic;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// This class wraps the TxDevice class that represents a compound equipment in TxEuUtilities.
    /// For more details about compound equipments:
    /// A compound equipment is a composition of part devices.
    /// For example: compound equipment "Tool Combo" is composed of "Gripper" and "Traverse" components.
    /// In a compound equipment you can move all of its components together using one device that contains 
    /// multiple driving joints (of type TxSwitchableDrivingJoint). In the example above - "Tool Combo" 
    /// has for example 3 driving joints: "Traverse Axis 1", "Gripper Axis 1" and "Gripper Axis 2", where 
    /// "Traverse Axis 1" is a part of the Traverse device and "Gripper Axis 1" and "Gripper Axis 2" are part 
    /// of the Gripper device.
    /// A compound equipment has a CurrentPose that represents the configuration of the device it represents.
    /// </summary>
    public class COlpUtilCompoundEquipment : COlpUtilDevice
    {
        //-----------------
        // Members
        //-----------------

        private List<ITxDevice> m_directChildDevices = null;

        //-----------------
        // Constructors
        //-----------------

        /// <summary>
        /// Initializes a new instance of the COlpUtilCompoundEquipment class.
        /// </summary>
        /// <param name="device">ITxDevice to be wrapped by the new instance.</param>
        /// <param name="app">The COlpUtilApplicationLayer instance to work with.</param>
        public COlpUtilCompoundEquipment(TxDevice device, COlpUtilApplicationLayer app)
            : base(device, app)
        {
            // Only devices flagged as equipment may be wrapped, so any other TxDevice fails here
            // at construction rather than later in use.
            if (!device.IsEquipment)
            {
                throw (new COlpUtilInternalErrorException("This device is not a Compound Equipment"));
            }
        }

        /// <summary>
        /// The base class copies the wrapped state; the child device cache is not copied, so the
        /// copy rebuilds it on first access.
        /// </summary>
        public COlpUtilCompoundEquipment(COlpUtilCompoundEquipment equip)
            : base(equip) { }

        //-----------------
        // Properties
        //-----------------

        /// <summary>
        /// Get / Set the absolute location of the device.
        /// </summary>
        public TxTransformation AbsoluteLocation
        {
            get { return ((TxDevice)m_txObject).AbsoluteLocation; }
            set { ((TxDevice)m_txObject).AbsoluteLocation = value; }
        }

        /// <summary>
        /// Gets the direct child devices of the compound equipment.
        /// </summary>
        public List<ITxDevice> DirectChildDevices
        {
            get
            {
                // The list is built on first access and cached, so devices added to or removed
                // from the equipment afterwards are not reflected.
                if (null == m_directChildDevices)
                {
                    m_directChildDevices = new List<ITxDevice>();

                    // Only direct descendants of type ITxDevice are collected; devices nested
                    // deeper in the tree are not included.
                    foreach (ITxDevice equipment in ((ITxObjectCollection)TxObject).GetDirectDescendants(new TxTypeFilter(typeof(ITxDevice))))
                    {
                        m_directChildDevices.Add(equipment);
                    }

                    return m_directChildDevices;
                }
                else
                {
                    return m_directChildDevices;
                }
            }
        }

        //-----------------
        // Methods
        //-----------------

        /// <summary>
        /// Gets the Pose of the Robot that is contained by the Compound Equipment.
        /// </summary>
        /// <param name="robot">Robot contained by the Compound Equipment.</param>
        /// <param name="pose">The pose to work with.</param>
        /// <returns>If successful returns the pose data of the Robot specified, otherwthewise returns null.</returns>
        public TxPoseData GetRobotPoseData(COlpUtilRobot robot, TxPose pose)
        {
            if (null == robot)
            {
                return null;
            }

            return GetDevicePoseData(robot.TxRobot, pose);
        }

        /// <summary>
        /// Gets the Pose of a Device that is contained by the Compound Equipment.
        /// </summary>
        /// <param name="device">Device contained by the Compound Equipment.</param>
        /// <param name="pose">The pose to work with.</param>
        /// <returns>If successful returns the pose data of the device specified, otherwthewise returns null.</returns>
        public TxPoseData GetDevicePoseData(ITxDevice device, TxPose pose)
        {
            // A null device or a null pose yields null rather than an exception.
            if (null == device || pose == null)
            {
                return null;
            }
            // The TxPose is first turned into pose data for this equipment, and then reduced to
            // the given device's driving joints.
            return GetDevicePoseData(device, GetDevicePoseData(pose));
        }

        /// <summary>
        /// Check if the Compound Equipment contains a specific Robot.
        /// </summary>
        /// <param name="robot">The COlpUtilRobot to check.</param>
        /// <returns>True if the Compound Equipment contains the specified Robot, otherwise false.</returns>
        public bool Contains(COlpUtilRobot robot)
        {
            // The robot must not be null, since its TxRobot is read unconditionally; the search
            // covers all descendants, not only direct children.
            return Contains(robot.TxRobot, new TxTypeFilter(typeof(TxRobot)));
        }

        /// <summary>
        /// Check if the Compound Equipment contains a specific Device
        /// </summary>
        /// <param name="device">The COlpUtilDevice to check.</param>
        /// <returns>True if the Compound Equipment contains the specified Device, otherwise false.</returns>
        public bool Contains(COlpUtilDevice device)
        {
            return Contains(device.TxDevice);
        }

        /// <summary>
        /// Check if the Compound Equipment contains a specific Device
        /// </summary>
        /// <param name="device">The ITxDevice to check.</param>
        /// <returns>True if the Compound Equipment contains the specified Device, otherwise false.</returns>
        public bool Contains(ITxDevice device)
        {
            return Contains(device, new TxTypeFilter(typeof(ITxDevice)));
        }

        /// <summary>
        /// Given a robot and a pose, returns the external axes joint values.
        /// </summary>
        /// <param name="robot">The COlpUtilRobot to work with.</param>
        /// <param name="pose">The pose to work with.</param>
        /// <returns>The external axes joint values, or an empty array.</returns>
        public double[] GetRobotExternalsFromPose(COlpUtilRobot robot, TxPose pose)
        {
            // The robot must not be null, since its NumExtAxes is read unconditionally; the result
            // always has NumExtAxes entries, and axes missing from the pose leave zeros.
            return GetRobotExternalsFromPose(robot, GetDevicePoseData(pose));
        }

        /// <summary>
        /// Check if the Compound Equipment has all of a certain Robot's driving joints.
        /// </summary>
        /// <param name="robot">The Robot to work with.</param>
        /// <returns>True if the Compound Equipment contains all of the specified Robot's driving joints, otherwise false.</returns>
        internal bool ContainsAllRobotExternalAxes(COlpUtilRobot robot)
        {
            // The current pose is used only to learn which joints the equipment drives; the joint
            // values themselves are not compared.
            TxDevicePoseData devicePoseData = new TxDevicePoseData(base.TxDevice, base.TxDevice.CurrentPose);

            // A robot with no external axes makes this return true.
            foreach (TxJoint joint in robot.ExternalAxes)
            {
                if (!devicePoseData.DoesHaveJoint(joint))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Two poses count as equal only when the robot's own driving joint values and its external
        /// axis values both agree within dEps.
        /// </summary>
        internal bool ArePoseDataEqual(COlpUtilRobot robot, TxDevicePoseData poseData1, TxDevicePoseData poseData2, double dEps)
        {
            TxPoseData rPoseData1 = GetRobotPoseData(robot, poseData1);
            TxPoseData rPoseData2 = GetRobotPoseData(robot, poseData2);

            double[] dRobotPoseArr1 = GetRobotExternalsFromPose(robot, poseData1);
            double[] dRobotPoseArr2 = GetRobotExternalsFromPose(robot, poseData2);

            double[] dVals1 = COlpUtilMisc.ArrayListToDoubleList(rPoseData1.JointValues);
            double[] dVals2 = COlpUtilMisc.ArrayListToDoubleList(rPoseData2.JointValues);

            if (!COlpUtilMath.AreDoubleArraysEqual(dVals1, dVals2, dEps))
            {
                return false;
            }

            if (!COlpUtilMath.AreDoubleArraysEqual(dRobotPoseArr1, dRobotPoseArr2, dEps))
            {
                return false;
            }
            return true;
        }

        #region Private Methods

        /// <summary>
        /// Membership is reference equality against every descendant that passes the filter, at any
        /// depth; the walk stops at the first match.
        /// </summary>
        private bool Contains(ITxObject obj, TxTypeFilter typeFilter)
        {
            ITxObjectCollection objCollection = (ITxObjectCollection)TxObject;

            foreach (ITxObject descendant in objCollection.GetAllDescendants(typeFilter))
            {
                if (descendant == obj)
                {
                    return true;
                }
            }

            return false;
        }

        private TxPoseData GetRobotPoseData(COlpUtilRobot robot, TxDevicePoseData poseData)
        {
            if (null == robot)
            {
                return null;
            }

            return GetDevicePoseData(robot.TxRobot, poseData);
        }

        /// <summary>
        /// Keeps only those of the device's driving joints that poseData has, in driving-joint
        /// order. Absent joints are skipped, not zero-filled, so with joints A, B and C and B
        /// absent the result is [vA, vC].
        /// </summary>
        private TxPoseData GetDevicePoseData(ITxDevice device, TxDevicePoseData poseData)
        {
            TxPoseData poseDataEx = new TxPoseData();

            // A null poseData returns null, not empty pose data.
            if (poseData == null)
            {
                return null;
            }

            TxObjectList drivingJoints = device.DrivingJoints;

            ArrayList values = new ArrayList(drivingJoints.Count);

            int i = -1;
            for (int j = 0; j < drivingJoints.Count; j++)
            {
                TxJoint joint = drivingJoints[j] as TxJoint;
                if (poseData.DoesHaveJoint(joint))
                {
                    i++;
                    values.Add(poseData.GetJointValue(joint));
                }
            }

            poseDataEx.JointValues = values;

            return poseDataEx;
        }

        /// <summary>
        /// Values are packed from index 0 in ExternalAxes order into an array fixed at NumExtAxes,
        /// so skipped axes appear as trailing zeros. With three axes and the middle one missing the
        /// result is [v1, v3, 0]; a null poseData gives all zeros.
        /// </summary>
        private double[] GetRobotExternalsFromPose(COlpUtilRobot robot, TxDevicePoseData poseData)
        {
            double[] dRobotExtAxesVals = new double[robot.NumExtAxes];
            int nIdx = 0;

            if (poseData != null)
            {
                foreach (TxJoint robotExtJoint in robot.ExternalAxes)
                {
                    if (poseData.DoesHaveJoint(robotExtJoint))
                    {
                        dRobotExtAxesVals[nIdx++] = poseData.GetJointValue(robotExtJoint);
                    }
                }
            }
            return dRobotExtAxesVals;
        }

        #endregion Private Methods
    }
}
