using System;
using System.Data;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.InstrumentPlugins;
using GarreBex.Main;

namespace GarreBex
{
	/// <summary>
	/// Adds a check-box record by hand: a test of the instrument on a date, with its overall
	/// status, into one instrument's group of check-box records. The record is named by its test
	/// date as the instrument names the records it sends.
	/// </summary>
	public partial class AddCheckBox : Form
	{
		private DataListsDataSet dataSet;

		public AddCheckBox() : this(null)
		{
		}

		/// <summary>With a group, the record goes into that instrument's group.</summary>
		public AddCheckBox(DataListsDataSet.DataListGroupsRow group)
		{
			this.InitializeComponent();

			this.dataSet = DataListsDataSet.Create(((DataListType)NewDataListType.CheckBoxes).Name, null);
			this.groupComboBox.DisplayMember = "Name";
			this.groupComboBox.ValueMember = "DataListGroupId";
			this.groupComboBox.DataSource = new DataView(this.dataSet.DataListGroups, null, "Name", DataViewRowState.CurrentRows);
			if (group != null)
			{
				this.groupComboBox.SelectedValue = group.DataListGroupId;
				this.groupComboBox.Enabled = false;
			}

			this.statusComboBox.DisplayMember = "Display";
			this.statusComboBox.ValueMember = "Id";
			this.statusComboBox.DataSource = Common.GetChechBoxStatusValues();

			this.testDatePicker.Value = DateTime.Now;
			this.okButton.Enabled = this.groupComboBox.SelectedValue != null;
		}

		private void groupComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.okButton.Enabled = this.groupComboBox.SelectedValue != null;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			DateTime date = this.testDatePicker.Value;
			DataListsDataSet.DataListItemsRow item = this.dataSet.DataListItems.NewDataListItemsRow();
			item.DataListGroupId = (int)this.groupComboBox.SelectedValue;
			item.Name = date.ToShortDateString() + " " + date.ToShortTimeString();
			item.Value = Convert.ToString(this.statusComboBox.SelectedValue);
			this.dataSet.DataListItems.AddDataListItemsRow(item);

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
