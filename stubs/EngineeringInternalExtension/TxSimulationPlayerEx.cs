// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using Tecnomatix.Engineering;

namespace EngineeringInternalExtension
{
    public static class TxSimulationPlayerEx
    {
        private static TxSimulationPlayerSource s_currentSource = TxSimulationPlayerSource.SequenceEditor;
        private static bool s_bShouldGetErrorsForParallelTasks = true;

        /// <summary>The viewer that runs the active document's simulation player.</summary>
        public static TxSimulationPlayerSource CurrentSource
        {
            get { return s_currentSource; }
            set { s_currentSource = value; }
        }

        public static bool IsCurrentSimulationPlayer(TxSimulationPlayer player, TxSimulationPlayerSource source)
        {
            return player == TxApplication.ActiveDocument.SimulationPlayer && source == s_currentSource;
        }

        public static bool ShouldGetErrorsForParallelTasks
        {
            get { return s_bShouldGetErrorsForParallelTasks; }
            set { s_bShouldGetErrorsForParallelTasks = value; }
        }
    }
}
