using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog of the "# Display <object>" and "# Blank <object>" commands: the object of the cell to show or hide.
    /// \endif
    public class CUiOlpUtilDisplayBlankCmdEditor : CUiOlpUtilObjectListSelector
    {
        public CUiOlpUtilDisplayBlankCmdEditor(string sCaption, OlpUtilVoidDelegate okCallback, IOlpUtilMotionParametrizableObjectWithCommands currObj)
            : this(sCaption, null, okCallback, currObj)
        {
        }

        /// \if EnglishDoc
        /// \brief Edits a Display or Blank command whose object is obj.
        /// \endif
        public CUiOlpUtilDisplayBlankCmdEditor(string sCaption, ITxObject obj, OlpUtilVoidDelegate okCallback,
            IOlpUtilMotionParametrizableObjectWithCommands currObj)
            : base(sCaption, "Object:", TxApplication.ActiveDocument.PhysicalRoot, typeof(ITxDisplayableObject), null, obj, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief The object to show or hide.
        /// \endif
        public ITxObject SelectedObject
        {
            get { return SelectedTxObject; }
        }
    }
}
