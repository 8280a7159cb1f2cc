/*
 * Wraps a pneumatic servo gun so it gets the main-joint, soft-limit and balancing-joint handling
 * of its base class.
 */
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
  /// <summary>
  /// Summary description for COlpUtilPneumaticServoGun.
  /// </summary>
  public class COlpUtilPneumaticServoGun : COlpUtilKinematicGunWithMainJoint
  {
    public COlpUtilPneumaticServoGun( TxPneumaticServoGun gun, COlpUtilApplicationLayer app)
      : base(gun, app)
    {
    }   
  }
}
