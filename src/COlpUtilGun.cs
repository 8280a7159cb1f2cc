/*
 * Wraps a Tecnomatix gun in a subclass chosen by its concrete type and gives it OLP-side data: a
 * type tag, a mount type kept as the OLP_MOUNT_TYPE string attribute, the gun number and the robot
 * it belongs to. WrapGun is the factory; its type checks run in the same order as the Type
 * property, pneumatic servo before servo before paint, and afterwards a robot system that is a
 * COlpUtilRobot may replace the wrapper it built. The robot is looked up from the application's
 * robot system on first use and kept.
 */
using System;
using System.Windows.Forms;

using T = Tecnomatix.Engineering;

using TX = Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Summary description for COlpUtilGun.
    /// </summary>
    public abstract class COlpUtilGun : COlpUtilTxObject
    {
        protected internal const string C_ATTR_OLP_MOUNT_TYPE = "OLP_MOUNT_TYPE";

        private COlpUtilRobot m_robot;

        protected COlpUtilGun(TX.ITxGun gun, COlpUtilApplicationLayer app) : base(gun, app)
        {
        }

        /// <summary>
        /// Returns gun's type
        /// </summary>
        public EnumOlpUtilGunType Type
        {
            get
            {
                // The order of tests decides the result for a gun that passes more than one;
                // pneumatic servo wins, matching WrapGun, so an ASG stud wrapper also reports
                // PNEUMATIC_SERVO.
                if (TxGun as TX.TxPneumaticServoGun != null)
                {
                    return EnumOlpUtilGunType.PNEUMATIC_SERVO; 
                }
                else if (TxGun as TX.TxServoGun != null)
                {
                    return EnumOlpUtilGunType.SERVO_GUN; 
                }
                else if (TxGun is TX.TxPaintGun)
                {
                    return EnumOlpUtilGunType.PAINT_GUN;
                }
                else
                {
                    // Any gun not matched above counts as pneumatic, the same fallback WrapGun
                    // uses.
                    return EnumOlpUtilGunType.PNEUM_GUN; 
                }
            }
        }

        /// <summary>
        /// Returns gun's Tx interface
        /// </summary>
        public TX.ITxGun TxGun
        {
            get
            {
                return m_txObject as TX.ITxGun;
            }
        }

        public string PrototypeFolder
        {
			get
			{
				return COlpUtilMisc.GetPrototypeFolder(TxGun as TX.ITxComponent);
			}
        }
        
        /// <summary>
        /// Get gun number from the robot
        /// </summary>
        public int GunNumber
        {
            get
            {
                COlpUtilRobot robot = m_app.RobotSystem as COlpUtilRobot;
                if (robot == null)
                {
                    // Same value as C_INVALID_INTEGER; returned when the robot system is null or
                    // not a COlpUtilRobot.
                    return -99999;
                }

                return robot.GetGunNumberFromActiveGun(TxGun);
            }
        }

        /// <summary>
        /// Returns mounting type of gun, if the attribute is missing return undefined
        /// </summary>
        public EnumOlpUtilMountType MountType
        {
            get
            {
                // A missing attribute and one that is not a string attribute both give null here
                // and so UNDEFINED.
                TX.TxStringAttribute attr = GetAttribute(COlpUtilGun.C_ATTR_OLP_MOUNT_TYPE) as TX.TxStringAttribute;
                if (attr == null)
                {
                    return EnumOlpUtilMountType.UNDEFINED;
                }
                return (EnumOlpUtilMountType)COlpUtilMisc.GetEnumFromDescription(typeof(EnumOlpUtilMountType), attr.Value);
            }
            set
            {
                // Stored as the enum's description text, which the getter turns back with
                // GetEnumFromDescription, so both must use the same text for a value to survive a
                // round trip.
                string temp = COlpUtilMisc.GetDescription(value);
                // create a new attribute with the updated value
                TX.TxStringAttribute attr = new TX.TxStringAttribute(C_ATTR_OLP_MOUNT_TYPE, temp);
                // add the attribute to the Tx
                SetAttribute(attr);
            }
        }

        public COlpUtilRobot Robot
        {
            get
            {
                // Resolved on demand: for a multi-robot system the master robot is used; a null
                // result is retried on the next read, while a found robot stays cached even if the
                // robot system changes later, until the setter replaces it.
                if (m_robot == null)
                {
                    if (m_app.RobotSystem is COlpUtilMultiRobotSystem)
                    {
                        m_robot = (m_app.RobotSystem as COlpUtilMultiRobotSystem).MasterRobot;
                    }
                    else
                    {
                        m_robot = m_app.RobotSystem as COlpUtilRobot;
                    }
                }
                return m_robot;
            }
            set
            {
                m_robot = value;
            }
        }

        /// <summary>
        /// Wraps Tx gun with appropriate OlpUtilGun wrapper class
        /// </summary>
        /// <param name="gun"> The original gun to be wrapped</param>
        /// <param name="app"> The application layer</param>
        /// <returns>COlpUtilGun corresponding to the input gun type</returns>
        public static COlpUtilGun WrapGun(TX.ITxGun gun, COlpUtilApplicationLayer app)
        {
            if (gun == null)
            {
                return null;
            }
            COlpUtilGun wrappedGun = null;
            if (gun as TX.TxPneumaticServoGun != null)
            {
                //  -> Asg Stud Gun check must be done prior to this else block -- or else -->
                if (COlpUtilAsgStudGun.IsAsgStudGun(gun as TX.TxPneumaticServoGun))
                {
                    wrappedGun = new COlpUtilAsgStudGun((TX.TxPneumaticServoGun)gun, app);
                }
                else
                {
                    wrappedGun = new COlpUtilPneumaticServoGun((TX.TxPneumaticServoGun)gun, app);
                }
            }
            else if (gun as TX.TxServoGun != null)
            {
                wrappedGun = new COlpUtilServoGun((TX.TxServoGun)gun, app);
            }
            else if (gun is TX.TxPaintGun)
            {
                wrappedGun = new COlpUtilPaintGun((TX.TxPaintGun)gun, app);
            }
            else
            {
                wrappedGun = new COlpUtilPneumaticGun(gun, app);
            }
            if (app != null)
            {
                COlpUtilRobot robot = app.RobotSystem as COlpUtilRobot;
                if (robot != null)
                {
                    // The robot receives the built wrapper by ref and may replace it with another
                    // instance, which is then what the caller gets.
                    robot.WrapGun(ref wrappedGun);
                }
            }
            return wrappedGun;
        }

        public TX.TxAttribute GetAttribute(string attributeName)
        {
            return TxGun.GetAttribute(attributeName);
        }

        public void SetAttribute(TX.TxAttribute attribute)
        {
            // Every attribute written through this method, the mount type included, is marked to
            // be copied as an instance attribute before it reaches the gun.
            attribute.ShouldBeCopiedAsInstanceAttribute = true;
            TxGun.SetAttribute(attribute);
        }
    }
}
