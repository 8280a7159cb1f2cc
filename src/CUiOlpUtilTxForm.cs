using System;
using System.ComponentModel;
using System.Windows.Forms;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Base of the library's forms: a TxForm with a nested busy cursor, application settings
    /// that are stored when the form closes and restored when it opens, and a closing callback.
    /// \endif
    public class CUiOlpUtilTxForm : TxForm
    {
        private int m_busyCursorLevel;
        private Cursor m_originalCursor;

        public CUiOlpUtilTxForm()
        {
            this.Closing += new CancelEventHandler(this.OnFormClosingCb);
        }

        /// \if EnglishDoc
        /// \brief True while the form is hosted by the Windows Forms designer.
        /// \endif
        public bool IsInDesignMode
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime || this.DesignMode; }
        }

        /// \if EnglishDoc
        /// \brief Called when the host has loaded the form: restores the stored application settings.
        /// \endif
        public override void OnInitTxForm()
        {
            base.OnInitTxForm();
            if (!IsInDesignMode)
                RestoreApplicationSettings();
        }

        /// \if EnglishDoc
        /// \brief Called when the form is closing: stores the application settings.
        /// \endif
        protected virtual void OnFormClosingCb(object sender, CancelEventArgs e)
        {
            if (!e.Cancel && !IsInDesignMode)
                StoreApplicationSettings();
        }

        /// \if EnglishDoc
        /// \brief Stores the form's settings (nothing by default).
        /// \endif
        protected virtual void StoreApplicationSettings()
        {
        }

        /// \if EnglishDoc
        /// \brief Restores the form's settings (nothing by default).
        /// \endif
        protected virtual void RestoreApplicationSettings()
        {
        }

        /// \if EnglishDoc
        /// \brief Shows the wait cursor; each call must be matched by a RestoreCursor.
        /// \endif
        public virtual void SetBusyCursor()
        {
            if (m_busyCursorLevel == 0)
            {
                m_originalCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
            }
            m_busyCursorLevel++;
        }

        /// \if EnglishDoc
        /// \brief Restores the original cursor once no SetBusyCursor call is underway.
        /// \endif
        public virtual Cursor RestoreCursor()
        {
            if (m_busyCursorLevel > 0)
                m_busyCursorLevel--;
            if (m_busyCursorLevel == 0 && m_originalCursor != null)
            {
                this.Cursor = m_originalCursor;
                return m_originalCursor;
            }
            return null;
        }
    }
}
