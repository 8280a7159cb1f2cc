// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxRoboticSeamLocationOperation : TxRoboticLocationOperationBase, ITxRoboticTriggerParentLocation, ITxRoboticTriggerCreation, ITxRoboticTriggerHolderOwner
    {
        public TxRoboticSeamLocationOperation(TxLocationOperationCreationData data)
            : base(data)
        {
            TxRoboticSeamLocationOperationCreationData seamData = data as TxRoboticSeamLocationOperationCreationData;
            if (seamData != null && seamData.ProjectedLocation != null)
            {
                AbsoluteLocation = seamData.ProjectedLocation;
            }
        }

        /// <summary>
        /// The thickness (mm) of the stack of parts along the seam at the location. The stand-in's parts have no
        /// geometry, so no material is found: 0.
        /// </summary>
        public double GetStackThickness(bool onlyAssignedParts)
        {
            return 0.0;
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
