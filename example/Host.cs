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
        private static Timer s_timer;
        private static readonly HashSet<Form> s_seen = new HashSet<Form>();

        /// <summary>Folder that receives a PNG picture of each form shown (none when null).</summary>
        public static string PictureFolder;

        /// <summary>The forms shown so far, by title.</summary>
        public static readonly List<string> FormsShown = new List<string>();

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
                if (!form.Visible || !s_seen.Add(form))
                    continue;
                FormsShown.Add(form.Text);
                Console.WriteLine("form shown: {0} ({1})", form.Text, form.GetType().Name);
                if (PictureFolder != null)
                {
                    Directory.CreateDirectory(PictureFolder);
                    using (Bitmap bitmap = new Bitmap(Math.Max(form.Width, 1), Math.Max(form.Height, 1)))
                    {
                        form.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                        bitmap.Save(Path.Combine(PictureFolder, form.GetType().Name + ".png"));
                    }
                }
                form.DialogResult = DialogResult.Cancel;
                form.Close();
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
