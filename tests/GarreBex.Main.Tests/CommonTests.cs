/*
 * Checks how the program picks its culture from the registry, and checks its resource-backed
 * status texts, colours and translations. The culture test points Mono's registry at a fresh
 * temporary folder, then runs readCultures in a separate application domain. readCultures writes
 * the registry's Culture value, reads the cultures back and returns one joined string through
 * domain data.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using GarreBex.InstrumentPlugins;
using Microsoft.Win32;
using Xunit;

namespace GarreBex.Main.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// The program's culture is the registry's "Culture" value (the default without it);
        /// Common.SetCurrentCulture puts it on the thread. Mono reads MONO_REGISTRY_PATH once per
        /// application domain, so the registry is used in a new one.
        /// </summary>
        [Fact]
        public void CultureComesFromTheRegistry()
        {
            // The GUID in "N" form gives every run its own registry folder, so no earlier run's
            // Culture value can be read.
            string folder = Path.Combine(Path.GetTempPath(), "garrebex-registry-" + Guid.NewGuid().ToString("N"));
            // The variable is set before the domain is created, so the new domain reads this path.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder);
            AppDomain domain = AppDomain.CreateDomain("registry", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // DoCallBack needs a static method, so the result travels back as a string set
                // with SetData and read with GetData.
                domain.DoCallBack(readCultures);
                // With no value the cultures are fr-FR and fr. With de-DE, the report culture is
                // de and both thread cultures are de-DE. With en-NZ, the report culture is nz, not
                // the language prefix.
                Assert.Equal("fr-FR fr | de-DE de de-DE de-DE | en-NZ nz", (string)domain.GetData("cultures"));
            }
            finally
            {
                AppDomain.Unload(domain);
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", null);
                // The domain is unloaded before the folder is deleted, and a delete that still
                // fails with IOException is ignored.
                try { Directory.Delete(folder, true); } catch (IOException) { }
            }
        }

        private static void readCultures()
        {
            string cultures = RegistrySettings.GetCulture() + " " + RegistrySettings.GetCultureForReport();
            // CreateSubKey opens the key or creates it, so it also works on the empty registry
            // folder.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\CA\CALink"))
            {
                key.SetValue("Culture", "de-DE");
                // Called after the value is written, so the thread picks up de-DE.
                Common.SetCurrentCulture();
                cultures += " | " + RegistrySettings.GetCulture() + " " + RegistrySettings.GetCultureForReport() + " "
                    + Thread.CurrentThread.CurrentCulture.Name + " " + Thread.CurrentThread.CurrentUICulture.Name;
                key.SetValue("Culture", "en-NZ");
                cultures += " | " + RegistrySettings.GetCulture() + " " + RegistrySettings.GetCultureForReport();
            }
            AppDomain.CurrentDomain.SetData("cultures", cultures);
        }

        [Fact]
        public void StatusTextsAndTranslationsComeFromTheResources()
        {
            Assert.Equal("Pass", Common.GetStatusText((short)Status.Pass));
            Assert.Equal(Status.Fail, Common.GetStatusEnum(Common.GetStatusText(Status.Fail)));
            Assert.Equal(Color.Red, Common.GetStatusColor((short)Status.Fail));
            // The check box status is looked up from its number given as text.
            Assert.Equal("Fail", Common.GetCheckBoxStatusText("8"));
            Assert.Equal(4, Common.GetChechBoxStatusValues().Rows.Count);
            Assert.Equal("Appliance ID", Common.Translate("ApplianceTag"));
            // An unknown key is returned unchanged, while a second argument is returned in its
            // place.
            Assert.Equal("NoSuchText", Common.Translate("NoSuchText"));
            Assert.Equal("other", Common.Translate("NoSuchText", "other"));
        }
    }
}
