/*
 * Describes one test function, identified by function and subfunction ids, with a display index,
 * named lists of modes and parameter options, a list of limits, and the chosen mode and limit.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace GarreBex.InstrumentPlugins.PAT.TestDefinitions.Interfaces
{
    public interface IFunctionDefinition : ILocalizableElement
    {
        uint FunctionId { get; set; }
        uint SubFunctionId { get; set; }
        int DisplayIndex { get; set; }

        Dictionary<string, StringCollection> AvailableModes { get; set; }
        StringCollection Limits { get; set; }
        Dictionary<string, StringCollection> Parameters { get; set; }

        string Mode { get; set; }
        string SelectedLimit { get; set; }

        /// <summary>
        /// The chosen value for each parameter is read and written by parameter name through this
        /// pair of methods.
        /// </summary>
        string GetSelectedParameter(string parameterName);
        void SetSelectedParameter(string parameterName, string value);

        bool IsEnabled();
    }
}
