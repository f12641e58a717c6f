using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.Common;
using System.Drawing;
using GarreBex.Main;

namespace GarreBex.Controls
{
	/// <summary>
	/// Label that displays a test status as text and colour.
	/// </summary>
	public class StatusLabel : System.Windows.Forms.Label
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Drawing.Color originalBackColor = SystemColors.Control;

		/// <summary>
		/// Remembers the back colour in effect after initialisation, so it can be restored when the
		/// status cannot be resolved.
		/// </summary>
		public StatusLabel()
		{
			InitializeComponent();
			this.originalBackColor = this.BackColor;
			this.DataBindings.CollectionChanged += new CollectionChangeEventHandler(DataBindings_CollectionChanged);
		}

		/// <summary>
		/// Runs on every binding change. The handler is removed before it is added so that
		/// Text_Format is attached to the Text binding only once.
		/// </summary>
		void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			if (DataBindings["Text"] != null)
			{
				DataBindings["Text"].Format -= new ConvertEventHandler(Text_Format);
				DataBindings["Text"].Format += new ConvertEventHandler(Text_Format);
			}
		}

		/// <summary>
		/// Replaces the bound Int16 status with its display text and recolours the label. Any other
		/// value keeps the text as it is and restores the original colour.
		/// </summary>
		void Text_Format(object sender, ConvertEventArgs e)
		{
			if (e.Value is Int16)
			{
				// When GetStatusColor returns null, the original colour is used.
				this.BackColor = Common.GetStatusColor((Int16)e.Value) ?? originalBackColor;
				e.Value = Common.GetStatusText((Int16)e.Value);
			}
			else
			{
				this.BackColor = originalBackColor;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
