/*
 * Builds the report data for a single appliance. The constructor hands the first row to
 * InitializeDatas, which recreates the inherited appliances collection and firstPageVariables,
 * sets the start, retest and fault values, and builds one room group.
 * patResultReportAppliancesCollectionAdd then turns every test-result detail of the row into its
 * own PATStiResultReport in that group. ResultsNumber on firstPageVariables grows with each detail
 * row, so it has to start from a freshly created ReportData, which InitializeDatas provides.
 */
using System;
using Stimulsoft.Report;
using System.IO;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Events;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Units;
using Stimulsoft.Base.Drawing;
using GarreBex.BusinessLayer;
using System.Data;
using GarreBex.Main;
using GarreBex.Main.CustomFormatters;
using GarreBex.Util;

namespace GarreBex.Reports
{
    /// <summary>
    /// Base for single-appliance layouts. Only the first row is reported, expanded into one report
    /// row per test-result detail.
    /// </summary>
    public abstract class SinglePATZVEH : ZVEHReport
    {
        /// <summary>
        /// Holds the row being filled inside the detail loop. After
        /// patResultReportAppliancesCollectionAdd returns, it refers to the last row added, or
        /// keeps its earlier value when the appliance has no details.
        /// </summary>
        protected PATStiResultReport resultReportRow;
        protected DataTable dataTable;

        public SinglePATZVEH()
        {
        }
        
        /// <summary>
        /// Only prepares the data collections; no report file is loaded, compiled or rendered here.
        /// </summary>
        public SinglePATZVEH(GarreBex.BusinessLayer.ApplianceRowCollection appliancesParameter, bool previewMode)
        {
            // Only element 0 is used; an empty collection throws here.
            InitializeDatas(appliancesParameter[0]);
        }

        /// <summary>
        /// Calling this again discards the previous appliances collection and first-page values,
        /// because both are recreated. failedAppliances is not touched here, so this layout carries
        /// no failed-item list.
        /// </summary>
        public virtual void InitializeDatas(BrowserDataSet.AppliancesRow row)
        {
            this.appliances = new RoomPATReportCollection();
            this.firstPageVariables = new ReportData();

            RoomPATReport roomPatReport = new RoomPATReport();

            // Retest is set only when a date exists, otherwise it keeps the default of ReportData.
            firstPageVariables.StartTesting = row.IsTestDateNull() ? DateTime.MinValue : row.TestDate;

            if (!row.IsRetestDateNull())
            {
                firstPageVariables.Retest = row.RetestDate;
            }
            
            BrowserDataSet.AppliancesRow applianceRow = row;
            
            // With one row this check always passes, because the new group's RoomId is 0, so
            // exactly one group is built unless PremisesId is 0.
            if (roomPatReport.RoomId != applianceRow.PremisesId)
            {
                // This inner add never runs, because the seed group still has RoomId 0. The only
                // group that can reach the collection is the one added after the detail rows are
                // built.
                if (roomPatReport.RoomId != 0)
                {
                    this.appliances.Add(roomPatReport);
                }

                roomPatReport = new RoomPATReport();

                roomPatReport.RoomId = applianceRow.PremisesId;

                // The project name comes from the premises row's parent project, so the room must
                // be linked to a project row.
                roomPatReport.Project = applianceRow.PremisesRow.ProjectsRow.Name;

                // Building is the name of the parent premises. For example, a room under a
                // premises named Block A gets Building "Block A", and a premises with no parent
                // gets an empty string.
                if (applianceRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1 != null)
                {
                    roomPatReport.Building = applianceRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name;
                }
                else
                {
                    roomPatReport.Building = "";
                }

                roomPatReport.RoomName = applianceRow.PremisesRow.Name;
            }

            // Detail rows are added to the group before the fault state is set; the two steps do
            // not depend on each other.
            patResultReportAppliancesCollectionAdd(roomPatReport, applianceRow);

            // With a single row, FailsFound ends true for FAIL and false for PASS. For a null
            // status or any other value it keeps whatever value ReportData starts with.
            if (!applianceRow.IsStatusNull() && applianceRow.Status == (short)InstrumentPlugins.Status.FAIL)
            {
                firstPageVariables.FaultsFound = true;
            }
            else if (firstPageVariables.FaultsFound != true && !applianceRow.IsStatusNull() && applianceRow.Status == (short)InstrumentPlugins.Status.PASS)
            {
                firstPageVariables.FaultsFound = false;
            }
            
            // Adds the single group. If PremisesId is 0, the group and all its detail rows are
            // dropped, and appliances stays empty.
            if (roomPatReport.RoomId != 0)
            {
                this.appliances.Add(roomPatReport);
            }
        }

        /// <summary>
        /// Adds one row per detail of every test result. IsFirstResult marks the first detail of
        /// each result, so the layout can print shared appliance fields once per result.
        /// </summary>
        public void patResultReportAppliancesCollectionAdd(RoomPATReport roomPAT, BrowserDataSet.AppliancesRow applianceRow)
        {
            // An appliance with no test results, or results with no details, adds no rows, so its
            // group is printed without lines.
            foreach (TestResult result in applianceRow.TestResultCollection)
            {
                // Reset for each result, so the first detail of every result is flagged, not just
                // the first detail of the appliance.
                bool isFirstResult = true;

                foreach (ITestResultDetails IresultDetail in result.Function.TestResultDetailsList)
                {
                    // The cast assumes every detail is the concrete TestResultDetails type; any
                    // other implementation throws InvalidCastException.
                    TestResultDetails resultDetail = (TestResultDetails)IresultDetail;
                    
                    // ResultsNumber counts each detail, plus one more for every parameter named
                    // Level1. A detail with a Level1 parameter adds 2.
                    firstPageVariables.ResultsNumber++;

                    // A new object for each detail keeps the rows separate, because the field is
                    // reassigned on every pass.
                    resultReportRow = new PATStiResultReport();
                    resultReportRow.IsFirstResult = isFirstResult;
                    isFirstResult = false;

                    // ApplianceId is stored as text, while the tag, name and comment are copied
                    // unchanged into every detail row of the appliance.
                    resultReportRow.ApplianceId = applianceRow.ApplianceId.ToString();

                    resultReportRow.ApplianceTag = applianceRow.ApplianceTag;
                    resultReportRow.ApplianceName = applianceRow.ApplianceName;
                    // A null comment becomes an empty string, so the layout never receives a
                    // database null.
                    resultReportRow.Comment = applianceRow.IsCommentNull() ? "" : applianceRow.Comment;


                    // When Result or Limit is null, that column keeps the default of the new row
                    // and is not formatted.
                    if (resultDetail.Result != null)
                    {
                        // Formatted through StoredValueInfo as the provider, so values follow its
                        // custom formatting and not plain ToString.
                        resultReportRow.FunctionResult1 = String.Format(StoredValueInfo.Create(), "{0}", resultDetail.Result);                        
                    }
                    if (resultDetail.Limit != null)
                    {
                        resultReportRow.FunctionLimit = String.Format(StoredValueInfo.Create(), "{0}", resultDetail.Limit);
                    }
                    // This is the status of the single detail; AppStatus below is the overall
                    // status of the appliance and repeats on every row.
                    resultReportRow.FunctionStatus = Common.GetStatusText(resultDetail.Status);

                    resultReportRow.FunctionName = resultDetail.Caption;
                    resultReportRow.Quantity = resultDetail.Quantity;

                    // Each row carries the appliance's retest date. When that date is null, the
                    // row keeps its default.
                    if (!applianceRow.IsRetestDateNull())
                    {
                        resultReportRow.RetestDate = applianceRow.RetestDate;
                    }

                    if (!applianceRow.IsStatusNull())
                    {
                        resultReportRow.AppStatus = Common.GetStatusText(applianceRow.Status);
                    }

                    // A missing instrument or user link gives an empty string, not an exception.
                    resultReportRow.SerialNumber = applianceRow.PATSRow != null ? applianceRow.PATSRow.SerialNumber : "";

                    resultReportRow.UserName = applianceRow.UsersRow != null ? applianceRow.UsersRow.UserName : "";
                    
                    // Parameters named Level1 or Level2 go to their own columns whatever slot they
                    // come in. If two slots carry the same name, the later slot wins. The same
                    // rule is repeated for slots 1 to 7.
                    if (resultDetail.Parameter1 != null && resultDetail.Parameter1.Value != null)
                    {
                        if (resultDetail.Parameter1.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber++;
                            // The Level1 value is copied and the slot's own Parameter column is
                            // left unset. For example, Level1 in slot 2 fills Level1 and leaves
                            // Parameter2 empty.
                            resultReportRow.Level1 = resultDetail.Parameter1.Value;
                        }
                        else if (resultDetail.Parameter1.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = resultDetail.Parameter1.Value;
                        }
                        else
                        {
                            // Any other name keeps its slot number, so slot 3 always fills
                            // Parameter3, whatever the parameter is called.
                            resultReportRow.Parameter1 = resultDetail.Parameter1.Value;
                        }
                    }

                    if (resultDetail.Parameter2 != null && resultDetail.Parameter2.Value != null)
                    {
                        if (resultDetail.Parameter2.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber++;
                            resultReportRow.Level1 = resultDetail.Parameter2.Value;
                        }
                        else if (resultDetail.Parameter2.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = resultDetail.Parameter2.Value;
                        }
                        else
                        {
                            // Parameters whose value is null are skipped entirely, so their
                            // columns stay at the row's defaults.
                            resultReportRow.Parameter2 = resultDetail.Parameter2.Value;
                        }
                    }

                    if (resultDetail.Parameter3 != null && resultDetail.Parameter3.Value != null)
                    {
                        if (resultDetail.Parameter3.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber++;
                            resultReportRow.Level1 = resultDetail.Parameter3.Value;
                        }
                        else if (resultDetail.Parameter3.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = resultDetail.Parameter3.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter3 = resultDetail.Parameter3.Value;
                        }
                    }

                    if (resultDetail.Parameter4 != null && resultDetail.Parameter4.Value != null)
                    {
                        if (resultDetail.Parameter4.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber++;
                            resultReportRow.Level1 = resultDetail.Parameter4.Value;
                        }
                        else if (resultDetail.Parameter4.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = resultDetail.Parameter4.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter4 = resultDetail.Parameter4.Value;
                        }
                    }

                    if (resultDetail.Parameter5 != null && resultDetail.Parameter5.Value != null)
                    {
                        if (resultDetail.Parameter5.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber++;
                            resultReportRow.Level1 = resultDetail.Parameter5.Value;
                        }
                        else if (resultDetail.Parameter5.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = resultDetail.Parameter5.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter5 = resultDetail.Parameter5.Value;
                        }
                    }

                    if (resultDetail.Parameter6 != null && resultDetail.Parameter6.Value != null)
                    {
                        if (resultDetail.Parameter6.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber++;
                            resultReportRow.Level1 = resultDetail.Parameter6.Value;
                        }
                        else if (resultDetail.Parameter6.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = resultDetail.Parameter6.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter6 = resultDetail.Parameter6.Value;
                        }
                    }

                    if (resultDetail.Parameter7 != null && resultDetail.Parameter7.Value != null)
                    {
                        if (resultDetail.Parameter7.Name.Equals("Level1"))
                        {
                            firstPageVariables.ResultsNumber++;
                            resultReportRow.Level1 = resultDetail.Parameter7.Value;
                        }
                        else if (resultDetail.Parameter7.Name.Equals("Level2"))
                        {
                            resultReportRow.Level2 = resultDetail.Parameter7.Value;
                        }
                        else
                        {
                            resultReportRow.Parameter7 = resultDetail.Parameter7.Value;
                        }
                    }

                    // The date comes from the test result and not the appliance row. All details
                    // of one result share it, while separate results can show different dates.
                    resultReportRow.TestDate = result.TestDate;

                    // A fresh row object is created for each detail, so every entry added to the
                    // collection is separate.
                    roomPAT.PatResultReportAppliancesCollection.Add(resultReportRow);
                }
            }
        }
    }
}
