// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering.Ui
{
    /// <summary>Which kind of object an object control accepts.</summary>
    public enum TxValidatorType
    {
        None,
        All,
        AnyObject,
        DeviceCollection,
        SimDevice,
        Frame,
        SimFrame,
        Gripper,
        SimRobotGripper,
        Gun,
        MfgFeature,
        RoboticProgram_ProgramPrototype,
        TxLocationOperation,
        TxValidatorResources
    }
}
