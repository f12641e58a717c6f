/*
 * Drives the Instrument menu's dialogs the way a user would. Each test registers WhenShown
 * callbacks and then calls ShowDialog, so each callback runs from inside the dialog's own message
 * loop, works its controls through Field reflection and leaves the window to be closed. A nested
 * window, such as a CommunicationDialog opened by a receive or send button, is caught by
 * registering another WhenShown inside the outer callback just before the click that shows it.
 * Values are captured into locals and asserted after ShowDialog returns, together with the saved
 * data lists and the instrument's command log.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.Utility;
using GarreBex.Communication;
using GarreBex.DataboundTreeView;
using GarreBex.InstrumentPlugins;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.Main.Communication;
using GarreBex.Main.Properties;
using Xunit;
using static GarreBex.Tests.InstrumentStandIn;

namespace GarreBex.Tests
{
    /// <summary>
    /// The Instrument menu's windows as the user works them, against the stand-in instrument (a TESTBOY TV 465) on a
    /// pty; no licence is held, so sending ends at the licence step.
    /// </summary>
    public class InstrumentWindowTests
    {
        /// <summary>
        /// Builds the data lists of one type afresh through DataListsDataSet.Create; the tests call
        /// it only after the windows have closed, to check what the editors saved.
        /// </summary>
        private static DataListsDataSet lists(string type)
        {
            return DataListsDataSet.Create(type, null);
        }

        /// <summary>Clicks a tree toolbar button and lets the window handle what follows (the tree rebuilds late).</summary>
        private static void click(DataListManager manager, string name)
        {
            // The button is looked up by its item name in the editor's treeToolbar field.
            // PerformClick runs its handler at once, and the five DoEvents passes then let posted
            // follow-up work, such as the tree rebuild, run before the caller selects nodes in the
            // new tree.
            Field<ToolStrip>(manager, "treeToolbar").Items[name].PerformClick();
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }

        /// <summary>Get results: the chosen instrument's appliances are read and stored, one step row each, counted.</summary>
        [Fact]
        public void TheDialogRunsADownloadToTheEnd()
        {
            using (InstrumentStandIn standIn = new InstrumentStandIn("testboy.xml"))
            {
                string steps = null;
                int shownSteps = 0, stored = 0;
                // Registered before ShowDialog so the timer finds the dialog once it is visible.
                // Run ends by clicking cancel, so the step controls and counts are read right
                // after it, while still inside the callback.
                WhenShown<CommunicationDialog>(d =>
                {
                    // Run selects the combo entry whose text equals the given name; a name that is
                    // not offered gives IndexOf -1 and no selection.
                    steps = Run(d, "TESTBOY TV 465");
                    Dictionary<IStep, StepControl> controls = Field<Dictionary<IStep, StepControl>>(d, "stepControls");
                    shownSteps = controls.Count;
                    // The storing step's control is found by its description; its successCount is
                    // the number of appliances stored, expected to match the two tags asserted
                    // below.
                    stored = Field<int>(controls.Values.Single(c => c.Step.Description == Res.StoringMeasurements), "successCount");
                });
                DialogResult result;
                // The download writes into TestDatabase.Filled(); the showable plugins fill the
                // instrument combo box that Run chooses from.
                using (CommunicationDialog dialog = new CommunicationDialog(new ApplianceDownloadSequence(TestDatabase.Filled()))
                       { Text = Res.ReadingMeasurements, InstrumentPlugins = InstrumentPluginManager.findShowablePlugins() })
                    result = dialog.ShowDialog();

                // Run writes each step state from its name table, so any FinishedFailed step puts
                // "Failed" into the string, while FinishedNotLicensed does not.
                Assert.DoesNotContain("Failed", steps);
                Assert.Equal(DialogResult.OK, result);
                // stepControls holds one control per step of the sequence, so its count is the
                // number of step rows the window showed.
                Assert.Equal(7, shownSteps);
                Assert.Equal(2, stored);
                // Tag and name are joined with "|" so one comparison checks both, in the order the
                // rows come back.
                Assert.Equal(new[] { "KT-01|Kettle", "DR-02|Drill" }, TestDatabase.Filled().Appliances.Select(a => a.ApplianceTag + "|" + a.ApplianceName));

                // a pair put in place among a downloaded appliance's own properties goes into its row
                BrowserDataSet.AppliancesRow kettle = TestDatabase.Filled().Appliances.First();
                // Replacing index 0 of ApplianceProperties must reach the row's child property
                // rows, which are then read back by name.
                kettle.ApplianceProperties[0] = new GarreBex.Util.NameValuePair("UniqueCode", "UniqueCode", "U-9");
                Assert.Equal("U-9", kettle.GetAppliancePropertiesRows().Single(p => p.Name == "UniqueCode").Value);
            }
        }

        /// <summary>Cancel during the search for the instrument (nothing answers) ends the run; the window closes with Cancel.</summary>
        [Fact]
        public void CancelEndsARunningSearch()
        {
            // With no data file, socat links the pty pair but no instrument process answers, so
            // the search for the instrument keeps running until it is cancelled.
            using (new InstrumentStandIn(null))
            {
                string steps = null;
                System.TimeSpan cancelling = System.TimeSpan.Zero;
                WhenShown<CommunicationDialog>(d =>
                {
                    // Start the run, then pump messages for about a second through Until, whose
                    // condition here is only that the time has passed.
                    Field<Button>(d, "startButton").PerformClick();
                    System.DateTime end = System.DateTime.Now.AddSeconds(1);
                    Until(() => System.DateTime.Now > end);
                    System.DateTime cancelled = System.DateTime.Now;
                    // Checking running first shows that the cancel hits a live search and not a
                    // run that has already ended.
                    Assert.True(Field<bool>(d, "running"));
                    Field<Button>(d, "cancelButton").PerformClick();
                    Until(() => !Field<bool>(d, "running"));
                    // Time from the cancel click to the end of the run, which must stay under ten
                    // seconds.
                    cancelling = System.DateTime.Now - cancelled;
                    // One mark per step: "OK" for FinishedOK, "C" for Cancelled and "-" for any
                    // other state, such as the search step that ended without an instrument.
                    steps = string.Join(" ", Field<IStepSequence>(d, "sequence").Steps.Select(s => s.StepState == StepState.FinishedOK ? "OK" : s.StepState == StepState.Cancelled ? "C" : "-"));
                    // The first click stopped the run; this second one, with nothing running, is
                    // expected to close the window with Cancel.
                    Field<Button>(d, "cancelButton").PerformClick();
                });
                DialogResult result;
                using (CommunicationDialog dialog = new CommunicationDialog(new ApplianceDownloadSequence(TestDatabase.Filled()))
                       { InstrumentPlugins = InstrumentPluginManager.findShowablePlugins() })
                    result = dialog.ShowDialog();

                Assert.Equal(DialogResult.Cancel, result);
                Assert.True(cancelling.TotalSeconds < 10, cancelling.ToString());
                // the search ends without an instrument; the steps after it are cancelled, the connection closed
                Assert.Equal("- C C C C C C C C OK", steps);
            }
        }

        /// <summary>
        /// Manage data lists opens the editor of each list by instrument family; in a room-name list a group and an
        /// item are added, the item renamed, copied, the copy deleted, and the window's close saves them.
        /// </summary>
        [Fact]
        public void DataListsManagerOpensTheEditorsWhereAListIsEditedAndSaved()
        {
            // Only a test database is made, with no pty, because these windows edit lists without
            // talking to an instrument.
            using (new TestDatabase())
            {
                List<string> editors = new List<string>(), codes = new List<string>();
                // Inside this callback the name lists means the manager window, not the static
                // lists method.
                WhenShown<DataListsManager>(lists =>
                {
                    ComboBox instruments = Field<ComboBox>(lists, "instrumentComboBox");
                    ListBox types = Field<ListBox>(lists, "listsListBox");
                    foreach (string instrument in new[] { "TESTBOY TV 465", "CA6155" })
                    {
                        // Entries are chosen by their text; a missing entry gives -1.
                        instruments.SelectedIndex = instruments.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(instrument);
                        foreach (string type in new[] { "AutoTestCodes", "RoomNames" })
                        {
                            types.SelectedIndex = types.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(type);
                            // An instrument family without this list type has no entry, so
                            // SelectedIndex stays -1 and no editor is opened; that is why the
                            // expected editors below hold no TESTBOY RoomNames entry.
                            if (types.SelectedIndex < 0)
                                continue;
                            // Registered before openButton is clicked. The editor's runtime type
                            // name records which editor class the chosen instrument family gets.
                            WhenShown<DataListManager>(editor =>
                            {
                                editors.Add(instrument + ":" + type + ":" + editor.GetType().Name);
                                DataboundTreeView.DataboundTreeView tree = Field<DataboundTreeView.DataboundTreeView>(editor, "tree");
                                // For code lists only a group and an item are made and the code
                                // the definition control shows is recorded. The return leaves
                                // WhenShown's finally to close the editor, which saves the list.
                                if (type != "RoomNames")
                                {
                                    // a new code starts as the definition's initial code, which the editor shows
                                    click(editor, "newGroupButton");
                                    tree.SelectedNode = (DataboundTreeNode)tree.Nodes[0];
                                    click(editor, "newItemButton");
                                    codes.Add(Field<GarreBex.Controls.AutoTestDefinitionControl>(editor, "autoTestDefinitionControl").AutoTestCode);
                                    return;
                                }
                                click(editor, "newGroupButton");
                                tree.SelectedNode = (DataboundTreeNode)tree.Nodes[0];
                                click(editor, "newItemButton");
                                // The new item is the first child of the new group.
                                tree.SelectedNode = (DataboundTreeNode)tree.Nodes[0].Nodes[0];
                                click(editor, "renameButton");
                                // Rename puts a label-editing TextBox into the tree. Setting its
                                // text and calling EndEdit(false), with false meaning not
                                // cancelled, commits "Kitchen" as the node text.
                                tree.Controls.OfType<TextBox>().First().Text = "Kitchen";
                                tree.SelectedNode.EndEdit(false);
                                // The copy is added beside the original with the "Copy of "
                                // prefix, as the assertion that follows checks.
                                click(editor, "copyButton");
                                Assert.Equal(new[] { "Kitchen", "Copy of Kitchen" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                                // The copy, at index 1, is deleted, so only Kitchen remains to be
                                // saved.
                                tree.SelectedNode = (DataboundTreeNode)tree.Nodes[0].Nodes[1];
                                click(editor, "deleteButton");
                            });
                            // The editor opens here; the callback registered above runs while it
                            // is shown, and the loop goes on to the next list once it has closed.
                            Field<Button>(lists, "openButton").PerformClick();
                        }
                    }
                });
                // Closing the manager window saves the lists edited through it.
                using (DataListsManager manager = new DataListsManager())
                    manager.ShowDialog();

                // TESTBOY offers only code lists, through AutoTestNewManager; CA6155 offers both
                // list types, through the older editor classes.
                Assert.Equal(new[] { "TESTBOY TV 465:AutoTestCodes:AutoTestNewManager", "CA6155:AutoTestCodes:AutoTestManager", "CA6155:RoomNames:DataListManager" }, editors);
                // One code for each AutoTestCodes editor that was opened.
                Assert.Equal(2, codes.Count);
                // The saved item values must equal the initial codes the two editors showed, in
                // the same order.
                Assert.Equal(codes, lists("AutoTestCodes").DataListItems.Select(i => i.Value));
                DataListsDataSet roomNames = lists("RoomNames");
                // The group is saved under the instrument the editor was opened for; "Group 1" is
                // the name a new group gets.
                Assert.Equal(new[] { "Group 1|CA6155" }, roomNames.DataListGroups.Select(g => g.Name + "|" + g.InstrumentName));
                // Only Kitchen is left, because its copy was deleted before saving.
                Assert.Equal(new[] { "Kitchen" }, roomNames.DataListItems.Select(i => i.Name));
                // made without an instrument, the editor holds the lists of every instrument
                using (DataListManager any = new DataListManager(DataListManagerMode.Select, DataListType.RoomNames))
                    Assert.Single(Field<DataboundTreeView.DataboundTreeView>(any, "tree").Nodes);
            }
        }

        /// <summary>
        /// The auto-test codes are received from the instrument into the editor; sending them back needs a full licence
        /// and ends at that step, before any code reaches the instrument.
        /// </summary>
        [Fact]
        public void AListIsReceivedFromAndSentToTheInstrument()
        {
            using (InstrumentStandIn standIn = new InstrumentStandIn("testboy.xml"))
            {
                // The editor below is built for this plugin and its AutoTestCodes list type.
                IInstrumentPlugin plugin = InstrumentPluginManager.GetPlugin("TESTBOY TV 465");
                string received = null, sent = null, shown = null;
                // Both transfers run from inside the editor: one dialog for receiving, then one
                // for sending.
                WhenShown<AutoTestNewManager>(editor =>
                {
                    // A "Group 1" is made first, so the received codes can then be found as the
                    // only top node with any other text.
                    click(editor, "newGroupButton");
                    // A null instrument keeps what the dialog offers for the editor's plugin.
                    WhenShown<CommunicationDialog>(d => received = Run(d, null));
                    Field<Button>(editor, "receiveButton").PerformClick();
                    DataboundTreeView.DataboundTreeView tree = Field<DataboundTreeView.DataboundTreeView>(editor, "tree");
                    TreeNode codes = tree.Nodes.Cast<TreeNode>().Single(n => n.Text != "Group 1");
                    shown = string.Join(",", codes.Nodes.Cast<TreeNode>().Select(n => n.Text));
                    // The received group is selected so that the send works on its codes.
                    tree.SelectedNode = (DataboundTreeNode)codes;
                    WhenShown<CommunicationDialog>(d => sent = Run(d, null));
                    Field<Button>(editor, "sendButton").PerformClick();
                });
                using (AutoTestNewManager manager = new AutoTestNewManager(DataListManagerMode.Edit, plugin.SupportedDataListTypes[DataListType.AutoTestCodes], plugin))
                    manager.ShowDialog();

                Assert.DoesNotContain("Failed", received);
                // The received codes appear in the tree in this order.
                Assert.Equal("Class I,Class II", shown);
                // The saved rows pair each code's name with its value.
                Assert.Equal(new[] { "Class I|1A2B", "Class II|2C" }, lists("AutoTestCodes").DataListItems.Select(i => i.Name + "|" + i.Value));
                // The licence step stops the sequence, so the sending step that follows is
                // cancelled.
                Assert.Contains("readInstrumentData=FinishedOK checkInstrumentLicense=FinishedNotLicensed sendList=Cancelled", sent);
                // The log holds a "<- " line for each command the instrument got; this command
                // never appears there, so nothing was sent after the licence step.
                Assert.DoesNotContain("<- MSW", standIn.Log);
            }
        }

        /// <summary>
        /// Test instrument records: the check-box records are received (the passed one marked with a tick, the failed
        /// one with X), a record and a check added by hand, a record deleted.
        /// </summary>
        [Fact]
        public void CheckBoxManagerReceivesAddsAndDeletesRecords()
        {
            using (InstrumentStandIn standIn = new InstrumentStandIn("testboy.xml"))
            {
                string received = null;
                int checksShown = 0;
                string marks = null;
                WhenShown<CheckBoxManager>(manager =>
                {
                    // The receive dialog is handled like a download: the instrument is chosen by
                    // name and Run waits for the end.
                    WhenShown<CommunicationDialog>(d => received = Run(d, "TESTBOY TV 465"));
                    Field<Button>(manager, "receiveButton").PerformClick();
                    DataboundTreeView.DataboundTreeView tree = Field<DataboundTreeView.DataboundTreeView>(manager, "tree");
                    TreeNode group = tree.Nodes[0];
                    // Each record node's text is its test date and time, two spaces, then the tick
                    // mark or X for its overall result.
                    marks = string.Join("|", group.Nodes.Cast<TreeNode>().Select(n => n.Text));

                    // The AddCheckBox dialog that newItemButton opens is confirmed with OK and its
                    // defaults.
                    WhenShown<AddCheckBox>(add => Field<Button>(add, "okButton").PerformClick());
                    tree.SelectedNode = (DataboundTreeNode)group.Nodes[0];
                    click(manager, "newItemButton");

                    // The first record is selected, and its check rows shown in the check-box
                    // control are counted.
                    tree.SelectedNode = (DataboundTreeNode)tree.Nodes[0].Nodes[0];
                    checksShown = Field<GarreBex.Controls.CheckBoxControl>(manager, "checkBoxControl1").listView1.Items.Count;
                    // A manual result, Insulation at 25.0MOhm, is added to the selected record.
                    WhenShown<AddCheckBoxResults>(add =>
                    {
                        Field<ComboBox>(add, "functionComboBox").Text = "Insulation";
                        Field<TextBox>(add, "resultTextBox").Text = "25.0MOhm";
                        Field<Button>(add, "okButton").PerformClick();
                    });
                    click(manager, "addResultsManuallyButton");

                    // The node at index 1 is deleted, which brings the count back to two records,
                    // as asserted below.
                    tree.SelectedNode = (DataboundTreeNode)tree.Nodes[0].Nodes[1];
                    click(manager, "deleteButton");
                });
                // The data list type is given as NewDataListType.CheckBoxes cast to DataListType.
                using (CheckBoxManager checkBoxes = new CheckBoxManager(DataListManagerMode.Edit, (DataListType)NewDataListType.CheckBoxes))
                    checkBoxes.ShowDialog();

                Assert.DoesNotContain("Failed", received);
                Assert.Equal(2, checksShown);
                Assert.Equal("01/02/2024 08:30  \u221a|02/02/2024 09:00  X", marks);
                DataListsDataSet records = lists("CheckBoxes");
                Assert.Equal(2, records.DataListItems.Count);
                // The two received checks keep FunctionIndex 1 and 2; the manual one gets 3, so
                // ordering by index puts it last.
                Assert.Equal(new[] { "1|EarthBond|0.05Ohm", "2|Insulation|20.0MOhm", "3|Insulation|25.0MOhm" },
                    records.DataListItems.Single(i => i.Name == "01/02/2024 08:30").GetChildRows("FK_DataListItems_CheckBox").Cast<DataListsDataSet.CheckBoxRow>()
                        .OrderBy(c => c.FunctionIndex).Select(c => c.FunctionIndex + "|" + c.FunctionName + "|" + c.Result));
            }
        }

        /// <summary>Clear checkbox data: the command is run for the chosen instrument and ends at the licence step.</summary>
        [Fact]
        public void TheClearCheckBoxCommandRuns()
        {
            using (InstrumentStandIn standIn = new InstrumentStandIn("testboy.xml"))
            {
                string steps = null;
                WhenShown<CommunicationDialog>(d => steps = Run(d, "TESTBOY TV 465"));
                DialogResult result;
                // A command sequence; EnableInstrumentSelection lets Run choose TESTBOY among the
                // plugins that support clearing check-box data.
                using (CommunicationDialog dialog = new CommunicationDialog(new SendCommandSequence("~~MCC\r"))
                       { Text = Res.DeleteCheckBoxResult, EnableInstrumentSelection = true,
                         InstrumentPlugins = new InstrumentPluginCollection(InstrumentPluginManager.findPluginsWithClearCheckBoxes()) })
                    result = dialog.ShowDialog();

                // This run stops at the licence step, and the window closes with Cancel.
                Assert.Equal(DialogResult.Cancel, result);
                Assert.Contains("readInstrumentData=FinishedOK checkInstrumentLicense=FinishedNotLicensed sendMessage=Cancelled", steps);
                // The command text never shows in the instrument's log, so it was not sent.
                Assert.DoesNotContain("~~MCC", standIn.Log);
            }
        }
    }
}
