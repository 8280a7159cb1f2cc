/*
 * Exposes paint-gun triggers to the utility layer. It reports which paint action a wrapped trigger
 * performs by testing the trigger's concrete type, and gives typed access to the brush name and
 * the absolute location. Instances are built by COlpUtilRoboticTrigger.WrapTrigger through the
 * internal constructor.
 */
using System;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Derived from COlpUtilRoboticTrigger, this class wraps a TxRoboticPaintTrigger.
    /// </summary>
    public class COlpUtilPaintTrigger : COlpUtilRoboticTrigger
    {
        #region Constructors

        internal COlpUtilPaintTrigger(TxRoboticPaintTrigger trigger, COlpUtilApplicationLayer app)
            : base(trigger, app)
        {
        }

        protected COlpUtilPaintTrigger(COlpUtilPaintTrigger trigger)
            : base(trigger)
        {
        }

        #endregion Constructors

        #region Properties

        public EnumOlpUtilPaintAction PaintAction
        {
            get
            {
                // The type tests run in this order and the first match wins; a paint trigger of
                // any other subtype yields UNDEFINED.
                if (m_txObject as TxOpenPaintGunRoboticTrigger != null)
                {
                    return EnumOlpUtilPaintAction.OPEN;
                }
                else if (m_txObject as TxClosePaintGunRoboticTrigger != null)
                {
                    return EnumOlpUtilPaintAction.CLOSE;
                }
                else if (m_txObject as TxChangePaintGunBrushRoboticTrigger != null)
                {
                    return EnumOlpUtilPaintAction.CHANGE_BRUSH;
                }

                return EnumOlpUtilPaintAction.UNDEFINED;
            }
        }

        public string BrushName
        {
            get
            {
                TxChangePaintGunBrushRoboticTrigger txChangeBrushTrigger =
                    m_txObject as TxChangePaintGunBrushRoboticTrigger;

                // Only change-brush triggers carry a brush name; for open and close triggers both
                // accessors throw, so check PaintAction for CHANGE_BRUSH first.
                if (txChangeBrushTrigger != null)
                {
                    return txChangeBrushTrigger.BrushName;
                }
                else
                {
                    throw new COlpUtilInternalErrorException("COlpUtilPaintTrigger.BrushName [get] property called for a trigger that is not of type TxChangePaintGunBrushRoboticTrigger");
                }
            }
            set
            {
                TxChangePaintGunBrushRoboticTrigger txChangeBrushTrigger =
                    m_txObject as TxChangePaintGunBrushRoboticTrigger;

                if (txChangeBrushTrigger != null)
                {
                    txChangeBrushTrigger.BrushName = value;
                }
                else
                {
                    throw new COlpUtilInternalErrorException("COlpUtilPaintTrigger.BrushName [set] property called for a trigger that is not of type TxChangePaintGunBrushRoboticTrigger");
                }
            }
        }

        public TxTransformation AbsoluteLocation
        {
            // Reads and writes go straight to the underlying paint trigger, and this wrapper keeps
            // no location of its own.
            get { return TxPaintTrigger.AbsoluteLocation; }
            set { TxPaintTrigger.AbsoluteLocation = value; }
        }

        #endregion Properties

        #region Public Methods

        public override string ToString()
        {
            // Example: a trigger named "T1" that opens the gun prints as "T1 (OPEN)".
            return Name + String.Format(" ({0})", PaintAction.ToString());
        }

        #endregion Public Methods

        #region Private Methods

        private TxRoboticPaintTrigger TxPaintTrigger
        {
            get
            {
                // Typed view of m_txObject that AbsoluteLocation reads and writes through.
                return m_txObject as TxRoboticPaintTrigger;
            }
        }

        #endregion Private methods
    }
}
