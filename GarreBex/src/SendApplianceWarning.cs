using System.Drawing;
using System.Windows.Forms;

namespace GarreBex
{
	/// <summary>
	/// Tells the user why nothing can be sent to an instrument: appliances are sent only to
	/// instruments that take uploads, and only appliances of such an instrument can be sent.
	/// </summary>
	public partial class SendApplianceWarning : Form
	{
		public SendApplianceWarning()
		{
			this.InitializeComponent();
			this.Text = BusinessLayer.Properties.Configuration.ApplicationCAShortName + " - " + Main.Properties.Res.WarningCaption;
			this.iconPicture.Image = SystemIcons.Warning.ToBitmap();
		}
	}
}
