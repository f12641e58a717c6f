namespace GarreBex.BusinessLayer.Properties {

    /// <summary>
    /// Settings of the business layer. The connection string of the typed DataSets' adapters comes
    /// from the applicationSettings section of the program's config file (see app.config; the
    /// default below without one); the program's start replaces it with the one the installer
    /// keeps in the registry, when there is one.
    /// </summary>
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data Source=.\\GARLEVO;Initial Catalog=garrebex;Integrated Security=True")]
        public string ConnectionString {
            get { return ((string)(this["ConnectionString"])); }
            set { this["ConnectionString"] = value; }
        }
    }
}
