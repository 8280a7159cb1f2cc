/*
 * Wraps a servo gun and ties it to the robot's external axes. Both properties walk the robot's
 * ExternalAxes in order and pick the first joint whose device is this gun. MainJoint returns that
 * joint, falling back to the base class's main joint, and RobotExternalJointIdx returns the
 * joint's zero-based position in the list.
 */
using COM.EMPTYPELIBRARYLib;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp.MotionSimulationFramework.Gun;

namespace TxEuOlpUtil
{
    public class COlpUtilServoGun : COlpUtilKinematicGunWithMainJoint
    {
        public COlpUtilServoGun(TxServoGun gun, COlpUtilApplicationLayer app)
            : base(gun, app)
        {
        }

        public override TxJoint MainJoint
        {
            get
            {
                TxJoint mainJointGun = null;
                TxServoGun servoGun = m_txObject as TxServoGun;
                if(servoGun != null)
                {
                    int iExtAxisIdx = 0;
                    foreach (TxJoint joint in this.Robot.ExternalAxes)
                    {
                        ITxDevice device = COlpUtilMisc.GetDeviceFromJoint(joint);
                        if(servoGun == device as TxServoGun)
                        {
                            mainJointGun = joint;
                            break;
                        }

                        iExtAxisIdx++;
                    }
                }

                if(mainJointGun == null)
                {
                    // Used when the wrapped object is not a TxServoGun or when none of the robot's
                    // external axes belongs to it.
                    mainJointGun = base.MainJoint;
                }
                
                return mainJointGun;
            }
        }
        public int RobotExternalJointIdx
        {
            get
            {
                int iExtAxisIdx = 0;
                // Returned as -99999 when no axis matches. For example, with external axes [rail
                // joint, this gun's joint] the loop stops at the second entry and returns 1.
                int iResIdx = -99999;
                TxServoGun servoGun = m_txObject as TxServoGun;
                if (servoGun != null)
                {
                    foreach (TxJoint joint in this.Robot.ExternalAxes)
                    {
                        ITxDevice device = COlpUtilMisc.GetDeviceFromJoint(joint);
                        if (servoGun == device as TxServoGun)
                        {
                            iResIdx = iExtAxisIdx;
                            break;
                        }

                        iExtAxisIdx++;
                    }
                }

                return iResIdx;
            }
        }
    }
}
