using System.Data;
using System.Linq;
using System.Windows.Forms;
using GarreBex.Main.Properties;

namespace GarreBex
{
	/// <summary>
	/// Edits the names of the activity codes of the browser data. The
	/// changes are saved with the browser data. Cancel takes back the changes made here, when the
	/// table had none pending before.
	/// </summary>
	public partial class EditActivities : Form
	{
		private readonly BindingSource activities;
		private readonly DataTable table;
		private readonly bool hadChanges;

		public EditActivities(BindingSource activities)
		{
			InitializeComponent();
			this.activities = activities;
			table = activities.DataSource as DataTable;
			hadChanges = table == null || table.GetChanges() != null;
			grid.DataSource = activities;
		}

		private void grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			foreach (DataGridViewColumn column in grid.Columns)
			{
				column.Visible = column.DataPropertyName == "Name";
				column.HeaderText = Res.Activity;
			}
		}

		/// <summary>An activity that appliances still name cannot be deleted.</summary>
		private void grid_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
		{
			DataRowView view = e.Row.DataBoundItem as DataRowView;
			if (view != null && view.Row.Table.ChildRelations.Cast<DataRelation>().Any(relation => view.Row.GetChildRows(relation).Length > 0))
			{
				UIHelper.MessageBoxWarning(Res.CannotDeleteData);
				e.Cancel = true;
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				grid.EndEdit();
				activities.EndEdit();
			}
			else
			{
				activities.CancelEdit();
				if (!hadChanges)
				{
					table.RejectChanges();
				}
			}
			base.OnFormClosing(e);
		}
	}
}
