using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarreBex.Controls
{
	/// <summary>
	/// Delete-icon column of the results grid, bound to a result's IsPlaceholder: real results get
	/// the icon (a click deletes them), placeholder rows none.
	/// </summary>
	public class DataGridViewDeleteColumn : DataGridViewImageColumn
	{
		public DataGridViewDeleteColumn()
		{
			CellTemplate = new DataGridViewDeleteCell();
		}
	}

	public class DataGridViewDeleteCell : DataGridViewIconCell
	{
		protected override Image Icon
		{
			get { return Properties.Resources.DeleteHS; }
		}

		protected override bool ShowsIcon(object value)
		{
			return value is bool && !(bool)value;
		}
	}
}
