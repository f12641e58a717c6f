// SQL Server stand-in (stubs/SqlServer), see SqlServerStandIn.cs: reads the rows of a command from SQLite. SQLite
// gives whole numbers as Int64; as SQL Server's int they are given as Int32 (only a column declared bigint stays Int64).
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlDataReader : DbDataReader
    {
        private readonly DbDataReader inner;
        private readonly SqliteCommand command;
        private readonly SqlConnection closeConnection;

        internal SqlDataReader(DbDataReader inner, SqliteCommand command, SqlConnection closeConnection)
        {
            this.inner = inner;
            this.command = command;
            this.closeConnection = closeConnection;
        }

        private bool asInt32(int i)
        {
            return inner.GetFieldType(i) == typeof(long) && !string.Equals(inner.GetDataTypeName(i), "bigint", StringComparison.OrdinalIgnoreCase);
        }

        public override object GetValue(int i)
        {
            object v = inner.GetValue(i);
            return v is long && asInt32(i) ? (object)checked((int)(long)v) : v;
        }

        public override Type GetFieldType(int i) { return asInt32(i) ? typeof(int) : inner.GetFieldType(i); }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }

        public override DataTable GetSchemaTable()
        {
            DataTable t = inner.GetSchemaTable();
            if (t != null && t.Columns.Contains("DataType"))
                for (int i = 0; i < t.Rows.Count && i < FieldCount; i++)
                    if (asInt32(i)) t.Rows[i]["DataType"] = typeof(int);
            return t;
        }

        public override void Close()
        {
            inner.Close();
            if (command != null) command.Dispose();
            if (closeConnection != null) closeConnection.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        public override bool Read()
        {
            try { return inner.Read(); }
            catch (SqliteException e) { throw SqlException.From(e); }
        }

        /// <summary>
        /// Only Read turns a SqliteException into a SqlException, so one thrown by NextResult
        /// reaches the caller unchanged, while SqlClient reports server errors as SqlException.
        /// </summary>
        public override bool NextResult() { return inner.NextResult(); }
        public override int Depth { get { return inner.Depth; } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override object this[int i] { get { return GetValue(i); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        /// <summary>
        /// Unlike SqlClient's reader, whose typed getters throw InvalidCastException when the
        /// column holds another type, the getters built on Convert convert the value, so GetInt64
        /// or GetDouble on an int column succeeds, and GetBoolean gives true for any nonzero
        /// number.
        /// </summary>
        public override bool GetBoolean(int i) { return Convert.ToBoolean(GetValue(i)); }
        public override byte GetByte(int i) { return Convert.ToByte(GetValue(i)); }
        public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { return inner.GetBytes(i, fieldOffset, buffer, bufferoffset, length); }
        public override char GetChar(int i) { return inner.GetChar(i); }
        public override long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { return inner.GetChars(i, fieldoffset, buffer, bufferoffset, length); }
        public override string GetDataTypeName(int i) { return inner.GetDataTypeName(i); }
        public override DateTime GetDateTime(int i) { return inner.GetDateTime(i); }
        public override decimal GetDecimal(int i) { return Convert.ToDecimal(GetValue(i)); }
        public override double GetDouble(int i) { return Convert.ToDouble(GetValue(i)); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override float GetFloat(int i) { return Convert.ToSingle(GetValue(i)); }
        public override Guid GetGuid(int i) { return inner.GetGuid(i); }
        public override short GetInt16(int i) { return Convert.ToInt16(GetValue(i)); }
        public override int GetInt32(int i) { return Convert.ToInt32(GetValue(i)); }
        public override long GetInt64(int i) { return Convert.ToInt64(GetValue(i)); }
        public override string GetName(int i) { return inner.GetName(i); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override string GetString(int i) { return inner.GetString(i); }
        public override bool IsDBNull(int i) { return inner.IsDBNull(i); }
    }
}
