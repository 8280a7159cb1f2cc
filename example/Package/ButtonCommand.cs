using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample
{
    /// <summary>The robot package's ribbon command: opens its form on the robot of the selected operation.</summary>
    public class ButtonCommand : CCoOlpUtilButtonCommand
    {
        /// <summary>The application layer of the last run.</summary>
        public ButtonCommandApp App;

        public override void Execute(object cmdParams)
        {
            App = new ButtonCommandApp();
            App.Run();
        }
    }

    /// <summary>The command's application layer and its form (the package has no messages of its own).</summary>
    public class ButtonCommandApp : COlpUtilButtonCommand
    {
        public ButtonCommandApp() : base(new CUiOlpUtilTxForm(), null, typeof(ButtonCommandApp).Assembly)
        {
        }

        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
        }

        public void Run()
        {
            COlpUtilLocationList locations = GetSelectedLocations();
            if (locations.Count == 0 || !CheckLocationsBelongToSameRobot(locations))
                return;
            MainForm.Text = RobotSystem.Name + ": " + locations.Count + " locations";
            MainForm.ShowDialog();
        }
    }

    /// <summary>The command's enabler: enabled while the selection holds robotic locations.</summary>
    public class ButtonCommandEnabler : COlpUtilCommandEnabler
    {
        public ButtonCommandEnabler() : base(null, typeof(ButtonCommandEnabler).Assembly)
        {
        }

        protected override void ComputeEnabler()
        {
            _enable = GetSelectedLocations().Count > 0;
        }
    }
}
