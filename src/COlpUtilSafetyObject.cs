using System;
using System.Collections.Generic;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Wrapper for ITxSafetyObject
    /// </summary>
    public abstract class COlpUtilSafetyObject : COlpUtilTxObject
    {
        #region Constants
        
        protected const string C_STR_IR_XML_PARAM_PREFIX = "TX_INTERFERENCE_REGION_XML_PARAM_";

        protected const string C_ATTR_TX_INTERFERENCE_REGION_TYPE_INT = "TX_INTERFERENCE_REGION_TYPE_INT";
        protected const string C_ATTR_TX_INTERFERENCE_REGION_CENTER_TRANS = "TX_INTERFERENCE_REGION_CENTER_TRANS";
        protected const string C_ATTR_TX_INTERFERENCE_REGION_BOX_SIZES_VEC = "TX_INTERFERENCE_REGION_BOX_SIZES_VEC";
        protected const string C_ATTR_TX_INTERFERENCE_REGION_RADIUS_DOUBLE = "TX_INTERFERENCE_REGION_RADIUS_DOUBLE";
        protected const string C_ATTR_TX_INTERFERENCE_REGION_LENGTH_DOUBLE = "TX_INTERFERENCE_REGION_LENGTH_DOUBLE";
        #endregion Constants

        #region Private members
        private EnumOlpUtilSafetyObjectType m_shapeType = EnumOlpUtilSafetyObjectType.UNDEFINED;
        #endregion Private members

        #region Constructors

        protected COlpUtilSafetyObject(ITxSafetyObject  safetyObj, COlpUtilApplicationLayer app) : base (safetyObj, app)
        {
            m_app = app;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Robotics Safety Object Properties - All distances are in mm 
        /// and angles are in degrees.
        /// </summary>
        public ITxSafetyObject SafetyObject
        {
            get { return m_txObject as ITxSafetyObject; }
        }

        /// <summary>
        /// Returns the absolute position of the safety object
        /// </summary>
        public TxTransformation IrAbsolutePosition
        {
            get
            {
                return (SafetyObject.GetAttribute(C_ATTR_TX_INTERFERENCE_REGION_CENTER_TRANS) as TxTransformationAttribute).Value;
            }
        }

        /// <summary>
        /// User defined frame.
        /// </summary>
        public virtual TxTransformation IrUframe
        {
            get
            {
                return COlpUtilMath.GetRelativeTransformation(m_app.RobotSystem.RrsWorldFrame.AbsoluteLocation, this.IrAbsolutePosition);
            }
        }

        /// <summary>
        /// Position #1 of the Safety Object.
        /// This is the pos where the object is stationed in – i.e the uframe.
        /// </summary>
        public virtual TxTransformation IrPos1
        {
            get
            {
                return this.IrUframe;
            }
        }

        /// <summary>
        /// Position #2 of the Safety Object.
        /// The visualization position indication.
        /// </summary>
        public virtual TxTransformation IrPos2
        {
            get
            {
                return new TxTransformation();
            }
        }

        /// <summary>
        /// Position #3 of the Safety Object.
        /// The visualization position indication.
        /// </summary>
        public virtual TxTransformation IrPos3
        {
            get
            {
                return new TxTransformation();
            }
        }

        /// <summary>
        /// Position #4 of the Safety Object.
        /// The visualization position indication.
        /// </summary>
        public virtual TxTransformation IrPos4
        {
            get
            {
                return new TxTransformation();
            }
        }

        /// <summary>
        /// Safety Object Name
        /// </summary>
        public string IrName
        {
            get
            {
                TxAttribute txAttr = SafetyObject.GetAttribute("IR_NAME");
                if (txAttr == null) return null;
                return (txAttr as TxStringAttribute).Value;
            }
        }

        /// <summary>
        /// Safety Object Shape
        /// </summary>
        public EnumOlpUtilSafetyObjectType IrShape
        {
            get
            {
                return m_shapeType;
            }
        }

        /// <summary>
        /// Returns the set of XML "parameter/value" parameters that will be 
        /// passed to the robot controller as they are.
        /// </summary>
        public List<COlpUtilStringRoboticParameter> XmlParameters
        {
            get
            {
                List<COlpUtilStringRoboticParameter> rtn = new List<COlpUtilStringRoboticParameter>();
                foreach (TxAttribute attr in SafetyObject.Attributes)
                {
                    if (attr != null && attr.Name.StartsWith(C_STR_IR_XML_PARAM_PREFIX))
                    {
                        if (attr is TxStringAttribute)
                        {
                            rtn.Add(new COlpUtilStringRoboticParameter(
                                attr.Name.Substring(C_STR_IR_XML_PARAM_PREFIX.Length),
                                (attr as TxStringAttribute).Value));
                        }
                        else if (attr is TxIntAttribute)
                        {
                            rtn.Add(new COlpUtilStringRoboticParameter(
                                attr.Name.Substring(C_STR_IR_XML_PARAM_PREFIX.Length),
                                (attr as TxIntAttribute).Value.ToString()));
                        }
                        else if (attr is TxDoubleAttribute)
                        {
                            rtn.Add(new COlpUtilStringRoboticParameter(
                                attr.Name.Substring(C_STR_IR_XML_PARAM_PREFIX.Length),
                                COlpUtilMisc.DoubleToString((attr as TxDoubleAttribute).Value)));
                        }
                    }
                }
                return rtn;
            }
        }

        /// <summary>
        /// Wraps the safety object and returns the correct safety object class.
        /// For example: Shape type is SPHERE, returns an instance of COlpUtilSafetyObjectSphere.
        /// </summary>
        /// <param name="safetyObj">
        /// Tx safety volume object
        /// </param>
        /// <param name="app">
        /// Reference to the application layer
        /// </param>
        /// <returns>
        /// COlpUtilSafetyObject - or one of its children
        /// </returns>
        public static COlpUtilSafetyObject WrapSafetyVolume(ITxSafetyObject safetyObj, COlpUtilApplicationLayer app)
        {
            if (safetyObj == null)
            {
                return null;
            }

            // Checks whether the attribute exists
            COlpUtilSafetyObject ret = null;
            TxAttribute attrShape = safetyObj.GetAttribute(C_ATTR_TX_INTERFERENCE_REGION_TYPE_INT);
            if (attrShape == null)
            {
                return null;
            }
            // Determine safety object shape
            EnumOlpUtilSafetyObjectType safetyObjShape = (EnumOlpUtilSafetyObjectType)(attrShape as TxIntAttribute).Value;
            if (safetyObjShape == EnumOlpUtilSafetyObjectType.BOX)
            {
                ret = new COlpUtilSafetyObjectBox(safetyObj, app);
            }
            else if (safetyObjShape == EnumOlpUtilSafetyObjectType.SPHERE)
            {
                ret = new COlpUtilSafetyObjectSphere(safetyObj, app);
            }
            else if (safetyObjShape == EnumOlpUtilSafetyObjectType.CYLINDER)
            {
                ret = new COlpUtilSafetyObjectCylinder(safetyObj, app);
            }
            else if (safetyObjShape == EnumOlpUtilSafetyObjectType.PLANE)
            {
                ret = new COlpUtilSafetyObjectPlane(safetyObj, app);
            }
            // Set the safety obj shape
            if (ret != null)
            {
                ret.m_shapeType = safetyObjShape;
                // wrap the safety obj
                if (app != null)
                {
                    COlpUtilRobotSystem robotSys = app.RobotSystem;
                    if (robotSys != null)
                    {
                        robotSys.WrapSafetyObject(ref ret);
                    }
                }
            }
            return ret;
        }

        #endregion Properties
    }
}
