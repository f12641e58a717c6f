using System;
using System.IO;
using Xunit;

namespace GarreBex.BusinessLayer.Tests
{
    /// <summary>
    /// A garrebex database made by the SQL Server stand-in from the installer's create scripts in a
    /// temporary instance folder; the business layer's connection string points at it. The folder
    /// is named by a process-wide environment variable, so every test class that uses a database
    /// belongs to the "Database" collection, whose tests never run in parallel.
    /// </summary>
    public class TestDatabase : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "garrebex-bl-" + Guid.NewGuid().ToString("N"));

        public TestDatabase()
        {
            Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", folder);
            CreateDatabase.Program.Make("garrebex");
            Properties.Settings.Default.ConnectionString = @"Data Source=.\GARLEVO;Initial Catalog=garrebex;Integrated Security=True";
            TestResultCollectionCache.ClearCache();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", null);
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Database", DisableParallelization = true)]
    public class DatabaseCollection
    {
    }
}
