using System.Drawing;
using System.Windows.Forms;

namespace GarreBex.WindowsComponents
{
	/// <summary>
	/// A small "please wait" window with a message, shown (centred on a parent form or the screen)
	/// while the calling thread works, and closed again with Hide.
	/// </summary>
	public static class PleaseWait
	{
		private static Form window;
		private static Timer hideTimer;

		public static void Show(string text)
		{
			Show(null, text);
		}

		public static void Show(Form parent, string text)
		{
			stopTimer();
			if (window == null || window.IsDisposed)
				window = createWindow();
			window.Controls[0].Text = text;
			if (parent != null && parent.Visible)
			{
				window.StartPosition = FormStartPosition.Manual;
				window.Location = new Point(parent.Left + (parent.Width - window.Width) / 2, parent.Top + (parent.Height - window.Height) / 2);
			}
			else
				window.StartPosition = FormStartPosition.CenterScreen;
			window.Show();
			// The caller keeps the thread busy, so the window is painted now.
			window.Refresh();
		}

		/// <summary>Closes the window after the delay (milliseconds), at once for 0 or less.</summary>
		public static void Hide(int delay)
		{
			stopTimer();
			if (window == null)
				return;
			if (delay <= 0)
			{
				close();
				return;
			}
			hideTimer = new Timer();
			hideTimer.Interval = delay;
			hideTimer.Tick += delegate { stopTimer(); close(); };
			hideTimer.Start();
		}

		private static void close()
		{
			// Disposed rather than closed: Mono does not close a form while a modal window is open.
			if (window != null && !window.IsDisposed)
				window.Dispose();
			window = null;
		}

		private static void stopTimer()
		{
			if (hideTimer != null)
			{
				hideTimer.Stop();
				hideTimer.Dispose();
				hideTimer = null;
			}
		}

		private static Form createWindow()
		{
			Form form = new Form();
			form.FormBorderStyle = FormBorderStyle.FixedSingle;
			form.ControlBox = false;
			form.ShowInTaskbar = false;
			form.TopMost = true;
			form.Size = new Size(260, 80);
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Bold);
			form.Controls.Add(label);
			return form;
		}
	}
}
