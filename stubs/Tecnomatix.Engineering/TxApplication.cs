// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.IO;

namespace Tecnomatix.Engineering
{
    /// <summary>The running application: its open study (document), selection, options and status bar.</summary>
    public static class TxApplication
    {
        private static TxDocument s_activeDocument = new TxDocument();
        private static readonly TxSelection s_activeSelection = new TxSelection();
        private static readonly TxOptions s_options = new TxOptions();
        private static readonly TxViewersManager s_viewersManager = new TxViewersManager();
        private static string s_sStatusBarMessage = string.Empty;
        private static TxPlatformType s_platformType = TxPlatformType.Disconnected;
        private static string s_sSystemRootDirectory = Path.GetTempPath();

        public static TxDocument ActiveDocument
        {
            get { return s_activeDocument; }
        }

        public static TxUndoManager ActiveUndoManager
        {
            get { return s_activeDocument.UndoManager; }
        }

        public static TxSelection ActiveSelection
        {
            get { return s_activeSelection; }
        }

        public static TxOptions Options
        {
            get { return s_options; }
        }

        public static TxViewersManager ViewersManager
        {
            get { return s_viewersManager; }
        }

        /// <summary>The text shown in the status bar.</summary>
        public static string StatusBarMessage
        {
            get { return s_sStatusBarMessage; }
            set { s_sStatusBarMessage = value ?? string.Empty; }
        }

        public static TxPlatformType PlatformType
        {
            get { return s_platformType; }
        }

        /// <summary>The system root directory (the folder that holds LIBRARIES).</summary>
        public static string SystemRootDirectory
        {
            get { return s_sSystemRootDirectory; }
        }

        /// <summary>Redraws the graphic viewers (the stand-in has none).</summary>
        public static void RefreshDisplay()
        {
        }
    }
}
