using System.Drawing;
using System.Windows.Forms;
using GarreBex.Main.Properties;

namespace GarreBex
{
	/// <summary>
	/// Tells the user that the chosen job (e.g. comparing with earlier measurements) is only for
	/// appliances tested with a licensed (PRO) instrument, and how to get a licence.
	/// </summary>
	public class ProVersionWarning : Form
	{
		public ProVersionWarning()
		{
			Text = BusinessLayer.Properties.Configuration.ApplicationCAShortName + " - " + Res.WarningCaption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(380, 130);

			PictureBox icon = new PictureBox();
			icon.Image = SystemIcons.Warning.ToBitmap();
			icon.SetBounds(12, 12, 32, 32);
			Label message = new Label();
			message.Text = "This function is available in the PRO version only: for appliances tested with an instrument that holds a PRO licence.\r\n\r\nLicences are entered under Help > Licence.";
			message.SetBounds(56, 12, 312, 72);
			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.SetBounds(293, 95, 75, 23);
			AcceptButton = okButton;
			CancelButton = okButton;
			Controls.AddRange(new Control[] { icon, message, okButton });
		}
	}
}
