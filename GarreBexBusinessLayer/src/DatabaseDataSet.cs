using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using GarreBex.BusinessLayer.DataLayerControl;
using NLog;

namespace GarreBex.BusinessLayer
{
    /// <summary>
    /// The whole database as one exchange document (the data of the compressed import/export
    /// file): one table per database table, with the ids of the database it comes from.
    /// ImportToDatabase adds its records to this database under new ids.
    /// </summary>
    [DesignerCategory("code")]
    public class DatabaseDataSet : DataSet
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Table, key, then the columns: "Name:type" (i int, h smallint, f float, d datetime, text
        /// without a type), "Column>Table" for a reference to another table's record, and "=" at
        /// the start of the columns that identify a record of a list already in the database
        /// (it is then used instead of a new one). Parents come before their children.
        /// </summary>
        private static readonly string[][] schema = {
            new[] { "BusinessSubjects", "SubjectId", "=NameType:i", "=Name", "Description" },
            new[] { "Users", "UserId", "=UserName", "FirstName" },
            new[] { "Activities", "ActivityId", "=Name", "UseCount:i" },
            new[] { "PATS", "PATId", "=Name", "=MI", "=SWVersion", "=SerialNumber", "LastCalibration:d", "=Type" },
            new[] { "RepairCodes", "RepairCodeId", "=RepairCode", "Description", "Price:f" },
            new[] { "Projects", "ProjectId", "Name", "ValidatorId>BusinessSubjects", "CustomerId>BusinessSubjects", "Archived:i" },
            new[] { "Premises", "PremisesId", "Name", "ParentId>Premises", "ProjectId>Projects", "NextPremisesId>Premises", "Archived:i" },
            new[] { "Appliances", "ApplianceId", "ApplianceTag", "ApplianceName", "Appliance2Tag", "Appliance2Name", "TestDate:d",
                    "RetestDate:d", "Location", "Site", "UserId>Users", "Comment", "ActivityId>Activities", "Status:h",
                    "PremisesId>Premises", "PATId>PATS", "PATId2>PATS", "NextApplianceId>Appliances", "Archived:i",
                    "RepairCodeId>RepairCodes", "Attachments" },
            new[] { "ApplianceProperties", "AppliancePropertyId", "ApplianceId>Appliances", "Name", "Value" },
            new[] { "AutoTests", "AutoTestId", "=TestCode", "=InstrumentName", "Name" },
            new[] { "Functions", "FunctionId", "ApplianceId>Appliances", "AutoTestId>AutoTests", "Name", "Status:h" },
            new[] { "Parameters", "ParameterId", "FunctionId>Functions", "Name", "Value" },
            new[] { "Limits", "LimitId", "FunctionId>Functions", "Name", "Value1", "Value2" },
            new[] { "Results", "ResultId", "LimitId>Limits", "Status:h", "Value", "Quantity" },
            new[] { "DataListGroups", "DataListGroupId", "=DataListType", "=Name", "=InstrumentName" },
            new[] { "DataListItems", "DataListItemId", "=DataListGroupId>DataListGroups", "=Name", "Value" },
            new[] { "CheckBox", "CheckBoxId", "DataListItemId>DataListItems", "FunctionIndex:i", "FunctionName", "FunctionCaption",
                    "FunctionGroup", "Ref", "LowerLimit", "UpperLimit", "Status:h", "Result" },
        };

        public DatabaseDataSet()
        {
            DataSetName = "DatabaseDataSet";
            foreach (string[] table in schema)
            {
                DataTable dataTable = Tables.Add(table[0]);
                dataTable.Columns.Add(table[1], typeof(int));
                foreach (string column in table.Skip(2))
                {
                    dataTable.Columns.Add(columnName(column), columnType(column));
                }
            }
            DataTable translations = Tables.Add("Translations");
            translations.Columns.Add("Name");
            translations.Columns.Add("Language");
            translations.Columns.Add("Caption");
        }

        private static string columnName(string spec)
        {
            return spec.TrimStart('=').Split(':', '>')[0];
        }

        private static string parentTable(string spec)
        {
            int i = spec.IndexOf('>');
            return i < 0 ? null : spec.Substring(i + 1);
        }

        private static Type columnType(string spec)
        {
            if (parentTable(spec) != null)
            {
                return typeof(int);
            }
            switch (spec.Contains(':') ? spec.Substring(spec.IndexOf(':') + 1) : string.Empty)
            {
                case "i": return typeof(int);
                case "h": return typeof(short);
                case "f": return typeof(double);
                case "d": return typeof(DateTime);
                default: return typeof(string);
            }
        }

        /// <summary>
        /// Reads every table of another database (the connection string names it) into this
        /// document, with that database's ids, as ImportToDatabase takes them.
        /// </summary>
        public void Fill(string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                foreach (DataTable table in Tables)
                {
                    DataAccess.Load(table, connection, string.Format("SELECT {0} FROM {1}",
                        string.Join(", ", table.Columns.Cast<DataColumn>().Select(column => column.ColumnName)), table.TableName));
                }
            }
            AcceptChanges();
        }

        /// <summary>
        /// Adds every record to the database in one transaction, each under the id the database
        /// gives it, with its references changed to the new ids. A list entry (user, instrument,
        /// repair code, auto test...) that the database already holds is used instead of a copy.
        /// Returns false, with nothing imported, when the database refuses the data.
        /// </summary>
        public bool ImportToDatabase()
        {
            try
            {
                DataAccess.InTransaction((connection, transaction) =>
                {
                    Dictionary<string, Dictionary<int, int>> newIds = new Dictionary<string, Dictionary<int, int>>();
                    foreach (string[] table in schema)
                    {
                        newIds[table[0]] = importTable(table, newIds, connection, transaction);
                    }
                    foreach (DataRow row in Tables["Translations"].Rows)
                    {
                        DataAccess.Execute(connection, transaction, "DELETE FROM Translations WHERE Name = @Name AND Language = @Language",
                            "@Name", row["Name"], "@Language", row["Language"]);
                        DataAccess.Execute(connection, transaction, "INSERT INTO Translations (Name, Language, Caption) VALUES (@Name, @Language, @Caption)",
                            "@Name", row["Name"], "@Language", row["Language"], "@Caption", row["Caption"]);
                    }
                });
                return true;
            }
            catch (Exception ex)
            {
                logger.ErrorException("Importing the database failed.", ex);
                return false;
            }
        }

        private Dictionary<int, int> importTable(string[] table, Dictionary<string, Dictionary<int, int>> newIds,
                                                 SqlConnection connection, SqlTransaction transaction)
        {
            string name = table[0], key = table[1];
            string[] columns = table.Skip(2).ToArray();
            string[] identifying = columns.Where(column => column.StartsWith("=")).ToArray();
            TableAdapter adapter = new TableAdapter(name, key, columns.Select(columnName).ToArray());
            DataTable source = Tables[name];
            Dictionary<int, int> ids = new Dictionary<int, int>();
            newIds[name] = ids;
            DataTable record = source.Clone();
            // Rows that refer to a row of their own table wait until that row has its new id.
            List<DataRow> pending = source.Rows.Cast<DataRow>().Where(row => !row.IsNull(key)).ToList();
            while (pending.Count > 0)
            {
                List<DataRow> ready = pending.Where(row => columns.All(column => parentTable(column) != name
                    || row.IsNull(columnName(column)) || !pending.Any(other => other[key].Equals(row[columnName(column)])))).ToList();
                if (ready.Count == 0)
                {
                    ready = pending.ToList();
                }
                foreach (DataRow row in ready)
                {
                    DataRow copy = record.Rows.Add(row.ItemArray);
                    foreach (string column in columns.Where(column => parentTable(column) != null))
                    {
                        string field = columnName(column);
                        int newId;
                        copy[field] = !row.IsNull(field) && newIds[parentTable(column)].TryGetValue((int)row[field], out newId)
                            ? (object)newId : DBNull.Value;
                    }
                    object existing = identifying.Length == 0 ? null : DataAccess.Scalar(connection, transaction,
                        string.Format("SELECT MIN({0}) FROM {1} WHERE {2}", key, name,
                            string.Join(" AND ", identifying.Select(column => string.Format("(({0} IS NULL AND @{0} IS NULL) OR {0} = @{0})", columnName(column))))),
                        identifying.SelectMany(column => new object[] { "@" + columnName(column), copy[columnName(column)] }).ToArray());
                    if (existing != null && existing != DBNull.Value)
                    {
                        ids[(int)row[key]] = Convert.ToInt32(existing);
                        continue;
                    }
                    adapter.Insert(copy, connection, transaction);
                    ids[(int)row[key]] = (int)copy[key];
                }
                pending.RemoveAll(ready.Contains);
            }
            // A reference to a record of the same table that came later is set now.
            foreach (DataRow row in source.Rows.Cast<DataRow>().Where(row => !row.IsNull(key)))
            {
                foreach (string column in columns.Where(column => parentTable(column) == name && !row.IsNull(columnName(column))))
                {
                    int newId;
                    if (ids.TryGetValue((int)row[columnName(column)], out newId))
                    {
                        DataAccess.Execute(connection, transaction, string.Format("UPDATE {0} SET {1} = @Value WHERE {2} = @Key", name, columnName(column), key),
                            "@Value", newId, "@Key", ids[(int)row[key]]);
                    }
                }
            }
            return ids;
        }
    }
}
