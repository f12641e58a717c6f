// SQL Server stand-in (stubs/SqlServer), see SqlServerStandIn.cs: a T-SQL command. Its text is translated to
// SQLite statement by statement; USE and the database statements on master are carried out by the instance.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlCommand : DbCommand
    {
        private SqlConnection connection;
        private SqlTransaction transaction;
        private readonly SqlParameterCollection parameters = new SqlParameterCollection();

        public SqlCommand() { CommandTimeout = 30; UpdatedRowSource = UpdateRowSource.Both; }
        public SqlCommand(string cmdText) : this() { CommandText = cmdText; }
        public SqlCommand(string cmdText, SqlConnection connection) : this(cmdText) { this.connection = connection; }
        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction) : this(cmdText, connection) { this.transaction = transaction; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlConnection Connection { get { return connection; } set { connection = value; } }
        protected override DbConnection DbConnection { get { return connection; } set { connection = (SqlConnection)value; } }
        public new SqlTransaction Transaction { get { return transaction != null && transaction.Connection == null ? null : transaction; } set { transaction = value; } }
        protected override DbTransaction DbTransaction { get { return Transaction; } set { transaction = (SqlTransaction)value; } }
        public new SqlParameterCollection Parameters { get { return parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        public new SqlParameter CreateParameter() { return new SqlParameter(); }
        protected override DbParameter CreateDbParameter() { return CreateParameter(); }
        /// <summary>
        /// Does nothing in this stub; SqlClient's Cancel tries to stop the command running on the
        /// server.
        /// </summary>
        public override void Cancel() { }
        /// <summary>
        /// Does nothing in this stub; SqlClient prepares a command with parameters on the server.
        /// </summary>
        public override void Prepare() { }

        public override int ExecuteNonQuery()
        {
            int affected = 0;
            SqliteCommand last = run(s => affected += s.ExecuteNonQuery());
            if (last != null)
                using (last)
                    try
                    {
                        affected += last.ExecuteNonQuery();
                    }
                    catch (SqliteException e)
                    {
                        throw SqlException.From(e);
                    }
            return affected;
        }

        public override object ExecuteScalar()
        {
            using (SqlDataReader reader = ExecuteReader())
                return reader.Read() ? reader.GetValue(0) : null;
        }

        public new SqlDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new SqlDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand last = run(s => s.ExecuteNonQuery());
            try
            {
                DbDataReader inner = last != null ? (DbDataReader)last.ExecuteReader(behavior & ~CommandBehavior.CloseConnection) : new DataTable().CreateDataReader();
                return new SqlDataReader(inner, last, (behavior & CommandBehavior.CloseConnection) != 0 ? connection : null);
            }
            catch (SqliteException e)
            {
                throw SqlException.From(e);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        /// <summary>
        /// Carries out every statement of the text but the last group of SQLite statements, which it returns
        /// as a prepared SQLite command (null when the text ends with a statement of the instance).
        /// </summary>
        private SqliteCommand run(Action<SqliteCommand> execute)
        {
            if (connection == null || connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection. The connection's current state is closed.");
            // This stub refuses stored procedures, which SqlClient runs.
            if (CommandType == CommandType.StoredProcedure)
                throw new SqlException(2812, "The SQL Server stand-in has no stored procedures: " + CommandText);
            List<SqlServerStandIn.Statement> statements = SqlServerStandIn.Translate(CommandText ?? "");
            if (connection.IsMaster)
                SqlServerStandIn.RefreshSysDatabases(connection.Inner, connection.InstanceFolder);
            string group = null;
            try
            {
                foreach (SqlServerStandIn.Statement st in statements)
                {
                    if (st.Kind == null)
                    {
                        group = group == null ? st.Sql : group + ";\n" + st.Sql;
                        continue;
                    }
                    if (group != null)
                        using (SqliteCommand c = sqlite(group))
                            execute(c);
                    group = null;
                    instanceStatement(st);
                }
                return group == null ? null : sqlite(group);
            }
            catch (SqliteException e)
            {
                throw SqlException.From(e);
            }
        }

        private SqliteCommand sqlite(string text)
        {
            SqliteCommand c = connection.Inner.CreateCommand();
            c.CommandText = text;
            c.CommandTimeout = Math.Min(Math.Max(CommandTimeout, 0), 600);
            if (Transaction != null)
                c.Transaction = transaction.Inner;
            foreach (SqlParameter p in parameters)
            {
                // This stub refuses output and return parameters, which SqlClient fills in after
                // execution.
                if (p.Direction == ParameterDirection.Output || p.Direction == ParameterDirection.ReturnValue)
                    throw new SqlException(0, "The SQL Server stand-in has no output parameters: " + p.ParameterName);
                string name = p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName;
                c.Parameters.Add(new SqliteParameter(name, p.Value ?? DBNull.Value));
            }
            return c;
        }

        private void instanceStatement(SqlServerStandIn.Statement st)
        {
            string folder = connection.InstanceFolder;
            string file = SqlServerStandIn.DatabaseFile(folder, st.Database);
            switch (st.Kind)
            {
                case "USE":
                    connection.ChangeDatabase(st.Database);
                    break;
                case "CREATEDB":
                case "ATTACHDB":
                    if (SqlServerStandIn.IsMaster(st.Database) || File.Exists(file))
                        throw new SqlException(1801, "Database '" + st.Database + "' already exists. Choose a different database name.");
                    if (st.Kind == "CREATEDB")
                    {
                        // the files named in ON/LOG ON are not made: the instance keeps its databases in its folder
                        File.Create(file).Dispose();
                        break;
                    }
                    string source = st.File.Trim('\'').Replace('\\', Path.DirectorySeparatorChar);
                    if (!File.Exists(source))
                        throw new SqlException(5120, "Unable to open the physical file \"" + source + "\". Operating system error 2.");
                    // attaching copies the database file into the instance folder
                    File.Copy(source, file);
                    break;
                case "DROPDB":
                    if (File.Exists(file))
                        File.Delete(file);
                    else if (!st.IfExists)
                        throw new SqlException(3701, "Cannot drop the database '" + st.Database + "', because it does not exist or you do not have permission.");
                    break;
            }
        }
    }
}
