using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample
{
    /// <summary>The robot package's robot setup, which Process Simulate loads for the robot's controller.</summary>
    public class RobotSetup : CCoOlpUtilRobotSetup
    {
        public RobotSetup()
        {
            m_app = new RobotSetupApp(false);
        }

        public RobotSetupApp App
        {
            get { return (RobotSetupApp)m_app; }
        }
    }

    /// <summary>The robot package's setup layer: its main form is the setup form below.</summary>
    public class RobotSetupApp : COlpUtilRobotSetup
    {
        public RobotSetupApp(bool bInvokedFromTeachPendant) : base(EnumOlpUtilSimulationEngine.MOP, bInvokedFromTeachPendant)
        {
            m_mainForm = new SetupForm(this);
        }

        protected override string LicenseKey
        {
            get { return "OLP_EXAMPLE"; }
        }

        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
        }
    }

    /// <summary>The setup form: a button for each of the library's setup dialogs.</summary>
    public class SetupForm : CUiOlpUtilSetup
    {
        public SetupForm(COlpUtilRobotSetup app) : base(app)
        {
            AddButton("Gun", GunDefinitionClickCb);
            AddButton("Payload", delegate { new CUiOlpUtilPayloadDefinition(m_app).Show(); });
            AddButton("Tool frames", delegate { new CUiOlpUtilToolDefinition(m_app).Show(); });
            AddButton("User frames", delegate { new CUiOlpUtilUserFrameDefinition(m_app).Show(); });
            AddButton("Load backup", delegate { new CUiOlpUtilLoadRobotBackup(m_app).Show(); });
            AddButton("Data files", delegate { new CUiOlpUtilExplicitelyUploadedDataFilesEditor(m_app, "Data files (*.dat)|*.dat").Show(); });
            AddButton("Program templates", delegate { new CUiOlpUtilProgramTemplatesEditor(m_app, new Regex(@"\.tolp$"), "Templates (*.tolp)|*.tolp").Show(); });
            ClientSize = new System.Drawing.Size(320, 30 * Controls.Count + 10);
        }

        private void AddButton(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.SetBounds(10, 10 + 30 * Controls.Count, 300, 25);
            button.Click += click;
            Controls.Add(button);
        }
    }
}
