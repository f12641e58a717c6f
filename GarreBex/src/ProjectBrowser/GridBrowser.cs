/*
 * Shows appliance rows from a bound BindingSource as a grid and answers the IBrowser selection
 * queries from the selected rows' AppliancesRow objects. Columns are built by hand once, on the
 * first data-source change that has a non-null source, and their count triggers a single resize,
 * reorder and content-menu setup when the last one is added. The users and activities binding
 * sources feed the two lookup combo columns. Each row entered or selected moves the projects
 * binding source to that appliance's project.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using GarreBex.Util;
using GarreBex.BusinessLayer.License;
using GarreBex.Main;
using GarreBex.BusinessLayer;
using GarreBex.WindowsComponents;
using GarreBex.Controls;

namespace GarreBex.ProjectBrowser
{
	public class GridBrowser : DataGridView, IBrowser
	{
		/// <summary>
		/// Binding sources are handed in from outside through the properties below. Users and
		/// activities must be set before the first data source arrives, because generateColumns
		/// copies them into the combo columns. The projects source must be set before any row is
		/// entered or selected.
		/// </summary>
		BindingSource premisesBindingSource;
		BindingSource activitiesBindingSource;
		BindingSource usersBindingSource;
		BindingSource projectsBindingSource;
		BindingSource repairCodesBindingSource;

		/// <summary>
		/// Becomes true only once columns have been made for a non-null data source, which keeps
		/// later data-source changes from adding a second set of columns.
		/// </summary>
		bool columnsGenerated = false;
		/// <summary>
		/// Equals the number of columns generateColumns adds: six text columns, Status,
		/// PremisesName, ParentName, the User and Activity combo columns and Attachments, which
		/// makes 12.
		/// </summary>
		int maxColumnCount = 12;

		
		public GridBrowser()
		{
			// Wires the key, mouse and column-added handlers.
			InitializeComponent();
			// Mono binds (and would generate a column per field) inside the DataSource setter,
			// before OnDataSourceChanged turns generation off, so it is off from the start.
			AutoGenerateColumns = false;
		}

		public override string ToString()
		{
			return "GridBrowser";
		}

		[Category("Data Sources")]
		public BindingSource RepairCodesBindingSource
		{
			get { return repairCodesBindingSource; }
			set { repairCodesBindingSource = value; }
		}
		[Category("Data Sources")]
		public BindingSource ProjectsBindingSource
		{
			get { return projectsBindingSource; }
			set { projectsBindingSource = value; }
		}

		[Category("Data Sources")]
		public BindingSource UsersBindingSource
		{
			get { return usersBindingSource; }
			set { usersBindingSource = value; }
		}

		[Category("Data Sources")]
		public BindingSource ActivitiesBindingSource
		{
			get { return activitiesBindingSource; }
			set { activitiesBindingSource = value; }
		}

		[Category("Data Sources")]
		public BindingSource PremisesBindingSource
		{
			get { return premisesBindingSource; }
			set { premisesBindingSource = value; }
		}

		/// <summary>
		/// Does not move a selection. It narrows the visible rows by setting the binding source's
		/// Filter to the filter that Database.CreateSearchFilter builds for this grid and the text,
		/// passing And. A grid whose DataSource is not a BindingSource is left unchanged.
		/// </summary>
		public void FindAndSelectNextResult(string textToSearch)
		{
			BindingSource bindingSource = DataSource as BindingSource;
			if (bindingSource == null)
				return;

			string filter = Database.CreateSearchFilter(this, textToSearch, DBLogicalOperator.And);
			bindingSource.Filter = filter;
		}

		/// <summary>
		/// With onlyLicensed false, every selected row is returned. With true, only the rows whose
		/// IsLicensed is set are returned. Every selected row must be bound to an AppliancesRow, as
		/// GetSourceRow expects.
		/// </summary>
		public ApplianceRowCollection GetSelectedAppliances(bool onlyLicensed)
		{
			ApplianceRowCollection selectedAppliances = new ApplianceRowCollection();
			foreach (DataGridViewRow row in SelectedRows)
			{
				BrowserDataSet.AppliancesRow applianceRow = GetSourceRow(row);

				if (!onlyLicensed || applianceRow.IsLicensed)
					selectedAppliances.Add(applianceRow);
			}
			return selectedAppliances;
		}

		/// <summary>
		/// Same as GetSelectedAppliances, but walks every row the grid shows, so rows hidden by the
		/// current Filter are not included.
		/// </summary>
		public ApplianceRowCollection GetAllAppliances(bool onlyLicensed)
		{
			ApplianceRowCollection appliances = new ApplianceRowCollection();
			foreach (DataGridViewRow row in Rows)
			{
				BrowserDataSet.AppliancesRow applianceRow = GetSourceRow(row);

				if (!onlyLicensed || applianceRow.IsLicensed)
					appliances.Add(applianceRow);
			}
			return appliances;
		}

		/// <summary>
		/// Every grid row is an appliance, so this gives the same answer as IsAnyElementSelected.
		/// </summary>
		public bool IsAnyApplianceSelected()
		{
			return SelectedRows.Count > 0;
		}

		/// <summary>
		/// Stops at the first licensed row. Returns false for an empty selection.
		/// </summary>
		public bool IsAnyLicensedApplianceSelected()
		{
			foreach (DataGridViewRow row in SelectedRows)
			{
				BrowserDataSet.AppliancesRow appliance = GetSourceRow(row);
				if (appliance.IsLicensed)
					return true;
			}
			return false;
		}

		public bool IsAnyElementSelected()
		{
			return SelectedRows.Count > 0;
		}

		public void DeleteSelected()
		{
			foreach (DataGridViewRow row in SelectedRows)
				Rows.Remove(row);
		}

		public BrowserContextMenuStrip ContextMenuStrip
		{
			get { return base.ContextMenuStrip as BrowserContextMenuStrip; }
			set { base.ContextMenuStrip = value; }
		}

		/// <summary>
		/// False when nothing is selected or any selected row has no premises.
		/// </summary>
		public bool SelectionInSingleProject
		{
			get {
				if (SelectedRows.Count == 0)
					return false;
				// The first selected row's project is the reference. The loop checks that row
				// again, which cannot change the result.
				BrowserDataSet.AppliancesRow firstRow = GetSourceRow(SelectedRows[0]);
				if (firstRow.PremisesRow == null)
					return false;
				int projectId = firstRow.PremisesRow.ProjectId;
				foreach (DataGridViewRow row in SelectedRows)
				{
					BrowserDataSet.AppliancesRow currentRow = GetSourceRow(row);
					if (currentRow.PremisesRow == null)
						return false;
					int currentProjectId = currentRow.PremisesRow.ProjectId;
					if (currentProjectId != projectId)
						return false;
				}
				return true;
			}
		}

		public bool SingleApplianceSelected
		{
			get { return SelectedRows.Count == 1; }
		}

		#region Private methods
		/// <summary>
		/// Columns are added in a fixed order. The names given here are what SetColumnDisplayIndex
		/// looks up later, and the count must match maxColumnCount.
		/// </summary>
		void generateColumns()
		{
			DataBindings.Clear();
			AutoGenerateColumns = false;

			// With no data source before the first columns were made, the grid is left empty.
			if (DataSource == null)
			{
				Columns.Clear();
				return;
			}

			createTextBoxColumn("ApplianceName");
			createTextBoxColumn("ApplianceTag");
			createTextBoxColumn("Location");
			createTextBoxColumn("RetestDate");
			createTextBoxColumn("TestDate");
			createTextBoxColumn("Comment");
			createStatusColumn();

			DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
			col.DataPropertyName = "PremisesName";
			col.HeaderText = Main.Properties.Res.TreeViewLevel1;
			col.Name = "PremisesName";
			col.SortMode = DataGridViewColumnSortMode.Automatic;
			Columns.Add(col);

			col = new DataGridViewTextBoxColumn();
			col.DataPropertyName = "ParentName";
			col.HeaderText = Main.Properties.Res.TreeViewLevel2;
			col.Name = "ParentName";
			col.SortMode = DataGridViewColumnSortMode.Automatic;
			Columns.Add(col);

			// createComboColumn trims the column name to "User". The DataSource and DisplayMember
			// set next are what LookupCell reads to turn the id into a name.
			DataGridViewComboBoxColumn userColumn = createComboColumn("UserId");
			userColumn.DataSource = usersBindingSource;
			userColumn.DisplayMember = "UserName";

			DataGridViewComboBoxColumn activityColumn = createComboColumn("ActivityId");
			activityColumn.DataSource = activitiesBindingSource;
			activityColumn.DisplayMember = "Name";

			createAttachmentsColumn();
		}

		void createAttachmentsColumn()
		{
			DataGridViewAttachmentColumn column = new DataGridViewAttachmentColumn();
			column.DataPropertyName = "Attachments";
			column.HeaderText = Common.Translate("Attachments");
			column.Name = "Attachments";
			Columns.Add(column);
		}

		void createStatusColumn()
		{
			DataGridViewStatusColumn column = new DataGridViewStatusColumn();
			column.DataPropertyName = "Status";
			column.HeaderText = Common.Translate("Status");
			column.Name = "Status";
			Columns.Add(column);
		}

		void createTextBoxColumn(string property)
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.DataPropertyName = property;
			column.HeaderText = Common.Translate(property);
			column.Name = property;
			column.SortMode = DataGridViewColumnSortMode.Automatic;
			Columns.Add(column);
		}

		/// <summary>
		/// The column's Name and header come from the property without its "Id" suffix, while
		/// DataPropertyName and ValueMember keep the full property. For example, "ActivityId" gives
		/// a column named "Activity" that looks up ActivityId in the activities source.
		/// DisplayStyle Nothing draws the cell without a drop-down button.
		/// </summary>
		DataGridViewComboBoxColumn createComboColumn(string property)
		{
			DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn();
			column.CellTemplate = new LookupCell();
			column.Name = trimId(property);
			column.DataPropertyName = property;
			column.HeaderText = Common.Translate(column.Name);
			column.ValueMember = property;
			column.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
			column.SortMode = DataGridViewColumnSortMode.Automatic;
			Columns.Add(column);
			return column;
		}

		/// <summary>
		/// A combo cell that shows the name its column's DataSource gives for the id (Mono's combo
		/// cell looks nothing up through DataSource, ValueMember and DisplayMember).
		/// </summary>
		private class LookupCell : DataGridViewComboBoxCell
		{
			protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
				TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
			{
				// The lookup is done only when the column has a BindingSource and the value is an
				// int. For example, value 5 in the User column calls Find("UserId", 5). If that
				// returns index 2, the cell shows names[2]["UserName"]. A missing id, a null value
				// or a non-int value falls back to the base formatting.
				DataGridViewComboBoxColumn column = (DataGridViewComboBoxColumn)OwningColumn;
				BindingSource names = column.DataSource as BindingSource;
				int index = names != null && value is int ? names.Find(column.ValueMember, value) : -1;
				return index != -1 ? ((DataRowView)names[index])[column.DisplayMember]
					: base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
			}
		}

		/// <summary>
		/// Cuts everything from the first "Id" onward: "UserId" becomes "User", and a name with no
		/// "Id" is returned unchanged.
		/// </summary>
		string trimId(string idColumnName)
		{
			int index = idColumnName.IndexOf("Id");
			if (index != -1)
				idColumnName = idColumnName.Remove(index);
			return idColumnName;
		}

		/// <summary>
		/// Expects the row to be bound to a DataRowView whose Row is a
		/// BrowserDataSet.AppliancesRow.
		/// </summary>
		public BrowserDataSet.AppliancesRow GetSourceRow(DataGridViewRow row)
		{
			return ((row.DataBoundItem as DataRowView).Row as BrowserDataSet.AppliancesRow);
		}
		#endregion

		#region Component Initialization
		void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();

			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.gridBrowser_KeyUp);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridBrowser_MouseUp);
			this.ColumnAdded += new System.Windows.Forms.DataGridViewColumnEventHandler(this.GridBrowser_ColumnAdded);

			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// A right click clears the whole selection and then selects only the row under the
		/// pointer. A click on a header or on the empty area below the rows gives RowIndex -1,
		/// which leaves nothing selected.
		/// </summary>
		private void gridBrowser_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				DataGridView.HitTestInfo hit = this.HitTest(e.X, e.Y);
				foreach (DataGridViewRow row in SelectedRows)
					row.Selected = false;
				if (hit.RowIndex != -1 && hit.RowIndex < Rows.Count)
					Rows[hit.RowIndex].Selected = true;
			}
		}

		private void gridBrowser_KeyUp(object sender, KeyEventArgs e)
		{
			// Ctrl together with the numeric-keypad plus key resizes all columns. Every other
			// key-up has SuppressKeyPress set.
			if (e.Control && e.KeyValue == (int)Keys.Add)
				AutoResizeColumns();
			else
				e.SuppressKeyPress = true;
		}

		protected override void OnDataSourceChanged(EventArgs e)
		{
			// columnsGenerated is set once columns exist for a non-null data source, so
			// generateColumns runs only until then.
			if (!columnsGenerated)
			{
				generateColumns();
				columnsGenerated = DataSource != null;
			}
			base.OnDataSourceChanged(e);

			// Runs on every data-source change, not only the first, so column widths follow the
			// new data.
			AutoResizeColumns();
		}

		protected override void OnRowEnter(DataGridViewCellEventArgs e)
		{
			// The project is moved before base.OnRowEnter, so RowEnter handlers already see the
			// projects binding source on this row's project.
			moveToProjectOf(Rows[e.RowIndex]);

			base.OnRowEnter(e);
		}

		/// <summary>
		/// Mono raises SelectionChanged before RowEnter, so the projects binding source is moved to
		/// the selected row's project first and the details drawn on the selection show that project.
		/// </summary>
		protected override void OnSelectionChanged(EventArgs e)
		{
			if (SelectedRows.Count > 0)
				moveToProjectOf(SelectedRows[0]);
			base.OnSelectionChanged(e);
		}

		void moveToProjectOf(DataGridViewRow row)
		{
			// Rows whose appliance has no premises leave the projects position where it was.
			BrowserDataSet.AppliancesRow appliancesRow = GetSourceRow(row);
			if (appliancesRow != null && appliancesRow.PremisesRow != null)
				projectsBindingSource.Position = projectsBindingSource.Find("ProjectId", appliancesRow.PremisesRow.ProjectId);
		}

		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
		{
			base.OnCellFormatting(e);
		}

		void GridBrowser_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
		{
			// Runs once, when the last of the 12 columns is added, so resizing, ordering and the
			// content menu see the full column set; changing the number of created columns without
			// updating maxColumnCount means this never fires.
			if (Columns.Count == maxColumnCount)
			{
				// AllCells sizes each column to fit its header and every cell, before the display
				// order is set.
				AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
				SetColumnDisplayIndex();
				DataGridViewContentMenu cm = new DataGridViewContentMenu(this);
				cm.HideIdColumns = true;
			}
		}

		/// <summary>
		/// Only eight columns get a fixed position: tag first, then name, and from position 4 on
		/// Location, TestDate, RetestDate, User, Comment and Status. The rest take the positions
		/// left over.
		/// </summary>
		private void SetColumnDisplayIndex()
		{
			Columns["ApplianceTag"].DisplayIndex = 0;
			Columns["ApplianceName"].DisplayIndex = 1;
			Columns["Location"].DisplayIndex = 4;
			Columns["TestDate"].DisplayIndex = 5;
			Columns["RetestDate"].DisplayIndex = 6;
			Columns["User"].DisplayIndex = 7;
			Columns["Comment"].DisplayIndex = 8;
			Columns["Status"].DisplayIndex = 9;
		}
	}
}
