using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// COlpUtilSafetyObjectCylinder class defines a cylindrical Safetyobject
    ///   </summary>
   public class COlpUtilSafetyObjectCylinder : COlpUtilSafetyObject
    {
       public COlpUtilSafetyObjectCylinder(ITxSafetyObject safetyObj, COlpUtilApplicationLayer app):base(safetyObj , app )
       {
       }
       /// <summary>
       /// Gets positions of the cylindrical safety object.
       /// </summary>
       public override TxTransformation IrUframe
       {
           get
           {
               TxVector offset = new TxVector(0, 0, - Length / 2.0);

               return COlpUtilMath.GetRelativeTransformation( m_app.RobotSystem.RrsWorldFrame.AbsoluteLocation, this.IrAbsolutePosition) * new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
           }           
           
       }
       public override TxTransformation  IrPos2
       {
           get
           {
               TxVector offset = new TxVector(0, 0,  Length / 2.0);
               
               return COlpUtilMath.GetRelativeTransformation(m_app.RobotSystem.RrsWorldFrame.AbsoluteLocation, this.IrAbsolutePosition) * new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
           }
           
       }
        /// <summary>
        /// Gets radius of the cylindrical safety object.
        /// </summary>
       public double  Radius
       {
           get
           {
               return (((ITxObject)SafetyObject).GetAttribute(C_ATTR_TX_INTERFERENCE_REGION_RADIUS_DOUBLE) as TxDoubleAttribute).Value;
           }
         
       }
        /// <summary>
        /// Gets length of the cylindrical safety object.
        /// </summary>
       public double   Length
       {
           get
           {
               return (((ITxObject)SafetyObject).GetAttribute(C_ATTR_TX_INTERFERENCE_REGION_LENGTH_DOUBLE) as TxDoubleAttribute).Value;
           }
          
       }

    }
}
