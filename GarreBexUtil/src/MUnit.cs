using System;

namespace GarreBex.Util
{
    /// <summary>
    /// Unit of a measured value as the instruments and the database write it in plain ASCII
    /// (e.g. "Ohm", "MOhm", "mA", "ms", "V"). Serializable, because forms keep preset units in
    /// their resources.
    /// </summary>
    [Serializable]
    public class MUnit
    {
        private static readonly string[] baseUnits = { "Ohm", "VA", "Hz", "A", "V", "W", "s" };
        private string asciiDisplay = string.Empty;

        public MUnit()
        {
        }

        public MUnit(string asciiDisplay)
        {
            this.asciiDisplay = asciiDisplay ?? string.Empty;
        }

        /// <summary>The unit text as stored and sent to instruments.</summary>
        public string AsciiDisplay
        {
            get { return asciiDisplay; }
            set { asciiDisplay = value ?? string.Empty; }
        }

        /// <summary>
        /// Factor of the unit's decimal prefix against its base unit: "mA" 0.001, "kOhm" 1000,
        /// "MOhm" 1000000; 1 for a base unit or an unknown unit.
        /// </summary>
        public double Factor
        {
            get
            {
                if (asciiDisplay.Length < 2 || Array.IndexOf(baseUnits, asciiDisplay) >= 0)
                    return 1.0;
                if (Array.IndexOf(baseUnits, asciiDisplay.Substring(1)) < 0)
                    return 1.0;
                switch (asciiDisplay[0])
                {
                    case 'u':
                    case '\u00b5': return 1e-6;
                    case 'm': return 1e-3;
                    case 'k': return 1e3;
                    case 'M': return 1e6;
                    case 'G': return 1e9;
                    default: return 1.0;
                }
            }
        }

        public override string ToString()
        {
            return asciiDisplay;
        }
    }
}
