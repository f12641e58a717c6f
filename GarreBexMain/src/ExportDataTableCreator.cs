/*
 * Builds DataTables for exporting appliance test data from a collection of typed dataset appliance
 * rows. The constructor keeps the rows for Create. It also uses InitializeDatas and
 * patResultReportAppliancesCollectionAdd to flatten them into per-premises groups of result
 * records, plus summary values in firstPageVariables. Create makes one row per appliance and adds
 * columns as it meets new appliance properties and test functions. CreateResults makes one row per
 * test result detail from the groups built at construction, and both take a flag that picks
 * localized resource text or fixed English.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;

using GarreBex.BusinessLayer;

namespace GarreBex.Main
{
    public class ExportDataTableCreator
    {
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        private DataTable dataTable;

        /// <summary>
        /// Premises groups of flattened result records, filled once by InitializeDatas during
        /// construction and read by CreateResults.
        /// </summary>
        private GarreBex.Main.RoomPATReportCollection appliances;
        /// <summary>
        /// Export-wide summary filled during construction: the first row's test date, whether any
        /// appliance counts as faulty, and how many result detail records were built.
        /// </summary>
        protected ReportDataEx firstPageVariables;
        /// <summary>
        /// Reassigned for every record built in patResultReportAppliancesCollectionAdd; after
        /// construction it refers to the last record created.
        /// </summary>
        protected PATStiResultReportEx resultReportRow;

        /// <summary>
        /// The rows given to the constructor, walked again on every Create call.
        /// </summary>
        GarreBex.BusinessLayer.ApplianceRowCollection rows;
        
        public ExportDataTableCreator(GarreBex.BusinessLayer.ApplianceRowCollection applianceCollection)
        {
            rows = applianceCollection;
            // Grouping happens here, once; InitializeDatas reads the first element by index, so
            // the collection is expected to hold at least one row.
            InitializeDatas(applianceCollection);
        }

        public DataTable Create()
        {
            // Defaults to localized captions.
            return Create(true);
        }

        public DataTable Create(bool localization)
        {
            // Column names are fixed identifiers and only the Caption follows the flag; the
            // Location column is captioned as Site. TestDate and RetestDate are typed DateTime,
            // the others are added without a type.
            DataTable dataTableLocal = new DataTable();

            dataTableLocal.Columns.Add("Project");
            dataTableLocal.Columns["Project"].Caption = localization ? Properties.Res.Project : "Project";
            dataTableLocal.Columns.Add("Building");
            dataTableLocal.Columns["Building"].Caption = localization ? Properties.Res.Building : "Building";
            dataTableLocal.Columns.Add("ApplianceTag");
            dataTableLocal.Columns["ApplianceTag"].Caption = localization ? Properties.Res.ApplianceTag : "ApplianceTag";
            dataTableLocal.Columns.Add("ApplianceName");
            dataTableLocal.Columns["ApplianceName"].Caption = localization ? Properties.Res.ApplianceName : "ApplianceNAme";
            dataTableLocal.Columns.Add("Status");
            dataTableLocal.Columns["Status"].Caption = localization ? Properties.Res.Status : "Status";
            dataTableLocal.Columns.Add("User");
            dataTableLocal.Columns["User"].Caption = localization ? Properties.Res.User : "User";
            dataTableLocal.Columns.Add("TestDate", typeof(DateTime));
            dataTableLocal.Columns["TestDate"].Caption = localization ? Properties.Res.TestDate : "TestDate";
            dataTableLocal.Columns.Add("RetestDate", typeof(DateTime));
            dataTableLocal.Columns["RetestDate"].Caption = localization ? Properties.Res.RetestDate : "RetestDate";
            dataTableLocal.Columns.Add("Location");
            dataTableLocal.Columns["Location"].Caption = localization ? Properties.Res.Site : "Site";
            dataTableLocal.Columns.Add("Activity");
            dataTableLocal.Columns["Activity"].Caption = localization ? Properties.Res.Activity : "Activity";
            dataTableLocal.Columns.Add("Comment");
            dataTableLocal.Columns["Comment"].Caption = localization ? Properties.Res.Comment : "Comment";
            dataTableLocal.Columns.Add("RepairCode");
            dataTableLocal.Columns["RepairCode"].Caption = localization ? Properties.Res.RepairCode : "Repair Code";
            // Property and test function columns are added while rows are filled, so a column
            // first met on a later appliance is DBNull in every row added before it, and these
            // columns appear in the order their names are first seen.
            foreach (BrowserDataSet.AppliancesRow app in rows)
            {
                // A failure on one appliance is logged and that appliance is left out, because its
                // row is only added at the end; any columns it already added stay in the table.
                try
                {
                    DataRow dr = dataTableLocal.NewRow();
                    if (app.PremisesRow != null)
                    {
                        if (app.PremisesRow.ProjectsRow != null)
                        {
                            dr["Project"] = app.PremisesRow.ProjectsRow.Name;
                        }
                        // Building first takes the parent premises name when the premises has a
                        // parent.
                        if (!app.PremisesRow.IsParentIdNull())
                        {
                            dr["Building"] = app.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name;
                        }

                        if (app.PremisesRow != null)
                        {
                            // An unset cell holds DBNull, whose ToString is empty, so this tests
                            // whether a parent name was written. With parent "Block A" and
                            // premises "Room 3" the cell becomes "Block A/Room 3"; without a
                            // parent it is just "Room 3".
                            if (!string.IsNullOrEmpty(dr["Building"].ToString()))
                            {
                                dr["Building"] = dr["Building"]?.ToString() + "/" + app.PremisesRow.Name;
                            }
                            else
                            {
                                dr["Building"] = app.PremisesRow.Name;
                            }
                        }
                    }
                    if (!app.IsApplianceTagNull()) dr["ApplianceTag"] = app.ApplianceTag;
                    if (!app.IsApplianceNameNull()) dr["ApplianceName"] = app.ApplianceName;
                    // Status goes through Common.GetStatusText, so the export holds status text
                    // rather than the stored status value.
                    if (!app.IsStatusNull()) dr["Status"] = Common.GetStatusText(app.Status);
                    // User, activity and repair code are read from the related rows and only when
                    // the matching id is set.
                    if (!app.IsUserIdNull()) dr["User"] = app.UsersRow.UserName;
                    if (!app.IsTestDateNull()) dr["TestDate"] = app.TestDate;
                    if (!app.IsRetestDateNull()) dr["RetestDate"] = app.RetestDate;
                    if (!app.IsLocationNull()) dr["Location"] = app.Location;
                    if (!app.IsActivityIdNull()) dr["Activity"] = app.ActivitiesRow.Name;
                    if (!app.IsCommentNull()) dr["Comment"] = app.Comment;
                    if (!app.IsRepairCodeIdNull()) dr["RepairCode"] = app.RepairCodesRow.RepairCode;
                    foreach (GarreBex.Util.NameValuePair applianceProperty in app.ApplianceProperties)
                    {
                        // Only the "UniqueCode" property itself is skipped; the properties after it
                        // in the list are still exported.
                        if (applianceProperty.Name.Equals("UniqueCode")) continue;
                        // The property name is used as both column name and caption; a name that
                        // is already a column, fixed or added for an earlier appliance, reuses
                        // that column.
                        if (!dataTableLocal.Columns.Contains(applianceProperty.Name))
                        {
                            dataTableLocal.Columns.Add(applianceProperty.Name);
                            dataTableLocal.Columns[applianceProperty.Name].Caption = applianceProperty.Name;
                        }
                        dr[applianceProperty.Name] = applianceProperty.Value;
                    }
                    foreach (TestResult tr in app.TestResultCollection)
                    {
                        // Function columns are keyed by FunctionName, and the caption comes from
                        // the first result seen with that name.
                        if (!dataTableLocal.Columns.Contains(tr.FunctionName))
                        {
                            dataTableLocal.Columns.Add(tr.FunctionName);
                            dataTableLocal.Columns[tr.FunctionName].Caption = tr.Caption;
                        }
                        // Several results for the same function on one appliance are joined with "
                        // // " in a single cell. A first result with Result1 "0.12" and status
                        // text S1, followed by one with empty Result1 and status text S2, gives
                        // "0.12   S1 // S2".
                        if (string.IsNullOrEmpty(tr.Result1))
                        {
                            dr[tr.FunctionName] = string.IsNullOrEmpty(dr[tr.FunctionName].ToString()) ? Common.GetStatusText(tr.Status) : dr[tr.FunctionName]?.ToString() + " // " + Common.GetStatusText(tr.Status);
                        }
                        else
                        {
                            dr[tr.FunctionName] = string.IsNullOrEmpty(dr[tr.FunctionName].ToString()) ? tr.Result1 + "   " + Common.GetStatusText(tr.Status) : dr[tr.FunctionName]?.ToString() + " // " + tr.Result1 + "   " + Common.GetStatusText(tr.Status);
                        }
                    }
                    dataTableLocal.Rows.Add(dr);
                }
                catch (Exception ex) { logger.Error("Error generating datatable for Export ", ex); }
            }
            return dataTableLocal;
        }

        public DataTable CreateResults(bool localization)
        {
            // Column names here are the resource texts with spaces removed, or fixed English, with
            // no separate captions. The function status column joins the Function and Status
            // texts, and the seven parameter columns are never localized.
            DataTable dataTableLocal = new DataTable();
            dataTableLocal.TableName = "Results";
            dataTableLocal.Columns.Add(localization ? Properties.Res.Project.Replace(" ", "") : "Project");
            dataTableLocal.Columns.Add(localization ? Properties.Res.Premises.Replace(" ", "") : "Premises");
            dataTableLocal.Columns.Add(localization ? Properties.Res.Location.Replace(" ", "") : "Location");
            dataTableLocal.Columns.Add(localization ? Properties.Res.ApplianceTag.Replace(" ", "") : "ApplianceTag");
            dataTableLocal.Columns.Add(localization ? Properties.Res.ApplianceName.Replace(" ", "") : "ApplianceNAme");
            dataTableLocal.Columns.Add(localization ? Properties.Res.Status.Replace(" ", "") : "Status");
            dataTableLocal.Columns.Add(localization ? Properties.Res.User.Replace(" ", "") : "User");
            dataTableLocal.Columns.Add(localization ? Properties.Res.TestDate.Replace(" ", "") : "TestDate");
            dataTableLocal.Columns.Add(localization ? Properties.Res.RetestDate.Replace(" ", "") : "RetestDate");
            dataTableLocal.Columns.Add(localization ? Properties.Res.Site.Replace(" ", "") : "Site");
            dataTableLocal.Columns.Add(localization ? Properties.Res.Activity.Replace(" ", "") : "Activity");
            dataTableLocal.Columns.Add(localization ? Properties.Res.Comment.Replace(" ", "") : "Comment");
            dataTableLocal.Columns.Add(localization ? Properties.Res.Function.Replace(" ", "") : "Function");
            dataTableLocal.Columns.Add(localization ? Properties.Res.Function.Replace(" ", "") + Properties.Res.Status.Replace(" ", "") : "FunctionStatus");
            dataTableLocal.Columns.Add(localization ? Properties.Res.Result.Replace(" ", "") : "Result");
            dataTableLocal.Columns.Add(localization ? Properties.Res.Result1.Replace(" ", "") : "Result1");
            dataTableLocal.Columns.Add(localization ? Properties.Res.Result2.Replace(" ", "") : "Result2");
            dataTableLocal.Columns.Add(localization ? Properties.Res.Limit.Replace(" ", "") : "Limit");
            dataTableLocal.Columns.Add("parameter1");
            dataTableLocal.Columns.Add("parameter2");
            dataTableLocal.Columns.Add("parameter3");
            dataTableLocal.Columns.Add("parameter4");
            dataTableLocal.Columns.Add("parameter5");
            dataTableLocal.Columns.Add("parameter6");
            dataTableLocal.Columns.Add("parameter7");

            // Each group built by InitializeDatas adds one row per result detail record, with its
            // project, building and room name repeated on every row.
            foreach (RoomPATReportEx appliance in appliances)
            {
                foreach (PATStiResultReportEx appliance1 in appliance.PatResultReportAppliancesCollection)
                {
                    // Values are matched to columns by position, so this array must follow the
                    // column order above. A RetestDate of DateTime.MinValue is written as null,
                    // giving an empty cell; patResultReportAppliancesCollectionAdd only assigns
                    // RetestDate when the appliance has one.
                    dataTableLocal.Rows.Add(new object [] {
                        appliance.Project,
                        appliance.Building,
                        appliance.RoomName,
                        appliance1.ApplianceTag,
                        appliance1.ApplianceName,
                        appliance1.AppStatus,
                        appliance1.UserName,
                        appliance1.TestDate,
                        appliance1.RetestDate==DateTime.MinValue? null:(DateTime?)appliance1.RetestDate,
                        appliance1.SiteData,
                        appliance1.ActivityCode,
                        appliance1.Comment,
                        appliance1.FunctionName,
                        appliance1.FunctionStatus,
                        appliance1.ApplianceResult,
                        appliance1.FunctionResult1,
                        appliance1.FunctionResult2,
                        appliance1.FunctionLimit,
                        appliance1.Parameter1,
                        appliance1.Parameter2,
                        appliance1.Parameter3,
                        appliance1.Parameter4,
                        appliance1.Parameter5,
                        appliance1.Parameter6,
                        appliance1.Parameter7
                        });
                }
            }
            return dataTableLocal;
        }

        protected void InitializeDatas(ApplianceRowCollection appliancesParameter)
        {
            // Rows are grouped into RoomPATReportEx entries by PremisesId, and a new group starts
            // whenever the id differs from the previous row's. Groups are never merged, so rows
            // for one premises must be adjacent to share a group; ids 5, 5, 7, 5 give three
            // groups: 5 with two appliances, then 7, then 5 again.
            this.appliances = new RoomPATReportCollection();
            this.firstPageVariables = new ReportDataEx();
            RoomPATReportEx roomPat = new RoomPATReportEx();
            // StartTesting is taken from the first row only, not the earliest date in the
            // collection; a null date becomes DateTime.MinValue.
            firstPageVariables.StartTesting = appliancesParameter[0].IsTestDateNull() ? DateTime.MinValue : appliancesParameter[0].TestDate;
            foreach (BrowserDataSet.AppliancesRow appRow in appliancesParameter)
            {
                if (roomPat.RoomId != appRow.PremisesId)
                {
                    // A RoomId of 0 is treated as the starting group that holds no appliance yet,
                    // so it is not added.
                    if (roomPat.RoomId != 0)
                    {
                        appliances.Add(roomPat);
                    }
                    roomPat = new RoomPATReportEx();
                    roomPat.RoomId = appRow.PremisesId;
                    roomPat.Project = appRow.PremisesRow.ProjectsRow.Name;
                    if (appRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1 != null)
                    {
                        roomPat.Building = appRow.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name;
                    }
                    else
                    {
                        roomPat.Building = "";
                    }
                    roomPat.RoomName = appRow.PremisesRow.Name;
                }
                // Every appliance row adds its records to the current group, including the row
                // that just opened a new group.
                patResultReportAppliancesCollectionAdd(roomPat, appRow);
                // Any status other than 1 counts as a fault, and that includes a null status.
                // One such appliance is enough to set FaultsFound for the whole
                // export.
                if (appRow.IsStatusNull() || appRow.Status != 1)
                {
                    this.firstPageVariables.FaultsFound = true;
                }
            }
            // The final group has to be added after the loop, because inside it groups are only
            // added when the id changes.
            if (roomPat.RoomId != 0)
            {
                appliances.Add(roomPat);
            }
        }


        /// <summary>
        /// Turns one appliance row into result records, one per TestResultDetails entry of each of
        /// its test results. A test result without details adds nothing, and appliance-level values
        /// are repeated on every record.
        /// </summary>
        protected void patResultReportAppliancesCollectionAdd(RoomPATReportEx roomPAT, BrowserDataSet.AppliancesRow applianceRow)
        {
            foreach (TestResult testResult in applianceRow.TestResultCollection)
            {
                // Reset for each test result, so IsFirstResult marks only the first detail of each
                // one.
                bool first = true;
                foreach (TestResultDetails details in testResult.Function.TestResultDetailsList)
                {
                    // Counts records across all appliances of the export, since firstPageVariables
                    // is shared by every call.
                    this.firstPageVariables.ResultsNumber++;
                    resultReportRow = new PATStiResultReportEx();
                    resultReportRow.IsFirstResult = first;
                    first = false;
                    resultReportRow.ApplianceId = applianceRow.ApplianceId.ToString();
                    resultReportRow.ApplianceTag = applianceRow.ApplianceTag;
                    resultReportRow.ApplianceName = applianceRow.ApplianceName;
                    resultReportRow.Comment = applianceRow.IsCommentNull()?"":applianceRow.Comment;
                    // User, site and activity fill the User, Site and Activity columns of the export.
                    resultReportRow.UserName = applianceRow.UsersRow != null ? applianceRow.UsersRow.UserName : "";
                    resultReportRow.SiteData = applianceRow.IsSiteNull() ? "" : applianceRow.Site;
                    resultReportRow.ActivityCode = applianceRow.ActivitiesRow != null ? applianceRow.ActivitiesRow.Name : "";
                    if (!string.IsNullOrEmpty(testResult.Result1))
                    {
                        // ApplianceResult holds the test result's Result1, formatted through the
                        // StoredValueInfo formatter, and is repeated on every detail record of
                        // that test result.
                        resultReportRow.ApplianceResult = string.Format(CustomFormatters.StoredValueInfo.Create(), "{0}", new Object[] { testResult.Result1});
                    }
                    if (details.Result != null)
                    {
                        resultReportRow.FunctionResult1 = string.Format(CustomFormatters.StoredValueInfo.Create(), "{0}", new object[] { details.Result });
                    }
                    if (details.Limit != null)
                    {
                        resultReportRow.FunctionLimit = string.Format(CustomFormatters.StoredValueInfo.Create(), "{0}", new object[] { details.Limit });
                    }
                    resultReportRow.FunctionStatus = Common.GetStatusText(details.Status);
                    resultReportRow.FunctionName = details.Caption;
                    resultReportRow.Quantity = details.Quantity;
                    // Left unassigned when the appliance has no retest date; CreateResults writes
                    // DateTime.MinValue as an empty cell.
                    if (!applianceRow.IsRetestDateNull())
                    {
                        resultReportRow.RetestDate = applianceRow.RetestDate;
                    }
                    if (!applianceRow.IsStatusNull())
                    {
                        resultReportRow.AppStatus = Common.GetStatusText(applianceRow.Status);
                    }
                    // Each parameter is copied only when both the parameter object and its Value
                    // are set.
                    if (details.Parameter1 != null && details.Parameter1.Value != null)
                    {
                        resultReportRow.Parameter1 = details.Parameter1.Value;
                    }
                    if (details.Parameter2 != null && details.Parameter2.Value != null)
                    {
                        resultReportRow.Parameter2 = details.Parameter2.Value;
                    }
                    if (details.Parameter3 != null && details.Parameter3.Value != null)
                    {
                        resultReportRow.Parameter3 = details.Parameter3.Value;
                    }
                    if (details.Parameter4 != null && details.Parameter4.Value != null)
                    {
                        resultReportRow.Parameter4 = details.Parameter4.Value;
                    }
                    if (details.Parameter5 != null && details.Parameter5.Value != null)
                    {
                        resultReportRow.Parameter5 = details.Parameter5.Value;
                    }
                    if (details.Parameter6 != null && details.Parameter6.Value != null)
                    {
                        resultReportRow.Parameter6 = details.Parameter6.Value;
                    }
                    if (details.Parameter7 != null && details.Parameter7.Value != null)
                    {
                        resultReportRow.Parameter7 = details.Parameter7.Value;
                    }
                    // This is the test result's own date, not the appliance's TestDate that Create
                    // exports.
                    resultReportRow.TestDate = testResult.TestDate;
                    roomPAT.PatResultReportAppliancesCollection.Add(resultReportRow);
                }
            }
        }
    }
}
