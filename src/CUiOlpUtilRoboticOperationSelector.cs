using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Selects a robotic operation (path) of the study, e.g. the path a "# CallPath" command calls.
    /// \endif
    public class CUiOlpUtilRoboticOperationSelector : CUiOlpUtilObjectListSelector
    {
        public CUiOlpUtilRoboticOperationSelector(COlpUtilOperationEditor app, string sCaption, OlpUtilVoidDelegate okCallback)
            : this(app, sCaption, null, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief Starts from the given operation.
        /// \endif
        public CUiOlpUtilRoboticOperationSelector(COlpUtilOperationEditor app, string sCaption, ITxRoboticOperation operation, OlpUtilVoidDelegate okCallback)
            : base(sCaption, "Operation:", TxApplication.ActiveDocument.OperationRoot, typeof(ITxRoboticOrderedCompoundOperation),
                   null, operation, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief The selected robotic operation.
        /// \endif
        public ITxRoboticOperation Operation
        {
            get { return SelectedTxObject as ITxRoboticOperation; }
        }
    }
}
