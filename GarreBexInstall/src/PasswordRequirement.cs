/*
 * A dialog that asks for the database password twice. When both entries are non-empty and equal,
 * it writes the password to the registry Pwd value for DatabaseSetup to retry with. Skip tells the
 * caller to stop asking.
 */
using System.Windows.Forms;
using GarreBex.Install;

namespace GarreBex.Install
{
    public partial class PasswordRequirement : Form
    {
        public PasswordRequirement()
        {
            InitializeComponent();
        }

        private void btnConfirm_Click(object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(txtPwd.Text))
            {
                MessageBox.Show(Messages.PassMustNotBeNull);
                // Setting DialogResult to None cancels the close that the OK button would trigger,
                // so the dialog stays open for correction.
                this.DialogResult = DialogResult.None;
                return;
            }

            if (!txtPwd.Text.Equals(txtrepwd.Text))
            {
                MessageBox.Show(Messages.Pwdnotequal);
                this.DialogResult = DialogResult.None;
                return;
            }

            DatabaseSetup.StorePWDToRegistry(txtPwd.Text);
            this.DialogResult = DialogResult.OK;
        }

        private bool skip = false;

        public bool Skip
        {
            get { return skip; }
            set { skip = value; }
        }

        private void btnSkip_Click(object sender, System.EventArgs e)
        {
            Skip = true;
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
