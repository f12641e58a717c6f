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
    public class TestCodeDataTable
    {
        private List<TestCodeDataTableDigit> digitField;

        private byte digitIndexField;

        private string functionNameField;

        private List<string> textField;

        [XmlElement("Digit")]
        public List<TestCodeDataTableDigit> Digit
        {
            get
            {
                return this.digitField;
            }
            set
            {
                this.digitField = value;
            }
        }

        [System.Xml.Serialization.XmlText()]
        public System.Collections.Generic.List<string> Text
        {
            get
            {
                return this.textField;
            }
            set
            {
                this.textField = value;
            }
        }

        [XmlAttribute()]
        public byte DigitIndex
        {
            get
            {
                return this.digitIndexField;
            }
            set
            {
                this.digitIndexField = value;
            }
        }

        [XmlAttribute()]
        public string FunctionName
        {
            get
            {
                return this.functionNameField;
            }
            set
            {
                this.functionNameField = value;
            }
        }
    }

    [GeneratedCode("xsd", "2.0.50727.3038")]
    [Serializable()]
    [DebuggerStepThrough()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class TestCodeDataTableDigit
    {
        private string limitField;

        private List<TestCodeDataTableDigitParameter> parameterField;

        private string charField;

        public string Limit
        {
            get
            {
                return this.limitField;
            }
            set
            {
                this.limitField = value;
            }
        }

        [XmlElement("Parameter")]
        public List<TestCodeDataTableDigitParameter> Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
            }
        }

        [XmlAttribute()]
        public string @char
        {
            get
            {
                return this.charField;
            }
            set
            {
                this.charField = value;
            }
        }
    }
}
