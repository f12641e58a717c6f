using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace GarreBex.Util
{
    /// <summary>
    /// Builds row filter expressions (DataView.RowFilter / BindingSource.Filter syntax).
    /// </summary>
    public static class Database
    {
        /// <summary>
        /// "column = id1 OR column = id2 ..."; an empty list gives a filter that matches no row.
        /// </summary>
        public static string CreateFilter(List<int> ids, string column)
        {
            return CreateFilter(ids, column, DBLogicalOperator.or);
        }

        public static string CreateFilter(List<int> ids, string column, DBLogicalOperator op)
        {
            if (ids == null || ids.Count == 0)
                return "1 = 0";
            StringBuilder sb = new StringBuilder();
            foreach (int id in ids)
            {
                if (sb.Length > 0)
                    sb.Append(operatorText(op));
                sb.AppendFormat("{0} = {1}", quoteColumn(column), id);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Filter for a grid's bound rows: each word of the text must be found (LIKE) in one of the
        /// visible text columns; the words' conditions are joined with the operator. An empty text
        /// gives an empty filter (all rows).
        /// </summary>
        public static string CreateSearchFilter(DataGridView grid, string text, DBLogicalOperator op)
        {
            if (grid == null || string.IsNullOrEmpty(text) || text.Trim().Length == 0)
                return string.Empty;

            // A column's type is that of the bound property; the column's ValueType only when the
            // list does not name it (generated columns leave ValueType empty, even for dates).
            ITypedList list = grid.DataSource as ITypedList;
            PropertyDescriptorCollection properties = list == null ? null : list.GetItemProperties(null);
            List<string> columns = new List<string>();
            foreach (DataGridViewColumn column in grid.Columns)
            {
                PropertyDescriptor property = properties == null || string.IsNullOrEmpty(column.DataPropertyName) ? null : properties.Find(column.DataPropertyName, true);
                Type type = property != null ? property.PropertyType : column.ValueType;
                if (column.Visible && !string.IsNullOrEmpty(column.DataPropertyName)
                    && (type == null || type == typeof(string)))
                    columns.Add(column.DataPropertyName);
            }
            if (columns.Count == 0)
                return string.Empty;

            StringBuilder sb = new StringBuilder();
            foreach (string word in text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string pattern = escapeLike(word);
                StringBuilder part = new StringBuilder();
                foreach (string column in columns)
                {
                    if (part.Length > 0)
                        part.Append(" OR ");
                    part.AppendFormat("{0} LIKE '%{1}%'", quoteColumn(column), pattern);
                }
                if (sb.Length > 0)
                    sb.Append(operatorText(op));
                sb.Append("(").Append(part).Append(")");
            }
            return sb.ToString();
        }

        private static string operatorText(DBLogicalOperator op)
        {
            return op == DBLogicalOperator.and ? " AND " : " OR ";
        }

        private static string quoteColumn(string column)
        {
            return "[" + column.Replace("]", "\\]") + "]";
        }

        /// <summary>Escapes quotes and the LIKE wildcards of a DataColumn expression.</summary>
        private static string escapeLike(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                if (c == '\'')
                    sb.Append("''");
                else if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append('[').Append(c).Append(']');
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
