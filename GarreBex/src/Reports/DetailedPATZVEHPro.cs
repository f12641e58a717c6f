/*
 * Groups the selected appliances into rooms of result rows and builds one report from them. The
 * report is shown as a preview or opened in the designer. The constructor first calls
 * InitializeVariables. InitializeDatas then rebuilds the appliances collection and
 * firstPageVariables, and it calls patResultReportAppliancesCollectionAdd for each appliance to
 * append that appliance's rows to the current room. Only after that is the collection registered
 * as "Data", the template compiled and report values set on it. The order matters because the
 * template reads the data and variables that the earlier steps produce.
 */
using System;
using GarreBex.BusinessLayer;
using GarreBex.Main;
using GarreBex.Main.CustomFormatters;
using GarreBex.Reports.Localization;
using GarreBex.Util;
using Stimulsoft.Report;
using Stimulsoft.Report.Print;
using Console = System.Console;

namespace GarreBex.Reports
{
    /// <summary>
    /// Builds one detailed report from all selected appliances, grouped into rooms, shown as a
    /// preview or opened in the designer.
    /// </summary>
    internal class DetailedPATZVEHPro : PATZVEHPro
    {
        /// <summary>
        /// Holds the row currently being filled. Each result detail replaces it with a new
        /// instance, so after a build it refers to the last row added.
        /// </summary>
        protected PATStiResultReport resultReportRow;

        /// <summary>
        /// All work runs inside the constructor. When previewMode is true the report is rendered
        /// and shown; when it is false the compiled template opens in the designer with the same
        /// data registered.
        /// </summary>
        public DetailedPATZVEHPro(ApplianceRowCollection appliancesParameter, bool previewMode)
        {
            InitializeVariables();

            // A cancelled variables dialog stops here before any data or report is built.
            if (!reportVariables.Con)
                return;

            // This runs before the template loads, so an empty appliance collection throws here,
            // outside the try block.
            InitializeDatas(appliancesParameter);
            try
            {
                // The logo folder is the plain concatenation of destinationFolder and localFolder.
                // The logos are only applied in preview mode.
                var images = new LogoManager(destinationFolder + localFolder, "logo1.jpg", "logo2.jpg");
                
                // The template is loaded from a relative path, so it is resolved against the
                // process's current directory.
                report2 = GetStimulsoftReportFile("images//Report//DetailedZVEHReport.mrt");

                report2.GlobalizationManager = GlobalizedManager as IStiGlobalizationManager;
                // The grouped rooms built by InitializeDatas are registered under the name "Data",
                // which the template's data bands refer to.
                report2.RegData("Data", appliances);
                // The watermark file name uses the first two letters of the stored culture, so
                // "de-CH" gives MultiZVEH_de.png. The image is only loaded by the report script at
                // render time, and a culture string shorter than two characters throws here and is
                // caught below.
                report2.BeginRenderEvent.Script =
                    string.Format(
@"Page1.Watermark.Image=Image.FromFile(""images//Report//Pages//MultiZVEH//MultiZVEH_{0}.png"");",
                        RegistrySettings.GetCulture().Substring(0, 2));

                // Logos are placed before Compile so that the compiled report already carries
                // them.
                if (previewMode)
                    setLogos(report2, images);

                // Compile runs before addReportData and the ReportName1 write, so those values are
                // set on the compiled instance that is later rendered.
                report2.Compile();

                addReportData();

                // The localized title gets the product name from VersionDependencies inserted into
                // its format string.
                report2["ReportName1"] =
                    string.Format(
                        ReportRes.FullDetailedReport, 
                        VersionDependencies.getProName());
            }
            catch (Exception ex)
            {
                // Any failure while loading, compiling or filling is only written to the console,
                // and the preview or designer step below still runs.
                Console.WriteLine(ex.Message);
            }
            if (previewMode)
            {
                ZVEHReport.makeEditableReport(false);
                // The report name is set again here because the variable set above lives inside
                // the try block and may have been skipped.
                report2.ReportName = string.Format(ReportRes.FullDetailedReport, VersionDependencies.getProName());
                // The unit is switched to centimetres just before rendering, after all data and
                // variables are in place.
                report2.Unit = Stimulsoft.Report.Units.StiUnit.Centimeters;
                // Render must come before Show, because Show displays the pages that Render
                // produced.
                report2.Render();
                report2.Show();
            }
            else
            {
                // In design mode the template is opened already compiled and with data registered,
                // but without the logos.
                report2.Design();
            }
        }

        /// <summary>
        /// Grouping relies on the appliances arriving ordered by premises; a room that appears
        /// again after another room is added as a second group.
        /// </summary>
        protected override void InitializeDatas(ApplianceRowCollection appliancesParameter)
        {
            // Both collections are replaced on every call, so nothing from an earlier build
            // carries over.
            appliances = new RoomPATReportCollection();
            firstPageVariables = new ReportData();
            // RoomId 0 marks an empty starter room. An appliance whose PremisesId is 0 is added to
            // this starter room, and the starter room is never stored.
            RoomPATReport oldroom = new RoomPATReport();

            // The start date comes from the first appliance only.
            if (!appliancesParameter[0].IsTestDateNull())
            {
                firstPageVariables.StartTesting = appliancesParameter[0].TestDate;
            }

            foreach (BrowserDataSet.AppliancesRow applianceRow in appliancesParameter)
            {
                // For example, premises ids 5, 5, 7, 5 give three rooms: room 5 with two
                // appliances, then room 7, then room 5 again with one appliance.
                if (oldroom.RoomId != applianceRow.PremisesId)
                {
                    if (oldroom.RoomId != 0)
                    {
                        // The finished room is stored only when the premises changes, so a room is
                        // complete before it is added.
                        appliances.Add(oldroom);
                    }
                    oldroom = new RoomPATReport();
                    oldroom.RoomId = applianceRow.PremisesId;
                    oldroom.Project = applianceRow.PremisesRow.ProjectsRow.Name;
                    // The building is the name of the parent premises, and it is an empty string
                    // when the room has no parent.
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
                // The rows always join the room that is open at this point, which is the room of
                // this appliance's premises.
                patResultReportAppliancesCollectionAdd(oldroom, applianceRow);

                // Any status other than 1, including faults, other values and no status, marks
                // faults found, and nothing clears it again.
                if (applianceRow.IsStatusNull() || applianceRow.Status != 1)
                {
                    firstPageVariables.FaultsFound = true;
                }
            }

            // Adds the last room, which the change-of-room check never flushes.
            if (oldroom.RoomId != 0)
            {
                appliances.Add(oldroom);
            }
        }

        /// <summary>
        /// Same row building as the Swiss protocol, plus site, location, instrument serial and
        /// user; here ResultsNumber counts exactly one per detail.
        /// </summary>
        protected void patResultReportAppliancesCollectionAdd(RoomPATReport roomPAT, BrowserDataSet.AppliancesRow applianceRow)
        {
            // Rows are produced per detail of every test result. An appliance with two tests of
            // three and two details gives five rows, and IsFirstResult is true on two of them.
            foreach (TestResult applianceTestResult in applianceRow.TestResultCollection)
            {
                bool isFirstResult = true;
                foreach (TestResultDetails testResultDetailsRow in applianceTestResult.Function.TestResultDetailsList)
                {
                    // The counter is never reset here, so it sums the details over all appliances
                    // since InitializeDatas last created firstPageVariables.
                    firstPageVariables.ResultsNumber = firstPageVariables.ResultsNumber + 1;
                    resultReportRow = new PATStiResultReport();
                    resultReportRow.IsFirstResult = isFirstResult;
                    isFirstResult = false;
                    // The numeric id is stored as text, while the tag and name are copied as they
                    // are.
                    resultReportRow.ApplianceId = applianceRow.ApplianceId.ToString();
                    resultReportRow.ApplianceTag = applianceRow.ApplianceTag;
                    resultReportRow.ApplianceName = applianceRow.ApplianceName;
                    // A null site, location or comment becomes an empty string, so the template
                    // never receives a DBNull value for these fields.
                    resultReportRow.SiteData = applianceRow.IsSiteNull() ? "" : applianceRow.Site;
                    resultReportRow.Location = applianceRow.IsLocationNull() ? "" : applianceRow.Location;

                    resultReportRow.Comment = applianceRow.IsCommentNull() ? "" : applianceRow.Comment;
                    if (testResultDetailsRow.Result != null)
                    {
                        // StoredValueInfo.Create() serves as the format provider for the result
                        // value. A null result leaves FunctionResult1 at its default.
                        resultReportRow.FunctionResult1 = string.Format(
                            StoredValueInfo.Create(), "{0}", testResultDetailsRow.Result); 
                    }
                    if (testResultDetailsRow.Limit != null)
                    {
                        resultReportRow.FunctionLimit = string.Format(
                            StoredValueInfo.Create(), "{0}", testResultDetailsRow.Limit);
                    }
                    // The detail status is turned into display text by Common.GetStatusText,
                    // separately from the appliance status set below.
                    resultReportRow.FunctionStatus = Common.GetStatusText(testResultDetailsRow.Status);
                    resultReportRow.FunctionName = testResultDetailsRow.Caption;
                    resultReportRow.Quantity = testResultDetailsRow.Quantity;
                    
                    // The appliance's retest date is copied onto every row, and it is left at its
                    // default when the date is null.
                    if (!applianceRow.IsRetestDateNull())
                    {
                        resultReportRow.RetestDate = applianceRow.RetestDate;
                    }

                    if (!applianceRow.IsStatusNull())
                    {
                        // The appliance status text is repeated on every row of that appliance,
                        // and it is left unset when the status is null.
                        resultReportRow.AppStatus = Common.GetStatusText(applianceRow.Status);
                    }

                    // A missing instrument or user row gives an empty string instead of failing.
                    resultReportRow.SerialNumber = 
                        applianceRow.PATSRow != null ? applianceRow.PATSRow.SerialNumber : "";
                    resultReportRow.UserName = 
                        applianceRow.UsersRow != null ? applianceRow.UsersRow.UserName : "";

                    // Level1 and Level2 parameters fill the shared Level columns, and a later one
                    // overwrites an earlier one; all other names go to their own ParameterN
                    // column.
                    if (testResultDetailsRow.Parameter1 != null && testResultDetailsRow.Parameter1.Value != null)
                    {
                        // The name check is an exact, case-sensitive match, so a parameter named
                        // "level1" goes to Parameter1 instead of Level1. Name is read whenever
                        // Value is set, so it must not be null then.
                        if (testResultDetailsRow.Parameter1.Name.Equals("Level1"))
                        {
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
                    // The same routing is used for every one of the nine parameter slots, and only
                    // the ParameterN column matches the slot number.
                    if (testResultDetailsRow.Parameter2 != null && testResultDetailsRow.Parameter2.Value != null)
                    {
                        if (testResultDetailsRow.Parameter2.Name.Equals("Level1"))
                        {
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
                    // The test date comes from the test result, so rows of different tests on the
                    // same appliance can carry different dates.
                    resultReportRow.TestDate = applianceTestResult.TestDate;
                    // The row goes to the room passed in, and rows keep the order of test results
                    // and details.
                    roomPAT.PatResultReportAppliancesCollection.Add(resultReportRow);
                }
            }
        }
    }
}
