using System.Windows.Forms;

namespace GarreBex
{
	/// <summary>
	/// Edits the testing company's name, address, phone and fax that the report cover pages print
	/// (CompanyData); OK stores them.
	/// </summary>
	public partial class EditCompanyData : Form
	{
		private readonly CompanyData companyData = new CompanyData();

		public EditCompanyData()
		{
			InitializeComponent();
			nameTextBox.Text = companyData.Name;
			addressTextBox.Text = companyData.Address;
			phoneTextBox.Text = companyData.Phone;
			faxTextBox.Text = companyData.Fax;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			companyData.Name = nameTextBox.Text;
			companyData.Address = addressTextBox.Text;
			companyData.Phone = phoneTextBox.Text;
			companyData.Fax = faxTextBox.Text;
			companyData.Save();
		}
	}
}
