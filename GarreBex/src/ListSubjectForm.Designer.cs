using System.Windows.Forms;

namespace GarreBex
{
	partial class ListSubjectForm
	{
		private DataGridViewComboBoxColumn nameTypeColumn;

		private void InitializeComponent()
		{
			this.nameTypeColumn = new DataGridViewComboBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// nameTypeColumn
			// 
			this.nameTypeColumn.DataPropertyName = "NameType";
			this.nameTypeColumn.DisplayMember = "Value";
			this.nameTypeColumn.ValueMember = "Key";
			this.nameTypeColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
			this.nameTypeColumn.Name = "nameTypeColumn";
			this.grid.Columns.Add(this.nameTypeColumn);
			// 
			// ListSubjectForm
			// 
			this.ClientSize = new System.Drawing.Size(544, 357);
			this.Name = "ListSubjectForm";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
