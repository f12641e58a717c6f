using System;
using System.ComponentModel;
using System.Windows.Forms;
using GarreBex.Util;

namespace GarreBex.Controls
{
	/// <summary>
	/// Grid column of the parameters of a result (name-value pairs): the parameter's value is shown.
	/// </summary>
	public class DataGridViewParameterColumn : DataGridViewColumn
	{
		public DataGridViewParameterColumn()
			: base(new DataGridViewParameterCell())
		{
		}
	}

	public class DataGridViewParameterCell : DataGridViewTextBoxCell
	{
		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			NameValuePair parameter = value as NameValuePair;
			if (parameter != null)
				return parameter.Value ?? string.Empty;
			return value == null || value == DBNull.Value ? string.Empty : value.ToString();
		}
	}
}
