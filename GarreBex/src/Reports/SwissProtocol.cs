/*
 * Builds a Swiss inspection protocol with Stimulsoft from a collection of appliance rows. The
 * constructor first shows the reportVariables dialog and stops if it is not confirmed. It then
 * picks a French or default template by the thread culture and loads it. In preview mode it builds
 * one sub-report per appliance and renders them together in a master report; otherwise it fills
 * data from the first appliance and opens the designer. InitializeDatas and
 * patResultReportAppliancesCollectionAdd turn one appliance row into a room entry holding one
 * result line per test result detail, and they update firstPageVariables along the way.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.Main.CustomFormatters;
using GarreBex.Reports.Localization;
using GarreBex.Util;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Units;

namespace GarreBex.Reports
{
    /// <summary>
    /// Works on the report2, appliances, firstPageVariables and reportVariables members it inherits
    /// from PATZVEHPro, so each helper depends on the state that earlier calls leave there.
    /// </summary>
    internal class SwissProtocol : PATZVEHPro
    {
        /// <summary>
        /// Holds the result line being built; each detail iteration replaces it with a new object
        /// before it is added to the room's collection.
        /// </summary>
        protected PATStiResultReport resultReportRow;

        /// <summary>
        /// The whole build runs inside the constructor, so creating the object shows the dialog and
        /// then either displays the preview or opens the designer.
        /// </summary>
        public SwissProtocol(ApplianceRowCollection appliancesParameter, bool previewMode)
        {
            // This is a base path without an extension; the culture check below appends either
            // "_fr.mrt" or ".mrt".
            string reportNamePath = "images//Report//SwissProtocol2";
            reportVariables = new ReportVariables();
            reportVariables.Load += reportVariables_Load;
            // ShowDialog blocks until the dialog closes, so its text boxes are filled before
            // addVariablesToReport reads them later.
            reportVariables.ShowDialog();
            // If Con is false the constructor returns at once and no report is loaded, rendered or
            // shown.
            if (!reportVariables.Con)
                return;

            var images = new LogoManager(destinationFolder + localFolder, "logo1.jpg", "logo2.jpg");
            // Only the exact culture name "fr-CH" selects the French template, giving
            // "images//Report//SwissProtocol2_fr.mrt"; any other culture, including "fr-FR", gets
            // "images//Report//SwissProtocol2.mrt".
            if (Thread.CurrentThread.CurrentCulture.Name.Equals("fr-CH"))
            {
                reportNamePath = reportNamePath + "_fr.mrt";
            }
            else
            {
                reportNamePath = reportNamePath + ".mrt";
            }
            report2 = GetStimulsoftReportFile(reportNamePath);
            report2.GlobalizationManager = GlobalizedManager;
            // This registers whatever appliances holds before InitializeDatas has run in this
            // constructor.
            report2.RegData("Data", appliances);
            // The script runs when rendering begins and sets Page1's watermark from a PNG whose
            // file name ends with the culture value.
            report2.BeginRenderEvent.Script = string.Format(@"Page1.Watermark.Image=Image.FromFile(""images//Report//Pages//MultiZVEH//MultiZVEH_{0}.png"");", culture);

            // Logos are only set in preview mode; the design path leaves the template's own images
            // in place.
            if (previewMode)
                setLogos(report2, images);

            // Compile runs after RegData, the script and the logos are set, so the compiled report
            // carries them.
            report2.Compile();

            if (previewMode)
            {
                // The master report has no content of its own; it only collects the per-appliance
                // sub-reports added in the loop.
                var masterReport = new StiReport
                {
                    ReportName = "EN61439_Bauartnachweis",
                    Unit = StiUnit.Centimeters
                };

                // Every iteration loads a report of its own, so each sub-report added below keeps
                // its appliance's data.
                foreach (BrowserDataSet.AppliancesRow rowData in appliancesParameter)
                {
                    // A failure on one appliance is logged and that appliance gets no sub-report;
                    // the loop then carries on with the next row, so one bad row does not stop the
                    // preview.
                    try
                    {
                        // A freshly loaded template is needed here because report2 is overwritten
                        // and added to the master on every pass.
                        report2 = GetStimulsoftReportFile(reportNamePath);
                        report2.GlobalizationManager = GlobalizedManager;
                        report2.BeginRenderEvent.Script = string.Format(@"Page1.Watermark.Image=Image.FromFile(""images//Report//Pages//MultiZVEH//MultiZVEH_{0}.png"");", culture);
                        setLogos(report2, images);
                        // InitializeDatas replaces appliances and firstPageVariables, so it has to
                        // run before RegData registers appliances for this row.
                        InitializeDatas(rowData);
                        report2.RegData("Data", appliances);
                        report2.Compile();
                        // Variables are set through the report's indexer after Compile, from the
                        // dialog's text boxes.
                        addVariablesToReport();
                        // The two-argument addMIandSerials is not the single-argument overload in
                        // this class; it receives the report to fill along with the referenced
                        // rows.
                        addMIandSerials(rowData.FindReferencedPats(), report2);
                        ZVEHReport.makeEditableReport(true);
                        // Sets centimetres on each sub-report as well, matching the unit of the
                        // master report.
                        report2.Unit = StiUnit.Centimeters;
                        masterReport.SubReports.Add(report2);
                    }
                    catch (Exception ex)
                    {
                        al.Error("Error on swiss report", ex);
                    }
                }

                // Rendering happens once, after every sub-report has been added, so the shown
                // document holds the appliances in the order the collection gave them.
                masterReport.Render();
                masterReport.Show();
            }
            else
            {
                // Only the first appliance is used here, so the collection must hold at least one
                // row; an empty one throws before the designer opens.
                InitializeDatas(appliancesParameter[0]);
                report2.Design();
            }
        }

        /// <summary>
        /// Runs when the dialog loads and clears txtCustomer, so it opens empty each time.
        /// </summary>
        void reportVariables_Load(object sender, EventArgs e)
        {
            ((Form) sender).Controls["txtCustomer"].Text = "";
        }

        /// <summary>
        /// Looks up the template components by name; a missing component, or one that is not an
        /// StiImage, gives null through the as cast and is silently skipped.
        /// </summary>
        public override void setLogos(StiReport report, LogoManager images)
        {
            var src = report.GetComponents()["Logo1"] as StiImage;
            var prev = report.GetComponents()["Logo2"] as StiImage;
            if (src != null)
            {
                src.Image = images.Logo1;
            }
            if (prev != null)
            {
                prev.Image = images.Logo2;
            }
        }

        /// <summary>
        /// Copies the first-page flags and dates from firstPageVariables plus the appliance name
        /// and tag into report variables, using "" where name or tag is null; it therefore needs
        /// InitializeDatas to have run for the same row.
        /// </summary>
        void AddReport1Data(BrowserDataSet.AppliancesRow appliancesRow)
        {
            report2["IsFaultsFound"] = firstPageVariables.FaultsFound;
            report2["TestDate"] = firstPageVariables.StartTesting;
            report2["RetestDate"] = firstPageVariables.Retest;
            report2["ApplianceName"] = appliancesRow.ApplianceName ?? "";
            report2["ApplianceID"] = appliancesRow.ApplianceTag ?? "";
        }

        /// <summary>
        /// Opens the Stimulsoft designer on whatever report2 currently holds.
        /// </summary>
        void designReport()
        {
            report2.Design();
        }

        /// <summary>
        /// Each value comes from a dialog control looked up by name; a control missing from
        /// reportVariables.Controls would give null and throw on .Text.
        /// </summary>
        protected void addVariablesToReport()
        {
            var v = (DataGridView) reportVariables.Controls["dataGridView1"];
            report2["Client"] = reportVariables.Controls["txtClient"].Text;
            report2["Contractor"] = reportVariables.Controls["txtContractor"].Text;
            report2["ClientRep"] = reportVariables.Controls["txtClientRep"].Text;
            report2["Inspector"] = reportVariables.Controls["txtInspector"].Text;
            report2["Inspect"] = reportVariables.Controls["txtInspect"].Text;
            report2["OrderNo"] = reportVariables.Controls["txtOrderNo"].Text;
        }

        /// <summary>
        /// Reads columns by position rather than by name: index 2 becomes MI and index 4 becomes
        /// Serial, so the view's column order must keep those positions.
        /// </summary>
        void addMIandSerials(DataView dataView)
        {
            // Numbering starts at 1, so a view with three rows sets MI1/Serial1 through
            // MI3/Serial3; an empty view sets nothing.
            int i = 1;
            foreach (DataRow dr in dataView.ToTable().Rows)
            {
                var arr = dr.ItemArray;
                report2["MI" + i] = arr[2];
                report2["Serial" + i] = arr[4];
                i++;
            }
        }

        /// <summary>
        /// Rebuilds appliances and firstPageVariables from a single row, discarding the previous
        /// row's data, so repeated calls do not pile up results.
        /// </summary>
        public virtual void InitializeDatas(BrowserDataSet.AppliancesRow row)
        {
            appliances = new RoomPATReportCollection();
            firstPageVariables = new ReportData();
            RoomPATReport oldroom = new RoomPATReport();
            // A null test date becomes DateTime.MinValue, while a null retest date leaves Retest
            // at whatever the new ReportData starts with.
            firstPageVariables.StartTesting = row.IsTestDateNull() ? DateTime.MinValue : row.TestDate;
            if (!row.IsRetestDateNull())
            {
                firstPageVariables.Retest = row.RetestDate;
            }
            {
                BrowserDataSet.AppliancesRow applianceRow = row;
                // oldroom is always a fresh RoomPATReport at this point, so this compares its
                // initial RoomId with the row's premises id before starting the room entry.
                if (oldroom.RoomId != applianceRow.PremisesId)
                {
                    // A RoomId of 0 marks a room that was never filled, and such a room is not
                    // added.
                    if (oldroom.RoomId != 0)
                    {
                        appliances.Add(oldroom);
                    }
                    oldroom = new RoomPATReport();
                    oldroom.RoomId = applianceRow.PremisesId;
                    oldroom.Project = applianceRow.PremisesRow.ProjectsRow.Name;
                    // The building is the parent premises' name when there is one, and "" when
                    // there is no parent.
                    if (applianceRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1 != null)
                    {
                        oldroom.Building = applianceRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name;
                    }
                    else
                    {
                        oldroom.Building = "";
                    }
                    oldroom.RoomName = applianceRow.PremisesRow.Name;
                }
                // Result lines are attached to the room before the room itself is added to
                // appliances at the end of the method.
                patResultReportAppliancesCollectionAdd(oldroom, applianceRow);

                // FaultsFound is set to true only for status 2; status 1 sets it to false, and
                // only when it is not already true, so a later status 1 never clears an earlier
                // fault.
                if (!applianceRow.IsStatusNull() && applianceRow.Status == 2)
                {
                    firstPageVariables.FaultsFound = true;
                }
                else if (firstPageVariables.FaultsFound != true)
                {
                    if (!applianceRow.IsStatusNull() && applianceRow.Status == 1)
                        firstPageVariables.FaultsFound = false;
                }
            }

            // The room is added once here after its result lines are attached, unless its RoomId
            // is 0.
            if (oldroom.RoomId != 0)
            {
                appliances.Add(oldroom);
            }
        }

        /// <summary>
        /// Expands every test result of the appliance into one result line per detail entry, copies
        /// the appliance fields into each line and adds the lines to roomPAT in iteration order.
        /// </summary>
        public void patResultReportAppliancesCollectionAdd(RoomPATReport roomPAT, BrowserDataSet.AppliancesRow applianceRow)
        {
            foreach (TestResult applianceTestResult in applianceRow.TestResultCollection)
            {
                // Reset for each test result, so only the first detail of each test result gets
                // IsFirstResult = true.
                bool isFirstResult = true;
                foreach (TestResultDetails testResultDetailsRow in applianceTestResult.Function.TestResultDetailsList)
                {
                    // ResultsNumber goes up once per detail and once more for each parameter named
                    // "Level1"; a detail whose Parameter1 is "Level1" and Parameter3 is "Foo" adds
                    // 2.
                    firstPageVariables.ResultsNumber = firstPageVariables.ResultsNumber + 1;
                    resultReportRow = new PATStiResultReport();
                    resultReportRow.IsFirstResult = isFirstResult;
                    isFirstResult = false;
                    resultReportRow.ApplianceId = applianceRow.ApplianceId.ToString();
                    resultReportRow.ApplianceTag = applianceRow.ApplianceTag;
                    resultReportRow.ApplianceName = applianceRow.ApplianceName;
                    resultReportRow.Comment = applianceRow.IsCommentNull() ? "" : applianceRow.Comment;
                    // Result and Limit are formatted through the provider from
                    // StoredValueInfo.Create(); when either is null, that field is left unset.
                    if (testResultDetailsRow.Result != null)
                    {
                        resultReportRow.FunctionResult1 = string.Format(
                            StoredValueInfo.Create(), "{0}", testResultDetailsRow.Result);
                    }
                    if (testResultDetailsRow.Limit != null)
                    {
                        resultReportRow.FunctionLimit = string.Format(
                            StoredValueInfo.Create(), "{0}", testResultDetailsRow.Limit);
                    }
                    resultReportRow.FunctionStatus = Main.Common.GetStatusText(testResultDetailsRow.Status);
                    resultReportRow.FunctionName = testResultDetailsRow.Caption;
                    resultReportRow.Quantity = testResultDetailsRow.Quantity;

                    if (!applianceRow.IsRetestDateNull())
                    {
                        resultReportRow.RetestDate = applianceRow.RetestDate;
                    }

                    if (!applianceRow.IsStatusNull())
                    {
                        resultReportRow.AppStatus = Main.Common.GetStatusText(applianceRow.Status);
                    }

                    // The nine parameter blocks below follow one rule: a parameter is used only if
                    // it and its Value are non-null, a name of "Level1" or "Level2" goes to the
                    // Level field of that name, and any other name goes to the ParameterN slot
                    // with the same number.
                    if (testResultDetailsRow.Parameter1 != null && testResultDetailsRow.Parameter1.Value != null)
                    {
                        // Name matching uses Equals, so it is case-sensitive; if several
                        // parameters are named "Level1", the last one wins and each one still adds
                        // to ResultsNumber.
                        if (testResultDetailsRow.Parameter1.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber = firstPageVariables.ResultsNumber + 1;
                            resultReportRow.Level1 = testResultDetailsRow.Parameter1.Value;
                        }
                        else if (testResultDetailsRow.Parameter1.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = testResultDetailsRow.Parameter1.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter1 = testResultDetailsRow.Parameter1.Value;
                        }
                    }
                    if (testResultDetailsRow.Parameter2 != null && testResultDetailsRow.Parameter2.Value != null)
                    {
                        if (testResultDetailsRow.Parameter2.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber = firstPageVariables.ResultsNumber + 1;
                            resultReportRow.Level1 = testResultDetailsRow.Parameter2.Value;
                        }
                        else if (testResultDetailsRow.Parameter2.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = testResultDetailsRow.Parameter2.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter2 = testResultDetailsRow.Parameter2.Value;
                        }
                    }
                    if (testResultDetailsRow.Parameter3 != null && testResultDetailsRow.Parameter3.Value != null)
                    {
                        if (testResultDetailsRow.Parameter3.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber = firstPageVariables.ResultsNumber + 1;
                            resultReportRow.Level1 = testResultDetailsRow.Parameter3.Value;
                        }
                        else if (testResultDetailsRow.Parameter3.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = testResultDetailsRow.Parameter3.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter3 = testResultDetailsRow.Parameter3.Value;
                        }
                    }
                    if (testResultDetailsRow.Parameter4 != null && testResultDetailsRow.Parameter4.Value != null)
                    {
                        if (testResultDetailsRow.Parameter4.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber = firstPageVariables.ResultsNumber + 1;
                            resultReportRow.Level1 = testResultDetailsRow.Parameter4.Value;
                        }
                        else if (testResultDetailsRow.Parameter4.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = testResultDetailsRow.Parameter4.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter4 = testResultDetailsRow.Parameter4.Value;
                        }
                    }
                    if (testResultDetailsRow.Parameter5 != null && testResultDetailsRow.Parameter5.Value != null)
                    {
                        if (testResultDetailsRow.Parameter5.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber = firstPageVariables.ResultsNumber + 1;
                            resultReportRow.Level1 = testResultDetailsRow.Parameter5.Value;
                        }
                        else if (testResultDetailsRow.Parameter5.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = testResultDetailsRow.Parameter5.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter5 = testResultDetailsRow.Parameter5.Value;
                        }
                    }
                    if (testResultDetailsRow.Parameter6 != null && testResultDetailsRow.Parameter6.Value != null)
                    {
                        if (testResultDetailsRow.Parameter6.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber = firstPageVariables.ResultsNumber + 1;
                            resultReportRow.Level1 = testResultDetailsRow.Parameter6.Value;
                        }
                        else if (testResultDetailsRow.Parameter6.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = testResultDetailsRow.Parameter6.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter6 = testResultDetailsRow.Parameter6.Value;
                        }
                    }
                    if (testResultDetailsRow.Parameter7 != null && testResultDetailsRow.Parameter7.Value != null)
                    {
                        if (testResultDetailsRow.Parameter7.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber = firstPageVariables.ResultsNumber + 1;
                            resultReportRow.Level1 = testResultDetailsRow.Parameter7.Value;
                        }
                        else if (testResultDetailsRow.Parameter7.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = testResultDetailsRow.Parameter7.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter7 = testResultDetailsRow.Parameter7.Value;
                        }
                    }
                    if (testResultDetailsRow.Parameter8 != null && testResultDetailsRow.Parameter8.Value != null)
                    {
                        if (testResultDetailsRow.Parameter8.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber = firstPageVariables.ResultsNumber + 1;
                            resultReportRow.Level1 = testResultDetailsRow.Parameter8.Value;
                        }
                        else if (testResultDetailsRow.Parameter8.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = testResultDetailsRow.Parameter8.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter8 = testResultDetailsRow.Parameter8.Value;
                        }
                    }
                    if (testResultDetailsRow.Parameter9 != null && testResultDetailsRow.Parameter9.Value != null)
                    {
                        if (testResultDetailsRow.Parameter9.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber = firstPageVariables.ResultsNumber + 1;
                            resultReportRow.Level1 = testResultDetailsRow.Parameter9.Value;
                        }
                        else if (testResultDetailsRow.Parameter9.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = testResultDetailsRow.Parameter9.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter9 = testResultDetailsRow.Parameter9.Value;
                        }
                    }
                    // The line's date comes from the test result, not from the appliance row, so
                    // lines from different test results can carry different dates.
                    resultReportRow.TestDate = applianceTestResult.TestDate;
                    // The object just built is added, and the next iteration assigns a new one to
                    // the field, so earlier lines are not changed afterwards.
                    roomPAT.PatResultReportAppliancesCollection.Add(resultReportRow);
                }
            }
        }
    }
}
