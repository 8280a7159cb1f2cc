using System;
using System.Windows.Forms;

using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
	/// <summary>
	/// Summary description for CUiOlpUtilSetup.
	/// </summary>
	public class CUiOlpUtilSetup : CUiOlpUtilTxForm
	{
		private string C_STR_TITLE_FMT = "Setup - {0}  [{1} {2}]";

		#region Member variables
		protected COlpUtilRobotSetup m_app;
		protected CUiOlpUtilGunDefinition m_dlgGunDefinition;
		#endregion

		public CUiOlpUtilSetup()
		{}

		public CUiOlpUtilSetup(COlpUtilRobotSetup app)
		{
			m_app = app;
		}
		
		public override void OnInitTxForm()
		{
			TxApplication.ActiveDocument.UndoManager.StartTransaction();
			base.OnInitTxForm();
						SetTitle();
					}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			TxApplication.ActiveDocument.UndoManager.EndTransaction();
		}

		protected void SetTitle()
		{
			// You get this on initialization
			string sActiveVersion = m_app.RobotSystem.MainAssemblyVersion;
			string sControllerType = m_app.RobotSystem.Controller.Name;
			string sRobotType = m_app.RobotSystem.Name;
			string sTitle = string.Format(C_STR_TITLE_FMT, sRobotType, sControllerType, sActiveVersion);
			this.Text = sTitle;
		}
		#region Button Callback
		protected void GunDefinitionClickCb(object sender, EventArgs e)
		{
			if (m_dlgGunDefinition == null || m_dlgGunDefinition.IsDisposed)
			{	
				if (m_app.RobotSystem.Robot != null)
				{	
					m_dlgGunDefinition = new CUiOlpUtilGunDefinition(m_app);
				}
			}
			if (m_dlgGunDefinition != null)
			{
				m_dlgGunDefinition.Show();
			}
		}
		#endregion

		protected virtual bool RestartRcs()
		{
			SetBusyCursor();
			if (!m_app.RobotSystem.IsRCSTurnedOffForNonSimulationActions())
			{
				try
				{
					m_app.RobotSystem.RestartRcs();
				}
				catch (Exception e)
				{
					RestoreCursor();
					m_app.ReportError("FAILED_TO_RESTART_RCS", m_app.RobotSystem.GetRrsExceptionMessage(e));
					SetBusyCursor();
					return false;
				}
			}
			RestoreCursor();
			return true;
		}
	}
}
