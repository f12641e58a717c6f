using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GarreBex.BusinessLayer.License;
using GarreBex.BusinessLayer.Properties;
using GarreBex.Main.Communication;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarreBex.Communication.Tests
{
    /// <summary>
    /// One instrument job's bench: a database made from the installer's scripts in a temporary SQL Server stand-in
    /// instance, a socat pseudo-terminal pair whose one end is the program's port setting, the stand-in instrument on
    /// the other end playing a data file, no licences, and message boxes answered Yes (their texts are kept).
    /// Mono's SerialPort opens a pty only with stubs/ptyshim preloaded into the test host (LD_PRELOAD).
    /// </summary>
    public sealed class Bench : IDisposable
    {
        /// <summary>
        /// Each bench gets its own folder, holding the instance folder and the pty links A and B.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "garrebex-comm-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Messages = new List<string>();
        private readonly StringBuilder log = new StringBuilder();
        private Process socat;
        private Process instrument;
        private readonly Thread answering;
        /// <summary>
        /// Marked volatile so the answering thread sees Dispose's stop request.
        /// </summary>
        private volatile bool stopping;
        /// <summary>
        /// The thread's culture before the bench; Dispose puts it back.
        /// </summary>
        private readonly System.Globalization.CultureInfo culture;

        public Bench(string dataFile)
        {
            // The shim is loaded only if it appears among the mapped files in /proc/self/maps;
            // without it the port cannot open, so this fails at once with instructions.
            if (!File.ReadAllText("/proc/self/maps").Contains("ptyshim"))
                throw new InvalidOperationException("Run the tests with LD_PRELOAD=<folder>/libptyshim.so built from stubs/ptyshim (see README).");
            Directory.CreateDirectory(Folder);
            // a user of the product's market: dates as day.month
            culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", Path.Combine(Folder, "instance"));
            CreateDatabase.Program.Make("garrebex");
            Settings.Default.ConnectionString = @"Data Source=.\GARLEVO;Initial Catalog=garrebex;Integrated Security=True";
            // The program gets end A of the pair; end B goes to the instrument.
            Settings.Default.PortName = Path.Combine(Folder, "A");
            LicenseValidator.SetLicenses(new StringCollection());

            try
            {
                socat = start("socat", string.Format("-d -d pty,raw,echo=0,link={0}/A pty,raw,echo=0,link={0}/B", Folder), null);
                // Waits at most 100 × 50 ms = 5 s for socat to create both links.
                for (int i = 0; i < 100 && !(File.Exists(Path.Combine(Folder, "A")) && File.Exists(Path.Combine(Folder, "B"))); i++)
                    Thread.Sleep(50);
                // A path that exists, such as a temporary file a test wrote, is used as given; any
                // other name is looked up in the Data folder beside the test assembly.
                string data = File.Exists(dataFile) ? dataFile : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", dataFile);
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Instrument.exe");
                instrument = start("mono", string.Format("\"{0}\" {1}/B \"{2}\"", exe, Folder, data), log);
                // Waits up to 200 × 50 ms = 10 s for "ready"; the Assert throws if it never came.
                for (int i = 0; i < 200 && !InstrumentLog.Contains("ready"); i++)
                    Thread.Sleep(50);
                Assert.Contains("ready", InstrumentLog);
            }
            catch
            {
                // If the constructor throws, the using statement has nothing to dispose, so the
                // processes, variable and folder are cleaned up here before the exception is
                // rethrown.
                Dispose();
                throw;
            }
            // Started only after setup succeeded; as a background thread it cannot keep the test
            // host alive.
            answering = new Thread(answerMessageBoxes) { IsBackground = true };
            answering.Start();
        }

        public string Port
        {
            get { return Settings.Default.PortName; }
        }

        /// <summary>What the stand-in logged: "&lt;- " each command it got, "-&gt; " each reply.</summary>
        public string InstrumentLog
        {
            get { lock (log) return log.ToString(); }
        }

        // StepState has aliases (Finished = FinishedOK...), so its ToString may give either name
        private static readonly string[] states = { "Clear", "Skipped", "InProgress", "Cancelled", "FinishedOK", "FinishedFailed", "FinishedNotLicensed" };

        /// <summary>Runs the sequence; returns its steps as "method=state" (storing steps without method: "store").</summary>
        public static string Run(StepSequence sequence)
        {
            sequence.Execute();
            // A step without DoWork is reported as "store". The state's numeric value indexes
            // states, so each value gives one fixed name; for example, 4 gives "FinishedOK".
            return string.Join(" ", sequence.Steps.Cast<Step>().Select(s => (s.DoWork == null ? "store" : s.DoWork.Method.Name) + "=" + states[(int)s.StepState]));
        }

        /// <summary>Rows of a query on the bench's database, each row's fields joined by '|'.</summary>
        public static List<string> Query(string sql)
        {
            List<string> rows = new List<string>();
            using (SqlConnection connection = new SqlConnection(Settings.Default.ConnectionString))
            {
                connection.Open();
                using (SqlDataReader reader = new SqlCommand(sql, connection).ExecuteReader())
                {
                    // Values are formatted with the invariant culture, so rows do not follow the
                    // en-GB culture the bench sets.
                    while (reader.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture))));
                }
            }
            return rows;
        }

        private static Process start(string file, string arguments, StringBuilder output)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            };
            Process process = new Process { StartInfo = info };
            // Data events arrive on other threads, so lines are appended under a lock on the
            // builder, the same lock InstrumentLog takes; a null output keeps nothing.
            DataReceivedEventHandler keep = (s, e) => { if (output != null && e.Data != null) lock (output) output.AppendLine(e.Data); };
            process.OutputDataReceived += keep;
            process.ErrorDataReceived += keep;
            process.Start();
            // Both streams are read even when not kept, so the child never blocks on a full pipe.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        /// <summary>Closes each message box a step shows with Yes, keeping "caption: text".</summary>
        private void answerMessageBoxes()
        {
            while (!stopping)
            {
                Thread.Sleep(100);
                Form[] forms;
                try
                {
                    // Copied to an array because another thread may open or close forms meanwhile;
                    // enumeration then throws, and this pass is skipped.
                    forms = Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException)
                {
                    continue;
                }
                foreach (Form form in forms.Where(f => f.IsHandleCreated && f.Modal))
                {
                    try
                    {
                        // Invoke runs the delegate on the thread that owns the form.
                        form.Invoke((MethodInvoker)delegate
                        {
                            // The text comes from a private field found by name; if the field is
                            // missing, an empty text is kept.
                            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                            lock (Messages)
                                Messages.Add(form.Text + ": " + (text == null ? string.Empty : text.GetValue(form)));
                            // Setting DialogResult on a modal form closes it with that result.
                            form.DialogResult = DialogResult.Yes;
                        });
                    }
                    catch (Exception)
                    {
                        // the box closed meanwhile
                    }
                }
            }
        }

        public void Dispose()
        {
            stopping = true;
            Thread.CurrentThread.CurrentCulture = culture;
            // A process is null when setup failed before starting it; one that has already exited
            // is skipped or ignored.
            foreach (Process process in new[] { instrument, socat })
            {
                try
                {
                    if (process != null && !process.HasExited)
                        process.Kill();
                }
                catch (InvalidOperationException)
                {
                }
            }
            // Cleared so a later test does not reach this bench's deleted instance folder.
            Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", null);
            try
            {
                // Deleting the folder removes the pty links and the database too; an IOException,
                // such as from a file still held open, is ignored.
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
