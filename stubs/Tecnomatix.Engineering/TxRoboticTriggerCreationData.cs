// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The data a robotic trigger is created from: its name and absolute location.</summary>
    public abstract class TxRoboticTriggerCreationData : TxObjectCreationData
    {
        private TxTransformation m_absoluteLocation;

        protected TxRoboticTriggerCreationData(string name, TxTransformation absoluteLocation)
            : base(name)
        {
            m_absoluteLocation = absoluteLocation == null ? new TxTransformation() : new TxTransformation(absoluteLocation);
        }

        public TxTransformation AbsoluteLocation
        {
            get { return new TxTransformation(m_absoluteLocation); }
            set { m_absoluteLocation = value == null ? new TxTransformation() : new TxTransformation(value); }
        }

        /// <summary>Makes the trigger the data describes.</summary>
        internal abstract TxRoboticPaintTrigger CreateTrigger();
    }
}
