using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using gudusoft.gsqlparser;
using gudusoft.gsqlparser.Units;
using GuduSoft.ppforvs;
using VsHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// Starts the package in the stand-in host with its settings in a temporary folder (and its key file
    /// in the HOME that tests.runsettings sets),
    /// and runs its commands, working the dialogs they open from a timer.
    /// </summary>
    public static class Host
    {
        public static readonly string Dir = Path.Combine(Path.GetTempPath(), "ppforvs-tests-" + Guid.NewGuid().ToString("N"));
        public const string Trial = "Trial Version Message";

        /// <summary>ppforvs reads appdata once, in its static fields: these are read through reflection
        /// only after appdata is set, and no test names those fields itself.</summary>
        public static readonly string TemplateDir, IniFile;

        static Host()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("appdata", Dir);
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            TemplateDir = (string)typeof(ppforvs).GetField("thisapptemplatedir").GetValue(null);
            IniFile = (string)typeof(ppforvs).GetField("thisappinifile").GetValue(null);
        }

        public static string LicenceFile { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "sqlppforvs_lic.txt"); } }

        /// <summary>A first start: no settings saved, the options in memory as configure sets them.</summary>
        public static HostForm Start(string text, Action<TFmtOpt> configure = null)
        {
            if (Directory.Exists(Dir + "\\examplesoft")) Directory.Delete(Dir + "\\examplesoft", true);
            lzbasetype.gFmtOpt = new TFmtOpt();
            configure?.Invoke(lzbasetype.gFmtOpt);
            return Restart(text);
        }

        /// <summary>A new start on the settings saved before.</summary>
        public static HostForm Restart(string text)
        {
            var host = new HostForm(text);
            host.Show();
            return host;
        }

        /// <summary>
        /// Runs a command. Each step is offered the newest open dialog and returns an action where it
        /// is for that dialog; steps run in order. The trial prompt is answered No where it shows.
        /// </summary>
        public static void Run(HostForm host, int id, params Func<Form, Action>[] steps)
        {
            int next = 0, waited = 0;
            bool pending = false;
            string stuck = null;
            var timer = new Timer { Interval = 30 };
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(o => o != host && o.Visible);
                if (f == null || pending) return;
                if (f.Text == Trial) { f.DialogResult = DialogResult.No; return; }
                Action act = next < steps.Length ? steps[next](f) : null;
                if (act == null && ++waited > 200)
                {
                    // a dialog that no step is for: closed, and the test fails on it
                    stuck = f.GetType().Name + ": " + f.Text + " " + MessageText(f);
                    f.DialogResult = DialogResult.Cancel;
                }
                if (act == null) return;
                next++;
                waited = 0;
                // run from the message loop, not inside this tick, so the timer goes on ticking
                // in the modal loops that the action opens
                pending = true;
                host.BeginInvoke(new Action(() => { pending = false; act(); }));
            };
            timer.Start();
            try { host.Run(new CommandID(GuidList.guidPackageCmdSetppforvs, id)); }
            finally { timer.Stop(); }
            Assert.Null(stuck);
            Assert.Equal(steps.Length, next);
        }

        public static Func<Form, Action> On<T>(Action<T> act) where T : Form
        {
            return f => f is T ? () => act((T)f) : (Action)null;
        }

        /// <summary>The text of Mono's message box form; null for any other form.</summary>
        private static string MessageText(Form f)
        {
            return (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f);
        }

        /// <summary>A message box: its text is handed on, and it is closed.</summary>
        public static Func<Form, Action> OnMessage(Action<string> read)
        {
            return f => f.GetType().Name != "MessageBoxForm" ? null : (Action)(() =>
            {
                read(MessageText(f));
                f.DialogResult = DialogResult.OK;
            });
        }

        public static void Set(Form f, string control, string text)
        {
            f.Controls.Find(control, true)[0].Text = text;
        }

        public static void Click(Form f, string button)
        {
            ((Button)f.Controls.Find(button, true)[0]).PerformClick();
        }

        /// <summary>The document's text with its line breaks as the package writes them.</summary>
        public static string Doc(HostForm host)
        {
            return host.Document.Replace("\r\n", "\n");
        }
    }
}
