/*
 * Loads the data lists of one list type into three related tables (groups, their items and each
 * item's checks) over one connection, then narrows them to a plug-in's instrument and fills
 * missing check captions. AcceptChanges then makes that state the baseline, so only later edits
 * count as changes. New groups go through addGroup, which saves at once with Update. Update writes
 * all three tables in one transaction through the static adapters, and accepts the changes only
 * when every write succeeded. Keys of unsaved rows count down from -1, as set up by AddKeyColumn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using GarreBex.BusinessLayer.DataLayerControl;
using GarreBex.BusinessLayer.DataListsDataSetTableAdapters;
using GarreBex.InstrumentPlugins.Interfaces;
using NLog;

namespace GarreBex.BusinessLayer
{
    /// <summary>
    /// The data lists of one list type (e.g. sites, users, check-box results) for one instrument
    /// family: groups, their items and, for check-box lists, the checks of each item.
    /// </summary>
    [DesignerCategory("code")]
    public class DataListsDataSet : DataSet
    {
        /// <summary>
        /// Shared by every instance; in the code shown only Update's failure path writes to it.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public DataListsDataSet()
        {
            DataSetName = "DataListsDataSet";
            // The tables must be in the set before the relations, which take columns of tables
            // already added.
            Tables.Add(DataListGroups = new DataListGroupsDataTable());
            Tables.Add(DataListItems = new DataListItemsDataTable());
            Tables.Add(CheckBox = new CheckBoxDataTable());
            // GetChildRows, GetParentRow and SetParentRow in the row classes look these relations
            // up by these names, so a rename must be made in both places.
            Relations.Add("FK_DataListGroups_DataListItems", DataListGroups.Columns["DataListGroupId"], DataListItems.Columns["DataListGroupId"]);
            Relations.Add("FK_DataListItems_CheckBox", DataListItems.Columns["DataListItemId"], CheckBox.Columns["DataListItemId"]);
        }

        public DataListGroupsDataTable DataListGroups { get; }
        public DataListItemsDataTable DataListItems { get; }
        public CheckBoxDataTable CheckBox { get; }

        /// <summary>
        /// Loads the groups of a list type that belong to the plug-in's instrument (all groups of
        /// the type without a plug-in), with their items and checks. New groups get the list type.
        /// </summary>
        public static DataListsDataSet Create(string dataListTypeName, IInstrumentPlugin plugin)
        {
            DataListsDataSet dataSet = new DataListsDataSet();
            // Rows made later by addGroup take the list type from this default without setting it;
            // loaded rows keep their stored value.
            dataSet.DataListGroups.Columns["DataListType"].DefaultValue = dataListTypeName;
            // Subquery text shared by the item and check loads, so both stay limited to the groups
            // of this list type through the same @DataListType parameter.
            const string groups = "SELECT DataListGroupId FROM DataListGroups WHERE DataListType = @DataListType";
            using (SqlConnection connection = DataAccess.OpenConnection())
            {
                // Parents load before children, so each item's group and each check's item is
                // already in the set when it arrives.
                DataListGroupsTA.Adapter.Load(dataSet.DataListGroups, connection, "DataListType = @DataListType", "@DataListType", dataListTypeName);
                DataListItemsTA.Adapter.Load(dataSet.DataListItems, connection, "DataListGroupId IN (" + groups + ")", "@DataListType", dataListTypeName);
                CheckBoxTA.Adapter.Load(dataSet.CheckBox, connection,
                    "DataListItemId IN (SELECT DataListItemId FROM DataListItems WHERE DataListGroupId IN (" + groups + "))",
                    "@DataListType", dataListTypeName);
            }
            // Without a plug-in every group of the list type is kept, including groups with no
            // instrument name.
            if (plugin != null)
            {
                // The snapshot keeps the enumeration apart from the deletes it triggers.
                foreach (DataListGroupsRow group in dataSet.DataListGroups.Where(row => !belongsTo(row, plugin.Name)).ToArray())
                {
                    // Removing a group removes its items and checks through the relations.
                    group.Delete();
                }
            }
            // Translations for the current UI culture, keyed by function name.
            Dictionary<string, string> captions = TestLocalization.GetTranslations(CultureInfo.CurrentUICulture.Name);
            // Deleted rows are skipped because reading their columns throws; only captions that
            // are still null are filled.
            foreach (CheckBoxRow row in dataSet.CheckBox.Where(row => row.RowState != DataRowState.Deleted && row.IsNull("FunctionCaption")))
            {
                string caption;
                // A function name with a translation takes that caption, one without keeps its own
                // name as caption, and a null name leaves the caption null, which Set stores as
                // DBNull.
                row.FunctionCaption = row.FunctionName != null && captions.TryGetValue(row.FunctionName, out caption) ? caption : row.FunctionName;
            }
            // The deletions of other instruments' groups and the filled captions become part of
            // the baseline, so Update never writes them to the database.
            dataSet.AcceptChanges();
            return dataSet;
        }

        /// <summary>
        /// A group belongs to an instrument of its name; groups of the CA6155 family are kept
        /// under the family name.
        /// </summary>
        private static bool belongsTo(DataListGroupsRow group, string instrumentName)
        {
            // A group with no instrument name matches no instrument. For example, a group stored
            // as "CA6155" matches an instrument named "CA6155A", but a group named "CA6155A" does
            // not match an instrument named "CA6155".
            return !group.IsInstrumentNameNull()
                && (group.InstrumentName == instrumentName
                    || (group.InstrumentName == "CA6155" && instrumentName != null && instrumentName.StartsWith("CA6155")));
        }

        /// <summary>
        /// The base name with the first number no group has, e.g. "Group 1".
        /// </summary>
        public string GetNewGroupName(string baseName)
        {
            string name;
            // The counter starts at 1 and the first free number wins, gaps included: with only
            // "Group 2" present, "Group" gives "Group 1"; with "Group 1" and "Group 2" present it
            // gives "Group 3".
            int i = 0;
            do
            {
                name = string.Format("{0} {1}", baseName, ++i);
            } while (DataListGroups.Any(row => row.RowState != DataRowState.Deleted && row.Name == name));
            return name;
        }

        /// <summary>
        /// Adds and saves a new group for the plug-in's instrument, named after the base name with
        /// the first free number.
        /// </summary>
        public DataListGroupsRow AddDataListGroup(string name, IInstrumentPlugin plugin)
        {
            // The name always gets a number, even when the base name itself is unused.
            return addGroup(GetNewGroupName(name), plugin);
        }

        /// <summary>
        /// The group of that name for the plug-in's instrument; it is added and saved when there
        /// is none, so that items received again can be recognised.
        /// </summary>
        public DataListGroupsRow CreateDataListGroup(string name, IInstrumentPlugin plugin)
        {
            // Only the name is matched, not the instrument, so after a Create without a plug-in a
            // group of another instrument can be returned.
            return DataListGroups.FirstOrDefault(row => row.RowState != DataRowState.Deleted && row.Name == name)
                ?? addGroup(name, plugin);
        }

        private DataListGroupsRow addGroup(string name, IInstrumentPlugin plugin)
        {
            DataListGroupsRow row = DataListGroups.NewDataListGroupsRow();
            row.Name = name;
            // With no plug-in, InstrumentName stays DBNull, and belongsTo will not match this
            // group for any plug-in in a later Create.
            row.InstrumentName = plugin?.Name;
            DataListGroups.AddDataListGroupsRow(row);
            // Update saves every pending change of the whole set, not just this row. The row is
            // returned whether or not the save succeeded; on failure it stays Added with its
            // negative id.
            Update();
            return row;
        }

        /// <summary>
        /// Writes every pending change in one transaction: deletions children first, insertions
        /// and updates parents first. Returns false, with the changes still pending, on failure.
        /// </summary>
        public bool Update()
        {
            // Nothing changed means nothing to write, and no transaction is opened.
            if (!HasChanges())
            {
                return true;
            }
            try
            {
                DataAccess.InTransaction((connection, transaction) =>
                {
                    // Deleting children first means no row is removed while rows of a child table
                    // still refer to it. Writing parents first means no row is added before its
                    // parent.
                    CheckBoxTA.Adapter.WriteDeletes(CheckBox, connection, transaction);
                    DataListItemsTA.Adapter.WriteDeletes(DataListItems, connection, transaction);
                    DataListGroupsTA.Adapter.WriteDeletes(DataListGroups, connection, transaction);
                    DataListGroupsTA.Adapter.WriteChanges(DataListGroups, connection, transaction);
                    DataListItemsTA.Adapter.WriteChanges(DataListItems, connection, transaction);
                    CheckBoxTA.Adapter.WriteChanges(CheckBox, connection, transaction);
                });
                // This runs only when the whole transaction returned. After an exception every row
                // keeps its state, so a later Update writes the same changes again.
                AcceptChanges();
                return true;
            }
            catch (Exception ex)
            {
                logger.ErrorException("Saving the data lists failed.", ex);
                return false;
            }
        }

        #region Tables and rows

        public class DataListGroupsDataTable : TypedTable<DataListGroupsRow>
        {
            public DataListGroupsDataTable() : base("DataListGroups")
            {
                // DataListType has no default here; Create sets it per list type.
                AddKeyColumn("DataListGroupId");
                AddColumn("DataListType", typeof(string));
                AddColumn("Name", typeof(string));
                AddColumn("InstrumentName", typeof(string));
            }

            /// <summary>
            /// NewRow builds the row through NewRowFromBuilder below, so the cast holds. The row
            /// joins the table only through AddDataListGroupsRow.
            /// </summary>
            public DataListGroupsRow NewDataListGroupsRow() => (DataListGroupsRow)NewRow();
            public void AddDataListGroupsRow(DataListGroupsRow row) => Rows.Add(row);
            /// <summary>
            /// Uses the primary key that AddKeyColumn set.
            /// </summary>
            public DataListGroupsRow FindByDataListGroupId(int dataListGroupId) => FindByKey(dataListGroupId);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DataListGroupsRow(builder);
        }

        public class DataListGroupsRow : TypedRow
        {
            internal DataListGroupsRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Read-only; negative while the group is unsaved.
            /// </summary>
            public int DataListGroupId => Get<int>("DataListGroupId");
            /// <summary>
            /// Setting null stores DBNull, and DBNull reads back as null.
            /// </summary>
            public string Name { get => Get<string>("Name"); set => Set("Name", value); }
            public string InstrumentName { get => Get<string>("InstrumentName"); set => Set("InstrumentName", value); }
            public bool IsInstrumentNameNull() => IsNull("InstrumentName");
            /// <summary>
            /// Items of this group through the relation made in the DataListsDataSet constructor.
            /// </summary>
            public DataListItemsRow[] GetDataListItemsRows() => (DataListItemsRow[])GetChildRows("FK_DataListGroups_DataListItems");
        }

        public class DataListItemsDataTable : TypedTable<DataListItemsRow>
        {
            public DataListItemsDataTable() : base("DataListItems")
            {
                AddKeyColumn("DataListItemId");
                AddColumn("DataListGroupId", typeof(int));
                AddColumn("Name", typeof(string));
                AddColumn("Value", typeof(string));
            }

            public DataListItemsRow NewDataListItemsRow() => (DataListItemsRow)NewRow();
            public void AddDataListItemsRow(DataListItemsRow row) => Rows.Add(row);
            public DataListItemsRow FindByDataListItemId(int dataListItemId) => FindByKey(dataListItemId);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new DataListItemsRow(builder);
        }

        public class DataListItemsRow : TypedRow
        {
            internal DataListItemsRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int DataListItemId => Get<int>("DataListItemId");
            /// <summary>
            /// The column allows DBNull, and reading it then throws StrongTypingException.
            /// </summary>
            public int DataListGroupId { get => Get<int>("DataListGroupId"); set => Set("DataListGroupId", value); }
            public string Name { get => Get<string>("Name"); set => Set("Name", value); }
            public string Value { get => Get<string>("Value"); set => Set("Value", value); }
            public bool IsValueNull() => IsNull("Value");

            /// <summary>
            /// Setting the parent writes that group's DataListGroupId into this item.
            /// </summary>
            public DataListGroupsRow DataListGroupsRow
            {
                get => (DataListGroupsRow)GetParentRow("FK_DataListGroups_DataListItems");
                set => SetParentRow(value, Table.ParentRelations["FK_DataListGroups_DataListItems"]);
            }
        }

        /// <summary>
        /// Unlike the other two tables, this one offers no typed find by key.
        /// </summary>
        public class CheckBoxDataTable : TypedTable<CheckBoxRow>
        {
            public CheckBoxDataTable() : base("CheckBox")
            {
                AddKeyColumn("CheckBoxId");
                AddColumn("DataListItemId", typeof(int));
                AddColumn("FunctionIndex", typeof(int));
                AddColumn("FunctionName", typeof(string));
                AddColumn("FunctionCaption", typeof(string));
                AddColumn("FunctionGroup", typeof(string));
                AddColumn("Ref", typeof(string));
                AddColumn("LowerLimit", typeof(string));
                AddColumn("UpperLimit", typeof(string));
                AddColumn("Status", typeof(short));
                AddColumn("Result", typeof(string));
            }

            public CheckBoxRow NewCheckBoxRow() => (CheckBoxRow)NewRow();
            public void AddCheckBoxRow(CheckBoxRow row) => Rows.Add(row);
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CheckBoxRow(builder);
        }

        public class CheckBoxRow : TypedRow
        {
            internal CheckBoxRow(DataRowBuilder builder) : base(builder)
            {
            }

            public int DataListItemId { get => Get<int>("DataListItemId"); set => Set("DataListItemId", value); }
            public int FunctionIndex { get => Get<int>("FunctionIndex"); set => Set("FunctionIndex", value); }
            public string FunctionName { get => Get<string>("FunctionName"); set => Set("FunctionName", value); }
            public string FunctionCaption { get => Get<string>("FunctionCaption"); set => Set("FunctionCaption", value); }
            public string FunctionGroup { get => Get<string>("FunctionGroup"); set => Set("FunctionGroup", value); }
            public string Ref { get => Get<string>("Ref"); set => Set("Ref", value); }
            public string LowerLimit { get => Get<string>("LowerLimit"); set => Set("LowerLimit", value); }
            public string UpperLimit { get => Get<string>("UpperLimit"); set => Set("UpperLimit", value); }
            /// <summary>
            /// The int and short properties throw StrongTypingException on DBNull; among the check
            /// columns only FunctionGroup has its own null test here, and IsNull covers the rest.
            /// </summary>
            public short Status { get => Get<short>("Status"); set => Set("Status", value); }
            public string Result { get => Get<string>("Result"); set => Set("Result", value); }
            public bool IsFunctionGroupNull() => IsNull("FunctionGroup");

            /// <summary>
            /// Setting the parent writes that item's DataListItemId into this check.
            /// </summary>
            public DataListItemsRow DataListItemsRow
            {
                get => (DataListItemsRow)GetParentRow("FK_DataListItems_CheckBox");
                set => SetParentRow(value, Table.ParentRelations["FK_DataListItems_CheckBox"]);
            }
        }

        #endregion
    }
}

namespace GarreBex.BusinessLayer.DataListsDataSetTableAdapters
{
    /// <summary>
    /// Each adapter is a single static instance shared by every DataListsDataSet. It is built from
    /// the table name, the key column, then the other columns, listed in the order the matching
    /// table declares them.
    /// </summary>
    public class DataListGroupsTA
    {
        internal static readonly TableAdapter Adapter = new TableAdapter("DataListGroups", "DataListGroupId", "DataListType", "Name", "InstrumentName");
    }

    public class DataListItemsTA
    {
        internal static readonly TableAdapter Adapter = new TableAdapter("DataListItems", "DataListItemId", "DataListGroupId", "Name", "Value");
    }

    public class CheckBoxTA
    {
        internal static readonly TableAdapter Adapter = new TableAdapter("CheckBox", "CheckBoxId", "DataListItemId", "FunctionIndex",
            "FunctionName", "FunctionCaption", "FunctionGroup", "Ref", "LowerLimit", "UpperLimit", "Status", "Result");
    }
}
