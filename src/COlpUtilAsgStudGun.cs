using System;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// This class extends general functionality that could apply to a stud gun type of gun.
    /// See description of COlpUtilPneumaticServoGun base class for details on how to use a gun object.
    /// </summary>
    public class COlpUtilAsgStudGun : COlpUtilPneumaticServoGun
    {
        private static readonly string C_ATTR_GUN_HEAD_CENTER_FRAME = "head_center";
        private static readonly string C_ATTR_GUN_WELD_FRAME_FMT = "stud_weld{0}";

        #region Construction and Initialization

        public COlpUtilAsgStudGun(TxPneumaticServoGun gun, COlpUtilApplicationLayer app): base (gun , app)
        {
        }
        #endregion


        #region Attributes
        /// <summary>
        /// Gets a frame by name
        /// </summary>
        protected TxFrame GetFrameByName(string sName)
        {
            TxTypeFilter frameFilter = new TxTypeFilter(typeof(TxFrame));

            foreach (ITxObject obj in (TxGun as ITxObjectCollection).GetAllDescendants(frameFilter))
            {
                if (sName == obj.Name)
                {
                    return obj as TxFrame ;
                }
            }

            return null;
        }
        /// <summary>
        /// Read and write property of the head center frame
        /// </summary>
        public virtual TxFrame HeadCenterFrame
        {
            get
            {
                return COlpUtilMisc.GetFrameByName(TxGun, C_ATTR_GUN_HEAD_CENTER_FRAME);
            }

            set
            {
                string sFrameName = null;

                if (value != null)
                {
                    sFrameName = value.Name;
                }
                m_app.RobotSystem.SetStringParameter(string.Format(C_ATTR_GUN_HEAD_CENTER_FRAME + "_{0}", GunNumber), sFrameName);

            }
        }
        /// <summary>
        /// Read and write property of the weld frame 1
        /// </summary>
        public virtual TxFrame WeldFrame1
        {
            get
            {
                string sWeldFrame = string.Format(C_ATTR_GUN_WELD_FRAME_FMT, 1);
                return COlpUtilMisc.GetFrameByName(TxGun, sWeldFrame);
            }

            set
            {
                string sFrameName = null;

                if (value != null)
                {
                    sFrameName = value.Name;
                }
                m_app.RobotSystem.SetStringParameter(string.Format(C_ATTR_GUN_WELD_FRAME_FMT + "_{1}", 1, GunNumber), sFrameName);
            }
        }

        /// <summary>
        /// Read and write property of the weld frame 2
        /// </summary>
        public virtual TxFrame WeldFrame2
        {
            get
            {
                string sWeldFrame = string.Format(C_ATTR_GUN_WELD_FRAME_FMT, 2);
                return COlpUtilMisc.GetFrameByName(TxGun, sWeldFrame);
            }

            set
            {
                string sFrameName = null;

                if (value != null)
                {
                    sFrameName = value.Name;
                }
                m_app.RobotSystem.SetStringParameter(string.Format(C_ATTR_GUN_WELD_FRAME_FMT + "_{1}", 2, GunNumber), sFrameName);
            }
        }

        /// <summary>
        /// Read and write property of the weld frame 3
        /// </summary>
        public virtual TxFrame WeldFrame3
        {
            get
            {
                string sWeldFrame = string.Format(C_ATTR_GUN_WELD_FRAME_FMT, 3);
                return COlpUtilMisc.GetFrameByName(TxGun, sWeldFrame);
            }

            set
            {
                string sFrameName = null;

                if (value != null)
                {
                    sFrameName = value.Name;
                }
                m_app.RobotSystem.SetStringParameter(string.Format(C_ATTR_GUN_WELD_FRAME_FMT + "_{1}", 3, GunNumber), sFrameName);
            }
        }

        /// <summary>
        /// Read and write property of the weld frame 4
        /// </summary>
        public virtual TxFrame WeldFrame4
        {
            get
            {
                string sWeldFrame = string.Format(C_ATTR_GUN_WELD_FRAME_FMT, 4);
                return COlpUtilMisc.GetFrameByName(TxGun, sWeldFrame);
            }

            set
            {
                string sFrameName = null;

                if (value != null)
                {
                    sFrameName = value.Name;
                }
                m_app.RobotSystem.SetStringParameter(string.Format(C_ATTR_GUN_WELD_FRAME_FMT + "_{1}", 4, GunNumber), sFrameName);
            }
        }
        #endregion

        #region Misc functions

        /// <summary>
        /// See if a gun object is an auxiliary linear stud gun
        /// This is determined by the following attributes being present
        /// - gun main joints linear
        /// - pose "LOAD" is present
        /// </summary>
        public static bool IsAsgStudGun(TxPneumaticServoGun gun)
        {
            TxObjectList drivingJoints;
            TxStringAttribute mainJointAttr;

            mainJointAttr = gun.GetAttribute(C_ATTR_OLP_DUMMY_MAIN_JOINT) as TxStringAttribute;

            TxJoint firstJoint = null;
            int nPrismatic = 0;

            if (((ITxObject)gun).IsValid())
            {
                drivingJoints = ((ITxDevice)gun).DrivingJoints;
                foreach (TxJoint joint in drivingJoints)
                {
                    if (joint.Type == TxJoint.TxJointType.Prismatic)
                    {
                        ++nPrismatic;
                    }

                    if (mainJointAttr != null && joint.Name == mainJointAttr.Value)
                    {
                        firstJoint = joint;
                        break;
                    }
                }
            }
            if (firstJoint != null && firstJoint.Type == TxJoint.TxJointType.Linear)
            {
                TxObjectList poseList = gun.PoseList;

                foreach (ITxObject obj in poseList)
                {
                    if (obj.Name == "LOAD" || obj.Name == "LOAD_1")
                    {
                        return true;
                    }
                }

                return false;
                
            }

            return false;
        } 
        #endregion
    }
}
