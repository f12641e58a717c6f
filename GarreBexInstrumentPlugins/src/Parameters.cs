using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    public class Parameters : List<Parameter>
    {
        /// <summary>The first parameter of that name, or null.</summary>
        public Parameter this[string name]
        {
            get { return Find(delegate(Parameter p) { return p.Name == name; }); }
        }

        public Parameter Add(string name, string value)
        {
            Parameter parameter = new Parameter(name, value);
            Add(parameter);
            return parameter;
        }

        /// <summary>Removes the first parameter of that name; false when there is none.</summary>
        public bool Remove(string name)
        {
            Parameter parameter = this[name];
            return parameter != null && Remove(parameter);
        }
    }
}
