/*
 * Reads the application's connection-string template, password and database path from the HKLM
 * registry key, trying GetRegKey32 first and GetRegKey64 as the fallback. The template holds a {0}
 * placeholder that the stored password fills. A candidate only counts when TryConnection can
 * actually open it. Every lookup catches exceptions and falls back to an empty string.
 */
using System;
using System.Data.SqlClient;
using GarreBex.Util;

namespace GarreBex.Install
{
    public static class DatabaseConnectionUtil
    {
        private static string registryName = @"SOFTWARE\CA\CALink";

        public static string ReadConnectionStringFromRegistry()
        {
            return getConnectionString();
        }

        public static string getConnectionString()
        {
            string connString = string.Empty;
            string pwd = string.Empty;
            try
            {
                connString = RegistryWOW6432.GetRegKey32(RegHive.HKEY_LOCAL_MACHINE, registryName, "ConnectionString");
                pwd = RegistryWOW6432.GetRegKey32(RegHive.HKEY_LOCAL_MACHINE, registryName, "Pwd");
                // The GetRegKey64 values are read when the first template is missing or the
                // filled-in string cannot open a connection.
                if (String.IsNullOrEmpty(connString) || !TryConnection(String.Format(connString, pwd)))
                {
                    pwd = RegistryWOW6432.GetRegKey64(RegHive.HKEY_LOCAL_MACHINE, registryName, "Pwd");
                    connString = RegistryWOW6432.GetRegKey64(RegHive.HKEY_LOCAL_MACHINE, registryName, "ConnectionString");
                }

                // If both sources fail, both strings are emptied, so String.Format("", "") returns
                // an empty result.
                if (!TryConnection(String.Format(connString, pwd)))
                {
                    pwd = "";
                    connString = "";
                }
            }
            catch (Exception ex)
            {
                pwd = "";
                connString = "";
            }
            return String.Format(connString, pwd);
        }

        public static string getDatabaseString()
        {
            string databaseString = string.Empty;
            try
            {
                databaseString = RegistryWOW6432.GetRegKey32(RegHive.HKEY_LOCAL_MACHINE, registryName, "DatabasePath");
                if (String.IsNullOrEmpty(databaseString))
                {
                    databaseString = RegistryWOW6432.GetRegKey64(RegHive.HKEY_LOCAL_MACHINE, registryName, "DatabasePath");
                }
            }
            catch (Exception ex)
            {
                databaseString = "";
            }
            return databaseString;
        }

        public static string getPwdString()
        {
            string pass = string.Empty;
            try
            {
                string conn = getConnectionString();
                // Adding 9 skips the length of "password=", found case-insensitively. For example,
                // "...;Password=abc" yields "abc". Any exception yields an empty string.
                pass = conn.Substring(conn.ToLower().IndexOf("password=") + 9);
            }
            catch (Exception ex)
            {
                pass = string.Empty;
            }
            return pass;
        }

        public static bool TryConnection(string conn)
        {
            // The constructor sits outside the try, so a malformed string throws to the caller
            // instead of returning false. Only a failure in Open yields false, and Close in
            // finally runs on both paths.
            SqlConnection tryConn = new SqlConnection(conn);
            try
            {
                tryConn.Open();
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                tryConn.Close();
            }
            return true;
        }
    }
}
