using System;
using Tecnomatix.Engineering;

namespace OlpUtilExample.Jobs
{
    /// <summary>Selects objects and asks the command's enabler, as the ribbon does; then executes the command on an operation.</summary>
    public static class Command
    {
        public static int Run(Study study, string outDir)
        {
            ButtonCommandEnabler enabler = new ButtonCommandEnabler();
            Select(enabler, study.Operations[0]);
            Select(enabler, null);
            Select(enabler, study.Robot);
            Select(enabler, study.Operations[0]);
            ButtonCommand command = new ButtonCommand();
            command.Execute(null);
            if (!command.Opened)
                return 1;
            Console.WriteLine("form on robot {0}: {1}", command.App.RobotSystem.Name, command.App.MainForm.Text);
            return 0;
        }

        private static void Select(ButtonCommandEnabler enabler, ITxObject obj)
        {
            if (obj == null)
                TxApplication.ActiveSelection.Clear();
            else
                TxApplication.ActiveSelection.SetItems(new TxObjectList { obj });
            Console.WriteLine("selected {0}: command {1}", obj == null ? "nothing" : obj.Name, enabler._enable ? "enabled" : "disabled");
        }
    }
}
