/*
 * Tests the installer pieces, each test in its own temporary folder whose instance subfolder is
 * named by the process-wide SQLSERVER_STANDIN_DIR variable. The constructor sets that variable,
 * and Dispose clears it and deletes the folder. One test runs InstallExec.exe under mono and
 * checks that no instance folder is made. Another creates the database and compares its stored
 * version and tables with the embedded upgrade scripts. The last one writes the registry in a
 * separate application domain and reads the connection string before and after the database
 * exists.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using GarreBex.Install;
using Microsoft.Win32;
using Xunit;

namespace GarreBex.Install.Tests
{
    public class InstallTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "garrebex-install-" + Guid.NewGuid().ToString("N"));

        public InstallTests()
        {
            Directory.CreateDirectory(folder);
            // Only the variable is set here, not the folder, so the first test can tell from the
            // folder's absence that no database was made.
            Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", Path.Combine(folder, "instance"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", null);
            // The recursive delete also removes the instance and registry subfolders.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// {0} takes the password; the creation test fills it with a literal, and the registry test
        /// expects the stored Pwd value in that place.
        /// </summary>
        private const string Garrebex = @"Data Source=.\GARLEVO;Initial Catalog=garrebex;Persist Security Info=false;User ID=sa;Password={0}";

        [Fact]
        public void InstallExecPrintsOneWhereMonoCannotMapTheAccountName()
        {
            // Main's first step adds a registry access rule for DOMAIN\user; Mono cannot map account names
            // (IdentityNotMappedException), so the catch prints 1 and the database is never touched.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstallExec.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = folder
            };
            // Points the child process's mono registry into the test folder.
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(folder, "registry");
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                // Standard output is read to its end before waiting, so a full pipe cannot block
                // the child; the wait gives up after 60 seconds.
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
                // The process exits with 0, and its printed output, not its exit code, carries the
                // result.
                Assert.Equal("1", output.Trim());
            }
            Assert.False(Directory.Exists(Path.Combine(folder, "instance")));
        }

        [Fact]
        public void CreateScriptsMakeTheDatabaseAtTheUpgradeScriptsVersion()
        {
            // Make returns true when it creates the database.
            Assert.True(CreateDatabase.Program.Make("garrebex"));

            UpgradeScripts scripts;
            // The list of upgrade scripts is an embedded XML resource in the installer assembly.
            using (Stream xml = typeof(UpgradeScripts).Assembly.GetManifestResourceStream("GarreBex.Install.ChangeScripts.UpgradeScripts.xml"))
                scripts = (UpgradeScripts)new XmlSerializer(typeof(UpgradeScripts)).Deserialize(xml);
            // Every listed script must have its file embedded under the ChangeScripts prefix.
            foreach (UpgradeScript script in scripts)
                Assert.NotNull(typeof(UpgradeScripts).Assembly.GetManifestResourceStream("GarreBex.Install.ChangeScripts." + script.GetFileName()));

            using (SqlConnection connection = new SqlConnection(string.Format(Garrebex, "x")))
            {
                connection.Open();
                // the installer's own version query (DatabaseSetup.checkVersion)
                SqlCommand command = new SqlCommand("SELECT VALUE FROM garrebex..AppInfo WHERE property='version'", connection);
                // The stored version must equal the last version in the upgrade list.
                Assert.Equal(scripts.LastVersion, new Version((string)command.ExecuteScalar()));

                string[] tables = { "AppInfo", "Appliances", "Premises", "Projects", "Activities", "PATS", "RepairCodes", "ApplianceProperties",
                    "BusinessSubjects", "Users", "AutoTests", "Functions", "Parameters", "Limits", "Results", "Translations",
                    "DataListGroups", "DataListItems", "CheckBox" };
                foreach (string table in tables)
                {
                    // The query returns a row only when the user table exists, and ExecuteScalar
                    // gives null when there is no row.
                    command.CommandText = "SELECT * FROM dbo.sysobjects WHERE id = object_id(N'[dbo].[" + table + "]') AND OBJECTPROPERTY(id, N'IsUserTable') = 1";
                    Assert.True(command.ExecuteScalar() != null, table + " is missing");
                }
            }
            // A second Make on the same instance returns false because the database already
            // exists.
            Assert.False(CreateDatabase.Program.Make("garrebex"));
        }

        [Fact]
        public void ConnectionStringIsReadFromTheRegistryOnlyWhenItConnects()
        {
            // Mono reads MONO_REGISTRY_PATH once per application domain, so the registry is read in a new one.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(folder, "registry"));
            // The new domain reuses this domain's setup, so it loads the same assemblies, and it
            // reads MONO_REGISTRY_PATH as set on the line above.
            AppDomain domain = AppDomain.CreateDomain("registry", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // DoCallBack runs the static method inside the new domain; results come back only
                // through SetData and GetData.
                domain.DoCallBack(readConnectionString);
                // Before the database exists, the stored string does not connect, so the read does
                // not return it.
                Assert.Equal("", (string)domain.GetData("before"));
                Assert.Equal(string.Format(Garrebex, "secret"), (string)domain.GetData("after"));
            }
            finally
            {
                // Unloading in finally discards the domain even when an assertion fails.
                AppDomain.Unload(domain);
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", null);
            }
        }

        private static void readConnectionString()
        {
            // CreateSubKey opens the key or creates it.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CA\CALink"))
            {
                key.SetValue("ConnectionString", Garrebex);
                key.SetValue("Pwd", "secret");
            }
            // no database yet: the stored string does not connect
            AppDomain.CurrentDomain.SetData("before", DatabaseConnectionUtil.ReadConnectionStringFromRegistry());
            // Creating the database between the two reads is what lets the second read connect and
            // return the formatted string.
            CreateDatabase.Program.Make("garrebex");
            AppDomain.CurrentDomain.SetData("after", DatabaseConnectionUtil.ReadConnectionStringFromRegistry());
        }
    }
}
