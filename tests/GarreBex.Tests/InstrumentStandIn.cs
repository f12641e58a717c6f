using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GarreBex.BusinessLayer.License;
using GarreBex.Communication;
using GarreBex.Main.Communication;
using Xunit;

namespace GarreBex.Tests
{
    /// <summary>
    /// The stand-in instrument (stubs/Instrument) playing a data file on the device end of a socat pty pair whose
    /// other end is the program's port setting, on a test database; no licences. Message boxes are answered Yes.
    /// Mono's SerialPort opens a pty only with stubs/ptyshim preloaded into the test host (LD_PRELOAD).
    /// </summary>
    public sealed class InstrumentStandIn : IDisposable
    {
        public readonly TestDatabase Database = new TestDatabase();
        private readonly string folder;
        private readonly StringBuilder log = new StringBuilder();
        private readonly Process socat, instrument;
        private readonly Thread answering;
        private volatile bool stopping;
        private readonly System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        public InstrumentStandIn(string dataFile)
        {
            Assert.True(File.ReadAllText("/proc/self/maps").Contains("libptyshim"), "Run the tests with LD_PRELOAD=<folder>/libptyshim.so built from stubs/ptyshim (see README).");
            // a user of the product's market: dates as day.month
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            folder = Path.Combine(Database.Folder, "pty");
            Directory.CreateDirectory(folder);
            GarreBex.BusinessLayer.Properties.Settings.Default.PortName = Path.Combine(folder, "A");
            LicenseValidator.SetLicenses(new StringCollection());
            answering = new Thread(answerMessageBoxes) { IsBackground = true };
            answering.Start();
            socat = start("socat", string.Format("pty,raw,echo=0,link={0}/A pty,raw,echo=0,link={0}/B", folder));
            for (int i = 0; i < 100 && !File.Exists(Path.Combine(folder, "B")); i++)
                Thread.Sleep(50);
            // without a data file nothing answers on the port
            if (dataFile == null)
                return;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Instrument.exe");
            instrument = start("mono", string.Format("\"{0}\" {1}/B \"{2}\"", exe, folder, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", dataFile)));
            for (int i = 0; i < 200 && !Log.Contains("ready"); i++)
                Thread.Sleep(50);
        }

        /// <summary>What the stand-in logged: "&lt;- " each command it got, "-&gt; " each reply.</summary>
        public string Log
        {
            get { lock (log) return log.ToString(); }
        }

        private Process start(string file, string arguments)
        {
            Process process = new Process { StartInfo = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true } };
            DataReceivedEventHandler keep = (s, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
            process.OutputDataReceived += keep;
            process.ErrorDataReceived += keep;
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        /// <summary>Closes each message box with Yes, whichever thread shows it.</summary>
        private void answerMessageBoxes()
        {
            while (!stopping)
            {
                Thread.Sleep(100);
                Form[] forms;
                try { forms = Application.OpenForms.Cast<Form>().ToArray(); }
                catch (InvalidOperationException) { continue; }
                foreach (Form form in forms.Where(f => f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated))
                {
                    try { form.BeginInvoke((MethodInvoker)delegate { form.DialogResult = DialogResult.Yes; }); }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Runs the action on the first modal window of type T the code shows after this call (from the window's own
        /// message loop); the action closes it.
        /// </summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
                if (form == null)
                    return;
                timer.Stop();
                timer.Dispose();
                try
                {
                    action(form);
                }
                finally
                {
                    if (form.Visible)
                        form.Close();
                }
            };
            timer.Start();
        }

        /// <summary>Pumps the window's messages until the condition holds (at most a minute).</summary>
        public static void Until(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddMinutes(1);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition(), "timed out");
        }

        /// <summary>A field of the window (or of a window it derives from).</summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        // StepState has aliases (Finished = FinishedOK...), so its ToString may give either name
        private static readonly string[] states = { "Clear", "Skipped", "InProgress", "Cancelled", "FinishedOK", "FinishedFailed", "FinishedNotLicensed" };

        /// <summary>
        /// Chooses the instrument (null: as the window offers it), starts the sequence, waits for its end and closes
        /// the communication window; gives its steps as "method=state" (storing steps without method: "store").
        /// </summary>
        public static string Run(CommunicationDialog dialog, string instrument)
        {
            ComboBox instruments = Field<ComboBox>(dialog, "instrumentComboBox");
            if (instrument != null)
                instruments.SelectedIndex = instruments.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(instrument);
            Field<Button>(dialog, "startButton").PerformClick();
            Until(() => !Field<bool>(dialog, "running"));
            // The step controls' last updates are posted from the worker thread: let them arrive first.
            for (DateTime end = DateTime.Now.AddMilliseconds(300); DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            IStepSequence sequence = Field<IStepSequence>(dialog, "sequence");
            string steps = string.Join(" ", sequence.Steps.Cast<Step>().Select(s => (s.DoWork == null ? "store" : s.DoWork.Method.Name) + "=" + states[(int)s.StepState]));
            Field<Button>(dialog, "cancelButton").PerformClick();
            return steps;
        }

        public void Dispose()
        {
            stopping = true;
            Thread.CurrentThread.CurrentCulture = culture;
            foreach (Process process in new[] { instrument, socat })
            {
                try { if (process != null && !process.HasExited) process.Kill(); }
                catch (InvalidOperationException) { }
            }
            Database.Dispose();
        }
    }
}
