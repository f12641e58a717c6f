using System;
using System.Drawing;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.Main.Properties;

namespace GarreBex
{
    /// <summary>
    /// Adds an appliance by hand to the selected premises: its ID (the tag the tree shows, at most
    /// 25 characters, as the tree's label edit keeps it) and its name. OK adds the row to the
    /// browser data, which is written on the next save, and ends the dialog with DialogResult.OK.
    /// </summary>
    public class AddAppliance : Form
    {
        private readonly BrowserDataSet browserDataSet;
        private readonly BrowserDataSet.PremisesRow premises;
        private readonly TextBox tagTextBox = new TextBox { MaxLength = 25, Location = new Point(130, 12), Width = 220 };
        private readonly TextBox nameTextBox = new TextBox { Location = new Point(130, 40), Width = 220 };
        private readonly Button okButton = new Button { Text = "OK", Location = new Point(194, 76), Enabled = false };
        private readonly Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 76) };

        public AddAppliance(BrowserDataSet browserDataSet, BrowserDataSet.PremisesRow premises)
        {
            this.browserDataSet = browserDataSet;
            this.premises = premises;

            Text = Res.NewAppliance;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(362, 111);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Controls.AddRange(new Control[]
            {
                new Label { Text = Res.ApplianceTag, Location = new Point(12, 15), AutoSize = true }, tagTextBox,
                new Label { Text = Res.ApplianceName, Location = new Point(12, 43), AutoSize = true }, nameTextBox,
                okButton, cancelButton
            });
            tagTextBox.TextChanged += delegate { okButton.Enabled = tagTextBox.Text.Trim().Length > 0; };
            okButton.Click += okButton_Click;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            BrowserDataSet.AppliancesRow row = browserDataSet.Appliances.NewAppliancesRow();
            row.ApplianceTag = tagTextBox.Text.Trim();
            row.ApplianceName = nameTextBox.Text.Trim();
            row.PremisesId = premises.PremisesId;
            row.SetPremisesNames(premises);
            row.Status = (short)InstrumentPlugins.Status.FNOTTESTED;
            browserDataSet.Appliances.AddAppliancesRow(row);
            DialogResult = DialogResult.OK;
        }
    }
}
