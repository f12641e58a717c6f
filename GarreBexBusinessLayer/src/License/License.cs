using System;
using GarreBex.InstrumentPlugins;

namespace GarreBex.BusinessLayer.License
{
    /// <summary>
    /// A licence entry: the instrument's serial number, the key entered for it and its level.
    /// Kept in the user settings as its ToString text, "serial|key|level".
    /// </summary>
    public class License
    {
        private const char separator = '|';

        /// <summary>Reads the text ToString writes; an entry without a level is Full.</summary>
        public License(string serialisedLicense)
        {
            string[] parts = (serialisedLicense ?? string.Empty).Split(separator);
            SerialNumber = parts[0];
            LicenseKey = parts.Length > 1 ? parts[1] : string.Empty;
            LicenseTypeLevel = parts.Length > 2 ? (LicenseType)Enum.Parse(typeof(LicenseType), parts[2], true) : LicenseType.Full;
        }

        public License(string licenseKey, string serialNumber)
            : this(licenseKey, serialNumber, LicenseType.Full)
        {
        }

        public License(string licenseKey, string serialNumber, LicenseType licenseType)
        {
            LicenseKey = licenseKey ?? string.Empty;
            SerialNumber = serialNumber ?? string.Empty;
            LicenseTypeLevel = licenseType;
        }

        public string SerialNumber { get; set; }
        public string LicenseKey { get; set; }
        public LicenseType LicenseTypeLevel { get; set; }

        public override string ToString()
        {
            return string.Join(separator.ToString(), new string[] { SerialNumber, LicenseKey, LicenseTypeLevel.ToString() });
        }
    }
}
