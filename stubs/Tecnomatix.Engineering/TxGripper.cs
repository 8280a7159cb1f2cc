// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A gripper: gripping attaches to it the objects attached to the gripping frame; releasing detaches them.
    /// </summary>
    public class TxGripper : TxToolDevice, ITxGripper
    {
        private static readonly List<TxGripper> s_grippers = new List<TxGripper>();
        private readonly List<ITxLocatableObject> m_gripped = new List<ITxLocatableObject>();

        public TxGripper(string name)
            : base(name)
        {
            s_grippers.Add(this);
        }

        /// <summary>
        /// The frame at which the gripper grips.
        /// </summary>
        public TxFrame GrippingFrame { get; set; }

        public TxObjectList GrippedObjects
        {
            get { return ToList(m_gripped); }
        }

        internal void Grip(TxFrame frame)
        {
            if (frame != null)
            {
                GrippingFrame = frame;
                foreach (ITxObject obj in frame.GetDirectAttachmentDescendants(null))
                {
                    ITxLocatableObject locatable = obj as ITxLocatableObject;
                    if (locatable != null && locatable != (object)this && !m_gripped.Contains(locatable))
                    {
                        locatable.AttachTo(this);
                        m_gripped.Add(locatable);
                    }
                }
            }
        }

        internal void Release()
        {
            foreach (ITxLocatableObject obj in m_gripped)
            {
                obj.Detach();
            }
            m_gripped.Clear();
        }

        internal static TxGripper FindByGrippingFrame(TxFrame frame)
        {
            return s_grippers.Find(g => g.GrippingFrame == frame);
        }
    }
}
