/*
 * Wraps a gun as a kinematic gun utility, accepting only guns whose Type is PNEUM_GUN.
 */
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
  /// <summary>
  /// Summary description for COlpUtilPneumaticGun.
  /// </summary>
  public class COlpUtilPneumaticGun :  COlpUtilKinematicGun 
  {
    public COlpUtilPneumaticGun( ITxGun gun, COlpUtilApplicationLayer app)
      : base(gun,app)
    {
      if (Type != EnumOlpUtilGunType.PNEUM_GUN )
      {
        // The base constructor has already run when this throws ArgumentException.
        throw new System.ArgumentException();     // exception
      }
    }
  }
}
