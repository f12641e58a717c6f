/*
 * Dialog that edits a FuseFunction's fuse type, current and time choices and shows its limit and
 * loop results. Assigning FuseFunction applies the IscZFactor setting, fills the three combos and
 * rebinds the result controls. The initializing flag stays raised meanwhile, so the selection
 * handlers ignore the events this causes. Afterwards each user selection is pushed into the
 * FuseFunction, and updateLimit re-reads GetFuseLimit, which also decides whether OK is enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GarreBex.BusinessLayer.FunctionDefinitions;
using GarreBex.Util;

namespace GarreBex {
    public partial class EditZLoop : Form, System.ComponentModel.ISupportInitialize {
        private FuseFunction fuseFunction;
        /// <summary>
        /// Set between BeginInit and EndInit; it is a plain flag, not a count, so nested calls end
        /// at the first EndInit.
        /// </summary>
        private Boolean initializing;

        public EditZLoop()
            : this(new FuseFunction()) {
        }

        public EditZLoop(GarreBex.BusinessLayer.FunctionDefinitions.FuseFunction fuseFunction) {
            InitializeComponent();
            FuseFunction = fuseFunction;
        }

        public GarreBex.BusinessLayer.FunctionDefinitions.FuseFunction FuseFunction {
            get { return fuseFunction; }
            set {
                fuseFunction = value;
                Double parsed;
                // Parsed with the current culture: text that fails to parse gives a factor of 1,
                // while "1.5" gives 1.5 where the decimal separator is a dot.
                Boolean success = Double.TryParse(GarreBex.Properties.Settings.Default.ZLoopIscZFactor, out parsed);
                fuseFunction.IscZFactor = success ? parsed : 1;
                bindFuseFunction();
            }
        }

        private void bindFuseFunction() {
            BeginInit();

            // Each fuse type is wrapped so the combo shows its Description while SelectedValue
            // stays the FuseType itself.
            List<FuseTypeBindingClass> forBinding = new List<FuseTypeBindingClass>();
            foreach (FuseType type in FuseDefinitions.EuroFuseSet) {
                forBinding.Add(new FuseTypeBindingClass(type));
            }
            typeCombo.DataSource = forBinding;
            typeCombo.DisplayMember = "Description";
            typeCombo.ValueMember = "FuseType";

            currentCombo.DataSource = fuseFunction.CurrentOptions;
            timeCombo.DataSource = fuseFunction.TimeOptions;
            typeCombo.SelectedValue = fuseFunction.FuzeType;
            currentCombo.SelectedIndex = fuseFunction.CurrentIndex;
            timeCombo.SelectedIndex = fuseFunction.TimeIndex;

            // The first type in the list disables the current and time combos;
            // typeCombo_SelectedIndexChanged repeats this rule.
            currentCombo.Enabled = typeCombo.SelectedIndex != 0;
            timeCombo.Enabled = typeCombo.SelectedIndex != 0;
            updateLimit();

            // Cleared first because the setter can run more than once, and WinForms rejects a
            // second binding to the same control property.
            zResultTextBox.DataBindings.Clear();
            iscResultTextBox.DataBindings.Clear();
            rResultTextBox.DataBindings.Clear();
            xlResultTextBox.DataBindings.Clear();
            statusLabel.DataBindings.Clear();
            iscZFactorLabel.DataBindings.Clear();
            zResultTextBox.DataBindings.Add("StoredValue", fuseFunction, "ZResult");
            iscResultTextBox.DataBindings.Add("StoredValue", fuseFunction, "IscResult");
            rResultTextBox.DataBindings.Add("StoredValue", fuseFunction, "RResult");
            xlResultTextBox.DataBindings.Add("StoredValue", fuseFunction, "XlResult");

            statusLabel.DataBindings.Add("Text", fuseFunction, "Status");
            iscZFactorLabel.DataBindings.Add("Text", fuseFunction, "IscZFactor");

            EndInit();
        }

        private void typeCombo_SelectedIndexChanged(object sender, EventArgs e) {
            if (initializing) {
                return;
            }

            fuseFunction.FuzeType = (FuseType)typeCombo.SelectedValue;
            currentCombo.Enabled = typeCombo.SelectedIndex != 0;
            timeCombo.Enabled = typeCombo.SelectedIndex != 0;

            // The option lists depend on the new type. Resetting both indexes to -1 leaves nothing
            // chosen, and where an index actually changes, its handler pushes -1 into the
            // FuseFunction.
            currentCombo.DataSource = fuseFunction.CurrentOptions;
            timeCombo.DataSource = fuseFunction.TimeOptions;
            currentCombo.SelectedIndex = -1;
            timeCombo.SelectedIndex = -1;
            updateLimit();
        }

        private void currentCombo_SelectedIndexChanged(object sender, EventArgs e) {
            if (initializing) {
                return;
            }
            fuseFunction.CurrentIndex = currentCombo.SelectedIndex;
            updateLimit();
        }

        private void timeCombo_SelectedIndexChanged(object sender, EventArgs e) {
            if (initializing) {
                return;
            }
            fuseFunction.TimeIndex = timeCombo.SelectedIndex;
            updateLimit();
        }

        private void updateLimit() {
            StoredValue storedValue = fuseFunction.GetFuseLimit();
            // When GetFuseLimit returns null, the label is blanked and OK is disabled, so the
            // dialog can only be accepted while a limit exists.
            iscLimitTextBox.Text = storedValue != null ? storedValue.ToString(System.Globalization.CultureInfo.CurrentCulture) : String.Empty;

            okButton.Enabled = storedValue != null;
        }
        
        private void combo_Format(object sender, ListControlConvertEventArgs e) {
            // Formats the raw option values of the current and time combos for display in the
            // current culture, leaving the bound items unchanged.
            e.Value = StoredValue.Format(e.Value.ToString(), System.Globalization.CultureInfo.CurrentCulture);
        }

        public void BeginInit() {
            initializing = true;
        }

        public void EndInit() {
            initializing = false;
        }

        private class FuseTypeBindingClass {
            private FuseType fuseType;
            private String description;

            public FuseTypeBindingClass(FuseType fuseType) {
                FuseType = fuseType;
                // Uses the enum field's DescriptionAttribute when exactly one is present,
                // otherwise the member name.
                System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])(fuseType.GetType().GetField(fuseType.ToString()).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false));
                Description = attributes.Length == 1 ? attributes[0].Description : fuseType.ToString();
            }

            public String Description {
                get { return description; }
                set { description = value; }
            }

            public FuseType FuseType {
                get { return fuseType; }
                set { fuseType = value; }
            }
        }

        private void okButton_Click(object sender, EventArgs e) {
            // okButton gets no DialogResult in the designer, so it is set here before closing.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
