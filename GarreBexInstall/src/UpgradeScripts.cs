/*
 * Loads the ordered list of database upgrade scripts from an XML resource embedded in this
 * assembly. Each entry carries only a version string, from which both a Version object and the
 * script file name "<version>.sql" are derived. LastVersion takes the final entry, so it depends
 * on the resource listing versions in ascending order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Reflection;
using System.IO;
namespace GarreBex.Install
{
    [Serializable,
    XmlRoot("UpgradeScripts")]
    public class UpgradeScripts : List<UpgradeScript>
    {
        /// <summary>
        /// Example: entries 1.0 then 1.2 give 1.2. It is computed from the list rather than
        /// serialized, and is null when the list is empty.
        /// </summary>
        [XmlIgnore]
        public Version LastVersion
        {
            get
            {
                if (this.Count <= 0)
                    return null;
                return this[this.Count - 1].GetVersion();
            }
        }
        /// <summary>
        /// Returns an empty list when the resource is missing but null when loading or parsing
        /// fails, so callers can tell "no scripts" from "error". Every failure is logged rather
        /// than thrown.
        /// </summary>
        public static UpgradeScripts LoadDefaultScripts()
        {
            try
            {
                PATLinkPROInstaller.WriteLogFile("Start parsing upgrade scripts");
                XmlSerializer serializer = new XmlSerializer(typeof(UpgradeScripts));
                Stream myStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("GarreBex.Install.ChangeScripts.UpgradeScripts.xml");
                if (myStream == null)
                {
                    PATLinkPROInstaller.WriteLogFile("Stream is null");
                    return new UpgradeScripts();
                }
                PATLinkPROInstaller.WriteLogFile("Deserializing upgrade scripts");
                using (StreamReader sr = new StreamReader(myStream))
                {
                    UpgradeScripts upgradeScripts = serializer.Deserialize(sr) as UpgradeScripts;
                    sr.Close();
                    return upgradeScripts;
                }
            }
            catch (ReflectionTypeLoadException rtle)
            {
                PATLinkPROInstaller.WriteLogFile("Error with loadScripts :", rtle);
            }
            catch (FileNotFoundException ex)
            {
                PATLinkPROInstaller.WriteLogFile("Error loading DefaultsScripts: ", ex);
            }
            catch (XmlException ex)
            {
                PATLinkPROInstaller.WriteLogFile("Error xml parsing: ", ex);
            }
            catch (InvalidOperationException ioe)
            {
                // XmlSerializer reports malformed or mismatched documents as
                // InvalidOperationException, usually wrapping the underlying XmlException.
                PATLinkPROInstaller.WriteLogFile("Serialization Error: ", ioe);
            }
            catch (Exception ex)
            {
                PATLinkPROInstaller.WriteLogFile("Error exception with loadscripts :", ex);
            }
            return null;
        }
    }

    [Serializable,
    XmlType("Script")]
    public class UpgradeScript
    {
        private string version;
        /// <summary>
        /// Throws when the version string is null or not in dotted-number form, e.g. "1.2.3"
        /// parses, "v1" does not.
        /// </summary>
        public Version GetVersion()
        {
            return new Version(version);
        }
        /// <summary>
        /// Example: version "2.1.0" maps to "2.1.0.sql".
        /// </summary>
        public string GetFileName()
        {
            return this.version + ".sql";
        }
        [XmlAttribute("version")]
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
    }
}
