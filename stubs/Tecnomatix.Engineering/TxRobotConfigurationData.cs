// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A robot configuration: the overhead state and the configuration of each joint (TxJointConfigurationData).
    /// </summary>
    public class TxRobotConfigurationData
    {
        public enum TxOverheadState
        {
            dontCare,
            positive,
            negative
        }

        public TxRobotConfigurationData()
        {
            JointsConfigurations = new System.Collections.ArrayList();
        }

        public TxOverheadState OverheadState { get; set; }

        public System.Collections.ArrayList JointsConfigurations { get; set; }
    }
}
