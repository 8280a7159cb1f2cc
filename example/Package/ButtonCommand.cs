using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample
{
    /// <summary>The robot package's ribbon command: opens its form on the robot of the selected operation.</summary>
    public class ButtonCommand : CCoOlpUtilButtonCommand
    {
        /// <summary>The application layer of the last run.</summary>
        public ButtonCommandApp App;

        /// <summary>Whether the last run opened its form (false: the library refused the selection).</summary>
        public bool Opened;

        public override void Execute(object cmdParams)
        {
            App = new ButtonCommandApp();
            Opened = App.Run();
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

        public bool Run()
        {
            COlpUtilLocationList locations = GetSelectedLocations();
            if (locations.Count == 0 || !CheckLocationsBelongToSameRobot(locations))
                return false;
            MainForm.Text = RobotSystem.Name + ": " + locations.Count + " locations";
            MainForm.ShowDialog();
            return true;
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
