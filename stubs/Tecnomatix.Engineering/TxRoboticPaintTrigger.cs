// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;

namespace Tecnomatix.Engineering
{
    /// <summary>A paint trigger: a placed event of the paint gun (open, close, change brush) held by a location.</summary>
    public abstract class TxRoboticPaintTrigger : TxLocatableObjectBase, ITxRoboticTrigger
    {
        private readonly TxRoboticOperationContent m_content = new TxRoboticOperationContent();
        private ITxRoboticTriggerParentLocation m_parentLocation;

        protected TxRoboticPaintTrigger(TxRoboticTriggerCreationData data)
            : base(data.Name)
        {
            AbsoluteLocation = data.AbsoluteLocation;
        }

        /// <summary>The location holding the trigger; setting it moves the trigger to the other location.</summary>
        public ITxRoboticTriggerParentLocation ParentLocation
        {
            get { return m_parentLocation; }
            set
            {
                if (value == m_parentLocation)
                {
                    return;
                }
                TxRoboticTriggerHolder oldHolder = TxRoboticTriggerHolder.Of(m_parentLocation);
                TxRoboticTriggerHolder newHolder = TxRoboticTriggerHolder.Of(value);
                if (value != null && newHolder == null)
                {
                    throw new ArgumentException("The location cannot hold robotic triggers.");
                }
                m_parentLocation = value;
                if (oldHolder != null)
                {
                    oldHolder.Remove(this);
                }
                if (newHolder != null)
                {
                    newHolder.Add(this);
                }
            }
        }

        public ArrayList Parameters
        {
            get { return m_content.Parameters; }
        }

        public TxRoboticParam GetParameter(string name)
        {
            return m_content.GetParameter(name);
        }

        public void SetParameter(TxRoboticParam param)
        {
            m_content.SetParameter(param);
        }

        public void RemoveParameter(string name)
        {
            m_content.RemoveParameter(name);
        }

        protected override void OnDeleted()
        {
            ParentLocation = null;
            base.OnDeleted();
        }
    }
}
