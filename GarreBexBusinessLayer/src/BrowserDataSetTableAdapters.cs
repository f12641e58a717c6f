using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GarreBex.BusinessLayer.DataLayerControl;

namespace GarreBex.BusinessLayer.BrowserDataSetTableAdapters
{
    // One adapter per browser table, named after the table. Each knows the database table and the
    // columns it writes; BrowserDataSet.Fill and Update drive them in the right order.

    public class ProjectsTA
    {
        internal static readonly TableAdapter Adapter = new TableAdapter("Projects", "ProjectId",
            "Name", "ValidatorId", "CustomerId", "Archived");
    }

    public class PremisesTA
    {
        internal static readonly TableAdapter Adapter = new TableAdapter("Premises", "PremisesId",
            "Name", "ParentId", "ProjectId", "NextPremisesId", "Archived");

        /// <summary>
        /// New premises in an order where each location comes after the building it belongs to.
        /// </summary>
        internal static List<DataRow> ParentsFirst(BrowserDataSet.PremisesDataTable table)
        {
            return order(table, DataRowState.Added, DataRowVersion.Current);
        }

        /// <summary>
        /// Deleted premises in an order where each location comes before its building.
        /// </summary>
        internal static List<DataRow> ChildrenFirst(BrowserDataSet.PremisesDataTable table)
        {
            List<DataRow> rows = order(table, DataRowState.Deleted, DataRowVersion.Original);
            rows.Reverse();
            return rows;
        }

        private static List<DataRow> order(BrowserDataSet.PremisesDataTable table, DataRowState state, DataRowVersion version)
        {
            List<DataRow> pending = TableAdapter.CopyRows(table).Where(row => row.RowState == state).ToList();
            List<DataRow> others = TableAdapter.CopyRows(table).Where(row => row.RowState != state).ToList();
            List<DataRow> result = new List<DataRow>();
            while (pending.Count > 0)
            {
                // Rows whose parent is not pending any more can go; a cycle is written as it is.
                List<DataRow> ready = pending.Where(row => !pending.Any(parent => parent != row
                    && parent[table.PremisesIdColumn, version].Equals(row[table.ParentIdColumn, version]))).ToList();
                if (ready.Count == 0)
                {
                    ready = pending.ToList();
                }
                result.AddRange(ready);
                pending.RemoveAll(ready.Contains);
            }
            result.AddRange(others);
            return result;
        }
    }

    public class AppliancesTA
    {
        // The database deletes an appliance's properties and measurements with it.
        internal static readonly TableAdapter Adapter = new TableAdapter("Appliances", "ApplianceId",
            "ApplianceTag", "TestDate", "RetestDate", "Location", "UserId", "Comment", "ActivityId", "Status", "PremisesId",
            "PATId", "NextApplianceId", "Archived", "RepairCodeId", "Appliance2Name", "Appliance2Tag", "ApplianceName",
            "Site", "PATId2", "Attachments");

        /// <summary>
        /// Loads appliances with the names of their premises and of the premises' parent.
        /// </summary>
        internal static void Load(DataTable table, SqlConnection connection, string where, params object[] parameters)
        {
            DataAccess.Load(table, connection,
                "SELECT " + Adapter.ColumnList("a") + ", p.Name AS PremisesName, pp.Name AS ParentName FROM Appliances a"
                + " INNER JOIN Premises p ON p.PremisesId = a.PremisesId LEFT JOIN Premises pp ON pp.PremisesId = p.ParentId"
                + " WHERE " + where, parameters);
        }
    }

    public class AppliancePropertiesTA
    {
        internal static readonly TableAdapter Adapter = new TableAdapter("ApplianceProperties", "AppliancePropertyId",
            "ApplianceId", "Name", "Value");
    }

    public class ActivitiesTA
    {
        internal static readonly TableAdapter Adapter = new TableAdapter("Activities", "ActivityId", "Name", "UseCount");
    }

    public class PATSTA
    {
        internal static readonly TableAdapter Adapter = new TableAdapter("PATS", "PATId",
            "Name", "MI", "SWVersion", "SerialNumber", "LastCalibration", "Type");

        /// <summary>
        /// All instruments of the database.
        /// </summary>
        public BrowserDataSet.PATSDataTable GetData()
        {
            BrowserDataSet.PATSDataTable table = new BrowserDataSet.PATSDataTable();
            DataAccess.Fill(table, Adapter.SelectText(null));
            return table;
        }
    }

    public class RepairCodesTA
    {
        internal static readonly TableAdapter Adapter = new TableAdapter("RepairCodes", "RepairCodeId",
            "RepairCode", "Description", "Price");
    }

    public class UsersTA
    {
        internal static readonly TableAdapter Adapter = new TableAdapter("Users", "UserId", "UserName", "FirstName");
    }

    /// <summary>
    /// Customers and validators are rows of one table of business subjects, told apart by
    /// NameType (4 = validator, as the program's BusinessSubjectsNameType has it).
    /// </summary>
    public class BusinessSubjectsTA
    {
        internal const int ValidatorNameType = 4;

        internal static readonly TableAdapter Adapter = new TableAdapter("BusinessSubjects", "SubjectId",
            "NameType", "Name", "Description");
    }
}
