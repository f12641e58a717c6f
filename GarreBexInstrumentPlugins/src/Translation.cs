using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    /// <summary>The texts of one name (function, parameter, check box) by language.</summary>
    public class Translation
    {
        private readonly string name;
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public Translation(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>Language tag (e.g. "en", "de-DE") to text.</summary>
        public Dictionary<string, string> Texts
        {
            get { return texts; }
        }

        /// <summary>Sets the text of a language; a repeated language replaces the earlier text.</summary>
        public void Add(string language, string text)
        {
            texts[language ?? string.Empty] = text;
        }
    }
}
