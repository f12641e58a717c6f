using System;
using System.Collections.Generic;

namespace GarreBex
{
	/// <summary>
	/// Summary description for AutoTestNewManager.
	/// </summary>
	public class AutoTestNewManager : DataListManager
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private GarreBex.Controls.AutoTestDefinitionNewControl autoTestDefinitionControl;

		#region Constructors

		private AutoTestNewManager()
		{}

		public AutoTestNewManager(DataListManagerMode mode, GarreBex.InstrumentPlugins.DataListType type, GarreBex.InstrumentPlugins.Interfaces.IInstrumentPlugin plugin)
		: base(mode, type, plugin)
		{
			if (! (plugin is GarreBex.InstrumentPlugins.PAT.Definitions.DorbeRiaPlugin) )
			{
				throw new Exception("Only PAT plugins support auto tests");
			}

			InitializeComponent();

			autoTestDefinitionControl.AutoTestDefinition = ((GarreBex.InstrumentPlugins.PAT.Definitions.DorbeRiaPlugin)plugin).AutoTestDefinition;
			updateAutoTestDefinitionControl();

			Height = autoTestDefinitionControl.Bottom + 100;
			MinimumSize = Size;
		}

		#endregion


		protected override void AddNewItem()
		{
			updateCurrentDataBoundRow();

			base.AddNewItem();

			if (this.CurrentDataBoundRow != null)
			{
				CurrentDataBoundRow.Value = testDefinitions.InitialTestCode;

				if ( !CurrentDataBoundRow.IsValueNull() )
				{
					autoTestDefinitionControl.AutoTestCode = this.CurrentDataBoundRow.Value;
				}
			}

			this.dataSet.Update();
		}

		protected override void CopyItem()
		{
			updateCurrentDataBoundRow();

			GarreBex.BusinessLayer.DataListsDataSet.DataListItemsRow existingRow = this.CurrentDataBoundRow;

			tree.AddNode(tree.SelectedNode.Parent, GarreBex.DataboundTreeView.NodeType.Leaf,
				Util.MString.ShortenText(GarreBex.Main.Properties.Res.CopyOfFormat(tree.SelectedNode.Text), 15));

			if (this.CurrentDataBoundRow != null)
			{
				CurrentDataBoundRow.Value = existingRow.Value;

				if ( !CurrentDataBoundRow.IsValueNull() )
				{
					autoTestDefinitionControl.AutoTestCode = this.CurrentDataBoundRow.Value;
				}
			}

			this.dataSet.Update();
		}

		protected override void getSelectedItems(InstrumentPlugins.DataList selectedItems, System.Collections.IList nodes)
		{
			foreach (GarreBex.DataboundTreeView.DataboundTreeNode node in nodes)
			{
				if (node.NodeType == GarreBex.DataboundTreeView.NodeType.Leaf)
				{
					if (dataListType != null)
					{
						BusinessLayer.DataListsDataSet.DataListItemsRow row = dataSet.DataListItems.FindByDataListItemId( node.Id );

						if (row.IsValueNull())
						{
							row.Value = testDefinitions.InitialTestCode;
						}

						if (row != null)
						{
							selectedItems.Add(node.Text, row.Value);
						}
					}
					else
					{
						selectedItems.Add(node.Text);
					}
				}
				else
				{
					getSelectedItems(selectedItems, node.Nodes);
				}
			}
		}

		private void tree_AfterSelect_1(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			updateAutoTestDefinitionControl();
		}

		private void updateAutoTestDefinitionControl()
		{
			bool enableEditor = this.CurrentDataBoundRow != null && !this.CurrentDataBoundRow.IsValueNull();

			autoTestDefinitionControl.Enabled = enableEditor;

			if (enableEditor)
			{
				autoTestDefinitionControl.AutoTestCode = CurrentDataBoundRow.Value;
			}
		}

		private void tree_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			updateCurrentDataBoundRow();
		}

		
		private GarreBex.InstrumentPlugins.PAT.TestDefinitions.Interfaces.IAutoTestDefinition testDefinitions
		{
			get { return (plugin as GarreBex.InstrumentPlugins.PAT.Definitions.DorbeRiaPlugin).AutoTestDefinition; }
		}

		protected override void OnButtonClicked(System.ComponentModel.CancelEventArgs e)
		{
			updateCurrentDataBoundRow();
			guiElementsUpdate();
		}

		protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
		{
			updateCurrentDataBoundRow();
			base.OnFormClosing(e);
		}

		private void updateCurrentDataBoundRow()
		{
			if (this.CurrentDataBoundRow != null)
			{
				CurrentDataBoundRow.Value = autoTestDefinitionControl.AutoTestDefinition.AutoTestCode;
			}
		}

		#region Misc

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.autoTestDefinitionControl = new GarreBex.Controls.AutoTestDefinitionNewControl();
			((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.autoTestDefinitionControl)).BeginInit();
			this.SuspendLayout();
			// 
			// tree
			// 
			this.tree.LeafLevel.DataSource = null;
			this.tree.LeafLevel.DisplayMember = null;
			this.tree.LeafLevel.IdMember = null;
			this.tree.LeafLevel.ParentIdMember = null;
			this.tree.LeafLevel.TopLevelIdMember = null;
			this.tree.LineColor = System.Drawing.Color.Black;
			this.tree.NodeLevel.DataSource = null;
			this.tree.NodeLevel.DisplayMember = null;
			this.tree.NodeLevel.IdMember = null;
			this.tree.NodeLevel.ParentIdMember = null;
			this.tree.NodeLevel.TopLevelIdMember = null;
			this.tree.Size = new System.Drawing.Size(286, 415);
			this.tree.TopLevel.DataSource = null;
			this.tree.TopLevel.DisplayMember = null;
			this.tree.TopLevel.IdMember = null;
			this.tree.TopLevel.ParentIdMember = null;
			this.tree.TopLevel.TopLevelIdMember = null;
			this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect_1);
			this.tree.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tree_BeforeSelect);
			// 
			// niceLine
			// 
			this.niceLine.Size = new System.Drawing.Size(769, 15);
			// 
			// closeButton
			// 
			this.closeButton.Location = new System.Drawing.Point(705, 479);
			// 
			// selectButton
			// 
			this.selectButton.Location = new System.Drawing.Point(624, 479);
			// 
			// autoTestDefinitionControl
			// 
			this.autoTestDefinitionControl.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.autoTestDefinitionControl.AutoSize = true;
			this.autoTestDefinitionControl.AutoTestCode = "";
			this.autoTestDefinitionControl.AutoTestDefinition = null;
			this.autoTestDefinitionControl.IsReadOnly = false;
			this.autoTestDefinitionControl.Location = new System.Drawing.Point(304, 37);
			this.autoTestDefinitionControl.Name = "autoTestDefinitionControl";
			this.autoTestDefinitionControl.Size = new System.Drawing.Size(474, 415);
			this.autoTestDefinitionControl.TabIndex = 24;
			// 
			// AutoTestNewManager
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(792, 514);
			this.Controls.Add(this.autoTestDefinitionControl);
			this.Name = "AutoTestManager";
			this.Controls.SetChildIndex(this.instructionLabel, 0);
			this.Controls.SetChildIndex(this.sendButton, 0);
			this.Controls.SetChildIndex(this.receiveButton, 0);
			this.Controls.SetChildIndex(this.selectButton, 0);
			this.Controls.SetChildIndex(this.tree, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.niceLine, 0);
			this.Controls.SetChildIndex(this.autoTestDefinitionControl, 0);
			((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.autoTestDefinitionControl)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#endregion
	}
}
