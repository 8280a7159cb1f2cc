// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The target (absolute TCP location) of an inverse kinematics request and the kind of solutions wanted.
    /// </summary>
    public class TxRobotInverseData
    {
        public enum TxInverseType
        {
            NEAREST_CIRCULAR
        }

        public TxRobotInverseData(TxTransformation target, TxInverseType inverseType)
        {
            Target = target;
            InverseType = inverseType;
        }

        public TxTransformation Target { get; set; }

        public TxInverseType InverseType { get; set; }
    }
}
