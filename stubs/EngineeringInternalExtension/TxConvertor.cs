// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using Tecnomatix.Engineering;

namespace EngineeringInternalExtension
{
    public static class TxConvertor
    {
        /// <summary>Robcad turns (one full-revolution count per robot joint) as turn values, one per entry.</summary>
        public static TxJointTurnValue[] GetTurnsFromRobcadTurnsFormat(TxRobot robot, int[] robcadTurns)
        {
            if (robcadTurns == null)
            {
                return new TxJointTurnValue[0];
            }
            TxJointTurnValue[] turns = new TxJointTurnValue[robcadTurns.Length];
            for (int i = 0; i < robcadTurns.Length; i++)
            {
                turns[i] = new TxJointTurnValue(robcadTurns[i]);
            }
            return turns;
        }
    }
}
