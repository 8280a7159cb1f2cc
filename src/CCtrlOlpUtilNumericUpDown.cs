/*
 * Extends a numeric up-down box in three ways. A typed or entered '.' becomes the current
 * culture's decimal separator, and Return re-raises the value-changed handling. A tooltip shows
 * the allowed range as "[min, max]"; it is filled and shown on focus or mouse entry, and turned
 * off whenever the text changes.
 */
using System;
using System.Windows.Forms;
using System.Globalization;

namespace TxEuOlpUtil {
    public class CCtrlOlpUtilNumericUpDown : System.Windows.Forms.NumericUpDown {
        private System.Windows.Forms.ToolTip m_toolTip;

        public CCtrlOlpUtilNumericUpDown() {
            m_toolTip = new System.Windows.Forms.ToolTip();
        }

        protected override void OnKeyUp(KeyEventArgs e) {
            // Re-runs value-changed handling on Return even when the value itself is unchanged.
            if (e.KeyCode == Keys.Return) {
                OnValueChanged(e);
            }
            base.OnKeyUp(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e) {
            // Under a culture whose separator is ',', a typed '.' is swapped for ',' before the
            // base class sees the key.
            if (NumberFormatInfo.CurrentInfo.NumberDecimalSeparator != "."
                && e.KeyChar == '.') {
                e.KeyChar = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0];
            }
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e) {
            if (NumberFormatInfo.CurrentInfo.NumberDecimalSeparator != "."
                && this.Text.Contains(".")) {
                this.Text = this.Text.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            }
            if (m_toolTip != null) {
                m_toolTip.Active = false;
            }
            base.OnTextChanged(e);
        }

        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
            SetToolTip();
        }

        protected override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter(e);
            SetToolTip();
        }

        private void SetToolTip() {
            if (m_toolTip != null) {
                m_toolTip.Active = true;
                String szMin = COlpUtilMisc.DecimalToString(Minimum);
                String szMax = COlpUtilMisc.DecimalToString(Maximum);
                if (m_toolTip != null) {
                    m_toolTip.SetToolTip(this, String.Format("[{0}, {1}]", szMin, szMax));
                }
            }
        }
    }
}
