using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using GarreBex.Util;

namespace GarreBex.Controls
{
	/// <summary>
	/// Grid column of measured values as they are stored ("0.05Ohm", "&gt;19.99MOhm"): the number is
	/// shown in the current culture's format, symbol and unit as they are.
	/// </summary>
	public class DataGridViewStoredValueColumn : DataGridViewColumn
	{
		public DataGridViewStoredValueColumn()
			: base(new DataGridViewStoredValueCell())
		{
		}
	}

	public class DataGridViewStoredValueCell : DataGridViewTextBoxCell
	{
		protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
		{
			if (value == null || value == DBNull.Value)
				return string.Empty;
			StoredValue storedValue = value as StoredValue;
			if (storedValue != null)
				return storedValue.ToString(CultureInfo.CurrentCulture);
			return StoredValue.Format(value.ToString(), CultureInfo.CurrentCulture);
		}
	}
}
