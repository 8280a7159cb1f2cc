using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample
{
    /// <summary>The robot package's RRS simulation controller: the host loads it and sets its application layer.</summary>
    public class RrsSimController : CCoOlpUtilRrsSim
    {
        public RrsSimController()
        {
            m_app = new RrsSimApp();
        }

        public RrsSimApp App
        {
            get { return (RrsSimApp)m_app; }
        }
    }

    /// <summary>The robot package's multi-arm RRS simulation controller.</summary>
    public class MultiArmRrsSimController : CCoOlpUtilMultiArmRrsSim
    {
        public MultiArmRrsSimController()
        {
            m_app = new RrsSimApp();
        }

        public RrsSimApp App
        {
            get { return (RrsSimApp)m_app; }
        }
    }

    /// <summary>The robot package's RRS simulation layer: the library does the work.</summary>
    public class RrsSimApp : COlpUtilRrsSim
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

        /// <summary>What Init does once the licence check passed, on a new run of the engine.</summary>
        public void InitBehindLicenceCheck(TxRobotSimulationEngineServicesProvider engineServices)
        {
            m_bSimulationProcessFailed = false;
            m_engineServices = engineServices;
            PushCurrentLocationsAndCommandsTraverser(new COlpUtilLocationsAndCommandsTraverser(this, m_simulationRoot));
        }
    }
}
