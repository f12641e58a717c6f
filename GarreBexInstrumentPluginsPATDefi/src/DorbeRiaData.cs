using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using GarreBex.InstrumentPlugins.PAT;

namespace GarreBex.InstrumentPlugins.DorbeRia
{
    /// <summary>
    /// How the ';'-separated values of each function line (F;functionId;subFunctionId;values;!crc)
    /// of a DorbeRia instrument are read, one SubFunction per function/sub-function id pair
    /// (embedded resource &lt;namespace&gt;.Data.&lt;Version&gt;.xml).
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class FunctionData
    {
        [XmlElement("SubFunction")]
        public List<FDataSubFunction> SubFunctions { get; set; }

        /// <summary>
        /// A new function of that name; its parameters and results come from the function line.
        /// </summary>
        public Function CreateFunction(string name)
        {
            return new Function(name);
        }

        /// <summary>
        /// The value descriptions of a function line, in the order of their index; an empty list
        /// for an unknown id pair.
        /// </summary>
        public List<FDataParam> getSubFunction(int functionId, int subFunctionId)
        {
            FDataSubFunction subFunction = find(functionId, subFunctionId);
            if (subFunction == null || subFunction.Params == null)
                return new List<FDataParam>();
            List<FDataParam> parameters = new List<FDataParam>(subFunction.Params);
            parameters.Sort((p1, p2) => p1.index.CompareTo(p2.index));
            return parameters;
        }

        /// <summary>
        /// The unit of the first value of the given type ("mainresult", "result"...); "" when none.
        /// </summary>
        public string getFunctionsParameterUnit(int functionId, int subFunctionId, string paramType)
        {
            FDataParam parameter = getSubFunction(functionId, subFunctionId).Find(p => p.ParamType == paramType);
            return parameter == null ? string.Empty : parameter.ParamUnit ?? string.Empty;
        }

        private FDataSubFunction find(int functionId, int subFunctionId)
        {
            if (SubFunctions == null)
                return null;
            return SubFunctions.Find(s => s.FunctionId == functionId && s.SubFunctionId == subFunctionId);
        }
    }

    [Serializable]
    public class FDataSubFunction
    {
        [XmlAttribute]
        public int FunctionId { get; set; }

        [XmlAttribute]
        public int SubFunctionId { get; set; }

        [XmlElement("Param")]
        public List<FDataParam> Params { get; set; }
    }

    /// <summary>
    /// One value of a function line: index counts the values from 1; ParamType is one of status,
    /// param, rcdparam, result, nostatusresult, results, mainresult, limit.
    /// </summary>
    [Serializable]
    public class FDataParam
    {
        [XmlAttribute]
        public int index;

        [XmlAttribute]
        public string ParamType;

        [XmlAttribute]
        public string ParamName;

        [XmlAttribute]
        public string ParamCapture;

        [XmlAttribute]
        public string ParamUnit;

        [XmlAttribute]
        public string ParamQuantity;
    }

    /// <summary>
    /// Names and captions of the check-box record groups (embedded resource
    /// &lt;namespace&gt;.Data.CheckBoxFunctionProperties.xml).
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class CheckBoxFunctionProperties
    {
        [XmlArrayItem("CheckBoxFunctionType", IsNullable = false)]
        public List<CheckBoxFunctionType> CheckBoxFunctionTypes { get; set; }

        /// <summary>
        /// The caption of the group in the culture's language, else the English one, else the
        /// group's name; "" for an unknown group.
        /// </summary>
        public string GetCheckBoxName(int group, CultureInfo culture)
        {
            CheckBoxFunctionType type = CheckBoxFunctionTypes.Find(t => t.Group == group);
            if (type == null)
                return string.Empty;
            CheckBoxFunctionTypeCaption caption = type.Caption.Find(c => c.language == culture.TwoLetterISOLanguageName)
                                                  ?? type.Caption.Find(c => c.language == "en");
            return caption == null ? type.Name : caption.Value;
        }
    }

    [Serializable]
    public class CheckBoxFunctionType
    {
        [XmlElement("Caption")]
        public List<CheckBoxFunctionTypeCaption> Caption { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int Group { get; set; }
    }

    [Serializable]
    public class CheckBoxFunctionTypeCaption
    {
        [XmlAttribute]
        public string language;

        [XmlText]
        public string Value;
    }

    /// <summary>
    /// The auto-test code table of a DorbeRia instrument (embedded resource
    /// &lt;namespace&gt;.Data.A&lt;Version&gt;.xml): one Table entry per character position of the code.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class TestCodeDataProperties
    {
        [XmlElement("Table")]
        public List<TestCodeDataTable> Table { get; set; }
    }
}
