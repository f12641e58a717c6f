/*
 * Holds five typed tables in a parent-first chain: auto tests over functions, functions over
 * parameters and limits, and limits over results. It writes them back through one adapter per
 * table. A caller loads the known auto tests with FillAutoTests, looks them up with Find, adds new
 * rows through each table's New…Row and Add…Row methods, and then calls Update. Update writes the
 * tables in the same parent-first order inside a single transaction and accepts the changes only
 * after every table has been written.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using GarreBex.BusinessLayer.DataLayerControl;
using GarreBex.BusinessLayer.DataSetTableAdapters;
using NLog;

namespace GarreBex.BusinessLayer
{
    /// <summary>
    /// The writer side of the measurements: auto tests, and functions with their parameters,
    /// limits and results as a download stores them. New rows carry temporary ids until Update
    /// writes them; the relations pass the ids the database assigns on to the child rows.
    /// </summary>
    [DesignerCategory("code")]
    public class MeasurementsDataSet : DataSet
    {
        /// <summary>
        /// Used only to record the exception that makes Update return false.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public MeasurementsDataSet()
        {
            DataSetName = "MeasurementsDataSet";
            // Tables must belong to the set before Relations.Add can link their columns, hence
            // tables first and relations after.
            Tables.Add(AutoTests = new AutoTestsDataTable());
            Tables.Add(Functions = new FunctionsDataTable());
            Tables.Add(Parameters = new ParametersDataTable());
            Tables.Add(Limits = new LimitsDataTable());
            Tables.Add(Results = new ResultsDataTable());
            // Relations.Add in this form also creates constraints: a unique key on the parent
            // column and a foreign key on the child one. While constraints are enforced, as they
            // are by default, a child row whose non-null parent id is absent from the parent table
            // is refused when added.
            Relations.Add("FK_Functions_AutoTests", AutoTests.Columns["AutoTestId"], Functions.Columns["AutoTestId"]);
            Relations.Add("FK_Parameters_Functions", Functions.Columns["FunctionId"], Parameters.Columns["FunctionId"]);
            Relations.Add("FK_Limits_Functions", Functions.Columns["FunctionId"], Limits.Columns["FunctionId"]);
            // Results hang off limits rather than functions, so a result reaches its function only
            // through its limit row.
            Relations.Add("FK_Results_Limits", Limits.Columns["LimitId"], Results.Columns["LimitId"]);
        }

        /// <summary>
        /// Get-only properties, assigned once in the constructor to the same objects that were
        /// added to Tables.
        /// </summary>
        public AutoTestsDataTable AutoTests { get; }
        public FunctionsDataTable Functions { get; }
        public ParametersDataTable Parameters { get; }
        public LimitsDataTable Limits { get; }
        public ResultsDataTable Results { get; }

        /// <summary>
        /// Loads the stored auto tests, so that known test codes are reused.
        /// </summary>
        public void FillAutoTests()
        {
            // Clearing first leaves the table holding just what this read returns; auto test rows
            // added but not yet saved are dropped as well.
            AutoTests.Clear();
            DataAccess.Fill(AutoTests, AutoTestsTA.Adapter.SelectText(null));
        }

        /// <summary>
        /// Writes the new and changed rows, parents first, in one transaction. Returns false, with
        /// the changes still pending, when the database refuses them.
        /// </summary>
        public bool Update()
        {
            // With nothing pending it returns true at once, without opening a transaction.
            if (!HasChanges())
            {
                return true;
            }
            try
            {
                DataAccess.InTransaction((connection, transaction) =>
                {
                    // Each table is written after the one it refers to: functions follow auto
                    // tests, parameters and limits follow functions, and results follow limits.
                    // Swapping them would write child rows before the ids they point at exist.
                    AutoTestsTA.Adapter.WriteChanges(AutoTests, connection, transaction);
                    FunctionsTA.Adapter.WriteChanges(Functions, connection, transaction);
                    ParametersTA.Adapter.WriteChanges(Parameters, connection, transaction);
                    LimitsTA.Adapter.WriteChanges(Limits, connection, transaction);
                    ResultsTA.Adapter.WriteChanges(Results, connection, transaction);
                });
                // Marking the rows unchanged waits until every table has been written; an
                // exception skips this step, so the row states stay as they were for the next
                // Update.
                AcceptChanges();
                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed; the caller learns of the failure only
                // from the false result.
                logger.ErrorException("Saving the measurements failed.", ex);
                return false;
            }
        }

        #region Tables and rows

        public class AutoTestsDataTable : TypedTable<AutoTestsRow>
        {
            public AutoTestsDataTable() : base("AutoTests")
            {
                AddKeyColumn("AutoTestId");
                AddColumn("TestCode", typeof(string));
                AddColumn("InstrumentName", typeof(string));
                AddColumn("Name", typeof(string));
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder makes the table create AutoTestsRow
            /// objects; the row joins the table only when passed to AddAutoTestsRow.
            /// </summary>
            public AutoTestsRow NewAutoTestsRow() => (AutoTestsRow)NewRow();
            public void AddAutoTestsRow(AutoTestsRow row) => Rows.Add(row);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new AutoTestsRow(builder);

            /// <summary>
            /// The auto test of that code on instruments of that name.
            /// </summary>
            public AutoTestsRow Find(string testCode, string instrumentName)
            {
                // Deleted rows are skipped because their current values can't be read; the first
                // match in table order is returned, or null when none matches.
                return this.FirstOrDefault(row => row.RowState != DataRowState.Deleted && Same(row, Columns["TestCode"], testCode)
                                                  && Same(row, Columns["InstrumentName"], instrumentName));
            }
        }

        public class AutoTestsRow : TypedRow
        {
            internal AutoTestsRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// No setter: the key value comes from the key column, not from callers.
            /// </summary>
            public int AutoTestId => Get<int>("AutoTestId");
            public string TestCode { get => Get<string>("TestCode"); set => Set("TestCode", value); }
            public string InstrumentName { get => Get<string>("InstrumentName"); set => Set("InstrumentName", value); }
            public string Name { get => Get<string>("Name"); set => Set("Name", value); }
        }

        public class FunctionsDataTable : TypedTable<FunctionsRow>
        {
            public FunctionsDataTable() : base("Functions")
            {
                AddKeyColumn("FunctionId");
                AddColumn("ApplianceId", typeof(int), false);
                // AutoTestId is optional here; IsAutoTestIdNull on the row tells functions stored
                // without an auto test apart.
                AddColumn("AutoTestId", typeof(int));
                AddColumn("Name", typeof(string), false);
                AddColumn("Status", typeof(short));
            }

            public FunctionsRow NewFunctionsRow() => (FunctionsRow)NewRow();
            public void AddFunctionsRow(FunctionsRow row) => Rows.Add(row);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new FunctionsRow(builder);
        }

        public class FunctionsRow : TypedRow
        {
            internal FunctionsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int FunctionId => Get<int>("FunctionId");
            public int ApplianceId { get => Get<int>("ApplianceId"); set => Set("ApplianceId", value); }
            public int AutoTestId { get => Get<int>("AutoTestId"); set => Set("AutoTestId", value); }
            public string Name { get => Get<string>("Name"); set => Set("Name", value); }
            public short Status { get => Get<short>("Status"); set => Set("Status", value); }
            public bool IsAutoTestIdNull() => IsNull("AutoTestId");
        }

        public class ParametersDataTable : TypedTable<ParametersRow>
        {
            public ParametersDataTable() : base("Parameters")
            {
                AddKeyColumn("ParameterId");
                // FunctionId points at the parent function row; the FK_Parameters_Functions
                // relation ties the two.
                AddColumn("FunctionId", typeof(int), false);
                AddColumn("Name", typeof(string), false);
                AddColumn("Value", typeof(string));
            }

            public ParametersRow NewParametersRow() => (ParametersRow)NewRow();
            public void AddParametersRow(ParametersRow row) => Rows.Add(row);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ParametersRow(builder);
        }

        /// <summary>
        /// The row exposes no ParameterId; the key lives only in the table's key column.
        /// </summary>
        public class ParametersRow : TypedRow
        {
            internal ParametersRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int FunctionId { get => Get<int>("FunctionId"); set => Set("FunctionId", value); }
            public string Name { get => Get<string>("Name"); set => Set("Name", value); }
            public string Value { get => Get<string>("Value"); set => Set("Value", value); }
        }

        public class LimitsDataTable : TypedTable<LimitsRow>
        {
            public LimitsDataTable() : base("Limits")
            {
                AddKeyColumn("LimitId");
                AddColumn("FunctionId", typeof(int), false);
                AddColumn("Name", typeof(string));
                AddColumn("Value1", typeof(string));
                AddColumn("Value2", typeof(string));
            }

            public LimitsRow NewLimitsRow() => (LimitsRow)NewRow();
            public void AddLimitsRow(LimitsRow row) => Rows.Add(row);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new LimitsRow(builder);
        }

        public class LimitsRow : TypedRow
        {
            internal LimitsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int LimitId => Get<int>("LimitId");
            public int FunctionId { get => Get<int>("FunctionId"); set => Set("FunctionId", value); }
            public string Name { get => Get<string>("Name"); set => Set("Name", value); }
            public string Value1 { get => Get<string>("Value1"); set => Set("Value1", value); }
            public string Value2 { get => Get<string>("Value2"); set => Set("Value2", value); }
        }

        public class ResultsDataTable : TypedTable<ResultsRow>
        {
            public ResultsDataTable() : base("Results")
            {
                AddKeyColumn("ResultId");
                // Each result names its limit through LimitId, the child side of
                // FK_Results_Limits.
                AddColumn("LimitId", typeof(int), false);
                AddColumn("Status", typeof(short));
                AddColumn("Value", typeof(string));
                AddColumn("Quantity", typeof(string));
            }

            public ResultsRow NewResultsRow() => (ResultsRow)NewRow();
            public void AddResultsRow(ResultsRow row) => Rows.Add(row);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new ResultsRow(builder);
        }

        /// <summary>
        /// Like ParametersRow, this row has no property for its own key, ResultId.
        /// </summary>
        public class ResultsRow : TypedRow
        {
            internal ResultsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int LimitId { get => Get<int>("LimitId"); set => Set("LimitId", value); }
            public short Status { get => Get<short>("Status"); set => Set("Status", value); }
            public string Value { get => Get<string>("Value"); set => Set("Value", value); }
            public string Quantity { get => Get<string>("Quantity"); set => Set("Quantity", value); }
        }

        #endregion
    }
}

namespace GarreBex.BusinessLayer.DataSetTableAdapters
{
    // The adapters of the measurement tables (MeasurementsDataSet), named after the tables.

    public class AutoTestsTA
    {
        /// <summary>
        /// The arguments give the table name, its key column and then the other columns in the
        /// order AutoTestsDataTable declares them.
        /// </summary>
        internal static readonly TableAdapter Adapter = new TableAdapter("AutoTests", "AutoTestId", "TestCode", "InstrumentName", "Name");
    }

    public class FunctionsTA
    {
        /// <summary>
        /// Same layout: table name, key FunctionId, then the columns of FunctionsDataTable in their
        /// declared order.
        /// </summary>
        internal static readonly TableAdapter Adapter = new TableAdapter("Functions", "FunctionId", "ApplianceId", "AutoTestId", "Name", "Status");
    }

    public class ParametersTA
    {
        /// <summary>
        /// Table name, key ParameterId, then FunctionId, Name and Value as ParametersDataTable
        /// declares them.
        /// </summary>
        internal static readonly TableAdapter Adapter = new TableAdapter("Parameters", "ParameterId", "FunctionId", "Name", "Value");
    }

    public class LimitsTA
    {
        /// <summary>
        /// Table name, key LimitId, then FunctionId, Name, Value1 and Value2 as LimitsDataTable
        /// declares them.
        /// </summary>
        internal static readonly TableAdapter Adapter = new TableAdapter("Limits", "LimitId", "FunctionId", "Name", "Value1", "Value2");
    }

    public class ResultsTA
    {
        /// <summary>
        /// Table name, key ResultId, then LimitId, Status, Value and Quantity as ResultsDataTable
        /// declares them.
        /// </summary>
        internal static readonly TableAdapter Adapter = new TableAdapter("Results", "ResultId", "LimitId", "Status", "Value", "Quantity");
    }
}
