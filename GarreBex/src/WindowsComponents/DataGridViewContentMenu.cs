using System;
using System.Windows.Forms;

namespace GarreBex.WindowsComponents
{
	/// <summary>
	/// Column chooser of a grid: a context menu on the column headers with one checked item per
	/// column; unchecking an item hides its column. With HideIdColumns, columns whose name ends
	/// with "Id" are hidden and left out of the menu.
	/// </summary>
	public class DataGridViewContentMenu : ContextMenuStrip
	{
		private readonly DataGridView grid;
		private bool hideIdColumns;

		public DataGridViewContentMenu(DataGridView grid)
		{
			this.grid = grid;
			foreach (DataGridViewColumn column in grid.Columns)
				column.HeaderCell.ContextMenuStrip = this;
			grid.ColumnAdded += delegate(object sender, DataGridViewColumnEventArgs e) { e.Column.HeaderCell.ContextMenuStrip = this; };
		}

		public bool HideIdColumns
		{
			get { return hideIdColumns; }
			set
			{
				hideIdColumns = value;
				if (value)
				{
					foreach (DataGridViewColumn column in grid.Columns)
					{
						if (isIdColumn(column))
							column.Visible = false;
					}
				}
			}
		}

		protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
		{
			Items.Clear();
			foreach (DataGridViewColumn column in grid.Columns)
			{
				if (hideIdColumns && isIdColumn(column))
					continue;
				ToolStripMenuItem item = new ToolStripMenuItem(column.HeaderText);
				item.Checked = column.Visible;
				item.CheckOnClick = true;
				item.Tag = column;
				item.CheckedChanged += item_CheckedChanged;
				Items.Add(item);
			}
			e.Cancel = Items.Count == 0;
			base.OnOpening(e);
		}

		private void item_CheckedChanged(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			((DataGridViewColumn)item.Tag).Visible = item.Checked;
		}

		private static bool isIdColumn(DataGridViewColumn column)
		{
			return column.Name.EndsWith("Id", StringComparison.Ordinal);
		}
	}
}
