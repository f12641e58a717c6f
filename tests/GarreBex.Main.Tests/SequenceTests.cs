/*
 * Runs the download, upload and command step sequences against a FakePlugin. The tests check each
 * step's final state, the state of the sequence, and what ends up in the test database or the
 * plug-in's sent list. Every sequence goes through prepared before Execute: it clears the
 * licences, turns auto-detection off and attaches the plug-in. AdapterFailingPlugin turns adapter
 * reading on and then fails it, to stop a download partway.
 */
using System.Collections.Specialized;
using System.Linq;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.License;
using GarreBex.InstrumentPlugins;
using GarreBex.Main.Communication;
using Xunit;

namespace GarreBex.Main.Tests
{
    /// <summary>The communication sequences run their steps against a plug-in.</summary>
    public class SequenceTests
    {
        /// <summary>
        /// Returns the same sequence it was given, so it can wrap the constructor call.
        /// </summary>
        private static T prepared<T>(T sequence, FakePlugin plugin) where T : StepSequence
        {
            LicenseValidator.SetLicenses(new StringCollection());
            sequence.AutoDetectionOptions = AutoDetectionOptions.None;
            sequence.InstrumentPlugin = plugin;
            return sequence;
        }

        [Fact]
        public void DownloadStoresTheAppliancesWhileTheyAreRead()
        {
            using (new TestDatabase("garrebex"))
            {
                FakePlugin plugin = new FakePlugin();
                plugin.Appliances.Add(Samples.Appliance("K-1", "Hall", "Kitchen", "U-1"));
                plugin.Appliances.Add(Samples.Appliance("K-2", "Hall", "Office", "U-2"));
                ApplianceDownloadSequence sequence = prepared(new ApplianceDownloadSequence(StorerTests.Filled()), plugin);
                int stored = 0;
                // The successes of step 8 are counted. One success per appliance is expected, so
                // two appliances give two.
                sequence.Progress += (sender, args) => { if (args.Step == sequence.Steps[8] && args.Status == ThreeStateStatus.Success) stored++; };
                sequence.Execute();

                Assert.Equal(StepState.FinishedOK, sequence.SequenceState);
                // The first step is expected to be Skipped, and every later step FinishedOK.
                Assert.Equal(StepState.Skipped, sequence.Steps[0].StepState);
                Assert.All(sequence.Steps.Skip(1), step => Assert.Equal(StepState.FinishedOK, step.StepState));
                Assert.Equal(2, stored);
                // The tags are sorted because the order in which rows come back is not asserted.
                Assert.Equal(new[] { "K-1", "K-2" }, StorerTests.Filled().Appliances.Rows.Cast<BrowserDataSet.AppliancesRow>().Select(r => r.ApplianceTag).OrderBy(t => t));
            }
        }

        /// <summary>A plug-in whose instrument has an adapter that cannot be read.</summary>
        class AdapterFailingPlugin : FakePlugin
        {
            /// <summary>
            /// Turning on IsReadAdapterData brings the adapter read into the sequence, and the
            /// override then fails it with CommunicationError.
            /// </summary>
            public AdapterFailingPlugin() { IsReadAdapterData = true; }
            public override PluginStatus ReadAdapterData(out InstrumentData adapterData) { adapterData = null; return PluginStatus.CommunicationError; }
        }

        /// <summary>A failed adapter read fails the reading step, and nothing is stored.</summary>
        [Fact]
        public void DownloadStopsWhenTheAdapterCannotBeRead()
        {
            using (new TestDatabase("garrebex"))
            {
                FakePlugin plugin = new AdapterFailingPlugin();
                plugin.Appliances.Add(Samples.Appliance("K-1", "Hall", "Kitchen", "U-1"));
                ApplianceDownloadSequence sequence = prepared(new ApplianceDownloadSequence(StorerTests.Filled()), plugin);
                sequence.Execute();

                // Step 3 fails, the sequence does not finish OK, and the database stays without
                // appliances.
                Assert.Equal(StepState.FinishedFailed, sequence.Steps[3].StepState);
                Assert.NotEqual(StepState.FinishedOK, sequence.SequenceState);
                Assert.Empty(StorerTests.Filled().Appliances.Rows);
            }
        }

        [Fact]
        public void CheckBoxDownloadStoresEachRecordOnce()
        {
            using (new TestDatabase("garrebex"))
            {
                FakePlugin plugin = new FakePlugin();
                // The first and third records share a name, so only two records are expected to be
                // stored.
                foreach (string name in new[] { "2024-03-01 10:00", "2024-03-02 11:00", "2024-03-01 10:00" })
                {
                    CheckBoxListItems record = new CheckBoxListItems { Name = name, Value = "2" };
                    record.Add(new CheckBoxItem { FunctionIndex = 1, FunctionName = "Visual", Status = 2, Result = " ok ", Reference = "R", LimitLo = " ", LimitHi = " ", Group = "G" });
                    plugin.CheckBoxes.Add(record);
                }
                CheckBoxDownloadSequence sequence = prepared(new CheckBoxDownloadSequence(new CheckBoxList()), plugin);
                sequence.Execute();

                Assert.Equal(StepState.FinishedOK, sequence.SequenceState);
                DataListsDataSet lists = DataListsDataSet.Create(((DataListType)NewDataListType.CheckBoxes).Name, plugin);
                DataListsDataSet.DataListGroupsRow group = lists.DataListGroups.Single();
                // The group is named from the instrument name and serial number, joined by an
                // underscore.
                Assert.Equal("Fake PAT_SN-100", group.Name);
                Assert.Equal(2, group.GetDataListItemsRows().Length);
                Assert.Equal(2, lists.CheckBox.Rows.Count);
                Assert.Equal("ok", lists.CheckBox.Rows[0]["Result"]);
            }
        }

        [Fact]
        public void DataListDownloadStoresTheListInANewGroup()
        {
            using (new TestDatabase("garrebex"))
            {
                FakePlugin plugin = new FakePlugin();
                plugin.List.Add("1", "Hall");
                plugin.List.Add("2", "Annex");
                DataListDownloadSequence sequence = prepared(new DataListDownloadSequence(new DataList(DataListType.BuildingNames)), plugin);
                sequence.Execute();

                Assert.Equal(StepState.FinishedOK, sequence.SequenceState);
                DataListsDataSet lists = DataListsDataSet.Create(DataListType.BuildingNames.Name, plugin);
                DataListsDataSet.DataListGroupsRow group = lists.DataListGroups.Single();
                // Only the prefix is checked, because the rest of the group name is not fixed by
                // this test.
                Assert.StartsWith(Properties.Res.Group, group.Name);
                Assert.Equal(new[] { "Annex", "Hall" }, group.GetDataListItemsRows().Select(r => r.Value).OrderBy(v => v));
            }
        }

        /// <summary>
        /// No licence key can be valid, so the licence step of the CA edition refuses: a command,
        /// an appliance upload and a list upload send nothing.
        /// </summary>
        [Fact]
        public void CommandAndUploadsStopAtTheLicenceStep()
        {
            using (new TestDatabase("garrebex"))
            {
                FakePlugin plugin = new FakePlugin();
                SendCommandSequence command = prepared(new SendCommandSequence("~~MCC\r"), plugin);
                command.Execute();
                // Step 3 is refused as not licensed, step 4 is Cancelled, and the steps after it
                // still finish OK, yet the sequence ends FinishedFailed.
                Assert.Equal(new[] { StepState.Skipped, StepState.FinishedOK, StepState.FinishedOK, StepState.FinishedNotLicensed,
                                     StepState.Cancelled, StepState.FinishedOK, StepState.FinishedOK },
                             command.Steps.Select(step => step.StepState).ToArray());
                Assert.Equal(StepState.FinishedFailed, command.SequenceState);

                // StoredAppliances fills the same test database the plug-in works against.
                StepSequence[] uploads = { prepared(new ApplianceUploadSequence(ExportTests.StoredAppliances()), plugin),
                                           prepared(new DataListUploadSequence(plugin.List, true), plugin) };
                foreach (StepSequence upload in uploads)
                {
                    upload.Execute();
                    Assert.Contains(upload.Steps, step => step.StepState == StepState.FinishedNotLicensed);
                    Assert.Equal(StepState.FinishedFailed, upload.SequenceState);
                }
                // Across the command and both uploads, nothing reached the plug-in's sent list.
                Assert.Empty(plugin.Sent);
            }
        }
    }
}
