/*
 * Paints a two-pixel etched separator, a dark line over a light one, centred vertically and
 * redrawn on resize.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GarreBex.WindowsComponents
{
	/// <summary>
	/// An etched horizontal separator line across the control's width, in its vertical middle.
	/// </summary>
	public class NiceLine : Control
	{
		public NiceLine()
		{
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			TabStop = false;
			Height = 2;
		}

		protected override Size DefaultSize
		{
			get { return new Size(100, 2); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// A height of 10 gives y = 4, so the lines fill rows 4 and 5; the default height of 2
			// fills both rows.
			int y = (Height - 2) / 2;
			e.Graphics.DrawLine(SystemPens.ControlDark, 0, y, Width - 1, y);
			e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, y + 1, Width - 1, y + 1);
		}
	}
}
