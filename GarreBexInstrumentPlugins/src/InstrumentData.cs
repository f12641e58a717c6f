/*
 * A settable record: ReadInstrumentData fills it through parseInstrumentData, then hands it to
 * correctInstrumentData by ref. No property is checked, so a parser may leave any of them null.
 */
using System;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>Identity of the connected instrument as it reports itself.</summary>
    public class InstrumentData
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string MI { get; set; }
        public string Company { get; set; }
        public string Version { get; set; }
        public string HwVersion { get; set; }
        public string Type { get; set; }
        public string Serial { get; set; }
        public string Language { get; set; }
        public string UserData { get; set; }
        public string DocVersion { get; set; }
        /// <summary>
        /// Nullable, so a record can carry no calibration date at all.
        /// </summary>
        public DateTime? LastCalibration { get; set; }
    }
}
