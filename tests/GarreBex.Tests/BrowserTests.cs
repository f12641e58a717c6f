/*
 * UI tests for the project browser run real WinForms controls in a shown Form. Browser binds a
 * TreeBrowser and a GridBrowser to BindingSources over a filled BrowserDataSet, much as the main
 * window does. TestTreeBrowser lets tests raise label edits and mouse clicks directly. Most tests
 * store sample appliances first, then fill and bind, then drive commands, clicks or customization.
 * They check the data rows and binding positions that result. The Ctrl state is set through Mono's
 * X11 keyboard internals, so the click helper works only on Mono's WinForms.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarreBex.BrowserCustomization;
using GarreBex.BusinessLayer;
using GarreBex.Commands;
using GarreBex.DataboundTreeView;
using GarreBex.Main;
using GarreBex.Main.Properties;
using GarreBex.ProjectBrowser;
using GarreBex.UndoRedo;
using Xunit;

namespace GarreBex.Tests
{
    /// <summary>The tree browser; the label edit ends as the window ends it.</summary>
    public class TestTreeBrowser : TreeBrowser
    {
        /// <summary>
        /// Calls OnAfterLabelEdit as the control does when its edit box closes. Whatever the tree
        /// does with a new label therefore runs without an edit box being open.
        /// </summary>
        public void EndEdit(DataboundTreeNode node, string label)
        {
            OnAfterLabelEdit(new NodeLabelEditEventArgs(node, label));
        }

        /// <summary>A click on the node's label as the window raises it; Ctrl held down as Mono's keyboard state keeps it.</summary>
        public void Click(DataboundTreeNode node, bool control)
        {
            // Reaches the private Keyboard object of Mono's X11 driver by reflection. On a runtime
            // without XplatUIX11 the type lookup yields null and this line throws.
            object keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            byte[] keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
            // The high bit, 0x80, marks a key as held in this state table, so Ctrl reads as down
            // for the click. The entry is cleared again once the click is done.
            keys[(int)Keys.ControlKey] = (byte)(control ? 0x80 : 0);
            // TreeNode.Bounds is the label's rectangle, so a point two pixels inside lands on the
            // node's text.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, node.Bounds.X + 2, node.Bounds.Y + 2, 0);
            // Both down and up are raised because a real click sends both, and either one may
            // change the selection.
            OnMouseDown(e);
            OnMouseUp(e);
            keys[(int)Keys.ControlKey] = 0;
        }
    }

    /// <summary>A window with the browsers bound to a filled BrowserDataSet as the main form binds them.</summary>
    public sealed class Browser : IDisposable
    {
        public readonly BrowserDataSet Data;
        /// <summary>
        /// One BindingSource per table, each bound to the data set by table name. Customers and
        /// Validators are narrowed to NameType 1 and 4 respectively.
        /// </summary>
        public readonly BindingSource Projects, Premises, Appliances, Users, Activities, Customers, Validators, RepairCodes;
        public readonly TestTreeBrowser Tree = new TestTreeBrowser { Dock = DockStyle.Left, Width = 300, LabelEdit = true, MaxNodeLabelLength = 20, AllowedNodeLevelDepth = 2 };
        public readonly GridBrowser Grid = new GridBrowser { Dock = DockStyle.Fill, AllowUserToAddRows = false, ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        /// <summary>
        /// A fixed size at position 0,0 keeps node and cell bounds the same on every run, which the
        /// click helpers rely on.
        /// </summary>
        public readonly Form Form = new Form { Size = new Size(900, 600), StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };

        public Browser(BrowserDataSet data)
        {
            Data = data;
            Projects = new BindingSource(data, "Projects");
            Premises = new BindingSource(data, "Premises");
            Appliances = new BindingSource(data, "Appliances");
            Users = new BindingSource(data, "Users");
            Activities = new BindingSource(data, "Activities");
            RepairCodes = new BindingSource(data, "RepairCodes");
            Customers = new BindingSource(data, "Customers") { Filter = "NameType=1" };
            Validators = new BindingSource(data, "Validators") { Filter = "NameType=4" };

            ((System.ComponentModel.ISupportInitialize)Tree).BeginInit();
            // Top level rows are projects. Node level rows are premises, nested by ParentId and
            // tied to a project by ProjectId. Leaf level rows are appliances under their
            // PremisesId. Leaves are given an empty TopLevelIdMember, so they are placed only
            // through their premises.
            Tree.TopLevel.DataSource = Projects;
            Tree.TopLevel.DisplayMember = "Name";
            Tree.TopLevel.IdMember = "ProjectId";
            Tree.NodeLevel.DataSource = Premises;
            Tree.NodeLevel.DisplayMember = "Name";
            Tree.NodeLevel.IdMember = "PremisesId";
            Tree.NodeLevel.ParentIdMember = "ParentId";
            Tree.NodeLevel.TopLevelIdMember = "ProjectId";
            Tree.LeafLevel.DataSource = Appliances;
            Tree.LeafLevel.DisplayMember = "ApplianceTag";
            Tree.LeafLevel.IdMember = "ApplianceId";
            Tree.LeafLevel.ParentIdMember = "PremisesId";
            Tree.LeafLevel.TopLevelIdMember = "";
            Form.Controls.Add(Tree);
            ((System.ComponentModel.ISupportInitialize)Tree).EndInit();

            // The grid receives the lookup sources it needs to show user, activity, project,
            // premises and repair code names. Its own DataSource is left for each test to set.
            Grid.UsersBindingSource = Users;
            Grid.ActivitiesBindingSource = Activities;
            Grid.ProjectsBindingSource = Projects;
            Grid.PremisesBindingSource = Premises;
            Grid.RepairCodesBindingSource = RepairCodes;
            Form.Controls.Add(Grid);
            // Nodes are built by UpdateDataBinding only after the form is shown. Tests that read
            // node bounds or click depend on this order.
            Form.Show();
            Tree.UpdateDataBinding();
        }

        /// <summary>
        /// First throws when no appliance has the tag. When a tag was stored more than once, the
        /// first row found is returned.
        /// </summary>
        public BrowserDataSet.AppliancesRow Appliance(string tag)
        {
            return Data.Appliances.Cast<BrowserDataSet.AppliancesRow>().First(r => r.ApplianceTag == tag);
        }

        /// <summary>
        /// Disposing the form also disposes the tree and grid it holds. The data set and
        /// BindingSources are left alone.
        /// </summary>
        public void Dispose()
        {
            Form.Dispose();
        }
    }

    public class BrowserTests
    {
        /// <summary>
        /// A project and a building are added through their commands, the context menu offers
        /// the next steps, the building is renamed through the rename command and the label edit;
        /// undo takes back the rename, then the building.
        /// </summary>
        [Fact]
        public void TreeBrowserAddsProjectPremisesAndRenamesThroughTheCommands()
        {
            using (new TestDatabase())
            using (Browser b = new Browser(TestDatabase.Filled()))
            {
                // Each Add carries out the command and keeps it for Undo. The two Undo calls at
                // the end therefore take back the rename first and the building second.
                UndoCommandManager undo = new UndoCommandManager();
                undo.Add(new AddTopLevelNodeCommand(b.Tree));
                // Single shows that exactly one project has the default name, the one just added,
                // and the tree has selected it.
                BrowserDataSet.ProjectsRow project = b.Data.Projects.Cast<BrowserDataSet.ProjectsRow>().Single(p => p.Name == Res.NewProject);
                Assert.Equal(project.ProjectId, b.Tree.SelectedNode.Id);

                undo.Add(new AddNodeCommand(b.Tree, NodeType.Premise));
                DataboundTreeNode building = b.Tree.SelectedNode;
                Assert.Equal(NodeType.Premises, building.NodeType);
                BrowserDataSet.PremisesRow premises = b.Data.Premises.FindByPremisesId(building.Id);
                Assert.Equal(Res.NewBuilding, premises.Name);
                Assert.Equal(project.ProjectId, premises.ProjectId);

                // the context menu offers premises and appliances under the building
                BrowserContextMenuStrip menu = new BrowserContextMenuStrip { Browser = b.Tree };
                menu.SetContextMenu(building.Bounds.X + 2, building.Bounds.Y + 2, false);
                Assert.True(menu.Enabled && menu.AddPremisesMenuItem.Enabled && menu.AddApplianceMenuItem.Enabled && menu.RenameMenuItem.Enabled);
                Assert.False(menu.MoveToCurrentDataMenuItem.Enabled);

                // The rename command starts the edit. EndEdit then supplies the new label as the
                // user would on Enter, and the premises row takes it.
                undo.Add(new RenameNodeCommand(b.Tree));
                b.Tree.EndEdit(building, "Workshop");
                Assert.Equal("Workshop", premises.Name);

                undo.Undo();
                Assert.Equal(Res.NewBuilding, premises.Name);
                undo.Undo();
                // After the second Undo the node is gone. Deleted rows stay in the table until
                // accepted, so the check skips them by RowState and looks for live premises of the
                // project.
                Assert.Null(b.Tree.FindNode(building.Id, NodeType.Premises));
                Assert.DoesNotContain(b.Data.Premises.Cast<BrowserDataSet.PremisesRow>(), p => p.RowState != System.Data.DataRowState.Deleted && p.ProjectId == project.ProjectId);
            }
        }

        /// <summary>Find next with the same text selects the next matching node, round to the first; typing on keeps the match.</summary>
        [Fact]
        public void FindNextSelectsTheNextMatchingNode()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("KT-01", "Kitchen", new DateTime(2024, 3, 1), "0.05Ohm", GarreBex.InstrumentPlugins.Status.Pass),
                                   TestDatabase.Appliance("DR-02", "Workshop", new DateTime(2024, 3, 2), "0.08Ohm", GarreBex.InstrumentPlugins.Status.Pass));
                using (Browser b = new Browser(TestDatabase.Filled()))
                {
                    // Four searches in a row. "-" first matches KT-01. Typing on to "-0" keeps
                    // KT-01 because it still matches. Repeating "-0" moves to DR-02, and repeating
                    // it again wraps back to KT-01.
                    string[] found = new[] { "-", "-0", "-0", "-0" }.Select(text => { b.Tree.FindAndSelectNextResult(text); return b.Tree.SelectedNode.Text; }).ToArray();
                    Assert.Equal(new[] { "KT-01", "KT-01", "DR-02", "KT-01" }, found);
                }
            }
        }

        /// <summary>
        /// Ctrl+click takes the node clicked last, or another selected one, out of the selection
        /// without a label edit; the tree's own selected node and the current appliance stay on one still selected.
        /// </summary>
        [Fact]
        public void CtrlClickTakesASelectedNodeOutOfTheSelection()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("KT-01", "Kitchen", new DateTime(2024, 3, 1), "0.05Ohm", GarreBex.InstrumentPlugins.Status.Pass),
                                   TestDatabase.Appliance("DR-02", "Workshop", new DateTime(2024, 3, 2), "0.08Ohm", GarreBex.InstrumentPlugins.Status.Pass));
                using (Browser b = new Browser(TestDatabase.Filled()))
                {
                    // Nodes are expanded so the appliance nodes have on-screen bounds to click on.
                    b.Tree.ExpandAll();
                    DataboundTreeNode kettle = b.Tree.FindNode(b.Appliance("KT-01").ApplianceId, NodeType.Appliance);
                    DataboundTreeNode drill = b.Tree.FindNode(b.Appliance("DR-02").ApplianceId, NodeType.Appliance);
                    // A plain click selects only the kettle, and the Ctrl click then adds the
                    // drill to the selection.
                    b.Tree.Click(kettle, false);
                    b.Tree.Click(drill, true);
                    Assert.Equal(new[] { kettle, drill }, b.Tree.SelectedNodes.ToArray());
                    // A second Ctrl click on the drill, the node clicked last, removes it from the
                    // selection and must not open its label editor.
                    b.Tree.Click(drill, true);
                    Assert.False(drill.IsEditing);
                    Assert.Equal(new[] { kettle }, b.Tree.SelectedNodes.ToArray());

                    // The drill is added back, then the kettle, the older member of the selection,
                    // is Ctrl-clicked away. The tree's SelectedNode and the Appliances position
                    // must both move to the drill that remains.
                    b.Tree.Click(drill, true);
                    b.Tree.Click(kettle, true);
                    Assert.Equal(new[] { drill }, b.Tree.SelectedNodes.ToArray());
                    Assert.Same(drill, b.Tree.SelectedNode);
                    Assert.Equal("DR-02", ((System.Data.DataRowView)b.Appliances.Current)["ApplianceTag"]);
                }
            }
        }

        /// <summary>The grid browser makes its columns on binding and hands out the selected appliances.</summary>
        [Fact]
        public void GridBrowserGeneratesColumnsAndSelectsAppliances()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("K-1", "Kitchen", new DateTime(2024, 3, 1), "0.05Ohm", GarreBex.InstrumentPlugins.Status.Pass),
                                   TestDatabase.Appliance("K-2", "Office", new DateTime(2024, 3, 2), "0.08Ohm", GarreBex.InstrumentPlugins.Status.Pass));
                using (Browser b = new Browser(TestDatabase.Filled()))
                {
                    // Columns are made when DataSource is set. The expected list also fixes their
                    // order, including looked-up columns such as PremisesName, ParentName and
                    // User.
                    b.Grid.DataSource = b.Appliances;
                    Assert.Equal(new[] { "ApplianceName", "ApplianceTag", "Location", "RetestDate", "TestDate", "Comment", "Status", "PremisesName", "ParentName", "User", "Activity", "Attachments" },
                        b.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                    Assert.Equal(2, b.Grid.Rows.Count);

                    b.Grid.ClearSelection();
                    Assert.False(b.Grid.IsAnyApplianceSelected());
                    b.Grid.Rows[0].Selected = true;
                    b.Grid.Rows[1].Selected = true;
                    Assert.True(b.Grid.IsAnyApplianceSelected());
                    Assert.True(b.Grid.SelectionInSingleProject);
                    Assert.Equal(new[] { "K-1", "K-2" }, b.Grid.GetSelectedAppliances(false).Select(a => a.ApplianceTag).OrderBy(t => t));
                    Assert.Empty(b.Grid.GetSelectedAppliances(true));
                }
            }
        }

        /// <summary>Right after a download the table view shows the appliance's user by name, its room and building.</summary>
        [Fact]
        public void GridBrowserShowsUserRoomAndBuildingRightAfterADownload()
        {
            using (new TestDatabase())
            using (Browser b = new Browser(TestDatabase.Filled()))
            {
                // The appliance is stored into b.Data itself, so the grid sees the new rows
                // without a refill. The looked-up User, PremisesName and ParentName cells must
                // resolve at once.
                ApplianceDataStorer storer = new ApplianceDataStorer(b.Data) { InstrumentPlugin = new FakePlugin() };
                storer.StoreAppliance(TestDatabase.Appliance("K-1", "Kitchen", new DateTime(2024, 3, 1), "0.05Ohm", GarreBex.InstrumentPlugins.Status.Pass), true);
                b.Grid.DataSource = b.Appliances;
                Assert.Equal(new object[] { "Ann", "Kitchen", "Hall" }, new[] { "User", "PremisesName", "ParentName" }.Select(c => b.Grid.Rows[0].Cells[c].FormattedValue));
            }
        }

        /// <summary>A click on a row of the table view has the projects binding source on that row's project when the selection changes.</summary>
        [Fact]
        public void GridBrowserSelectionChangesWithTheRowsProject()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("K-1", "Kitchen", new DateTime(2024, 3, 1), "0.05Ohm", GarreBex.InstrumentPlugins.Status.Pass));
                TestDatabase.Store(TestDatabase.Appliance("K-2", "Kitchen", new DateTime(2024, 3, 1), "0.05Ohm", GarreBex.InstrumentPlugins.Status.Pass));
                using (Browser b = new Browser(TestDatabase.Filled()))
                {
                    b.Grid.DataSource = b.Appliances;
                    System.Collections.Generic.List<int> shown = new System.Collections.Generic.List<int>();
                    b.Grid.SelectionChanged += (sender, e) => shown.Add((int)((System.Data.DataRowView)b.Projects.Current)["ProjectId"]);
                    foreach (string tag in new[] { "K-2", "K-1" })
                    {
                        // Finds the grid row whose source appliance has the tag and takes column
                        // 1's cell rectangle. The click then lands inside a data cell, not on a
                        // header.
                        Rectangle cell = b.Grid.GetCellDisplayRectangle(1, b.Grid.Rows.Cast<DataGridViewRow>().Single(r => b.Grid.GetSourceRow(r).ApplianceTag == tag).Index, false);
                        MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0);
                        // OnMouseDown and OnMouseUp are protected on Control, so they are invoked
                        // by reflection to act as a real click on the grid.
                        typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b.Grid, new object[] { click });
                        typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b.Grid, new object[] { click });
                        // On each selection change the handler records Projects.Current's
                        // ProjectId. The last entry must be the project of the clicked row.
                        Assert.Equal(b.Appliance(tag).PremisesRow.ProjectId, shown.Last());
                    }
                }
            }
        }

        /// <summary>
        /// The saved default view is applied without its dialog: its conditions (a text
        /// pattern and a looked-up user) become the appliances' filter, its sort column is handed on.
        /// </summary>
        [Fact]
        public void DefaultViewGivesTheGridBrowsersFilterAndSort()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("K-1", "Kitchen", new DateTime(2024, 3, 1), "0.05Ohm", GarreBex.InstrumentPlugins.Status.Pass),
                                   TestDatabase.Appliance("K-2", "Office", new DateTime(2024, 3, 2), "0.08Ohm", GarreBex.InstrumentPlugins.Status.Pass));
                using (Browser b = new Browser(TestDatabase.Filled()))
                {
                    b.Grid.DataSource = b.Appliances;
                    // The view is built in code and saved as the default setting, so PerformApply
                    // can use it without the dialog being shown.
                    BrowserSettings view = new BrowserSettings("Second kettle") { SortColumn = "TestDate", SortDirection = System.ComponentModel.ListSortDirection.Descending };
                    view.Conditions.Add(new BrowserFilterCondition("ApplianceName", "LIKE", "K-2"));
                    view.Conditions.Add(new BrowserFilterCondition("User", "=", "Ann"));
                    Properties.Settings.Default.ProjectBrowserSettings = new BrowserSettingsColl { view };
                    Properties.Settings.Default.ProjectBrowserDefaultSetting = "Second kettle";

                    BrowserCustomizationEventArgs applied = null;
                    using (ProjectBrowserCustomization customization = new ProjectBrowserCustomization(b.Grid.Columns))
                    {
                        customization.ApplySettings += (sender, e) => applied = e;
                        customization.PerformApply();
                    }
                    Assert.Equal("TestDate", applied.SortColumn);
                    Assert.Equal(System.ComponentModel.ListSortDirection.Descending, applied.SortDirection);
                    // SearchQuery is used as a BindingSource filter expression. Applied to
                    // Appliances, it must leave only K-2.
                    b.Appliances.Filter = applied.SearchQuery;
                    Assert.Equal(new[] { "K-2" }, b.Appliances.Cast<System.Data.DataRowView>().Select(r => r["ApplianceTag"]));
                    // Reload drops the settings changed in memory, so later tests start from the
                    // saved ones.
                    Properties.Settings.Default.Reload();
                }
            }
        }
    }
}
