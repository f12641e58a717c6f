/*
 * A parameter pairs a name with a text value; the parameterless constructor leaves both null.
 */
namespace GarreBex.InstrumentPlugins
{
    public class Parameter
    {
        public Parameter()
        {
        }

        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
    }
}
