using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace GarreBex.BusinessLayer.DataLayerControl
{
    /// <summary>
    /// Base of the typed DataSets' tables: typed rows, Count, an int indexer and enumeration of
    /// the rows; Select and the DataTableHelper finders return arrays of the row type.
    /// </summary>
    public abstract class TypedTable<TRow> : DataTable, IEnumerable<TRow> where TRow : DataRow
    {
        protected TypedTable(string tableName) : base(tableName)
        {
        }

        public int Count
        {
            get { return Rows.Count; }
        }

        public TRow this[int index]
        {
            get { return (TRow)Rows[index]; }
        }

        /// <summary>
        /// Adds a column; a key column counts down from -1 so that new rows never take an id of
        /// the database, which replaces it when the row is saved.
        /// </summary>
        protected DataColumn AddColumn(string name, Type type, bool allowNull = true, object defaultValue = null)
        {
            DataColumn column = new DataColumn(name, type);
            column.AllowDBNull = allowNull;
            if (defaultValue != null)
            {
                column.DefaultValue = defaultValue;
            }
            Columns.Add(column);
            return column;
        }

        protected DataColumn AddKeyColumn(string name)
        {
            DataColumn column = AddColumn(name, typeof(int), false);
            column.AutoIncrement = true;
            column.AutoIncrementSeed = -1;
            column.AutoIncrementStep = -1;
            PrimaryKey = new DataColumn[] { column };
            return column;
        }

        protected TRow FindByKey(object key)
        {
            return (TRow)Rows.Find(key);
        }

        protected override Type GetRowType()
        {
            return typeof(TRow);
        }

        public IEnumerator<TRow> GetEnumerator()
        {
            foreach (DataRow row in Rows)
            {
                yield return (TRow)row;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Text equality where null and DBNull match only each other.
        /// </summary>
        protected static bool Same(DataRow row, DataColumn column, object value)
        {
            object stored = row[column];
            if (stored == DBNull.Value || value == null)
            {
                return stored == DBNull.Value && value == null;
            }
            return stored.Equals(value);
        }
    }
}
