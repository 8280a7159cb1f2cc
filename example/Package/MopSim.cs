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

        /// <summary>
        /// A new run of the engine right behind the refused licence check: what the refusal's failure cleared is set
        /// anew (the run's engine services, its traverser), then the library's own steps behind the check run.
        /// </summary>
        public void InitBehindLicenceCheck(TxRobotSimulationEngineServicesProvider engineServices)
        {
            m_bSimulationProcessFailed = false;
            m_engineServices = engineServices;
            PushCurrentLocationsAndCommandsTraverser(new COlpUtilLocationsAndCommandsTraverser(this, m_simulationRoot));
            InitBehindLicenceCheck();
        }
    }
}
