/*
 * Installs or upgrades the application's SQL Server database. The static constructor reads the
 * connection template and password from HKLM, seeding defaults when they are missing, and builds
 * an application-catalog and a master-catalog connection string. Setup then finds a working
 * password, prompting through PasswordRequirement if needed, checks whether the catalog exists and
 * tries to attach existing data files. When neither works it creates the database and runs the
 * embedded create scripts; otherwise it compares the AppInfo version with the upgrade scripts and
 * runs the newer ones. Most work shares one static SqlConnection and SqlCommand, whose connection
 * string is switched between master and the application catalog, so the order of calls matters.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Data.SqlClient;
using System.Reflection;
using Microsoft.Win32;

namespace GarreBex.Install
{
    public static class DatabaseSetup
    {
        /// <summary>
        /// Runs once before the class is first used. Missing registry values are seeded: the
        /// template from appConnectionString and Pwd from the default password field. If the
        /// filled-in string does not open, the password parsed by
        /// DatabaseConnectionUtil.getPwdString is stored instead. Any exception is only logged,
        /// which leaves the builders, the database location and the upgrade scripts unset.
        /// </summary>
        static DatabaseSetup()
        {
            try
            {
                string password = getPWDFromRegistry();
                string connString = getConnectionStringFromRegistry();
                if (String.IsNullOrEmpty(connString))
                {
                    connString = appConnectionString;
                    StoreConnectionStringToRegistry(connString);
                }
                PATLinkPROInstaller.WriteLogFile("Storing Connection string");
                PATLinkPROInstaller.WriteLogFile("Connection string is stored");
                PATLinkPROInstaller.WriteLogFile("Building connection string");
                if (String.IsNullOrEmpty(password))
                {
                    StorePWDToRegistry(DatabaseSetup.password);
                    password = DatabaseSetup.password;
                }
                if (!DatabaseConnectionUtil.TryConnection(string.Format(connString, password)))
                {
                    PATLinkPROInstaller.WriteLogFile("Building second connection string " + hidePassword(string.Format(connString, password)));
                    password = DatabaseConnectionUtil.getPwdString();
                    if (!String.IsNullOrEmpty(password))
                    {
                        PATLinkPROInstaller.WriteLogFile("Storing second Connection string");
                        StorePWDToRegistry(password);
                    }
                }
                
                // Built from whichever password the steps above left, which can be the empty one
                // when getPwdString found none.
                connectionString = new SqlConnectionStringBuilder(string.Format(connString, password));
                

                // A copy that differs only in InitialCatalog, used for server-level statements
                // such as CREATE DATABASE and attach.
                masterConnectionString = new SqlConnectionStringBuilder(connectionString.ConnectionString);
                masterConnectionString.InitialCatalog = MasterCatalog;

                defaultDatabaseLocation = Path.Combine(ApplicationPath, DataSubfolder);

                upgradeScripts = UpgradeScripts.LoadDefaultScripts();
            }
            catch (Exception e)
            {
                PATLinkPROInstaller.WriteLogFile("Error DatabaseSetup constructor: " + e.StackTrace);
            }

        }

        /// <summary>
        /// The {0} placeholder takes the sa password through string.Format. findConnectionString
        /// always starts from this template, not from the one stored in the registry.
        /// </summary>
        private static string appConnectionString = @"Data Source=.\GARLEVO;Initial Catalog=garrebex;" +
            @"Persist Security Info=false;User ID=sa;Password={0}";

        // trusted connection to the master database
        private static string masConnectionString = @"Data Source=.\GARLEVO;database=master;Trusted_Connection=yes";

        /// <summary>
        /// Written to the registry Pwd value by the static constructor when none is stored.
        /// </summary>
        private static string password = "<default-sa-password>";

        /// <summary>
        /// Shared by the scripts and queries below; its ConnectionString is switched between master
        /// and the application catalog, so only one operation can use it at a time.
        /// </summary>
        private static SqlConnection connection = new SqlConnection();
        /// <summary>
        /// Used by findConnectionString and the master open/close helpers; Setup declares a local
        /// variable with the same name.
        /// </summary>
        private static SqlConnection mConnection = new SqlConnection();
        private static SqlCommand command = new SqlCommand();
        private static SqlConnectionStringBuilder connectionString;
        private static SqlConnectionStringBuilder masterConnectionString;
        /// <summary>
        /// Set by checkVersion and read by updateDatabase, so checkVersion must run first.
        /// </summary>
        private static Version currentVersion;
        private static UpgradeScripts upgradeScripts;

        #region Script control variables

        private static readonly string DataSubfolder = "Data";
        private static readonly string MasterCatalog = "master";

        /// <summary>
        /// runScript prepends this so the first batch switches to the application catalog; the GO
        /// line becomes a batch separator in parseScriptToCommands.
        /// </summary>
        private static readonly string useDatabaseScript =
            "USE {0}\r\n" +
            "GO\r\n";

        /// <summary>
        /// {0} is the catalog name; the second argument that dropDatabase passes to string.Format
        /// is not referenced.
        /// </summary>
        private static readonly string dropDatabaseScript = @"if exists (select * from sysdatabases where name = '{0}') drop database {0} ";

        /// <summary>
        /// {0} is the catalog and {1} the data folder. For example, catalog garrebex gives
        /// &lt;folder&gt;\garrebex.mdf and &lt;folder&gt;\garrebex_log.ldf.
        /// </summary>
        private static readonly string createDatabaseScript =
            "CREATE DATABASE {0} " +
            "ON " +
                "( NAME = {0}_dat, " +
                "FILENAME = '{1}\\{0}.mdf') " +
            "LOG ON " +
                "( NAME = {0}_log, " +
                "FILENAME = '{1}\\{0}_log.ldf')";

        /// <summary>
        /// Attaches existing data and log files named after the catalog from folder {1};
        /// attachDatabase checks for the files before using this.
        /// </summary>
        private static readonly string attachDatabaseScript =
            "CREATE DATABASE {0} " +
            "ON " +
                "(FILENAME = '{1}\\{0}.mdf'), " +
                "(FILENAME = '{1}\\{0}_log.LDF') " +
            "FOR ATTACH";

        private static readonly string selectAppInfoTableScript =
            "SELECT * FROM dbo.sysobjects WHERE id = object_id(N'[dbo].[AppInfo]') AND OBJECTPROPERTY(id, N'IsUserTable') = 1";

        /// <summary>
        /// The {0}..AppInfo name reads from the catalog whatever the current database is.
        /// </summary>
        private static readonly string selectVersionScript = "SELECT VALUE FROM {0}..AppInfo WHERE property='version'";

        /// <summary>
        /// The catalog name is written into the statement rather than taken from connectionString.
        /// </summary>
        private static readonly string updateDatabaseVersionInfo =
            "UPDATE garrebex..AppInfo SET Value='{0}' WHERE Property='Version'";

        private static readonly string deleteAllTranslations =
            "DELETE FROM [dbo].[Translations]";

        #endregion

        // database location used by previous versions of the application
        private static readonly string oldDatabaseLocation = @"c:\Program Files\Microsoft SQL Server\MSSQL$ELSALIX\Data";

        /// <summary>
        /// The Data folder next to the executing assembly, set by the static constructor;
        /// createDatabase and dropDatabase create it if it is missing.
        /// </summary>
        private static string defaultDatabaseLocation;

        /// <summary>
        /// Returns false when no password works or the trusted master connection fails. Otherwise
        /// it checks for the catalog and tries an attach; when both come back negative it creates a
        /// fresh database with tables, base data, procedures and functions. If not, it compares
        /// versions and upgrades. A version check ending in Failed or InfoTableNotFound throws
        /// ApplicationException rather than returning false.
        /// </summary>
        public static bool Setup()
        {
            bool ok = true;
            PATLinkPROInstaller.WriteLogFile("Start setup the database");
            // This local uses the trusted master string and hides the static mConnection; opening
            // and closing it checks that the server accepts integrated security.
            SqlConnection mConnection = new SqlConnection(masConnectionString);
            try
            {
                // try to find a working connection string
                if (!findConnectionString())
                {
                    PATLinkPROInstaller.WriteLogFile("Can not find connection string");
                    return false;
                }

                // The shared connection must point at master here, because isDatabaseAvailable and
                // attachDatabase run before the application catalog is known to exist.
                connection.ConnectionString = masterConnectionString.ConnectionString;

                mConnection.Open();
                mConnection.Close();
            }
            catch (SqlException e)
            {
                PATLinkPROInstaller.WriteLogFile("Connection with the server could not be established.", e);
                return false;
            }

            // Negated: dbAvailable is true when the catalog is not listed or the server could not
            // be reached. An error in the count query itself is rethrown from isDatabaseAvailable.
            bool dbAvailable = !isDatabaseAvailable();

            // Also negated: true when no attach happened or it failed, which includes a missing
            // data folder or fewer than two data files.
            bool attachedSuccessfully = !attachDatabase();


            PATLinkPROInstaller.WriteLogFile("available -->" + dbAvailable + " attach-->" +
                attachedSuccessfully);
            // database is not available create database
            if (dbAvailable && attachedSuccessfully)
            {
                createDatabase();

                // From here the create scripts connect directly to the newly created catalog
                // instead of master.
                connection.ConnectionString = connectionString.ConnectionString;
                // create tables
                ok &= runScript(getCreateScript("CreateTables"));

                // insert base data
                ok &= runScript(getCreateScript("InsertData"));

                // create procedures
                ok &= runScript(getCreateScript("CreateStoredProcedures"));
                // &= does not short-circuit, so every script runs even after an earlier one
                // failed, and ok ends false if any of them did.
                ok &= runScript(getCreateScript("CreateFunctions"));

                return ok;
            }

            // An existing or just-attached database is checked through the application catalog.
            connection.ConnectionString = connectionString.ConnectionString;

            PATLinkPROInstaller.WriteLogFile("Start checking database Version:");
            // check version and update if necessary
            switch (checkVersion())
            {
                case VersionCheck.Equal:
                    {
                        ok = true;
                        break;
                    }
                case VersionCheck.DatabaseIsOlder:
                    {
                        // Procedures and functions are rerun after the upgrade scripts, even when
                        // an upgrade script returned false.
                        ok &= updateDatabase();
                        ok &= runScript(getCreateScript("CreateStoredProcedures"));
                        ok &= runScript(getCreateScript("CreateFunctions"));
                        break;
                    }
                case VersionCheck.Failed:
                case VersionCheck.InfoTableNotFound:
                default:
                    {
                        // Also reached when the database version is newer than the last upgrade
                        // script, because checkVersion then returns Failed.
                        throw new ApplicationException("Database currupted.");
                    }
            }

            return ok;
        }

        /// <summary>
        /// Runs only the version check and upgrade part of Setup, with no password search or
        /// database creation. It relies on the static constructor having built connectionString,
        /// and binds the shared command itself because checkVersion expects that.
        /// </summary>
        public static bool UpdateScripts()
        {
            bool ok = true;

            command.Connection = connection;

            connection.ConnectionString = connectionString.ConnectionString;
            PATLinkPROInstaller.WriteLogFile("stanje " + hidePassword(connectionString.ConnectionString));
            // check version and update if necessary
            switch (checkVersion())
            {
                case VersionCheck.Equal:
                    {
                        ok = true;
                        break;
                    }
                case VersionCheck.DatabaseIsOlder:
                    {
                        ok &= updateDatabase();
                        ok &= runScript(getCreateScript("CreateStoredProcedures"));
                        ok &= runScript(getCreateScript("CreateFunctions"));
                        break;
                    }
                case VersionCheck.Failed:
                case VersionCheck.InfoTableNotFound:
                default:
                    {
                        throw new ApplicationException("Database currupted.");
                    }
            }
            return ok;
        }

        /// <summary>
        /// Stores the template, still holding its {0} placeholder, under HKLM Software\CA\CALink.
        /// </summary>
        public static void StoreConnectionStringToRegistry(string connString)
        {
            RegistryKey appKey = getApplicationRegistryKey();

            appKey.SetValue("ConnectionString", connString);
        }

        /// <summary>
        /// PasswordRequirement calls this, and findConnectionString then reads the value back on
        /// its next attempt.
        /// </summary>
        public static void StorePWDToRegistry(string pwd)
        {
            RegistryKey appKey = getApplicationRegistryKey();

            appKey.SetValue("Pwd", pwd);
        }

        /// <summary>
        /// Outcome of checkVersion; Failed also covers a database newer than the last script and
        /// any exception during the check.
        /// </summary>
        private enum VersionCheck
        {
            Failed,
            Equal,
            DatabaseIsOlder,
            InfoTableNotFound
        }

        /// <summary>
        /// The folder of the file behind the executing assembly's first module.
        /// </summary>
        private static string ApplicationPath
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName); }
        }

        /// <summary>
        /// For example, catalog garrebex gives "USE garrebex\r\nGO\r\n".
        /// </summary>
        private static string UseDatabaseScript
        {
            get { return string.Format(useDatabaseScript, connectionString.InitialCatalog); }
        }

        private static string SelectVersionScript
        {
            get { return string.Format(selectVersionScript, connectionString.InitialCatalog); }
        }

        /// <summary>
        /// Needs the builder created by the static constructor; assigning ConnectionString replaces
        /// all of its keys.
        /// </summary>
        public static void SetConnnectionString(string connString)
        {
            connectionString.ConnectionString = connString;
        }

        /// <summary>
        /// Returns an empty string when neither registry location holds a template and password
        /// that connect.
        /// </summary>
        public static string FindCorrectConnectionString()
        {
            RegistryKey key = FindCorrectRegistryKey();
            if (key == null)
            {
                return "";
            }
            object conn = key.GetValue("ConnectionString");
            return conn != null ? conn.ToString() : "";
        }

        /// <summary>
        /// Tries the HKLM Software key first, then Software\Wow6432Node. It returns the first key
        /// whose ConnectionString and Pwd values, formatted together, open the shared connection,
        /// or null when neither works or a value is missing. As a side effect it leaves that
        /// connection string on the shared connection.
        /// </summary>
        public static RegistryKey FindCorrectRegistryKey()
		{
            bool connected = false;
            RegistryKey resultKey = getApplicationRegistryKey();
            object conn = resultKey != null ? resultKey.GetValue("ConnectionString") : null;
            object pwd = resultKey != null ? resultKey.GetValue("Pwd") : null;
            if (conn != null && pwd != null)
            {
                connection.ConnectionString = string.Format(conn.ToString(), pwd.ToString());
                if (openConnection())
                {
                    connected = true;
                }
                closeConnection();
                if (connected)
                {
                    return resultKey;
                }
            }

            if (!connected)
            {
                resultKey = getApplicationRegistryKeyWow6432Node();
                if (resultKey == null)
                {
                    return null;
                }
                conn = resultKey.GetValue("ConnectionString");
                pwd = resultKey.GetValue("Pwd");
                if (conn != null && pwd != null)
                {
                    connection.ConnectionString = string.Format(conn.ToString(), pwd.ToString());
                    if (openConnection())
                    {
                        connected = true;
                    }
                    closeConnection();
                    if (connected)
                    {
                        return resultKey;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Opens HKLM\Software with full control and creates or opens CA\CALink below it;
        /// CreateSubKey returns the existing key when it is already there. Any exception returns
        /// null.
        /// </summary>
        public static RegistryKey getApplicationRegistryKey()
        {
            RegistryKey appKey = null;
            try
            {
                appKey = Registry.LocalMachine.OpenSubKey("Software", RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl);
                appKey = appKey.CreateSubKey("CA");
                appKey = appKey.CreateSubKey("CALink");
            }
            catch (Exception e)
            {
                return null;
            }
            return appKey;
        }

        /// <summary>
        /// Same path under Software\Wow6432Node, returning null when that node does not exist; this
        /// method catches no exceptions.
        /// </summary>
        public static RegistryKey getApplicationRegistryKeyWow6432Node()
        {
            RegistryKey appKey = null;
            appKey = Registry.LocalMachine.OpenSubKey("Software",true);
            appKey = appKey.OpenSubKey("Wow6432Node",true);
            if (appKey == null)
            {
                return null;
            }
            appKey = appKey.CreateSubKey("CA");
            appKey = appKey.CreateSubKey("CALink");
            return appKey;
        }

        public static void storeDatabasePathToRegistry(String path)
        {
            RegistryKey appKey = getApplicationRegistryKey();

            appKey.SetValue("DatabasePath", path);
        }

        /// <summary>
        /// Returns null when the key or value is missing or reading throws; an empty value is
        /// logged but still returned.
        /// </summary>
        public static String getDatabasePathFromRegistry()
        {
            Object path = null;
            try
            {
                path = getApplicationRegistryKey().GetValue("DatabasePath");
                if (string.IsNullOrEmpty(path != null ? path.ToString() : null))
                {
                    PATLinkPROInstaller.WriteLogFile("DatabasePath RegistryKey is empty!!!");
                }
            }
            catch
            {
                path = null;
            }

            return path == null ? null : path.ToString();
        }

        /// <summary>
        /// Returns null when the value is missing; string.Format renders a null argument as empty,
        /// so the template then gets an empty password.
        /// </summary>
        public static String getPWDFromRegistry()
        {
            Object path = null;
            try
            {
                path = getApplicationRegistryKey().GetValue("Pwd");
            }
            catch
            {
                path = null;
            }

            return path == null ? null : path.ToString();
        }

        public static String getConnectionStringFromRegistry()
        {
            Object path = null;
            try
            {
                path = getApplicationRegistryKey().GetValue("ConnectionString");
            }
            catch
            {
                path = null;
            }

            return path == null ? null : path.ToString();
        }

        /// <summary>
        /// Picks the data folder from the first source that yields one: the DatabasePath value
        /// here, DatabaseConnectionUtil's registry lookups, the default Data folder, then the old
        /// location. It records that folder in the registry, grants modify access, and attaches
        /// only when both garrebex.mdf and garrebex_log.ldf are present. Returns true only when the
        /// attach script ran without error.
        /// </summary>
        private static bool attachDatabase()
        {
            PATLinkPROInstaller.WriteLogFile("Starting attachDatabase process!!");
            string databasePath = getDatabasePathFromRegistry();
            if (string.IsNullOrEmpty(databasePath))
            {
                databasePath = DatabaseConnectionUtil.getDatabaseString();
            }
            if (string.IsNullOrEmpty(databasePath) && Directory.Exists(defaultDatabaseLocation))
            {
                // try the default location
                databasePath = defaultDatabaseLocation;
            }
            if (string.IsNullOrEmpty(databasePath) && Directory.Exists(oldDatabaseLocation))
            {
                //try the old location
                databasePath = oldDatabaseLocation;
            }
            // no database found

            if (string.IsNullOrEmpty(databasePath))
            {
                PATLinkPROInstaller.WriteLogFile("Can not find Database Path !!!");
                return false;
            }

            PATLinkPROInstaller.WriteLogFile("Database location -->" + databasePath);
            storeDatabasePathToRegistry(databasePath);
            PATLinkPROInstaller.GrantModifyAccessToFolder(databasePath);

            // Names are compared by case-insensitive suffix, so GARREBEX.MDF also counts.
            string[] directoryEntries = Directory.GetFiles(databasePath);
            int count = 0;
            foreach (string entry in directoryEntries)
            {
                if (entry.EndsWith("\\garrebex.mdf", StringComparison.CurrentCultureIgnoreCase) || entry.EndsWith("\\garrebex_log.ldf", StringComparison.CurrentCultureIgnoreCase))
                {
                    count++;
                }
            }

            try
            {
                connection.Open();
            }
            catch (Exception e)
            {
                PATLinkPROInstaller.WriteLogFile("Connection with the server could not be established.", e);
                return false;
            }

            // Fewer than two matches means a file is missing, so the connection opened above is
            // closed and no attach is made.
            if(count < 2){
                connection.Close();
                return false;
            }
            string attachString = string.Format(attachDatabaseScript, connectionString.InitialCatalog, databasePath);
            PATLinkPROInstaller.WriteLogFile("attach database " + attachString);
            // runScript finds the connection already open, uses it on master without a transaction
            // and closes it afterwards.
            return runScriptOnMaster(attachString);
        }

        /// <summary>
        /// Reads an embedded resource as text by its full manifest name.
        /// </summary>
        private static string getScript(string name)
        {
            StreamReader sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(name));
            string scriptString = sr.ReadToEnd();
            sr.Close();
            return scriptString;
        }

        /// <summary>
        /// For example, "CreateTables" becomes the resource
        /// GarreBex.Install.CreateScripts.CreateTables.sql.
        /// </summary>
        private static string getCreateScript(string name)
        {
            return getScript("GarreBex.Install.CreateScripts." + name + ".sql");
        }

        /// <summary>
        /// Unlike getCreateScript, no .sql suffix is appended here.
        /// </summary>
        private static string getUpdateScript(string name)
        {
            return getScript("GarreBex.Install.ChangeScripts." + name);
        }

        /// <summary>
        /// Runs, in collection order, each upgrade script whose version is above the database's,
        /// stops at the first failure and then writes the version reached into AppInfo.
        /// </summary>
        private static bool updateDatabase()
        {
            bool ok = true;
            string newVersion = currentVersion.ToString();

            PATLinkPROInstaller.WriteLogFile("Update Database Version: Current Version = " + newVersion);
            foreach (UpgradeScript script in upgradeScripts)
            {
                if (currentVersion.CompareTo(script.GetVersion()) < 0)
                {
                    ok &= runScript(getUpdateScript(script.GetFileName()));
                    PATLinkPROInstaller.WriteLogFile("Updating database version to " + script.Version);
                    if (!ok)
                    {
                        break;
                    }
                }
                newVersion = script.Version;
            }
            // &= still runs this after a failure. Example: database 1.2 with scripts 1.1, 1.3 and
            // 1.4, where 1.4 fails. Script 1.1 is skipped but still sets newVersion, 1.3 runs and
            // sets 1.3, and 1.4 breaks before its assignment, so 1.3 is written and false is
            // returned.
            ok &= runScript(string.Format(updateDatabaseVersionInfo, newVersion));
            return ok;
        }

        /// <summary>
        /// Creates the default data folder if needed, then drops the catalog through master if
        /// sysdatabases lists it.
        /// </summary>
        private static bool dropDatabase()
        {
            PATLinkPROInstaller.WriteLogFile("Start drop existing database!");
            if (!Directory.Exists(defaultDatabaseLocation))
            {
                Directory.CreateDirectory(defaultDatabaseLocation);
            }

            string script = string.Format(dropDatabaseScript, connectionString.InitialCatalog, defaultDatabaseLocation);
            PATLinkPROInstaller.WriteLogFile("drop existing database: " + script);
            return runScriptOnMaster(script);
        }

        /// <summary>
        /// Creates the default data folder if needed, then creates the catalog with its data and
        /// log files there, through master.
        /// </summary>
        private static bool createDatabase()
        {
            PATLinkPROInstaller.WriteLogFile("starting create Database");
            if (!Directory.Exists(defaultDatabaseLocation))
            {
                Directory.CreateDirectory(defaultDatabaseLocation);
            }

            string script = string.Format(createDatabaseScript, connectionString.InitialCatalog, defaultDatabaseLocation);
            PATLinkPROInstaller.WriteLogFile("create database: " + script);
            return runScriptOnMaster(script);
        }

        /// <summary>
        /// No USE prefix and no transaction, because SQL Server does not allow CREATE DATABASE or
        /// attach inside a user transaction.
        /// </summary>
        private static bool runScriptOnMaster(string script)
        {
            return runScript(script, false);
        }

        /// <summary>
        /// Prefixes a USE batch and runs every batch in one transaction, so a failing batch rolls
        /// back the whole script.
        /// </summary>
        private static bool runScript(string script)
        {
            return runScript(UseDatabaseScript + script, true);
        }

        /// <summary>
        /// Splits the script into GO-separated batches, opens the shared connection if needed and
        /// runs each non-empty batch. Returns false when the connection does not open or any batch
        /// throws. Once opened, the connection is closed at the end, even when the caller opened
        /// it.
        /// </summary>
        public static bool runScript(string script, bool useTransaction)
        {
            bool ok = true;
            SqlTransaction transaction = null;

            string[] commands = parseScriptToCommands(script);

            if (!openConnection())
            {
                return false;
            }

            command.Connection = connection;
            // CommandTimeout is in seconds, so 1800000 allows about 500 hours per batch.
            command.CommandTimeout = 1800000;

            if (useTransaction)
            {
                transaction = connection.BeginTransaction();

                command.Transaction = transaction;
            }

            try
            {
                foreach (string com in commands)
                {
                    // A script ending in GO\r\n leaves an empty last element, which is skipped
                    // here.
                    if (com.Length == 0)
                    {
                        continue;
                    }

                    command.CommandText = com;
                    command.ExecuteNonQuery();
                }

                if (useTransaction)
                {
                    transaction.Commit();
                }
            }
            catch (Exception e)
            {
                PATLinkPROInstaller.WriteLogFile(
                    string.Format("Error while creating the database. {0} Command: {1}", Environment.NewLine,
                    command.CommandText), e);

                if (useTransaction)
                {
                    transaction.Rollback();
                }

                ok = false;
            }
            finally
            {
                connection.Close();
            }

            return ok;
        }

        /// <summary>
        /// Starts from the built-in template with the registry Pwd and tests it against master
        /// through the static mConnection. While that fails it shows PasswordRequirement, whose OK
        /// stores a new Pwd, and then retries; Skip ends the loop with false. Closing the dialog
        /// any other way leaves Skip false and repeats the loop. After a successful prompt the
        /// template is written back to the registry, and the rebuilt builders are used by later
        /// steps.
        /// </summary>
        private static bool findConnectionString()
        {
            bool ok = false;
            try
            {
                string connString = appConnectionString;
                connectionString = new SqlConnectionStringBuilder(string.Format(connString, getPWDFromRegistry()));
                PATLinkPROInstaller.WriteLogFile("con string:" + hidePassword(connectionString.ConnectionString));

                masterConnectionString = new SqlConnectionStringBuilder(connectionString.ConnectionString);
                masterConnectionString.InitialCatalog = MasterCatalog;

                mConnection.ConnectionString = masterConnectionString.ConnectionString;
                ok = openMasterConnection();
                closeMasterConnection();
                while (!ok)
                {
                    // cant find correct connection
                    using (PasswordRequirement requirement = new PasswordRequirement())
                    {
                        requirement.ShowDialog();
                        if (requirement.Skip)
                        {
                            //don't answer password requirement frame. 
                            break;
                        }
                    }

                    connectionString = new SqlConnectionStringBuilder(string.Format(connString, getPWDFromRegistry()));

                    PATLinkPROInstaller.WriteLogFile("con string:" + hidePassword(connectionString.ConnectionString));

                    masterConnectionString = new SqlConnectionStringBuilder(connectionString.ConnectionString);
                    masterConnectionString.InitialCatalog = MasterCatalog;

                    mConnection.ConnectionString = masterConnectionString.ConnectionString;
                    ok = openMasterConnection();
                    closeMasterConnection();
                    if (ok)
                    {
                        PATLinkPROInstaller.WriteLogFile("con string found:" + hidePassword(connection.ConnectionString));
                        StoreConnectionStringToRegistry(connString);
                    }
                }
                closeMasterConnection();
            }
            catch (Exception ex)
            {
                PATLinkPROInstaller.WriteLogFile("Find ConnectionString:" + ex.StackTrace);
                return false;
            }

            if (!ok)
            {
                return false;
            }
            return true;
        }

        private static bool isDatabaseAvailable()
        {
            PATLinkPROInstaller.WriteLogFile("Checking if database is available!!!");
            string result;

            try
            {
                connection.Open();
            }
            catch (Exception e)
            {
                PATLinkPROInstaller.WriteLogFile("Connection with the server could not be established.", e);
                return false;
            }
            PATLinkPROInstaller.WriteLogFile("Connection opened");
            command.Connection = connection;
            command.CommandText = "select count(*) from master..sysdatabases where name=@name";
            command.Parameters.Clear();
            command.Parameters.AddWithValue("@name", connectionString.InitialCatalog);

            try
            {
                result = command.ExecuteScalar().ToString();
            }
            catch (Exception e)
            {
                PATLinkPROInstaller.WriteLogFile("Cannot connect to master database.", e);
                throw;
            }
            finally
            {
                command.Parameters.Clear();
                connection.Close();
            }
            PATLinkPROInstaller.WriteLogFile("Database is available. Connection closed");
            return result != "0";
        }

        /// <summary>
        /// Needs the shared command already bound to the connection. A missing AppInfo table or
        /// version row gives InfoTableNotFound. If there are no upgrade scripts, LastVersion is
        /// null and the result is Equal. Example: a value of 1.3 against a last script of 1.4 gives
        /// DatabaseIsOlder, 1.4 gives Equal, and 1.5 falls through to Failed, as does any
        /// exception.
        /// </summary>
        private static VersionCheck checkVersion()
        {
            try
            {
                PATLinkPROInstaller.WriteLogFile("Check Version procedure");
                openConnection();

                // seee if the AppInfo table exists
                PATLinkPROInstaller.WriteLogFile("See if AppInfo table exists");
                command.CommandText = selectAppInfoTableScript;
                object result = command.ExecuteScalar();
                if (result != null)
                {
                    PATLinkPROInstaller.WriteLogFile(result.ToString());
                }
                else
                {
                    PATLinkPROInstaller.WriteLogFile("Resultobject is null");
                }
                if (result == null)
                {
                    connection.Close();
                    return VersionCheck.InfoTableNotFound;
                }

                PATLinkPROInstaller.WriteLogFile("Read version info");
                // get the database version
                command.CommandText = SelectVersionScript;
                result = command.ExecuteScalar();
                if (result == null)
                {
                    connection.Close();
                    PATLinkPROInstaller.WriteLogFile("InfoTableNotFound");
                    return VersionCheck.InfoTableNotFound;
                }
                connection.Close();

                // new Version throws on a value such as "abc", and the catch turns that into
                // Failed.
                currentVersion = new Version(result.ToString());

                if (upgradeScripts.LastVersion == null)
                {
                    PATLinkPROInstaller.WriteLogFile("New installation");
                    return VersionCheck.Equal;
                }

                // check if the database is upgraded to the current version
                if (currentVersion == upgradeScripts.LastVersion)
                {
                    PATLinkPROInstaller.WriteLogFile("VersionCheck=Equal");
                    return VersionCheck.Equal;
                }
                if (currentVersion < upgradeScripts.LastVersion)
                {
                    PATLinkPROInstaller.WriteLogFile("VersionCheck=DatabaseIsOlder");
                    return VersionCheck.DatabaseIsOlder;
                }
            }
            catch (Exception e)
            {
                PATLinkPROInstaller.WriteLogFile("An exception was thrown while checking the database version.", e);
            }
            finally
            {
                connection.Close();
            }
            return VersionCheck.Failed;
        }

        /// <summary>
        /// Splits case-insensitively on "GO\r\n"; for example, "USE x\r\nGO\r\nSELECT 1" gives "USE
        /// x\r\n" and "SELECT 1".
        /// </summary>
        private static string[] parseScriptToCommands(string script)
        {
            return Regex.Split(script, "GO\r\n", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Replaces any password with asterisks, or returns an empty string when the text cannot be
        /// parsed, so the log calls that use it do not throw here.
        /// </summary>
        private static string hidePassword(string connString)
        {
            try
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connString);
                if (!string.IsNullOrEmpty(builder.Password))
                {
                    builder.Password = "*****";
                }
                return builder.ConnectionString;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Opens the shared connection only when it is not already open. Only a SqlException gives
        /// false; other exceptions propagate.
        /// </summary>
        public static bool openConnection()
        {
            PATLinkPROInstaller.WriteLogFile("ConnectionString is -->" + hidePassword(connection.ConnectionString));
            if (connection.State != System.Data.ConnectionState.Open)
            {
                try
                {
                    PATLinkPROInstaller.WriteLogFile("Opening database connection.");
                    connection.Open();
                }
                catch (SqlException ex)
                {
                    PATLinkPROInstaller.WriteLogFile("Cannot open database connection.", ex);
                    return false;
                }
            }
            PATLinkPROInstaller.WriteLogFile("ConnectionString state is" + connection.State.ToString());
            return true;
        }

        /// <summary>
        /// Reports a failing Close as false instead of throwing it.
        /// </summary>
        public static bool closeConnection()
        {
            if (connection.State == System.Data.ConnectionState.Open)
            {
                try
                {
                    connection.Close();
                }
                catch (SqlException)
                {
                    //just closing the connection will not bring us any benefit
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same as openConnection, but for the static mConnection that findConnectionString tests
        /// against master.
        /// </summary>
        public static bool openMasterConnection()
        {
            PATLinkPROInstaller.WriteLogFile("Master ConnectionString is -->" + hidePassword(mConnection.ConnectionString));
            if (mConnection.State != System.Data.ConnectionState.Open)
            {
                try
                {
                    PATLinkPROInstaller.WriteLogFile("Opening database connection.");
                    mConnection.Open();
                }
                catch (SqlException ex)
                {
                    PATLinkPROInstaller.WriteLogFile("Cannot open database connection.", ex);
                    return false;
                }
            }
            PATLinkPROInstaller.WriteLogFile("Master ConnectionString state is " + mConnection.State.ToString());
            return true;
        }

        public static bool closeMasterConnection()
        {
            if (mConnection.State == System.Data.ConnectionState.Open)
            {
                try
                {
                    mConnection.Close();
                }
                catch (SqlException)
                {
                    //just closing the connection will not bring us any benefit
                    return false;
                }
            }
            return true;
        }
    }
}
