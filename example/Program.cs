/*
 * Opens a window that hosts the settings control on the sample files under the startup folder, in
 * the language given as the first argument. The window title gains a trailing " *" when the
 * control reports a change and loses it after Save writes the values back.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CalraVia.Core.Resources;
using CalraVia.GUI.Template.v2;
using calravia.common.GeneralParameters;
using calravia.common.GeneralParameters.Gui;

namespace GeneralParametersExample
{
    /// <summary>
    /// A host of the settings control: it opens the control on the sample files, in the language
    /// given as the first argument (en by default), with a Save button.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its common dialogs, such as the
        /// ColorDialog a plugin may open.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The language code picks the labels file, labels.<lang>.txt, and is passed on to the
            // control.
            string lang = args.Length > 0 ? args[0] : "en";
            string sample = Path.Combine(Application.StartupPath, "Sample");
            TxtResourceManager rm = new TxtResourceManager(
                Path.Combine(Application.StartupPath, "GeneralParameters.en.txt"),
                Path.Combine(sample, "labels." + lang + ".txt"));
            BTThemeParser theme = new BTThemeParser(Path.Combine(sample, "theme.txt"));

            Application.EnableVisualStyles();
            // The factory's result is cast so that Save and the Modified event can be reached
            // below.
            BTGeneralParameters control = (BTGeneralParameters)GeneralParametersFactory.InitComponent(theme, rm,
                Path.Combine(sample, "GeneralParameters.xml"),
                Path.Combine(sample, "GeneralParameters.config.xml"),
                lang, false, 0);

            Form form = new Form { Text = rm.GetString("example.title"), Width = 640, Height = 720 };
            Button save = new Button { Text = rm.GetString("example.save"), Dock = DockStyle.Bottom };
            save.Click += delegate
            {
                // Writes to the configuration file passed to the factory above; the " *" is
                // removed only after this returns.
                control.Save();
                form.Text = rm.GetString("example.title");
            };
            control.Modified += delegate { form.Text = rm.GetString("example.title") + " *"; };
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            // Windows Forms docks the last added control first, so the Bottom button takes its
            // strip and the Fill control gets the rest; in the other order the control would fill
            // the whole form and the button would sit over its bottom edge.
            form.Controls.Add(save);
            Application.Run(form);
        }
    }
}
