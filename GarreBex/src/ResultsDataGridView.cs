/*
 * Shows an appliance's test results in a grid bound through a binding source, and turns clicks on
 * the first two columns and on the add button into edit, delete and add actions. Setting
 * DataSource rebinds the grid, shows the second result and trend columns only when the data calls
 * for them, and gives rows from other appliances the past-result colour. Painting shares the width
 * field: RowPrePaint sums the widths of the visible columns once after each rebind, and
 * RowPostPaint draws a thick line of that length above each row of the initial appliance. Editing
 * opens a modal dialog and refreshes the owning appliance's results before EditFunctionClicked is
 * raised.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.Util;

namespace GarreBex {
	public partial class ResultsDataGridView : UserControl {
        public event EventHandler<EventArgs> AddFunctionClicked;
        public event EventHandler<EventArgs<IFunction>> EditFunctionClicked;
        public event EventHandler<EventArgs<IFunction>> DeleteFunctionClicked;

        public ResultsDataGridView() {
            InitializeComponent();
            // Keeps the trend column in the rightmost display position, whatever its place in the
            // Columns collection.
            TrendColumn.DisplayIndex = grid.ColumnCount - 1;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
		}

        /// <summary>
        /// Total width of the visible columns, where 0 means it must be recomputed; the DataSource
        /// setter resets it, grid_RowPrePaint fills it and grid_RowPostPaint uses it as the end of
        /// the separator line.
        /// </summary>
        int width = 0;

        public TestResultCollectionView DataSource {
            get { return dataSource; }
            set {
                // Cleared because the column visibility set below can change the total, so the
                // next row paint sums it again.
                width = 0;
                dataSource = value;
                testResultCollectionBindingSource.SuspendBinding();
                testResultCollectionBindingSource.DataSource = dataSource;
                testResultCollectionBindingSource.ResumeBinding();
                // The false argument tells bound controls that only the list contents changed, not
                // the shape of its items.
                testResultCollectionBindingSource.ResetBindings(false);
                // Mono's grid binds its columns to the list's properties only when its own data
                // source is set, so after the main window's DataSource = null it is set again.
                grid.DataSource = null;
                grid.DataSource = testResultCollectionBindingSource;
                // With a second result, the first column is headed with the Result1 resource;
                // without one, the Result2 column is hidden and the first column gets the plain
                // Result header.
                if (dataSource != null && dataSource.InitialAppliance.TestResultCollection != null)
                {
                    Result2Column.Visible = dataSource.InitialAppliance.TestResultCollection.HasSecondResult;
                    Result1Column.HeaderText = Result2Column.Visible ? Main.Properties.Res.Result1 : Main.Properties.Res.Result;
                    foreach (DataGridViewRow row in grid.Rows) {
                        row.GetPreferredHeight(row.Index, DataGridViewAutoSizeRowMode.AllCellsExceptHeader, true);
                    }
                }

                // A non-null ComparedAppliances list turns on comparison mode; rows whose function
                // belongs to an appliance other than the initial one get the past-result colour,
                // and rows with no bound function keep the default colour.
                if (dataSource != null && dataSource.ComparedAppliances != null) {
                    TrendColumn.Visible = true;
                    foreach (DataGridViewRow row in grid.Rows) {
                        if (getDataBoundFunction(row.Index) != null && getDataBoundFunction(row.Index).ApplianceId != dataSource.InitialAppliance.ApplianceId) {
                            row.DefaultCellStyle.BackColor = pastResultBackColor;
                        }
                    }
                }
                else {
                    TrendColumn.Visible = false;
                }
                // Runs after the visibility changes, so hidden columns do not affect the new
                // sizes.
                grid.AutoResizeColumns();
                grid.AutoResizeRows();
            }
        }
        private readonly Color pastResultBackColor = Color.White;

        public bool AddFunctionButtonVisible {
            get { return addFunctionButton.Visible; }
            set { 
                addFunctionButton.Visible = value;
                // With the button shown, the grid gives up heightDelta pixels for it; for example,
                // a control 200 pixels high gets a grid 170 pixels high.
                grid.Height = addFunctionButton.Visible ? (this.Height - heightDelta) : this.Height;
            }
        }

        private readonly int heightDelta = 30;

        public void SetDeleteColumnVisible(bool visible) {
            DeleteColumn.Visible = visible;
        }

        private void setDataSource(object dataSource) {
            testResultCollectionBindingSource.SuspendBinding();
            testResultCollectionBindingSource.DataSource = dataSource;
            testResultCollectionBindingSource.ResumeBinding();
            testResultCollectionBindingSource.ResetBindings(false);
        }

        private void setColumnWidths() {
            foreach (DataGridViewColumn column in grid.Columns) {
                int w = 0;
                w = column.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
            }
        }

        private void addFunctionButton_Click(object sender, EventArgs e) {
            OnAddFunctionClicked();
        }

        /// <summary>
        /// Indexes 0 and 1 are the details and delete columns by their order in Columns. Clicks on
        /// the header row (index -1) are ignored.
        /// </summary>
        private void grid_CellClick(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex != -1) {
                if (e.ColumnIndex == 0) {
                    OnEditFunctionClicked(e.RowIndex);
                }
                else if (e.ColumnIndex == 1) {
                    OnDeleteFunctionClicked(e.RowIndex);
                }
            }
        }

        /// <summary>
        /// Does nothing when the row has no bound function; otherwise the modal edit finishes and
        /// the results are refreshed before subscribers hear of it.
        /// </summary>
        protected void OnEditFunctionClicked(int rowIndex) {
            IFunction function = getDataBoundFunction(rowIndex);
            if (function != null) {
                editFunction(function);

                if (EditFunctionClicked != null && function != null) {
                    EditFunctionClicked(this, new EventArgs<IFunction>(function));
                }
            }
		}

        private void editFunction(IFunction function) {
            EditFunctionDetails details = new EditFunctionDetails(function);
            details.ShowDialog();
            BrowserDataSet.AppliancesRow row = getApplianceRow(function.ApplianceId);
            row.UpdateResults();
        }

        /// <summary>
        /// Matches the initial appliance first, then searches the compared appliances for the given
        /// id.
        /// </summary>
        private BrowserDataSet.AppliancesRow getApplianceRow(int applianceId) {
            if (dataSource.InitialAppliance.ApplianceId == applianceId) {
                return dataSource.InitialAppliance;
            }
            else { 
                return dataSource.ComparedAppliances.Find(
                    delegate(BrowserDataSet.AppliancesRow row ) { return row.ApplianceId == applianceId; });
            }
        }

        /// <summary>
        /// The function is looked up only when there is a subscriber to receive it.
        /// </summary>
        protected void OnDeleteFunctionClicked(int rowIndex) {
            if (DeleteFunctionClicked != null) {
                IFunction function = getDataBoundFunction(rowIndex);
                if (function != null) {
                    DeleteFunctionClicked(this, new EventArgs<IFunction>(function));
                }
            }
        }

        protected void OnAddFunctionClicked() {
            if (AddFunctionClicked != null) {
                AddFunctionClicked(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Returns null for index -1, for rows whose bound item is not a TestResult, and for
        /// results without a function.
        /// </summary>
        private IFunction getDataBoundFunction(int rowIndex) {
            TestResult testResult = rowIndex != -1 ? grid.Rows[rowIndex].DataBoundItem as TestResult : null;
            return testResult != null ? testResult.Function : null;
        }

        private void grid_CellMouseEnter(object sender, DataGridViewCellEventArgs e) {
            // Shows a hand cursor only over the two action columns in data rows; leaving any cell
            // restores the default cursor.
            if (e.ColumnIndex < 2 && e.RowIndex != -1) {
                grid.Cursor = Cursors.Hand;
            }
        }

        private void grid_CellMouseLeave(object sender, DataGridViewCellEventArgs e) {
            grid.Cursor = Cursors.Default;
        }

        TestResultCollectionView dataSource;
        private void grid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e) {
            // draw a line at the top of the rows of the initial appliance
            if (dataSource != null && dataSource.ComparedAppliances != null) {
                // In comparison mode, marks where the initial appliance's rows start with a
                // 3-pixel black line along the row's top edge, from its left edge to the summed
                // column width.
                Pen pen = new Pen(Color.Black, 3);

                if (getDataBoundFunction(e.RowIndex) != null && getDataBoundFunction(e.RowIndex).ApplianceId == dataSource.InitialAppliance.ApplianceId) {
                    e.Graphics.DrawLine(pen, e.RowBounds.X, e.RowBounds.Y, width, e.RowBounds.Y);
                }
            }
        }

        private void grid_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e) {
            // Sums the widths only while width is still 0; for example, visible columns of 20, 20
            // and 120 pixels give 160.
            if (width == 0) {
                foreach (DataGridViewColumn column in grid.Columns) {
                    if (column.Visible) {
                        width += column.Width;
                    }
                }
            }
        }

        private void grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e) {
            if (e.ColumnIndex == 0 && e.RowIndex > -1) {
                IFunction function = getDataBoundFunction(e.RowIndex);
            }
        }
	}
}
