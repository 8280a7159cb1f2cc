using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// COlpUtilSafetyObjectSphere class defines a spherical safety object.
    /// </summary>
    public class COlpUtilSafetyObjectSphere : COlpUtilSafetyObject
    {
      public COlpUtilSafetyObjectSphere(ITxSafetyObject safetyObj, COlpUtilApplicationLayer app):base(safetyObj, app  )
        {
        }
        /// <summary>
        /// Gets radius of the spherical saftey object.
        /// </summary>
        public double Radius
        {
            get
            {
                return (((ITxObject)SafetyObject).GetAttribute(C_ATTR_TX_INTERFERENCE_REGION_RADIUS_DOUBLE) as TxDoubleAttribute).Value;
            }
          
        }
    }
}
