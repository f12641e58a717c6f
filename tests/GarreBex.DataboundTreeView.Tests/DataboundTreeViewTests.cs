/*
 * These tests host a three-level data-bound tree in a shown form, over an in-memory DataSet of
 * projects, premises nested through their own ParentId, and appliances. They change nodes or rows
 * and check both sides: the node tree, flattened to text by Shape, and the rows, binding-source
 * positions, selection and colours. Browser owns the data set, the three binding sources, the tree
 * and the form, and each test disposes it through a using block. The assembly attribute makes
 * xUnit run the tests one at a time, each with its own form on screen.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarreBex.DataboundTreeView.Tests
{
    /// <summary>The tree as the program's forms use it; a drop is raised as the window would raise it.</summary>
    public class TestTree : DataboundTreeView
    {
        /// <summary>
        /// Gives the tree a drop on the target node without a real drag: the selected node is the
        /// dragged data, and the point is one that lies inside the target's bounds.
        /// </summary>
        public void DropAt(DataboundTreeNode target)
        {
            // Two pixels in from the node's left edge and half-way down its height; bounds at X
            // 40, Y 16 with height 16 give client point (42, 24), then screen coordinates, which
            // DragEventArgs carries.
            Point point = this.PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + (target.Bounds.Height / 2)));
            // A key state of 0 means no mouse button or modifier key is held, and both the allowed
            // effect and the effect are Move; OnDragDrop also raises the DragDrop event that tests
            // hook.
            this.OnDragDrop(new DragEventArgs(new DataObject(this.SelectedNode), 0, point.X, point.Y, DragDropEffects.Move, DragDropEffects.Move));
        }
    }

    /// <summary>
    /// Projects, premises (nested through ParentId) and appliances bound at the three levels, as
    /// the main form binds them.
    /// </summary>
    public sealed class Browser : IDisposable
    {
        /// <summary>
        /// Holds all the tables and relations; every level's binding source reads from it.
        /// </summary>
        public readonly DataSet Data = new DataSet("BrowserDataSet");
        /// <summary>
        /// The tests read Current on these to see which row a tree selection made current.
        /// </summary>
        public readonly BindingSource Projects, Premises, Appliances;
        /// <summary>
        /// The label test lowers MaxNodeLabelLength to 5; AllowDrop lets DropAt stand in for a
        /// window drop.
        /// </summary>
        public readonly TestTree Tree = new TestTree { Dock = DockStyle.Fill, AllowDrop = true, AllowedNodeLevelDepth = 2, MaxNodeLabelLength = 20, LabelEdit = true };
        /// <summary>
        /// Hosts the tree so it gets a handle and node bounds; disposing the form disposes the tree
        /// with it.
        /// </summary>
        readonly Form form = new Form { Size = new Size(400, 600) };

        /// <summary>
        /// Tables, relations and rows come first, then the level bindings inside BeginInit and
        /// EndInit, then the form is shown, the tree is built and every node is expanded so each
        /// has bounds for DropAt.
        /// </summary>
        public Browser()
        {
            DataTable projects = Table("Projects", "ProjectId", "Name");
            DataTable premises = Table("Premises", "PremisesId", "Name", "ParentId", "ProjectId");
            DataTable appliances = Table("Appliances", "ApplianceId", "ApplianceTag", "PremisesId");
            // Each relation adds a foreign-key constraint, so a child row's key must match an
            // existing parent or be null.
            Data.Relations.Add("FK_Premises_Projects", projects.Columns["ProjectId"], premises.Columns["ProjectId"]);
            // Self-relation: a premises row with a ParentId sits under another premises row; a
            // null ParentId puts it directly under its project.
            Data.Relations.Add("FK_Premises_Premises1", premises.Columns["PremisesId"], premises.Columns["ParentId"]);
            Data.Relations.Add("FK_Appliances_Premises", premises.Columns["PremisesId"], appliances.Columns["PremisesId"]);
            projects.Rows.Add(1, "Alpha");
            projects.Rows.Add(2, "Beta");
            // Hall sits at the top of Alpha, Room sits inside Hall, and Shed sits at the top of
            // Beta.
            premises.Rows.Add(10, "Hall", null, 1);
            premises.Rows.Add(11, "Room", 10, 1);
            premises.Rows.Add(12, "Shed", null, 2);
            appliances.Rows.Add(100, "Drill", 11);
            // No tag, so this node's text is empty and Shape writes it as "-".
            appliances.Rows.Add(101, null, 10);
            appliances.Rows.Add(102, "Saw", 12);

            Projects = new BindingSource(Data, "Projects");
            Premises = new BindingSource(Data, "Premises");
            Appliances = new BindingSource(Data, "Appliances");
            ((System.ComponentModel.ISupportInitialize)Tree).BeginInit();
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
            // Appliances have no project column; their project is reached through their premises.
            Tree.LeafLevel.TopLevelIdMember = "";
            // Seeded rows become Unchanged, so a later rename shows as Modified.
            Data.AcceptChanges();
            form.Controls.Add(Tree);
            ((System.ComponentModel.ISupportInitialize)Tree).EndInit();
            // Showing the form creates the window handles before the tree is built.
            form.Show();
            Tree.UpdateDataBinding();
            Tree.ExpandAll();
        }

        /// <summary>A table whose first column is an auto-numbered key, as the typed data sets have.</summary>
        public DataTable Table(string name, string id, params string[] columns)
        {
            // The three parameters give the table name, then the key column, then the other
            // columns in order.
            DataTable table = Data.Tables.Add(name);
            DataColumn key = table.Columns.Add(id, typeof(int));
            key.AutoIncrement = true;
            // With seed and step both -1, rows added without a key get -1, -2 and so on; the seed
            // rows supply their keys explicitly.
            key.AutoIncrementSeed = -1;
            key.AutoIncrementStep = -1;
            table.PrimaryKey = new[] { key };
            foreach (string column in columns)
                table.Columns.Add(column, column.EndsWith("Id") ? typeof(int) : typeof(string));
            return table;
        }

        /// <summary>
        /// Looks up the row by primary key; the tests read a null result as the row being gone.
        /// </summary>
        public DataRow Row(string table, int id) => Data.Tables[table].Rows.Find(id);

        /// <summary>
        /// Takes the first match in a depth-first walk; if no node has that text, First throws.
        /// </summary>
        public DataboundTreeNode Node(string text) => All(Tree.Nodes).First(n => n.Text == text);

        /// <summary>
        /// Flattens the nodes parent-first, then children in order; each node is cast to
        /// DataboundTreeNode.
        /// </summary>
        public static DataboundTreeNode[] All(TreeNodeCollection nodes) =>
            nodes.Cast<DataboundTreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes))).ToArray();

        /// <summary>The tree as text: each node's text with its children in brackets.</summary>
        public string Shape(TreeNodeCollection nodes = null) =>
            string.Join(" ", (nodes ?? Tree.Nodes).Cast<TreeNode>().Select(n => (n.Text == "" ? "-" : n.Text) + (n.Nodes.Count > 0 ? "[" + Shape(n.Nodes) + "]" : "")));

        /// <summary>
        /// Disposing the form also disposes the tree it contains.
        /// </summary>
        public void Dispose() => form.Dispose();
    }

    public class DataboundTreeViewTests
    {
        [Fact]
        public void ThreeBoundLevelsShowProjectsNestedPremisesAndAppliancesAndFollowTheirRows()
        {
            using (Browser b = new Browser())
            {
                // Hall holds Room and the tagless appliance 101, and Room holds Drill. Within
                // Hall, the nested premises comes before the appliance.
                Assert.Equal("Alpha[Hall[Room[Drill] -]] Beta[Shed[Saw]]", b.Shape());
                DataboundTreeNode drill = b.Node("Drill");
                Assert.Equal(NodeType.Appliance, drill.NodeType);
                Assert.Equal(NodeType.Premises, b.Node("Room").NodeType);
                Assert.Equal(NodeType.Project, b.Node("Alpha").NodeType);
                // TopLevelNode skips the premises levels: a leaf reports its project, not its
                // premises.
                Assert.Same(b.Node("Alpha"), drill.TopLevelNode);
                Assert.Same(b.Node("Alpha"), b.Node("Room").TopLevelNode);

                // Selecting a node makes its row and the rows above it current.
                b.Tree.SelectedNode = drill;
                // One selection moves all three binding sources: appliance 100, its premises 11
                // and that premises' project 1.
                Assert.Equal(100, ((DataRowView)b.Appliances.Current)["ApplianceId"]);
                Assert.Equal(11, ((DataRowView)b.Premises.Current)["PremisesId"]);
                Assert.Equal(1, ((DataRowView)b.Projects.Current)["ProjectId"]);
                Assert.Equal(new[] { drill }, b.Tree.SelectedNodes.ToArray());
                Assert.Equal(1, b.Tree.SelectedLeafLevelNodeCount);
                // the designer shows a level by the text of its data source
                Assert.Equal(b.Appliances.ToString(), TypeDescriptor.GetConverter(b.Tree.LeafLevel).ConvertToString(b.Tree.LeafLevel));

                // A changed name renames its node at once; other changes rebuild the tree.
                b.Row("Appliances", 100)["ApplianceTag"] = "Hammer";
                // No DoEvents is needed here: the node's text follows the column at once.
                Assert.Equal("Hammer", drill.Text);
                // The filter hides Shed and with it Saw, while appliance 101 moves into Room.
                // DoEvents lets the rebuild run before the shape is read.
                b.Premises.Filter = "Name <> 'Shed'";
                b.Row("Appliances", 101)["PremisesId"] = 11;
                Application.DoEvents();
                Assert.Equal("Alpha[Hall[Room[Hammer -]]] Beta", b.Shape());
                // After the rebuild, the selection is on the node that now shows the renamed row.
                Assert.Equal(new[] { b.Node("Hammer") }, b.Tree.SelectedNodes.ToArray());

                // Suspended, the tree stays as it is until the next UpdateDataBinding.
                b.Tree.SuspendDataBinding();
                b.Data.Tables["Projects"].Rows.Add(3, "Gamma");
                Application.DoEvents();
                // Gamma's row exists, but the suspended tree still shows only Alpha and Beta.
                Assert.Equal(2, b.Tree.Nodes.Count);
                b.Tree.UpdateDataBinding();
                Assert.Equal("Gamma", b.Tree.Nodes[2].Text);

                // Within a data change the nodes stay put; its end rebuilds them once.
                b.Tree.BeginDataChange();
                // Room becomes a top premises of Alpha, but inside the data change the tree still
                // shows it under Hall.
                b.Row("Premises", 11)["ParentId"] = DBNull.Value;
                Application.DoEvents();
                Assert.Single(b.Node("Alpha").Nodes);
                b.Tree.EndDataChange();
                // Alpha now holds both Hall and Room.
                Assert.Equal(2, b.Node("Alpha").Nodes.Count);
            }
        }

        [Fact]
        public void TwoBoundLevelsMakeGroupsAndItemsAsTheDataListsUseThem()
        {
            // Rebinds the same tree to two levels: flat items under groups, with ParentIdMember
            // null and no leaf level.
            using (Browser b = new Browser())
            {
                DataTable groups = b.Table("DataListGroups", "DataListGroupId", "Name");
                DataTable items = b.Table("DataListItems", "DataListItemId", "Name", "DataListGroupId");
                b.Data.Relations.Add(groups.Columns["DataListGroupId"], items.Columns["DataListGroupId"]);
                groups.Rows.Add(1, "Sites");
                items.Rows.Add(5, "North", 1);
                b.Tree.TopLevel.DataSource = new BindingSource { DataSource = groups };
                b.Tree.TopLevel.IdMember = "DataListGroupId";
                b.Tree.NodeLevel.DataSource = new BindingSource { DataSource = items };
                b.Tree.NodeLevel.IdMember = "DataListItemId";
                b.Tree.NodeLevel.ParentIdMember = null;
                b.Tree.NodeLevel.TopLevelIdMember = "DataListGroupId";
                b.Tree.LeafLevel.DataSource = null;
                b.Tree.UpdateDataBinding();

                // The project tables are no longer shown; only the new group and its item remain.
                Assert.Equal("Sites[North]", b.Shape());
                // Items, the deepest bound level, are leaves: the data lists call them Child or Leaf.
                Assert.Equal(NodeType.Child, b.Node("North").NodeType);

                DataboundTreeNode group = b.Tree.AddTopLevelNode("Rooms");
                // The item's row gets the text as Name and the group's key as DataListGroupId; the
                // assertions below read them back.
                DataboundTreeNode item = b.Tree.AddNode(group, NodeType.Child, "East");
                DataRow row = items.Rows.Find(item.Id);
                Assert.Equal("East", row["Name"]);
                Assert.Equal(group.Id, row["DataListGroupId"]);
                Assert.Equal("Sites[North] Rooms[East]", b.Shape());
                Assert.Same(item, b.Tree.SelectedNode);
                // The item is counted as a node-level selection, not a leaf one, even though its
                // type is Child.
                Assert.Equal(1, b.Tree.SelectedNodeLevelNodeCount);
                Assert.Equal(0, b.Tree.SelectedLeafLevelNodeCount);
                Assert.Same(item, b.Tree.FindNode(item.Id, NodeType.Child));
            }
        }

        [Fact]
        public void AddedNodesGetRowsUnderTheirParentsAndAreSelected()
        {
            using (Browser b = new Browser())
            {
                DataboundTreeNode added = null;
                // Records the first node reported by NodeAdded.
                b.Tree.NodeAdded += (s, e) => added = e.Nodes[0];

                DataboundTreeNode project = b.Tree.AddTopLevelNode("New project");
                Assert.Equal("New project", b.Row("Projects", project.Id)["Name"]);
                // The negative key comes from the auto-number set up in Table.
                Assert.True(project.Id < 0);
                Assert.Same(project, added);
                Assert.Same(project, b.Tree.SelectedNode);

                // Added directly under a project, the premises gets that project's key and a null
                // ParentId.
                DataboundTreeNode premises = b.Tree.AddNode(project, NodeType.Premise, "Lab");
                Assert.Equal(project.Id, b.Row("Premises", premises.Id)["ProjectId"]);
                Assert.Equal(DBNull.Value, b.Row("Premises", premises.Id)["ParentId"]);

                // Under Room, the new premises takes Room's project 1 as ProjectId and Room's key
                // 11 as ParentId.
                DataboundTreeNode nested = b.Tree.AddNode(b.Node("Room"), NodeType.Location, "Closet");
                Assert.Equal(1, b.Row("Premises", nested.Id)["ProjectId"]);
                Assert.Equal(11, b.Row("Premises", nested.Id)["ParentId"]);

                DataboundTreeNode appliance = b.Tree.AddNode(nested, NodeType.Asset, "Kettle");
                Assert.Equal(nested.Id, b.Row("Appliances", appliance.Id)["PremisesId"]);
                // Closet sits under Room ahead of Drill, and Lab sits under the new project.
                Assert.Equal("Alpha[Hall[Room[Closet[Kettle] Drill] -]] Beta[Shed[Saw]] New project[Lab]", b.Shape());
                Assert.Equal(new[] { appliance }, b.Tree.SelectedNodes.ToArray());
                Assert.Equal(appliance.Id, ((DataRowView)b.Appliances.Current)["ApplianceId"]);
            }
        }

        [Fact]
        public void EditedAndRenamedLabelsGoToTheRowCutToTheMaximumLength()
        {
            using (Browser b = new Browser())
            {
                // "Screwdriver" cut to 5 characters becomes "Screw".
                b.Tree.MaxNodeLabelLength = 5;
                DataboundTreeNode drill = b.Node("Drill");
                b.Tree.SelectedNode = drill;

                // While the label is being edited, the edit box is the tree's only TextBox child;
                // EndEdit(false) commits its text.
                b.Tree.EditNodeLabel();
                b.Tree.Controls.OfType<TextBox>().Single().Text = "Screwdriver";
                drill.EndEdit(false);
                Assert.Equal("Screw", drill.Text);
                Assert.Equal("Screw", b.Row("Appliances", 100)["ApplianceTag"]);

                // A cancelled edit changes nothing.
                b.Tree.EditNodeLabel();
                b.Tree.Controls.OfType<TextBox>().Single().Text = "Plane";
                // EndEdit(true) cancels, so "Plane" reaches neither the node nor the row.
                drill.EndEdit(true);
                Assert.Equal("Screw", drill.Text);
                Assert.Equal("Screw", b.Row("Appliances", 100)["ApplianceTag"]);

                b.Tree.RenameNode(b.Node("Hall"), "Lobby");
                Assert.Equal("Lobby", b.Row("Premises", 10)["Name"]);
                // Modified rather than Added, because the constructor accepted the seed rows.
                Assert.Equal(DataRowState.Modified, b.Row("Premises", 10).RowState);
            }
        }

        [Fact]
        public void DeletingRemovesTheSelectedRowsWithTheirChildrenUnlessCancelled()
        {
            using (Browser b = new Browser())
            {
                bool cancel = true;
                string deleted = null;
                // While cancel is true, every deletion is refused.
                b.Tree.NodeDeleting += (s, e) => e.Cancel = cancel;
                b.Tree.NodeDeleted += (s, e) => deleted = e.Nodes[0].Text + " " + b.Shape();
                b.Tree.SelectedNode = b.Node("Hall");

                b.Tree.DeleteNodes();
                Assert.NotNull(b.Row("Premises", 10));
                // A refused deletion raises no NodeDeleted.
                Assert.Null(deleted);

                cancel = false;
                b.Tree.DeleteNodes();
                Assert.Null(b.Row("Premises", 10));
                Assert.Null(b.Row("Premises", 11));
                Assert.Null(b.Row("Appliances", 100));
                // The captured text shows the tree as it stood when NodeDeleted fired: Hall's
                // subtree is already gone from Alpha.
                Assert.Equal("Hall Alpha Beta[Shed[Saw]]", deleted);
                Assert.Empty(b.Tree.SelectedNodes);
            }
        }

        [Fact]
        public void DroppedNodesMoveUnderTheDropNodeOnlyWhereAllowed()
        {
            using (Browser b = new Browser())
            {
                // As the main form moves them: each selected appliance goes under the drop node's premises.
                b.Tree.DragDrop += (s, e) =>
                {
                    // Moves each selected appliance only when the tree accepted a drop node;
                    // otherwise the loop runs over an empty collection.
                    foreach (DataboundTreeNode node in b.Tree.DropNode == null ? new NodeCollection() : b.Tree.SelectedNodes)
                        b.Row("Appliances", node.Id).SetParentRow(b.Row("Premises", b.Tree.DropNode.Id));
                };
                // Closet is nested one level below Room, and ExpandAll gives it bounds so DropAt
                // can aim at it.
                b.Tree.AddNode(b.Node("Room"), NodeType.Premise, "Closet");
                b.Tree.ExpandAll();
                b.Tree.SelectedNode = b.Node("Saw");

                // An appliance node is refused as a drop target.
                b.Tree.DropAt(b.Node("Drill"));
                Assert.Null(b.Tree.DropNode);
                // Closet is refused too, and the tree's shape is unchanged.
                b.Tree.DropAt(b.Node("Closet"));
                Assert.Null(b.Tree.DropNode);
                Assert.Equal("Alpha[Hall[Room[Closet Drill] -]] Beta[Shed[Saw]]", b.Shape());

                b.Tree.DropAt(b.Node("Room"));
                // Room is accepted, and the handler has set appliance 102's PremisesId to Room's
                // key 11.
                Assert.Equal(11, b.Tree.DropNode.Id);
                Assert.Equal(11, b.Row("Appliances", 102)["PremisesId"]);
                // Saw now follows Drill under Room, leaving Shed empty.
                Assert.Equal("Alpha[Hall[Room[Closet Drill Saw] -]] Beta[Shed]", b.Shape());
                Assert.Equal(new[] { b.Node("Saw") }, b.Tree.SelectedNodes.ToArray());
            }
        }

        [Fact]
        public void SeveralSelectedNodesAreCountedPaintedAndDeletedTogether()
        {
            using (Browser b = new Browser())
            {
                int changes = 0;
                b.Tree.SelectedNodes.ListChanged += (s, e) => changes++;
                // These nodes are taken before the rebuild on the next line, so they are no longer
                // in the tree.
                NodeCollection selection = new NodeCollection { b.Node("Drill"), b.Node("Saw") };
                b.Tree.UpdateDataBinding();

                // Nodes from before a rebuild select the same rows' new nodes.
                b.Tree.SelectedNodes = selection;
                Assert.True(changes > 0);
                // Node() returns the rebuilt nodes, so the equality shows the old nodes were
                // mapped to the new ones.
                Assert.Equal(new[] { b.Node("Drill"), b.Node("Saw") }, b.Tree.SelectedNodes.ToArray());
                Assert.Equal(2, b.Tree.SelectedLeafLevelNodeCount);
                // Selected nodes are painted in the system highlight colour.
                Assert.Equal(SystemColors.Highlight, b.Node("Saw").BackColor);

                b.Tree.HighlightedNodes.Add(b.Node("Shed"));
                Assert.Equal(b.Tree.HighlightedNodeBackColor, b.Node("Shed").BackColor);
                b.Tree.UnhighlightNodes();
                // Unhighlighting clears the back colour to Color.Empty rather than setting a fixed
                // colour.
                Assert.Equal(Color.Empty, b.Node("Shed").BackColor);

                b.Tree.DeleteNodes();
                Assert.Null(b.Row("Appliances", 100));
                Assert.Null(b.Row("Appliances", 102));
                // Both selected appliances are deleted in one call, leaving Room with only
                // appliance 101.
                Assert.Equal("Alpha[Hall[Room -]] Beta[Shed]", b.Shape());

                // "he" appears only in "Shed" among the remaining texts, so Shed is selected,
                // alone.
                b.Tree.FindAndSelectNode("he");
                Assert.Same(b.Node("Shed"), b.Tree.SelectedNode);
                Assert.Equal(new[] { b.Node("Shed") }, b.Tree.SelectedNodes.ToArray());
            }
        }

        [Fact]
        public void NodeStatesPutBackExpandedNodesByTypeAndId()
        {
            using (Browser b = new Browser())
            {
                b.Tree.CollapseAll();
                b.Node("Alpha").Expand();
                b.Node("Hall").Expand();
                // Taken with only Alpha and Hall expanded.
                NodeStateCollection states = b.Tree.GetNodeStates();

                // A rebuild keeps them; a reload that drops them gets them back from the states.
                b.Data.Tables["Projects"].Rows.Add(3, "Gamma");
                b.Tree.UpdateDataBinding();
                // UpdateDataBinding keeps Hall expanded without any help from the saved states.
                Assert.True(b.Node("Hall").IsExpanded);
                b.Tree.CollapseAll();
                b.Tree.SetNodeStates(states);
                Assert.True(b.Node("Alpha").IsExpanded && b.Node("Hall").IsExpanded);
                // Only nodes saved as expanded are reopened.
                Assert.False(b.Node("Room").IsExpanded || b.Node("Beta").IsExpanded);

                // Merge copies the expanded flag onto the saved states of the same nodes only.
                NodeStateCollection saved = b.Tree.GetNodeStates();
                b.Node("Beta").Expand();
                // Beta's expanded flag goes into saved, so restoring saved reopens Beta with
                // Alpha.
                NodeStateCollection.Merge(saved, b.Tree.GetNodeStates());
                b.Tree.CollapseAll();
                b.Tree.SetNodeStates(saved);
                Assert.True(b.Node("Beta").IsExpanded && b.Node("Alpha").IsExpanded);
            }
        }
    }
}
