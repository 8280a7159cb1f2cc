// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The configuration of one joint: its sign state and its turn.
    /// </summary>
    public class TxJointConfigurationData
    {
        public enum TxJointState
        {
            dontCare,
            positive,
            negative
        }

        public TxJointConfigurationData()
            : this(TxJointState.dontCare, new TxJointTurnValue(0))
        {
        }

        public TxJointConfigurationData(TxJointState state, TxJointTurnValue turn)
        {
            JointState = state;
            Turn = turn;
        }

        public TxJointState JointState { get; set; }

        public TxJointTurnValue Turn { get; set; }
    }
}
