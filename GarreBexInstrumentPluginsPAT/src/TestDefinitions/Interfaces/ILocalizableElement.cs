using System.Collections.Specialized;

namespace GarreBex.InstrumentPlugins.PAT.TestDefinitions.Interfaces
{
    public interface ILocalizableElement
    {
        /// <summary>
        /// The name can never change
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Caption is read-only here, while Name stays fixed as well.
        /// </summary>
        string Caption { get; }

        /// <summary>
        /// This dictionary holds 1 caption per language.
        /// </summary>
        StringDictionary Captions { get; }
    }
}
