using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace GarreBex.PropertyGridEx
{
	/// <summary>
	/// A property grid that shows custom properties (<see cref="Items"/>) instead of an object's
	/// own: each one bound to a member of a binding source's current item or of an object, with
	/// its caption, category and, for looked-up values, a list of choices. The help pane's labels
	/// and the toolbar are offered for the designer.
	/// </summary>
	public class PropertyGridEx : PropertyGrid
	{
		private readonly CustomPropertyCollection items;
		private bool showCustomProperties;
		private Label docCommentTitle;
		private Label docCommentDescription;
		private ToolStrip toolStrip;
		private Image docCommentImage;

		public PropertyGridEx()
		{
			items = new CustomPropertyCollection(this);
		}

		/// <summary>The custom properties shown while ShowCustomProperties is on.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CustomPropertyCollection Items
		{
			get { return items; }
		}

		[DefaultValue(false)]
		public bool ShowCustomProperties
		{
			get { return showCustomProperties; }
			set
			{
				showCustomProperties = value;
				SelectedObject = value ? items : null;
			}
		}

		/// <summary>Re-reads the custom properties (their values, and which of them are shown).</summary>
		public override void Refresh()
		{
			if (showCustomProperties)
			{
				string selected = SelectedGridItem != null && SelectedGridItem.PropertyDescriptor != null ? SelectedGridItem.PropertyDescriptor.Name : null;
				SelectedObject = null;
				SelectedObject = items;
				if (selected != null)
					selectGridItem(selected);
			}
			base.Refresh();
		}

		/// <summary>Selects the row of the custom property with this name; false when it is not shown.</summary>
		private bool selectGridItem(string name)
		{
			GridItem root = SelectedGridItem;
			while (root != null && root.Parent != null)
				root = root.Parent;
			GridItem item = root != null ? find(root, name) : null;
			if (item == null)
				return false;
			SelectedGridItem = item;
			return true;
		}

		private static GridItem find(GridItem parent, string name)
		{
			foreach (GridItem child in parent.GridItems)
			{
				if (child.PropertyDescriptor != null && child.PropertyDescriptor.Name == name)
					return child;
				GridItem found = find(child, name);
				if (found != null)
					return found;
			}
			return null;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Label DocCommentTitle
		{
			get
			{
				if (docCommentTitle == null)
					docCommentTitle = part<Label>("help_title_label", "m_labelTitle") ?? new Label();
				return docCommentTitle;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Label DocCommentDescription
		{
			get
			{
				if (docCommentDescription == null)
					docCommentDescription = part<Label>("help_description_label", "m_labelDesc") ?? new Label();
				return docCommentDescription;
			}
		}

		/// <summary>A picture for the help pane; shown as the title label's image.</summary>
		public Image DocCommentImage
		{
			get { return docCommentImage; }
			set
			{
				docCommentImage = value;
				DocCommentTitle.Image = value;
				DocCommentTitle.ImageAlign = ContentAlignment.MiddleLeft;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ToolStrip ToolStrip
		{
			get
			{
				if (toolStrip == null)
					toolStrip = part<ToolStrip>("toolbar", "toolStrip") ?? new ToolStrip();
				return toolStrip;
			}
		}

		/// <summary>
		/// A part of the base grid, found by its field name (the Mono and the .NET Framework names are
		/// tried; the help pane's labels sit in its "doccomment" control under .NET).
		/// </summary>
		private T part<T>(string monoName, string netName) where T : class
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
			FieldInfo field = typeof(PropertyGrid).GetField(monoName, flags) ?? typeof(PropertyGrid).GetField(netName, flags);
			if (field != null)
				return field.GetValue(this) as T;
			FieldInfo docComment = typeof(PropertyGrid).GetField("doccomment", flags);
			object owner = docComment != null ? docComment.GetValue(this) : null;
			field = owner != null ? owner.GetType().GetField(netName, flags) : null;
			return field != null ? field.GetValue(owner) as T : null;
		}
	}
}
