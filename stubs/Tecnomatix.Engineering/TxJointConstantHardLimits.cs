// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public class TxJointConstantHardLimits : TxJointHardLimits
    {
        public TxJointConstantHardLimits(double lowerLimit, double upperLimit)
        {
            LowerLimit = lowerLimit;
            UpperLimit = upperLimit;
        }

        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }
    }
}
