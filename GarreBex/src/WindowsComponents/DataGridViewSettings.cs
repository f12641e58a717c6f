using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace GarreBex.WindowsComponents
{
	/// <summary>
	/// Keeps the column layout of a grid (order, width, visibility per column name) in a text:
	/// "name:displayIndex:width:visible|...". SetSettings applies a saved layout to the columns
	/// there are and to those the grid gets later; GetSettings writes the current layout.
	/// </summary>
	public class DataGridViewSettings
	{
		private class ColumnSetting
		{
			public int DisplayIndex;
			public int Width;
			public bool Visible;
		}

		private readonly DataGridView grid;
		private readonly string savedSettings;
		private readonly Dictionary<string, ColumnSetting> settings = new Dictionary<string, ColumnSetting>();
		private bool listening;

		public DataGridViewSettings(DataGridView grid, string savedSettings)
		{
			this.grid = grid;
			this.savedSettings = savedSettings ?? string.Empty;
			parse(this.savedSettings);
		}

		public void SetSettings()
		{
			foreach (DataGridViewColumn column in grid.Columns)
				applySize(column);
			applyOrder();
			if (!listening)
			{
				grid.ColumnAdded += grid_ColumnAdded;
				listening = true;
			}
		}

		/// <summary>The layout of the grid's columns; the saved text while the grid has none.</summary>
		public string GetSettings()
		{
			if (grid.Columns.Count == 0)
				return savedSettings;
			StringBuilder sb = new StringBuilder();
			foreach (DataGridViewColumn column in grid.Columns)
			{
				if (sb.Length > 0)
					sb.Append('|');
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", column.Name, column.DisplayIndex, column.Width, column.Visible ? 1 : 0);
			}
			return sb.ToString();
		}

		private void grid_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
		{
			applySize(e.Column);
			applyOrder();
		}

		private void applySize(DataGridViewColumn column)
		{
			ColumnSetting setting;
			if (!settings.TryGetValue(column.Name, out setting))
				return;
			if (setting.Width > 0)
			{
				if (column.AutoSizeMode != DataGridViewAutoSizeColumnMode.NotSet && column.AutoSizeMode != DataGridViewAutoSizeColumnMode.None)
					column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
				column.Width = setting.Width;
			}
			column.Visible = setting.Visible;
		}

		/// <summary>
		/// Gives the saved columns present their display positions, lowest first, so the order is
		/// right once all of them are there.
		/// </summary>
		private void applyOrder()
		{
			List<KeyValuePair<int, DataGridViewColumn>> present = new List<KeyValuePair<int, DataGridViewColumn>>();
			foreach (DataGridViewColumn column in grid.Columns)
			{
				ColumnSetting setting;
				if (settings.TryGetValue(column.Name, out setting))
					present.Add(new KeyValuePair<int, DataGridViewColumn>(setting.DisplayIndex, column));
			}
			present.Sort((a, b) => a.Key.CompareTo(b.Key));
			foreach (KeyValuePair<int, DataGridViewColumn> entry in present)
				entry.Value.DisplayIndex = Math.Max(0, Math.Min(entry.Key, grid.Columns.Count - 1));
		}

		private void parse(string text)
		{
			foreach (string part in text.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] fields = part.Split(':');
				ColumnSetting setting = new ColumnSetting();
				if (fields.Length != 4
					|| !int.TryParse(fields[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out setting.DisplayIndex)
					|| !int.TryParse(fields[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out setting.Width))
					continue;
				setting.Visible = fields[3] != "0";
				settings[fields[0]] = setting;
			}
		}
	}
}
