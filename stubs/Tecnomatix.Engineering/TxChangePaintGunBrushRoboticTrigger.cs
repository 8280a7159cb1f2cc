// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A trigger that changes the paint gun's brush.</summary>
    public class TxChangePaintGunBrushRoboticTrigger : TxRoboticPaintTrigger
    {
        private string m_sBrushName;

        public TxChangePaintGunBrushRoboticTrigger(TxChangePaintGunBrushRoboticTriggerCreationData data)
            : base(data)
        {
            m_sBrushName = data.BrushName;
        }

        public string BrushName
        {
            get { return m_sBrushName; }
            set { m_sBrushName = value ?? string.Empty; }
        }
    }
}
