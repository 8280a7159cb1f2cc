using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample
{
    /// <summary>The robot package's MOP simulation controller: the host loads it and sets its application layer.</summary>
    public class MopSimController : CCoOlpUtilMopSim
    {
        public MopSimController()
        {
            m_app = new MopSimApp();
        }

        public MopSimApp App
        {
            get { return (MopSimApp)m_app; }
        }
    }

    /// <summary>The robot package's MOP simulation layer: the library does the work.</summary>
    public class MopSimApp : COlpUtilMopSim
    {
        protected override string LicenseKey
        {
            get { return "OLP_EXAMPLE"; }
        }

        public override void Init(ITxObject simulationRoot, TxRobotSimulationEngineServicesProvider engineServices)
        {
            Init(simulationRoot, engineServices, null, null);
        }

        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
        }

        protected override void WrapMopMotionParamsHandler(ref COlpUtilMopMotionParamsHandler mopMotionParamsHandler)
        {
        }

        /// <summary>What Init does once the licence check passed, on a new run of the engine.</summary>
        public void InitBehindLicenceCheck(TxRobotSimulationEngineServicesProvider engineServices)
        {
            m_bSimulationProcessFailed = false;
            m_engineServices = engineServices;
            PushCurrentLocationsAndCommandsTraverser(new COlpUtilLocationsAndCommandsTraverser(this, m_simulationRoot));
        }
    }
}
