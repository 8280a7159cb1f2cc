using System;
using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample.Jobs
{
    /// <summary>Uploads each program file the study names (file lines) into the study, then prints what was created.</summary>
    public static class Upload
    {
        public static int Run(Study study, string outDir)
        {
            int failed = 0;
            foreach (string file in study.Files)
            {
                UploadController upload = new UploadController();
                Console.WriteLine("init: {0}", upload.Init(study.Robot));

                // Behind the check: the host's open file dialog (filter, start folder), then the upload.
                upload.App.InitLicensed(study.Robot);
                bool bUploaded = upload.CheckSelectedUploadFolder(file) && upload.Upload(file, null);
                Console.WriteLine("upload {0} ({1}, from {2}): {3}", file, upload.FilesFilter, upload.InitialDirectory, bUploaded);
                foreach (string report in upload.App.Reports)
                    Console.WriteLine("  " + report);
                failed += bUploaded ? 0 : 1;
                Print(upload.App.RootUploadCompoundOperation);
            }
            foreach (TxRoboticProgram program in TxApplication.ActiveDocument.RoboticProgramRoot.DirectChildPrograms)
                Console.WriteLine("robotic program {0}: {1} elements", program.Name, program.GetDirectChildElements(new TxNoTypeFilter()).Count);
            Host.WaitForFormsClosed(); // the host pictures the upload reports shown
            return failed;
        }

        /// <summary>Prints the operations, locations and OLP commands under the compound operation of an upload.</summary>
        public static void Print(COlpUtilCompoundOperation root)
        {
            if (root == null)
                return;
            Console.WriteLine("compound operation {0}", root.Name);
            foreach (COlpUtilOperation child in root.OperationList)
            {
                COlpUtilRoboticOperation op = child as COlpUtilRoboticOperation;
                if (op == null) // the compound operation of a program uploaded from the VRC
                {
                    Print(child as COlpUtilCompoundOperation);
                    continue;
                }
                Console.WriteLine("  operation {0}", op.Name);
                foreach (COlpUtilRoboticCommand cmd in op.RoboticCommands)
                    Console.WriteLine("    command {0}", cmd.Text);
                foreach (COlpUtilLocation loc in op.LocationList)
                {
                    Console.WriteLine("    location {0} at {1} mm, {2} deg", loc.Name, loc.AbsoluteLocation.Translation,
                                      COlpUtilMath.RadToDeg(loc.AbsoluteLocation.RotationRPY_XYZ));
                    foreach (COlpUtilRoboticCommand cmd in loc.RoboticCommands)
                        Console.WriteLine("      command {0}", cmd.Text);
                }
            }
        }
    }
}
