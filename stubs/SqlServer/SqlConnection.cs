// SQL Server stand-in (stubs/SqlServer), see SqlServerStandIn.cs: a connection to a database of a file instance,
// carried by a Mono.Data.Sqlite connection.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : DbConnection
    {
        private string connectionString = "";
        private string dataSource = "";
        private string database = SqlServerStandIn.MasterCatalog;
        private string instanceFolder;
        private ConnectionState state = ConnectionState.Closed;
        internal SqliteConnection Inner;
        internal SqlTransaction CurrentTransaction;

        public SqlConnection() { }

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            // Any keyword is accepted, and the value can be changed while the connection is open,
            // unlike SqlClient, which throws for an unknown keyword or a change while open.
            set
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = value ?? "" };
                connectionString = value ?? "";
                dataSource = first(builder, "Data Source", "Server", "Address", "Addr", "Network Address") ?? "";
                database = first(builder, "Initial Catalog", "Database") ?? SqlServerStandIn.MasterCatalog;
            }
        }

        private static string first(DbConnectionStringBuilder builder, params string[] keys)
        {
            object value;
            foreach (string key in keys)
                if (builder.TryGetValue(key, out value) && value != null)
                    return value.ToString();
            return null;
        }

        public override string Database { get { return database; } }
        public override string DataSource { get { return dataSource; } }
        /// <summary>
        /// This gives "SQLite " and the SQLite version, or only "SQLite " when closed, unlike
        /// SqlClient, which gives the SQL Server version and throws while closed.
        /// </summary>
        public override string ServerVersion { get { return "SQLite " + (Inner != null ? Inner.ServerVersion : ""); } }
        public override ConnectionState State { get { return state; } }
        internal bool IsMaster { get { return SqlServerStandIn.IsMaster(database); } }
        internal string InstanceFolder { get { return instanceFolder; } }

        public override void Open()
        {
            if (state == ConnectionState.Open)
                throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
            instanceFolder = SqlServerStandIn.InstanceFolder(dataSource);
            Inner = SqlServerStandIn.OpenDatabase(instanceFolder, database);
            state = ConnectionState.Open;
        }

        public override void Close()
        {
            if (Inner != null)
                Inner.Dispose();
            Inner = null;
            CurrentTransaction = null;
            state = ConnectionState.Closed;
            // USE changes the database of this session only
            ConnectionString = connectionString;
        }

        public override void ChangeDatabase(string databaseName)
        {
            if (string.Equals(databaseName, database, StringComparison.OrdinalIgnoreCase))
                return;
            if (CurrentTransaction != null)
                throw new SqlException(0, "The SQL Server stand-in cannot change the database inside a transaction.");
            SqliteConnection other = SqlServerStandIn.OpenDatabase(instanceFolder, databaseName);
            Inner.Dispose();
            Inner = other;
            database = databaseName;
        }

        public new SqlTransaction BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.Unspecified);
        }

        public new SqlTransaction BeginTransaction(IsolationLevel iso)
        {
            if (state != ConnectionState.Open)
                throw new InvalidOperationException("BeginTransaction requires an open and available Connection.");
            CurrentTransaction = new SqlTransaction(this, Inner.BeginTransaction());
            return CurrentTransaction;
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return BeginTransaction(isolationLevel);
        }

        public new SqlCommand CreateCommand()
        {
            return new SqlCommand { Connection = this };
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }
}
