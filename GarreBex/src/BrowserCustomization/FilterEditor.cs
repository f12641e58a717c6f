/*
 * Builds its own controls, loads the given view into them, and on OK writes them back into that
 * same BrowserSettings object. Only grid columns bound to data (with a DataPropertyName) are
 * offered for conditions and sorting. GetQueryString is static and works apart from the form: it
 * turns a view into a DataView.RowFilter expression, using literal to format each value by the
 * column's value type and lookUp to turn a combo column's display text into its underlying value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using GarreBex.Main.Properties;

namespace GarreBex.BrowserCustomization
{
	/// <summary>
	/// Edits a saved browser view: its name, its filter conditions on the grid browser's columns
	/// and its sort column and direction. OK writes them into the view.
	/// </summary>
	public class FilterEditor : Form
	{
		/// <summary>
		/// Grid columns whose Name is the key stored in each condition and in SortColumn.
		/// </summary>
		private readonly DataGridViewColumnCollection columns;
		/// <summary>
		/// The view being edited; okButton_Click changes it in place.
		/// </summary>
		private readonly BrowserSettings settings;
		private readonly TextBox nameTextBox = new TextBox();
		private readonly DataGridView conditionGrid = new DataGridView();
		private readonly ComboBox sortColumnCombo = new ComboBox();
		private readonly ComboBox sortDirectionCombo = new ComboBox();
		private readonly DataGridViewComboBoxColumn columnColumn = new DataGridViewComboBoxColumn();
		private readonly DataGridViewComboBoxColumn operatorColumn = new DataGridViewComboBoxColumn();
		private readonly DataGridViewTextBoxColumn valueColumn = new DataGridViewTextBoxColumn();

		public FilterEditor(DataGridViewColumnCollection columns, BrowserSettings settings)
		{
			this.columns = columns;
			this.settings = settings;
			initializeComponent();
			showSettings();
		}

		/// <summary>
		/// The view's conditions as a row filter on the grid's data (DataView.RowFilter syntax), each
		/// in parentheses, joined by AND; conditions on columns the grid does not have are left out.
		/// A looked-up column (e.g. the user) takes the display text and filters on its value.
		/// </summary>
		public static string GetQueryString(DataGridViewColumnCollection columns, BrowserSettings settings)
		{
			StringBuilder query = new StringBuilder();
			foreach (BrowserFilterCondition condition in settings.Conditions)
			{
				// Conditions with no column, a column the grid lacks, or an unbound column produce
				// nothing.
				if (string.IsNullOrEmpty(condition.Column) || !columns.Contains(condition.Column))
					continue;
				DataGridViewColumn column = columns[condition.Column];
				if (string.IsNullOrEmpty(column.DataPropertyName))
					continue;
				// An operator outside the list falls back to "=", so the expression stays valid.
				string op = Array.IndexOf(BrowserFilterCondition.Operators, condition.Operator) >= 0 ? condition.Operator : "=";
				if (query.Length > 0)
					query.Append(" AND ");
				// Column names go inside brackets with "]" escaped; e.g. column "Tag", LIKE, value
				// "A*" gives ([Tag] LIKE '%A[*]%').
				query.AppendFormat("([{0}] {1} {2})", column.DataPropertyName.Replace("]", "\\]"), op, literal(column, op, condition.Value ?? string.Empty));
			}
			return query.ToString();
		}

		private static string literal(DataGridViewColumn column, string op, string text)
		{
			DataGridViewComboBoxColumn combo = column as DataGridViewComboBoxColumn;
			object value = combo != null ? lookUp(combo, text) : text;
			Type type = column.ValueType ?? typeof(string);
			// LIKE, string columns and a null lookup result all become quoted text with single
			// quotes doubled. LIKE wraps the text in % so it matches anywhere; "[" is bracketed
			// first so the brackets added for "*" and "%" are not escaped again.
			if (op == "LIKE" || type == typeof(string) || value == null)
			{
				string s = Convert.ToString(value, CultureInfo.InvariantCulture) ?? text;
				s = s.Replace("'", "''");
				return op == "LIKE" ? "'%" + s.Replace("[", "[[]").Replace("*", "[*]").Replace("%", "[%]") + "%'" : "'" + s + "'";
			}
			try
			{
				if (type == typeof(DateTime))
				{
					// A DateTime from the lookup is used as is; otherwise the text is parsed in
					// the user's culture, then written between # in invariant month/day/year form.
					DateTime date = value is DateTime ? (DateTime)value : DateTime.Parse(text, CultureInfo.CurrentCulture);
					return "#" + date.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
				}
				if (type == typeof(bool))
					return Convert.ToBoolean(value, CultureInfo.CurrentCulture) ? "true" : "false";
				// Numbers are written as the user wrote them (current culture), the filter needs '.'.
				object number = value is string ? Convert.ChangeType(text, type, CultureInfo.CurrentCulture) : value;
				// E.g. "1,5" typed in a culture with a decimal comma becomes 1.5 for a double
				// column and is written as 1.5.
				return Convert.ToString(number, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				// Text that does not parse as a date or number is compared as a quoted string
				// instead.
				return "'" + text.Replace("'", "''") + "'";
			}
		}

		/// <summary>The value of the combo column's list entry whose display text is the text (the text when there is none).</summary>
		private static object lookUp(DataGridViewComboBoxColumn column, string text)
		{
			// A DataTable-like source gives its list through GetList; a plain list is used
			// directly.
			IListSource source = column.DataSource as IListSource;
			IList list = source != null ? source.GetList() : column.DataSource as IList;
			if (list == null || string.IsNullOrEmpty(column.DisplayMember) || string.IsNullOrEmpty(column.ValueMember))
				return text;
			foreach (object item in list)
			{
				// TypeDescriptor resolves members of both DataRowView rows and ordinary objects;
				// the first case-insensitive display match wins.
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(item);
				PropertyDescriptor display = properties.Find(column.DisplayMember, true);
				PropertyDescriptor value = properties.Find(column.ValueMember, true);
				if (display != null && value != null && string.Equals(Convert.ToString(display.GetValue(item)), text, StringComparison.CurrentCultureIgnoreCase))
					return value.GetValue(item);
			}
			// Without a match the text is returned, and literal formats it by the column type.
			return text;
		}

		private void showSettings()
		{
			nameTextBox.Text = settings.Name;
			foreach (BrowserFilterCondition condition in settings.Conditions)
			{
				// Conditions on columns the grid lacks are not shown, and since OK rebuilds the
				// list from the grid rows they are dropped after OK.
				if (columns.Contains(condition.Column ?? string.Empty))
					conditionGrid.Rows.Add(condition.Column, condition.Operator, condition.Value);
			}
			// An empty key selects the blank first entry, which means no sorting.
			sortColumnCombo.SelectedValue = settings.SortColumn ?? string.Empty;
			// Index 0 is "A - Z", index 1 "Z - A", matching how okButton_Click reads it back.
			sortDirectionCombo.SelectedIndex = settings.SortDirection == ListSortDirection.Descending ? 1 : 0;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Commits the cell still being edited so its value is read below.
			conditionGrid.EndEdit();
			settings.Name = nameTextBox.Text;
			List<BrowserFilterCondition> conditions = new List<BrowserFilterCondition>();
			foreach (DataGridViewRow row in conditionGrid.Rows)
			{
				// The new-row placeholder and rows without a column are skipped; a missing
				// operator defaults to "=".
				if (row.IsNewRow || row.Cells[0].Value == null)
					continue;
				conditions.Add(new BrowserFilterCondition((string)row.Cells[0].Value, (string)row.Cells[1].Value ?? "=", Convert.ToString(row.Cells[2].Value)));
			}
			settings.Conditions = conditions;
			string sortColumn = sortColumnCombo.SelectedValue as string;
			// The blank sort entry is stored as null, the "no sorting" value.
			settings.SortColumn = string.IsNullOrEmpty(sortColumn) ? null : sortColumn;
			settings.SortDirection = sortDirectionCombo.SelectedIndex == 1 ? ListSortDirection.Descending : ListSortDirection.Ascending;
			DialogResult = DialogResult.OK;
		}

		private void initializeComponent()
		{
			// Pairs of column Name (what the view stores) and header text (what the user sees; the
			// Name when there is no header), bound columns only.
			List<KeyValuePair<string, string>> columnNames = new List<KeyValuePair<string, string>>();
			foreach (DataGridViewColumn column in columns)
			{
				if (!string.IsNullOrEmpty(column.DataPropertyName))
					columnNames.Add(new KeyValuePair<string, string>(column.Name, string.IsNullOrEmpty(column.HeaderText) ? column.Name : column.HeaderText));
			}

			Text = Res.Filter;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(460, 330);

			Label nameLabel = new Label();
			nameLabel.Text = "Name:";
			nameLabel.SetBounds(12, 15, 90, 20);
			nameTextBox.SetBounds(110, 12, 338, 20);

			columnColumn.DataSource = new List<KeyValuePair<string, string>>(columnNames);
			columnColumn.ValueMember = "Key";
			columnColumn.DisplayMember = "Value";
			columnColumn.Width = 150;
			operatorColumn.Items.AddRange(BrowserFilterCondition.Operators);
			operatorColumn.Width = 70;
			valueColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			conditionGrid.Columns.AddRange(new DataGridViewColumn[] { columnColumn, operatorColumn, valueColumn });
			conditionGrid.RowHeadersVisible = false;
			conditionGrid.ColumnHeadersVisible = false;
			conditionGrid.SetBounds(12, 42, 436, 200);

			List<KeyValuePair<string, string>> sortNames = new List<KeyValuePair<string, string>>();
			// The blank first entry lets the user choose no sorting.
			sortNames.Add(new KeyValuePair<string, string>(string.Empty, string.Empty));
			sortNames.AddRange(columnNames);
			sortColumnCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			sortColumnCombo.DataSource = sortNames;
			sortColumnCombo.ValueMember = "Key";
			sortColumnCombo.DisplayMember = "Value";
			sortColumnCombo.SetBounds(110, 252, 200, 21);
			sortDirectionCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			sortDirectionCombo.Items.AddRange(new object[] { "A - Z", "Z - A" });
			sortDirectionCombo.SetBounds(318, 252, 130, 21);
			Label sortLabel = new Label();
			sortLabel.Text = "Sort:";
			sortLabel.SetBounds(12, 255, 90, 20);

			// OK has no DialogResult of its own; okButton_Click sets it after writing the view, so
			// Enter through AcceptButton takes the same path.
			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.SetBounds(292, 295, 75, 23);
			okButton.Click += okButton_Click;
			Button cancelButton = new Button();
			cancelButton.Text = Res.Cancel;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.SetBounds(373, 295, 75, 23);
			AcceptButton = okButton;
			CancelButton = cancelButton;

			Controls.AddRange(new Control[] { nameLabel, nameTextBox, conditionGrid, sortLabel, sortColumnCombo, sortDirectionCombo, okButton, cancelButton });
		}
	}
}
