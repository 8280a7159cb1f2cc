using TxEuOlpUtil;

namespace OlpUtilExample
{
    /// <summary>The robot package's OLP editor (commands editor, path-editor columns): the host loads it.</summary>
    public class OlpEditor : CCoOlpUtilOlpEditor
    {
        public OlpEditor()
        {
            m_app = new OlpEditorApp();
        }

        public OlpEditorApp App
        {
            get { return (OlpEditorApp)m_app; }
        }
    }

    /// <summary>The robot package's editor layer: supplies the forms and editors the library leaves to it.</summary>
    public class OlpEditorApp : COlpUtilOlpEditor
    {
        public OlpEditorApp() : base(EnumOlpUtilSimulationEngine.MOP)
        {
            m_roboticParametersEditor = new COlpUtilRoboticParametersEditor(this);
            NewCommandsEditorForm();
        }

        protected override string LicenseKey
        {
            get { return "OLP_EXAMPLE"; }
        }

        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
        }

        // the library closes the editor before it hands out the next one: each time a new form
        private void NewCommandsEditorForm()
        {
            m_olpCommandsEditorForm = new OlpEditorForm(this);
            m_olpCommandsEditorForm.Disposed += delegate { NewCommandsEditorForm(); };
        }
    }

    /// <summary>The OLP commands editor form with the library's commands editor.</summary>
    public class OlpEditorForm : CUiOlpUtilOlpEditor
    {
        public OlpEditorForm(COlpUtilOperationEditor app) : base(app)
        {
            m_ctrlCommandsEditor = new CCtrlOlpUtilCommandsEditor();
            m_ctrlCommandsEditor.SetBounds(5, 30, 295, 215);
            m_ctrlCommandsEditor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                        | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            Controls.Add(m_ctrlCommandsEditor);
            m_ctrlCommandsEditor.Init(app);
        }
    }
}
