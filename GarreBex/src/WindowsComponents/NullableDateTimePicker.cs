using System;
using System.Windows.Forms;

namespace GarreBex.WindowsComponents
{
	/// <summary>
	/// A date picker that can also hold no date: with <see cref="NullableValue"/> null it shows an
	/// empty field until a date is picked.
	/// </summary>
	public class NullableDateTimePicker : DateTimePicker
	{
		private bool isNull;
		private DateTimePickerFormat shownFormat = DateTimePickerFormat.Short;

		public DateTime? NullableValue
		{
			get { return isNull ? (DateTime?)null : Value; }
			set
			{
				if (value == null)
				{
					if (!isNull)
						shownFormat = Format;
					isNull = true;
					Format = DateTimePickerFormat.Custom;
					CustomFormat = " ";
				}
				else
				{
					showDate();
					Value = value.Value;
				}
			}
		}

		protected override void OnValueChanged(EventArgs eventargs)
		{
			showDate();
			base.OnValueChanged(eventargs);
		}

		protected override void OnCloseUp(EventArgs eventargs)
		{
			showDate();
			base.OnCloseUp(eventargs);
		}

		private void showDate()
		{
			if (!isNull)
				return;
			isNull = false;
			Format = shownFormat;
		}
	}
}
