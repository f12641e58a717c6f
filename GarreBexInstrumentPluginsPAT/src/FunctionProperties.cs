using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;



namespace GarreBex.InstrumentPlugins.PAT
{
    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class FunctionProperties
    {
        private List<FunctionType> functionTypesField;

        private List<ParameterType> parameterTypesField;

        private List<Unit> unitsField;

        private List<Quantity> quantitiesField;

        public string GetFunctionName(int functionId)
        {
            FunctionType f = FunctionTypes.Find(delegate(FunctionType functionType)
            {
                return functionType.FunctionId == functionId;
            });

            if (f == null)
            {
                return string.Empty;
            }

            return f.Name;
        }

        public string GetFunctionName(int functionId, int subFunctionId)
        {
            FunctionType f = FunctionTypes.Find(delegate(FunctionType functionType)
            {
                return functionType.FunctionId == functionId && functionType.SubFunctionId == subFunctionId;
            });

            if (f == null)
            {
                return string.Empty;
            }

            return f.Name;
        }

        public int GetFunctionId(string name)
        {
            FunctionType f = FunctionTypes.Find(delegate(FunctionType functionType)
            {
                return functionType.Name == name;
            });

            //Kind of a hack.  PAT polarity does not have identical function name, but it does have identical caption.
            if (name.Equals("Polarity"))
            {
                f = FunctionTypes.Find(delegate(FunctionType functionType)
                {
                    return functionType.Name == "PolarityTest";
                });

            }

            if (f == null)
            {
                return -1;
            }

            return f.FunctionId;
        }
        

        public int GetUnitId(string unitDisplay)
        {
            Unit f = Units.Find(delegate(Unit unit)
            {
                return unit.Value == unitDisplay;
            });

            if (f == null)
            {
                return 0;
            }

            return f.Id;
        }

        [XmlArrayItem("FunctionType", IsNullable = false)]
        public List<FunctionType> FunctionTypes
        {
            get
            {
                return this.functionTypesField;
            }
            set
            {
                this.functionTypesField = value;
            }
        }

        [XmlArrayItem("ParameterType", IsNullable = false)]
        public List<ParameterType> ParameterTypes
        {
            get
            {
                return this.parameterTypesField;
            }
            set
            {
                this.parameterTypesField = value;
            }
        }

        [XmlArrayItem("Unit", IsNullable = false)]
        public List<Unit> Units
        {
            get
            {
                return this.unitsField;
            }
            set
            {
                this.unitsField = value;
            }
        }

        [XmlArrayItem("Quantity", IsNullable = false)]
        public List<Quantity> Quantities
        {
            get
            {
                return this.quantitiesField;
            }
            set
            {
                this.quantitiesField = value;
            }
        }
    }

    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class FunctionType
    {

        private List<FunctionTypeCaption> captionField;

        private byte functionIdField;

        private bool hasLimitField;

        private bool hasLimitFieldSpecified;

        private string nameField;

        private sbyte displayIndexField;

        private byte subFunctionIdField;

        private bool subFunctionIdFieldSpecified;

        private int autotestcodeIndexField;

        public FunctionType()
        {
            this.autotestcodeIndexField = 0;
        }

        [XmlElement("Caption")]
        public List<FunctionTypeCaption> Caption
        {
            get { return this.captionField; }

            set { this.captionField = value; }
        }

        [XmlAttribute()]
        public byte FunctionId
        {
            get { return this.functionIdField; }

            set { this.functionIdField = value; }

        }

        [XmlAttribute()]
        public bool HasLimit
        {
            get {return this.hasLimitField;}

            set { this.hasLimitField = value; }

        }

        [XmlIgnore()]
        public bool HasLimitSpecified
        {
            get { return this.hasLimitFieldSpecified; }

            set { this.hasLimitFieldSpecified = value; }

        }

        [XmlAttribute()]
        public string Name
        {
            get { return this.nameField; }

            set { this.nameField = value; }
        }

        [XmlAttribute()]
        public sbyte DisplayIndex
        {
            get { return this.displayIndexField; }

            set { this.displayIndexField = value; }

        }

        [XmlAttribute()]
        public byte SubFunctionId
        {
            get { return this.subFunctionIdField; }

            set { this.subFunctionIdField = value; }

        }

        [XmlIgnore()]
        public bool SubFunctionIdSpecified
        {
            get { return this.subFunctionIdFieldSpecified; }

            set { this.subFunctionIdFieldSpecified = value; }

        }

        [XmlAttribute()]
        [DefaultValue(0)]
        public int AutotestcodeIndex
        {
            get { return this.autotestcodeIndexField; }

            set { this.autotestcodeIndexField = value; }

        }
    }

    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class ParameterType
    {

        private List<ParameterTypeCaption> captionField;

        private List<string> textField;

        private string nameField;

        [XmlElement("Caption")]
        public List<ParameterTypeCaption> Caption
        {
            get { return this.captionField; }

            set { this.captionField = value; }
        }

        [XmlText()]
        public List<string> Text
        {
            get { return this.textField; }

            set { this.textField = value; }

        }

        [XmlAttribute()]
        public string Name
        {
            get { return this.nameField; }

            set { this.nameField = value; }

        }
    }

}
