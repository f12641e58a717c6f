using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using GarreBex.Main.Properties;
using GarreBex.Reports.Localization;

namespace GarreBex
{
    /// <summary>
    /// Asks for the customer, inspection and order numbers and the business subjects (client, contractor, client's
    /// representative, inspector) printed on a report. A subject can be typed or picked from the stored business
    /// subjects of its kind (combo box, or double-click in the list). The report classes read the controls by name,
    /// hide the ones their layout does not print, and build the report only when Con is true (OK was pressed).
    /// </summary>
    public class ReportVariables : Form
    {
        private const int RowHeight = 28;
        private int rows;
        private readonly DataTable subjects;
        private readonly Dictionary<int, TextBox> subjectBoxes = new Dictionary<int, TextBox>();

        public ReportVariables()
        {
            Text = ReportRes.Reports;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            subjects = ListsDataSet.GetBusinessSubjects();

            addRow("Customer", ReportRes.CustomerNumber, null);
            addRow("Inspect", ReportRes.InspectorNumber, null);
            addRow("OrderNo", ReportRes.OrderNumber, null);
            addRow("Client", Res.Client, BusinessSubjectsNameType.Client);
            addRow("Contractor", Res.Contractor, BusinessSubjectsNameType.Contractor);
            addRow("ClientRep", Res.ClientRepresentative, BusinessSubjectsNameType.ClientsRepresentative);
            addRow("Inspector", Res.Validator, BusinessSubjectsNameType.Validator);

            var grid = new DataGridView
            {
                Name = "dataGridView1", Location = new Point(12, 12 + rows * RowHeight), Size = new Size(570, 120),
                DataSource = subjects, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersVisible = false
            };
            grid.CellDoubleClick += grid_CellDoubleClick;
            grid.DataBindingComplete += delegate { grid.Columns["SubjectId"].Visible = false; };
            Controls.Add(grid);

            var okButton = new Button { Name = "btnOk", Text = Res.OK, Location = new Point(426, grid.Bottom + 10), DialogResult = DialogResult.OK };
            var cancelButton = new Button { Name = "btnCancel", Text = Res.Cancel, Location = new Point(507, grid.Bottom + 10), DialogResult = DialogResult.Cancel };
            okButton.Click += delegate { Con = true; };
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(594, okButton.Bottom + 12);
        }

        /// <summary>True once the dialog was closed with OK.</summary>
        public bool Con { get; private set; }

        /// <summary>
        /// A row of label lb&lt;name&gt; and text box txt&lt;name&gt;, with combo box cb&lt;name&gt; of the stored
        /// subjects when a subject kind is given; all direct children of the form.
        /// </summary>
        private void addRow(string name, string caption, BusinessSubjectsNameType? kind)
        {
            int y = 12 + rows++ * RowHeight;
            Controls.Add(new Label { Name = "lb" + name, Text = caption, Location = new Point(12, y + 3), AutoSize = true });
            var text = new TextBox { Name = "txt" + name, Location = new Point(kind == null ? 170 : 362, y), Width = kind == null ? 412 : 220 };
            Controls.Add(text);
            if (kind == null)
                return;
            subjectBoxes[(int)kind.Value] = text;
            var combo = new ComboBox { Name = "cb" + name, Location = new Point(170, y), Width = 180, DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (DataRow row in subjects.Select("NameType = " + (int)kind.Value, "Name"))
                combo.Items.Add(row["Name"]);
            combo.SelectedIndexChanged += delegate { text.Text = combo.Text; };
            Controls.Add(combo);
        }

        private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            DataRow row = ((DataRowView)((DataGridView)sender).Rows[e.RowIndex].DataBoundItem).Row;
            TextBox text;
            if (subjectBoxes.TryGetValue(Convert.ToInt32(row["NameType"]), out text))
                text.Text = row["Name"].ToString();
        }
    }
}
