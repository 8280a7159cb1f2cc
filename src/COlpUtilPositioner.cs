using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// A Positioner in CAD may be two things:
    /// 1) Device - A device in CAD is a positioner that has only one driving joint.
    /// 2) CompoundEquipment - A compound equipment is a positioner that has more
    ///    than one driving joint.
    /// </summary>
    public class COlpUtilPositioner : COlpUtilDevice
    {
        /// <summary>
        /// The number of driving joints is not checked here, so either kind of positioner described
        /// above can be wrapped.
        /// </summary>
        internal COlpUtilPositioner(ITxDevice positioner, COlpUtilApplicationLayer app)
            : base(positioner, app)
        {
        }
    }
}
