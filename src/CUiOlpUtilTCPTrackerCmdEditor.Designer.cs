namespace TxEuOlpUtil
{
    partial class CUiOlpUtilTCPTrackerCmdEditor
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
    		if (disposing && (components != null)) {
    			components.Dispose();
    		}
    		base.Dispose(disposing);
    	}
    	
    	#region Windows Form Designer generated code
    	
    	/// <summary>
    	/// This method is required for Windows Forms designer support.
    	/// Do not change the method contents inside the source code editor.
    	/// </summary>
    	private void InitializeComponent()
    	{
    		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUiOlpUtilTCPTrackerCmdEditor));
    		this.m_lblColor = new System.Windows.Forms.Label();
    		this.m_lblTitle = new System.Windows.Forms.Label();
    		this.OkBtn = new System.Windows.Forms.Button();
    		this.CancelBtn = new System.Windows.Forms.Button();
    		this.m_btnColor = new System.Windows.Forms.Button();
    		this.m_txtColor = new System.Windows.Forms.TextBox();
    		this.m_radTcpfStop = new System.Windows.Forms.RadioButton();
    		this.m_radTcpfResume = new System.Windows.Forms.RadioButton();
    		this.m_radTcpfPause = new System.Windows.Forms.RadioButton();
    		this.m_radTcpfStart = new System.Windows.Forms.RadioButton();
    		this.SuspendLayout();
    		// 
    		// m_lblColor
    		// 
    		resources.ApplyResources(this.m_lblColor, "m_lblColor");
    		this.m_lblColor.Name = "m_lblColor";
    		// 
    		// m_lblTitle
    		// 
    		resources.ApplyResources(this.m_lblTitle, "m_lblTitle");
    		this.m_lblTitle.Name = "m_lblTitle";
    		// 
    		// OkBtn
    		// 
    		resources.ApplyResources(this.OkBtn, "OkBtn");
    		this.OkBtn.Name = "OkBtn";
    		this.OkBtn.Click += new System.EventHandler(this.m_btnOkClickCb);
    		// 
    		// CancelBtn
    		// 
    		resources.ApplyResources(this.CancelBtn, "CancelBtn");
    		this.CancelBtn.Name = "CancelBtn";
    		this.CancelBtn.Click += new System.EventHandler(this.m_btnCancelClickCb);
    		// 
    		// m_btnColor
    		// 
    		resources.ApplyResources(this.m_btnColor, "m_btnColor");
    		this.m_btnColor.Name = "m_btnColor";
    		this.m_btnColor.Click += new System.EventHandler(this.OnColorButtonClickCb);
    		// 
    		// m_txtColor
    		// 
    		resources.ApplyResources(this.m_txtColor, "m_txtColor");
    		this.m_txtColor.Name = "m_txtColor";
    		this.m_txtColor.ReadOnly = true;
    		// 
    		// m_radTcpfStop
    		// 
    		resources.ApplyResources(this.m_radTcpfStop, "m_radTcpfStop");
    		this.m_radTcpfStop.Name = "m_radTcpfStop";
    		this.m_radTcpfStop.TabStop = true;
    		this.m_radTcpfStop.CheckedChanged += new System.EventHandler(this.OnTrackerStatusCheckedChanged);
    		// 
    		// m_radTcpfResume
    		// 
    		resources.ApplyResources(this.m_radTcpfResume, "m_radTcpfResume");
    		this.m_radTcpfResume.Name = "m_radTcpfResume";
    		this.m_radTcpfResume.TabStop = true;
    		this.m_radTcpfResume.CheckedChanged += new System.EventHandler(this.OnTrackerStatusCheckedChanged);
    		// 
    		// m_radTcpfPause
    		// 
    		resources.ApplyResources(this.m_radTcpfPause, "m_radTcpfPause");
    		this.m_radTcpfPause.Name = "m_radTcpfPause";
    		this.m_radTcpfPause.TabStop = true;
    		this.m_radTcpfPause.CheckedChanged += new System.EventHandler(this.OnTrackerStatusCheckedChanged);
    		// 
    		// m_radTcpfStart
    		// 
    		resources.ApplyResources(this.m_radTcpfStart, "m_radTcpfStart");
    		this.m_radTcpfStart.Name = "m_radTcpfStart";
    		this.m_radTcpfStart.TabStop = true;
    		this.m_radTcpfStart.CheckedChanged += new System.EventHandler(this.OnTrackerStatusCheckedChanged);
    		// 
    		// $this
    		// 
    		resources.ApplyResources(this, "$this");
    		this.Controls.Add(this.m_radTcpfStart);
    		this.Controls.Add(this.m_radTcpfPause);
    		this.Controls.Add(this.m_radTcpfResume);
    		this.Controls.Add(this.m_radTcpfStop);
    		this.Controls.Add(this.m_txtColor);
    		this.Controls.Add(this.m_btnColor);
    		this.Controls.Add(this.OkBtn);
    		this.Controls.Add(this.CancelBtn);
    		this.Controls.Add(this.m_lblColor);
    		this.Controls.Add(this.m_lblTitle);
    		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
    		this.Name = "CUiOlpUtilTCPTrackerCmdEditor";
    		this.ResumeLayout(false);
    		this.PerformLayout();
    	}
    	
    	#endregion
    	private System.Windows.Forms.Label m_lblColor;
    	private System.Windows.Forms.Label m_lblTitle;
    	internal System.Windows.Forms.Button OkBtn;
    	internal System.Windows.Forms.Button CancelBtn;
    	private System.Windows.Forms.Button m_btnColor;
    	private System.Windows.Forms.TextBox m_txtColor;
    	private System.Windows.Forms.RadioButton m_radTcpfStop;
    	private System.Windows.Forms.RadioButton m_radTcpfResume;
    	private System.Windows.Forms.RadioButton m_radTcpfPause;
    	private System.Windows.Forms.RadioButton m_radTcpfStart;
    }
}
