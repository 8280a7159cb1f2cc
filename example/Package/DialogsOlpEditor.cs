using TxEuOlpUtil;

namespace OlpUtilExample
{
    /// <summary>The robot package's application that opens the library's command dialogs.</summary>
    public class DialogsOlpEditor : COlpUtilOlpEditor
    {
        public DialogsOlpEditor() : base(EnumOlpUtilSimulationEngine.MOP)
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
