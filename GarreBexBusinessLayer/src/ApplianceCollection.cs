using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace GarreBex.BusinessLayer
{
    /// <summary>
    /// The root element is written as apps instead of the class name.
    /// </summary>
    [XmlRoot("apps")]
    public class ApplianceCollection : List<int>
    {

        public ApplianceCollection()
        { }

        public ApplianceCollection(int applianceId) : this()
        {
            Add(applianceId);
        }

        public string GetXml()
        {
            var stringWriter = new StringWriter();
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ApplianceCollection));
            xmlSerializer.Serialize(stringWriter, this);
            // The serializer writes each list entry as an int element; this text replacement
            // renames those elements to id.
            var result = stringWriter.GetStringBuilder().ToString().Replace("int", "id");
            var firstLineIndex = result.IndexOf('\n');

            // Cutting everything up to the first newline drops the XML declaration line that the
            // serializer writes first.
            return result.Substring(firstLineIndex + 1);
        }
    }
}
