/*
 * Wraps a paint gun device and exposes its main joint.
 */
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
	public class COlpUtilPaintGun : COlpUtilGun
	{
		internal COlpUtilPaintGun( TxPaintGun gun, COlpUtilApplicationLayer app ) : base( gun, app )
		{
		}

		internal TxJoint MainJoint
		{
			get
			{
				ITxDevice me	= m_txObject as ITxDevice;

				if ( ( me != null ) && me.IsValid() )
				{
					TxObjectList drvJoints	= me.DrivingJoints;

					// Returns a joint only when the valid device has exactly one driving joint;
					// otherwise it returns null.
					if ( drvJoints.Count == 1 )
					{
						return drvJoints[ 0 ] as TxJoint;
					}
				}
				return null;
			}
		}
	}
}
