using System.Windows.Forms;

namespace GarreBex
{
	partial class ShowPats
	{
		private System.ComponentModel.IContainer components = null;
		private DataGridView grid;
		private Button closeButton;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.grid = new DataGridView();
			this.closeButton = new Button();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.grid.Location = new System.Drawing.Point(12, 12);
			this.grid.Name = "grid";
			this.grid.ReadOnly = true;
			this.grid.RowHeadersVisible = false;
			this.grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.grid.Size = new System.Drawing.Size(600, 200);
			this.grid.TabIndex = 0;
			this.grid.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.grid_DataBindingComplete);
			// 
			// closeButton
			// 
			this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.closeButton.DialogResult = DialogResult.OK;
			this.closeButton.Location = new System.Drawing.Point(537, 222);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 23);
			this.closeButton.TabIndex = 1;
			this.closeButton.Text = GarreBex.Main.Properties.Res.Close;
			this.closeButton.UseVisualStyleBackColor = true;
			// 
			// ShowPats
			// 
			this.AcceptButton = this.closeButton;
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(624, 257);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.closeButton);
			this.MinimizeBox = false;
			this.Name = "ShowPats";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = GarreBex.Main.Properties.Res.Instrument;
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
