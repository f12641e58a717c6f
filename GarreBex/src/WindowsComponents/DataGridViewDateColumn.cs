using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarreBex.WindowsComponents
{
	/// <summary>
	/// Grid column of dates: a date is shown in the culture's short date format (unless the cell
	/// style gives a format); empty or null dates show an empty cell.
	/// </summary>
	public class DataGridViewDateColumn : DataGridViewColumn
	{
		public DataGridViewDateColumn()
			: base(new DataGridViewDateCell())
		{
		}

		public override DataGridViewCell CellTemplate
		{
			get { return base.CellTemplate; }
			set
			{
				if (value != null && !(value is DataGridViewDateCell))
					throw new InvalidCastException("Must be a DataGridViewDateCell");
				base.CellTemplate = value;
			}
		}
	}

	public class DataGridViewDateCell : DataGridViewTextBoxCell
	{
		public override Type ValueType
		{
			get { return typeof(DateTime); }
		}

		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			if (value is DateTime)
			{
				DateTime date = (DateTime)value;
				if (date == DateTime.MinValue)
					return string.Empty;
				return string.IsNullOrEmpty(cellStyle.Format) ? date.ToShortDateString() : date.ToString(cellStyle.Format, cellStyle.FormatProvider);
			}
			if (value == null || value == DBNull.Value)
				return string.Empty;
			return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
		}
	}
}
