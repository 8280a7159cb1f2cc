/*
 * Pairs a caption label with a robotic-program combo box that Init fills through COlpUtilMisc from
 * a robot system. The owner reads or sets the choice through SelectedProgram. It learns of changes
 * through one parameterless callback, fired on selection change and on both valid and invalid
 * typed entries.
 */
using System;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using UiInternalControls;

namespace TxEuOlpUtil
{
    public partial class CCtrlOlpUtilRoboticProgramSelector : UserControl
    {
        /// <summary>
        /// Null until Init runs, so combo events before then notify no one.
        /// </summary>
        private OlpUtilVoidDelegate m_programSelectionChangedCb;
        public CCtrlOlpUtilRoboticProgramSelector()
        {
            InitializeComponent();
        }
        public ITxRoboticProgram SelectedProgram
        {
            get
            {
                // Stays null when nothing is picked or the picked object is not an
                // ITxRoboticProgram, since the as cast yields null.
                ITxRoboticProgram r_Program = null;
                if (m_cbxProgram.Object != null)
                {
                    r_Program = m_cbxProgram.Object as ITxRoboticProgram;
                }
                return r_Program;
            }
            set
            {
                // Null is ignored, so this setter never clears the choice; an exception from
                // SelectObject is swallowed.
                if (value != null)
                {
                    try
                    {
                        m_cbxProgram.SelectObject(value);
                    }
                    catch
                    {
                        // ok - still the control is not selected !
                    }
                }
            }

        }

        public void Init(string sCaption,
                         COlpUtilRobotSystem robotSystem,
                         OlpUtilVoidDelegate programSelectionChangedCb)
        {
            m_lblTitle.Text = sCaption;

            COlpUtilMisc.InitializeProgramComboWithAllRobotPrograms(ref m_cbxProgram, robotSystem);
            m_cbxProgram.Focus();
            // Stored last, so any event raised while the combo is filled reaches the earlier
            // callback, or none on the first call.
            m_programSelectionChangedCb = programSelectionChangedCb;
        }


        public void LoseFocus()
        {
            m_cbxProgram.LoseFocus();
        }

        private void m_cbxProgramSelectionChangedCb(object sender, EventArgs e)
        {
            if (m_programSelectionChangedCb != null)
            {
                m_programSelectionChangedCb();
            }
        }

        /// <summary>
        /// Invalid typed text also notifies the owner, which can then re-read SelectedProgram.
        /// </summary>
        private void m_cbxProgramControlTypeInvalid(object sender, EventArgs e)
        {
            if (m_programSelectionChangedCb != null)
            {
                m_programSelectionChangedCb();
            }
        }

        private void m_cbxProgramControlTypeValid(object sender, EventArgs e)
        {
            if (m_programSelectionChangedCb != null)
            {
                m_programSelectionChangedCb();
            }
        }
    }
}
