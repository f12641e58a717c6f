namespace GarreBex.BusinessLayer.Properties {

    public sealed partial class Settings {

        /// <summary>
        /// Serial port searched first for the instrument (e.g. "COM3", "/dev/ttyUSB0" or a
        /// pseudo-terminal); empty for the ports the system lists. Set in the program's config file
        /// (applicationSettings, beside ConnectionString).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PortName {
            get { return ((string)(this["PortName"])); }
            set { this["PortName"] = value; }
        }
    }
}
