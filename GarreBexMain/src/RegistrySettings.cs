using System;
using System.Globalization;
using Microsoft.Win32;
using NLog;

using GarreBex.Main.Properties;

namespace GarreBex.Main
{
    /// <summary>
    /// Program settings kept in the registry key of the installation, HKLM\SOFTWARE\CA\CALink (the
    /// key where the installer keeps the database connection). The program's language is the
    /// value "Culture", a culture name such as "de-DE".
    /// </summary>
    public static class RegistrySettings
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private const string registryName = @"SOFTWARE\CA\CALink";
        private const string cultureValueName = "Culture";
        /// <summary>Same default as Common.SetCurrentCulture.</summary>
        private const string defaultCulture = "fr-FR";

        /// <summary>
        /// The culture name from the registry. Without the key or the value, or when the registry
        /// cannot be read, the default culture is returned, so callers always get a name.
        /// </summary>
        public static string GetCulture()
        {
            string culture = null;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryName))
                {
                    if (key != null)
                    {
                        culture = key.GetValue(cultureValueName) as string;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Warn(Res.RegistryNotAccessible + " {0}", ex.Message);
            }

            if (string.IsNullOrEmpty(culture))
            {
                logger.Trace(Res.DefaultCultureSet);
                culture = defaultCulture;
            }
            return culture;
        }

        /// <summary>
        /// The language part of the culture ("de", "en", "fr"...) that names the report pages.
        /// New Zealand English has pages of its own and gives "nz".
        /// </summary>
        public static string GetCultureForReport()
        {
            CultureInfo culture = new CultureInfo(GetCulture());
            if (culture.Name.Equals("en-NZ", StringComparison.OrdinalIgnoreCase))
            {
                return "nz";
            }
            return culture.TwoLetterISOLanguageName;
        }
    }
}
