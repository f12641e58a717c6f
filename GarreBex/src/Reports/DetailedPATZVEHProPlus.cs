/*
 * Builds a two-part appliance test report: a cover page summarising the whole run, followed by a
 * detail list of every single test result grouped by room. It either shows the result in the
 * viewer or opens the templates in the designer. The constructor first asks for report options and
 * stops if they are not confirmed. Next, InitializeDatas walks the appliance rows once, filling
 * the room collection and the first-page summary: test date range, next inspection, faults found
 * and result count. Each result row comes from patResultReportAppliancesCollectionAdd. The
 * templates are then loaded, given data and compiled, and their variables are set from that
 * summary. The watermark property can switch the shared culture to "en", so it has to be read
 * before the detail page's script is built.
 */
using System;
using System.Windows.Forms;
using Stimulsoft.Report;
using GarreBex.BusinessLayer;
using Stimulsoft.Report.Components;
using System.IO;
using GarreBex.Main;
using GarreBex.Reports.Localization;
using Stimulsoft.Report.Events;
using Stimulsoft.Report.Units;
using GarreBex.Main.CustomFormatters;
using GarreBex.Util;

namespace GarreBex.Reports
{
    /// <summary>
    /// Report where 1 appliance has n results.
    /// </summary>
    public class DetailedPATZVEHProPlus : PATZVEHProPlus
    {
        #region Fields and constants
        /// <summary>
        /// Scratch row reused by patResultReportAppliancesCollectionAdd: a new object is put here
        /// for every result detail and added to the room, so after a call it refers to the last row
        /// added.
        /// </summary>
        protected PATStiResultReport resultReportRow;
        #endregion
        #region Public properties
        /// <summary>
        /// Cover template that the constructor loads; it is virtual so the welding subclass can
        /// supply its own template.
        /// </summary>
        public virtual String Mrt_firstpagePath { get { return @"images//Report//ZVEHPATReport1.mrt"; } }

        /// <summary>
        /// Returns a BeginRender script that sets Page1's watermark to the cover image for the
        /// report culture, or to the English image when that culture's file is missing.
        /// </summary>
        public virtual String Png_firstpageEventScript
        {
            get
            {
                // The relative path is checked against the process working directory, not
                // Application.StartupPath, which is what GetStimulsoftReportFile uses for
                // templates.
                if (File.Exists(string.Format(@"images//Report//Pages//PATZVEH//PATZVEH1_{0}.png", RegistrySettings.GetCultureForReport())))
                {
                    return string.Format("Page1.Watermark.Image=Image.FromFile(\"images//Report//Pages//PATZVEH//PATZVEH1_{0}.png\");", RegistrySettings.GetCultureForReport());
                }
                else
                {
                    // Besides choosing the English image, this switches the shared culture field,
                    // so the detail page's watermark built later from culture also falls back to
                    // English.
                    culture = "en";
                    return @"Page1.Watermark.Image=Image.FromFile(""images//Report//Pages//PATZVEH//PATZVEH1_en.png"");";
                }
            }
        }
        #endregion
        #region Constructor and methods
        /// <summary>
        /// Does nothing, so a subclass can be created through it without building or showing a
        /// report.
        /// </summary>
        protected DetailedPATZVEHProPlus()
        {
        }
        /// <summary>
        /// Does all the work: collects the data, prepares both pages, and then renders and shows
        /// them, or opens the designer. Any exception is logged through al and not rethrown, so a
        /// failure leaves an object with no report shown.
        /// </summary>
        public DetailedPATZVEHProPlus(ApplianceRowCollection appliancesParameter, bool previewMode)
        {
            try
            {
                reportVariables = new ReportVariables();
                // Modal options dialog. When Con is false afterwards, the constructor returns
                // before any data or template is touched.
                reportVariables.ShowDialog();
                if (!reportVariables.Con)
                {
                    return;
                }
                // Must run before the detail page is given data and before the cover variables are
                // set, because it fills appliances and firstPageVariables, which both rely on.
                InitializeDatas(appliancesParameter);
                // Logos are read from the images folder under the application start-up path.
                LogoManager images = new LogoManager(destinationFolder + localFolder, "logo1.jpg", "logo2.jpg");
                report1 = GetStimulsoftReportFile(Mrt_firstpagePath);
                report1.GlobalizationManager = GlobalizedManager;

                #region Bind Data to Report
                // The cover page gets the instrument rows referenced by these appliances; the same
                // view is used again below to list instrument names and serial numbers.
                report1.RegData(appliancesParameter.FindReferencedPats());
                #endregion
                // The watermark property is read here, before the detail page's script at the next
                // template. A fallback to English inside it therefore also decides the culture
                // used for that page.
                report1.BeginRenderEvent.Script = (string.Format(Png_firstpageEventScript, culture));
                if (previewMode == true)
                {
                    setLogos(report1, images);
                }
                // For German the cover's Hide variable is set to true.
                if (RegistrySettings.GetCultureForReport().Equals("de"))
                {
                    report1["Hide"] = true;
                }
                // The cover is compiled before its variables are assigned below through the
                // indexer.
                report1.Compile();



                // Detail page: its data is the room collection built by InitializeDatas,
                // registered under the name "Data".
                report2 = GetStimulsoftReportFile(@"images//Report//DetailedZVEHReport.mrt");
                report2.GlobalizationManager = GlobalizedManager;
                report2.RegData("Data", appliances);
                report2.BeginRenderEvent.Script = string.Format(@"Page1.Watermark.Image=Image.FromFile(""images//Report//Pages//MultiZVEH//MultiZVEH_{0}.png"");", culture);
                if (previewMode)
                {
                    setLogos(report2, images);
                }
                report2.Compile();
                report3 = GetStimulsoftReportFile(@"images//Report//ZVEHPATReport3Multi.mrt");
                report3.GlobalizationManager = GlobalizedManager;

                addVariablesToReport();
                // Writes numbered MI/Serial variables into the cover from the distinct instrument
                // name and serial pairs.
                addMIandSerials(appliancesParameter.FindReferencedPats(), report1);
                // The report title is formatted with the product name from VersionDependencies.
                addVariableToAllReports("ReportName1", string.Format(ReportRes.FullDetailedReportProPlus, VersionDependencies.getProName()));

                if (previewMode == true)
                {
                    makeEditableReport(true);
                    // The summary dates and fault flag gathered by InitializeDatas become cover
                    // variables.
                    report1["StartTest"] = firstPageVariables.StartTesting;
                    report1["EndTest"] = firstPageVariables.EndTesting;
                    report1["IsFaultFound"] = firstPageVariables.FaultsFound;
                    report1["NextInspection"] = firstPageVariables.NextInspection;
                    StiOptions.Viewer.Windows.ShowEditorTool = true;
                    CompanyData companydata = new CompanyData();
                    string[] addressLines = companydata.Address.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    report1["CompanyName"] = companydata.Name;
                    report1["CompanyAddress"] = companydata.Address;
                    report1["CompanyPhone"] = companydata.Phone;
                    report1["CompanyFax"] = companydata.Fax;
                    // Container report that holds the cover and then the detail page as
                    // sub-reports in that order, with centimetres as the unit for all three. It is
                    // rendered and then shown in the viewer.
                    StiReport report = new StiReport();
                    report.ReportName = string.Format(ReportRes.FullDetailedReportProPlus, VersionDependencies.getProName());
                    report1["IsFaultsFound"] = firstPageVariables.FaultsFound;
                    report.Unit = StiUnit.Centimeters;
                    report1.Unit = StiUnit.Centimeters;
                    report.SubReports.Add(report1);
                    report2.Unit = StiUnit.Centimeters;
                    report.SubReports.Add(report2);
                    report.GlobalizationManager = GlobalizedManager;
                    report.Render(true);
                    report.Show(true);
                }
                else
                {
                    // Without preview the prepared templates go to designReport instead of being
                    // rendered.
                    designReport();
                }
            }
            catch (Exception ex)
            {
                al.ErrorException("Error on report creating", ex);
            }
        }

        /// <summary>
        /// Splits the appliance rows into room entries and works out the cover summary in the same
        /// pass. A new room entry starts whenever PremisesId differs from the current entry's
        /// RoomId, so only adjacent rows are merged. For example, PremisesIds 5, 5, 7, 5 give three
        /// entries: room 5 with two appliances, room 7, and room 5 again. Element 0 is read
        /// directly, so the collection must not be empty.
        /// </summary>
        protected override void InitializeDatas(ApplianceRowCollection appliancesParameter)
        {
            appliances = new RoomPATReportCollection();
            firstPageVariables = new ReportData();
            RoomPATReport detailedReport = new RoomPATReport();
            // The first appliance seeds the earliest date. If its test date is null, the search
            // starts at DateTime.MaxValue, so any later dated appliance replaces it.
            firstPageVariables.StartTesting = appliancesParameter[0].IsTestDateNull() ? DateTime.MaxValue : appliancesParameter[0].TestDate;
            // NextInspection starts at DateTime.MaxValue. Unlike StartTesting it is not reset at
            // the end, so it stays MaxValue when no appliance has a retest date.
            firstPageVariables.NextInspection = DateTime.MaxValue;
            foreach (var applianceRow in appliancesParameter)
            {
                // When the room changes, the finished entry is stored and a new one is started. An
                // entry whose RoomId is 0, such as the initial empty one, is never stored.
                if (detailedReport.RoomId != applianceRow.PremisesId)
                {
                    if (detailedReport.RoomId != 0)
                    {
                        appliances.Add(detailedReport);
                    }
                    detailedReport = new RoomPATReport();
                    detailedReport.RoomId = applianceRow.PremisesId;
                    detailedReport.Project = applianceRow.PremisesRow.ProjectsRow.Name;
                    // The building is the parent premises row's name, or an empty string when
                    // there is no parent.
                    if (applianceRow.PremisesRow != null && applianceRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1 != null)
                    {
                        detailedReport.Building = applianceRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name;
                    }
                    else
                    {
                        detailedReport.Building = "";
                    }
                    detailedReport.RoomName = applianceRow.PremisesRow.Name;
                }
                // Every result detail of this appliance becomes a row in the current room entry.
                patResultReportAppliancesCollectionAdd(detailedReport, applianceRow);
                // Any status other than 1, or no status, marks the whole report as having faults.
                if (applianceRow.IsStatusNull() || applianceRow.Status != 1)
                {
                    firstPageVariables.FaultsFound = true;
                }
                if (!applianceRow.IsTestDateNull())
                {
                    // Dated appliances widen the tested range, with StartTesting moving earlier
                    // and EndTesting moving later; undated ones are ignored.
                    if (DateTime.Compare(applianceRow.TestDate, firstPageVariables.StartTesting) < 0)
                    {
                        firstPageVariables.StartTesting = applianceRow.TestDate;
                    }
                    if (DateTime.Compare(applianceRow.TestDate, firstPageVariables.EndTesting) > 0)
                    {
                        firstPageVariables.EndTesting = applianceRow.TestDate;
                    }
                }

                // Keeps the earliest retest date over all appliances.
                if (!applianceRow.IsRetestDateNull() && DateTime.Compare(applianceRow.RetestDate, firstPageVariables.NextInspection) < 0)
                {
                    firstPageVariables.NextInspection = applianceRow.RetestDate;
                }
            }
            if (detailedReport.RoomId != 0)
            {
                appliances.Add(detailedReport);
            }
            // No dated appliance leaves StartTesting at MaxValue, so it is turned into
            // DateTime.MinValue. For example, three appliances without test dates end with
            // StartTesting equal to MinValue.
            if (firstPageVariables.StartTesting == DateTime.MaxValue)
            {
                firstPageVariables.StartTesting = DateTime.MinValue;
            }
        }


        /// <summary>
        /// Adds one report row per result detail. It loops over each test result of the appliance
        /// and each detail in that result's Function.TestResultDetailsList, copying the appliance
        /// fields into every row and counting the row in ResultsNumber. For example, two test
        /// results with 3 and 2 details give 5 rows, with IsFirstResult true on the 1st and 4th,
        /// and ResultsNumber rises by 5.
        /// </summary>
        protected void patResultReportAppliancesCollectionAdd(RoomPATReport roomPAT, BrowserDataSet.AppliancesRow applianceRow)
        {

            foreach (var testResult in applianceRow.TestResultCollection)
            {
                // Reset for each test result, so only the first detail row of each test is marked
                // as first.
                bool firstResult = true;

                foreach (var result in testResult.Function.TestResultDetailsList)
                {
                    // Every list item is cast to TestResultDetails; any other type throws
                    // InvalidCastException here.
                    TestResultDetails r = (TestResultDetails)result;
                    firstPageVariables.ResultsNumber++;
                    resultReportRow = new PATStiResultReport();
                    resultReportRow.IsFirstResult = firstResult;
                    resultReportRow.SiteData = (applianceRow.IsSiteNull()) ? "" : applianceRow.Site;
                    resultReportRow.Location = (applianceRow.IsLocationNull()) ? "" : applianceRow.Location;
                    firstResult = false;
                    resultReportRow.ApplianceId = applianceRow.ApplianceId.ToString();
                    resultReportRow.ApplianceTag = applianceRow.ApplianceTag;
                    resultReportRow.ApplianceName = applianceRow.ApplianceName;
                    resultReportRow.Comment = (applianceRow.IsCommentNull()) ? "" : applianceRow.Comment;
                    // Result and limit are formatted through the StoredValueInfo format provider.
                    // When either is null, its field stays unset.
                    if (r.Result != null)
                    {
                        resultReportRow.FunctionResult1 = string.Format(StoredValueInfo.Create(), "{0}", r.Result);
                    }
                    if (r.Limit != null)
                    {
                        resultReportRow.FunctionLimit = string.Format(StoredValueInfo.Create(), "{0}", r.Limit);
                    }
                    resultReportRow.FunctionStatus = Main.Common.GetStatusText(r.Status);
                    resultReportRow.FunctionName = r.Caption;
                    resultReportRow.Quantity = r.Quantity;
                    if (!applianceRow.IsRetestDateNull())
                    {
                        resultReportRow.RetestDate = applianceRow.RetestDate;
                    }
                    if (!applianceRow.IsStatusNull())
                    {
                        resultReportRow.AppStatus = Main.Common.GetStatusText(applianceRow.Status);
                    }
                    // When the instrument or user row is missing, an empty string is used instead.
                    resultReportRow.SerialNumber = applianceRow.PATSRow != null ?
                        applianceRow.PATSRow.SerialNumber : "";
                    resultReportRow.UserName = (applianceRow.UsersRow != null) ? applianceRow.UsersRow.UserName : "";

                    // The nine parameter slots are handled the same way. A value named Level1 or
                    // Level2 goes to that field whatever slot holds it, and any other value goes
                    // to the field matching its slot. Later slots overwrite earlier ones, so if
                    // Parameter1 and Parameter3 are both named Level2, Level2 ends up with
                    // Parameter3's value and neither ParameterN field is set.
                    if (r.Parameter1 != null && r.Parameter1.Value!=null )
                    {
                        if (r.Parameter1.Name.Equals("Level1"))
                        {
                            resultReportRow.Level1 = r.Parameter1.Value;
                        }
                        else
                        {
                            if (r.Parameter1.Name.Equals("Level2"))
                            {
                                resultReportRow.Level2 = r.Parameter1.Value;
                            }
                            else
                            {
                                resultReportRow.Parameter1 = r.Parameter1.Value;
                            }
                        }
                    }

                    if (r.Parameter2 != null && r.Parameter2.Value != null)
                    {
                        if (r.Parameter2.Name.Equals("Level1"))
                        {
                            resultReportRow.Level1 = r.Parameter2.Value;
                        }
                        else
                        {
                            if (r.Parameter2.Name.Equals("Level2"))
                            {
                                resultReportRow.Level2 = r.Parameter2.Value;
                            }
                            else
                            {
                                resultReportRow.Parameter2 = r.Parameter2.Value;
                            }
                        }
                    }
                    if (r.Parameter3 != null && r.Parameter3.Value != null)
                    {
                        if (r.Parameter3.Name.Equals("Level1"))
                        {
                            resultReportRow.Level1 = r.Parameter3.Value;
                        }
                        else
                        {
                            if (r.Parameter3.Name.Equals("Level2"))
                            {
                                resultReportRow.Level2 = r.Parameter3.Value;
                            }
                            else
                            {
                                resultReportRow.Parameter3 = r.Parameter3.Value;
                            }
                        }

                    }
                    if (r.Parameter4 != null && r.Parameter4.Value != null)
                    {
                        if (r.Parameter4.Name.Equals("Level1"))
                        {
                            resultReportRow.Level1 = r.Parameter4.Value;
                        }
                        else
                        {
                            if (r.Parameter4.Name.Equals("Level2"))
                            {
                                resultReportRow.Level2 = r.Parameter4.Value;
                            }
                            else
                            {
                                resultReportRow.Parameter4 = r.Parameter4.Value;
                            }
                        }
                        
                    }
                    if (r.Parameter5 != null && r.Parameter5.Value != null)
                    {
                        if (r.Parameter5.Name.Equals("Level1"))
                        {
                            resultReportRow.Level1 = r.Parameter5.Value;
                        }
                        else
                        {
                            if (r.Parameter5.Name.Equals("Level2"))
                            {
                                resultReportRow.Level2 = r.Parameter5.Value;
                            }
                            else
                            {
                                resultReportRow.Parameter5 = r.Parameter5.Value;
                            }
                        }
                        
                    }
                    if (r.Parameter6 != null && r.Parameter6.Value != null)
                    {
                        if (r.Parameter6.Name.Equals("Level1"))
                        {
                            resultReportRow.Level1 = r.Parameter6.Value;
                        }
                        else
                        {
                            if (r.Parameter6.Name.Equals("Level2"))
                            {
                                resultReportRow.Level2 = r.Parameter6.Value;
                            }
                            else
                            {
                                resultReportRow.Parameter6 = r.Parameter6.Value;
                            }
                        }
                        
                    }
                    if (r.Parameter7 != null && r.Parameter7.Value != null)
                    {
                        if (r.Parameter7.Name.Equals("Level1"))
                        {
                            resultReportRow.Level1 = r.Parameter7.Value;
                        }
                        else
                        {
                            if (r.Parameter7.Name.Equals("Level2"))
                            {
                                resultReportRow.Level2 = r.Parameter7.Value;
                            }
                            else
                            {
                                resultReportRow.Parameter7 = r.Parameter7.Value;
                            }
                        }
                        
                    }
                    if (r.Parameter8 != null && r.Parameter8.Value != null)
                    {
                        if (r.Parameter8.Name.Equals("Level1"))
                        {
                            resultReportRow.Level1 = r.Parameter8.Value;
                        }
                        else
                        {
                            if (r.Parameter8.Name.Equals("Level2"))
                            {
                                resultReportRow.Level2 = r.Parameter8.Value;
                            }
                            else
                            {
                                resultReportRow.Parameter8 = r.Parameter8.Value;
                            }
                        }

                    }
                    if (r.Parameter9 != null && r.Parameter9.Value != null)
                    {
                        if (r.Parameter9.Name.Equals("Level1"))
                        {
                            resultReportRow.Level1 = r.Parameter9.Value;
                        }
                        else
                        {
                            if (r.Parameter9.Name.Equals("Level2"))
                            {
                                resultReportRow.Level2 = r.Parameter9.Value;
                            }
                            else
                            {
                                resultReportRow.Parameter9 = r.Parameter9.Value;
                            }
                        }
                        
                    }
                    DateTime resTime = testResult.TestDate;
                    // The row's test date is the test result's own date, not the appliance's date.
                    resultReportRow.TestDate = testResult.TestDate;

                    roomPAT.PatResultReportAppliancesCollection.Add(resultReportRow);
                }

            }
 
        }


        #endregion

    }
}
