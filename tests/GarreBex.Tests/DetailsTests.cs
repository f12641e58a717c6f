/*
 * UI tests for the appliance details: the property grids of ApplianceInfoControl, the results
 * grid, and the EditZLoop, EditFunctionDetails and EditStoredValue dialogs. Each test stores
 * sample appliances, fills a BrowserDataSet and shows the control in a form. It then drives the
 * control as a user would, often by invoking protected event methods by reflection, and checks the
 * data row or the value read back from the database. Child finds controls by Name anywhere below a
 * parent, so the tests depend on the controls' names. FindItem and Flatten walk a PropertyGrid's
 * item tree to reach a field by property name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.BusinessLayer.ResultStatusRules;
using GarreBex.Controls;
using GarreBex.InstrumentPlugins;
using GarreBex.Main;
using Xunit;

namespace GarreBex.Tests
{
    public class DetailsTests
    {
        /// <summary>
        /// Controls.Find with true searches every nested control. First throws when no control of
        /// type T has the name.
        /// </summary>
        static T Child<T>(Control parent, string name) where T : Control
        {
            return parent.Controls.Find(name, true).OfType<T>().First();
        }

        /// <summary>
        /// The property grids show the current appliance; a field edited in the grid goes into
        /// its row (the edit is ended), and Clear on the grid's menu empties the selected field.
        /// </summary>
        [Fact]
        public void DetailsGridsEditAnApplianceFieldAndClearOne()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("K-1", "Kitchen", new DateTime(2024, 3, 1), "0.05Ohm", Status.Pass));
                using (Browser b = new Browser(TestDatabase.Filled()))
                {
                    ApplianceInfoControl info = new ApplianceInfoControl { Dock = DockStyle.Right, Width = 500 };
                    b.Form.Controls.Add(info);
                    info.AppliancesBindingSource = b.Appliances;
                    info.UsersBindingSource = b.Users;
                    info.ActivitiesBindingSource = b.Activities;
                    info.ValidatorsBindingSource = b.Validators;
                    info.CustomersBindingSource = b.Customers;
                    info.ProjectsBindingSource = b.Projects;
                    info.RepairCodesBindingSource = b.RepairCodes;
                    BrowserDataSet.AppliancesRow k1 = b.Appliance("K-1");
                    // Find gives the index of the row with that id. Setting Position makes K-1 the
                    // current appliance that ShowApplianceData shows.
                    b.Appliances.Position = b.Appliances.Find("ApplianceId", k1.ApplianceId);
                    info.ShowApplianceData(true);

                    PropertyGridEx.PropertyGridEx grid1 = Child<PropertyGridEx.PropertyGridEx>(info, "grid1");
                    PropertyGridEx.PropertyGridEx grid2 = Child<PropertyGridEx.PropertyGridEx>(info, "grid2");
                    PropertyDescriptor name = TypeDescriptor.GetProperties(grid1.SelectedObject)["ApplianceName"];
                    Assert.Equal("Kettle K-1", name.GetValue(grid1.SelectedObject));
                    // The second grid shows UserId through a converter that turns the id into the
                    // user's name.
                    Assert.Equal("Ann", TypeDescriptor.GetProperties(grid2.SelectedObject)["UserName"].Converter.ConvertToString(k1.UserId));

                    // the user types a new name: the grid sets it and reports the change
                    name.SetValue(grid1.SelectedObject, "Water kettle");
                    // Setting the descriptor alone does not raise the grid's event, so
                    // OnPropertyValueChanged is invoked with the old value, as after a real edit.
                    // The row must then carry no Proposed version, which shows the edit was ended.
                    typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(grid1, new object[] { new PropertyValueChangedEventArgs(grid1.SelectedGridItem, "Kettle K-1") });
                    Assert.Equal("Water kettle", k1.ApplianceName);
                    Assert.False(k1.HasVersion(System.Data.DataRowVersion.Proposed));

                    // Clear on the menu of the grid under the mouse empties its selected field
                    GridItem comment = FindItem(grid2, "Comment");
                    grid2.SelectedGridItem = comment;
                    // The cursor is put over grid2 and pending events are handled, so the menu
                    // acts on the grid under the mouse. Its first item is Clear.
                    Cursor.Position = grid2.PointToScreen(new Point(grid2.Width / 2, grid2.Height / 2));
                    Application.DoEvents();
                    grid2.ContextMenuStrip.Items[0].PerformClick();
                    // Clearing writes null into the row's Comment, and the grid's object then
                    // reports null for it too.
                    Assert.True(k1.IsCommentNull());
                    Assert.Null(TypeDescriptor.GetProperties(grid2.SelectedObject)["Comment"].GetValue(grid2.SelectedObject));
                }
            }
        }

        /// <summary>The details are redrawn for an appliance added by hand (no instrument), so they show its own values.</summary>
        [Fact]
        public void DetailsAreRedrawnForAnApplianceAddedByHand()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("K-1", "Kitchen", new DateTime(2024, 3, 1), "0.05Ohm", Status.Pass));
                using (Browser b = new Browser(TestDatabase.Filled()))
                using (AddAppliance add = new AddAppliance(b.Data, b.Appliance("K-1").PremisesRow))
                {
                    ApplianceInfoControl info = new ApplianceInfoControl { Dock = DockStyle.Right, Width = 500 };
                    b.Form.Controls.Add(info);
                    info.AppliancesBindingSource = b.Appliances;
                    add.Show();
                    // The second control of the dialog takes the new appliance's tag, and
                    // AcceptButton adds the appliance to b.Data under K-1's premises.
                    add.Controls[1].Text = "H-1";
                    ((Button)add.AcceptButton).PerformClick();
                    b.Appliances.Position = b.Appliances.Find("ApplianceTag", "H-1");

                    bool redrawn = false;
                    // Invalidated fires when the grid is asked to repaint. It is hooked before
                    // ShowApplianceData so the redraw for the hand-added row is caught.
                    Child<PropertyGridEx.PropertyGridEx>(info, "grid1").Invalidated += delegate { redrawn = true; };
                    info.ShowApplianceData(true);
                    Assert.True(redrawn);
                }
            }
        }

        /// <summary>
        /// SelectedGridItem is only a starting point. The walk goes up to the root, so a field in
        /// any category can be found.
        /// </summary>
        static GridItem FindItem(PropertyGrid grid, string name)
        {
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            // Category rows have no PropertyDescriptor and are passed over.
            return Flatten(root).First(i => i.PropertyDescriptor != null && i.PropertyDescriptor.Name == name);
        }

        static GridItem[] Flatten(GridItem item)
        {
            // Depth first, each item before its children, recursing once per nesting level.
            return new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(Flatten)).ToArray();
        }

        /// <summary>
        /// The results grid shows the functions of a stored appliance and, compared with its
        /// earlier test, those of the earlier one too: status as text on its colour, the trend
        /// column with an arrow for the compared result.
        /// </summary>
        [Fact]
        public void ResultsGridShowsFunctionsWithStatusAndTrend()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("K-1", "Kitchen", new DateTime(2024, 3, 1), "0.05Ohm", Status.Pass));
                // K-1 is stored twice, a year apart: a pass, then a fail. Ordering by TestDate
                // puts the earlier test at index 0.
                TestDatabase.Store(TestDatabase.Appliance("K-1", "Kitchen", new DateTime(2025, 3, 1), "0.40Ohm", Status.Fail));
                BrowserDataSet data = TestDatabase.Filled();
                BrowserDataSet.AppliancesRow[] k1 = data.Appliances.Cast<BrowserDataSet.AppliancesRow>().OrderBy(a => a.TestDate).ToArray();
                using (Form form = new Form { Size = new Size(700, 300) })
                {
                    ResultsDataGridView results = new ResultsDataGridView { Dock = DockStyle.Fill };
                    form.Controls.Add(results);
                    form.Show();
                    DataGridView grid = Child<DataGridView>(results, "grid");

                    // With no earlier appliances only the latest test's RPE row shows, and the
                    // trend column stays hidden.
                    results.DataSource = new TestResultCollectionView(k1[1], null);
                    Assert.Equal(1, grid.Rows.Count);
                    Assert.Equal("RPE", ((TestResult)grid.Rows[0].DataBoundItem).FunctionName);
                    Assert.Equal(Common.GetStatusText((short)Status.Fail), grid.Rows[0].Cells["StatusColumn"].FormattedValue);
                    // The result text is the StoredValue form of the raw string in the current
                    // culture, so the check holds whatever decimal sign the locale uses.
                    Assert.Equal(new GarreBex.Util.StoredValue("0.40Ohm").ToString(System.Globalization.CultureInfo.CurrentCulture), grid.Rows[0].Cells["Result1Column"].FormattedValue);
                    Assert.False(grid.Columns["TrendColumn"].Visible);

                    ApplianceRowCollection earlier = new ApplianceRowCollection();
                    earlier.Add(k1[0]);
                    // Comparing with the earlier test adds its RPE row, two in all. The latest row
                    // is picked by ApplianceId because both rows share the function name.
                    results.DataSource = new TestResultCollectionView(k1[1], earlier);
                    Assert.Equal(2, grid.Rows.Count);
                    Assert.True(grid.Columns["TrendColumn"].Visible);
                    DataGridViewRow latest = grid.Rows.Cast<DataGridViewRow>().Single(r => ((TestResult)r.DataBoundItem).ApplianceId == k1[1].ApplianceId);
                    Assert.NotEqual(ResultComparison.NoData, ((TestResult)latest.DataBoundItem).Trend);
                    Assert.Equal(16, ((Image)latest.Cells["TrendColumn"].FormattedValue).Width);
                    // The other row belongs to the earlier test, which was stored with Pass.
                    Assert.Equal(Common.GetStatusText((short)Status.Pass), grid.Rows.Cast<DataGridViewRow>().Single(r => r != latest).Cells["StatusColumn"].FormattedValue);
                }
            }
        }

        /// <summary>
        /// EditZLoop gives the fuse's Isc limit for the chosen type, current and time, the
        /// status of the entered Isc against it, and the function is appended to the appliance.
        /// </summary>
        [Fact]
        public void EditZLoopComputesFuseLimitAndStatusAndAppendsTheFunction()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("K-1", "Kitchen", new DateTime(2024, 3, 1), "0.05Ohm", Status.Pass));
                BrowserDataSet data = TestDatabase.Filled();
                BrowserDataSet.AppliancesRow k1 = data.Appliances.Cast<BrowserDataSet.AppliancesRow>().Single();
                using (EditZLoop form = new EditZLoop())
                {
                    form.Show();
                    ComboBox type = Child<ComboBox>(form, "typeCombo"), current = Child<ComboBox>(form, "currentCombo"), time = Child<ComboBox>(form, "timeCombo");
                    Button ok = Child<Button>(form, "okButton");
                    // no current or time chosen yet: no limit, so OK is off from the start
                    Assert.False(ok.Enabled);
                    type.SelectedValue = FuseType.gG;
                    Assert.False(ok.Enabled);
                    // Index 3 and index 1 pick a rated current and a time from the combos' lists.
                    // With type, current and time chosen a limit exists, the label shows it and OK
                    // turns on.
                    current.SelectedIndex = 3;
                    time.SelectedIndex = 1;
                    StoredValueAssert(form.FuseFunction.GetFuseLimit(), Child<Label>(form, "iscLimitTextBox").Text);
                    Assert.True(ok.Enabled);

                    // The limit in base units is its value times the unit's factor. Twice that,
                    // cut to an integer, is typed into the Isc value box, and the test expects
                    // Pass for it.
                    double limit = form.FuseFunction.GetFuseLimit().FloatValue * form.FuseFunction.GetFuseLimit().Unit.Factor;
                    GarreBex.WindowsComponents.ValueUnitEdit isc = Child<GarreBex.WindowsComponents.ValueUnitEdit>(form, "iscResultTextBox");
                    isc.ValueControl.Text = ((int)(limit * 2)).ToString();
                    // Validation makes the value edit hand the typed text to FuseFunction, as
                    // leaving the box would.
                    Assert.True(form.ValidateChildren());
                    Assert.Equal((short)Status.Pass, form.FuseFunction.Status);
                    // Mono's bindings do not follow PropertyChanged of a plain object: the label reads again
                    StatusLabel status = Child<StatusLabel>(form, "statusLabel");
                    status.DataBindings["Text"].ReadValue();
                    Assert.Equal(Common.GetStatusText((short)Status.Pass), status.Text);

                    ok.PerformClick();
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                    // The function built by the dialog is appended to K-1, which then has RPE plus
                    // the new function.
                    Assert.True(new ApplianceDataStorer(data).AppendFunction(form.FuseFunction.GetFunction(), k1.ApplianceId));
                    // The result collection is cached per row. Without ClearCollection the count
                    // would still be the one read before the append.
                    TestResultCollectionCache.ClearCollection(k1);
                    Assert.Equal(2, k1.TestResultCollection.Count);
                }
            }
        }

        /// <summary>
        /// NotNull comes first so a missing limit fails clearly. The limit is then compared,
        /// formatted in the current culture, with the label's text.
        /// </summary>
        static void StoredValueAssert(GarreBex.Util.StoredValue expected, string shown)
        {
            Assert.NotNull(expected);
            Assert.Equal(expected.ToString(System.Globalization.CultureInfo.CurrentCulture), shown);
        }
        /// <summary>
        /// A click on a result's edit cell opens its details, which show a status by its name; the
        /// status chosen there is saved with the appliance's results. EditStoredValue writes an edited value back on OK only.
        /// </summary>
        [Fact]
        public void FunctionDetailsAndStoredValueAreEdited()
        {
            using (new TestDatabase())
            {
                TestDatabase.Store(TestDatabase.Appliance("K-1", "Kitchen", new DateTime(2024, 3, 1), "0.05Ohm", Status.Pass));
                BrowserDataSet.AppliancesRow k1 = TestDatabase.Filled().Appliances.Cast<BrowserDataSet.AppliancesRow>().Single();
                using (Form form = new Form { Size = new Size(700, 300) })
                {
                    ResultsDataGridView results = new ResultsDataGridView { Dock = DockStyle.Fill };
                    form.Controls.Add(results);
                    form.Show();
                    results.DataSource = new TestResultCollectionView(k1, null);
                    DataGridView grid = Child<DataGridView>(results, "grid");
                    object shown = null;
                    // The cell click does not return until the details dialog closes. The timer's
                    // Tick, running while that dialog is open, does the user's part: it picks the
                    // Status cell, records what it shows, sets Fail through the combo editor and
                    // accepts.
                    using (Timer timer = new Timer { Interval = 100 })
                    {
                        timer.Tick += (sender, e) =>
                        {
                            EditFunctionDetails details = Application.OpenForms.OfType<EditFunctionDetails>().FirstOrDefault();
                            // Ticks that arrive before the dialog is visible just wait for the
                            // next one.
                            if (details == null || !details.Visible)
                                return;
                            timer.Stop();
                            DataGridView lines = details.Controls.OfType<DataGridView>().Single();
                            lines.CurrentCell = lines.Rows[0].Cells["Status"];
                            shown = lines.CurrentCell.FormattedValue;
                            lines.BeginEdit(false);
                            ((ComboBox)lines.EditingControl).SelectedItem = Common.GetStatusText((short)Status.Fail);
                            details.AcceptButton.PerformClick();
                        };
                        timer.Start();
                        // OnCellClick is protected, so it is invoked by reflection on cell 0,0,
                        // the first result's edit cell.
                        typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, 0) });
                    }
                    Assert.Equal(Common.GetStatusText((short)Status.Pass), shown);
                }
                // The whole cache is cleared and the data set filled again, so the status is read
                // from the database, not from memory.
                TestResultCollectionCache.ClearCache();
                BrowserDataSet.AppliancesRow read = TestDatabase.Filled().Appliances.Cast<BrowserDataSet.AppliancesRow>().Single();
                Assert.Equal((short)Status.Fail, read.TestResultCollection.Single().Function.TestResultDetailsList[0].Status);
            }

            GarreBex.Util.NameValuePair limit = new GarreBex.Util.NameValuePair("Limit", "Limit", "0.30Ohm");
            // Cancel runs first, then OK, on the same pair. Cancel must leave 0.30Ohm, so the OK
            // run starts from that and writes 0.5 with the unit kept: 0.5Ohm.
            foreach (DialogResult result in new[] { DialogResult.Cancel, DialogResult.OK })
            {
                using (EditStoredValue edit = new EditStoredValue { DataSource = limit, DataMember = "Value" })
                {
                    edit.Show();
                    // 0.5f.ToString() uses the current culture's decimal sign, as a user typing
                    // the value would.
                    Child<GarreBex.WindowsComponents.ValueUnitEdit>(edit, "valueUnitEdit").ValueControl.Text = 0.5f.ToString();
                    edit.DialogResult = result;
                    // The DialogResult set before Close decides whether the edited value is
                    // written back to the pair.
                    edit.Close();
                }
                Assert.Equal(result == DialogResult.OK ? "0.5Ohm" : "0.30Ohm", limit.Value);
            }
        }
    }
}
