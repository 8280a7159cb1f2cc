using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using TxEuOlpUtil;
using TxEuOlpUtil.Ui;
using TxEuOlpUtil.Ui.Controls;

namespace OlpUtilExample.Jobs
{
    /// <summary>Opens the library's command dialogs as a robot package does, chooses in each, presses OK, prints what the callback got.</summary>
    public static class Dialogs
    {
        public static int Run(Study study, string outDir)
        {
            DialogsOlpEditor app = new DialogsOlpEditor();
            app.GetRobotFromMotionObject(study.Operations[0]);
            TxDevice gunDevice = study.Devices.Find(d => d is ITxGun), gripperDevice = study.Devices.Find(d => d is ITxGripper);
            TxDevice device = study.Devices.Find(d => !(d is ITxTool));

            CUiOlpUtilSendSignalCmdEditor send = null;
            send = new CUiOlpUtilSendSignalCmdEditor(app, delegate { Console.WriteLine("send signal: {0} = {1} to '{2}'", send.SignalName, send.SignalValue, Name(send.Destination)); });
            Ok(send, delegate { Get<ComboBox>(send, "m_cbxSignalName").SelectedIndex = 1; Get<NumericUpDown>(send, "m_numSignalValue").Value = 1; });
            // OK with a signal name the code refuses (a blank in it): the error is reported, the callback not called
            send = new CUiOlpUtilSendSignalCmdEditor(app, delegate { Console.WriteLine("send signal: {0}", send.SignalName); });
            Ok(send, delegate { Get<ComboBox>(send, "m_cbxSignalName").Text = "bad name"; });

            CUiOlpUtilGripReleaseCmdEditor grip = null;
            grip = new CUiOlpUtilGripReleaseCmdEditor(app, "Grip", "Gripping frame", delegate { Console.WriteLine("grip: {0} at {1}, drive to pose {2}: {3}", Name(grip.Gripper), Name(grip.Frame), grip.WithDriveToPose, grip.PoseName); });
            Ok(grip, delegate { Get<TxObjComboBoxCtrl>(grip, "m_cbxGripper").Pick(gripperDevice); Get<ComboBox>(grip, "m_cbxPose").SelectedIndex = 1; Get<TxObjComboBoxCtrl>(grip, "m_cbxFrame").SelectedIndex = 0; });

            CUiOlpUtilConnectJointDeviceEditor connect = null;
            connect = new CUiOlpUtilConnectJointDeviceEditor(app, delegate { Console.WriteLine("connect joint: {0}.{1} index {2}", Name(connect.Device), Name(connect.Joint), connect.Index); });
            Ok(connect, delegate { Get<TxObjComboBoxCtrl>(connect, "m_cbxDevice").Pick(device); Get<ComboBox>(connect, "m_cbxJoint").SelectedIndex = 0; Get<NumericUpDown>(connect, "m_numJointIndex").Value = 7; });

            CUiOlpUtilDriveDeviceToValues drive = null;
            drive = new CUiOlpUtilDriveDeviceToValues(app, delegate { Console.WriteLine("drive {0} (synchronized {1}): {2}", Name(drive.Device), drive.IsSynchronized, string.Join(", ", Pairs(drive.JointValuePairs))); });
            Ok(drive, delegate
            {
                Get<TxObjComboBoxCtrl>(drive, "m_cbxDevice").SelectedItem = device;
                CCtrlOlpUtilJointValueEditor joint = Get<CCtrlOlpUtilJointValueEditor>(drive, null);
                joint.IsUsed = true;
                joint.Value = 120;
            });

            CUiOlpUtilTCPTrackerCmdEditor tracker = null;
            tracker = new CUiOlpUtilTCPTrackerCmdEditor(app, delegate { Console.WriteLine("TCP tracker: {0}, color {1} {2} {3}", tracker.Status, tracker.Color.Red, tracker.Color.Green, tracker.Color.Blue); });
            Ok(tracker, delegate { Get<RadioButton>(tracker, "m_radTcpfStart").Checked = true; });

            CUiOlpUtilTxObjectSelector objSelector = null;
            objSelector = new CUiOlpUtilTxObjectSelector("Select object", delegate { Console.WriteLine("object: {0}", Name(objSelector.SelectedObject)); });
            Ok(objSelector, delegate { Get<TxObjEditBoxCtrl>(objSelector, "m_cbxObj").Pick(device); });

            CUiOlpUtilGunSelector gun = null;
            gun = new CUiOlpUtilGunSelector(app, "Select gun", delegate { Console.WriteLine("gun: {0}", Name(gun.Gun)); });
            Ok(gun, delegate { Get<TxObjComboBoxCtrl>(gun, null).Pick(gunDevice); });

            CUiOlpUtilGripperSelector gripper = null;
            gripper = new CUiOlpUtilGripperSelector(app, "Select gripper", delegate { Console.WriteLine("gripper: {0}", Name(gripper.Gripper)); });
            Ok(gripper, delegate { Get<TxObjComboBoxCtrl>(gripper, null).Pick(gripperDevice); });

            CUiOlpUtilMfgSelector mfg = null;
            mfg = new CUiOlpUtilMfgSelector(app, "Select manufacturing feature", delegate { Console.WriteLine("mfg: {0}", Name(mfg.MfgFeature)); });
            Ok(mfg, delegate { Get<TxObjComboBoxCtrl>(mfg, null).SelectedIndex = 0; });

            // the library's controls on a plain host form: a vector in the robot's tool frame, a jogger on its first joint, a location list
            CCtrlOlpUtilVectorEditor vector = new CCtrlOlpUtilVectorEditor();
            vector.Init(app, null, "Vector", study.Robot.Toolframe, delegate(TxVector v) { Console.WriteLine("vector editor: {0} in the tool frame is at {1} (absolute)", Setup.Xyz(vector.UiVector), Setup.Xyz(v)); });
            CCtrlOlpUtilJointJogger jogger = new CCtrlOlpUtilJointJogger();
            TxJoint jogged = (TxJoint)study.Robot.DrivingJoints[0];
            jogger.Joint = jogged;
            CCtrlOlpUtilLocationListSelector locations = new CCtrlOlpUtilLocationListSelector(app);
            Form host = new Form();
            host.Text = "Controls";
            host.ClientSize = new Size(320, 300);
            vector.Location = new Point(4, 4);
            jogger.Location = new Point(4, 56);
            locations.Location = new Point(4, 92);
            host.Controls.AddRange(new Control[] { vector, jogger, locations });
            Ok(host, delegate
            {
                Get<TrackBar>(jogger, null).Value = 750;
                Console.WriteLine("jogger: {0} at {1:0.###} (limits {2:0.###} to {3:0.###})", jogged.Name, jogged.CurrentValue, jogger.Min, jogger.Max);
                vector.Reset(); // at the moved tool frame
                Get<Tx3DVectorCtrl>(vector, null).Z = 100;
                locations.AddLocations(new COlpUtilLocationList(new TxObjectList(study.Locations), app));
                Console.WriteLine("location list: {0} location(s), the first {1}", locations.Count, locations.Locations[0].Name);
            });

            CUiOlpUtilConveyorOrientationMismatchSolver solver = new CUiOlpUtilConveyorOrientationMismatchSolver(app);
            Console.WriteLine("{0}: {1}", solver.Text, Get<TextBox>(solver, "m_tbxQuestion").Text);
            Console.WriteLine("answer: {0}", Ok(solver, delegate { }, "m_btnUpdateCell"));
            return 0;
        }

        /// <summary>Shows the dialog; once it is shown, makes the user's choices, pictures it and presses OK (or the button named).</summary>
        public static DialogResult Ok(Form form, Action choose, string button = "m_btnOk")
        {
            form.Shown += delegate { Press(form, choose, button); };
            DialogResult result = form.ShowDialog();
            form.Dispose();
            return result;
        }

        /// <summary>Makes the user's choices on the shown form, pictures it, presses the button named (else OkBtn) if any and closes it.</summary>
        public static void Press(Form form, Action choose, string button)
        {
            choose();
            form.Refresh();
            Host.Picture(form);
            Button ok = Get<Button>(form, button) ?? Get<Button>(form, "OkBtn");
            if (ok != null && !ok.Enabled)
                Console.WriteLine("{0}: OK is disabled", form.Text);
            if (ok != null)
                ok.PerformClick();
            if (form.Visible)
                form.Close();
        }

        /// <summary>The control of the form by name (the first of its type when name is null).</summary>
        public static T Get<T>(Control parent, string name) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                if (control is T && (name == null || control.Name == name))
                    return (T)control;
                T found = Get<T>(control, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static string Name(object obj)
        {
            return obj is ITxObject ? ((ITxObject)obj).Name : "(none)";
        }

        private static IEnumerable<string> Pairs(Dictionary<string, double> pairs)
        {
            foreach (KeyValuePair<string, double> pair in pairs)
                yield return pair.Key + "=" + pair.Value;
        }
    }
}
