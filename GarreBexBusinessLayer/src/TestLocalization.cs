using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using GarreBex.BusinessLayer.DataLayerControl;
using GarreBex.InstrumentPlugins.Interfaces;

namespace GarreBex.BusinessLayer
{
    /// <summary>
    /// Captions of function, parameter and check-box function names in the user's language, kept
    /// in the database table Translations (Name, Language, Caption). The instrument plug-ins bring
    /// them; a name without a caption in the language takes the English one, and without that
    /// it is shown as it is.
    /// </summary>
    public static class TestLocalization
    {
        /// <summary>
        /// Stores the plug-in's captions, replacing the stored ones of the same name and language.
        /// </summary>
        public static bool UpdateTranslations(IInstrumentPlugin plugin)
        {
            if (plugin == null || plugin.Translations == null)
            {
                return true;
            }
            try
            {
                DataAccess.InTransaction((connection, transaction) =>
                {
                    foreach (GarreBex.InstrumentPlugins.Translation translation in plugin.Translations)
                    {
                        foreach (KeyValuePair<string, string> caption in translation.Texts)
                        {
                            DataAccess.Execute(connection, transaction, "DELETE FROM Translations WHERE Name = @Name AND Language = @Language",
                                "@Name", translation.Name, "@Language", caption.Key);
                            DataAccess.Execute(connection, transaction, "INSERT INTO Translations (Name, Language, Caption) VALUES (@Name, @Language, @Caption)",
                                "@Name", translation.Name, "@Language", caption.Key, "@Caption", caption.Value);
                        }
                    }
                });
                return true;
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().ErrorException("Storing the translations failed.", ex);
                return false;
            }
        }

        /// <summary>
        /// The caption of a name in the current UI language, or the name itself.
        /// </summary>
        public static string GetTranslation(string name)
        {
            string caption;
            return name != null && GetTranslations(CultureInfo.CurrentUICulture.Name).TryGetValue(name, out caption) ? caption : name;
        }

        /// <summary>
        /// All captions of a language (e.g. "de-DE"): stored for the culture itself, else for its
        /// neutral language ("de"), else in English ("en").
        /// </summary>
        public static Dictionary<string, string> GetTranslations(string cultureName)
        {
            string language = cultureName ?? string.Empty;
            string neutral = language.Split('-')[0];
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Language");
            table.Columns.Add("Caption");
            DataAccess.Fill(table, "SELECT Name, Language, Caption FROM Translations WHERE Language = @Language OR Language = @Neutral OR Language = @English",
                "@Language", language, "@Neutral", neutral, "@English", "en");
            Dictionary<string, string> captions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // English first, then the neutral language, then the culture itself: the closest caption stays.
            foreach (string captionLanguage in new[] { "en", neutral, language })
            {
                foreach (DataRow row in table.Rows)
                {
                    if (!row.IsNull("Caption") && string.Equals((string)row["Language"], captionLanguage, StringComparison.OrdinalIgnoreCase))
                    {
                        captions[(string)row["Name"]] = (string)row["Caption"];
                    }
                }
            }
            return captions;
        }
    }
}
