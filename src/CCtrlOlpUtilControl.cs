using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Base of the library's user controls (grids and editors).
    /// \endif
    public class CCtrlOlpUtilControl : UserControl
    {
        /// \if EnglishDoc
        /// \brief True while the control is hosted by the Windows Forms designer.
        /// Also valid inside the constructor, where DesignMode is not set yet.
        /// \endif
        public bool IsInDesignMode
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime || this.DesignMode; }
        }
    }
}
