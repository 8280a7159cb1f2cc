// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A kinematic device: a base location and a serial chain of joints (each joint's local frame is relative
    /// to the previous joint's frame), with its named poses among the objects it contains.
    /// </summary>
    public class TxDevice : TxLocatableObjectBase, ITxDevice, ITxComponent, ITxObjectCollection
    {
        public TxDevice(string name)
            : base(name)
        {
        }

        public bool IsEquipment { get; set; }

        public bool IsOpenForModeling { get; set; }

        public override TxTransformation AbsoluteLocation
        {
            get { return base.AbsoluteLocation; }
            set
            {
                base.AbsoluteLocation = value;
                OnJointValueChanged();
            }
        }

        public TxObjectList DrivingJoints
        {
            get { return ChildrenOf<TxJoint>(); }
        }

        public TxObjectList AllJointsAfterCompilation
        {
            get { return ChildrenOf<TxJoint>(); }
        }

        public TxPoseData CurrentPose
        {
            get { return new TxPoseData(new ArrayList(CurrentJointValues())); }
            set
            {
                ArrayList values = value.JointValues;
                List<TxJoint> joints = Joints;
                for (int i = 0; i < joints.Count && i < values.Count; i++)
                {
                    joints[i].SetValueSilently(Convert.ToDouble(values[i]));
                }
                OnJointValueChanged();
            }
        }

        public TxObjectList PoseList
        {
            get { return ChildrenOf<TxPose>(); }
        }

        public TxPose CreatePose(TxPoseCreationData creationData)
        {
            TxPose pose = new TxPose(this, creationData.Name, creationData.PoseData);
            AddObject(pose);
            return pose;
        }

        /// <summary>
        /// The absolute frame of the joint at the given index for the given joint values (the base location for -1).
        /// </summary>
        internal TxTransformation ComputeJointFrame(int index, double[] values)
        {
            List<TxJoint> joints = Joints;
            TxTransformation frame = AbsoluteLocation;
            for (int i = 0; i <= index && i < joints.Count; i++)
            {
                frame = frame * joints[i].LocalFrame * joints[i].MotionAt(values[i]);
            }
            return frame;
        }

        internal double[] CurrentJointValues()
        {
            List<TxJoint> joints = Joints;
            double[] values = new double[joints.Count];
            for (int i = 0; i < joints.Count; i++)
            {
                values[i] = joints[i].CurrentValue;
            }
            return values;
        }

        internal int JointCount
        {
            get { return Joints.Count; }
        }

        private List<TxJoint> Joints
        {
            get
            {
                List<TxJoint> joints = new List<TxJoint>();
                foreach (ITxObject child in Children)
                {
                    if (child is TxJoint)
                    {
                        joints.Add((TxJoint)child);
                    }
                }
                return joints;
            }
        }

        private TxObjectList ChildrenOf<T>()
        {
            TxObjectList list = new TxObjectList();
            foreach (ITxObject child in Children)
            {
                if (child is T)
                {
                    list.Add(child);
                }
            }
            return list;
        }

        /// <summary>
        /// Called when a joint value or the base location changed; devices with frames move them.
        /// </summary>
        internal virtual void OnJointValueChanged()
        {
        }

        internal static TxObjectList ToList<T>(IEnumerable<T> items)
        {
            TxObjectList list = new TxObjectList();
            foreach (T item in items)
            {
                list.Add((ITxObject)(object)item);
            }
            return list;
        }
    }
}
