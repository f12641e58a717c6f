using System;
using System.Windows.Forms;

namespace GarreBex.WindowsComponents
{
	/// <summary>
	/// Shows the wait cursor from construction until Dispose: <c>using (new WaitCursor()) { ... }</c>.
	/// </summary>
	public class WaitCursor : IDisposable
	{
		private readonly Cursor previous;

		public WaitCursor()
		{
			previous = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			Cursor.Current = previous ?? Cursors.Default;
		}
	}
}
