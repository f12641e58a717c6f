namespace GarreBex.BusinessLayer.Properties {

    public sealed partial class Settings {

        /// <summary>
        /// Serial port searched first for the instrument (e.g. "COM3", "/dev/ttyUSB0" or a
        /// pseudo-terminal); empty for the ports the system lists.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PortName {
            get { return ((string)(this["PortName"])); }
            set { this["PortName"] = value; }
        }
    }
}
