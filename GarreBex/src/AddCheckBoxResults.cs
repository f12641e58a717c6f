/*
 * Fills the function and group drop-downs with the distinct names already in the data set's
 * CheckBox rows, skipping deleted rows, and binds the status list. OK is enabled only while the
 * function text is not blank. On OK a new CheckBox row is built for the given record, numbered one
 * past that record's highest FunctionIndex, added to the shared data set, and the data set is
 * updated. A successful update closes the dialog with OK; a failed one shows an error and leaves
 * the dialog open.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.Main;

namespace GarreBex
{
	/// <summary>
	/// Adds a check by hand to a check-box record: the function, its group, reference, limits,
	/// result and status, numbered after the record's last check. The functions and groups already
	/// stored are offered for choice.
	/// </summary>
	public partial class AddCheckBoxResults : Form
	{
		private readonly DataListsDataSet dataSet;
		private readonly int dataListItemId;

		public AddCheckBoxResults(DataListsDataSet dataSet, int dataListItemId)
		{
			this.InitializeComponent();
			this.dataSet = dataSet;
			this.dataListItemId = dataListItemId;

			foreach (DataListsDataSet.CheckBoxRow row in dataSet.CheckBox.Rows)
			{
				// Reading fields of a deleted DataRow throws, so deleted rows must be skipped
				// before FunctionName is touched.
				if (row.RowState == DataRowState.Deleted)
				{
					continue;
				}
				if (!this.functionComboBox.Items.Contains(row.FunctionName))
				{
					this.functionComboBox.Items.Add(row.FunctionName);
				}
				if (!row.IsFunctionGroupNull() && !this.groupComboBox.Items.Contains(row.FunctionGroup))
				{
					this.groupComboBox.Items.Add(row.FunctionGroup);
				}
			}

			this.statusComboBox.DisplayMember = "Display";
			this.statusComboBox.ValueMember = "Id";
			this.statusComboBox.DataSource = Common.GetChechBoxStatusValues();
		}

		private void functionComboBox_TextChanged(object sender, EventArgs e)
		{
			this.okButton.Enabled = this.functionComboBox.Text.Trim().Length != 0;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// Only live rows of this record count: with indexes 1, 2 and 5 the new check gets 6;
			// with none it gets 1.
			int functionIndex = 0;
			foreach (DataListsDataSet.CheckBoxRow row in this.dataSet.CheckBox.Rows)
			{
				if (row.RowState != DataRowState.Deleted && row.DataListItemId == this.dataListItemId)
				{
					functionIndex = Math.Max(functionIndex, row.FunctionIndex);
				}
			}

			DataListsDataSet.CheckBoxRow checkBox = this.dataSet.CheckBox.NewCheckBoxRow();
			checkBox.DataListItemId = this.dataListItemId;
			checkBox.FunctionIndex = functionIndex + 1;
			checkBox.FunctionName = this.functionComboBox.Text.Trim();
			checkBox.FunctionCaption = TestLocalization.GetTranslation(checkBox.FunctionName);
			// A blank group leaves FunctionGroup unset, which is the null case the constructor's
			// IsFunctionGroupNull check skips.
			if (this.groupComboBox.Text.Trim().Length != 0)
			{
				checkBox.FunctionGroup = this.groupComboBox.Text.Trim();
			}
			checkBox.Ref = this.referenceTextBox.Text.Trim();
			checkBox.LowerLimit = this.lowerLimitTextBox.Text.Trim();
			checkBox.UpperLimit = this.upperLimitTextBox.Text.Trim();
			checkBox.Result = this.resultTextBox.Text.Trim();
			checkBox.Status = Convert.ToInt16(this.statusComboBox.SelectedValue);
			this.dataSet.CheckBox.AddCheckBoxRow(checkBox);

			if (this.dataSet.Update())
			{
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				UIHelper.MessageBoxError(Main.Properties.Res.CannotStoreData);
			}
		}
	}
}
