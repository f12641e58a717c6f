// SQL Server stand-in (stubs/SqlServer), see SqlServerStandIn.cs: a parameter of a command (input only).
using System.Data.Common;

namespace System.Data.SqlClient
{
    public sealed class SqlParameter : DbParameter
    {
        private SqlDbType sqlDbType = SqlDbType.NVarChar;
        private DbType dbType = DbType.String;

        public SqlParameter() { SourceVersion = DataRowVersion.Current; Direction = ParameterDirection.Input; }
        /// <summary>
        /// SqlClient infers SqlDbType and DbType from the value (an int gives Int), but here they
        /// stay NVarChar and String.
        /// </summary>
        public SqlParameter(string parameterName, object value) : this() { ParameterName = parameterName; Value = value; }
        public SqlParameter(string parameterName, SqlDbType dbType) : this() { ParameterName = parameterName; SqlDbType = dbType; }
        public SqlParameter(string parameterName, SqlDbType dbType, int size) : this(parameterName, dbType) { Size = size; }
        public SqlParameter(string parameterName, SqlDbType dbType, int size, string sourceColumn) : this(parameterName, dbType, size) { SourceColumn = sourceColumn; }

        public override string ParameterName { get; set; }
        public override object Value { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }

        public SqlDbType SqlDbType
        {
            get { return sqlDbType; }
            set { sqlDbType = value; dbType = toDbType(value); }
        }

        public override DbType DbType
        {
            get { return dbType; }
            // Setting DbType leaves SqlDbType as it was, whereas in SqlClient it also sets the
            // matching SqlDbType.
            set { dbType = value; }
        }

        public override void ResetDbType()
        {
            SqlDbType = SqlDbType.NVarChar;
        }

        private static DbType toDbType(SqlDbType t)
        {
            switch (t)
            {
                case SqlDbType.Int: return DbType.Int32;
                case SqlDbType.SmallInt: return DbType.Int16;
                case SqlDbType.TinyInt: return DbType.Byte;
                case SqlDbType.BigInt: return DbType.Int64;
                case SqlDbType.Bit: return DbType.Boolean;
                case SqlDbType.Float: return DbType.Double;
                case SqlDbType.Real: return DbType.Single;
                case SqlDbType.Decimal: case SqlDbType.Money: return DbType.Decimal;
                case SqlDbType.DateTime: case SqlDbType.SmallDateTime: return DbType.DateTime;
                case SqlDbType.UniqueIdentifier: return DbType.Guid;
                case SqlDbType.VarBinary: case SqlDbType.Image: case SqlDbType.Binary: return DbType.Binary;
                default: return DbType.String;
            }
        }
    }
}
