using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Selects a robotic location of the study, e.g. the target of a "# Move" command.
    /// \endif
    public class CUiOlpUtilLocationSelector : CUiOlpUtilObjectListSelector
    {
        public CUiOlpUtilLocationSelector(string sCaption, OlpUtilVoidDelegate okCallback)
            : this(sCaption, null, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief Starts from the given location.
        /// \endif
        public CUiOlpUtilLocationSelector(string sCaption, ITxRoboticLocationOperation location, OlpUtilVoidDelegate okCallback)
            : base(sCaption, Properties.Resources.LOCATION_LABEL + ":", TxApplication.ActiveDocument.OperationRoot,
                   typeof(ITxRoboticLocationOperation), null, location, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief The selected location.
        /// \endif
        public ITxRoboticLocationOperation SelectedObject
        {
            get { return SelectedTxObject as ITxRoboticLocationOperation; }
        }
    }
}
