/*
 * Turns a collection of appliance rows into a two-table DataSet for export: a Results table with
 * one row per test-result detail, and an Instrument table with one row per distinct instrument.
 * The constructor builds the empty schema and then calls FillWithData. FillWithData walks the
 * appliances, groups consecutive ones by premises into room objects, registers each appliance's
 * instruments, and expands its test results into report rows through
 * patResultReportAppliancesCollectionAdd. A second pass flattens the room objects into Results
 * rows, so the order of the input decides both room grouping and row order. The filled set is read
 * through the DataSet property.
 */
#region Using directives
using System;
using System.Data;

using NLog;

using GarreBex.Util;
using GarreBex.BusinessLayer;
using GarreBex.Main.CustomFormatters;
using System.Collections.Generic;

#endregion

namespace GarreBex.Main
{
    public class ExportDataTableMESMCreator
    {
        private DataSet dataSet;
        private static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Room groups built by FillWithData, each holding the report rows of its appliances; the
        /// list is replaced on every fill and read only by that method's flattening pass.
        /// </summary>
        private RoomPATReportCollection appliances;
        /// <summary>
        /// Holds the report row being built inside patResultReportAppliancesCollectionAdd; each
        /// detail gets a new object, and after a fill the field still points at the last one
        /// created.
        /// </summary>
        protected PATStiResultReportEx resultReportRow;
        private ApplianceRowCollection rows = null;
                
        public ExportDataTableMESMCreator(ApplianceRowCollection applianceCollection)
        {
            // Any exception from building or filling is logged and swallowed, so construction
            // still returns; after a failure DataSet holds whatever rows were added before it, or
            // stays null if the schema itself could not be built.
            try
            {
                rows = applianceCollection;
                // The schema must exist before FillWithData runs, because that method and
                // addInsttrumentInfo write into this.DataSet and look its tables up by name.
                dataSet = CreateDataSet();
                FillWithData(applianceCollection);
            }
            catch (Exception ex)
            {
                logger.Error(this.GetType().ToString(), ex);
            }
        }

        #region Properties
        /// <summary>
        /// Returns the set filled by the constructor, the same object FillWithData and
        /// addInsttrumentInfo write into.
        /// </summary>
        public DataSet DataSet
        {
            get
            {
                return this.dataSet;
            }
        }
        #endregion

        /// <summary>
        /// Returns a new, empty set with the export schema on each call; it does not contain the
        /// data gathered by the constructor.
        /// </summary>
        public DataSet Create()
        {
            return CreateDataSet();            
        }
        #region Other
        /// <summary>
        /// Columns are added without a type, so each is a string column and every value added later
        /// is stored as text. The fill code looks tables up by the names set here ("Results",
        /// "Instrument"), so renaming one breaks it.
        /// </summary>
        public DataSet CreateDataSet()
        {

            DataSet _dataSet = new DataSet("ExportFromPATLink");

            // The 40 columns are positional: FillWithData adds rows as object arrays in exactly
            // this order, so adding, removing or moving a column needs the same change there.
            // Premises and Location receive the building and room names of each group.
            DataTable _dtable = new DataTable();
            _dtable.TableName = "Results";
            _dtable.Columns.Add("Project");
            _dtable.Columns.Add("ProjectId");
            _dtable.Columns.Add("Premises");
            _dtable.Columns.Add("PremisesId");
            _dtable.Columns.Add("Location");
            _dtable.Columns.Add("LocationId");

            _dtable.Columns.Add("ApplianceTag");
            _dtable.Columns.Add("ApplianceName");
            _dtable.Columns.Add("ApplianceId");
            _dtable.Columns.Add("ApplianceStatus");
            _dtable.Columns.Add("User");
            _dtable.Columns.Add("TestDate");
            _dtable.Columns.Add("RetestDate");
            _dtable.Columns.Add("Site");
            _dtable.Columns.Add("Activity");
            _dtable.Columns.Add("Comment");

            _dtable.Columns.Add("FunctionName");
            _dtable.Columns.Add("FunctionId");
            _dtable.Columns.Add("FunctionStatus");
            _dtable.Columns.Add("Quantity");
            _dtable.Columns.Add("Result");
            _dtable.Columns.Add("Limit");
            _dtable.Columns.Add("parameter1");
            _dtable.Columns.Add("parameter1Name");
            _dtable.Columns.Add("parameter2");
            _dtable.Columns.Add("parameter2Name");
            _dtable.Columns.Add("parameter3");
            _dtable.Columns.Add("parameter3Name");
            _dtable.Columns.Add("parameter4");
            _dtable.Columns.Add("parameter4Name");
            _dtable.Columns.Add("parameter5");
            _dtable.Columns.Add("parameter5Name");
            _dtable.Columns.Add("parameter6");
            _dtable.Columns.Add("parameter6Name");
            _dtable.Columns.Add("parameter7");
            _dtable.Columns.Add("parameter7Name");
            _dtable.Columns.Add("Level1");
            _dtable.Columns.Add("Level2");
            _dtable.Columns.Add("InstrumentId");
            _dtable.Columns.Add("InstrumentId2");
                        
            _dataSet.Tables.Add(_dtable);

            // Column order matches the object arrays in addInsttrumentInfo: instrument id, name,
            // MI, last calibration date, serial number and software version.
            DataTable _instrumentTable = new DataTable();
            _instrumentTable.TableName = "Instrument";
            _instrumentTable.Columns.Add("Id");
            _instrumentTable.Columns.Add("Name");
            _instrumentTable.Columns.Add("MIName");
            _instrumentTable.Columns.Add("CalibrationDate");
            _instrumentTable.Columns.Add("Serial");
            _instrumentTable.Columns.Add("FwVersion");

            _dataSet.Tables.Add(_instrumentTable);

            return _dataSet;
        }

        /// <summary>
        /// Works in two passes: first it builds the room groups and report rows, then it writes one
        /// Results row per report row; exceptions are passed on to the caller, which here is the
        /// constructor's logging catch.
        /// </summary>
        protected void FillWithData(ApplianceRowCollection applianceRows)
        {
            try
            {
                appliances = new RoomPATReportCollection();

                // A room group covers a run of consecutive appliances with the same PremisesId,
                // not all appliances of a premises. For example, input ids 5, 5, 7, 5 give three
                // groups [5, 5], [7], [5], so premises 5 appears twice in the export. Input sorted
                // by premises yields one group per premises.
                RoomPATReportEx roomPAT = new RoomPATReportEx();
                foreach (BrowserDataSet.AppliancesRow appliance in (List<BrowserDataSet.AppliancesRow>)applianceRows)
                {
                    if (roomPAT.RoomId != appliance.PremisesId)
                    {
                        // RoomId 0 marks a group as not yet started, so the empty starting group
                        // is never added; a group whose premises id is 0 is skipped the same way,
                        // here and after the loop.
                        if (roomPAT.RoomId != 0) { appliances.Add(roomPAT); }
                        roomPAT = new RoomPATReportEx();
                        roomPAT.RoomId = appliance.PremisesId;
                        roomPAT.Project = appliance.PremisesRow.ProjectsRow.Name;
                        roomPAT.ProjectId = appliance.PremisesRow.ProjectId;
                        // The parent premises above the room is exported as the building; a room
                        // without a parent gets an empty building name and BuildingId -1.
                        if (appliance.PremisesRow.PremisesRowParentByFK_Premises_Premises1 != null)
                        {
                            roomPAT.Building = appliance.PremisesRow.PremisesRowParentByFK_Premises_Premises1.Name;
                            roomPAT.BuildingId = appliance.PremisesRow.PremisesRowParentByFK_Premises_Premises1.PremisesId;
                        }
                        else
                        {
                            roomPAT.Building = "";
                            roomPAT.BuildingId = -1;
                        }
                        roomPAT.RoomName = appliance.PremisesRow.Name;
                        roomPAT.RoomId = appliance.PremisesId;
                    }

                    // Instruments are registered for every appliance, even one whose test results
                    // yield no report rows, so the Instrument table can list instruments that no
                    // Results row refers to.
                    addInsttrumentInfo(appliance);
                    // Report rows are attached to the current group, whose room fields were set
                    // when the group started.
                    patResultReportAppliancesCollectionAdd(roomPAT, appliance);
                }
                // The last group is added only here, since inside the loop a group is added only
                // when the next premises begins.
                if (roomPAT.RoomId != 0) { appliances.Add(roomPAT); }

                foreach (RoomPATReportEx room in appliances)
                {
                    foreach (PATStiResultReportEx appl in room.PatResultReportAppliancesCollection)
                    {
                        // Each report row becomes one Results row, and its values must follow the
                        // column order set in CreateDataSet.
                        DataRowCollection dr = this.DataSet.Tables["Results"].Rows;

                        // DateTime.MinValue means no date and is written as null; other dates are
                        // formatted as day.month.four-digit year. Project, building, room, tag and
                        // appliance names are trimmed before export.
                        dr.Add(new object[] {
                            room.Project.Trim(),
                            room.ProjectId,
                            room.Building.Trim(),
                            room.BuildingId,
                            room.RoomName.Trim(),
                            room.RoomId,                            
                            appl.ApplianceTag.Trim(),
                            appl.ApplianceName.Trim(),
                            appl.ApplianceId,
                            appl.AppStatus,
                            appl.UserName,                        
                            appl.TestDate == DateTime.MinValue ? null : appl.TestDate.ToString("dd.MM.yyyy"),                            
                            appl.RetestDate == DateTime.MinValue ? null : ((DateTime)appl.RetestDate).ToString("dd.MM.yyyy"),
                            appl.SiteData,
                            appl.ActivityCode,
                            appl.Comment,
                            appl.FunctionName,                            
                            appl.FunctionId,
                            appl.FunctionStatus,
                            appl.Quantity,
                            appl.FunctionResult1,
                            appl.FunctionLimit,
                            appl.Parameter1,
                            appl.Parameter1Name,
                            appl.Parameter2,
                            appl.Parameter2Name,
                            appl.Parameter3,
                            appl.Parameter3Name,
                            appl.Parameter4,
                            appl.Parameter4Name,
                            appl.Parameter5,
                            appl.Parameter5Name,
                            appl.Parameter6,
                            appl.Parameter6Name,
                            appl.Parameter7,
                            appl.Parameter7Name,
                            appl.Level1,
                            appl.Level2,
                            appl.InstrumentId,
                            appl.InstrumentId2
                      });
                    }
                }
                
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Adds each of the appliance's two instruments to the Instrument table once, keyed by
        /// PATId. The duplicate check runs a Select filter on the string Id column, so an id
        /// already added for any earlier appliance is skipped. A missing name, MI, calibration date
        /// or software version becomes an empty string.
        /// </summary>
        private void addInsttrumentInfo(BrowserDataSet.AppliancesRow applianceRow)
        {
            try
            {
                // For example, two appliances tested with instrument 12 give one Instrument row,
                // because the second Select for Id = '12' finds the row added for the first.
                if (applianceRow.PATSRow != null && dataSet.Tables["Instrument"].Select(string.Format("Id = '{0}'", applianceRow.PATSRow.PATId)).Length == 0)
                {
                    this.DataSet.Tables["Instrument"].Rows.Add(new object[] { 
                        applianceRow.PATSRow.PATId,
                        applianceRow.PATSRow.IsNameNull() ? "" : applianceRow.PATSRow.Name.Trim(),
                        applianceRow.PATSRow.IsMINull() ? "" : applianceRow.PATSRow.MI.Trim(),
                        applianceRow.PATSRow.IsLastCalibrationNull() ? "" : applianceRow.PATSRow.LastCalibration.ToString("dd.MM.yyyy"),
                        applianceRow.PATSRow.SerialNumber.Trim(),
                        applianceRow.PATSRow.IsSWVersionNull() ? "" : applianceRow.PATSRow.SWVersion.Trim() });
                }
                // The second instrument is checked only after the first has been added, so an
                // appliance whose two instruments share one id still adds a single row.
                if (applianceRow.PATSRowByPATS_Appliances_PATId2 != null && this.DataSet.Tables["Instrument"].Select(string.Format("Id = '{0}'", applianceRow.PATSRowByPATS_Appliances_PATId2.PATId)).Length == 0)
                {
                    this.DataSet.Tables["Instrument"].Rows.Add(new object[] { 
                        applianceRow.PATSRowByPATS_Appliances_PATId2.PATId,
                        applianceRow.PATSRowByPATS_Appliances_PATId2.IsNameNull() ? "" : applianceRow.PATSRowByPATS_Appliances_PATId2.Name.Trim(),
                        applianceRow.PATSRowByPATS_Appliances_PATId2.IsMINull() ? "" : applianceRow.PATSRowByPATS_Appliances_PATId2.MI.Trim(),
                        applianceRow.PATSRowByPATS_Appliances_PATId2.IsLastCalibrationNull() ? "" : applianceRow.PATSRowByPATS_Appliances_PATId2.LastCalibration.ToString("dd.MM.yyyy"),
                        applianceRow.PATSRowByPATS_Appliances_PATId2.SerialNumber.Trim(),
                        applianceRow.PATSRowByPATS_Appliances_PATId2.IsSWVersionNull() ? "" : applianceRow.PATSRowByPATS_Appliances_PATId2.SWVersion.Trim() });
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Expands one appliance into report rows, one for each result detail of each test result.
        /// An appliance with two test results of three and one details adds four rows; one without
        /// test results adds none. The first detail of each test result is flagged IsFirstResult.
        /// </summary>
        protected void patResultReportAppliancesCollectionAdd(RoomPATReportEx roomPAT, BrowserDataSet.AppliancesRow applianceRow)
        {
            // Error handling is per test result: a failure logs the error and skips the rest of
            // that test result's details. Rows already added from it stay, and the loop goes on
            // with the next test result.
            foreach (TestResult testResult in (System.Collections.ObjectModel.Collection<TestResult>)applianceRow.TestResultCollection)
            {
                try
                {
                    bool firstResult = true;
                    foreach (TestResultDetails testResultDetails in (List<ITestResultDetails>)testResult.Function.TestResultDetailsList)
                    {

                        resultReportRow = new PATStiResultReportEx();
                        // Appliance-level values are copied into every detail row, so the Results
                        // table repeats them for each detail.
                        resultReportRow.Level1 = testResult.Level1 ?? "";
                        resultReportRow.Level2 = testResult.Level2 ?? "";
                        resultReportRow.IsFirstResult = firstResult;
                        firstResult = false;
                        resultReportRow.InstrumentId = (applianceRow.PATSRow == null ?
                            "" : applianceRow.PATSRow.PATId.ToString());
                        resultReportRow.InstrumentId2 = (applianceRow.PATSRowByPATS_Appliances_PATId2 == null ?
                            "" : applianceRow.PATSRowByPATS_Appliances_PATId2.PATId.ToString());
                        resultReportRow.ApplianceId = (applianceRow.ApplianceId).ToString();
                        resultReportRow.ApplianceTag = (applianceRow.ApplianceTag).Trim();
                        resultReportRow.ApplianceName = (applianceRow.ApplianceName).Trim();
                        resultReportRow.Comment = applianceRow.IsCommentNull() ? "" : applianceRow.Comment;
                        // User, site and activity fill the User, Site and Activity columns of the export.
                        resultReportRow.UserName = applianceRow.UsersRow != null ? applianceRow.UsersRow.UserName : "";
                        resultReportRow.SiteData = applianceRow.IsSiteNull() ? "" : applianceRow.Site;
                        resultReportRow.ActivityCode = applianceRow.ActivitiesRow != null ? applianceRow.ActivitiesRow.Name : "";
                        // Results and limits are formatted through StoredValueInfo as the format
                        // provider and are set only when present; a missing one is not assigned
                        // here.
                        if (!string.IsNullOrEmpty(testResult.Result1))
                        {
                            resultReportRow.ApplianceResult = string.Format((IFormatProvider)StoredValueInfo.Create(), "{0}", testResult.Result1);
                        }
                        if (testResultDetails.Result != null)
                        {
                            resultReportRow.FunctionResult1 = string.Format((IFormatProvider)StoredValueInfo.Create(), "{0}", testResultDetails.Result);
                        }
                        if (testResultDetails.Limit != null)
                        {
                            resultReportRow.FunctionLimit = string.Format((IFormatProvider)StoredValueInfo.Create(), "{0}", testResultDetails.Limit);
                        }
                        resultReportRow.FunctionStatus = (testResultDetails.Status).ToString();
                        resultReportRow.Status = testResultDetails.Status;
                        resultReportRow.FunctionName = (testResult.FunctionName).Trim();
                        resultReportRow.FunctionId = (testResult.FunctionId);
                        // A missing quantity becomes an empty string.
                        resultReportRow.Quantity = (testResultDetails.Quantity) ?? "";
                        // A missing retest date is stored as DateTime.MinValue, which FillWithData
                        // then writes as null.
                        if (!applianceRow.IsRetestDateNull())
                        {
                            resultReportRow.RetestDate = applianceRow.RetestDate;
                        }
                        else { resultReportRow.RetestDate = DateTime.MinValue; }

                        // With no appliance status, AppStatus is left unset on the row.
                        if (!applianceRow.IsStatusNull())
                        {
                            resultReportRow.AppStatus = applianceRow.Status.ToString();
                        }

                        // Each of the seven parameters is copied only when present; a present
                        // parameter with a null value or original name gets an empty string
                        // instead.
                        if (testResultDetails.Parameter1 != null)
                        {
                            resultReportRow.Parameter1 = (testResultDetails.Parameter1.Value) ?? "";
                            resultReportRow.Parameter1Name = (testResultDetails.Parameter1.OriginalName) ?? "";
                        }
                        if (testResultDetails.Parameter2 != null)
                        {
                            resultReportRow.Parameter2 = (testResultDetails.Parameter2.Value) ?? "";
                            resultReportRow.Parameter2Name = (testResultDetails.Parameter2.OriginalName) ?? "";
                        }
                        if (testResultDetails.Parameter3 != null)
                        {
                            resultReportRow.Parameter3 = (testResultDetails.Parameter3.Value) ?? "";
                            resultReportRow.Parameter3Name = (testResultDetails.Parameter3.OriginalName) ?? "";
                        }
                        if (testResultDetails.Parameter4 != null)
                        {
                            resultReportRow.Parameter4 = (testResultDetails.Parameter4.Value) ?? "";
                            resultReportRow.Parameter4Name = (testResultDetails.Parameter4.OriginalName) ?? "";
                        }
                        if (testResultDetails.Parameter5 != null)
                        {
                            resultReportRow.Parameter5 = (testResultDetails.Parameter5.Value) ?? "";
                            resultReportRow.Parameter5Name = (testResultDetails.Parameter5.OriginalName) ?? "";
                        }
                        if (testResultDetails.Parameter6 != null)
                        {
                            resultReportRow.Parameter6 = (testResultDetails.Parameter6.Value) ?? "";
                            resultReportRow.Parameter6Name = (testResultDetails.Parameter6.OriginalName) ?? "";
                        }
                        if (testResultDetails.Parameter7 != null)
                        {
                            resultReportRow.Parameter7 = (testResultDetails.Parameter7.Value) ?? "";
                            resultReportRow.Parameter7Name = (testResultDetails.Parameter7.OriginalName) ?? "";
                        }

                        // The test date comes from the test result, not the detail, so all rows of
                        // one test result share it.
                        resultReportRow.TestDate = testResult.TestDate;

                        // Rows are added in detail order, which is the order they later take in
                        // Results for this room.
                        roomPAT.PatResultReportAppliancesCollection.Add(resultReportRow);
                    }
                }
                catch (Exception ex) { logger.Error("Napaka pri Export tabeli", ex); }
            }
        }

        #endregion        
    }
}
