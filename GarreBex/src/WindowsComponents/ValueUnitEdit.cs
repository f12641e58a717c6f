using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using GarreBex.Util;

namespace GarreBex.WindowsComponents
{
	/// <summary>
	/// Edits a <see cref="Util.StoredValue"/>: its relation symbol and unit are shown beside a text
	/// box for the number, written in the current culture. The value can be bound ("StoredValue");
	/// an edited number is taken over as it is typed. The value is put into edit
	/// mode (BeginEdit) when it is given, so its owner can cancel the edit.
	/// </summary>
	public class ValueUnitEdit : UserControl
	{
		private readonly Label symbolLabel = new Label();
		private readonly TextBox valueTextBox = new TextBox();
		private readonly Label unitLabel = new Label();
		private StoredValue storedValue = new StoredValue();
		private int symbolWidth = 20;
		private int unitWidth = 30;
		private bool updating;

		public event EventHandler StoredValueChanged;

		public ValueUnitEdit()
		{
			symbolLabel.TextAlign = ContentAlignment.MiddleRight;
			unitLabel.TextAlign = ContentAlignment.MiddleLeft;
			valueTextBox.TextAlign = HorizontalAlignment.Right;
			valueTextBox.TextChanged += valueTextBox_TextChanged;
			valueTextBox.Validating += valueTextBox_Validating;
			Controls.Add(symbolLabel);
			Controls.Add(valueTextBox);
			Controls.Add(unitLabel);
			Size = new Size(120, 21);
			layoutParts();
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StoredValue StoredValue
		{
			get { return storedValue; }
			set
			{
				storedValue = value ?? new StoredValue();
				storedValue.BeginEdit();
				showValue();
				OnStoredValueChanged(EventArgs.Empty);
			}
		}

		/// <summary>The text box of the number.</summary>
		[Browsable(false)]
		public TextBox ValueControl
		{
			get { return valueTextBox; }
		}

		[DefaultValue(32767)]
		public int MaxValueLength
		{
			get { return valueTextBox.MaxLength; }
			set { valueTextBox.MaxLength = value; }
		}

		[DefaultValue(false)]
		public bool ReadOnly
		{
			get { return valueTextBox.ReadOnly; }
			set { valueTextBox.ReadOnly = value; }
		}

		/// <summary>Width of the relation symbol's place left of the number (0 hides it).</summary>
		public int SymbolWidth
		{
			get { return symbolWidth; }
			set { symbolWidth = Math.Max(0, value); layoutParts(); }
		}

		/// <summary>Width of the unit's place right of the number.</summary>
		public int UnitWidth
		{
			get { return unitWidth; }
			set { unitWidth = Math.Max(0, value); layoutParts(); }
		}

		protected virtual void OnStoredValueChanged(EventArgs e)
		{
			if (StoredValueChanged != null)
				StoredValueChanged(this, e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			layoutParts();
		}

		private void layoutParts()
		{
			int height = ClientSize.Height;
			symbolLabel.SetBounds(0, 0, symbolWidth, height);
			symbolLabel.Visible = symbolWidth > 0;
			unitLabel.SetBounds(Math.Max(symbolWidth, ClientSize.Width - unitWidth), 0, unitWidth, height);
			valueTextBox.SetBounds(symbolWidth, 0, Math.Max(0, ClientSize.Width - symbolWidth - unitWidth), height);
		}

		private void showValue()
		{
			updating = true;
			symbolLabel.Text = storedValue.Symbol;
			unitLabel.Text = storedValue.Unit.AsciiDisplay;
			valueTextBox.Text = storedValue.HasValue ? new StoredValue(storedValue.StringValue).ToString(CultureInfo.CurrentCulture) : string.Empty;
			updating = false;
		}

		/// <summary>
		/// A number written in the current culture goes into the value at once (its symbol and
		/// unit stay); other text is marked and refused when the control is left.
		/// </summary>
		private void valueTextBox_TextChanged(object sender, EventArgs e)
		{
			if (updating)
				return;
			float? number = parse();
			valueTextBox.BackColor = number != null || valueTextBox.Text.Length == 0 ? SystemColors.Window : Color.MistyRose;
			if (number == null || ReadOnly || (storedValue.HasValue && storedValue.FloatValue == number.Value))
				return;
			storedValue.FloatValue = number.Value;
			OnStoredValueChanged(EventArgs.Empty);
		}

		/// <summary>Text that is no number gives way to the value's number again.</summary>
		private void valueTextBox_Validating(object sender, CancelEventArgs e)
		{
			if (parse() == null)
			{
				showValue();
				valueTextBox.BackColor = SystemColors.Window;
			}
		}

		private float? parse()
		{
			float number;
			if (float.TryParse(valueTextBox.Text.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out number))
				return number;
			return null;
		}
	}
}
