using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace GarreBex.Util
{
    /// <summary>
    /// Row look-ups on (typed) DataTables by column values. Deleted and detached rows are skipped;
    /// values are converted to the column's type before they are compared, text follows the
    /// table's CaseSensitive setting. Arrays are returned with the table's own row type, so a typed
    /// table's result can be cast to its typed row array.
    /// </summary>
    public static class DataTableHelper
    {
        public static DataRow Find(DataTable table, string column, object value)
        {
            return Find(table, new string[] { column }, new object[] { value });
        }

        public static DataRow Find(DataTable table, string[] columns, object[] values)
        {
            foreach (DataRow row in table.Rows)
            {
                if (matches(table, row, columns, values))
                    return row;
            }
            return null;
        }

        public static DataRow[] FindAll(DataTable table, string column, object value)
        {
            return FindAll(table, new string[] { column }, new object[] { value });
        }

        public static DataRow[] FindAll(DataTable table, string[] columns, object[] values)
        {
            List<DataRow> found = new List<DataRow>();
            foreach (DataRow row in table.Rows)
            {
                if (matches(table, row, columns, values))
                    found.Add(row);
            }
            DataRow[] result = (DataRow[])Array.CreateInstance(rowType(table, found), found.Count);
            found.CopyTo(result);
            return result;
        }

        /// <summary>The rows of the table that are marked deleted (not yet saved).</summary>
        public static IEnumerable GetDeletedRows(DataTable table)
        {
            List<DataRow> deleted = new List<DataRow>();
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    deleted.Add(row);
            }
            DataRow[] result = (DataRow[])Array.CreateInstance(rowType(table, deleted), deleted.Count);
            deleted.CopyTo(result);
            return result;
        }

        private static Type rowType(DataTable table, List<DataRow> rows)
        {
            if (rows.Count > 0)
                return rows[0].GetType();
            // An empty array still gets the typed row class when the table can tell it.
            DataRow[] select = table.Select("1 = 0");
            return select.GetType().GetElementType();
        }

        private static bool matches(DataTable table, DataRow row, string[] columns, object[] values)
        {
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                return false;
            for (int i = 0; i < columns.Length; i++)
            {
                DataColumn column = table.Columns[columns[i]];
                object actual = row[column];
                object wanted = values[i];
                if (wanted == null || wanted == DBNull.Value)
                {
                    if (actual != DBNull.Value)
                        return false;
                    continue;
                }
                if (actual == DBNull.Value)
                    return false;
                if (column.DataType == typeof(string))
                {
                    if (string.Compare((string)actual, Convert.ToString(wanted, CultureInfo.InvariantCulture),
                            !table.CaseSensitive, table.Locale) != 0)
                        return false;
                }
                else
                {
                    object converted;
                    try
                    {
                        converted = Convert.ChangeType(wanted, column.DataType, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                    if (!actual.Equals(converted))
                        return false;
                }
            }
            return true;
        }
    }
}
