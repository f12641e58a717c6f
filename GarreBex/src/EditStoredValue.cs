/*
 * Dialog that edits one string property of any object through a ValueUnitEdit. TypeDescriptor
 * finds the property by name and reads it once both DataSource and DataMember are set, then parses
 * it into a StoredValue. When the form closes, the edit is ended on OK or cancelled otherwise, and
 * the value is written back as text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GarreBex.Util;
using GarreBex.Main.Properties;

namespace GarreBex {
    public partial class EditStoredValue : Form {
        private Object dataSource;
        private String dataMember;

        public EditStoredValue() {
            InitializeComponent();
            Text = "  " + Res.Edit;
        }

        public Object DataSource {
            get { return dataSource; }
            set {
                dataSource = value;
                updateDataBinding();
            }
        }

        public String DataMember {
            get { return dataMember; }
            set {
                dataMember = value;
                updateDataBinding();
            }
        }

        private void updateDataBinding() {
            // Either setter may run first, so nothing is read until both are present; setting
            // either one again re-reads the property.
            if (dataSource == null || String.IsNullOrEmpty(dataMember)) {
                return;
            }

            PropertyDescriptor prop = TypeDescriptor.GetProperties(dataSource)[dataMember];
            String storedValue = (String)prop.GetValue(dataSource);
            valueUnitEdit.StoredValue = new StoredValue(storedValue);
        }

        private void EditStoredValue_FormClosing(object sender, FormClosingEventArgs e) {
            if (DialogResult != DialogResult.OK) {
                valueUnitEdit.StoredValue.CancelEdit();
            }
            else {
                valueUnitEdit.StoredValue.EndEdit();
            }
            // Write-back runs on every close, cancel included, storing the StoredValue's ToString
            // after EndEdit or CancelEdit.
            PropertyDescriptor prop = TypeDescriptor.GetProperties(dataSource)[dataMember];
            prop.SetValue(dataSource, valueUnitEdit.StoredValue.ToString());
        }

        private void EditStoredValue_Load(object sender, EventArgs e) {
            valueUnitEdit.ValueControl.SelectAll();
        }
    }
}
