using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GarreBex.WindowsComponents
{
	/// <summary>
	/// A busy indicator: spokes around a circle, one of them dark and the others fading, turning
	/// while Active.
	/// </summary>
	public class LoadingCircle : Control
	{
		public enum StylePresets
		{
			MacOSX,
			Firefox,
			IE7,
			Custom
		}

		private readonly Timer timer = new Timer();
		private Color color = Color.DarkGray;
		private int innerCircleRadius = 8;
		private int outerCircleRadius = 10;
		private int numberSpoke = 10;
		private int spokeThickness = 4;
		private int progress;
		private bool active;
		private StylePresets stylePreset = StylePresets.Custom;

		public LoadingCircle()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			timer.Interval = 100;
			timer.Tick += delegate
			{
				progress = (progress + 1) % numberSpoke;
				Invalidate();
			};
		}

		public bool Active
		{
			get { return active; }
			set
			{
				active = value;
				timer.Enabled = value;
				Invalidate();
			}
		}

		public Color Color
		{
			get { return color; }
			set { color = value; Invalidate(); }
		}

		public int InnerCircleRadius
		{
			get { return innerCircleRadius; }
			set { innerCircleRadius = Math.Max(0, value); Invalidate(); }
		}

		public int OuterCircleRadius
		{
			get { return outerCircleRadius; }
			set { outerCircleRadius = Math.Max(0, value); Invalidate(); }
		}

		public int NumberSpoke
		{
			get { return numberSpoke; }
			set { numberSpoke = Math.Max(1, value); progress %= numberSpoke; Invalidate(); }
		}

		public int SpokeThickness
		{
			get { return spokeThickness; }
			set { spokeThickness = Math.Max(1, value); Invalidate(); }
		}

		/// <summary>Milliseconds from one spoke to the next.</summary>
		public int RotationSpeed
		{
			get { return timer.Interval; }
			set { timer.Interval = Math.Max(1, value); }
		}

		/// <summary>Sets spokes and radii to those of a known look; Custom keeps the values set.</summary>
		[DefaultValue(StylePresets.Custom)]
		public StylePresets StylePreset
		{
			get { return stylePreset; }
			set
			{
				stylePreset = value;
				switch (value)
				{
					case StylePresets.MacOSX: setLook(12, 2, 5, 11); break;
					case StylePresets.Firefox: setLook(9, 4, 6, 7); break;
					case StylePresets.IE7: setLook(24, 4, 7, 8); break;
				}
			}
		}

		private void setLook(int spokes, int thickness, int inner, int outer)
		{
			NumberSpoke = spokes;
			SpokeThickness = thickness;
			InnerCircleRadius = inner;
			OuterCircleRadius = outer;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			PointF center = new PointF(Width / 2f, Height / 2f);
			for (int i = 0; i < numberSpoke; i++)
			{
				double angle = 2 * Math.PI * i / numberSpoke;
				// The spoke at the current position is drawn full, the ones behind it fade out.
				int age = (progress - i + numberSpoke) % numberSpoke;
				int alpha = active ? 255 - age * 200 / numberSpoke : 60;
				using (Pen pen = new Pen(Color.FromArgb(alpha, color), spokeThickness))
				{
					pen.StartCap = pen.EndCap = LineCap.Round;
					e.Graphics.DrawLine(pen,
						center.X + (float)(innerCircleRadius * Math.Cos(angle)), center.Y + (float)(innerCircleRadius * Math.Sin(angle)),
						center.X + (float)(outerCircleRadius * Math.Cos(angle)), center.Y + (float)(outerCircleRadius * Math.Sin(angle)));
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
