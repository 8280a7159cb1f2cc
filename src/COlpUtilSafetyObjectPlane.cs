using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// COlpUtilSafetyObjectPlane class defines a planar safety object.
    ///   </summary>
   public class COlpUtilSafetyObjectPlane : COlpUtilSafetyObject
    {
       public COlpUtilSafetyObjectPlane(ITxSafetyObject safetyObj, COlpUtilApplicationLayer app):base(safetyObj, app )
       {
       }
        /// <summary>
        /// Gets position 2 of the orientation plane.
        /// Position 2 is a pivot point along X-axis of the orientation plane defined at a distance 
        /// of 1 meter along X-axis of the safety object
        /// </summary>
       public override TxTransformation IrPos2
        {
            get
            {
                TxVector offset = new TxVector(1000, 0, 0);
                
                return COlpUtilMath.GetRelativeTransformation(m_app.RobotSystem.RrsWorldFrame.AbsoluteLocation, this.IrAbsolutePosition) * new TxTransformation(offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
            }           
        }
        /// <summary>
        /// Gets position 3 of the orientation plane.
        /// Position 3 is a pivot point along Y-axis of the orientation plane defined at a distance 
        /// of 1 meter along Y-axis of the safety object.
        /// </summary>
       public override TxTransformation  IrPos3
        {
            get
            {
                TxVector offset = new TxVector(0, 1000, 0);
                
                return COlpUtilMath.GetRelativeTransformation(m_app.RobotSystem.RrsWorldFrame.AbsoluteLocation, this.IrAbsolutePosition) * new TxTransformation (offset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
            }  
            
        }

    }
}
