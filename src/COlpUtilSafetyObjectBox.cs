using System;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
    public class COlpUtilSafetyObjectBox : COlpUtilSafetyObject
    {
        #region Constructors

        /// <summary>
        /// Class ctor that wraps a box safety object (accepting a base safety object)
        /// </summary>
        /// <param name="safetyObj">
        /// A safety object base instance
        /// </param>
        /// <param name="app">
        /// Reference to application layer
        /// </param>
        public COlpUtilSafetyObjectBox(ITxSafetyObject safetyObj, COlpUtilApplicationLayer app) : base(safetyObj, app)
        {
        }
        #endregion Constructors

        public override TxTransformation IrUframe
        {
            get
            {
                TxVector cornerOffset = new TxVector(-Math.Abs(Size.X) / 2, -Math.Abs(Size.Y) / 2, -Math.Abs(Size.Z) / 2);
                return COlpUtilMath.GetRelativeTransformation(m_app.RobotSystem.RrsWorldFrame.AbsoluteLocation, this.IrAbsolutePosition) * new TxTransformation(cornerOffset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
            }
        }

        public override TxTransformation IrPos2
        {
            get
            {
                TxVector cornerOffset = new TxVector(Math.Abs(Size.X) / 2, -Math.Abs(Size.Y) / 2, -Math.Abs(Size.Z) / 2);
                return COlpUtilMath.GetRelativeTransformation(m_app.RobotSystem.RrsWorldFrame.AbsoluteLocation, this.IrAbsolutePosition) * new TxTransformation(cornerOffset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
            }
        }

        public override TxTransformation IrPos3
        {
            get
            {
                TxVector cornerOffset = new TxVector(-Math.Abs(Size.X) / 2, Math.Abs(Size.Y) / 2, -Math.Abs(Size.Z) / 2);
                return COlpUtilMath.GetRelativeTransformation(m_app.RobotSystem.RrsWorldFrame.AbsoluteLocation, this.IrAbsolutePosition) * new TxTransformation(cornerOffset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
            }
        }

        public override TxTransformation IrPos4
        {
            get
            {
                TxVector cornerOffset = new TxVector(-Math.Abs(Size.X) / 2, -Math.Abs(Size.Y) / 2, Math.Abs(Size.Z) / 2);
                return COlpUtilMath.GetRelativeTransformation(m_app.RobotSystem.RrsWorldFrame.AbsoluteLocation, this.IrAbsolutePosition) * new TxTransformation(cornerOffset, new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
            }
        }

         /// <summary>
        /// Safety Object size in three axis X, Y, Z.
        /// </summary>
        public TxVector Size
        {
            get
            {
                return (SafetyObject.GetAttribute(C_ATTR_TX_INTERFERENCE_REGION_BOX_SIZES_VEC) as TxVectorAttribute).Value;
            }
        }
        
        /// <summary>
        /// Returns the safety object length in the X axis
        /// </summary>
        public double Length 
        {
            get
            {
                return this.Size.X;
            }
        }

        /// <summary>
        /// Returns the safety object width in the Y axis
        /// </summary>
        public double Width
        {
            get
            {
                return this.Size.Y;
            }
        }

        /// <summary>
        /// Returns the safety object height in the Z axis
        /// </summary>
        public double Height
        {
            get
            {
                return this.Size.Z;
            }
        }
    }
}
