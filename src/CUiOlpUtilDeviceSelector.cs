using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Selects a device of the cell (other than the robot), e.g. the destination of the following device commands.
    /// \endif
    public class CUiOlpUtilDeviceSelector : CUiOlpUtilObjectListSelector
    {
        public CUiOlpUtilDeviceSelector(COlpUtilOperationEditor app, string sCaption, OlpUtilVoidDelegate okCallback)
            : this(app, sCaption, null, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief Starts from the given device.
        /// \endif
        public CUiOlpUtilDeviceSelector(COlpUtilOperationEditor app, string sCaption, ITxObject device, OlpUtilVoidDelegate okCallback)
            : base(sCaption, "Device:", TxApplication.ActiveDocument.PhysicalRoot, typeof(ITxDevice),
                   delegate(ITxObject obj) { return app.RobotSystem == null || !app.RobotSystem.Equals(obj); },
                   device as ITxDevice, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief The selected device.
        /// \endif
        public ITxDevice Device
        {
            get { return SelectedTxObject as ITxDevice; }
        }
    }
}
