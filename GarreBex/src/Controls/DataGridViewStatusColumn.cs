/*
 * Shows a numeric test status as text in a sortable column: each cell turns its value into a
 * short, then looks up the status colour and the status text for it. When a colour exists, the
 * cell is painted with it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GarreBex.Main;

namespace GarreBex.Controls
{
	/// <summary>
	/// Grid column of test statuses: the numeric status is shown as its text, on the status colour.
	/// </summary>
	public class DataGridViewStatusColumn : DataGridViewColumn
	{
		public DataGridViewStatusColumn()
			: base(new DataGridViewStatusCell())
		{
			SortMode = DataGridViewColumnSortMode.Automatic;
		}
	}

	public class DataGridViewStatusCell : DataGridViewTextBoxCell
	{
		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			// Null, DBNull and values that are not IConvertible show as empty text, and the cell
			// style is left as it is.
			if (value == null || value == DBNull.Value || !(value is IConvertible))
				return string.Empty;
			short status = Convert.ToInt16(value);
			System.Drawing.Color? color = Common.GetStatusColor(status);
			if (color.HasValue)
			{
				// cellStyle is passed by ref, so these colours reach the cell's drawing; setting
				// the selection colours too keeps the status colour visible on a selected row,
				// with the normal text colour.
				cellStyle.BackColor = color.Value;
				cellStyle.SelectionBackColor = color.Value;
				cellStyle.SelectionForeColor = cellStyle.ForeColor;
			}
			return Common.GetStatusText(status);
		}
	}
}
