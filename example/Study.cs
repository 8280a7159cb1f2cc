using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Tecnomatix.Engineering;

namespace OlpUtilExample
{
    /// <summary>
    /// The host's part: loads a study that the user writes, one object a line, into the Process Simulate stand-in.
    ///   robot NAME CONTROLLER            a six-axis robot
    ///   robot NAME CONTROLLER VERSION MANIPULATOR
    ///                                    the same with an RRS controller of that version and manipulator type
    ///   signal NAME in|out               a robot signal
    ///   program NAME                     a robotic program of the robot
    ///   operation NAME                   a robotic operation of the robot (in the program, if any)
    ///   location NAME x y z rx ry rz     a via location of the last operation (mm, degrees)
    ///   command TEXT                     an OLP command on the last location
    ///   gun|gripper|device NAME          a tool or device with one sliding joint (mm), in the cell
    ///   pose NAME VALUE                  a pose of the last gun, gripper or device (joint value, mm)
    ///   mount NAME                       the named gun or gripper mounted on the robot (attached to its tool frame)
    ///   weldpoint NAME x y z             a weld point (mm)
    ///   file PATH                        a file of the user's that the job reads (relative to the study file)
    ///   attribute NAME VALUE             a robot attribute (an integer value is kept as an integer)
    /// Blank lines and lines starting with ';' are skipped.
    /// </summary>
    public class Study
    {
        public TxRobot Robot;
        public TxRoboticProgram Program;
        public List<TxPlcSignalBase> Signals = new List<TxPlcSignalBase>();
        public List<TxGenericRoboticOperation> Operations = new List<TxGenericRoboticOperation>();
        public List<TxRoboticViaLocationOperation> Locations = new List<TxRoboticViaLocationOperation>();
        public List<string> Files = new List<string>();
        public List<TxDevice> Devices = new List<TxDevice>();

        public static Study Load(string path)
        {
            TxApplication.ActiveDocument.Unload();
            Study study = new Study();
            int lineNumber = 0;
            foreach (string rawLine in File.ReadAllLines(path))
            {
                lineNumber++;
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;
                string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                string rest = line.Substring(words[0].Length).Trim();
                switch (words[0])
                {
                    case "robot": study.AddRobot(words[1], words.Length > 2 ? words[2] : "default", words.Length > 3 ? words[3] : null, words.Length > 4 ? words[4] : ""); break;
                    case "signal": study.AddSignal(words[1], words.Length > 2 && words[2] == "in"); break;
                    case "program": study.AddProgram(words[1]); break;
                    case "operation": study.AddOperation(words[1]); break;
                    case "location": study.AddLocation(words[1], Numbers(words, 2, 6)); break;
                    case "command": study.AddCommand(rest); break;
                    case "gun": study.AddDevice(new TxServoGun(words[1])); break;
                    case "gripper": study.AddDevice(new TxGripper(words[1])); break;
                    case "device": study.AddDevice(new TxDevice(words[1])); break;
                    case "pose": study.AddPose(words[1], Numbers(words, 2, 1)[0]); break;
                    case "mount": study.Mount(words[1]); break;
                    case "weldpoint": AddWeldPoint(words[1], Numbers(words, 2, 3)); break;
                    case "attribute": study.AddAttribute(words[1], words.Length > 2 ? words[2] : ""); break;
                    case "file": study.Files.Add(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), rest))); break;
                    default: throw new FormatException(string.Format("{0}({1}): unknown object '{2}'", path, lineNumber, words[0]));
                }
            }
            return study;
        }

        private static double[] Numbers(string[] words, int start, int count)
        {
            double[] values = new double[count];
            for (int i = 0; i < count && start + i < words.Length; i++)
                values[i] = double.Parse(words[start + i], CultureInfo.InvariantCulture);
            return values;
        }

        private void AddRobot(string name, string controller, string version, string manipulator)
        {
            Robot = new TxRobot(name);
            Robot.Controller = version == null ? new TxRobotController(controller) : new TxRobotRRSController(controller, version, manipulator);
            // A plain six-axis arm: each joint turns about the Z axis of its frame, given relative to the previous joint.
            double[,] chain = { { 0, 0, 0, 0, 0, 0 }, { 150, 0, 450, -90, 0, 0 }, { 600, 0, 0, 0, 0, 0 },
                                { 120, 0, 0, 0, 90, 0 }, { 0, 0, 550, 0, -90, 0 }, { 100, 0, 0, 0, 90, 0 } };
            TxTransformation frame = new TxTransformation();
            for (int i = 0; i < 6; i++)
            {
                frame = Frame(chain[i, 0], chain[i, 1], chain[i, 2], chain[i, 3], chain[i, 4], chain[i, 5]);
                new TxJoint(Robot, "j" + (i + 1), TxJoint.TxJointType.Revolute, new TxTransformation(frame), -Math.PI, Math.PI);
            }
            TxApplication.ActiveDocument.PhysicalRoot.AddObject(Robot);
        }

        private void AddDevice(TxDevice device)
        {
            new TxJoint(device, "j1", TxJoint.TxJointType.Prismatic, new TxTransformation(), 0, 200);
            TxApplication.ActiveDocument.PhysicalRoot.AddObject(device);
            Devices.Add(device);
        }

        private void AddPose(string name, double value)
        {
            Devices[Devices.Count - 1].CreatePose(new TxPoseCreationData(name, new TxPoseData(new System.Collections.ArrayList { value })));
        }

        private void Mount(string name)
        {
            TxDevice tool = Devices.Find(device => device.Name == name);
            tool.AttachTo(Robot.Toolframe);
            Robot.MountTool(tool);
        }

        private static void AddWeldPoint(string name, double[] v)
        {
            TxApplication.ActiveDocument.MfgRoot.AddObject(new TxWeldPoint(new TxWeldPointCreationData(name, new TxVector(v[0], v[1], v[2]))));
        }

        private void AddAttribute(string name, string value)
        {
            int n;
            Robot.SetParameter(int.TryParse(value, out n) ? (TxRoboticParam)new TxRoboticIntParam(name, n) : new TxRoboticStringParam(name, value));
        }

        private void AddSignal(string name, bool bInput)
        {
            TxPlcSignalBase signal = bInput ? (TxPlcSignalBase)new TxPlcToRobotSignal(name, TxPlcSignalDataType.Bit)
                                            : new TxPlcFromRobotSignal(name, TxPlcSignalDataType.Bit);
            Robot.AddObject(signal);
            Signals.Add(signal);
        }

        private void AddProgram(string name)
        {
            TxRoboticProgramCreationData data = new TxRoboticProgramCreationData(Robot);
            data.Name = name;
            Program = (TxRoboticProgram)TxApplication.ActiveDocument.RoboticProgramRoot.CreateProgram(data);
        }

        private void AddOperation(string name)
        {
            TxGenericRoboticOperationCreationData data = new TxGenericRoboticOperationCreationData(name);
            data.Robot = Robot;
            TxGenericRoboticOperation op = TxApplication.ActiveDocument.OperationRoot.CreateGenericRoboticOperation(data);
            if (Program != null)
                Program.AddElement(op);
            Operations.Add(op);
        }

        private void AddLocation(string name, double[] v)
        {
            TxRoboticViaLocationOperationCreationData data = new TxRoboticViaLocationOperationCreationData(name);
            data.AbsoluteLocation = Frame(v[0], v[1], v[2], v[3], v[4], v[5]);
            Locations.Add(Operations[Operations.Count - 1].CreateRoboticViaLocationOperation(data));
        }

        private void AddCommand(string text)
        {
            Locations[Locations.Count - 1].CreateCommand(new TxRoboticCommandCreationData(text));
        }

        private static TxTransformation Frame(double x, double y, double z, double rx, double ry, double rz)
        {
            const double C_DEG = Math.PI / 180.0;
            return new TxTransformation(new TxVector(x, y, z), new TxVector(rx * C_DEG, ry * C_DEG, rz * C_DEG),
                                        TxTransformation.TxRotationType.RPY_XYZ);
        }
    }
}
