// SQL Server stand-in (stubs/SqlServer): the command that makes a database the way the installer would. On the
// master database of the instance it runs CREATE DATABASE, then the create scripts embedded in GarreBex.Install in
// the installer's order (CreateTables, InsertData, CreateStoredProcedures, CreateFunctions), each prefixed with
// USE <database>, split into batches on GO + CRLF and run in one transaction, as DatabaseSetup does.
// Usage: CreateDatabase [database]   (default garrebex; instance folder: SQLSERVER_STANDIN_DIR)
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;
using GarreBex.Install;

namespace CreateDatabase
{
    public static class Program
    {
        public static readonly string[] Scripts = { "CreateTables", "InsertData", "CreateStoredProcedures", "CreateFunctions" };
        const string Server = @"Data Source=.\GARLEVO;Initial Catalog={0};Persist Security Info=false;User ID=sa";

        public static int Main(string[] args)
        {
            string database = args.Length > 0 ? args[0] : "garrebex";
            try
            {
                Console.WriteLine(Make(database) ? "Made database " + database + "." : "Database " + database + " exists.");
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Making database " + database + " failed: " + e.Message);
                return 1;
            }
        }

        /// <summary>Makes the database unless it exists; true when it was made.</summary>
        public static bool Make(string database)
        {
            using (SqlConnection master = new SqlConnection(string.Format(Server, "master")))
            {
                master.Open();
                SqlCommand exists = new SqlCommand("select count(*) from master..sysdatabases where name=@name", master);
                exists.Parameters.AddWithValue("@name", database);
                if (Convert.ToInt32(exists.ExecuteScalar()) > 0)
                    return false;
                new SqlCommand("CREATE DATABASE " + database, master).ExecuteNonQuery();
            }
            using (SqlConnection connection = new SqlConnection(string.Format(Server, database)))
            {
                connection.Open();
                foreach (string name in Scripts)
                {
                    string script = "USE " + database + "\r\nGO\r\n" + read("GarreBex.Install.CreateScripts." + name + ".sql");
                    using (SqlTransaction transaction = connection.BeginTransaction())
                    {
                        foreach (string batch in Regex.Split(script, "GO\r\n", RegexOptions.IgnoreCase))
                            if (batch.Length > 0)
                                new SqlCommand(batch, connection, transaction).ExecuteNonQuery();
                        transaction.Commit();
                    }
                }
            }
            return true;
        }

        static string read(string resource)
        {
            using (StreamReader reader = new StreamReader(typeof(DatabaseSetup).Assembly.GetManifestResourceStream(resource)))
                return reader.ReadToEnd();
        }
    }
}
