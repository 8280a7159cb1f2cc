// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A joint of a device. The joint moves its child link about (revolute) or along (prismatic) the Z axis of its
    /// local frame, which is given relative to the frame of the previous joint of the device (or the device base).
    /// Values are in radians (revolute) or millimetres (prismatic).
    /// </summary>
    public class TxJoint : TxObjectBase
    {
        public enum TxJointType
        {
            Revolute = 0,
            Prismatic = 1,
            // other names the callers use for the same two kinds
            Rotational = Revolute,
            Rotary = Revolute,
            revolute = Revolute,
            TxJointType_revolute = Revolute,
            txJointTypeRevolute = Revolute,
            Linear = Prismatic
        }

        private double m_dCurrentValue;
        private double m_dLowerSoftLimit;
        private double m_dUpperSoftLimit;

        /// <summary>
        /// Creates a joint of the device and appends it to the device's driving joints.
        /// </summary>
        public TxJoint(TxDevice device, string name, TxJointType type, TxTransformation localFrame, double lowerLimit, double upperLimit)
            : base(name)
        {
            Type = type;
            LocalFrame = localFrame ?? new TxTransformation();
            m_dLowerSoftLimit = lowerLimit;
            m_dUpperSoftLimit = upperLimit;
            HardLimits = new TxJointConstantHardLimits(lowerLimit, upperLimit);
            ChildLink = new TxKinematicLink(name + "_link", device);
            Device = device;
            if (device != null)
            {
                device.AddObject(this);
                device.OnJointValueChanged(); // the frames beyond the joint follow the chain from the start
            }
        }

        public TxJointType Type { get; set; }

        /// <summary>
        /// The joint frame at value zero, relative to the previous joint's frame.
        /// </summary>
        public TxTransformation LocalFrame { get; set; }

        public ITxDevice Device { get; internal set; }

        public TxKinematicLink ChildLink { get; private set; }

        public TxJointHardLimits HardLimits { get; set; }

        public double CurrentValue
        {
            get { return m_dCurrentValue; }
            set
            {
                m_dCurrentValue = value;
                TxDevice device = Device as TxDevice;
                if (device != null)
                {
                    device.OnJointValueChanged();
                }
            }
        }

        public double LowerSoftLimit
        {
            get { return m_dLowerSoftLimit; }
            set
            {
                m_dLowerSoftLimit = value;
                if (LowerSoftLimitSet != null)
                {
                    LowerSoftLimitSet(this, new TxJoint_LowerSoftLimitSetEventArgs());
                }
            }
        }

        public double UpperSoftLimit
        {
            get { return m_dUpperSoftLimit; }
            set
            {
                m_dUpperSoftLimit = value;
                if (UpperSoftLimitSet != null)
                {
                    UpperSoftLimitSet(this, new TxJoint_UpperSoftLimitSetEventArgs());
                }
            }
        }

        public event TxJoint_LowerSoftLimitSetEventHandler LowerSoftLimitSet;

        public event TxJoint_UpperSoftLimitSetEventHandler UpperSoftLimitSet;

        internal void SetValueSilently(double value)
        {
            m_dCurrentValue = value;
        }

        /// <summary>
        /// The motion of the joint at the given value, in the joint's local frame.
        /// </summary>
        internal TxTransformation MotionAt(double value)
        {
            if (Type == TxJointType.Prismatic)
            {
                return new TxTransformation(new TxVector(0, 0, value), new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
            }
            return new TxTransformation(new TxVector(), new TxVector(0, 0, value), TxTransformation.TxRotationType.RPY_XYZ);
        }
    }
}
