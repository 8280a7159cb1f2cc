// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>The data a trigger that changes the paint gun's brush is created from: besides name and location, the brush.</summary>
    public class TxChangePaintGunBrushRoboticTriggerCreationData : TxRoboticTriggerCreationData
    {
        private string m_sBrushName;

        public TxChangePaintGunBrushRoboticTriggerCreationData(string name, string brushName, TxTransformation absoluteLocation)
            : base(name, absoluteLocation)
        {
            m_sBrushName = brushName ?? string.Empty;
        }

        public string BrushName
        {
            get { return m_sBrushName; }
            set { m_sBrushName = value ?? string.Empty; }
        }

        internal override TxRoboticPaintTrigger CreateTrigger()
        {
            return new TxChangePaintGunBrushRoboticTrigger(this);
        }
    }
}
