using System.Collections.Specialized;
using System.Linq;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.License;
using GarreBex.InstrumentPlugins;
using GarreBex.Main.Communication;
using Xunit;

namespace GarreBex.Main.Tests
{
    /// <summary>The communication sequences run their steps against a plug-in (J1, J7, J8).</summary>
    public class SequenceTests
    {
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
                sequence.Progress += (sender, args) => { if (args.Step == sequence.Steps[8] && args.Status == ThreeStateStatus.Success) stored++; };
                sequence.Execute();

                Assert.Equal(StepState.FinishedOK, sequence.SequenceState);
                Assert.Equal(StepState.Skipped, sequence.Steps[0].StepState);
                Assert.All(sequence.Steps.Skip(1), step => Assert.Equal(StepState.FinishedOK, step.StepState));
                Assert.Equal(2, stored);
                Assert.Equal(new[] { "K-1", "K-2" }, StorerTests.Filled().Appliances.Rows.Cast<BrowserDataSet.AppliancesRow>().Select(r => r.ApplianceTag).OrderBy(t => t));
            }
        }

        [Fact]
        public void CheckBoxDownloadStoresEachRecordOnce()
        {
            using (new TestDatabase("garrebex"))
            {
                FakePlugin plugin = new FakePlugin();
                foreach (string name in new[] { "2024-03-01 10:00", "2024-03-02 11:00", "2024-03-01 10:00" })
                {
                    CheckBoxListItems record = new CheckBoxListItems { Name = name, Value = "1" };
                    record.Add(new CheckBoxItem { FunctionIndex = 1, FunctionName = "Visual", Status = 1, Result = " ok ", Reference = "R", LimitLo = " ", LimitHi = " ", Group = "G" });
                    plugin.CheckBoxes.Add(record);
                }
                CheckBoxDownloadSequence sequence = prepared(new CheckBoxDownloadSequence(new CheckBoxList()), plugin);
                sequence.Execute();

                Assert.Equal(StepState.FinishedOK, sequence.SequenceState);
                DataListsDataSet lists = DataListsDataSet.Create(((DataListType)NewDataListType.CheckBoxes).Name, plugin);
                DataListsDataSet.DataListGroupsRow group = lists.DataListGroups.Single();
                Assert.Equal("Fake PAT_SN-100", group.Name);
                Assert.Equal(2, group.GetDataListItemsRows().Length);
                Assert.Equal(2, lists.CheckBox.Rows.Count);
                Assert.Equal("ok", lists.CheckBox.Rows[0]["Result"]);
            }
        }

        /// <summary>No licence key can be valid, so the licence step refuses and the command is never sent.</summary>
        [Fact]
        public void SendCommandStopsAtTheLicenceStep()
        {
            using (new TestDatabase("garrebex"))
            {
                FakePlugin plugin = new FakePlugin();
                SendCommandSequence sequence = prepared(new SendCommandSequence("~~MCC\r"), plugin);
                sequence.Execute();

                Assert.Empty(plugin.Messages);
                Assert.Equal(new[] { StepState.Skipped, StepState.FinishedOK, StepState.FinishedOK, StepState.FinishedNotLicensed,
                                     StepState.Cancelled, StepState.FinishedOK, StepState.FinishedOK },
                             sequence.Steps.Select(step => step.StepState).ToArray());
                Assert.Equal(StepState.FinishedFailed, sequence.SequenceState);
            }
        }
    }
}
