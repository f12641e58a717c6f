/*
 * Opens a dialog with a grid over a function's result detail lines, where only the status column
 * can be edited. The constructor records each line's status before the grid is bound. Edits go
 * straight into the bound detail objects; OnFormClosing commits any open edit and, unless the
 * dialog closed with OK, writes back every status that differs from the recorded one. StatusCell
 * converts between short status codes and their display texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.Controls;
using GarreBex.InstrumentPlugins;
using GarreBex.Main;
using GarreBex.Main.Properties;

namespace GarreBex
{
	/// <summary>
	/// Shows the detail lines of a measured function (caption, quantity, limit, result) and lets
	/// the user set each line's status. A changed status goes into the function's result rows at
	/// once (the caller saves them); Cancel puts the statuses back as they were.
	/// </summary>
	public class EditFunctionDetails : Form
	{
		/// <summary>
		/// Sets the order of the combo box choices, and ParseFormattedValue searches the same
		/// array, so a status added here becomes both offered and parseable.
		/// </summary>
		private static readonly Status[] statuses = { Status.Pass, Status.Fail, Status.NA, Status.NONE };

		private readonly IFunction function;
		/// <summary>
		/// Status of each detail line when the dialog opened; it is filled before binding, so no
		/// grid edit can reach the lines first.
		/// </summary>
		private readonly Dictionary<ITestResultDetails, short> originalStatus = new Dictionary<ITestResultDetails, short>();
		private readonly DataGridView grid = new DataGridView();

		public EditFunctionDetails(IFunction function)
		{
			this.function = function;
			foreach (ITestResultDetails details in function.TestResultDetailsList)
				originalStatus[details] = details.Status;
			initializeComponent();
			// The BindingSource is built over the list itself, so a status chosen in the grid is
			// set on these same detail objects.
			grid.DataSource = new BindingSource(function.TestResultDetailsList, null);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Commits a status still open in the combo editor before the check below, so on Cancel
			// that edit is undone along with the rest.
			grid.EndEdit();
			if (DialogResult != DialogResult.OK)
			{
				foreach (KeyValuePair<ITestResultDetails, short> entry in originalStatus)
				{
					// Only changed statuses are written back; the setters of untouched lines are
					// not called.
					if (entry.Key.Status != entry.Value)
						entry.Key.Status = entry.Value;
				}
			}
			base.OnFormClosing(e);
		}

		private void initializeComponent()
		{
			TestResult result = function.TestResult;
			// The caption part is left out when there is no result or its caption is empty.
			Text = "  " + Res.Edit + (result != null && !string.IsNullOrEmpty(result.Caption) ? " - " + result.Caption : string.Empty);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(520, 260);

			// Columns are built by hand; without this setting, binding would add a column for each
			// property as well.
			grid.AutoGenerateColumns = false;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.RowHeadersVisible = false;
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			grid.EditMode = DataGridViewEditMode.EditOnEnter;
			grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grid.SetBounds(8, 8, 504, 206);
			// addColumn makes every column read-only; only the status column is opened again
			// below.
			addColumn(new DataGridViewTextBoxColumn(), "Caption", Res.Function);
			addColumn(new DataGridViewTextBoxColumn(), "Quantity", Common.Translate("Quantity"));
			addColumn(new DataGridViewStoredValueColumn(), "Limit", Res.Limit);
			addColumn(new DataGridViewStoredValueColumn(), "Result", Res.Result);

			DataGridViewComboBoxColumn statusColumn = new DataGridViewComboBoxColumn();
			statusColumn.CellTemplate = new StatusCell();
			foreach (Status status in statuses)
				statusColumn.Items.Add(Common.GetStatusText((short)status));
			// Cell values are short codes while Items holds texts; StatusCell converts between the
			// two.
			statusColumn.ValueType = typeof(short);
			statusColumn.FlatStyle = FlatStyle.Flat;
			addColumn(statusColumn, "Status", Res.Status).ReadOnly = false;

			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.SetBounds(356, 225, 75, 23);
			Button cancelButton = new Button();
			cancelButton.Text = Res.Cancel;
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelButton.SetBounds(437, 225, 75, 23);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Controls.AddRange(new Control[] { grid, okButton, cancelButton });
		}

		/// <summary>
		/// A status cell shows the name of its status and takes a chosen name back as the status
		/// (Mono's combo cell turns neither way through a ValueMember and DisplayMember).
		/// </summary>
		private class StatusCell : DataGridViewComboBoxCell
		{
			protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
				TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
			{
				// A short value shows as its status text, and any other value is formatted by the
				// base cell.
				return value is short ? Common.GetStatusText((short)value)
					: base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
			}

			public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
				TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
			{
				// Compares the chosen text with each status text in array order and returns the
				// first match as a short; string Equals fails for non-string input, so such input
				// and unmatched text go to the base parse.
				foreach (Status status in statuses)
				{
					if (Common.GetStatusText((short)status).Equals(formattedValue))
						return (short)status;
				}
				return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
			}
		}

		/// <summary>
		/// Shared column setup: binds by property, names the column after the property, and makes
		/// it read-only and unsortable; the column is returned so a caller can change a setting.
		/// </summary>
		private DataGridViewColumn addColumn(DataGridViewColumn column, string property, string header)
		{
			column.DataPropertyName = property;
			column.Name = property;
			column.HeaderText = header;
			column.ReadOnly = true;
			column.SortMode = DataGridViewColumnSortMode.NotSortable;
			grid.Columns.Add(column);
			return column;
		}
	}
}
