/*
 * Fills a test database with one project, its premises, three appliances and their measurements,
 * then makes reports of them and reads back the text file that each report writes into the folder
 * named by REPORT_OUTPUT_DIR. xUnit builds a fresh instance for each test, so the constructor
 * refills a new database and points the variable at that instance's folder, and Dispose clears the
 * variable again. Making a report shows the ReportVariables dialog modally; withVariablesConfirmed
 * runs a WinForms timer during that call which fills the dialog's fields and presses OK.
 * singleOutput requires exactly one file and then deletes the folder, so the next report in the
 * same test starts with an empty one.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.Reports;
using Xunit;

namespace GarreBex.Tests
{
    /// <summary>
    /// Reports of a stand-in database (two rooms, three appliances of a CA6155 PAT with results) made through the
    /// report classes; the Stimulsoft stand-in writes each report as text into a temporary REPORT_OUTPUT_DIR. The
    /// report-variables dialog is answered by a timer while it is shown modally.
    /// </summary>
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own database and folder, under which the report output is
        /// kept.
        /// </summary>
        private readonly TestDatabase database = new TestDatabase();
        private readonly string output;
        private readonly ApplianceRowCollection appliances;

        public ReportTests()
        {
            output = Path.Combine(database.Folder, "reports");
            // The variable is process-wide, so it is set before any report is made and cleared in
            // Dispose.
            Environment.SetEnvironmentVariable("REPORT_OUTPUT_DIR", output);
            appliances = storeAppliances();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("REPORT_OUTPUT_DIR", null);
            database.Dispose();
        }

        /// <summary>Project "Site 7", building "Hall" with rooms "Lab" (A-1, A-2 failed) and "Store" (A-3).</summary>
        private static ApplianceRowCollection storeAppliances()
        {
            // Rows are added in dependency order (customer, user, PAT, project, premises,
            // appliances), since each later row takes an id from a row added before it.
            var ds = new BrowserDataSet();
            ds.Fill(false);
            var client = ds.Customers.NewCustomersRow();
            client.NameType = (int)BusinessSubjectsNameType.Client;
            client.Name = "Acme Ltd";
            ds.Customers.AddCustomersRow(client);
            var user = ds.Users.NewUsersRow();
            user.UserName = "tester1";
            ds.Users.AddUsersRow(user);
            var pat = ds.PATS.NewPATSRow();
            pat.Name = "CA6155";
            pat.Type = "PAT";
            pat.SerialNumber = "SN-4711";
            ds.PATS.AddPATSRow(pat);
            var project = ds.Projects.NewProjectsRow();
            project.Name = "Site 7";
            ds.Projects.AddProjectsRow(project);
            // Hall has no parent; Lab and Store are rooms under Hall.
            var hall = premises(ds, "Hall", project, null);
            var lab = premises(ds, "Lab", project, hall);
            var store = premises(ds, "Store", project, hall);
            var rows = new[]
            {
                appliance(ds, "A-1", "Kettle", lab, 1, pat, user), appliance(ds, "A-2", "Drill", lab, 2, pat, user),
                appliance(ds, "A-3", "Heater", store, 1, pat, user)
            };
            // Update writes the new rows to the database; false fails the test at once.
            Assert.True(ds.Update());

            // One auto test, and for each appliance two functions, each with one limit "R" and one
            // result row.
            var measurements = new MeasurementsDataSet();
            var autoTest = measurements.AutoTests.NewAutoTestsRow();
            autoTest.TestCode = "T1";
            autoTest.InstrumentName = "CA6155";
            autoTest.Name = "T1";
            measurements.AutoTests.AddAutoTestsRow(autoTest);
            // Values come from the appliance id: for id 5, Insulation gets "25MOhm" and EarthBond
            // "0.15Ohm". Functions and results copy the appliance status, so A-2 (status 2) holds
            // the failed ones.
            foreach (var row in rows)
                foreach (var f in new[] { new { Name = "Insulation", Value = "2" + row.ApplianceId + "MOhm" }, new { Name = "EarthBond", Value = "0.1" + row.ApplianceId + "Ohm" } })
                {
                    var function = measurements.Functions.NewFunctionsRow();
                    function.Name = f.Name;
                    function.ApplianceId = row.ApplianceId;
                    function.Status = row.Status;
                    function.AutoTestId = autoTest.AutoTestId;
                    measurements.Functions.AddFunctionsRow(function);
                    var limit = measurements.Limits.NewLimitsRow();
                    limit.FunctionId = function.FunctionId;
                    limit.Name = "R";
                    measurements.Limits.AddLimitsRow(limit);
                    var result = measurements.Results.NewResultsRow();
                    result.LimitId = limit.LimitId;
                    result.Status = row.Status;
                    result.Value = f.Value;
                    measurements.Results.AddResultsRow(result);
                }
            Assert.True(measurements.Update());

            // A fresh fill reads back the stored rows. Ordering by PremisesId and then ApplianceId
            // gives A-1 and A-2 (Lab) before A-3 (Store), since Lab was added before Store.
            var filled = new BrowserDataSet();
            filled.Fill(false);
            return new ApplianceRowCollection(filled.Appliances.OrderBy(a => a.PremisesId).ThenBy(a => a.ApplianceId));
        }

        private static BrowserDataSet.PremisesRow premises(BrowserDataSet ds, string name, BrowserDataSet.ProjectsRow project, BrowserDataSet.PremisesRow parent)
        {
            var row = ds.Premises.NewPremisesRow();
            row.Name = name;
            row.ProjectId = project.ProjectId;
            // A top-level building keeps ParentId unset.
            if (parent != null)
                row.ParentId = parent.PremisesId;
            ds.Premises.AddPremisesRow(row);
            return row;
        }

        private static BrowserDataSet.AppliancesRow appliance(BrowserDataSet ds, string tag, string name, BrowserDataSet.PremisesRow room, short status,
            BrowserDataSet.PATSRow pat, BrowserDataSet.UsersRow user)
        {
            var row = ds.Appliances.NewAppliancesRow();
            row.ApplianceTag = tag;
            row.ApplianceName = name;
            row.PremisesId = room.PremisesId;
            row.Status = status;
            // Test and retest dates are fixed, so every appliance shows the same dates.
            row.TestDate = new DateTime(2024, 3, 4);
            row.RetestDate = new DateTime(2025, 3, 4);
            row.PATId = pat.PATId;
            row.UserId = user.UserId;
            ds.Appliances.AddAppliancesRow(row);
            return row;
        }

        /// <summary>Runs the action while a timer answers the report-variables dialog with OK.</summary>
        private static void withVariablesConfirmed(Action action)
        {
            // A WinForms timer ticks only while a message loop runs, which here is the
            // ReportVariables dialog pumping messages during the action.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    ReportVariables dialog = Application.OpenForms.OfType<ReportVariables>().FirstOrDefault(f => f.Visible);
                    if (dialog == null)
                        return;
                    // Fields are found by control name. The client text is the first cbClient
                    // entry, or null when the combo is empty.
                    dialog.Controls["txtCustomer"].Text = "C-17";
                    dialog.Controls["txtInspect"].Text = "I-5";
                    dialog.Controls["txtOrderNo"].Text = "O-99";
                    dialog.Controls["txtClient"].Text = ((ComboBox)dialog.Controls["cbClient"]).Items.Cast<object>().FirstOrDefault()?.ToString();
                    ((Button)dialog.Controls["btnOk"]).PerformClick();
                };
                timer.Start();
                // The action runs on this thread; the timer is disposed when it returns.
                action();
            }
        }

        private string singleOutput()
        {
            // Exactly one text file may exist, one for each report made.
            string[] files = Directory.GetFiles(output, "*.txt");
            Assert.Single(files);
            string text = File.ReadAllText(files[0]);
            // The folder is removed so that the next report in the loop again leaves a single
            // file.
            Directory.Delete(output, true);
            return text;
        }

        /// <summary>
        /// A failure names the missing part and shows the whole text.
        /// </summary>
        private static void assertHolds(string text, params string[] parts)
        {
            foreach (string part in parts)
                Assert.True(text.Contains(part), "missing \"" + part + "\" in\n" + text);
        }

        [Fact]
        public void EachRegisteredReportWritesVariablesRoomsAppliancesAndResults()
        {
            // The registered list must hold exactly five reports, all of which are checked in
            // turn.
            Assert.Equal(5, GarreBex.Reports.Reports.AvailableReports.Count);
            foreach (Report report in GarreBex.Reports.Reports.AvailableReports)
            {
                report.Appliances = appliances;
                StiReportFor(report);
                string text = singleOutput();
                // The second output line reads "Report: <name>"; the report's DisplayName must end
                // with that name.
                Assert.EndsWith(text.Split('\n')[1].Substring("Report: ".Length).Trim(), report.DisplayName);
                assertHolds(text, "stand-in", "CustomerNo = C-17", "Inspect = I-5", "OrderNo = O-99",
                    "RoomName: Lab", "RoomName: Store", "Building: Hall", "ApplianceTag: A-1", "ApplianceTag: A-2", "ApplianceTag: A-3");
                // Only detailed and single reports hold function rows; "2" + A-2's id + "MOhm" is
                // the Insulation value built in storeAppliances.
                if (report.Name.Contains("Detailed") || report.Name.StartsWith("Single"))
                    assertHolds(text, "FunctionName: ", "SerialNumber: SN-4711", "2" + appliances[1].ApplianceId + "MOhm");
                if (report is ReportTypePro)
                    assertHolds(text, "Client = Acme Ltd");
            }
        }

        /// <summary>
        /// A Lite report through its report type; a Pro report type refuses the unlicensed appliances (no licence key is
        /// valid), so its report class is made directly, as the type would make it for licensed ones.
        /// </summary>
        private void StiReportFor(Report report)
        {
            // A Pro report type cannot display any of these appliances, since none holds a
            // licence.
            if (report is ReportTypePro)
            {
                Assert.False(report.CanBeDisplayed());
                // removeNotSupported drops every appliance, so the report class is made directly
                // instead.
                Assert.Empty(report.removeNotSupported(appliances));
                // The class is found by the report's Name in the GarreBex.Reports namespace and
                // built with the appliances and true.
                Type type = typeof(Report).Assembly.GetType("GarreBex.Reports." + report.Name);
                withVariablesConfirmed(() => Activator.CreateInstance(type, appliances, true));
            }
            else
            {
                Assert.True(report.CanBeDisplayed());
                withVariablesConfirmed(() => report.GetStiReport(true));
            }
        }

        /// <summary>
        /// The report classes that are not registered run from their constructors as well; those with a page per
        /// appliance hold every appliance.
        /// </summary>
        [Theory]
        [InlineData("MultiServicerReportPro"), InlineData("MultiServicerReportProPlus"), InlineData("SwissProtocol")]
        [InlineData("WeldingDetailedPATZVEHProPlus"), InlineData("WeldingSinglePATZVEHProPlus")]
        public void UnregisteredReportClassesWriteTheirReports(string name)
        {
            // Unregistered classes are found by name and built the same way as the Pro reports
            // above.
            Type type = typeof(Report).Assembly.GetType("GarreBex.Reports." + name);
            withVariablesConfirmed(() => Activator.CreateInstance(type, appliances, true));
            // Single() asserts one file; each theory case gets a fresh instance and folder.
            string text = File.ReadAllText(Directory.GetFiles(output, "*.txt").Single());
            assertHolds(text, "OrderNo = O-99", "ApplianceTag: A-1", "A-2", "ApplianceTag: A-3");
        }

        /// <summary>
        /// An appliance without a status (as an imported file can hold) is reported and, not having
        /// passed, marks faults found on the cover page.
        /// </summary>
        [Fact]
        public void ApplianceWithoutStatusIsReportedAsNotPassed()
        {
            // A-2 loses its status, as an imported appliance can.
            appliances[1].SetStatusNull();
            Type type = typeof(Report).Assembly.GetType("GarreBex.Reports.DetailedPATZVEHProPlus");
            withVariablesConfirmed(() => Activator.CreateInstance(type, appliances, true));
            assertHolds(singleOutput(), "ApplianceTag: A-2", "IsFaultsFound = True");
        }

        /// <summary>A multiservicer (XA) appliance held beside PAT appliances is read back as one of them.</summary>
        [Fact]
        public void XAApplianceIsReadBackBesideThePATAppliances()
        {
            // Appliances of two kinds are held in one collection; index 1 must give back the XA
            // one.
            ApplianceReportCollection collection = new ApplianceReportCollection();
            collection.Add(new PATStiReportAppliance(appliances[0]));
            collection.Add(new XAStiReportAppliance(appliances[1]));
            Assert.Equal(appliances[1].ApplianceTag, collection.GetReportAppliance(1).ApplianceTag);
        }

        [Fact]
        public void ReportSelectionMakesTheChosenReportAndOffersNoProReportForUnlicensedAppliances()
        {
            // The selection window is shown modeless, so the test can work its pages directly.
            using (var selection = new ReportSelection(appliances))
            {
                selection.Show();
                // Each page has its own "list", so the visible one is taken.
                var list = (ListView)selection.Controls.Find("list", true).First(c => c.Visible);
                Button preview = (Button)selection.Controls.Find("previewButton", true)[0], next = (Button)selection.Controls.Find("nextButton", true)[0];
                // Entry 2 is a Pro report; 0 of the 3 appliances are licensed, so preview stays
                // disabled.
                list.Items[2].Selected = true;
                Assert.Equal(string.Format("{0}: 0, {1}: 3", Main.Properties.Res.Licensed, Main.Properties.Res.All), list.Items[2].SubItems[1].Text);
                Assert.False(preview.Enabled);
                // Entry 0 can be previewed with all three appliances.
                list.Items[0].Selected = true;
                Assert.True(preview.Enabled);
                // The next page lists every appliance by tag, in the order storeAppliances gave.
                next.PerformClick();
                var appliancePage = (ListView)selection.Controls.Find("list", true).First(c => c.Visible);
                Assert.Equal(new[] { "A-1", "A-2", "A-3" }, appliancePage.Items.Cast<ListViewItem>().Select(i => i.Text));
                // Preview makes the report while the timer answers the variables dialog.
                withVariablesConfirmed(preview.PerformClick);
                Assert.Equal(DialogResult.OK, selection.DialogResult);
            }
            // The output names the first listed report and holds the last appliance.
            assertHolds(singleOutput(), "Report: Elsalix PAT PRO", "ApplianceTag: A-3");
        }

        [Fact]
        public void CheckBoxReportRendersTheCheckBoxItems()
        {
            // The check-box report is built from hand-made records: one record with a passed and a
            // failed check in group G1.
            var records = new CheckBoxReportItemsCollection();
            var record = new CheckBoxReportItems { InstrumentName = "Nlevel1", Serial = "77", OverallStatus = "PASS", TestDate = new DateTime(2024, 5, 6) };
            record.CheckBoxCollection.Add(new CheckBoxReportItem { FunctionIndex = 1, FunctionName = "Visual check", Result = "OK", Status = "PASS", Group = "G1" });
            record.CheckBoxCollection.Add(new CheckBoxReportItem { FunctionIndex = 2, FunctionName = "Cable", Result = "damaged", Status = "FAIL", Group = "G1" });
            records.Add(record);
            // The constructor makes the report, so the variables dialog must be answered during
            // that call.
            withVariablesConfirmed(() => new CheckBoxReport(records, true));
            assertHolds(singleOutput(), "MainReportName = Test Instrument Records", "InstrumentName: Nlevel1", "Serial: 77",
                "FunctionName: Visual check", "Result: damaged | Status: FAIL", "CustomerNo = C-17");
        }
    }
}
