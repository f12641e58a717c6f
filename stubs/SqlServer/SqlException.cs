// SQL Server stand-in (stubs/SqlServer), see SqlServerStandIn.cs: the error of a command or login, with the SQL
// Server error number where the stand-in knows it (4060 no such database, 1801 database exists, 3701 cannot drop,
// 5120 file not found, 2627 unique key, 547 foreign key, 515 NULL into NOT NULL, 0 otherwise).
using System.Data.Common;

namespace System.Data.SqlClient
{
    [Serializable]
    public sealed class SqlException : DbException
    {
        private readonly int number;

        internal SqlException(int number, string message, Exception inner = null) : base(message, inner)
        {
            this.number = number;
        }

        public int Number { get { return number; } }

        /// <summary>Turns an error of SQLite into the SqlException SQL Server would give.</summary>
        internal static SqlException From(Exception e)
        {
            string m = e.Message;
            int n = m.Contains("UNIQUE constraint") ? 2627 : m.Contains("FOREIGN KEY constraint") ? 547 : m.Contains("NOT NULL constraint") ? 515 : 0;
            return new SqlException(n, m, e);
        }
    }
}
