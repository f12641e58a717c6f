/*
 * Tests start the program through its own Program.Start on a test database and then drive the main
 * window by calling its private handlers and reading its private fields by reflection. Start does
 * what Main does up to the message loop. It then pumps messages with until while the retests
 * window and the splash screen come and go. A modal dialog or message box blocks the handler that
 * shows it, so tests arm a WinForms timer first (CloseWhenShown, Answer or an inline one), and it
 * ticks inside that dialog's own message loop. Settings are process-wide state, and Start resets
 * the ones the start depends on before each run.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.Utility;
using GarreBex.DataboundTreeView;
using GarreBex.InstrumentPlugins;
using GarreBex.Main;
using GarreBex.ProjectBrowser;
using Xunit;

namespace GarreBex.Tests
{
    /// <summary>
    /// The program's own start (Program.Start, then the window shown as Application.Run shows it) on a test database,
    /// and the jobs of the main window through its own menu handlers.
    /// </summary>
    public class StartTests
    {
        /// <summary>Starts the program as Main does, up to its message loop; the retests window of the start is closed.</summary>
        internal static MainForm Start(int expectedRetests)
        {
            // A fresh GUID gives every start its own registry directory, so registry values
            // written by one start are not read back by the next.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "garrebex-registry-" + Guid.NewGuid().ToString("N")));
            Properties.Settings.Default.SettingsUpgraded = true;
            Properties.Settings.Default.UpcomingRetestsOnStartupCheckBox = false;
            Properties.Settings.Default.LastStartupDate = DateTime.Today;
            Properties.Settings.Default.MainForm_CurrentBrowser = "TreeBrowser";
            // Program.Start returns the main window while the splash screen is still open, as the
            // next assertion checks; form.Show stands in for Application.Run, and until supplies
            // the message pumping that the loop would.
            MainForm form = Program.Start();
            Assert.Contains(typeof(SplashScreen), Application.OpenForms.Cast<Form>().Select(f => f.GetType()));
            form.Show();
            // IsHandleCreated must be true before the window can be used with Invoke two lines
            // below; Visible ensures it has actually been shown.
            until(() => Application.OpenForms.OfType<UpcomingRetests>().Any(f => f.IsHandleCreated && f.Visible));
            UpcomingRetests retests = Application.OpenForms.OfType<UpcomingRetests>().First();
            Assert.Equal(expectedRetests, retests.Retests.Rows.Count);
            // Close goes through Invoke so that it runs on the thread that owns the window's
            // handle.
            retests.Invoke((MethodInvoker)retests.Close);
            // The window is not ready for handler calls until the splash is gone and its Opacity
            // has reached 1.
            until(() => !Application.OpenForms.OfType<SplashScreen>().Any() && form.Opacity >= 1);
            return form;
        }

        /// <summary>Pumps the window's messages until the condition holds (at most a minute).</summary>
        internal static void until(Func<bool> condition)
        {
            // The loop checks every 20 ms and pumps between checks, so timers and posted messages
            // keep running while the test waits.
            for (DateTime end = DateTime.Now.AddMinutes(1); !condition() && DateTime.Now < end; System.Threading.Thread.Sleep(20))
                Application.DoEvents();
            // The condition is evaluated once more here, so a condition that turns true just as
            // the minute ends still passes.
            Assert.True(condition(), "timed out");
        }

        /// <summary>
        /// Reads a non-public instance field by name; GetType().GetField only finds fields declared
        /// on the object's own runtime type, not private fields of a base class, and an unknown
        /// name ends in a NullReferenceException.
        /// </summary>
        internal static T field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Runs a handler of the window as its menu item (or the window itself) raises it.</summary>
        internal static void Click(MainForm form, string handler, string item = null)
        {
            // With an item name, the sender is that menu field, so a handler that checks or
            // toggles its sender works as it does when the item is clicked.
            object sender = item == null ? form : typeof(MainForm).GetField(item, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // Exceptions thrown in the handler reach the test wrapped in a
            // TargetInvocationException.
            typeof(MainForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { sender, EventArgs.Empty });
            // Lets messages queued by the handler, such as layout or focus changes, run before the
            // test makes its next assertion.
            Application.DoEvents();
        }

        /// <summary>Closes the next window of type T the code shows; the function tells whether it was shown.</summary>
        internal static Func<bool> CloseWhenShown<T>() where T : Form
        {
            bool shown = false;
            // A WinForms timer ticks on the UI thread, including inside a modal dialog's loop;
            // that is why it can close a window opened with ShowDialog while the calling handler
            // is still blocked.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                T window = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (window == null)
                    return;
                // The timer is disposed before the close, so it never fires again and cannot close
                // a second window of the same type.
                timer.Dispose();
                shown = true;
                window.Close();
            };
            timer.Start();
            // The closure reads the captured flag, so it reports the state at the moment it is
            // called and not when it was created.
            return () => shown;
        }

        /// <summary>Closes the next message box the window shows with the given answer.</summary>
        internal static void Answer(DialogResult answer)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // LastOrDefault takes the most recently opened visible box when several are open;
                // the box is matched by type name because its class is not referenced here.
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box == null)
                    return;
                timer.Dispose();
                // Setting DialogResult on a modal form ends its ShowDialog with that result; if no
                // box ever appears, this timer keeps ticking.
                box.DialogResult = answer;
            };
            timer.Start();
        }

        private static DataboundTreeNode node(TreeBrowser tree, string text)
        {
            // Searches the whole tree depth-first and returns the first DataboundTreeNode with
            // that exact text; if none matches, First throws, which fails the test.
            return tree.Nodes.Cast<TreeNode>().SelectMany(all).OfType<DataboundTreeNode>().First(n => n.Text == text);
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> all(TreeNode n)
        {
            // Pre-order walk: the node itself, then each child subtree in order.
            return new[] { n }.Concat(n.Nodes.Cast<TreeNode>().SelectMany(all));
        }

        /// <summary>Culture, splash, plug-ins, window with the browser filled, retests at start, settings stored on closing and read back; F1 shows About.</summary>
        [Fact]
        public void TheStartOpensTheWindowWithPluginsAndData()
        {
            using (new TestDatabase())
            {
                // KT-1 was tested five days short of a year ago and PC-2 sixty days short, and
                // Start(1) asserts exactly one row in the retests window, so the window lists only
                // the nearer one.
                TestDatabase.Store(TestDatabase.Appliance("KT-1", "Hall", DateTime.Today.AddYears(-1).AddDays(5), "0.05", Status.Passed),
                                   TestDatabase.Appliance("PC-2", "Office", DateTime.Today.AddYears(-1).AddDays(60), "0.05", Status.Passed));
                MainForm form = Start(1);
                // Ordinal ordering keeps the expected list independent of the fr-FR culture that
                // the start sets.
                Assert.Equal(new[] { "CA6155", "CA6155 MULTI", "CA6155 PAT", "Level1", "Level2", "Level3", "Level4", "Nlevel1", "TESTBOY TV 465" },
                             InstrumentPluginManager.Plugins.Select(p => p.Name).OrderBy(n => n, StringComparer.Ordinal));
                Assert.Equal("fr-FR", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                TreeBrowser tree = field<TreeBrowser>(form, "treeBrowser");
                Assert.True(tree.Visible);
                Assert.Equal("Hall", node(tree, "KT-1").Parent.Text);
                Assert.Equal("Office", node(tree, "PC-2").Parent.Text);
                // Start set LastStartupDate to today before the start; this checks the start
                // leaves it on today's date.
                Assert.Equal(DateTime.Today, Properties.Settings.Default.LastStartupDate.Date);

                Func<bool> about = CloseWhenShown<AboutBox>();
                // F1 reaches the window only through its KeyUp handler, which is invoked directly
                // with a KeyEventArgs.
                typeof(MainForm).GetMethod("MainForm_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, new KeyEventArgs(Keys.F1) });
                Assert.True(about());

                field<SplitContainer>(form, "container").SplitterDistance = 333;
                form.Close();
                Assert.True(form.IsDisposed);
                // Reload discards in-memory values and rereads the stored ones, so 333 here proves
                // the closing wrote the splitter distance.
                Properties.Settings.Default.Reload();
                Assert.Equal(333, Properties.Settings.Default.MainVerticalSplitterDistance);
                Assert.Equal("dd.MM.yyyy HH:mm", Properties.Settings.Default.DateFormat);
            }
        }
            /// <summary>Selecting an appliance in the tree shows its details and its results.</summary>
        [Fact]
        public void SelectingAnApplianceShowsItsDetailsAndResults()
        {
            using (new TestDatabase())
            {
                // The result is stored as "0.05Ohm" and expected back as "0,05Ohm", because the
                // grid formats it in the fr-FR culture that uses a comma as decimal separator.
                TestDatabase.Store(TestDatabase.Appliance("KT-1", "Hall", DateTime.Today.AddYears(-2), "0.05Ohm", Status.Pass));
                MainForm form = Start(0);
                TreeBrowser tree = field<TreeBrowser>(form, "treeBrowser");
                tree.ExpandAll();
                int selected = 0;
                // Counts AfterSelect events so that the assertion below can tell one selection
                // from two.
                tree.AfterSelect += delegate { selected++; };
                // A click selects the node once (Mono's mouse up selected it again, taking a Ctrl+clicked node back out).
                foreach (string raise in new[] { "OnMouseDown", "OnMouseUp" })
                    typeof(Control).GetMethod(raise, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, node(tree, "KT-1").Bounds.X + 2, node(tree, "KT-1").Bounds.Y + 2, 0) });
                // Both mouse events are raised two pixels inside the node's bounds; exactly one
                // AfterSelect must follow.
                Assert.Equal(1, selected);
                DataGridView grid = field<DataGridView>(field<ResultsDataGridView>(form, "resultsDataGridView"), "grid");
                // The results grid fills after the selection, so the test waits for its single row
                // rather than reading it at once.
                until(() => grid.Rows.Count == 1);
                Assert.Equal("RPE", grid.Rows[0].Cells["CaptionColumn"].FormattedValue);
                Assert.Equal("0,05Ohm", grid.Rows[0].Cells["Result1Column"].FormattedValue);
                Assert.Equal(GarreBex.Main.Common.GetStatusText((short)Status.Pass), grid.Rows[0].Cells["StatusColumn"].FormattedValue);
                Assert.True(field<Control>(form, "testStatusValueLabel").Visible);
                form.Close();
            }
        }
        /// <summary>
        /// A project, a building and an appliance are added through the window's handlers, the closing
        /// prompt saves them; after a new start the appliance is renamed with F2 (the tree keeps 20 characters) and
        /// saved, then deleted (confirmed) and saved at once; the archived view holds none of them.
        /// </summary>
        [Fact]
        public void AddedNodesAreSavedOnClosingAndDeletedWithConfirmation()
        {
            using (new TestDatabase())
            {
                MainForm form = Start(0);
                TreeBrowser tree = field<TreeBrowser>(form, "treeBrowser");
                // A right-click on the empty tree opens its disabled menu and the program goes on.
                typeof(TreeView).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { Message.Create(tree.Handle, 0x205, IntPtr.Zero, (IntPtr)(100 << 16 | 5)) });
                Assert.True(tree.ContextMenuStrip.Visible && !tree.ContextMenuStrip.Enabled);
                tree.ContextMenuStrip.Close();
                Click(form, "newProjectItem_Click");
                Click(form, "newPremisesItem_Click");
                // AddAppliance is shown modally by newApplianceItem_Click, so this timer is
                // started before the click and fills the tag and presses OK from inside the
                // dialog's loop.
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    AddAppliance dialog = Application.OpenForms.OfType<AddAppliance>().FirstOrDefault(f => f.Visible);
                    if (dialog == null)
                        return;
                    timer.Dispose();
                    field<TextBox>(dialog, "tagTextBox").Text = "KT-9";
                    field<Button>(dialog, "okButton").PerformClick();
                };
                timer.Start();
                Click(form, "newApplianceItem_Click");
                // The appliance lands under the building that newPremisesItem_Click added, which
                // carries the resource's default name.
                Assert.Equal(Main.Properties.Res.NewBuilding, node(tree, "KT-9").Parent.Text);
                // Armed before Close so the closing prompt is answered Yes, which saves the new
                // project, building and appliance.
                Answer(DialogResult.Yes);
                form.Close();
                Assert.True(form.IsDisposed);

                BrowserDataSet.AppliancesRow saved = TestDatabase.Filled().Appliances.Cast<BrowserDataSet.AppliancesRow>().Single();
                Assert.Equal("KT-9", saved.ApplianceTag);
                // A newly added appliance is stored with the FNOTTESTED status.
                Assert.Equal((short)Status.FNOTTESTED, saved.Status);
                Assert.Equal(Main.Properties.Res.NewProject, saved.PremisesRow.ProjectsRow.Name);

                form = Start(0);
                tree = field<TreeBrowser>(form, "treeBrowser");
                tree.SelectedNode = node(tree, "KT-9");
                typeof(MainForm).GetMethod("treeBrowser_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { tree, new KeyEventArgs(Keys.F2) });
                // The new label has 29 characters; the stored tag is its first 20,
                // "Kettle-in-the-staff-".
                typeof(TreeView).GetMethod("OnAfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new NodeLabelEditEventArgs(tree.SelectedNode, "Kettle-in-the-staff-kitchen-2") });
                Click(form, "saveItem_Click");
                Assert.Equal("Kettle-in-the-staff-", TestDatabase.Filled().Appliances.Cast<BrowserDataSet.AppliancesRow>().Single().ApplianceTag);
                // Confirms the delete prompt; the assertions right after show the delete reaches
                // the database without a separate save.
                Answer(DialogResult.Yes);
                Click(form, "deleteItem_Click");
                Assert.Empty(TestDatabase.Filled().Appliances);
                // Deleting the appliance leaves its building in the database.
                Assert.NotEmpty(TestDatabase.Filled().Premises);

                Assert.False(field<ToolStripMenuItem>(form, "loadCurrentDataToolStripMenuItem").Enabled);
                Click(form, "loadArchivedDataToolStripMenuItem_Click");
                Assert.True(field<ToolStripMenuItem>(form, "loadCurrentDataToolStripMenuItem").Enabled);
                // Nothing is archived, so the archived view has no nodes at all.
                Assert.Empty(tree.Nodes);
                Click(form, "loadCurrentDataToolStripMenuItem_Click");
                Assert.Equal(Main.Properties.Res.NewProject, tree.Nodes[0].Text);
                form.Close();
            }
        }
        /// <summary>A save that fails at the closing prompt keeps the window open with the changes, which a later save stores.</summary>
        [Fact]
        public void AFailedSaveOnClosingKeepsTheWindowAndTheChanges()
        {
            using (new TestDatabase())
            {
                MainForm form = Start(0);
                Click(form, "newProjectItem_Click");
                string connection = GarreBex.BusinessLayer.Properties.Settings.Default.ConnectionString;
                // Renaming the database in the connection string makes the save at the closing
                // prompt fail; this assumes the string contains "garrebex", else Replace changes
                // nothing.
                GarreBex.BusinessLayer.Properties.Settings.Default.ConnectionString = connection.Replace("garrebex", "missing");
                Answer(DialogResult.Yes);
                form.Close();
                // The failed save keeps the window open, with the new project still in memory.
                Assert.False(form.IsDisposed);

                GarreBex.BusinessLayer.Properties.Settings.Default.ConnectionString = connection;
                // A second closing with the restored connection saves the project that the failed
                // attempt kept.
                Answer(DialogResult.Yes);
                form.Close();
                Assert.True(form.IsDisposed);
                Assert.Equal(Main.Properties.Res.NewProject, TestDatabase.Filled().Projects.Cast<BrowserDataSet.ProjectsRow>().Single().Name);
            }
        }

        /// <summary>Table view and back, filter on and off, instrument filter, quick search, splitter reset, the View menu's panels.</summary>
        [Fact]
        public void TableViewQuickSearchAndPanels()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("KT-1", "Hall", DateTime.Today.AddYears(-2), "0.05Ohm", Status.Pass));
                FakePlugin other = new FakePlugin();
                // A second instrument, "Other PAT", is stored together with PC-2 so that the
                // instrument filter has something to separate from KT-1.
                other.Data = new InstrumentData { Name = "Other PAT", MI = "MI 2", Serial = "SN-200", Version = "1.0", Type = "PAT" };
                ApplianceDataStorer storer = new ApplianceDataStorer(TestDatabase.Filled()) { InstrumentPlugin = other };
                Assert.True(storer.StoreInstrumentData(other.Data));
                storer.StoreAppliance(TestDatabase.Appliance("PC-2", "Office", DateTime.Today.AddYears(-2), "0.05Ohm", Status.Pass), true);
                MainForm form = Start(0);
                GridBrowser grid = field<GridBrowser>(form, "gridBrowser");
                Click(form, "viewTableMenuItem_Click", "viewTableMenuItem");
                Assert.True(grid.Visible && !field<TreeBrowser>(form, "treeBrowser").Visible);
                Assert.Equal(2, grid.Rows.Count);

                Click(form, "filterToggleButton_Click");
                Assert.True(field<ToolStripButton>(form, "filterToggleButton").Checked);
                // With the filter toggled on, both appliances are still in the grid's
                // BindingSource.
                Assert.Equal(2, ((BindingSource)grid.DataSource).Count);
                Click(form, "filterToggleButton_Click");
                Assert.False(field<ToolStripButton>(form, "filterToggleButton").Checked);
                ComboBox instruments = field<ComboBox>(form, "instrumentFilterCombo");
                instruments.SelectedItem = "Other PAT";
                Assert.Equal(new[] { "PC-2" }, ((BindingSource)grid.DataSource).Cast<System.Data.DataRowView>().Select(r => (string)r["ApplianceTag"]));
                // Index 0 is the entry that clears the instrument filter, since both rows come
                // back.
                instruments.SelectedIndex = 0;
                Assert.Equal(2, ((BindingSource)grid.DataSource).Count);
                field<ToolStripTextBox>(form, "quickSearchTextBox").Text = "PC";
                // Typing into the quick search box leaves it 140 pixels wide.
                Assert.Equal(140, field<ToolStripTextBox>(form, "quickSearchTextBox").Width);
                Assert.Equal(new[] { "PC-2" }, ((BindingSource)grid.DataSource).Cast<System.Data.DataRowView>().Select(r => (string)r["ApplianceTag"]));

                SplitContainer container = field<SplitContainer>(form, "container");
                container.SplitterDistance = 400;
                typeof(MainForm).GetMethod("ResetSplitterDistance", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { container });
                // ResetSplitterDistance puts the splitter back to 300 from the 400 set just
                // before.
                Assert.Equal(300, container.SplitterDistance);

                SplitContainer right = field<SplitContainer>(form, "containerRight");
                Click(form, "viewResultsMenuItem_Click", "viewResultsMenuItem");
                // The results menu item toggles the right-hand container's second panel: the first
                // click collapses it, the second restores it.
                Assert.True(right.Panel2Collapsed);
                Click(form, "viewResultsMenuItem_Click", "viewResultsMenuItem");
                Assert.False(right.Panel2Collapsed);

                Click(form, "viewTreeMenuItem_Click", "viewTreeMenuItem");
                Assert.True(field<TreeBrowser>(form, "treeBrowser").Visible && !grid.Visible);
                form.Close();
                // The browser in use at closing is stored in the settings, here back to
                // TreeBrowser.
                Assert.Equal("TreeBrowser", Properties.Settings.Default.MainForm_CurrentBrowser);
            }
        }
        /// <summary>
        /// An appliance dragged onto another room moves there and is saved at once; an archived appliance is
        /// moved to the current data from the archived view and saved with Ctrl+S.
        /// </summary>
        [Fact]
        public void DragAndDropMovesAndMoveToCurrentDataUnarchives()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("KT-1", "Kitchen", DateTime.Today.AddYears(-2), "0.05Ohm", Status.Pass),
                                   TestDatabase.Appliance("PC-2", "Office", DateTime.Today.AddYears(-2), "0.05Ohm", Status.Pass),
                                   TestDatabase.Appliance("OLD-3", "Office", DateTime.Today.AddYears(-2), "0.05Ohm", Status.Pass));
                BrowserDataSet data = TestDatabase.Filled();
                // Archiving OLD-3 in the database before the start keeps it out of the current
                // view and puts it in the archived one.
                data.Appliances.Cast<BrowserDataSet.AppliancesRow>().Single(a => a.ApplianceTag == "OLD-3").Archived = 1;
                data.Update();

                MainForm form = Start(0);
                TreeBrowser tree = field<TreeBrowser>(form, "treeBrowser");
                tree.SelectedNode = node(tree, "KT-1");
                System.Drawing.Rectangle office = node(tree, "Office").Bounds;
                // DragEventArgs takes screen coordinates, so the point two pixels inside the
                // Office node is converted from tree coordinates.
                System.Drawing.Point drop = tree.PointToScreen(new System.Drawing.Point(office.X + 2, office.Y + 2));
                // The drag data is the KT-1 node itself, as a drag started from the tree would
                // carry.
                DragEventArgs args = new DragEventArgs(new DataObject(node(tree, "KT-1")), 0, drop.X, drop.Y, DragDropEffects.Move, DragDropEffects.Move);
                typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { args });
                // Read back through a fresh data set: the move was written to the database without
                // a save.
                Assert.Equal("Office", TestDatabase.Filled().Appliances.Cast<BrowserDataSet.AppliancesRow>().Single(a => a.ApplianceTag == "KT-1").PremisesName);

                Click(form, "loadArchivedDataToolStripMenuItem_Click");
                tree.SelectedNode = node(tree, "OLD-3");
                Click(form, "moveToCurrentDataMenuItem_Click");
                // Moved to current data, OLD-3 leaves the archived view at once.
                Assert.DoesNotContain("OLD-3", tree.Nodes.Cast<TreeNode>().SelectMany(all).Select(n => n.Text));
                // Ctrl+S is sent through the window's KeyUp handler to save the move.
                typeof(MainForm).GetMethod("MainForm_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, new KeyEventArgs(Keys.Control | Keys.S) });
                Assert.Contains("OLD-3", TestDatabase.Filled().Appliances.Cast<BrowserDataSet.AppliancesRow>().Select(a => a.ApplianceTag));
                form.Close();
            }
        }
        /// <summary>
        /// Comparing with the earlier measurement of an unlicensed appliance ends in ProVersionWarning (no key is
        /// valid); a function's status edited in its details shows in the status label; a function deleted from the
        /// results grid (confirmed) is gone from the database and the label shows the status of what remains.
        /// </summary>
        [Fact]
        public void CompareNeedsALicenceAndAFunctionIsDeleted()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("KT-1", "Hall", DateTime.Today.AddYears(-3), "0.05Ohm", Status.Pass));
                TestDatabase.Store(TestDatabase.Appliance("KT-1", "Hall", DateTime.Today.AddYears(-2), "0.07Ohm", Status.Pass));
                MainForm form = Start(0);
                TreeBrowser tree = field<TreeBrowser>(form, "treeBrowser");
                // Both rows have tag KT-1, so the later measurement is picked by test date and its
                // node found by id instead of by text.
                BrowserDataSet.AppliancesRow latest = TestDatabase.Filled().Appliances.Cast<BrowserDataSet.AppliancesRow>().OrderBy(a => a.TestDate).Last();
                tree.SelectedNode = tree.FindNode(latest.ApplianceId, NodeType.Appliance);
                ResultsDataGridView results = field<ResultsDataGridView>(form, "resultsDataGridView");
                CheckBox compare = field<CheckBox>(form, "compareToCheckBox");
                // Waits until the compare box is enabled and the results grid shows the one
                // function of the selected measurement.
                until(() => compare.Enabled && field<DataGridView>(results, "grid").Rows.Count == 1);

                Func<bool> warned = CloseWhenShown<ProVersionWarning>();
                compare.Checked = true;
                // The warning is closed by the timer from CloseWhenShown, and the box is then
                // unchecked again.
                Assert.True(warned());
                Assert.False(compare.Checked);

                // A status chosen in the function's details shows in the appliance's status label at once.
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    EditFunctionDetails details = Application.OpenForms.OfType<EditFunctionDetails>().FirstOrDefault(f => f.Visible);
                    if (details == null)
                        return;
                    timer.Dispose();
                    DataGridView lines = details.Controls.OfType<DataGridView>().Single();
                    // BeginEdit needs a current cell; the Status cell's editing control is the
                    // ComboBox that the next line sets.
                    lines.CurrentCell = lines.Rows[0].Cells["Status"];
                    lines.BeginEdit(false);
                    ((ComboBox)lines.EditingControl).SelectedItem = Common.GetStatusText((short)Status.Fail);
                    details.AcceptButton.PerformClick();
                };
                timer.Start();
                // Row index 0 is the only function in the grid.
                typeof(ResultsDataGridView).GetMethod("OnEditFunctionClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(results, new object[] { 0 });
                Assert.Equal(Common.GetStatusText((short)Status.Fail), field<Control>(form, "testStatusValueLabel").Text);

                // Confirms the delete prompt raised by OnDeleteFunctionClicked.
                Answer(DialogResult.Yes);
                typeof(ResultsDataGridView).GetMethod("OnDeleteFunctionClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(results, new object[] { 0 });
                // With its only function gone, the results grid hides itself.
                until(() => !results.Visible);
                Assert.Empty(TestDatabase.Filled().Appliances.FindByApplianceId(latest.ApplianceId).TestResultCollection);
                // The appliance's status is read again from what remains: no function, no status.
                Assert.Equal(Common.GetStatusText((short)Status.NONE), field<Control>(form, "testStatusValueLabel").Text);
                form.Close();
            }
        }
        /// <summary>
        /// Sending with no appliance selected warns; Get results downloads from the stand-in instrument into the
        /// tree; sending the downloaded appliance runs up to the licence step, where it stops (no key is valid).
        /// </summary>
        [Fact]
        public void GetResultsFillsTheTreeAndSendingStopsAtTheLicence()
        {
            using (new InstrumentStandIn("ca6155.xml"))
            {
                MainForm form = Start(0);
                // Sending with nothing selected shows SendApplianceWarning, which the timer
                // closes.
                Func<bool> warned = CloseWhenShown<SendApplianceWarning>();
                Click(form, "sendResultsToolStripMenuItem_Click");
                Assert.True(warned());

                string steps = null;
                // WhenShown hooks the communication dialog shown by
                // getResultsToolStripMenuItem_Click and records the steps of its run in the
                // variable.
                InstrumentStandIn.WhenShown<GarreBex.Communication.CommunicationDialog>(dialog => steps = InstrumentStandIn.Run(dialog, "CA6155"));
                Click(form, "getResultsToolStripMenuItem_Click");
                // No step of the download may report "Failed".
                Assert.DoesNotContain("Failed", steps);
                TreeBrowser tree = field<TreeBrowser>(form, "treeBrowser");
                // HD-7 is the appliance downloaded into the tree, here selected for sending.
                tree.SelectedNode = node(tree, "HD-7");

                InstrumentStandIn.WhenShown<GarreBex.Communication.CommunicationDialog>(dialog => steps = InstrumentStandIn.Run(dialog, "CA6155"));
                Click(form, "sendResultsToolStripMenuItem_Click");
                // The licence step ends not licensed, yet the connection is still closed cleanly
                // afterwards.
                Assert.Contains("checkInstrumentLicense=FinishedNotLicensed", steps);
                Assert.Contains("closeConnection=FinishedOK", steps);
                form.Close();
            }
        }
        /// <summary>The Edit menu offers cut for the selected text of a value being edited in the appliance's details.</summary>
        [Fact]
        public void EditMenuOffersCutInTheDetails()
        {
            using (new TestDatabase())
            {
                // from a Level1, whose plug-in shows the comment (an appliance without instrument has its details read-only)
                ApplianceDataStorer storer = new ApplianceDataStorer(TestDatabase.Filled()) { InstrumentPlugin = new FakePlugin() };
                // Stored with FakePlugin as plug-in under the name Level1, the appliance has an
                // instrument, so its details can be edited.
                Assert.True(storer.StoreInstrumentData(new InstrumentData { Name = "Level1", MI = "MI 3309", Serial = "SN-100", Version = "1.2", Type = "PAT" }));
                storer.StoreAppliance(TestDatabase.Appliance("KT-1", "Hall", DateTime.Today.AddYears(-2), "0.05Ohm", Status.Pass), true);
                MainForm form = Start(0);
                TreeBrowser tree = field<TreeBrowser>(form, "treeBrowser");
                tree.SelectedNode = node(tree, "KT-1");
                PropertyGrid grid = field<PropertyGrid>(field<Control>(form, "applianceInfoControl"), "grid2");
                // Climbs from the selected item to the root, since the Comment property lies two
                // levels below it, inside a category.
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null)
                    root = root.Parent;
                grid.SelectedGridItem = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).First(i => i.Label == "Comment");
                // Selecting the grid item creates its editing text box, which only exists after
                // the pending messages have run.
                Application.DoEvents();
                // The editor is found by its text, "checked", the comment value of the stored
                // appliance.
                TextBox box = descendants(grid).OfType<TextBox>().First(b => b.Text == "checked");
                box.Focus();
                box.SelectAll();
                // The drop-down opening handler decides which Edit items are enabled from the
                // focused control and its selected text.
                Click(form, "editToolStripMenuItem_DropDownOpening");
                // Cut and paste themselves go through the X clipboard, which under Mono and Xvfb now and then
                // never answers; the test stops at the menu that offers them.
                Assert.True(field<ToolStripMenuItem>(form, "cutToolStripMenuItem").Enabled);
                form.Close();
            }
        }

        /// <summary>
        /// Yields every control below the given one, in pre-order, without the control itself.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(descendants(c)));
        }
    }
}
