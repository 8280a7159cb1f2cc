using System;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace OlpUtilExample.Jobs
{
    /// <summary>Path-editor parameter columns: a location's parameters read and changed as the path editor does.</summary>
    public static class Columns
    {
        private static readonly string[] s_columns = { "Loc Name", "Config", "Tool Frame", "Active Gun", "X", "Y", "Z", "RZ", "J1",
                                                       "Gun Wait", "Olp Commands Count", "Loc+1 Loc Name" };

        public static int Run(Study study, string outDir)
        {
            TxRoboticViaLocationOperation loc = study.Locations[1];
            string[] refused = new OlpEditor().GetFlybyParametersNames(study.Robot);
            Console.WriteLine("fly-by parameter names: {0}", refused == null ? "none" : string.Join(", ", refused));

            // Behind the check: the robot system a passed check sets up, no robot extraction from operations.
            OlpEditor editor = new OlpEditor();
            editor.App.GetRobotFromMotionObject(loc);
            editor.App.DisableRobotExtractionFromOperation();
            Console.WriteLine("fly-by parameter names: [{0}]", string.Join(", ", editor.App.GetFlybyParametersNames()));
            Print(editor, loc);
            Console.WriteLine("Weld Time range: {0} .. {1}", editor.GetComplexMinRange("Weld Time", loc), editor.GetComplexMaxRange("Weld Time", loc));

            editor.OnComplexValueChanged("Loc Name", "Pick2", loc);
            editor.OnComplexValueChanged("Gun Wait", "Wait", loc);
            editor.OnValueChanged("RRS_TOOL_FRAME", loc);
            Console.WriteLine("Loc Name and Gun Wait changed; location '{0}', parameters:", loc.Name);
            foreach (TxRoboticParam param in loc.Parameters)
                Console.WriteLine("  {0} = {1}", param.Type, param.GetType().GetProperty("Value").GetValue(param));
            Print(editor, loc);
            editor.OnComplexValueChanged("Gun Wait", "Sometimes", loc);
            Console.WriteLine("Gun Wait set to 'Sometimes': {0}", editor.GetComplexRepresentation("Gun Wait", loc, 0));
            Console.WriteLine("EditComplex Config: {0}", editor.EditComplex("Config", loc) ?? "(dialog)");
            editor.NotifyRobotAssignmentChange(loc, (ITxRobot)null);
            Console.WriteLine("robot assignment change notified: Tool Frame {0}", editor.GetComplexRepresentation("Tool Frame", loc, 0));
            return 0;
        }

        private static void Print(OlpEditor editor, ITxOperation loc)
        {
            foreach (string column in s_columns)
            {
                if (editor.HasComplexRepresentation(column, loc, TxOlpCommandLayerRepresentation.CMDLAYER_IGNORE))
                    Console.WriteLine("  {0}: '{1}'", column, editor.GetComplexRepresentation(column, loc, TxOlpCommandLayerRepresentation.CMDLAYER_IGNORE));
                else
                    Console.WriteLine("  {0}: (none)", column);
            }
        }
    }
}
