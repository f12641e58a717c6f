/*
 * Checks the nine instrument plug-ins without the database. The first test creates each plug-in
 * type with its parameterless constructor and checks its name, its upload and restriction flags,
 * its Guid, its appliance properties and translations, and that it refuses a licence key at every
 * level. Another test calls the manager's private loader on the build's Plugins folder and
 * compares the sorted names. The last one sets auto-test codes on the definitions of a PAT-family
 * plug-in and a text-family plug-in and reads them back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GarreBex.BusinessLayer.Utility;
using GarreBex.InstrumentPlugins.CA6155;
using GarreBex.InstrumentPlugins.CA6155multi;
using GarreBex.InstrumentPlugins.CA6155pat;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.InstrumentPlugins.Level1;
using GarreBex.InstrumentPlugins.Level2;
using GarreBex.InstrumentPlugins.Level3;
using GarreBex.InstrumentPlugins.Level4;
using GarreBex.InstrumentPlugins.Nlevel1;
using GarreBex.InstrumentPlugins.PAT.Definitions;
using GarreBex.InstrumentPlugins.PAT.TestDefinitions;
using GarreBex.InstrumentPlugins.TestboyTV465;
using Xunit;

namespace GarreBex.InstrumentPlugins.Tests
{
    /// <summary>The nine plug-ins: construction (with their embedded data), names, flags, auto-test tables, licences.</summary>
    public class PluginsTests
    {
        [Theory]
        [InlineData(typeof(Level1Plugin), "Level1", false, false)]
        [InlineData(typeof(Level2Plugin), "Level2", true, false)]
        [InlineData(typeof(Level3Plugin), "Level3", true, false)]
        [InlineData(typeof(Level4Plugin), "Level4", true, false)]
        [InlineData(typeof(CA6155Plugin), "CA6155", true, false)]
        [InlineData(typeof(CA6155patPlugin), "CA6155 PAT", true, false)]
        [InlineData(typeof(CA6155multiPlugin), "CA6155 MULTI", false, false)]
        [InlineData(typeof(Nlevel1Plugin), "Nlevel1", false, true)]
        [InlineData(typeof(TestboyTV465Plugin), "TESTBOY TV 465", false, false)]
        public void EachPluginIsConstructedNamesItselfAndRefusesEveryLicenceKey(Type type, string name, bool upload, bool restricted)
        {
            // Needs a public parameterless constructor; building the plug-in also loads its
            // embedded data.
            IInstrumentPlugin plugin = (IInstrumentPlugin)Activator.CreateInstance(type);

            Assert.Equal(name, plugin.Name);
            Assert.Equal(upload, plugin.SupportsDataUpload);
            Assert.Equal(restricted, plugin.RestrictedDataDownload);
            // Each plug-in must have a real Guid, not an empty one.
            Assert.NotEqual(Guid.Empty, plugin.Guid);
            Assert.NotEmpty(plugin.ShownApplianceProperties);
            Assert.NotEmpty(plugin.Translations);
            // The overload without a level is checked first, then every value of LicenseType.
            Assert.False(plugin.IsLicenseKeyValid("12345678", "AAAA-BBBB-CCCC-DDDD"));
            foreach (LicenseType level in Enum.GetValues(typeof(LicenseType)))
                Assert.False(plugin.IsLicenseKeyValid("12345678", "AAAA-BBBB-CCCC-DDDD", level));
        }

        /// <summary>
        /// The Plugins folder the build fills beside the program: GarreBex/bin/&lt;Configuration&gt;/Plugins, or
        /// &lt;artifacts&gt;/bin/GarreBex/&lt;pivot&gt;/Plugins when the build writes to an artifacts folder.
        /// </summary>
        private static string buildPluginsFolder()
        {
            // Trimming the trailing separator lets Name and Parent come from the last folder,
            // because a path ending in a separator gives that same folder as its parent.
            DirectoryInfo output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            // For example, a base folder artifacts/bin/GarreBex.InstrumentPlugins.Tests/debug
            // gives artifacts/bin/GarreBex/debug/Plugins.
            string artifacts = Path.Combine(output.Parent.Parent.FullName, "GarreBex", output.Name, "Plugins");
            if (Directory.Exists(artifacts))
                return artifacts;
            // This walks up to the first folder that contains GarreBex; for example,
            // repo/tests/X/bin/Debug leads to repo/GarreBex/bin/Debug/Plugins, with the output
            // folder's name taken as the configuration.
            for (DirectoryInfo dir = output; dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "GarreBex")))
                    return Path.Combine(dir.FullName, "GarreBex", "bin", output.Name, "Plugins");
            }
            // When neither layout is found, null is passed on to loadPlugins as it is.
            return null;
        }

        [Fact]
        public void ThePluginManagerLoadsTheNinePluginsFromThePluginsFolderOfTheBuild()
        {
            // The private loader is called by reflection with an explicit folder, so the manager's
            // usual folder plays no part.
            MethodInfo load = typeof(InstrumentPluginManager).GetMethod("loadPlugins", BindingFlags.NonPublic | BindingFlags.Static);
            InstrumentPluginCollection plugins = (InstrumentPluginCollection)load.Invoke(null, new object[] { buildPluginsFolder() });

            // An ordinal sort makes the check independent of load order; a shorter prefix sorts
            // first, so "CA6155" comes before "CA6155 MULTI".
            Assert.Equal(new[] { "CA6155", "CA6155 MULTI", "CA6155 PAT", "Level1", "Level2", "Level3", "Level4", "Nlevel1", "TESTBOY TV 465" },
                plugins.Select(p => p.Name).OrderBy(n => n, StringComparer.Ordinal));
        }

        [Fact]
        public void AutoTestCodesSurviveTheDefinitionEditorsOfBothFamilies()
        {
            // A code applied to the PAT definition comes back unchanged, earth bond limit times
            // multiplier included; the same for the text family's definition.
            Level3Plugin pat = new Level3Plugin();
            // The PAT definition has 50 positions, the same as the length of PatRecords.TestCode.
            Assert.Equal(50, pat.AutoTestDefinition.InitialTestCode.Length);
            pat.AutoTestDefinition.AutoTestCode = PatRecords.TestCode;
            // Setting the code and reading it back must give the same 50 characters.
            Assert.Equal(PatRecords.TestCode, pat.AutoTestDefinition.AutoTestCode);
            // a received code with 0 in the limit and parameter positions of skipped tests comes back as it was
            pat.AutoTestDefinition.AutoTestCode = "02111311200000000000000000000000000000000000000000";
            Assert.Equal("02111311200000000000000000000000000000000000000000", pat.AutoTestDefinition.AutoTestCode);

            TestboyTV465Plugin testboy = new TestboyTV465Plugin();
            // "11" plus fifteen single characters gives 17, the length of the text family's
            // initial code.
            string code = "11" + "2" + "2" + "1" + "3" + "2" + "0" + "1" + "0" + "1" + "0" + "1" + "1" + "0" + "2" + "2";
            testboy.AutoTestDefinition.AutoTestCode = code;
            Assert.Equal(code, testboy.AutoTestDefinition.AutoTestCode);
            // a code with characters the table lacks comes back as it was, whatever was set before
            testboy.AutoTestDefinition.AutoTestCode = "1A2B";
            // A shorter code of four characters that the table lacks is returned as it was set.
            Assert.Equal("1A2B", testboy.AutoTestDefinition.AutoTestCode);
            Assert.Equal(17, testboy.AutoTestDefinition.InitialTestCode.Length);
        }
    }
}
