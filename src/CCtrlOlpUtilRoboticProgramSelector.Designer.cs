namespace TxEuOlpUtil
{
    partial class CCtrlOlpUtilRoboticProgramSelector
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCtrlOlpUtilRoboticProgramSelector));
            this.m_lblTitle = new System.Windows.Forms.Label();
            this.m_cbxProgram = new Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            resources.ApplyResources(this.m_lblTitle, "m_lblTitle");
            this.m_lblTitle.Name = "m_lblTitle";
            // 
            // m_cbxProgram
            // 
            resources.ApplyResources(this.m_cbxProgram, "m_cbxProgram");
            this.m_cbxProgram.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.m_cbxProgram.ListenToPick = false;
            this.m_cbxProgram.Name = "m_cbxProgram";
            this.m_cbxProgram.Object = null;
            this.m_cbxProgram.PickLevel = Tecnomatix.Engineering.Ui.TxPickLevel.Normal;
            this.m_cbxProgram.ValidatorType = Tecnomatix.Engineering.Ui.TxValidatorType.RoboticProgram_ProgramPrototype;
            this.m_cbxProgram.SelectionChanged += new System.EventHandler(this.m_cbxProgramSelectionChangedCb);
            this.m_cbxProgram.TypeValid += new System.EventHandler(this.m_cbxProgramControlTypeValid);
            this.m_cbxProgram.TypeInvalid += new System.EventHandler(this.m_cbxProgramControlTypeInvalid);
            // 
            // CCtrlOlpUtilRoboticProgramSelector
            // 
            this.Controls.Add(this.m_cbxProgram);
            this.Controls.Add(this.m_lblTitle);
            this.Name = "CCtrlOlpUtilRoboticProgramSelector";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label m_lblTitle;
        private Tecnomatix.Engineering.Ui.TxObjComboBoxCtrl m_cbxProgram;
    }
}
