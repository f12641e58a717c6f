// SQL Server stand-in (stubs/SqlServer), see SqlServerStandIn.cs: a transaction, carried by a SQLite transaction.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public sealed class SqlTransaction : DbTransaction
    {
        private SqlConnection connection;
        internal SqliteTransaction Inner;

        internal SqlTransaction(SqlConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        // after Commit or Rollback the transaction has no connection any more, and commands no longer use it
        public new SqlConnection Connection { get { return connection; } }
        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return IsolationLevel.ReadCommitted; } }

        public override void Commit()
        {
            Inner.Commit();
            done();
        }

        public override void Rollback()
        {
            Inner.Rollback();
            done();
        }

        protected override void Dispose(bool disposing)
        {
            // a transaction left without Commit is rolled back
            if (disposing && connection != null)
                Rollback();
            base.Dispose(disposing);
        }

        private void done()
        {
            if (connection != null && connection.CurrentTransaction == this)
                connection.CurrentTransaction = null;
            connection = null;
        }
    }
}
