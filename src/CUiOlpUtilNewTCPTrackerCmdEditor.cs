using System;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief The name under which the commands editor opens the TCP tracker dialog
    /// (CUiOlpUtilTCPTrackerCmdEditor): the same dialog, the same members.
    /// \endif
    internal class CUiOlpUtilNewTCPTrackerCmdEditor : CUiOlpUtilTCPTrackerCmdEditor
    {
        public CUiOlpUtilNewTCPTrackerCmdEditor(COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback)
            : base(app, okCallback)
        {
        }

        public CUiOlpUtilNewTCPTrackerCmdEditor(COlpUtilOperationEditor app, TxColor color, TxTcpfTrackerStatusType status, OlpUtilVoidDelegate okCallback)
            : base(app, color, status, okCallback)
        {
        }
    }
}
