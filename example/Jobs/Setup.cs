using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using TxEuOlpUtil;

namespace OlpUtilExample.Jobs
{
    /// <summary>Robot setup: the setup form, its gun, payload, tool-frame and user-frame definitions driven as a
    /// user would (values set, Apply), the robot printed after each; load robot backup; an uploaded data file
    /// opened and saved in the file editor; the program templates editor.</summary>
    public static class Setup
    {
        public static int Run(Study study, string outDir)
        {
            Console.WriteLine("setup form: {0}", new RobotSetup().GetRobotSetupForm(study.Robot) == null ? "none" : "opened");

            // Behind the check: the library's steps after a passed check in Init, then the main form it hands out.
            RobotSetupApp app = new RobotSetup().App;
            Console.WriteLine("robot initialized: {0}", app.InitLicensed(COlpUtilRobotSystem.WrapRobot(study.Robot, app)));
            COlpUtilRobot robot = app.RobotSystem.Robot;
            Form form = app.MainForm;
            form.Show();
            Console.WriteLine("setup form: {0}", form.Text);

            Apply(Open(form, "Gun"), "m_cbxGun", study.Devices[0].Name, "m_cbxMountType", "Pedestal");
            COlpUtilGun gun = robot.GetGunFromNumber(1);
            Console.WriteLine("gun 1: {0}, {1}", gun == null ? "-" : gun.Name, gun == null ? "-" : gun.MountType.ToString());

            Apply(Open(form, "Tool frames"), "m_cbxToolName", "tool1", "m_ctrlTranslation", "0 0 250", "m_ctrlRotation", "0 90 0");
            foreach (COlpUtilWorkToolOrFrame tool in robot.GetAllAvailableWorkToolOrFrames())
                Console.WriteLine("tool {0}: {1} from the tool frame", tool.Name, Xyz((study.Robot.Toolframe.AbsoluteLocation.Inverse * tool.AbsoluteLocation).Translation));

            // this robot names its payloads after its tools
            Apply(Open(form, "Payload"), "m_cbxPayloadName", "tool1", "m_numMass", "7.5", "m_ctrlTranslation", "0 0 120");
            foreach (DictionaryEntry load in robot.GetAllAvailablePayloads())
                Console.WriteLine("payload {0}: {1}", load.Key, load.Value == null ? "-" : string.Join(" ", (double[])load.Value));

            Apply(Open(form, "User frames"), "m_cbxUframeName", "table", "m_ctrlTranslation", "1000 -500 700");
            foreach (DictionaryEntry frame in robot.GetAllAvailableUserFrames())
                Console.WriteLine("user frame {0}: {1}", frame.Key, Xyz(((COlpUtilWorkToolOrFrame)frame.Value).AbsoluteLocation.Translation));

            Form toolDialog = Open(form, "Tool frames");
            Fill(toolDialog, "m_cbxToolName", "");
            Console.WriteLine("tool frames with an empty name: Apply {0}", Find(toolDialog, "m_btnApply").Enabled ? "enabled" : "disabled");

            Open(form, "Load backup").Close();

            // The user's data file as an upload leaves it: in the robot's folder and listed on the robot.
            string dataFile = Path.Combine(app.RobotSystem.SystemFilesPrivateFolder, Path.GetFileName(study.Files[0]));
            Directory.CreateDirectory(Path.GetDirectoryName(dataFile));
            File.Copy(study.Files[0], dataFile, true);
            app.RobotSystem.ExplicitelyUploadedDataDefinitionFiles = new StringCollection { Path.GetFileName(dataFile) };
            ListBox files = (ListBox)Find(Open(form, "Data files"), "m_lbxDataFiles");
            System.Drawing.Rectangle item = files.GetItemRectangle(0);
            Raise(files, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, item.X + 2, item.Y + 2, 0));
            Form editor = Application.OpenForms[Application.OpenForms.Count - 1];
            TextBox text = (TextBox)Find(editor, "m_tbxText");
            Console.WriteLine("file editor {0}: {1} lines", editor.Text, text.Lines.Length);
            text.AppendText("tool1 = 0 0 250" + Environment.NewLine);
            ((Button)Find(editor, "m_btnSave")).PerformClick();
            Console.WriteLine("saved {0}:{1}{2}", dataFile, Environment.NewLine, File.ReadAllText(dataFile));

            Open(form, "Program templates");
            CloseAll();
            return 0;
        }

        /// <summary>Lets the host picture the forms still open (2 s at most), then closes those it could not.</summary>
        public static void CloseAll()
        {
            for (int i = 0; i < 40 && Application.OpenForms.Count > 0; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            foreach (Form open in new System.Collections.Generic.List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                open.Close();
        }

        /// <summary>Clicks the setup form's button TEXT; returns the dialog it opened.</summary>
        public static Form Open(Form form, string text)
        {
            foreach (Control button in form.Controls)
                if (button.Text == text)
                    ((Button)button).PerformClick();
            Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
            Console.WriteLine("{0}: {1}", text, dialog.Text);
            return dialog;
        }

        /// <summary>Fills the dialog's fields (name, value pairs), then presses Apply.</summary>
        public static void Apply(Form dialog, params string[] fields)
        {
            for (int i = 0; i < fields.Length; i += 2)
                Fill(dialog, fields[i], fields[i + 1]);
            ((Button)Find(dialog, "m_btnApply")).PerformClick();
            dialog.Close();
        }

        public static void Fill(Form dialog, string name, string value)
        {
            Control field = Find(dialog, name);
            ComboBox combo = field as ComboBox;
            if (field is NumericUpDown)
                ((NumericUpDown)field).Value = decimal.Parse(value, CultureInfo.InvariantCulture);
            else if (field is Tx3DVectorCtrl)
            {
                string[] v = value.Split(' ');
                Tx3DVectorCtrl vector = (Tx3DVectorCtrl)field;
                vector.X = double.Parse(v[0], CultureInfo.InvariantCulture);
                vector.Y = double.Parse(v[1], CultureInfo.InvariantCulture);
                vector.Z = double.Parse(v[2], CultureInfo.InvariantCulture);
            }
            else if (combo != null && combo.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                for (int i = 0; i < combo.Items.Count; i++)
                    if (combo.GetItemText(combo.Items[i]) == value)
                        combo.SelectedIndex = i;
            }
            else
            {
                field.Text = value;
                Raise(field, "OnKeyUp", new KeyEventArgs(Keys.End));
            }
        }

        public static Control Find(Form dialog, string name)
        {
            return dialog.Controls.Find(name, true)[0];
        }

        /// <summary>Raises a control's event as the user's mouse would (the protected On* method).</summary>
        public static void Raise(Control control, string method, EventArgs args)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
        }

        /// <summary>The vector's X Y Z (mm).</summary>
        public static string Xyz(TxVector v)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.###} {1:0.###} {2:0.###}", v.X, v.Y, v.Z);
        }
    }
}
