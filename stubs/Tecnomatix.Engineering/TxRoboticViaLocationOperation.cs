// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticViaLocationOperation : TxRoboticLocationOperationBase, ITxRoboticTriggerParentLocation, ITxRoboticTriggerCreation, ITxRoboticTriggerHolderOwner
    {
        public TxRoboticViaLocationOperation(TxLocationOperationCreationData data)
            : base(data)
        {
        }

        private TxRoboticTriggerHolder m_triggerHolder;

        TxRoboticTriggerHolder ITxRoboticTriggerHolderOwner.TriggerHolder
        {
            get { return Triggers; }
        }

        private TxRoboticTriggerHolder Triggers
        {
            get
            {
                if (m_triggerHolder == null)
                {
                    m_triggerHolder = new TxRoboticTriggerHolder(this);
                }
                return m_triggerHolder;
            }
        }

        public event TxRoboticTriggerParentLocation_RoboticTriggerAddedEventHandler RoboticTriggerAdded
        {
            add { Triggers.Added += value; }
            remove { Triggers.Added -= value; }
        }

        public event TxRoboticTriggerParentLocation_RoboticTriggerRemovedEventHandler RoboticTriggerRemoved
        {
            add { Triggers.Removed += value; }
            remove { Triggers.Removed -= value; }
        }

        /// The triggers this location holds, in order.
        public TxObjectList AllRoboticTriggers
        {
            get { return Triggers.All; }
        }

        public bool CanCreateRoboticTrigger(TxRoboticTriggerCreationData data)
        {
            return Triggers.CanCreate(data);
        }

        public ITxRoboticTrigger CreateRoboticTrigger(TxRoboticTriggerCreationData data)
        {
            return Triggers.Create(data);
        }

        protected override void OnDeleted()
        {
            Triggers.DeleteAll();
            base.OnDeleted();
        }
    }
}
