using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GarreBex.WindowsComponents
{
	/// <summary>
	/// Combo box that draws its item texts (formatted as the list control formats them) with the
	/// chosen alignment; this takes effect with an owner-drawn DrawMode.
	/// </summary>
	public class ExtendedComboBox : ComboBox
	{
		private ExtendedComboBoxAlignment alignment = ExtendedComboBoxAlignment.Left;

		[DefaultValue(ExtendedComboBoxAlignment.Left)]
		public ExtendedComboBoxAlignment Alignment
		{
			get { return alignment; }
			set { alignment = value; Invalidate(); }
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0 && e.Index < Items.Count)
			{
				TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;
				if (alignment == ExtendedComboBoxAlignment.Center)
					flags |= TextFormatFlags.HorizontalCenter;
				else if (alignment == ExtendedComboBoxAlignment.Right)
					flags |= TextFormatFlags.Right;
				Color color = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : (Enabled ? ForeColor : SystemColors.GrayText);
				TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font ?? Font, e.Bounds, color, flags);
			}
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}
	}
}
