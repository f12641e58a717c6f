using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using GarreBex.InstrumentPlugins.PAT.TestDefinitions.Interfaces;

namespace GarreBex.InstrumentPlugins.PAT.TestDefinitions
{
    /// <summary>
    /// One function of an auto-test definition: its modes (each with the settings it can edit),
    /// limits and parameter values as the code tables offer them, and the current selection.
    /// </summary>
    [Serializable]
    public class FunctionDefinition : IFunctionDefinition
    {
        private readonly string name;
        private readonly AutoTestDefinition parent;
        private readonly StringDictionary captions = new StringDictionary();
        private readonly Dictionary<string, string> selectedParameters = new Dictionary<string, string>();

        public FunctionDefinition(string name, uint functionId, AutoTestDefinition parent)
        {
            this.name = name;
            this.parent = parent;
            FunctionId = functionId;
            AvailableModes = new Dictionary<string, StringCollection>();
            Limits = new StringCollection();
            Parameters = new Dictionary<string, StringCollection>();
        }

        public uint FunctionId { get; set; }
        public uint SubFunctionId { get; set; }
        public int DisplayIndex { get; set; }
        public Dictionary<string, StringCollection> AvailableModes { get; set; }
        public StringCollection Limits { get; set; }
        public Dictionary<string, StringCollection> Parameters { get; set; }
        public string Mode { get; set; }
        public string SelectedLimit { get; set; }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The caption in the user interface language, else the English one, else the name.
        /// </summary>
        public string Caption
        {
            get
            {
                return captions[CultureInfo.CurrentUICulture.TwoLetterISOLanguageName] ?? captions["en"] ?? name;
            }
        }

        public StringDictionary Captions
        {
            get { return captions; }
        }

        /// <summary>
        /// The selected value of the parameter; null when none was selected.
        /// </summary>
        public string GetSelectedParameter(string parameterName)
        {
            string value;
            return selectedParameters.TryGetValue(parameterName, out value) ? value : null;
        }

        public void SetSelectedParameter(string parameterName, string value)
        {
            selectedParameters[parameterName] = value;
        }

        /// <summary>
        /// A function is enabled when it has a mode selected other than "Disabled".
        /// </summary>
        public bool IsEnabled()
        {
            return !string.IsNullOrEmpty(Mode) && Mode != "Disabled";
        }

        public override string ToString()
        {
            return Caption;
        }
    }
}
