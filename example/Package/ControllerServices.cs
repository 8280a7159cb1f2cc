using TxEuOlpUtil;

namespace OlpUtilExample
{
    /// <summary>The robot package's controller services, which Process Simulate loads for the robot's controller.</summary>
    public class ControllerServices : CCoOlpUtilControllerServices
    {
        public ControllerServices()
        {
            m_app = new ControllerServicesApp();
        }

        public ControllerServicesApp App
        {
            get { return (ControllerServicesApp)m_app; }
        }
    }

    /// <summary>The robot package's controller services layer: the library does the work.</summary>
    public class ControllerServicesApp : COlpUtilControllerServices
    {
        public ControllerServicesApp() : base(EnumOlpUtilSimulationEngine.MOP)
        {
        }

        protected override string LicenseKey
        {
            get { return "OLP_EXAMPLE"; }
        }

        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
        }
    }
}
