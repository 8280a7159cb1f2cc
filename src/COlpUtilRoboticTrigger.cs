/*
 * Wraps robotic triggers and gives them typed, named parameters and a link to the location they
 * are attached to. WrapTrigger is the factory: it picks the concrete wrapper from the trigger's
 * runtime type, then lets the current robot, if there is one, swap in its own wrapper through a
 * ref argument. Each typed parameter getter reads through GetParameter and falls back to a fixed
 * value when the parameter is missing or of another type; most setters turn that same value, or
 * null, into a removal. Every call into the underlying trigger's parameters swallows exceptions,
 * so failures show up only as fallback values.
 */
using System;
using System.Collections;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
    /// <summary>
    /// The COlpUtilRoboticTrigger class is the base class of any RoboticTrigger wrapper.
    /// Use the static method WrapTrigger to wrap a RoboticTrigger.
    /// Example:
    /// ITxRoboticTrigger txTrigger = GetTrigger();
    /// COlpUtilRoboticTrigger trigger = COlpUtilRoboticTrigger.WrapTrigger(txTrigger, app);
    /// </summary>
    public abstract class COlpUtilRoboticTrigger : COlpUtilTxObject, IOlpUtilParametrizableObject
    {
        #region Members

        /// <summary>
        /// No constructor in this class assigns this field.
        /// </summary>
        protected COlpUtilControllerServices m_controllerServices;

        #endregion Members

        #region Constructors

        // Don't pass a derived type object, to contructor
        // Use the static method WrapTrigger instead.
        protected COlpUtilRoboticTrigger(ITxRoboticTrigger trigger, COlpUtilApplicationLayer app)
            : base(trigger, app)
        {
        }

        protected COlpUtilRoboticTrigger(COlpUtilRoboticTrigger trigger)
            : base(trigger)
        {
        }

        /// <summary>
        /// Throws COlpUtilInternalErrorException for any trigger that is not a
        /// TxRoboticPaintTrigger, because paint triggers are the only type mapped here.
        /// </summary>
        public static COlpUtilRoboticTrigger WrapTrigger(ITxRoboticTrigger trigger, COlpUtilApplicationLayer app)
        {
            COlpUtilRoboticTrigger newTrigger = null;

            if (trigger as TxRoboticPaintTrigger != null)
            {
                newTrigger = new COlpUtilPaintTrigger(trigger as TxRoboticPaintTrigger, app);
            }

            if (newTrigger != null)
            {
                // newTrigger is passed by ref, so the robot's WrapRoboticTrigger can replace it,
                // and whatever it leaves there is returned; without a robot system or robot, the
                // plain paint wrapper is returned.
                if (app.RobotSystem != null && app.RobotSystem.Robot != null)
                {
                    // Const trigger with services if they exist
                    app.RobotSystem.Robot.WrapRoboticTrigger(ref newTrigger);
                }

                return newTrigger;
            }

            throw new COlpUtilInternalErrorException("COlpUtilRoboticTrigger.WrapTrigger: unknown trigger type");
        }
        #endregion Constructors

        #region Parameters

        // There are 6 parameter types:
        // String
        // Boolean
        // Double
        // Integer
        // Object - can contain any TxObject like CAD object or COlpUtilCadObject.
        // Transformation

        public string GetStringParameter(string parameterName)
        {
            // Returns null both when the parameter is absent and when a parameter of that name
            // holds another type, because the as cast fails.
            string parameterVal = null;
            TxRoboticStringParam param = GetParameter(parameterName) as TxRoboticStringParam;

            if (param != null)
            {
                parameterVal = param.Value;
            }

            return parameterVal;
        }

        public void SetStringParameter(string parameterName, string parameterVal)
        {
            // Null removes the parameter, so a later GetStringParameter returns null and the
            // missing state round-trips.
            if (null == parameterVal)
            {
                RemoveParameter(parameterName);
            }
            else
            {
                TxRoboticStringParam param = new TxRoboticStringParam(parameterName, parameterVal);
                SetParameter(param);
            }
        }

        public double GetDoubleParameter(string parameterName)
        {
            // UNDEFINED always gets returned if we cannot read parameter value.
            double parameterVal = -999999.270471;
            // Returns -999999.270471 when the parameter is missing, of another type or unreadable,
            // so callers must compare against that exact value.
            TxRoboticDoubleParam param = GetParameter(parameterName) as TxRoboticDoubleParam;

            if (param != null)
            {
                parameterVal = param.Value;
            }

            return parameterVal;
        }

        public void SetDoubleParameter(string parameterName, double parameterVal)
        {
            // Passing the same value removes the parameter instead of storing it, so a stored
            // double can never equal it; the test is exact equality, so any nearby value is stored
            // as given.
            if (-999999.270471 == parameterVal)
            {
                RemoveParameter(parameterName);
            }
            else
            {
                TxRoboticDoubleParam param = new TxRoboticDoubleParam(parameterName, parameterVal);
                SetParameter(param);
            }
        }

        public int GetIntParameter(string parameterName)
        {
            // UNDEFINED always gets returned if we cannot read parameter value.
            int parameterVal = -99999;
            // Same scheme as the double getter, with -99999 as the fallback value.
            TxRoboticIntParam param = GetParameter(parameterName) as TxRoboticIntParam;

            if (param != null)
            {
                parameterVal = param.Value;
            }

            return parameterVal;
        }

        public void SetIntParameter(string parameterName, int parameterVal)
        {
            // Example: SetIntParameter("n", -99999) removes "n", and GetIntParameter("n") then
            // returns -99999 again.
            if (-99999 == parameterVal)
            {
                RemoveParameter(parameterName);
            }
            else
            {
                TxRoboticIntParam param = new TxRoboticIntParam(parameterName, parameterVal);
                SetParameter(param);
            }
        }

        public bool GetBoolParameter(string parameterName)
        {
            // false always gets returned if we cannot read parameter value.
            bool parameterVal = false;
            TxRoboticBoolParam param = GetParameter(parameterName) as TxRoboticBoolParam;

            if (param != null)
            {
                parameterVal = param.Value;
            }

            return parameterVal;
        }

        public void SetBoolParameter(string parameterName, bool parameterVal)
        {
            // No value removes the parameter here, so once set a bool can be changed but not
            // cleared; a missing bool reads as false, which looks the same as a stored false.
            TxRoboticBoolParam param = new TxRoboticBoolParam(parameterName, parameterVal);
            SetParameter(param);
        }

        public EnumOlpUtilBool GetEnumOlpUtilBoolParameter(string parameterName)
        {
            EnumOlpUtilBool parameterVal = EnumOlpUtilBool.UNDEFINED;
            // EnumOlpUtilBool values are stored as int parameters, so this reads the same kind of
            // parameter as GetIntParameter and converts it with COlpUtilMisc.IntToEnumOlpUtilBool;
            // a missing or non-int parameter yields UNDEFINED.
            TxRoboticIntParam param = GetParameter(parameterName) as TxRoboticIntParam;

            if (param != null)
            {
                parameterVal = COlpUtilMisc.IntToEnumOlpUtilBool(param.Value);
            }

            return parameterVal;
        }

        public void SetEnumOlpUtilBoolParameter(string parameterName, EnumOlpUtilBool parameterVal)
        {
            // UNDEFINED removes the parameter; any other value is written as its integer enum
            // value.
            if (parameterVal == EnumOlpUtilBool.UNDEFINED)
            {
                RemoveParameter(parameterName);
            }
            else
            {
                TxRoboticIntParam param = new TxRoboticIntParam(parameterName, (int)parameterVal);
                SetParameter(param);
            }
        }

        public ITxObject GetObjParameter(string parameterName)
        {
            ITxObject parameterVal = null;
            TxRoboticTxObjectParam param = GetParameter(parameterName) as TxRoboticTxObjectParam;

            if (param != null)
            {
                parameterVal = param.Value;
            }

            return parameterVal;
        }

        public void SetObjParameter(string parameterName, ITxObject parameterVal)
        {
            // Null removes the parameter, matching the null that GetObjParameter returns for a
            // missing one.
            if (null == parameterVal)
            {
                RemoveParameter(parameterName);
            }
            else
            {
                TxRoboticTxObjectParam param = new TxRoboticTxObjectParam(parameterName, parameterVal);
                SetParameter(param);
            }
        }

        public TxTransformation GetTransformationParameter(string parameterName)
        {
            TxTransformation parameterVal = null;
            TxRoboticTransformationParam param = GetParameter(parameterName) as TxRoboticTransformationParam;

            if (null != param)
            {
                parameterVal = param.Value;
            }

            return parameterVal;
        }

        // To remove a transformation parameter set null
        public void SetTransformationParameter(string parameterName, TxTransformation parameterVal)
        {
            if (null == parameterVal)
            {
                RemoveParameter(parameterName);
            }
            else
            {
                TxRoboticTransformationParam param = new TxRoboticTransformationParam(parameterName, parameterVal);
                SetParameter(param);
            }
        }

        #endregion Parameters

        //-----------------------
        // Properties
        //-----------------------

        public ArrayList Parameters
        {
            // Returns the underlying trigger's list as is, without wrapping its entries.
            get { return TxTrigger.Parameters; }
        }

        public COlpUtilLocation ParentLocation
        {
            get
            {
                // Gives null when the trigger has no parent or the parent is not an
                // ITxRoboticLocationOperation.
                ITxRoboticLocationOperation txLocation = TxTrigger.ParentLocation as ITxRoboticLocationOperation;
                COlpUtilLocation parentLocation = null;

                if (txLocation != null)
                {
                    parentLocation = new COlpUtilLocation(txLocation, m_app, null);
                    // The location is passed by ref so the robot system can substitute its own
                    // wrapper before it is returned.
                    m_app.RobotSystem.WrapLocation(ref parentLocation);
                }

                return parentLocation;
            }
            set
            {
                if (value == null)
                {
                    // Assigning null detaches the trigger from its location.
                    TxTrigger.ParentLocation = null;

                    return;
                }

                ITxRoboticTriggerParentLocation txLocation = value.TxLocation as ITxRoboticTriggerParentLocation;

                // When the wrapped location cannot parent a trigger, the error goes through the
                // application layer and the current parent is left unchanged, with no exception
                // thrown.
                if (txLocation == null)
                {
                    m_app.ReportError("CANNOT_SET_TRIGGER_PARENT_LOCATION_INVALID_LOCATION_TYPE",
                                          value.Name, TxTrigger.Name);

                    return;
                }

                TxTrigger.ParentLocation = txLocation;
            }
        }

        internal ITxRoboticTrigger TxTrigger
        {
            get
            {
                return m_txObject as ITxRoboticTrigger;
            }
        }

        #region Auxiliary

        protected EnumOlpUtilAxis ComputeEventMainAxis()
        {
            // 1. Get location's next location.
            // 2. Compute the location's main axis using both location and
            //    next location X,Y,Z vector values.

            COlpUtilLocation triggerLocation = ParentLocation;
            if (null == triggerLocation)
            {
                return EnumOlpUtilAxis.UNDEFINED;
            }

            COlpUtilLocation nextLocation;

            COlpUtilRoboticOperation parentOperation = triggerLocation.ParentOperation;
            // For a seam, neighbours are looked up in the enclosing continuous operation rather
            // than in the seam itself.
            if(parentOperation.IsSeam)
            {
                parentOperation = triggerLocation.ParentContinuousOperation;
            }

            // The robot system decides whether a trigger logically belongs after its location; if
            // so the following location is the reference, otherwise the preceding one.
            if (TxOlpTriggerPosition.AFTER == m_app.RobotSystem.TriggerLogicalParentLocation)
            {
                nextLocation = parentOperation.GetNextLocation(triggerLocation);
            }
            else
            {
                nextLocation = parentOperation.GetPreviousLocation(triggerLocation);
            }

            if (null == nextLocation)
            {
                return EnumOlpUtilAxis.UNDEFINED;
            }

            // Both locations are wrapped by the robot system before their coordinates are read.
            m_app.RobotSystem.WrapLocation(ref triggerLocation);
            m_app.RobotSystem.WrapLocation(ref nextLocation);

            TxVector txVec = triggerLocation.RelativeCoordinates.Translation;
            TxVector txNextVec = nextLocation.RelativeCoordinates.Translation;

            // Example: a trigger at (0,0,0) and a neighbour at (5,-12,3) give distances 5, 12 and
            // 3, so Y wins. The comparisons are strict, so on a tie X beats Y and Y beats Z.
            EnumOlpUtilAxis eAxis = EnumOlpUtilAxis.X;
            double dMaxDist = Math.Abs(txVec.X - txNextVec.X);

            double dTemp = Math.Abs(txVec.Y - txNextVec.Y);
            if (dTemp > dMaxDist)
            {
                eAxis = EnumOlpUtilAxis.Y;
                dMaxDist = dTemp;
            }

            dTemp = Math.Abs(txVec.Z - txNextVec.Z);
            if (dTemp > dMaxDist)
            {
                eAxis = EnumOlpUtilAxis.Z;
            }

            return eAxis;
        }

        /// <summary>
        /// Get a TxRoboticParameter by name
        /// </summary>
        /// <param name="sParamName">Name of the roboticTrigger parameter</param>
        /// <returns>TxRoboticParam object if the parameter was found and null if not</returns>

        private TxRoboticParam GetParameter(string sParamName)
        {
            TxRoboticParam txRoboticParam = null;

            try
            {
                // Any exception from the trigger becomes null, which the typed getters turn into
                // their fallback values.
                txRoboticParam = TxTrigger.GetParameter(sParamName);
            }
            catch
            {
                txRoboticParam = null;
            }

            return txRoboticParam;
        }

        private void SetParameter(TxRoboticParam param)
        {
            try
            {
                // Failures are swallowed, so a setter can leave the parameter unchanged without
                // telling the caller.
                TxTrigger.SetParameter(param);
            }
            catch
            {
                // Do nothing
            }
        }

        private void RemoveParameter(string sParamName)
        {
            try
            {
                // Removal failures are ignored in the same way, whatever their cause.
                TxTrigger.RemoveParameter(sParamName);
            }
            catch
            {
                // Do nothing
            }
        }

        #endregion Auxiliary
    }
}
