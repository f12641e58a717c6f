using System;
using System.Xml.Serialization;

namespace GarreBex.InstrumentPlugins.PAT
{
    /// <summary>
    /// Caption of a function type in one language (FunctionProperties XML: &lt;Caption language="en"&gt;text&lt;/Caption&gt;).
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class FunctionTypeCaption
    {
        [XmlAttribute]
        public string language;

        [XmlText]
        public string Value;
    }

    /// <summary>
    /// Caption of a parameter type in one language.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ParameterTypeCaption
    {
        [XmlAttribute]
        public string language;

        [XmlText]
        public string Value;
    }

    /// <summary>
    /// A unit as the instrument codes it: Id is the byte sent in a result record, Value the ASCII
    /// unit text (e.g. "Ohm", "MOhm", "mA") that is appended to the result value.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class Unit
    {
        [XmlAttribute]
        public int Id;

        [XmlText]
        public string Value;
    }

    /// <summary>
    /// A measured quantity as the instrument codes it: Id is the byte sent in a result record,
    /// Value the quantity name (e.g. "R", "Riso", "Uc").
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class Quantity
    {
        [XmlAttribute]
        public int Id;

        [XmlText]
        public string Value;
    }
}
