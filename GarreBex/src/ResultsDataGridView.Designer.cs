namespace GarreBex
{
    partial class ResultsDataGridView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultsDataGridView));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new System.Windows.Forms.DataGridViewCellStyle();
            this.grid = new System.Windows.Forms.DataGridView();
            this.testResultCollectionBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.addFunctionButton = new System.Windows.Forms.Button();
            this.dataGridViewParameterColumn1 = new GarreBex.Controls.DataGridViewParameterColumn();
            this.dataGridViewParameterColumn2 = new GarreBex.Controls.DataGridViewParameterColumn();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.dataGridViewImageColumn2 = new System.Windows.Forms.DataGridViewImageColumn();
            this.dataGridViewTrendColumn1 = new GarreBex.Controls.DataGridViewTrendColumn();
            this.DetailsColumn = new GarreBex.Controls.DataGridViewDetailColumn();
            this.DeleteColumn = new GarreBex.Controls.DataGridViewDeleteColumn();
            this.CaptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TestDateColumn = new GarreBex.WindowsComponents.DataGridViewDateColumn();
            this.LimitColumn = new GarreBex.Controls.DataGridViewStoredValueColumn();
            this.Result1Column = new GarreBex.Controls.DataGridViewStoredValueColumn();
            this.Result2Column = new GarreBex.Controls.DataGridViewStoredValueColumn();
            this.StatusColumn = new GarreBex.Controls.DataGridViewStatusColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ResultIdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TrendColumn = new GarreBex.Controls.DataGridViewTrendColumn();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.testResultCollectionBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToResizeColumns = false;
            this.grid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.grid, "grid");
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.grid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.grid.BackgroundColor = System.Drawing.SystemColors.Control;
            this.grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle16.BackColor = System.Drawing.SystemColors.ControlDark;
            dataGridViewCellStyle16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle16.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle16.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle16.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle16.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle16;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DetailsColumn,
            this.DeleteColumn,
            this.CaptionColumn,
            this.TestDateColumn,
            this.LimitColumn,
            this.Result1Column,
            this.Result2Column,
            this.StatusColumn,
            this.dataGridViewTextBoxColumn5,
            this.ResultIdColumn,
            this.dataGridViewTextBoxColumn10,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn11,
            this.TrendColumn});
            this.grid.DataSource = this.testResultCollectionBindingSource;
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle17.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            dataGridViewCellStyle17.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle17.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            dataGridViewCellStyle17.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle17.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle17.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = dataGridViewCellStyle17;
            this.grid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.grid.RowHeadersVisible = false;
            this.grid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grid.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grid.ShowCellErrors = false;
            this.grid.ShowCellToolTips = false;
            this.grid.ShowEditingIcon = false;
            this.grid.ShowRowErrors = false;
            this.grid.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellMouseLeave);
            this.grid.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.grid_RowPrePaint);
            this.grid.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.grid_RowPostPaint);
            this.grid.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellMouseEnter);
            this.grid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.grid_CellPainting);
            this.grid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellClick);
            // 
            // testResultCollectionBindingSource
            // 
            this.testResultCollectionBindingSource.DataSource = typeof(GarreBex.BusinessLayer.TestResult);
            // 
            // addFunctionButton
            // 
            resources.ApplyResources(this.addFunctionButton, "addFunctionButton");
            this.addFunctionButton.Name = "addFunctionButton";
            this.addFunctionButton.UseVisualStyleBackColor = true;
            this.addFunctionButton.Click += new System.EventHandler(this.addFunctionButton_Click);
            // 
            // dataGridViewParameterColumn1
            // 
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewParameterColumn1.DefaultCellStyle = dataGridViewCellStyle18;
            resources.ApplyResources(this.dataGridViewParameterColumn1, "dataGridViewParameterColumn1");
            this.dataGridViewParameterColumn1.Name = "dataGridViewParameterColumn1";
            this.dataGridViewParameterColumn1.ReadOnly = true;
            // 
            // dataGridViewParameterColumn2
            // 
            dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.dataGridViewParameterColumn2.DefaultCellStyle = dataGridViewCellStyle19;
            resources.ApplyResources(this.dataGridViewParameterColumn2, "dataGridViewParameterColumn2");
            this.dataGridViewParameterColumn2.Name = "dataGridViewParameterColumn2";
            this.dataGridViewParameterColumn2.ReadOnly = true;
            // 
            // dataGridViewImageColumn1
            // 
            dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle20.NullValue = resources.GetObject("dataGridViewCellStyle10.NullValue");
            dataGridViewCellStyle20.SelectionBackColor = System.Drawing.Color.White;
            this.dataGridViewImageColumn1.DefaultCellStyle = dataGridViewCellStyle20;
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.Image = global::GarreBex.Properties.Resources.EditCodeHS;
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewImageColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewImageColumn2
            // 
            dataGridViewCellStyle21.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle21.NullValue = resources.GetObject("dataGridViewCellStyle11.NullValue");
            dataGridViewCellStyle21.SelectionBackColor = System.Drawing.Color.White;
            this.dataGridViewImageColumn2.DefaultCellStyle = dataGridViewCellStyle21;
            resources.ApplyResources(this.dataGridViewImageColumn2, "dataGridViewImageColumn2");
            this.dataGridViewImageColumn2.Image = global::GarreBex.Properties.Resources.DeleteHS;
            this.dataGridViewImageColumn2.Name = "dataGridViewImageColumn2";
            this.dataGridViewImageColumn2.ReadOnly = true;
            this.dataGridViewImageColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewTrendColumn1
            // 
            this.dataGridViewTrendColumn1.DataPropertyName = "Trend";
            resources.ApplyResources(this.dataGridViewTrendColumn1, "dataGridViewTrendColumn1");
            this.dataGridViewTrendColumn1.Name = "dataGridViewTrendColumn1";
            this.dataGridViewTrendColumn1.ReadOnly = true;
            this.dataGridViewTrendColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // DetailsColumn
            // 
            this.DetailsColumn.DataPropertyName = "IsPlaceholder";
            resources.ApplyResources(this.DetailsColumn, "DetailsColumn");
            this.DetailsColumn.Name = "DetailsColumn";
            this.DetailsColumn.ReadOnly = true;
            this.DetailsColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // DeleteColumn
            // 
            this.DeleteColumn.DataPropertyName = "IsPlaceholder";
            resources.ApplyResources(this.DeleteColumn, "DeleteColumn");
            this.DeleteColumn.Name = "DeleteColumn";
            this.DeleteColumn.ReadOnly = true;
            this.DeleteColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // CaptionColumn
            // 
            this.CaptionColumn.DataPropertyName = "Caption";
            resources.ApplyResources(this.CaptionColumn, "CaptionColumn");
            this.CaptionColumn.Name = "CaptionColumn";
            this.CaptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // TestDateColumn
            // 
            this.TestDateColumn.DataPropertyName = "TestDate";
            dataGridViewCellStyle22.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.TestDateColumn.DefaultCellStyle = dataGridViewCellStyle22;
            resources.ApplyResources(this.TestDateColumn, "TestDateColumn");
            this.TestDateColumn.Name = "TestDateColumn";
            this.TestDateColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // LimitColumn
            // 
            this.LimitColumn.DataPropertyName = "Limit";
            dataGridViewCellStyle23.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.LimitColumn.DefaultCellStyle = dataGridViewCellStyle23;
            resources.ApplyResources(this.LimitColumn, "LimitColumn");
            this.LimitColumn.Name = "LimitColumn";
            this.LimitColumn.ReadOnly = true;
            this.LimitColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Result1Column
            // 
            this.Result1Column.DataPropertyName = "Result1";
            dataGridViewCellStyle24.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Result1Column.DefaultCellStyle = dataGridViewCellStyle24;
            resources.ApplyResources(this.Result1Column, "Result1Column");
            this.Result1Column.Name = "Result1Column";
            this.Result1Column.ReadOnly = true;
            this.Result1Column.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Result2Column
            // 
            this.Result2Column.DataPropertyName = "Result2";
            dataGridViewCellStyle25.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Result2Column.DefaultCellStyle = dataGridViewCellStyle25;
            resources.ApplyResources(this.Result2Column, "Result2Column");
            this.Result2Column.Name = "Result2Column";
            this.Result2Column.ReadOnly = true;
            this.Result2Column.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // StatusColumn
            // 
            this.StatusColumn.DataPropertyName = "Status";
            dataGridViewCellStyle26.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle26.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.StatusColumn.DefaultCellStyle = dataGridViewCellStyle26;
            resources.ApplyResources(this.StatusColumn, "StatusColumn");
            this.StatusColumn.Name = "StatusColumn";
            this.StatusColumn.ReadOnly = true;
            this.StatusColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "FunctionId";
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            // 
            // ResultIdColumn
            // 
            this.ResultIdColumn.DataPropertyName = "ResultId";
            resources.ApplyResources(this.ResultIdColumn, "ResultIdColumn");
            this.ResultIdColumn.Name = "ResultIdColumn";
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.DataPropertyName = "LimitName";
            resources.ApplyResources(this.dataGridViewTextBoxColumn10, "dataGridViewTextBoxColumn10");
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "FunctionName";
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.DataPropertyName = "ApplianceId";
            resources.ApplyResources(this.dataGridViewTextBoxColumn11, "dataGridViewTextBoxColumn11");
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            // 
            // TrendColumn
            // 
            this.TrendColumn.DataPropertyName = "Trend";
            resources.ApplyResources(this.TrendColumn, "TrendColumn");
            this.TrendColumn.Name = "TrendColumn";
            this.TrendColumn.ReadOnly = true;
            this.TrendColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // ResultsDataGridView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.addFunctionButton);
            this.Controls.Add(this.grid);
            this.Name = "ResultsDataGridView";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.testResultCollectionBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource testResultCollectionBindingSource;
        private System.Windows.Forms.DataGridView grid;
        private System.Windows.Forms.Button addFunctionButton;
        private GarreBex.Controls.DataGridViewParameterColumn dataGridViewParameterColumn1;
        private GarreBex.Controls.DataGridViewParameterColumn dataGridViewParameterColumn2;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn2;
        private GarreBex.Controls.DataGridViewDetailColumn DetailsColumn;
        private GarreBex.Controls.DataGridViewDeleteColumn DeleteColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn CaptionColumn;
        private GarreBex.WindowsComponents.DataGridViewDateColumn TestDateColumn;
        private GarreBex.Controls.DataGridViewStoredValueColumn LimitColumn;
        private GarreBex.Controls.DataGridViewStoredValueColumn Result1Column;
        private GarreBex.Controls.DataGridViewStoredValueColumn Result2Column;
        private GarreBex.Controls.DataGridViewStatusColumn StatusColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn ResultIdColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private GarreBex.Controls.DataGridViewTrendColumn dataGridViewTrendColumn1;
        private GarreBex.Controls.DataGridViewTrendColumn TrendColumn;
    }
}
