/*
 * Checks that the plug-in manager finds the CheckBoxTestPlugin in this assembly, and that no
 * licence key passes any check. The first test looks the plug-in up by name in another letter
 * case, by Guid, by name in the collection and by the check-box search, and looks up a name that
 * does not exist. The second test puts each listed key to the licence validator and to every
 * loaded plug-in at every licence level. It then passes a License through its string form and
 * back.
 */
using System;
using System.Linq;
using GarreBex.BusinessLayer.License;
using GarreBex.BusinessLayer.Utility;
using GarreBex.InstrumentPlugins;
using GarreBex.InstrumentPlugins.Interfaces;
using Xunit;

namespace GarreBex.BusinessLayer.Tests
{
    /// <summary>
    /// A plug-in made from the contract's own types. The build copies this test assembly into the
    /// Plugins folder beside it, where the plug-in manager looks.
    /// </summary>
    public class CheckBoxTestPlugin : InstrumentPlugin
    {
        public CheckBoxTestPlugin()
        {
            Name = "Test instrument";
            // The check-box list type added here is what lets findPluginsWithCheckBoxes return
            // this plug-in in the first test.
            supportedDataListTypes.Add(new NewDataListType(NewDataListType.CheckBoxes));
        }

        public override Guid Guid
        {
            // The Guid is parsed from the same literal on every call, so the Single check by Guid
            // matches this plug-in and any other loaded copy of it.
            get { return new Guid("{6f1d5a53-43a4-4c55-9d55-2b7c3f4f8e10}"); }
        }
    }

    /// <summary>
    /// Abstract, so it cannot be created; it sits in the same assembly as the concrete plug-in the
    /// tests expect the manager to find.
    /// </summary>
    public abstract class AbstractTestPlugin : InstrumentPlugin
    {
    }

    public class PluginManagerTests
    {
        [Fact]
        public void PluginAssembliesInThePluginsFolderAreLoadedAndFoundByName()
        {
            // The query is in upper case and the plug-in is named "Test instrument", so this
            // passes only if the lookup ignores case.
            IInstrumentPlugin plugin = InstrumentPluginManager.GetPlugin("TEST INSTRUMENT");
            Assert.NotNull(plugin);
            Assert.Equal("CheckBoxTestPlugin", plugin.GetType().Name);
            // Exactly one loaded plug-in carries this Guid, so the assembly's plug-in is not
            // listed twice.
            Assert.Single(InstrumentPluginManager.Plugins, p => p.Guid == plugin.Guid);
            Assert.True(InstrumentPluginManager.Plugins.Contains("Test instrument"));
            Assert.Contains(plugin, InstrumentPluginManager.findPluginsWithCheckBoxes());
            // An unknown name gives null, not an exception.
            Assert.Null(InstrumentPluginManager.GetPlugin("No such instrument"));
        }

        [Fact]
        public void EveryLicenceKeyIsRefused()
        {
            LicenseType type;
            foreach (string key in new[] { "", "0000-0000", "ABCD-EFGH-IJKL" })
            {
                Assert.False(LicenseValidator.IsLicenseKeyValid("12345", key));
                // The overload with an out parameter must refuse each key as well.
                Assert.False(LicenseValidator.IsLicenseKeyValid("12345", key, out type));
                foreach (IInstrumentPlugin plugin in InstrumentPluginManager.Plugins)
                {
                    foreach (LicenseType level in Enum.GetValues(typeof(LicenseType)))
                        Assert.False(plugin.IsLicenseKeyValid("12345", key, level));
                }
            }
            // The plug-in loop above passes without checking anything when no plug-in is loaded,
            // so this makes sure at least one was.
            Assert.NotEmpty(InstrumentPluginManager.Plugins);

            // The constructor takes key, serial and type, and the assertion reads them back as
            // serial, key and level after the string form is parsed by the second constructor.
            License.License stored = new License.License(new License.License("KEY", "12345", LicenseType.Lite).ToString());
            Assert.Equal(new object[] { "12345", "KEY", LicenseType.Lite }, new object[] { stored.SerialNumber, stored.LicenseKey, stored.LicenseTypeLevel });
        }
    }
}
