// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System.Drawing;
using System.Windows.Forms;

namespace Tecnomatix.Engineering
{
    /// <summary>Shows a notification bar (a label) just below a control, in the control's parent.</summary>
    public class TxNotificationBarUtility
    {
        private Label m_bar;

        public bool NotificationVisible
        {
            get { return m_bar != null && m_bar.Visible; }
        }

        public void ShowNotification(Control control, TxNotificationBarParams notificationParams)
        {
            HideNotification();
            Control parent = control.Parent ?? control;
            m_bar = new Label();
            m_bar.AutoSize = true;
            m_bar.BackColor = SystemColors.Info;
            m_bar.ForeColor = SystemColors.InfoText;
            m_bar.BorderStyle = BorderStyle.FixedSingle;
            m_bar.Text = notificationParams.ImageType + ": " + notificationParams.Caption + " - " + notificationParams.Text;
            m_bar.Location = control.Parent != null ? new Point(control.Left, control.Bottom) : new Point(0, 0);
            parent.Controls.Add(m_bar);
            m_bar.BringToFront();
            m_bar.Visible = true;
        }

        public void HideNotification()
        {
            if (m_bar != null)
            {
                if (m_bar.Parent != null)
                {
                    m_bar.Parent.Controls.Remove(m_bar);
                }
                m_bar.Dispose();
                m_bar = null;
            }
        }
    }
}
