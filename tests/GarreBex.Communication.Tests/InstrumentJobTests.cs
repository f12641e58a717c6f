using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.Utility;
using GarreBex.InstrumentPlugins;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.Main.Communication;
using Xunit;

namespace GarreBex.Communication.Tests
{
    /// <summary>
    /// The instrument jobs from their sequence's Execute(), through the plug-ins and the storer into the database,
    /// against the stand-in instrument on its own pty pair each. No licence is held: a step that needs one ends the run.
    /// </summary>
    public class InstrumentJobTests
    {
        private static BrowserDataSet browserData()
        {
            BrowserDataSet data = new BrowserDataSet();
            data.Fill(false);
            return data;
        }

        /// <summary>
        /// The search asks the port with each plug-in (the default one first) and takes the plug-in named as the
        /// instrument names itself; its identity is stored as the instrument row.
        /// </summary>
        [Theory]
        [InlineData("Text", "Nlevel1", "TESTBOY TV 465|TV 465|1.04|46500123|2024-01-15|",
            "<Identity Code='TB' Name='TESTBOY TV 465' MI='TV 465' Version='1.04' HwVersion='2.00-UK' Language='EN' Serial='46500123' Firm='Jordan' UserData='' DocVersion='3' LastCalibration='15.01.2024'/>")]
        [InlineData("PAT", null, "Level1|PAT L1|1.10|10010007|2024-02-05|",
            "<Identity Code='L1' Name='Level1' MI='PAT L1' Version='1.10' Serial='10010007' Firm='Garre' PrintHeader='' LastCalibration='05.02.2024'/>")]
        [InlineData("PAT", null, "CA6155 MULTI|CA 6155|1.60|61550077|2024-01-11|MULTI",
            "<Identity Code='PT' Name='CA6155 MULTI' MI='CA 6155' Version='1.60' Type='MULTI' Serial='61550077' Firm='Garre' PrintHeader='' LastCalibration='11.01.2024'/>")]
        public void TheConnectedInstrumentIsFoundAndItsIdentityStored(string family, string defaultPlugin, string row, string identity)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<Instrument Family='" + family + "'>" + identity + "</Instrument>");
            using (Bench bench = new Bench(file))
            {
                ApplianceDownloadSequence sequence = new ApplianceDownloadSequence(browserData());
                sequence.DefaultInstrumentPlugin = defaultPlugin == null ? null : InstrumentPluginManager.GetPlugin(defaultPlugin);
                string steps = Bench.Run(sequence);

                Assert.DoesNotContain("Failed", steps);
                Assert.Equal(row.Split('|')[0], sequence.InstrumentPlugin.Name);
                Assert.Equal(bench.Port, sequence.InstrumentPlugin.PortName);
                Assert.Equal(new[] { row }, Bench.Query("select Name, MI, SWVersion, SerialNumber, substr(LastCalibration, 1, 10), Type from PATS"));
            }
            File.Delete(file);
        }

        /// <summary>
        /// Appliances with their functions, limits and results, as the data file holds them, stored under the
        /// instrument. The PAT family's download needs no licence (RestrictedDataDownload is false): it runs past the
        /// licence query at its end.
        /// </summary>
        [Theory]
        [InlineData("testboy.xml", "TESTBOY TV 465",
            "KT-01|Kettle|Kitchen|1|2024-03-01 10:15|2025-03-01|TESTBOY TV 465|VisualInspection|1||||\n" +
            "KT-01|Kettle|Kitchen|1|2024-03-01 10:15|2025-03-01|TESTBOY TV 465|EarthBond|1|0.30Ohm|R|0.05Ohm|1\n" +
            "KT-01|Kettle|Kitchen|1|2024-03-01 10:15|2025-03-01|TESTBOY TV 465|Insulation|1|1.00MOhm|Riso|19.9MOhm|1\n" +
            "DR-02|Drill|Workshop|2|2024-03-02 11:00||TESTBOY TV 465|SubLeakage|2|0.75mA|Isub|1.20mA|2")]
        [InlineData("ca6155.xml", "CA6155", "HD-7|Heater|Hall|1|2024-04-02 09:30|2025-04-02|CA6155|EarthBond|1|0.30|R|0.04Ohm|1")]
        [InlineData("level1.xml", "Level1",
            "L1-01||Office|1|2024-06-03 08:15|2025-06-03|Level1|EarthBond|1|0.50Ohm||0.08Ohm|1\n" +
            "L1-01||Office|1|2024-06-03 08:15|2025-06-03|Level1|Insulation|1|1.00MOhm||19.9MOhm|1\n" +
            "L1-01||Office|1|2024-06-03 08:15|2025-06-03|Level1|Polarity|1||||\n" +
            "L1-02||Store|2|2024-06-03 08:40||Level1|SubLeakage|2|0.75mA||1.20mA|2")]
        [InlineData("level2.xml", "Level2",
            "L2-01|Kettle|Bay 1|1|2024-07-01 10:05|2025-07-01|Level2|PolarityTest|1||||\n" +
            "L2-01|Kettle|Bay 1|1|2024-07-01 10:05|2025-07-01|Level2|EarthBond|1|0.30Ohm|R|0.12Ohm|1\n" +
            "L2-01|Kettle|Bay 1|1|2024-07-01 10:05|2025-07-01|Level2|Insulation|1|1.00MOhm|Riso|2.50MOhm|1")]
        [InlineData("level3.xml", "Level3",
            "L3-01|Kühlschrank|Küche|2|2024-08-12 14:20|2024-09-12|Level3|EarthBond|2|0.20Ohm|R|0.45Ohm|2\n" +
            "L3-01|Kühlschrank|Küche|2|2024-08-12 14:20|2024-09-12|Level3|SubLeakage|1|0.75mA|Isub|0.30mA|1")]
        [InlineData("ca6155multi.xml", "CA6155 MULTI", "MX-1/P1|Welder|Bay 2|1|2024-05-06 00:00|2025-05-06|CA6155 MULTI|EarthBond|1|0.30|R|0.07Ohm|1")]
        public void AppliancesAndResultsAreDownloadedIntoTheDatabase(string data, string plugin, string expected)
        {
            using (Bench bench = new Bench(data))
            {
                ApplianceDownloadSequence sequence = new ApplianceDownloadSequence(browserData());
                sequence.AutoDetectionOptions = AutoDetectionOptions.Settings;
                sequence.InstrumentPlugin = InstrumentPluginManager.GetPlugin(plugin);
                string steps = Bench.Run(sequence);

                Assert.DoesNotContain("Failed", steps);
                List<string> rows = Bench.Query(@"select a.ApplianceTag, a.ApplianceName, a.Location, a.Status, substr(a.TestDate, 1, 16),
                    substr(a.RetestDate, 1, 10), p.Name, f.Name, f.Status, l.Value1, r.Quantity, r.Value, r.Status
                    from Appliances a join PATS p on p.PATId = a.PATId join Functions f on f.ApplianceId = a.ApplianceId
                    left join Limits l on l.FunctionId = f.FunctionId left join Results r on r.LimitId = l.LimitId
                    order by a.ApplianceId, f.FunctionId, r.ResultId");
                Assert.Equal(expected, string.Join("\n", rows));
            }
        }

        /// <summary>
        /// A download from an Nlevel1 needs a licence (RestrictedDataDownload) and no key is valid: the run ends at
        /// that step, stores no appliance, and the user is told why.
        /// </summary>
        [Fact]
        public void RestrictedDownloadEndsAtTheLicenceCheckWithItsMessage()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data", "testboy.xml")).Replace("TESTBOY TV 465", "Nlevel1"));
            using (Bench bench = new Bench(file))
            {
                ApplianceDownloadSequence sequence = new ApplianceDownloadSequence(browserData());
                sequence.DefaultInstrumentPlugin = InstrumentPluginManager.GetPlugin("Nlevel1");
                Assert.Contains("checkInstrumentAtLeastLiteLicense=FinishedNotLicensed", Bench.Run(sequence));
                Assert.Empty(Bench.Query("select ApplianceTag from Appliances"));
                Assert.Equal(new[] { "Warning: Downloading data from Nlevel1 needs a licence." }, bench.Messages);
            }
            File.Delete(file);
        }

        /// <summary>
        /// Appliances downloaded from a CA6155 are sent back to it. Sending needs a full licence (the step is in
        /// force in the CA edition) and no key is valid: the run ends at that step, the instrument gets no appliance.
        /// </summary>
        [Fact]
        public void UploadToThePATFamilyEndsAtTheLicenceCheck()
        {
            using (Bench bench = new Bench("ca6155.xml"))
            {
                ApplianceDownloadSequence download = new ApplianceDownloadSequence(browserData());
                download.DefaultInstrumentPlugin = InstrumentPluginManager.GetPlugin("CA6155");
                Assert.DoesNotContain("Failed", Bench.Run(download));
                int sent = bench.InstrumentLog.Length;

                ApplianceUploadSequence upload = new ApplianceUploadSequence(new ApplianceRowCollection(browserData().Appliances));
                upload.DefaultInstrumentPlugin = InstrumentPluginManager.GetPlugin("CA6155");
                Assert.Equal("getConnectedInstrument=FinishedOK openSerialPort=FinishedOK isInstrumentReady=FinishedOK readInstrumentData=FinishedOK " +
                    "checkInstrumentLicense=FinishedNotLicensed readMeasurements=Cancelled store=Cancelled closeConnection=FinishedOK", Bench.Run(upload));
                Assert.Equal("CA6155", upload.InstrumentPlugin.Name);
                Assert.DoesNotContain("<- MAS", bench.InstrumentLog.Substring(sent));
                Assert.DoesNotContain("records will come", bench.InstrumentLog.Substring(sent));
            }
        }

        /// <summary>
        /// The auto-test codes are read into a data list group; sending a list back needs a full licence and ends
        /// at that step, before any item reaches the instrument.
        /// </summary>
        [Theory]
        [InlineData("testboy.xml", "TESTBOY TV 465", "MSW", "Class I|1A2B Class II|2C")]
        [InlineData("ca6155.xml", "CA6155", "MTS", "Class I|0111 Lead|0112")]
        public void AutoTestCodesAreDownloadedAndTheUploadEndsAtTheLicenceCheck(string data, string name, string send, string expected)
        {
            using (Bench bench = new Bench(data))
            {
                IInstrumentPlugin plugin = InstrumentPluginManager.GetPlugin(name);
                DataList codes = new DataList(plugin.SupportedDataListTypes[DataListType.AutoTestCodes]);
                DataListDownloadSequence download = new DataListDownloadSequence(codes) { DefaultInstrumentPlugin = plugin };
                Assert.DoesNotContain("Failed", Bench.Run(download));
                Assert.Equal(new[] { "AutoTestCodes|" + name }, Bench.Query("select DataListType, InstrumentName from DataListGroups"));
                Assert.Equal(expected, string.Join(" ", Bench.Query("select Name, Value from DataListItems order by DataListItemId")));

                DataList changed = new DataList(codes.DataListType);
                changed.Add("Changed", "3D");
                DataListUploadSequence upload = new DataListUploadSequence(changed) { DefaultInstrumentPlugin = plugin };
                Assert.Contains("readInstrumentData=FinishedOK checkInstrumentLicense=FinishedNotLicensed sendList=Cancelled", Bench.Run(upload));
                Assert.DoesNotContain("<- " + send, bench.InstrumentLog);
            }
        }

        /// <summary>
        /// A CA6155 MULTI (multiservicer) reads a list's items as list items, not as appliances.
        /// </summary>
        [Fact]
        public void AutoTestCodesAreDownloadedFromAMultiservicer()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Data", "ca6155multi.xml"))
                .Replace("</Instrument>", "<AutoTestCode Name='Class I' Value='0111' /></Instrument>"));
            using (Bench bench = new Bench(file))
            {
                IInstrumentPlugin plugin = InstrumentPluginManager.GetPlugin("CA6155 MULTI");
                DataList codes = new DataList(plugin.SupportedDataListTypes[DataListType.AutoTestCodes]);
                DataListDownloadSequence download = new DataListDownloadSequence(codes) { DefaultInstrumentPlugin = plugin };
                Assert.DoesNotContain("Failed", Bench.Run(download));
                Assert.Equal(new[] { "Class I|0111" }, Bench.Query("select Name, Value from DataListItems"));
            }
            File.Delete(file);
        }

        /// <summary>
        /// The check-box records of a TESTBOY TV 465 are stored as a data list group with their results; the
        /// command that clears them on the instrument needs a full licence and is not sent.
        /// </summary>
        [Fact]
        public void CheckBoxRecordsAreDownloadedAndTheClearCommandEndsAtTheLicenceCheck()
        {
            using (Bench bench = new Bench("testboy.xml"))
            {
                IInstrumentPlugin plugin = InstrumentPluginManager.GetPlugin("TESTBOY TV 465");
                CheckBoxDownloadSequence download = new CheckBoxDownloadSequence(new CheckBoxList()) { DefaultInstrumentPlugin = plugin };
                Assert.DoesNotContain("Failed", Bench.Run(download));
                List<string> rows = Bench.Query(@"select g.DataListType, g.Name, i.Name, i.Value, c.FunctionIndex, c.FunctionName,
                    c.FunctionGroup, c.Status, c.Result, c.Ref, c.LowerLimit, c.UpperLimit from CheckBox c
                    join DataListItems i on i.DataListItemId = c.DataListItemId join DataListGroups g on g.DataListGroupId = i.DataListGroupId
                    order by c.CheckBoxId");

                Assert.Equal(new[] {
                    "CheckBoxes|TESTBOY TV 465_46500123|01/02/2024 08:30|2|1|EarthBond|Measurement|2|0.05Ohm|0.05Ohm|0.00Ohm|0.10Ohm",
                    "CheckBoxes|TESTBOY TV 465_46500123|01/02/2024 08:30|2|2|Insulation|Measurement|2|20.0MOhm|20.0MOhm|10.0MOhm|30.0MOhm",
                    "CheckBoxes|TESTBOY TV 465_46500123|02/02/2024 09:00|8|1|SubLeakage|Measurement|8|1.20mA|0.50mA|0.40mA|0.60mA" }, rows);

                SendCommandSequence command = new SendCommandSequence("~~MCC\r") { DefaultInstrumentPlugin = plugin };
                Assert.Contains("readInstrumentData=FinishedOK checkInstrumentLicense=FinishedNotLicensed sendMessage=Cancelled", Bench.Run(command));
                Assert.DoesNotContain("~~MCC", bench.InstrumentLog);
            }
        }
    }
}
