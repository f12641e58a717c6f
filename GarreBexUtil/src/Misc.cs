using System;
using System.Media;
using System.Windows.Forms;

namespace GarreBex.Util
{
	/// <summary>
	/// Small user-interface helpers: wait cursor, beep, the control a context menu was opened on.
	/// </summary>
	public static class Misc
	{
		/// <summary>Shows the wait cursor over the control (and at once), or the default cursor again.</summary>
		public static void SetWaitCursor(Control control, bool wait)
		{
			Cursor cursor = wait ? Cursors.WaitCursor : Cursors.Default;
			if (control != null)
				control.Cursor = cursor;
			Cursor.Current = cursor;
		}

		/// <summary>Puts the default cursor back; a null control only resets the current cursor.</summary>
		public static void SetDefaultCursor(Control control)
		{
			SetWaitCursor(control, false);
		}

		public static void Beep()
		{
			SystemSounds.Beep.Play();
		}

		/// <summary>
		/// The control whose context menu holds the given menu item (also inside sub-menus), or
		/// null when the item is not on a context menu.
		/// </summary>
		public static Control GetToolStripMenuItemSourceControl(object toolStripItem)
		{
			ToolStripItem item = toolStripItem as ToolStripItem;
			while (item != null)
			{
				ContextMenuStrip menu = item.Owner as ContextMenuStrip;
				if (menu != null)
					return menu.SourceControl;
				ToolStripDropDown dropDown = item.Owner as ToolStripDropDown;
				item = dropDown != null ? dropDown.OwnerItem : null;
			}
			return null;
		}
	}
}
