using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GarreBex.InstrumentPlugins.PAT
{
    /// <summary>
    /// The auto-test code tables of the PAT instruments (XML root &lt;TestCodes&gt;). Each
    /// TestCodeData entry is one code set (index 0: normal appliances, 1: the second set used
    /// with the A1422Plus adapter and for welding lists); each of its Table entries is one
    /// character position of the test code.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class TestCodes
    {
        [XmlElement("TestCodeData")]
        public List<TestCodesTestCodeData> TestCodeData { get; set; }

        /// <summary>
        /// Builds a function named functionName with the parameters and the limit that the
        /// characters of testCode select in the positions belonging to that function. The first
        /// limit found becomes the function's limit; a parameter met again keeps its first value.
        /// Characters beyond the table, and characters no digit of a position knows, are skipped.
        /// </summary>
        public Function CreateFunction(string functionName, string testCode, int autotestcodeIndex)
        {
            Function function = new Function(functionName);
            if (string.IsNullOrEmpty(functionName) || testCode == null)
                return function;

            List<TestCodeDataTable> tables = TestCodeData[autotestcodeIndex].Table;
            for (int i = 0; i < tables.Count && i < testCode.Length; i++)
            {
                if (tables[i].FunctionName != functionName)
                    continue;

                TestCodeDataTableDigit digit = tables[i].Digit.Find(d => d.@char[0] == testCode[i]);
                if (digit == null)
                    continue;

                if (!string.IsNullOrEmpty(digit.Limit) && function.LimitResultsCollection.Count == 0)
                    function.LimitResultsCollection.Add(digit.Limit);

                foreach (TestCodeDataTableDigitParameter parameter in digit.Parameter)
                {
                    if (function.Parameters[parameter.Name] == null)
                        function.Parameters.Add(parameter.Name, parameter.Value);
                }
            }
            return function;
        }
    }

    /// <summary>
    /// One code set: one Table entry per character position of the test code.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class TestCodesTestCodeData
    {
        [XmlElement("Table")]
        public List<TestCodeDataTable> Table { get; set; }
    }

    /// <summary>
    /// A setting that a digit of a test-code position selects (e.g. Name="TestCount" Value="single").
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class TestCodeDataTableDigitParameter
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
