// SQL Server stand-in (stubs/SqlServer), not Microsoft's SqlClient: SQL Server cannot be had here, so the
// System.Data.SqlClient classes the project calls are written here and hand their work on to SQLite through
// Mono.Data.Sqlite. This file holds the instance (a folder), the databases (files in it) and the translation of
// the T-SQL forms that the project's own SQL uses.
//
// Instance: the folder named by SQLSERVER_STANDIN_DIR; without it <ApplicationData>/SqlServerStandIn/<instance>
// (the part of Data Source after '\', e.g. GARLEVO). Every Data Source names that one folder.
// Database: <Initial Catalog>.sqlite in the instance folder; `master` is the instance itself (in memory, with
// a sysdatabases list of the files). A file instance has no logins: User ID/Password/Trusted_Connection are
// not checked. Opening a database that has no file fails as SQL Server does (error 4060).
// Carried out: [brackets], dbo./db.. prefixes, N'...', IDENTITY(1,1) on a PRIMARY KEY column, the types
// int/smallint/bit/float/datetime/n(var)char/ntext (text columns compare case-insensitively, as a CI collation),
// CLUSTERED/NONCLUSTERED, GETDATE(), ISNULL, TOP n (outermost SELECT), SCOPE_IDENTITY()/@@IDENTITY,
// object_id(N'...')/OBJECTPROPERTY(id, N'IsUserTable') with sysobjects, USE db, and on master:
// CREATE DATABASE x [ON (...) LOG ON (...)], CREATE DATABASE x ON (FILENAME = '...mdf'), ... FOR ATTACH,
// [IF EXISTS (SELECT * FROM sysdatabases WHERE name = 'x')] DROP DATABASE x, SELECT ... FROM sysdatabases.
// Refused with a SqlException: TOP inside a subquery, IDENTITY on a column that is not the PRIMARY KEY,
// stored procedures (CommandType.StoredProcedure, EXEC, CREATE PROCEDURE/FUNCTION), other IF forms.
// Statements of one batch are separated by ';'. Foreign keys are enforced. Whole numbers are read as int
// (SCOPE_IDENTITY() too, which SQL Server gives as decimal). CREATE DATABASE makes no files of its ON/LOG ON
// clauses (the database is its file in the instance folder); FOR ATTACH copies the .mdf it names (a database
// file of this stand-in) into the instance folder. Opening master makes the instance folder.
// The classes are public and compiled into each part that sets <UseSqlServerStandIn> (Directory.Build.props).
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    internal static class SqlServerStandIn
    {
        internal const string MasterCatalog = "master";
        const RegexOptions I = RegexOptions.IgnoreCase;

        /// <summary>The folder of the instance named by a Data Source.</summary>
        internal static string InstanceFolder(string dataSource)
        {
            string dir = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                string name = (dataSource ?? "").Trim();
                int slash = name.LastIndexOf('\\');
                name = slash >= 0 ? name.Substring(slash + 1) : "MSSQLSERVER";
                if (name.Length == 0) name = "MSSQLSERVER";
                dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SqlServerStandIn", name);
            }
            return dir;
        }

        internal static string DatabaseFile(string instanceFolder, string database)
        {
            return Path.Combine(instanceFolder, database + ".sqlite");
        }

        internal static bool IsMaster(string database)
        {
            return string.IsNullOrEmpty(database) || string.Equals(database, MasterCatalog, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Opens the SQLite connection behind a database of the instance.</summary>
        internal static SqliteConnection OpenDatabase(string instanceFolder, string database)
        {
            SqliteConnection c;
            if (IsMaster(database))
            {
                Directory.CreateDirectory(instanceFolder);
                c = new SqliteConnection("Data Source=:memory:");
                c.Open();
                return c;
            }
            string file = DatabaseFile(instanceFolder, database);
            if (!File.Exists(file))
                throw new SqlException(4060, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
            c = new SqliteConnection("Data Source=" + file + ";DateTimeFormat=ISO8601");
            c.Open();
            using (SqliteCommand cmd = c.CreateCommand())
            {
                cmd.CommandText = "PRAGMA foreign_keys = ON; PRAGMA busy_timeout = 30000; " +
                    "CREATE TEMP VIEW sysobjects AS SELECT rowid AS id, name, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' " +
                    "WHEN 'trigger' THEN 'TR' ELSE 'X' END AS xtype FROM main.sqlite_master WHERE name NOT LIKE 'sqlite%'";
                cmd.ExecuteNonQuery();
            }
            return c;
        }

        /// <summary>Fills master's sysdatabases with the databases now in the instance folder.</summary>
        internal static void RefreshSysDatabases(SqliteConnection master, string instanceFolder)
        {
            using (SqliteCommand cmd = master.CreateCommand())
            {
                cmd.CommandText = "CREATE TEMP TABLE IF NOT EXISTS sysdatabases (dbid INTEGER, name nvarchar(128) COLLATE NOCASE, filename nvarchar(260)); DELETE FROM sysdatabases";
                cmd.ExecuteNonQuery();
                List<string> names = new List<string> { MasterCatalog };
                if (Directory.Exists(instanceFolder))
                    foreach (string f in Directory.GetFiles(instanceFolder, "*.sqlite"))
                        names.Add(Path.GetFileNameWithoutExtension(f));
                cmd.CommandText = "INSERT INTO sysdatabases VALUES (@id, @name, @file)";
                for (int i = 0; i < names.Count; i++)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new SqliteParameter("@id", i + 1));
                    cmd.Parameters.Add(new SqliteParameter("@name", names[i]));
                    cmd.Parameters.Add(new SqliteParameter("@file", i == 0 ? instanceFolder : DatabaseFile(instanceFolder, names[i])));
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>One statement of a batch: either SQLite text or a statement the instance carries out itself.</summary>
        internal class Statement
        {
            internal string Sql;        // translated text (for SQLite)
            internal string Kind;       // null, "USE", "CREATEDB", "ATTACHDB", "DROPDB"
            internal string Database;
            internal string File;       // ATTACH: the .mdf named
            internal bool IfExists;
        }

        /// <summary>Splits a T-SQL batch into statements and translates each.</summary>
        internal static List<Statement> Translate(string tsql)
        {
            // Mask string literals and drop comments so that the rewriting below never touches text in quotes.
            List<string> literals = new List<string>();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < tsql.Length; i++)
            {
                char ch = tsql[i];
                if (ch == '\'')
                {
                    int j = i + 1;
                    while (j < tsql.Length && (tsql[j] != '\'' || (j + 1 < tsql.Length && tsql[j + 1] == '\'' && ++j > 0))) j++;
                    literals.Add(tsql.Substring(i, Math.Min(j, tsql.Length - 1) - i + 1));
                    sb.Append('\u0001').Append(literals.Count - 1).Append('\u0002');
                    i = j;
                }
                else if (ch == '-' && i + 1 < tsql.Length && tsql[i + 1] == '-')
                {
                    while (i < tsql.Length && tsql[i] != '\n') i++;
                    sb.Append('\n');
                }
                else if (ch == '/' && i + 1 < tsql.Length && tsql[i + 1] == '*')
                {
                    int end = tsql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? tsql.Length : end + 1;
                    sb.Append(' ');
                }
                else sb.Append(ch);
            }
            List<Statement> result = new List<Statement>();
            foreach (string part in sb.ToString().Split(';'))
            {
                string s = part.Trim();
                if (s.Length == 0) continue;
                Statement st = translateStatement(s, literals);
                st.Sql = Regex.Replace(st.Sql ?? "", "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
                if (st.File != null) st.File = Regex.Replace(st.File, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
                if (st.Database != null) st.Database = unquote(Regex.Replace(st.Database, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]));
                result.Add(st);
            }
            return result;
        }

        static string unquote(string name)
        {
            return name.Trim().Trim('[', ']', '\'', '"');
        }

        const string Name = @"(\[[^\]]+\]|\w+)";
        const string Lit = "\u0001(\\d+)\u0002";

        static Statement translateStatement(string s, List<string> literals)
        {
            Statement st = new Statement();
            Match m;
            if ((m = Regex.Match(s, @"^USE\s+" + Name + "$", I)).Success)
            {
                st.Kind = "USE"; st.Database = m.Groups[1].Value;
                return st;
            }
            if ((m = Regex.Match(s, @"^(IF\s+EXISTS\s*\(\s*SELECT\s+\*\s+FROM\s+(?:master\.\.)?sysdatabases\s+WHERE\s+name\s*=\s*N?" + Lit + @"\s*\)\s*)?DROP\s+DATABASE\s+" + Name + "$", I)).Success)
            {
                st.Kind = "DROPDB"; st.IfExists = m.Groups[1].Success; st.Database = m.Groups[3].Value;
                return st;
            }
            if ((m = Regex.Match(s, @"^CREATE\s+DATABASE\s+" + Name + @"\s+ON\s*\(\s*FILENAME\s*=\s*N?(" + Lit + @")\s*\).*FOR\s+ATTACH$", I | RegexOptions.Singleline)).Success)
            {
                st.Kind = "ATTACHDB"; st.Database = m.Groups[1].Value; st.File = m.Groups[2].Value;
                return st;
            }
            if ((m = Regex.Match(s, @"^CREATE\s+DATABASE\s+" + Name + @"(\s+ON\s*\(.*)?$", I | RegexOptions.Singleline)).Success)
            {
                st.Kind = "CREATEDB"; st.Database = m.Groups[1].Value;
                return st;
            }
            if (Regex.IsMatch(s, @"^(EXEC|EXECUTE|IF|CREATE\s+(PROCEDURE|PROC|FUNCTION)|ALTER\s+(PROCEDURE|PROC|FUNCTION))\b", I))
                throw new SqlException(0, "The SQL Server stand-in does not carry out this statement: " + s);

            // schema prefixes: db..table, [dbo].[x], dbo.x
            s = Regex.Replace(s, Name + @"\.\.", "", I);
            s = Regex.Replace(s, @"(\[dbo\]|\bdbo)\.", "", I);
            // N'...' literals
            s = Regex.Replace(s, @"\bN(?=\u0001)", "");
            // IDENTITY(1,1) on the primary key column
            s = Regex.Replace(s, @"(\[int\]|\bint)\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)((?:\s+NOT\s+NULL|\s+NULL)?)\s+(?:CONSTRAINT\s+" + Name + @"\s+)?PRIMARY\s+KEY(?:\s+(?:NONCLUSTERED|CLUSTERED))?",
                "INTEGER PRIMARY KEY AUTOINCREMENT$2", I);
            if (Regex.IsMatch(s, @"\bIDENTITY\s*\(", I))
                throw new SqlException(0, "The SQL Server stand-in carries out IDENTITY(1,1) only on an int PRIMARY KEY column: " + s);
            s = Regex.Replace(s, @"\b(NONCLUSTERED|CLUSTERED)\b", "", I);
            s = Regex.Replace(s, @"\(\s*max\s*\)", "", I);
            // text columns compare case-insensitively, as in a database of a CI collation
            if (Regex.IsMatch(s, @"^(CREATE\s+TABLE|ALTER\s+TABLE)\b", I))
                s = Regex.Replace(s, @"(?<=[\]\w]\s+)(\[?(?:nvarchar|varchar|nchar|char|ntext|text)\]?(?:\s*\(\s*\d+\s*\))?)(?![\w\]]|\s*\(|\s+COLLATE)", "$1 COLLATE NOCASE", I);
            // functions
            s = Regex.Replace(s, @"\bGETDATE\s*\(\s*\)", "strftime('%Y-%m-%d %H:%M:%f','now','localtime')", I);
            s = Regex.Replace(s, @"\bISNULL\s*\(", "IFNULL(", I);
            s = Regex.Replace(s, @"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY\b", "last_insert_rowid()", I);
            s = Regex.Replace(s, @"\bobject_id\s*\(\s*" + Lit + @"\s*\)", m2 =>
            {
                string name = literals[int.Parse(m2.Groups[1].Value)].Trim('\'');
                literals.Add("'" + Regex.Replace(name, @"^.*\.", "").Trim('[', ']') + "'");
                return "(SELECT id FROM sysobjects WHERE name = \u0001" + (literals.Count - 1) + "\u0002)";
            }, I);
            s = Regex.Replace(s, @"\bOBJECTPROPERTY\s*\(\s*id\s*,\s*" + Lit + @"\s*\)\s*=\s*1", m2 =>
            {
                string property = literals[int.Parse(m2.Groups[1].Value)].Trim('\'');
                if (!string.Equals(property, "IsUserTable", StringComparison.OrdinalIgnoreCase))
                    throw new SqlException(0, "The SQL Server stand-in knows only the object property IsUserTable.");
                return "xtype = 'U'";
            }, I);
            // TOP n of the outermost SELECT becomes LIMIT n
            m = Regex.Match(s, @"^(SELECT\s+(?:DISTINCT\s+)?)TOP\s*(?:\(\s*(\d+|@\w+)\s*\)|(\d+|@\w+))\s+", I);
            if (m.Success)
                s = m.Groups[1].Value + s.Substring(m.Length) + " LIMIT " + (m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
            if (Regex.IsMatch(s, @"\bTOP\b", I))
                throw new SqlException(0, "The SQL Server stand-in carries out TOP only in the outermost SELECT: " + s);
            st.Sql = s;
            return st;
        }
    }
}
