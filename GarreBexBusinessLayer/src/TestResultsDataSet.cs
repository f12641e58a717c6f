/*
 * Reads the stored measurements of appliances into typed tables and writes edits back. GetResults
 * fills TestResults and Measurements for one appliance, FillParameters fills FunctionParameters
 * for one function, and GetMultiServicerReportData fills a report table for many appliances. Each
 * read replaces FunctionName with a caption from TestLocalization, then calls AcceptChanges so
 * that rows start Unchanged. UpdateResults and UpdateParameters later write only the rows edited
 * after that, inside one transaction. DeleteFunction removes a function's rows child tables first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using GarreBex.BusinessLayer.DataLayerControl;

namespace GarreBex.BusinessLayer
{
    /// <summary>
    /// The stored measurements of one appliance as the results view reads them: one TestResults
    /// row per result (functions without results get one row too), rows of one function next to
    /// each other; the parameters of one function; the earlier records of the same appliance.
    /// </summary>
    [DesignerCategory("code")]
    [ToolboxItem(true)]
    public class TestResultsDataSet : DataSet
    {
        /// <summary>
        /// The three tables are created here once, and the get-only properties keep these same
        /// instances for the data set's lifetime.
        /// </summary>
        public TestResultsDataSet()
        {
            DataSetName = "TestResultsDataSet";
            Tables.Add(TestResults = new TestResultsDataTable());
            Tables.Add(FunctionParameters = new FunctionParametersDataTable());
            Tables.Add(Measurements = new MeasurementsDataTable());
        }

        public TestResultsDataTable TestResults { get; }
        public FunctionParametersDataTable FunctionParameters { get; }
        public MeasurementsDataTable Measurements { get; }

        /// <summary>
        /// The LEFT JOINs give a function without limits one row with null LimitId and ResultId,
        /// and a limit without results one row with null ResultId. The INNER JOIN drops functions
        /// without an appliance row. FunctionTypeId is the smallest FunctionId of any function with
        /// the same name, so equal names share one id across appliances. MIN picks one value when a
        /// parameter name occurs twice.
        /// </summary>
        private const string resultsSelect =
            "SELECT f.ApplianceId, f.FunctionId, f.Name AS FunctionName, f.Status AS FunctionStatus,"
            + " (SELECT MIN(ft.FunctionId) FROM Functions ft WHERE ft.Name = f.Name) AS FunctionTypeId, t.TestCode,"
            + " (SELECT MIN(p.Value) FROM Parameters p WHERE p.FunctionId = f.FunctionId AND p.Name = @Multipart) AS Multipart,"
            + " (SELECT MIN(p.Value) FROM Parameters p WHERE p.FunctionId = f.FunctionId AND p.Name = @Level1) AS Level1,"
            + " (SELECT MIN(p.Value) FROM Parameters p WHERE p.FunctionId = f.FunctionId AND p.Name = @Level2) AS Level2,"
            + " l.LimitId, l.Name AS LimitName, l.Value1 AS [Limit], r.ResultId, r.Value AS Result, r.Status AS ResultStatus,"
            + " r.Quantity, a.TestDate, a.RetestDate, a.ApplianceTag"
            + " FROM Functions f INNER JOIN Appliances a ON a.ApplianceId = f.ApplianceId"
            + " LEFT JOIN AutoTests t ON t.AutoTestId = f.AutoTestId"
            + " LEFT JOIN Limits l ON l.FunctionId = f.FunctionId LEFT JOIN Results r ON r.LimitId = l.LimitId";

        private static object[] resultsParameters(params object[] more)
        {
            return new object[] { "@Multipart", "Multipart", "@Level1", "Level1", "@Level2", "Level2" }.Concat(more).ToArray();
        }

        /// <summary>
        /// The results of an appliance with function captions in the given culture, and its
        /// earlier records: the other records of the same tag in the same (current or archived)
        /// data, tested before it, newest first.
        /// </summary>
        public static TestResultsDataSet GetResults(BrowserDataSet.AppliancesRow appliance, string cultureName)
        {
            TestResultsDataSet dataSet = new TestResultsDataSet();
            using (SqlConnection connection = DataAccess.OpenConnection())
            {
                // Ordered by function, limit and result, so the rows of one function sit next to
                // each other.
                DataAccess.Load(dataSet.TestResults, connection,
                    resultsSelect + " WHERE f.ApplianceId = @ApplianceId ORDER BY f.FunctionId, l.LimitId, r.ResultId",
                    resultsParameters("@ApplianceId", appliance.ApplianceId));
                // Earlier records are matched by tag, so an appliance without a tag gets an empty
                // Measurements table.
                if (!appliance.IsApplianceTagNull())
                {
                    // COALESCE treats a null Archived as 0, and null is also passed as 0 below, so
                    // current and archived records never mix. Without a test date, every other
                    // record of the tag is listed.
                    string sql = "SELECT ApplianceId, ApplianceTag, ApplianceName, TestDate FROM Appliances"
                               + " WHERE ApplianceTag = @ApplianceTag AND ApplianceId <> @ApplianceId AND COALESCE(Archived, 0) = @Archived"
                               + (appliance.IsTestDateNull() ? string.Empty : " AND TestDate < @TestDate") + " ORDER BY TestDate DESC";
                    // @TestDate is passed even when the query has no TestDate clause, as null.
                    DataAccess.Load(dataSet.Measurements, connection, sql, "@ApplianceTag", appliance.ApplianceTag,
                        "@ApplianceId", appliance.ApplianceId, "@Archived", appliance.IsArchivedNull() ? 0 : appliance.Archived,
                        "@TestDate", appliance.IsTestDateNull() ? (object)null : appliance.TestDate);
                }
            }
            // Runs after the connection is closed, because it only reads rows already loaded and
            // TestLocalization queries the database on its own.
            setCaptions(dataSet.TestResults, cultureName);
            // Setting the captions marks every row Modified, so without this UpdateResults would
            // rewrite every row instead of only the edited ones.
            dataSet.AcceptChanges();
            return dataSet;
        }

        private static void setCaptions(DataTable table, string cultureName)
        {
            // GetTranslations has already applied the neutral-language and English fallbacks, so a
            // name missing here has no caption at all and is shown as it is.
            Dictionary<string, string> captions = TestLocalization.GetTranslations(cultureName);
            foreach (DataRow row in table.Rows)
            {
                string name = row["FunctionName"] as string;
                string caption;
                // A name without a caption is copied into FunctionCaption unchanged.
                row["FunctionCaption"] = name != null && captions.TryGetValue(name, out caption) ? caption : name;
            }
        }

        /// <summary>
        /// Refills FunctionParameters with the parameters of one function, each with its caption
        /// in the current language.
        /// </summary>
        public void FillParameters(int functionId)
        {
            // Cleared first so that only the requested function's parameters remain. Otherwise
            // rows of the previously shown function would stay in the table.
            FunctionParameters.Clear();
            DataAccess.Fill(FunctionParameters,
                "SELECT ParameterId, FunctionId, Name, Value FROM Parameters WHERE FunctionId = @FunctionId ORDER BY ParameterId",
                "@FunctionId", functionId);
            // Uses the current UI culture, not a culture passed in as GetResults does.
            Dictionary<string, string> captions = TestLocalization.GetTranslations(CultureInfo.CurrentUICulture.Name);
            foreach (FunctionParametersRow row in FunctionParameters)
            {
                string caption;
                row.Caption = row.Name != null && captions.TryGetValue(row.Name, out caption) ? caption : row.Name;
            }
            // Resets the Modified state that the Caption assignments cause, so UpdateParameters
            // writes only values the user changes afterwards.
            FunctionParameters.AcceptChanges();
        }

        /// <summary>
        /// Writes the edited parameter values.
        /// </summary>
        public void UpdateParameters()
        {
            DataAccess.InTransaction((connection, transaction) =>
            {
                // Only Modified rows are written. Added or deleted rows are not stored, and only
                // Value is written, never Name.
                foreach (FunctionParametersRow row in FunctionParameters.Where(row => row.RowState == DataRowState.Modified))
                {
                    DataAccess.Execute(connection, transaction, "UPDATE Parameters SET Value = @Value WHERE ParameterId = @ParameterId",
                        "@Value", row["Value"], "@ParameterId", row.ParameterId);
                }
            });
            // Reached only when InTransaction returns. If it throws, the rows stay Modified and a
            // later call writes them again.
            FunctionParameters.AcceptChanges();
        }

        /// <summary>
        /// Writes the edited results: the function status, the limit and the result's value,
        /// status and quantity.
        /// </summary>
        public void UpdateResults()
        {
            DataAccess.InTransaction((connection, transaction) =>
            {
                foreach (TestResultsRow row in TestResults.Where(row => row.RowState == DataRowState.Modified))
                {
                    // Written once for every modified row of the function, each with that row's
                    // own FunctionStatus, so when several rows of one function differ the last one
                    // written wins.
                    DataAccess.Execute(connection, transaction, "UPDATE Functions SET Status = @Status WHERE FunctionId = @FunctionId",
                        "@Status", row["FunctionStatus"], "@FunctionId", row["FunctionId"]);
                    // A function without limits has a null LimitId from the LEFT JOIN, so there is
                    // no Limits row to update.
                    if (!row.IsLimitIdNull())
                    {
                        DataAccess.Execute(connection, transaction, "UPDATE Limits SET Value1 = @Value1 WHERE LimitId = @LimitId",
                            "@Value1", row["Limit"], "@LimitId", row.LimitId);
                    }
                    // A null ResultId means a limit or function without a stored result, which
                    // this method never inserts.
                    if (!row.IsResultIdNull())
                    {
                        DataAccess.Execute(connection, transaction,
                            "UPDATE Results SET Value = @Value, Status = @Status, Quantity = @Quantity WHERE ResultId = @ResultId",
                            "@Value", row["Result"], "@Status", row["ResultStatus"], "@Quantity", row["Quantity"], "@ResultId", row.ResultId);
                    }
                }
            });
            // As in UpdateParameters, this is skipped when the transaction throws, so failed edits
            // stay pending.
            TestResults.AcceptChanges();
        }

        /// <summary>
        /// Deletes a stored function with its parameters, limits and results.
        /// </summary>
        public static void DeleteFunction(int functionId)
        {
            DataAccess.InTransaction((connection, transaction) =>
            {
                const string limits = "SELECT LimitId FROM Limits WHERE FunctionId = @FunctionId";
                // Results are found through the function's limits, so they must go before the
                // limits: once Limits is emptied, the subquery matches nothing and these results
                // would remain.
                DataAccess.Execute(connection, transaction, "DELETE FROM Results WHERE LimitId IN (" + limits + ")", "@FunctionId", functionId);
                DataAccess.Execute(connection, transaction, "DELETE FROM Limits WHERE FunctionId = @FunctionId", "@FunctionId", functionId);
                DataAccess.Execute(connection, transaction, "DELETE FROM Parameters WHERE FunctionId = @FunctionId", "@FunctionId", functionId);
                // The Functions row goes last, after every table that refers to it by FunctionId,
                // all in one transaction.
                DataAccess.Execute(connection, transaction, "DELETE FROM Functions WHERE FunctionId = @FunctionId", "@FunctionId", functionId);
            });
        }

        /// <summary>
        /// Every result of the given appliances with the appliances' test and retest dates, in the
        /// appliances' order.
        /// </summary>
        public static MultiservicerReportDataDataTable GetMultiServicerReportData(ApplianceRowCollection appliances, string cultureName)
        {
            // A fresh table is used because each Load below appends to it, so rows stay grouped by
            // appliance in the collection's order.
            MultiservicerReportDataDataTable table = new MultiservicerReportDataDataTable();
            using (SqlConnection connection = DataAccess.OpenConnection())
            {
                foreach (BrowserDataSet.AppliancesRow appliance in appliances)
                {
                    // Unlike GetResults, functions and limits without a stored result are left
                    // out. The select's RetestDate and ApplianceTag fill this table's two extra
                    // columns.
                    DataAccess.Load(table, connection,
                        resultsSelect + " WHERE f.ApplianceId = @ApplianceId AND r.ResultId IS NOT NULL ORDER BY f.FunctionId, l.LimitId, r.ResultId",
                        resultsParameters("@ApplianceId", appliance.ApplianceId));
                }
            }
            setCaptions(table, cultureName);
            // Resets the Modified state left by setCaptions.
            table.AcceptChanges();
            return table;
        }

        #region Tables and rows

        public class TestResultsDataTable : TypedTable<TestResultsRow>
        {
            public TestResultsDataTable() : this("TestResults")
            {
            }

            /// <summary>
            /// Protected so that MultiservicerReportDataDataTable can reuse these columns under its
            /// own table name. No key column is set, because a function gives several rows.
            /// </summary>
            protected TestResultsDataTable(string tableName) : base(tableName)
            {
                AddColumn("ApplianceId", typeof(int));
                AddColumn("FunctionId", typeof(int));
                AddColumn("FunctionName", typeof(string));
                AddColumn("FunctionCaption", typeof(string));
                AddColumn("FunctionStatus", typeof(short));
                AddColumn("FunctionTypeId", typeof(int));
                AddColumn("TestCode", typeof(string));
                AddColumn("Multipart", typeof(string));
                AddColumn("Level1", typeof(string));
                AddColumn("Level2", typeof(string));
                AddColumn("LimitId", typeof(int));
                AddColumn("LimitName", typeof(string));
                AddColumn("Limit", typeof(string));
                AddColumn("ResultId", typeof(int));
                AddColumn("Result", typeof(string));
                AddColumn("ResultStatus", typeof(short));
                AddColumn("Quantity", typeof(string));
                AddColumn("TestDate", typeof(DateTime));
            }

            /// <summary>
            /// Makes the table build TestResultsRow objects, which the typed accessors and the
            /// casts in UpdateResults rely on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new TestResultsRow(builder);
        }

        public class TestResultsRow : TypedRow
        {
            internal TestResultsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int ApplianceId { get => Get<int>("ApplianceId"); set => Set("ApplianceId", value); }
            public int FunctionId { get => Get<int>("FunctionId"); set => Set("FunctionId", value); }
            public string FunctionName { get => Get<string>("FunctionName"); set => Set("FunctionName", value); }
            public string FunctionCaption { get => Get<string>("FunctionCaption"); set => Set("FunctionCaption", value); }
            public short FunctionStatus { get => Get<short>("FunctionStatus"); set => Set("FunctionStatus", value); }
            public int FunctionTypeId { get => Get<int>("FunctionTypeId"); set => Set("FunctionTypeId", value); }
            public string TestCode { get => Get<string>("TestCode"); set => Set("TestCode", value); }
            public string Multipart { get => Get<string>("Multipart"); set => Set("Multipart", value); }
            public string Level1 { get => Get<string>("Level1"); set => Set("Level1", value); }
            public string Level2 { get => Get<string>("Level2"); set => Set("Level2", value); }
            /// <summary>
            /// Null on rows of functions without limits. Check IsLimitIdNull first, as
            /// UpdateResults does.
            /// </summary>
            public int LimitId { get => Get<int>("LimitId"); set => Set("LimitId", value); }
            public string LimitName { get => Get<string>("LimitName"); set => Set("LimitName", value); }
            public string Limit { get => Get<string>("Limit"); set => Set("Limit", value); }
            /// <summary>
            /// Null on rows without a stored result. Check IsResultIdNull first.
            /// </summary>
            public int ResultId { get => Get<int>("ResultId"); set => Set("ResultId", value); }
            public string Result { get => Get<string>("Result"); set => Set("Result", value); }
            public short ResultStatus { get => Get<short>("ResultStatus"); set => Set("ResultStatus", value); }
            public string Quantity { get => Get<string>("Quantity"); set => Set("Quantity", value); }
            public DateTime TestDate { get => Get<DateTime>("TestDate"); set => Set("TestDate", value); }

            public bool IsFunctionIdNull() => IsNull("FunctionId");
            public bool IsFunctionNameNull() => IsNull("FunctionName");
            public bool IsFunctionCaptionNull() => IsNull("FunctionCaption");
            public bool IsFunctionStatusNull() => IsNull("FunctionStatus");
            public bool IsMultipartNull() => IsNull("Multipart");
            public bool IsLevel1Null() => IsNull("Level1");
            public bool IsLevel2Null() => IsNull("Level2");
            public bool IsLimitIdNull() => IsNull("LimitId");
            public bool IsLimitNameNull() => IsNull("LimitName");
            public bool IsLimitNull() => IsNull("Limit");
            public bool IsResultIdNull() => IsNull("ResultId");
            public bool IsResultNull() => IsNull("Result");
            public bool IsResultStatusNull() => IsNull("ResultStatus");
            public bool IsQuantityNull() => IsNull("Quantity");
            public bool IsTestDateNull() => IsNull("TestDate");
        }

        public class FunctionParametersDataTable : TypedTable<FunctionParametersRow>
        {
            public FunctionParametersDataTable() : base("FunctionParameters")
            {
                // ParameterId is the key, which UpdateParameters uses to address each row.
                AddKeyColumn("ParameterId");
                AddColumn("FunctionId", typeof(int));
                AddColumn("Name", typeof(string));
                AddColumn("Value", typeof(string));
                AddColumn("Caption", typeof(string));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new FunctionParametersRow(builder);
        }

        public class FunctionParametersRow : TypedRow
        {
            internal FunctionParametersRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Read-only, because it identifies the stored row that UpdateParameters writes to.
            /// </summary>
            public int ParameterId => Get<int>("ParameterId");
            public int FunctionId => Get<int>("FunctionId");
            public string Name { get => Get<string>("Name"); set => Set("Name", value); }
            public string Value { get => Get<string>("Value"); set => Set("Value", value); }
            /// <summary>The parameter's name in the current language.</summary>
            public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
            /// <summary>
            /// Value may be null in the database.
            /// </summary>
            public bool IsValueNull() => IsNull("Value");
        }

        public class MeasurementsDataTable : TypedTable<MeasurementsRow>
        {
            /// <summary>
            /// Holds the other records of the same tag that GetResults finds, newest first.
            /// </summary>
            public MeasurementsDataTable() : base("Measurements")
            {
                AddColumn("ApplianceId", typeof(int));
                AddColumn("ApplianceTag", typeof(string));
                AddColumn("ApplianceName", typeof(string));
                AddColumn("TestDate", typeof(DateTime));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MeasurementsRow(builder);
        }

        public class MeasurementsRow : TypedRow
        {
            internal MeasurementsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int ApplianceId => Get<int>("ApplianceId");
            public string ApplianceName => Get<string>("ApplianceName");
            public DateTime TestDate => Get<DateTime>("TestDate");
            /// <summary>
            /// TestDate may be null in the database.
            /// </summary>
            public bool IsTestDateNull() => IsNull("TestDate");
        }

        /// <summary>
        /// The result rows of the multiservicer report, with the appliance's retest date.
        /// </summary>
        public class MultiservicerReportDataDataTable : TestResultsDataTable
        {
            /// <summary>
            /// The base constructor adds every TestResults column first, then these two. Their
            /// names match the select's RetestDate and ApplianceTag.
            /// </summary>
            public MultiservicerReportDataDataTable() : base("MultiservicerReportData")
            {
                AddColumn("RetestDate", typeof(DateTime));
                AddColumn("ApplianceTag", typeof(string));
            }

            /// <summary>
            /// Hides the base indexer so that callers get the report row type without a cast.
            /// </summary>
            public new MultiservicerReportDataRow this[int index] => (MultiservicerReportDataRow)Rows[index];

            /// <summary>
            /// Reports the derived row type so the table creates and accepts
            /// MultiservicerReportDataRow.
            /// </summary>
            protected override Type GetRowType() => typeof(MultiservicerReportDataRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new MultiservicerReportDataRow(builder);
        }

        public class MultiservicerReportDataRow : TestResultsRow
        {
            internal MultiservicerReportDataRow(DataRowBuilder builder) : base(builder)
            {
            }

            public DateTime RetestDate => Get<DateTime>("RetestDate");
            public string ApplianceTag => Get<string>("ApplianceTag");
            /// <summary>
            /// The appliance's retest date may be null in the database.
            /// </summary>
            public bool IsRetestDateNull() => IsNull("RetestDate");
        }

        #endregion
    }
}
