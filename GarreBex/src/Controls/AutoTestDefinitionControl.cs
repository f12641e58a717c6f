using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using GarreBex.InstrumentPlugins.PAT.TestDefinitions.Interfaces;

namespace GarreBex.Controls
{
	/// <summary>
	/// Editor of an auto-test code: one row per function of the definition with its mode, its limit
	/// and its parameters. A mode enables only the settings its AvailableModes entry names ("Limit"
	/// or a parameter name). Every change is written into the function and the code rebuilt from
	/// the definition.
	/// </summary>
	public partial class AutoTestDefinitionControl : UserControl, ISupportInitialize
	{
		private const string limitSetting = "Limit";

		private IAutoTestDefinition autoTestDefinition;
		private bool isReadOnly;
		private bool initializing;
		// Set while the combos are filled from the functions, so that filling writes nothing back.
		private bool updating;
		// The definitions build a code from the one set last, so none is read before a code is set.
		private bool codeSet;
		private readonly List<FunctionRow> rows = new List<FunctionRow>();

		public AutoTestDefinitionControl()
		{
			this.InitializeComponent();
		}

		[DefaultValue(null), Browsable(false)]
		public IAutoTestDefinition AutoTestDefinition
		{
			get { return this.autoTestDefinition; }
			set
			{
				this.autoTestDefinition = value;
				this.codeSet = false;
				if (!this.initializing)
				{
					this.createRows();
				}
			}
		}

		/// <summary>
		/// Setting a code applies it to the functions of the definition and shows their selections;
		/// reading gives the code the definition builds from the current selections.
		/// </summary>
		[DefaultValue("")]
		public string AutoTestCode
		{
			get { return this.autoTestDefinition == null ? string.Empty : this.autoTestDefinition.AutoTestCode; }
			set
			{
				if (this.autoTestDefinition == null)
				{
					return;
				}
				this.autoTestDefinition.AutoTestCode = value;
				this.codeSet = true;
				this.showSelections();
			}
		}

		[DefaultValue(false)]
		public bool IsReadOnly
		{
			get { return this.isReadOnly; }
			set
			{
				this.isReadOnly = value;
				this.updateEnabled();
			}
		}

		public void BeginInit()
		{
			this.initializing = true;
		}

		public void EndInit()
		{
			this.initializing = false;
			this.createRows();
		}

		private void createRows()
		{
			this.functionsPanel.SuspendLayout();
			this.functionsPanel.Controls.Clear();
			this.rows.Clear();
			if (this.autoTestDefinition != null && this.autoTestDefinition.Functions != null)
			{
				foreach (IFunctionDefinition function in this.autoTestDefinition.Functions)
				{
					this.addRow(function);
				}
			}
			this.functionsPanel.ResumeLayout(true);
			this.showSelections();
		}

		/// <summary>
		/// A row: the function's caption, its mode and limit, then its parameters, wrapped to the
		/// control's width.
		/// </summary>
		private void addRow(IFunctionDefinition function)
		{
			FunctionRow row = new FunctionRow();
			row.Function = function;
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.AutoSize = true;
			panel.MaximumSize = new System.Drawing.Size(this.functionsPanel.MaximumSize.Width, 0);
			panel.Margin = new Padding(0, 0, 0, 3);

			Label caption = new Label();
			caption.AutoEllipsis = true;
			caption.Size = new System.Drawing.Size(140, 21);
			caption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			caption.Text = function.Caption;
			panel.Controls.Add(caption);

			row.Mode = newComboBox(100);
			row.Mode.Items.AddRange(new List<string>(function.AvailableModes.Keys).ToArray());
			row.Mode.SelectedIndexChanged += delegate { this.selectionChanged(row); };
			panel.Controls.Add(row.Mode);
			row.Limit = newComboBox(80);
			foreach (string limit in function.Limits)
			{
				row.Limit.Items.Add(limit);
			}
			row.Limit.SelectedIndexChanged += delegate { this.selectionChanged(row); };
			panel.Controls.Add(row.Limit);

			foreach (KeyValuePair<string, StringCollection> parameter in function.Parameters)
			{
				Label name = new Label();
				name.AutoSize = true;
				name.Text = parameter.Key + ":";
				name.Margin = new Padding(3, 7, 0, 0);
				ComboBox values = newComboBox(70);
				values.Tag = parameter.Key;
				foreach (string value in parameter.Value)
				{
					values.Items.Add(value);
				}
				values.SelectedIndexChanged += delegate { this.selectionChanged(row); };
				panel.Controls.Add(name);
				panel.Controls.Add(values);
				row.Parameters.Add(values);
			}
			this.functionsPanel.Controls.Add(panel);
			this.rows.Add(row);
		}

		private static ComboBox newComboBox(int width)
		{
			ComboBox comboBox = new ComboBox();
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox.Width = width;
			return comboBox;
		}

		/// <summary>Shows each function's mode, limit and parameters and the code they give.</summary>
		private void showSelections()
		{
			this.updating = true;
			try
			{
				foreach (FunctionRow row in this.rows)
				{
					row.Mode.SelectedItem = row.Function.Mode;
					row.Limit.SelectedItem = row.Function.SelectedLimit;
					foreach (ComboBox values in row.Parameters)
					{
						values.SelectedItem = row.Function.GetSelectedParameter((string)values.Tag);
					}
				}
			}
			finally
			{
				this.updating = false;
			}
			this.updateEnabled();
			this.showCode();
		}

		private void showCode()
		{
			this.codeTextBox.Text = this.codeSet ? this.AutoTestCode : string.Empty;
		}

		private void selectionChanged(FunctionRow row)
		{
			if (this.updating)
			{
				return;
			}
			if (row.Mode.SelectedItem != null)
			{
				row.Function.Mode = (string)row.Mode.SelectedItem;
			}
			if (row.Limit.SelectedItem != null)
			{
				row.Function.SelectedLimit = (string)row.Limit.SelectedItem;
			}
			foreach (ComboBox values in row.Parameters)
			{
				if (values.SelectedItem != null)
				{
					row.Function.SetSelectedParameter((string)values.Tag, (string)values.SelectedItem);
				}
			}
			this.updateEnabled();
			this.showCode();
		}

		private void updateEnabled()
		{
			foreach (FunctionRow row in this.rows)
			{
				StringCollection settings = null;
				if (row.Function.Mode != null)
				{
					row.Function.AvailableModes.TryGetValue(row.Function.Mode, out settings);
				}
				row.Mode.Enabled = !this.isReadOnly && row.Mode.Items.Count > 1;
				row.Limit.Enabled = !this.isReadOnly && settings != null && settings.Contains(limitSetting) && row.Limit.Items.Count != 0;
				foreach (ComboBox values in row.Parameters)
				{
					values.Enabled = !this.isReadOnly && settings != null && settings.Contains((string)values.Tag);
				}
			}
		}

		private class FunctionRow
		{
			public IFunctionDefinition Function;
			public ComboBox Mode;
			public ComboBox Limit;
			public readonly List<ComboBox> Parameters = new List<ComboBox>();
		}
	}
}
