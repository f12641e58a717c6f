using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace GarreBex.BusinessLayer.DataLayerControl
{
    /// <summary>
    /// Connection and commands of the typed DataSets' adapters. The connection string is the one of
    /// the business layer's settings. Parameters are given as name/value pairs, e.g.
    /// ("@ApplianceId", 5); a null value is sent as DBNull.
    /// </summary>
    public static class DataAccess
    {
        public static SqlConnection OpenConnection()
        {
            SqlConnection connection = new SqlConnection(Properties.Settings.Default.ConnectionString);
            connection.Open();
            return connection;
        }

        public static SqlCommand CreateCommand(SqlConnection connection, SqlTransaction transaction, string sql, params object[] parameters)
        {
            SqlCommand command = new SqlCommand(sql, connection);
            command.Transaction = transaction;
            for (int i = 0; i + 1 < parameters.Length; i += 2)
            {
                command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
            }
            return command;
        }

        public static int Execute(SqlConnection connection, SqlTransaction transaction, string sql, params object[] parameters)
        {
            using (SqlCommand command = CreateCommand(connection, transaction, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        public static object Scalar(SqlConnection connection, SqlTransaction transaction, string sql, params object[] parameters)
        {
            using (SqlCommand command = CreateCommand(connection, transaction, sql, parameters))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Appends the rows of a query to a table. Result columns are matched to table columns by
        /// name (others are ignored) and converted to the column's type. The rows stay Added; the
        /// caller accepts them when the whole fill is done.
        /// </summary>
        public static void Load(DataTable table, SqlConnection connection, string sql, params object[] parameters)
        {
            using (SqlCommand command = CreateCommand(connection, null, sql, parameters))
            using (SqlDataReader reader = command.ExecuteReader())
            {
                DataColumn[] columns = new DataColumn[reader.FieldCount];
                for (int i = 0; i < columns.Length; i++)
                {
                    columns[i] = table.Columns[reader.GetName(i)];
                }
                while (reader.Read())
                {
                    DataRow row = table.NewRow();
                    for (int i = 0; i < columns.Length; i++)
                    {
                        if (columns[i] != null)
                        {
                            row[columns[i]] = reader.IsDBNull(i) ? DBNull.Value : reader.GetValue(i);
                        }
                    }
                    table.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Opens a connection, loads the query into the table and accepts the rows.
        /// </summary>
        public static void Fill(DataTable table, string sql, params object[] parameters)
        {
            using (SqlConnection connection = OpenConnection())
            {
                Load(table, connection, sql, parameters);
            }
            table.AcceptChanges();
        }

        /// <summary>
        /// Runs a write in one transaction. Any exception rolls it back and is passed on.
        /// </summary>
        public static void InTransaction(Action<SqlConnection, SqlTransaction> write)
        {
            using (SqlConnection connection = OpenConnection())
            {
                SqlTransaction transaction = connection.BeginTransaction();
                try
                {
                    write(connection, transaction);
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// Writes the changes of one DataTable to the database table with the same column names:
    /// INSERT (the identity the database assigns is written back into the key column, and the
    /// DataSet's relations cascade it to the child rows), UPDATE and DELETE by key. Columns not
    /// named (display columns filled by a join) are only read.
    /// </summary>
    public class TableAdapter
    {
        private readonly string tableName;
        private readonly string keyColumn;
        private readonly string[] columns;

        public TableAdapter(string tableName, string keyColumn, params string[] columns)
        {
            this.tableName = tableName;
            this.keyColumn = keyColumn;
            this.columns = columns;
        }

        public string TableName
        {
            get { return tableName; }
        }

        public string KeyColumn
        {
            get { return keyColumn; }
        }

        /// <summary>
        /// "SELECT key, columns FROM table" followed by the optional WHERE condition.
        /// </summary>
        public string SelectText(string where)
        {
            return string.Format("SELECT {0} FROM {1}{2}", ColumnList(null), tableName,
                string.IsNullOrEmpty(where) ? string.Empty : " WHERE " + where);
        }

        /// <summary>
        /// The key and the written columns, each prefixed with the table alias when one is given.
        /// </summary>
        public string ColumnList(string alias)
        {
            string prefix = alias == null ? string.Empty : alias + ".";
            return prefix + keyColumn + ", " + prefix + string.Join(", " + prefix, columns);
        }

        public void Load(DataTable table, SqlConnection connection, string where, params object[] parameters)
        {
            DataAccess.Load(table, connection, SelectText(where), parameters);
        }

        /// <summary>
        /// Inserts the Added rows and updates the Modified rows in the given order.
        /// </summary>
        public void WriteRowChanges(IEnumerable<DataRow> rows, SqlConnection connection, SqlTransaction transaction)
        {
            foreach (DataRow row in rows)
            {
                if (row.RowState == DataRowState.Added)
                {
                    Insert(row, connection, transaction);
                }
                else if (row.RowState == DataRowState.Modified)
                {
                    Update(row, connection, transaction);
                }
            }
        }

        public void WriteChanges(DataTable table, SqlConnection connection, SqlTransaction transaction)
        {
            WriteRowChanges(CopyRows(table), connection, transaction);
        }

        public void DeleteRows(IEnumerable<DataRow> rows, SqlConnection connection, SqlTransaction transaction)
        {
            foreach (DataRow row in rows)
            {
                if (row.RowState == DataRowState.Deleted)
                {
                    Delete(row[keyColumn, DataRowVersion.Original], connection, transaction);
                }
            }
        }

        public void WriteDeletes(DataTable table, SqlConnection connection, SqlTransaction transaction)
        {
            DeleteRows(CopyRows(table), connection, transaction);
        }

        public void Insert(DataRow row, SqlConnection connection, SqlTransaction transaction)
        {
            string sql = string.Format("INSERT INTO {0} ({1}) VALUES (@{2})", tableName,
                string.Join(", ", columns), string.Join(", @", columns));
            DataAccess.Execute(connection, transaction, sql, values(row));
            object id = DataAccess.Scalar(connection, transaction, "SELECT SCOPE_IDENTITY()");
            bool readOnly = row.Table.Columns[keyColumn].ReadOnly;
            row.Table.Columns[keyColumn].ReadOnly = false;
            row[keyColumn] = Convert.ToInt32(id);
            row.Table.Columns[keyColumn].ReadOnly = readOnly;
        }

        public void Update(DataRow row, SqlConnection connection, SqlTransaction transaction)
        {
            string[] assignments = Array.ConvertAll(columns, column => column + " = @" + column);
            string sql = string.Format("UPDATE {0} SET {1} WHERE {2} = @Original_{2}", tableName,
                string.Join(", ", assignments), keyColumn);
            List<object> parameters = new List<object>(values(row));
            parameters.Add("@Original_" + keyColumn);
            parameters.Add(row[keyColumn, DataRowVersion.Original]);
            DataAccess.Execute(connection, transaction, sql, parameters.ToArray());
        }

        /// <summary>
        /// Deletes one record by key. Adapters of tables whose records own rows of other tables
        /// override it to delete those first.
        /// </summary>
        public virtual void Delete(object key, SqlConnection connection, SqlTransaction transaction)
        {
            DataAccess.Execute(connection, transaction,
                string.Format("DELETE FROM {0} WHERE {1} = @{1}", tableName, keyColumn), "@" + keyColumn, key);
        }

        private object[] values(DataRow row)
        {
            object[] result = new object[columns.Length * 2];
            for (int i = 0; i < columns.Length; i++)
            {
                result[2 * i] = "@" + columns[i];
                result[2 * i + 1] = row[columns[i]];
            }
            return result;
        }

        /// <summary>
        /// The rows are copied first because writing the key back can reorder the table's rows.
        /// </summary>
        public static DataRow[] CopyRows(DataTable table)
        {
            DataRow[] rows = new DataRow[table.Rows.Count];
            table.Rows.CopyTo(rows, 0);
            return rows;
        }
    }
}
