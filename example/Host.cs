using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace OlpUtilExample
{
    /// <summary>
    /// The host's part that plays the user of an unattended run: every form the library opens is pictured into the
    /// output folder once it is shown, then closed (Cancel), so that modal dialogs return.
    /// </summary>
    public static class Host
    {
        [ThreadStatic] // a timer ticks on the thread that started it: one for each thread that shows forms (tests)
        private static Timer s_timer;
        private static readonly HashSet<Form> s_seen = new HashSet<Form>();

        /// <summary>Folder that receives a PNG picture of each form shown, numbered in the order shown (none when null).</summary>
        public static string PictureFolder;

        /// <summary>The forms shown so far, by title.</summary>
        public static readonly List<string> FormsShown = new List<string>();

        /// <summary>The texts of the message boxes shown so far.</summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>Closes each form the library shows, after picturing it; call once before the job starts.</summary>
        public static void CloseFormsWhenShown()
        {
            if (s_timer != null)
                return;
            s_timer = new Timer();
            s_timer.Interval = 300;
            s_timer.Tick += delegate { CloseShownForms(); };
            s_timer.Start();
        }

        private static void CloseShownForms()
        {
            List<Form> forms = new List<Form>();
            foreach (Form form in Application.OpenForms)
                forms.Add(form);
            foreach (Form form in forms)
            {
                if (!form.Visible || !Picture(form))
                    continue;
                form.DialogResult = DialogResult.Cancel;
                form.Close();
            }
        }

        /// <summary>Pictures a shown form into the output folder and lists it, once; false if it was already.</summary>
        public static bool Picture(Form form)
        {
            if (!s_seen.Add(form))
                return false;
            FormsShown.Add(form.Text);
            Console.WriteLine("form shown: {0} ({1})", form.Text, form.GetType().Name);
            System.Reflection.FieldInfo message = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (message != null) // a message box (mono): its text
            {
                Messages.Add((string)message.GetValue(form));
                Console.WriteLine("  message: {0}", message.GetValue(form));
            }
            if (PictureFolder != null)
            {
                Directory.CreateDirectory(PictureFolder);
                using (Bitmap bitmap = new Bitmap(Math.Max(form.Width, 1), Math.Max(form.Height, 1)))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                        Draw(form, graphics, Point.Empty);
                    bitmap.Save(Path.Combine(PictureFolder, FormsShown.Count.ToString("00") + "-" + form.GetType().Name + ".png"));
                }
            }
            return true;
        }

        // DrawToBitmap (mono) paints the control alone: its children are painted over it, bottom one first
        private static void Draw(Control control, Graphics graphics, Point at)
        {
            using (Bitmap bitmap = new Bitmap(Math.Max(control.Width, 1), Math.Max(control.Height, 1)))
            {
                try
                {
                    control.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                    graphics.DrawImage(bitmap, at);
                }
                catch (Exception)
                {
                    // a control that can't paint itself off screen stays blank in the picture
                }
            }
            for (int i = control.Controls.Count - 1; i >= 0; i--)
            {
                Control child = control.Controls[i];
                if (child.Visible)
                    Draw(child, graphics, new Point(at.X + child.Left, at.Y + child.Top));
            }
        }

        /// <summary>Lets the host picture and close the forms still open, until none is.</summary>
        public static void WaitForFormsClosed()
        {
            while (Application.OpenForms.Count > 0)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Plays the user on the first form of type T shown while the returned filter is in place (dispose it after):
        /// the action runs once on it, before any message (the host's closing timer too) is handled.
        /// </summary>
        public static IDisposable WhenShown<T>(Action<T> act) where T : Form
        {
            return new UserOnForm<T>(act);
        }

        private sealed class UserOnForm<T> : IMessageFilter, IDisposable where T : Form
        {
            private readonly Action<T> m_act;

            public UserOnForm(Action<T> act)
            {
                m_act = act;
                Application.AddMessageFilter(this);
            }

            public bool PreFilterMessage(ref Message m)
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form is T && form.Visible)
                    {
                        Dispose();
                        m_act((T)form);
                        break;
                    }
                }
                return false;
            }

            public void Dispose()
            {
                Application.RemoveMessageFilter(this);
            }
        }

        /// <summary>Shows a form that the library hands back (modeless in the host) until it is closed.</summary>
        public static void Show(Form form)
        {
            if (form == null)
                return;
            CloseFormsWhenShown();
            form.ShowDialog();
        }
    }
}
