/*
 * Drives the program's dialogs from xUnit tests by showing each one modally and running the test's
 * steps inside its own message loop. Run starts the steps from the Shown event, Find looks
 * controls up by name, and Message catches the text of any message box a step raises. Each test
 * works on a throwaway TestDatabase, and StoreThree seeds three appliances whose retest dates fall
 * before, inside and after a 30-day window. The export test reads the written files back through
 * read, which parses CSV, tab-separated text, XML spreadsheets or BIFF2 records.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using GarreBex.BusinessLayer;
using GarreBex.InstrumentPlugins;
using GarreBex.Main;
using GarreBex.Main.Properties;
using Xunit;

namespace GarreBex.Tests
{
    /// <summary>The general-data, export, retest and licence dialogs, as the main form opens them.</summary>
    public class DialogTests
    {
        /// <summary>Shows the dialog modally and runs the user's steps once it is on screen.</summary>
        private static void Run(Form form, Action steps)
        {
            // Shown fires once the form is on screen, so the steps run inside ShowDialog's modal
            // loop; ShowDialog returns only when the steps, or a button they click, end the
            // dialog.
            form.Shown += (s, e) => steps();
            form.ShowDialog();
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches every nested control; Single throws when no control or more than one
            // control has the name, which fails the test.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>Runs a step that shows a message box; returns the box's text and closes the box.</summary>
        private static string Message(Action step)
        {
            string text = null;
            // A Forms timer ticks on the UI thread, including inside the message box's own modal
            // loop, which is where the step stays blocked while the box is open.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                    if (box != null)
                    {
                        // Stopping first keeps a later tick from reading a box that is already
                        // closing.
                        timer.Stop();
                        // Reads the text from the box form's private msgbox_text field, because
                        // the box is closed before the step returns.
                        text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                        box.Close();
                    }
                };
                timer.Start();
                step();
            }
            // Stays null when no box was found while the step ran; the tests assert null to
            // require that no message appeared.
            return text;
        }

        private static object Settings(string name)
        {
            // Reaches the GarreBex.Properties.Settings singleton through reflection on the
            // assembly holding ManageLicenses, then reads one property by name; an unset value
            // comes back as null.
            object settings = typeof(ManageLicenses).Assembly.GetType("GarreBex.Properties.Settings").GetProperty("Default").GetValue(null);
            return settings.GetType().GetProperty(name).GetValue(settings);
        }

        /// <summary>
        /// Example with today as day D: R-5 was tested at D minus one year plus 5 days, so its
        /// retest falls on D+5; R-40 falls on D+40 and R-m10 on D−10.
        /// </summary>
        private static void StoreThree(DateTime today)
        {
            // retest = test date + 1 year: in 5 days, in 40 days (after the window), 10 days ago
            TestDatabase.Store(TestDatabase.Appliance("R-5", "Kitchen", today.AddYears(-1).AddDays(5), "0.05Ohm", Status.Pass),
                               TestDatabase.Appliance("R-40", "Kitchen", today.AddYears(-1).AddDays(40), "0.05Ohm", Status.Pass),
                               TestDatabase.Appliance("R-m10", "Office", today.AddYears(-1).AddDays(-10), "0.50Ohm", Status.Fail));
        }

        /// <summary>File > Export: each format the dialog offers writes the selected appliances' rows.</summary>
        [Fact]
        public void ExportWritesTheAppliancesInEveryFormat()
        {
            using (TestDatabase db = new TestDatabase())
            {
                StoreThree(DateTime.Today);
                // Reads the rows back from the stored database, so the export sees what was
                // actually saved.
                ApplianceRowCollection appliances = new ApplianceRowCollection(TestDatabase.Filled().Appliances.Cast<BrowserDataSet.AppliancesRow>());
                Directory.CreateDirectory(db.Folder);
                foreach (string radio in new[] { "excelXPRadio", "excelXPRadioOld", "excelXPRadioResults", "excelRadio", "csvRadio", "textRadio" })
                {
                    // Every format is written under an .xls name; read chooses the parser from the
                    // radio name, not from the extension.
                    string file = Path.Combine(db.Folder, radio + ".xls");
                    using (Export export = new Export(new ExportDataTableCreator(appliances)))
                    {
                        Run(export, () =>
                        {
                            // The file chooser is bypassed by setting the name on the private
                            // saveFileDialog field and invoking exportDataTable directly.
                            Find<RadioButton>(export, radio).Checked = true;
                            ((SaveFileDialog)typeof(Export).GetField("saveFileDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(export)).FileName = file;
                            MethodInfo exportDataTable = typeof(Export).GetMethod("exportDataTable", BindingFlags.NonPublic | BindingFlags.Instance);
                            Assert.Equal(Res.ExportSuccessfull, Message(() => exportDataTable.Invoke(export, null)));
                            export.Close();
                        });
                    }
                    string[][] rows = read(radio, file);
                    // The excelXPRadioResults and excelXPRadioOld formats are the ones whose rows
                    // are per result detail.
                    bool results = radio.Contains("Results") || radio.Contains("Old");
                    // one row per appliance, or one per result detail (one function of one result each)
                    Assert.Equal(4, rows.Length);
                    // Results formats write the header caption without its spaces.
                    Assert.Equal(results ? Res.Project.Replace(" ", "") : Res.Project, rows[0][0]);
                    // Takes the first cell starting with "R-" as each data row's tag, so column
                    // order does not matter.
                    Assert.Equal(new[] { "R-40", "R-5", "R-m10" }, rows.Skip(1).Select(r => r.First(v => v.StartsWith("R-"))).OrderBy(t => t));
                    // One row must carry both the cell "Kettle R-m10" and the status text for code
                    // 2.
                    Assert.Contains(rows, r => r.Contains("Kettle R-m10") && r.Contains(Common.GetStatusText(2)));
                }
            }
        }

        /// <summary>The cells of each row of an exported file, as a spreadsheet reads them.</summary>
        private static string[][] read(string radio, string file)
        {
            if (radio == "csvRadio")
            {
                // Splits on every comma, then strips the surrounding quotes from each value.
                return File.ReadAllLines(file).Select(l => l.Split(',').Select(v => v.Trim('"')).ToArray()).ToArray();
            }
            if (radio == "textRadio")
            {
                return File.ReadAllLines(file).Select(l => l.Split('\t')).ToArray();
            }
            // This branch covers excelXPRadio and excelXPRadioOld; excelXPRadioResults and
            // excelRadio fall through to the BIFF2 reader.
            if (radio.StartsWith("excelXP") && radio != "excelXPRadioResults")
            {
                XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
                return XDocument.Load(file).Descendants(ss + "Row").Select(r => r.Elements(ss + "Cell").Select(c => c.Value).ToArray()).ToArray();
            }
            // BIFF2: records of id, length, data; LABEL (4) and NUMBER (3) cells
            byte[] bytes = File.ReadAllBytes(file);
            // The file must open with the BOF record: id 9 and length 4, both little-endian.
            Assert.Equal(new byte[] { 9, 0, 4, 0 }, bytes.Take(4));
            var cells = new System.Collections.Generic.List<Tuple<int, int, string>>();
            // Each record is a 4-byte header plus its stated length, so after the BOF at 0 the
            // next record starts at 8.
            for (int i = 0; i < bytes.Length; i += 4 + BitConverter.ToUInt16(bytes, i + 2))
            {
                int id = BitConverter.ToUInt16(bytes, i);
                // Row is read at i+4 and column at i+6; after three attribute bytes a NUMBER's
                // double starts at i+11, while a LABEL has its length byte at i+11 and its
                // Windows-1252 text from i+12.
                if (id == 3 || id == 4)
                    cells.Add(Tuple.Create((int)BitConverter.ToUInt16(bytes, i + 4), (int)BitConverter.ToUInt16(bytes, i + 6), id == 4
                        ? Encoding.GetEncoding(1252).GetString(bytes, i + 12, bytes[i + 11]) : BitConverter.ToDouble(bytes, i + 11).ToString()));
            }
            // The last four bytes must be the EOF record: id 10, length 0.
            Assert.Equal(new byte[] { 10, 0, 0, 0 }, bytes.Skip(bytes.Length - 4));
            // Groups the cells by row index and orders them by column, so a row with no cells
            // simply has no entry.
            return cells.GroupBy(c => c.Item1).OrderBy(g => g.Key).Select(g => g.OrderBy(c => c.Item2).Select(c => c.Item3).ToArray()).ToArray();
        }

        /// <summary>File > Import, hidden: the appliances of another database of the instance are imported and shown.</summary>
        [Fact]
        public void ImportFormImportsTheAppliancesOfAnotherDatabase()
        {
            using (new TestDatabase())
            {
                // Keeps the test database's connection string so it can point at the second
                // database only long enough to seed it; swapping "garrebex" for "other" selects
                // the database made just above.
                string own = GarreBex.BusinessLayer.Properties.Settings.Default.ConnectionString;
                CreateDatabase.Program.Make("other");
                GarreBex.BusinessLayer.Properties.Settings.Default.ConnectionString = own.Replace("garrebex", "other");
                StoreThree(DateTime.Today);
                GarreBex.BusinessLayer.Properties.Settings.Default.ConnectionString = own;

                BrowserDataSet data = TestDatabase.Filled();
                // After seeding, the test's own database must still have no appliances.
                Assert.Equal(0, data.Appliances.Count);
                using (ImportForm import = new ImportForm(data))
                {
                    Run(import, () =>
                    {
                        Find<TextBox>(import, "databaseTextBox").Text = "other";
                        Assert.Equal(Res.ImportSuccessful, Message(() => Find<Button>(import, "importButton").PerformClick()));
                    });
                    // The import button ends the dialog with OK; the steps do not close it
                    // themselves.
                    Assert.Equal(DialogResult.OK, import.DialogResult);
                }
                // Both the in-memory dataset handed to the form and a fresh read from the database
                // must now hold the three tags.
                Assert.Equal(new[] { "R-40", "R-5", "R-m10" }, data.Appliances.Select(a => a.ApplianceTag).OrderBy(t => t));
                Assert.Equal(new[] { "R-40", "R-5", "R-m10" }, TestDatabase.Filled().Appliances.Select(a => a.ApplianceTag).OrderBy(t => t));
                // Single also requires that exactly one PAT row exists.
                Assert.Equal("Fake PAT", data.PATS.Single().Name);
            }
        }

        /// <summary>General data > Users, Business objects: new entries are saved and read back.</summary>
        [Fact]
        public void UsersAndBusinessSubjectsAreAddedAndSaved()
        {
            using (new TestDatabase())
            {
                BrowserDataSet data = TestDatabase.Filled();
                using (ListManagerForm users = new ListManagerForm(Res.EditUsers) { DataSource = new BindingSource(ListsDataSet.GetUsers(), null), BrowserDataTable = data.Users })
                {
                    Run(users, () =>
                    {
                        // The binding source wraps the users table, so new rows go straight into
                        // the list that OK saves.
                        DataTable list = (DataTable)users.DataSource.DataSource;
                        DataRow user = list.NewRow();
                        user["UserName"] = "Smith";
                        user["FirstName"] = "Jo";
                        list.Rows.Add(user);
                        // OK must save without any message box.
                        Assert.Null(Message(() => Find<Button>(users, "okButton").PerformClick()));
                    });
                }
                Assert.Contains(ListsDataSet.GetUsers(), u => u.UserName == "Smith" && u.FirstName == "Jo");
                // The browser's Users table gets the new user with a positive id, found by user
                // name.
                Assert.True(data.Users.Find("Smith").UserId > 0);

                using (ListSubjectForm subjects = new ListSubjectForm("Business Subjects")
                {
                    DataSource = new BindingSource(ListsDataSet.GetBusinessSubjects(), null),
                    BrowserDataTable = data.Customers,
                    BrowserDataTableValidators = data.Validators
                })
                {
                    // The browser dataset is written on close, so the fresh read below sees the
                    // new customers and validators.
                    subjects.FormClosing += (s, e) => data.Update();
                    Run(subjects, () =>
                    {
                        foreach (var subject in new[] { Tuple.Create("ACME Ltd", BusinessSubjectsNameType.Contractor), Tuple.Create("Inspecta", BusinessSubjectsNameType.Validator) })
                        {
                            DataTable list = (DataTable)subjects.DataSource.DataSource;
                            DataRow row = list.NewRow();
                            row["Name"] = subject.Item1;
                            row["NameType"] = (int)subject.Item2;
                            list.Rows.Add(row);
                        }
                        Assert.Null(Message(() => Find<Button>(subjects, "okButton").PerformClick()));
                    });
                }
                BrowserDataSet read = TestDatabase.Filled();
                Assert.Contains(read.Customers, c => c.Name == "ACME Ltd" && c.NameType == (int)BusinessSubjectsNameType.Contractor);
                Assert.Contains(read.Validators, v => v.Name == "Inspecta");
                // A subject of the Validator type lands only in Validators, not in Customers.
                Assert.DoesNotContain(read.Customers, c => c.Name == "Inspecta");
            }
        }

        /// <summary>File > Upcoming retests, and at start: the appliances due from the given day to 30 days ahead.</summary>
        [Fact]
        public void UpcomingRetestsListsTheAppliancesDueInTheWindow()
        {
            using (new TestDatabase())
            {
                StoreThree(DateTime.Today);
                BrowserDataSet data = TestDatabase.Filled();
                using (UpcomingRetests today = new UpcomingRetests(data.Appliances, DateTime.Today))
                {
                    Run(today, () =>
                    {
                        DataGridView grid = Find<DataGridView>(today, "grid");
                        // Window D to D+30: R-5 (D+5) is in, R-40 (D+40) is after it and R-m10
                        // (D−10) is before it.
                        Assert.Equal(new[] { "R-5" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ApplianceTag"].Value));
                        today.Close();
                    });
                }
                using (UpcomingRetests sinceLastStart = new UpcomingRetests(data.Appliances, DateTime.Today.AddDays(-20)))
                {
                    // Window D−20 to D+10 holds R-m10 (D−10) and R-5 (D+5), listed in due-date
                    // order; the Retests table is read without showing the form.
                    Assert.Equal(new[] { "R-m10", "R-5" }, sinceLastStart.Retests.Rows.Cast<DataRow>().Select(r => r["ApplianceTag"]));
                }
            }
        }

        /// <summary>The Please-wait box goes when its time is up, also while a modal window is open.</summary>
        [Fact]
        public void PleaseWaitGoesWhileAModalWindowIsOpen()
        {
            UIHelper.PleaseWaitShow();
            UIHelper.PleaseWaitHide();
            bool shown = true;
            using (Form dialog = new Form())
                Run(dialog, () =>
                {
                    // Pumps messages for about one second so the Please-wait box's timer can run
                    // while this modal dialog owns the loop.
                    for (DateTime end = DateTime.Now.AddSeconds(1); DateTime.Now < end; System.Threading.Thread.Sleep(20))
                        Application.DoEvents();
                    // Identifies the Please-wait box as a visible form with a single control whose
                    // text is Res.PleaseWait.
                    shown = Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.Controls.Count == 1 && f.Controls[0].Text == Res.PleaseWait);
                    dialog.Close();
                });
            Assert.False(shown);
        }

        /// <summary>Help > Licence: a key is refused with the program's message and nothing is stored.</summary>
        [Fact]
        public void LicenceKeyIsRefusedAndNothingStored()
        {
            // Snapshots the stored keys, treating an unset setting as empty, so the end of the
            // test can compare against it.
            string[] before = ((StringCollection)Settings("LicenseKeys") ?? new StringCollection()).Cast<string>().ToArray();
            using (ManageLicenses licences = new ManageLicenses())
            {
                Run(licences, () =>
                {
                    Find<MaskedTextBox>(licences, "serialTextBox").Text = "12345678";
                    Find<MaskedTextBox>(licences, "licenseTextBox").Text = "ABCD-EFGH-IJKL-MNOP";
                    Button add = Find<Button>(licences, "addButton");
                    // Add is enabled once both the serial and the key boxes are filled.
                    Assert.True(add.Enabled);
                    Assert.Equal(Res.LicenseInvalid, Message(() => add.PerformClick()));
                    // A refused key adds no entry to the list.
                    Assert.Equal(before.Length, Find<ListView>(licences, "listView1").Items.Count);
                    Find<Button>(licences, "okButton").PerformClick();
                });
            }
            Assert.Equal(before, ((StringCollection)Settings("LicenseKeys") ?? new StringCollection()).Cast<string>().ToArray());
        }
    }
}
