using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Dialog of the "# Detach <object>" command: detaches an object of the cell from the object it is attached to.
    /// \endif
    public class CUiOlpUtilDetachCmdEditor : CUiOlpUtilObjectListSelector
    {
        public CUiOlpUtilDetachCmdEditor(string sCaption, COlpUtilRobotSystem robotSystem, OlpUtilVoidDelegate okCallback,
            IOlpUtilMotionParametrizableObjectWithCommands currObj)
            : this(sCaption, robotSystem, null, okCallback, currObj)
        {
        }

        /// \if EnglishDoc
        /// \brief Edits a Detach command whose object is detachedObject.
        /// \endif
        public CUiOlpUtilDetachCmdEditor(string sCaption, COlpUtilRobotSystem robotSystem, ITxObject detachedObject,
            OlpUtilVoidDelegate okCallback, IOlpUtilMotionParametrizableObjectWithCommands currObj)
            : base(sCaption, "Detach:", TxApplication.ActiveDocument.PhysicalRoot, typeof(ITxLocatableObject), null, detachedObject, okCallback)
        {
        }

        /// \if EnglishDoc
        /// \brief The object to detach.
        /// \endif
        public ITxObject SelectedObject
        {
            get { return SelectedTxObject; }
        }
    }
}
