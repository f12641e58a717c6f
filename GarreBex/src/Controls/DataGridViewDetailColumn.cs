using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarreBex.Controls
{
	/// <summary>
	/// Edit-icon column of the results grid, bound to a result's IsPlaceholder: real results get
	/// the icon (a click opens their details), placeholder rows none.
	/// </summary>
	public class DataGridViewDetailColumn : DataGridViewImageColumn
	{
		public DataGridViewDetailColumn()
		{
			CellTemplate = new DataGridViewDetailCell();
		}
	}

	public class DataGridViewDetailCell : DataGridViewIconCell
	{
		protected override Image Icon
		{
			get { return Properties.Resources.EditCodeHS; }
		}

		protected override bool ShowsIcon(object value)
		{
			return value is bool && !(bool)value;
		}
	}
}
