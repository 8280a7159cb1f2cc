using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace OlpUtilExample
{
    /// <summary>The robot package's uploader, which Process Simulate loads for the robot's controller.</summary>
    public class UploadController : CCoOlpUtilUpload
    {
        public UploadController()
        {
            m_app = new UploadApp();
        }

        public UploadApp App
        {
            get { return (UploadApp)m_app; }
        }
    }

    /// <summary>
    /// The robot package's upload layer. Its program format (the download job's), a line each, ';' starts a comment:
    ///   PROGRAM NAME ... END NAME      a robotic operation
    ///   MOVE NAME x y z rx ry rz       a via location of it (mm, degrees)
    ///   anything else                  an OLP command on the last location (or on the operation)
    /// </summary>
    public class UploadApp : COlpUtilUpload
    {
        public UploadApp() : base(EnumOlpUtilSimulationEngine.MOP)
        {
        }

        public override string FilesFilter
        {
            get { return "Programs (*.prg)|*.prg"; }
        }

        protected override string LicenseKey
        {
            get { return "OLP_EXAMPLE"; }
        }

        protected internal override void WrapRobotSystem(ref COlpUtilRobotSystem robotSystem)
        {
        }

        protected override bool UploadProgram()
        {
            COlpUtilFileReader reader = new COlpUtilFileReader(this, new Regex(";.*"));
            if (!reader.OpenFile(CurrentUploadedFile))
            {
                ReportError("CANNOT_OPEN_FILE_FOR_READING", CurrentUploadedFile);
                return false;
            }
            string line;
            while ((line = reader.NextCleanLine) != null)
            {
                string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (w[0] == "PROGRAM")
                {
                    CurrentUploadedLocation = null;
                    CurrentUploadedOperation = RootUploadCompoundOperation.CreateAndAppendGenericRoboticOperation(w[1], RobotSystem.Robot, "");
                }
                else if (CurrentUploadedOperation == null)
                {
                    ReportError("Not in a PROGRAM: {0}", line);
                    reader.Close();
                    return false;
                }
                else if (w[0] == "MOVE")
                {
                    double[] v = new double[6];
                    for (int i = 0; i < 6; i++)
                        v[i] = COlpUtilMisc.StringToDouble(w[i + 2]);
                    TxVector r = COlpUtilMath.DegToRad(new TxVector(v[3], v[4], v[5]));
                    TxTransformation frame = new TxTransformation(new TxVector(v[0], v[1], v[2]), r, TxTransformation.TxRotationType.RPY_XYZ);
                    CurrentUploadedLocation = CurrentUploadedOperation.CreateAndAppendViaLocation(w[1], frame, RobotSystem.Robot);
                }
                else if (w[0] != "END")
                    ((IOlpUtilObjectWithCommands)CurrentUploadedLocation ?? CurrentUploadedOperation).AppendCommand(line);
            }
            reader.Close();
            return true;
        }

        /// <summary>The errors, warnings and notes of the last upload (the upload report).</summary>
        public StringCollection Reports
        {
            get { return m_errorsWarningsAndNotes; }
        }
    }
}
