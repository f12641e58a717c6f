using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.Main;
using GarreBex.Main.Properties;

namespace GarreBex
{
	/// <summary>
	/// Edits a general-data list (users, customers or validators). The grid shows the list as read
	/// from the database (DataSource); OK carries the additions, changes and deletions over to the
	/// browser's table of the same entries (BrowserDataTable) and saves the browser data, so the
	/// browser's choices show them at once. Cancel leaves everything as it was.
	/// </summary>
	public partial class ListManagerForm : Form
	{
		private BindingSource dataSource;
		private DataTable browserDataTable;

		public ListManagerForm(string caption)
		{
			InitializeComponent();
			Text = caption;
		}

		/// <summary>The list shown, over a table of ListsDataSet.</summary>
		public BindingSource DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				grid.DataSource = value;
				setDefaults();
			}
		}

		/// <summary>The browser's table that receives the changes when OK closes the form.</summary>
		public DataTable BrowserDataTable
		{
			get { return browserDataTable; }
			set
			{
				browserDataTable = value;
				setDefaults();
			}
		}

		protected DataTable ListTable
		{
			get { return dataSource == null ? null : (dataSource.DataSource as DataTable) ?? (dataSource.List as DataView)?.Table; }
		}

		/// <summary>
		/// A new business subject is a client, or a validator in the validators' list.
		/// </summary>
		private void setDefaults()
		{
			DataTable list = ListTable;
			if (list != null && list.Columns.Contains("NameType"))
			{
				list.Columns["NameType"].DefaultValue = browserDataTable is BrowserDataSet.ValidatorsDataTable
					? (int)BusinessSubjectsNameType.Validator : (int)BusinessSubjectsNameType.Client;
			}
		}

		/// <summary>The browser table that holds (or is to hold) the entry of a list row.</summary>
		protected virtual DataTable BrowserTableFor(DataRow listRow, DataRowVersion version)
		{
			return browserDataTable;
		}

		/// <summary>The browser's row of a list row, looked up by key in every browser table of the form.</summary>
		protected virtual DataRow FindBrowserRow(object key)
		{
			return browserDataTable == null ? null : browserDataTable.Rows.Find(key);
		}

		private void grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			DataTable list = ListTable;
			foreach (DataGridViewColumn column in grid.Columns)
			{
				if (list != null && list.Columns.Contains(column.DataPropertyName))
				{
					DataColumn dataColumn = list.Columns[column.DataPropertyName];
					column.Visible = !list.PrimaryKey.Contains(dataColumn) && (dataColumn.ColumnName != "NameType" || column is DataGridViewComboBoxColumn);
					column.HeaderText = Common.Translate(dataColumn.ColumnName == "NameType" ? "Subject" : dataColumn.ColumnName == "UserName" ? "User" : dataColumn.ColumnName);
				}
			}
		}

		/// <summary>An entry that appliances or projects still use cannot be deleted.</summary>
		private void grid_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
		{
			DataRowView view = e.Row.DataBoundItem as DataRowView;
			DataRow browserRow = view == null || view.Row.RowState == DataRowState.Added ? null : FindBrowserRow(view.Row[ListTable.PrimaryKey[0]]);
			if (browserRow != null && browserRow.Table.ChildRelations.Cast<DataRelation>().Any(relation => browserRow.GetChildRows(relation).Length > 0))
			{
				UIHelper.MessageBoxWarning(Res.CannotDeleteData);
				e.Cancel = true;
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK && dataSource != null)
			{
				grid.EndEdit();
				dataSource.EndEdit();
				applyChanges();
				if (browserDataTable != null && browserDataTable.DataSet is BrowserDataSet && !((BrowserDataSet)browserDataTable.DataSet).Update())
				{
					UIHelper.MessageBoxError(Res.CannotStoreData);
				}
			}
			base.OnFormClosing(e);
		}

		/// <summary>
		/// Copies the list's added, changed and deleted rows into the browser tables; columns are
		/// matched by name, the key stays the browser's own (a new entry gets its id when saved).
		/// </summary>
		private void applyChanges()
		{
			DataTable list = ListTable;
			if (list == null || browserDataTable == null)
			{
				return;
			}
			DataColumn key = list.PrimaryKey[0];
			foreach (DataRow row in list.Rows.Cast<DataRow>().ToArray())
			{
				switch (row.RowState)
				{
					case DataRowState.Added:
						// The grid's empty new row adds nothing.
						if (list.Columns.Cast<DataColumn>().All(column => column == key || column.ColumnName == "NameType" || row.IsNull(column)))
						{
							break;
						}
						DataTable target = BrowserTableFor(row, DataRowVersion.Current);
						DataRow added = target.NewRow();
						copy(row, added, key);
						target.Rows.Add(added);
						break;
					case DataRowState.Modified:
						DataRow changed = FindBrowserRow(row[key]);
						if (changed != null)
						{
							copy(row, changed, key);
						}
						break;
					case DataRowState.Deleted:
						FindBrowserRow(row[key, DataRowVersion.Original])?.Delete();
						break;
				}
			}
			list.AcceptChanges();
		}

		private static void copy(DataRow from, DataRow to, DataColumn key)
		{
			foreach (DataColumn column in from.Table.Columns)
			{
				if (column != key && to.Table.Columns.Contains(column.ColumnName) && !to.Table.Columns[column.ColumnName].ReadOnly)
				{
					to[column.ColumnName] = from[column];
				}
			}
		}
	}
}
