// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;
using System.IO;
using Tecnomatix.Engineering;

namespace EngineeringInternalExtension
{
    /// <summary>
    /// Internal device services: user-defined joint limits and the robot's motion data.
    /// </summary>
    public static class TxDeviceEx
    {
        /// <summary>
        /// Gives the soft limits of the device's driving joints and whether the pose's values lie within them.
        /// </summary>
        public static void GetJointUserDefinedSoftLimits(TxDevice device, TxPoseData pose, ref TxPoseData lowerLimits, ref TxPoseData upperLimits, ref bool bInsideLimits)
        {
            ArrayList lower = new ArrayList();
            ArrayList upper = new ArrayList();
            ArrayList values = pose != null ? pose.JointValues : new ArrayList();
            bInsideLimits = true;
            TxObjectList joints = device.DrivingJoints;
            for (int i = 0; i < joints.Count; i++)
            {
                TxJoint joint = (TxJoint)joints[i];
                lower.Add(joint.LowerSoftLimit);
                upper.Add(joint.UpperSoftLimit);
                if (i < values.Count)
                {
                    double value = Convert.ToDouble(values[i]);
                    if (value < joint.LowerSoftLimit || value > joint.UpperSoftLimit)
                    {
                        bInsideLimits = false;
                    }
                }
            }
            lowerLimits = new TxPoseData(lower);
            upperLimits = new TxPoseData(upper);
        }

        /// <summary>
        /// The lines of the robot's motion data file (accelerations, speeds, turns, zones): "&lt;robot name&gt;.e" in
        /// the robot's folder; null when the robot has none.
        /// </summary>
        public static ArrayList GetMotionData(TxRobot robot)
        {
            string sFile = Path.Combine(robot.ComputePathName(), robot.Name + ".e");
            if (!File.Exists(sFile))
            {
                return null;
            }
            return new ArrayList(File.ReadAllLines(sFile));
        }
    }
}
