using System.Windows.Forms;
using GarreBex.BusinessLayer.Properties;

namespace GarreBex
{
	/// <summary>
	/// The application's name and version (from the business layer's Configuration, the CA
	/// edition's) and the version of this program file.
	/// </summary>
	public partial class AboutBox : Form
	{
		public AboutBox()
		{
			InitializeComponent();
			Text = "About " + Configuration.ApplicationCAShortName;
			nameLabel.Text = Configuration.ApplicationCALongName;
			versionLabel.Text = string.Format("{0} ({1})", Configuration.VersionNameCA, typeof(AboutBox).Assembly.GetName().Version);
			companyLabel.Text = VersionDependencies.GetCompanyName();
			logoPictureBox.Image = Properties.Resources.LogoSmallCA;
		}
	}
}
