// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// The turn (number of full revolutions) of a revolute joint value.
    /// </summary>
    public class TxJointTurnValue
    {
        public TxJointTurnValue(int turn)
        {
            Turn = turn;
        }

        public int Turn { get; set; }
    }
}
