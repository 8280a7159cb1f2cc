/*
 * A dialog that edits a tracker command's status and color. The constructors store the inputs, and
 * InitUi checks the matching radio button and paints the color box. Clicking OK copies the checked
 * radio button and the box's BackColor into m_status and m_color, then runs the callback. Cancel
 * closes the dialog and leaves both fields unchanged.
 */
using System;
using System.Windows.Forms;

#region Tx Namespaces

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Engineering.CommandParameters;

#endregion

namespace TxEuOlpUtil
{
	/// <summary>
	/// Description of CUiOlpUtilTCPTrackerCmdEditor.
	/// </summary>
	internal partial class CUiOlpUtilTCPTrackerCmdEditor : CUiOlpUtilTxForm
	{
		#region Private Members
		
		private COlpUtilOperationEditor m_app;
		/// <summary>
		/// Red is the default. It is kept when the first constructor is used or when a null color
		/// is passed.
		/// </summary>
		private TxColor m_color = TxColor.TxColorRed;
		private OlpUtilVoidDelegate m_okCallback;
		private TxTcpfTrackerStatusType m_status;
		
		#endregion
		
		#region Constructor
		
		/// <summary>
		/// m_status keeps its enum default here, so InitUi checks whichever radio button matches
		/// that value.
		/// </summary>
		public CUiOlpUtilTCPTrackerCmdEditor(COlpUtilOperationEditor app, OlpUtilVoidDelegate okCallback)
		{
			InitializeComponent();
			
			m_app = app;
			m_okCallback = okCallback;
			
			InitUi();
		}
		
		public CUiOlpUtilTCPTrackerCmdEditor(COlpUtilOperationEditor app, TxColor color, TxTcpfTrackerStatusType status, OlpUtilVoidDelegate okCallback)
		{
			InitializeComponent();
			
			m_app = app;
			if (color != null)
			{
				this.m_color = color;
			}
			this.m_status = status;
			m_okCallback = okCallback;

			InitUi();
		}

		#endregion

		#region Properties

		public TxColor Color
		{
			get { return m_color; }
		}

		public TxTcpfTrackerStatusType Status
		{
			get { return m_status; }
		}

		#endregion
		
		#region Private Methods

		private void InitUi()
		{
			// If the status matches none of the four cases, no radio button is checked, and the
			// color controls start disabled.
			switch (m_status)
			{
				case TxTcpfTrackerStatusType.TX_TCPF_START:
					m_radTcpfStart.Checked = true;
					break;
				case TxTcpfTrackerStatusType.TX_TCPF_RESUME:
					m_radTcpfResume.Checked = true;
					break;
				case TxTcpfTrackerStatusType.TX_TCPF_PAUSE:
					m_radTcpfPause.Checked = true;
					break;
				case TxTcpfTrackerStatusType.TX_TCPF_STOP:
					m_radTcpfStop.Checked = true;
					break;
			}

			this.m_txtColor.BackColor = System.Drawing.Color.FromArgb(this.m_color.Red, this.m_color.Green, this.m_color.Blue);

			this.EnableDisableButtons();
		}

		private void EnableDisableButtons()
		{
			// Only Start and Resume take a color. Pause and Stop disable the color box and its
			// button.
			if (m_radTcpfStart.Checked || m_radTcpfResume.Checked)
			{
				this.m_txtColor.Enabled = true;
				this.m_btnColor.Enabled = true;
			}
			else
			{
				this.m_txtColor.Enabled = false;
				this.m_btnColor.Enabled = false;
			}
		}

		#endregion

		#region Callbacks

		private void OnTrackerStatusCheckedChanged(object sender, EventArgs e)
		{
			EnableDisableButtons();
		}

		private void OnColorButtonClickCb(object sender, EventArgs e)
        {
            ColorDialog dlgColor = new ColorDialog();
            // The color box's BackColor is the working value. If the dialog is cancelled, Color
            // keeps this preset value, so the box stays unchanged.
            dlgColor.Color = this.m_txtColor.BackColor;
            dlgColor.ShowDialog();
            this.m_txtColor.BackColor = dlgColor.Color;
		}

		void m_btnOkClickCb(object sender, EventArgs e)
		{
			// If no radio button is checked, m_status keeps its previous value.
			if (m_radTcpfStart.Checked)
			{
				m_status = TxTcpfTrackerStatusType.TX_TCPF_START;
			}
			else if (m_radTcpfPause.Checked)
			{
				m_status = TxTcpfTrackerStatusType.TX_TCPF_PAUSE;
			}
			else if (m_radTcpfResume.Checked)
			{
				m_status = TxTcpfTrackerStatusType.TX_TCPF_RESUME;
			}
			else if (m_radTcpfStop.Checked)
			{
				m_status = TxTcpfTrackerStatusType.TX_TCPF_STOP;
			}

			System.Drawing.Color color = this.m_txtColor.BackColor;
			m_color = new TxColor(color.R, color.G, color.B);
			// The callback runs after both fields are updated, so it sees the new Color and
			// Status.
			m_okCallback();
			this.Close();
		}

		void m_btnCancelClickCb(object sender, EventArgs e)
		{
			this.Close();
		}

		#endregion
	}
}
