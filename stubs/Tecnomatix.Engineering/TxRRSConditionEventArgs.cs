// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// An RRS event reached when the TCP coordinate along an axis meets the condition with the value (mm).
    /// </summary>
    public class TxRRSConditionEventArgs : TxRRSEventArgs
    {
        public TxRRSConditionEventArgs(int targetId, double resolution, TxAxis axis, TxConditionType conditionType, double conditionValue)
            : base(targetId, resolution)
        {
            Axis = axis;
            ConditionType = conditionType;
            ConditionValue = conditionValue;
        }

        public TxAxis Axis { get; set; }

        public TxConditionType ConditionType { get; set; }

        public double ConditionValue { get; set; }
    }
}
