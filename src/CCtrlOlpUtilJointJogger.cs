/*
 * Binds a slider to a joint. Assigning a joint copies its soft limits and current value into the
 * slider. Later slider value changes are written back to the joint's current value, but only while
 * a joint is set and automatic update is enabled.
 */
using System;
using System.Windows.Forms;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil {
    public class CCtrlOlpUtilJointJogger : CCtrlOlpUtilSlider {

        private TxJoint m_joint;
        /// <summary>
        /// Starts as true, so a newly assigned joint follows the slider until this is switched off.
        /// </summary>
        private bool m_bAutomaticJointPositionUpdateEnabled = true;


        public CCtrlOlpUtilJointJogger() {
            this.ValueChanged += OnSliderValueChanged;
        }

        public TxJoint Joint {
            set {
                m_joint = value;
                if (m_joint != null) {
                    this.Min = (decimal)m_joint.LowerSoftLimit;
                    this.Max = (decimal)m_joint.UpperSoftLimit;
                    this.Value = (decimal)m_joint.CurrentValue;
                }
            }
        }

		public bool AutomaticJointPositionUpdateEnabled {
			set {
				m_bAutomaticJointPositionUpdateEnabled = value;
			}
		}

        private void OnSliderValueChanged(Object slider, decimal dNewValue) {
            if (m_joint != null 
				&& m_bAutomaticJointPositionUpdateEnabled == true) {
                m_joint.CurrentValue = (double)dNewValue;
            }
        }
    }
}
