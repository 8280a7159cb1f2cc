// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering
{
    /// <summary>The triggers of a location, in order, with the location's added / removed events.</summary>
    internal sealed class TxRoboticTriggerHolder
    {
        private readonly ITxRoboticTriggerParentLocation m_location;
        private readonly List<ITxRoboticTrigger> m_triggers = new List<ITxRoboticTrigger>();

        internal TxRoboticTriggerHolder(ITxRoboticTriggerParentLocation location)
        {
            m_location = location;
        }

        internal event TxRoboticTriggerParentLocation_RoboticTriggerAddedEventHandler Added;

        internal event TxRoboticTriggerParentLocation_RoboticTriggerRemovedEventHandler Removed;

        internal TxObjectList All
        {
            get
            {
                TxObjectList list = new TxObjectList();
                foreach (ITxRoboticTrigger trigger in m_triggers)
                {
                    list.Add(trigger);
                }
                return list;
            }
        }

        internal static TxRoboticTriggerHolder Of(ITxRoboticTriggerParentLocation location)
        {
            ITxRoboticTriggerHolderOwner owner = location as ITxRoboticTriggerHolderOwner;
            return owner == null ? null : owner.TriggerHolder;
        }

        internal void Add(ITxRoboticTrigger trigger)
        {
            m_triggers.Add(trigger);
            if (Added != null)
            {
                Added(m_location, new TxRoboticTriggerParentLocation_RoboticTriggerAddedEventArgs(trigger));
            }
        }

        internal void Remove(ITxRoboticTrigger trigger)
        {
            if (m_triggers.Remove(trigger) && Removed != null)
            {
                Removed(m_location, new TxRoboticTriggerParentLocation_RoboticTriggerRemovedEventArgs(trigger));
            }
        }

        /// <summary>Deletes the triggers (the location is deleted).</summary>
        internal void DeleteAll()
        {
            foreach (ITxRoboticTrigger trigger in new List<ITxRoboticTrigger>(m_triggers))
            {
                trigger.Delete();
            }
        }

        internal bool CanCreate(TxRoboticTriggerCreationData data)
        {
            return data != null && m_location.IsValid();
        }

        internal ITxRoboticTrigger Create(TxRoboticTriggerCreationData data)
        {
            if (!CanCreate(data))
            {
                throw new InvalidOperationException("The robotic trigger cannot be created.");
            }
            TxRoboticPaintTrigger trigger = data.CreateTrigger();
            trigger.ParentLocation = m_location;
            return trigger;
        }
    }
}
