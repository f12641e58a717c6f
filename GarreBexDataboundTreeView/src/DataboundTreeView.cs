/*
 * Lets a tree view be bound to list data: BindingMember holds a BindingSource and the names of the
 * id, display, top-level id and parent id members, and CreatePropertyDescriptors turns them into a
 * PropertyDescriptors object for a given BindingContext. PropertyDescriptors resolves the
 * CurrencyManager and one descriptor per named member, then reads and writes those values on list
 * items by index, with overloads that use the manager's current position. DataboundTreeNode is a
 * TreeNode that records a row id, a list position, its top-level node and a NodeType that picks
 * its image, and can test whether its whole subtree is expanded or collapsed.
 * CreatePropertyDescriptors must run before PropertyDescriptors returns anything but null.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace GarreBex.DataboundTreeView
{
    /// <summary>
    /// The type converter makes this expandable in a property grid; only the member names and
    /// DataSource are serialized, so descriptors must be rebuilt after deserialization.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(BindingMemberConverter))]
    public class BindingMember
    {
        private BindingSource dataSource;
        private string idMember;
        private string displayMember;
        private string topLevelIdMember;
        private string parentIdMember;
        /// <summary>
        /// Stays null until CreatePropertyDescriptors runs with a non-null DataSource.
        /// </summary>
        [NonSerialized] private PropertyDescriptors propertyDescriptors;

        [Category("BindingMember Properties")]
        [Description("Data table name.")]
        public BindingSource DataSource
        {
            get { return this.dataSource; }
            set { this.dataSource = value; }
        }

        [Category("BindingMember Properties")]
        [Description("Data member used as an Id.")]
        public string IdMember
        {
            get { return this.idMember; }
            set { this.idMember = value; }
        }

        [Category("BindingMember Properties")]
        [Description("Data member used as node display text.")]
        public string DisplayMember
        {
            get { return this.displayMember; }
            set { this.displayMember = value; }
        }

        [Category("BindingMember Properties")]
        [Description("Data member used as top level node.")]
        public string TopLevelIdMember
        {
            get { return this.topLevelIdMember; }
            set { this.topLevelIdMember = value; }
        }

        [Category("BindingMember Properties")]
        [Description("Data member used as a parent id for multi-level nodes.")]
        public string ParentIdMember
        {
            get { return this.parentIdMember; }
            set { this.parentIdMember = value; }
        }

        [Browsable(false)]
        public PropertyDescriptors PropertyDescriptors
        {
            get { return this.propertyDescriptors; }
        }

        /// <summary>
        /// Each call builds a new PropertyDescriptors from the current member names, so call again
        /// after changing any of them. A null DataSource returns early and keeps whatever
        /// descriptors an earlier call created.
        /// </summary>
        public void CreatePropertyDescriptors(BindingContext bindingContext)
        {
            if (this.DataSource == null)
            {
                return;
            }

            this.propertyDescriptors = new PropertyDescriptors(bindingContext, this.DataSource, this.IdMember,
                                                               this.DisplayMember, this.TopLevelIdMember,
                                                               this.ParentIdMember);
        }
    }

    public class BindingMemberConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context,
                                         System.Globalization.CultureInfo culture,
                                         object value, Type destinationType)
        {
            // When the converter is asked to convert to a string, return the text of the
            // binding member's data source.
            if ((destinationType == typeof(string)) && (value is BindingMember))
            {
                BindingMember member = (BindingMember)value;
                // Converts the DataSource instead of the member, so the collapsed grid entry shows
                // the data source's text.
                return base.ConvertTo(context, culture, member.DataSource, destinationType);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Every accessor goes through CurrencyManager.List, so positions are indexes into that list
    /// and must be in range; only the getters guard against negative positions.
    /// </summary>
    [Serializable]
    public class PropertyDescriptors
    {
        private CurrencyManager currencyManager;
        private PropertyDescriptor idPropertyDescriptor;
        private PropertyDescriptor namePropertyDescriptor;
        private PropertyDescriptor topLevelIdPropertyDescriptor;
        private PropertyDescriptor parentIdPropertyDescriptor;

        /// <summary>
        /// A null dataSource returns at once, leaving CurrencyManager and all four descriptors
        /// null.
        /// </summary>
        public PropertyDescriptors(BindingContext bindingContext,
                                   BindingSource dataSource, string idMember,
                                   string nameMember, string topLevelMember, string parentMember)
        {
            if (dataSource == null)
            {
                return;
            }

            // The BindingContext indexer can return a PropertyManager for non-list sources; the
            // as-cast then gives null and the constructor throws.
            this.CurrencyManager = bindingContext[dataSource] as CurrencyManager;

            if (this.CurrencyManager == null)
            {
                throw new NullReferenceException("CurrencyManager not available.");
            }

            // Each member name is optional. A null name leaves its descriptor null, which makes
            // the matching setter do nothing and the getter return null; a name matching no
            // property has the same effect, since the collection indexer returns null for it.
            if (idMember != null)
            {
                this.idPropertyDescriptor = this.CurrencyManager.GetItemProperties()[idMember];
            }

            if (nameMember != null)
            {
                this.namePropertyDescriptor = this.CurrencyManager.GetItemProperties()[nameMember];
            }

            if (topLevelMember != null)
            {
                this.topLevelIdPropertyDescriptor = this.CurrencyManager.GetItemProperties()[topLevelMember];
            }

            if (parentMember != null)
            {
                this.parentIdPropertyDescriptor = this.CurrencyManager.GetItemProperties()[parentMember];
            }
        }

        public CurrencyManager CurrencyManager
        {
            get { return this.currencyManager; }
            set { this.currencyManager = value; }
        }

        public bool IsBindingSuspended
        {
            get { return this.CurrencyManager.IsBindingSuspended; }
        }

        /// <summary>
        /// No bounds check here: position must be a valid index into the list.
        /// </summary>
        public void SetName(int position, string text)
        {
            if (this.namePropertyDescriptor != null)
            {
                this.namePropertyDescriptor.SetValue(this.CurrencyManager.List[position], text);
            }
        }

        public void SetName(string text)
        {
            this.SetName(this.CurrencyManager.Position, text);
        }

        /// <summary>
        /// Returns null with no name descriptor or a negative position, as when the manager is
        /// empty and Position is -1. Otherwise Convert.ToString is used, so a DBNull value comes
        /// back as an empty string, not null.
        /// </summary>
        public string GetName(int position)
        {
            if ((this.namePropertyDescriptor == null) || (position < 0))
            {
                return null;
            }

            return Convert.ToString(this.namePropertyDescriptor.GetValue(this.CurrencyManager.List[position]));
        }

        public string GetName()
        {
            return this.GetName(this.CurrencyManager.Position);
        }

        /// <summary>
        /// Assigns only when the position differs, so the caller learns whether it requested a
        /// move; an equal position returns false without touching the manager.
        /// </summary>
        public bool SetCurrencyManagerPosition(int position)
        {
            if (this.CurrencyManager.Position != position)
            {
                this.CurrencyManager.Position = position;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A null id is written as DBNull.Value, the counterpart of GetIdGeneric reading DBNull as
        /// null. For example, SetParentId(3, null) stores DBNull in the parent column of list item
        /// 3.
        /// </summary>
        private void SetIdGeneric(PropertyDescriptor propertyDescriptor, int position, int? id)
        {
            if (propertyDescriptor != null)
            {
                if (id.HasValue)
                {
                    propertyDescriptor.SetValue(this.CurrencyManager.List[position], id.Value);
                }
                else
                {
                    propertyDescriptor.SetValue(this.CurrencyManager.List[position], DBNull.Value);
                }
            }
        }

        /// <summary>
        /// Returns null for a missing descriptor, a negative position or a DBNull value. Otherwise
        /// Convert.ToInt32 is applied: a long 42 gives 42, a string "7" gives 7, a plain null
        /// reference gives 0, and a value outside the int range throws OverflowException.
        /// </summary>
        private int? GetIdGeneric(PropertyDescriptor propertyDescriptor, int position)
        {
            if ((propertyDescriptor == null) || (position < 0))
            {
                return null;
            }

            object value = propertyDescriptor.GetValue(this.CurrencyManager.List[position]);

            if (value == DBNull.Value)
            {
                return null;
            }

            return Convert.ToInt32(value);
        }

        /// <summary>
        /// Id, parent id and top-level id share the generic helpers and differ only in the
        /// descriptor passed.
        /// </summary>
        public void SetId(int position, int? id)
        {
            this.SetIdGeneric(this.idPropertyDescriptor, position, id);
        }

        /// <summary>
        /// Parameterless overloads act on the row at CurrencyManager.Position.
        /// </summary>
        public void SetId(int? id)
        {
            this.SetId(this.CurrencyManager.Position, id);
        }

        public int? GetId(int position)
        {
            return this.GetIdGeneric(this.idPropertyDescriptor, position);
        }

        public int? GetId()
        {
            return this.GetId(this.CurrencyManager.Position);
        }

        public void SetParentId(int position, int? id)
        {
            this.SetIdGeneric(this.parentIdPropertyDescriptor, position, id);
        }

        public void SetParentId(int? id)
        {
            this.SetParentId(this.CurrencyManager.Position, id);
        }

        public int? GetParentId(int position)
        {
            return this.GetIdGeneric(this.parentIdPropertyDescriptor, position);
        }

        public int? GetParentId()
        {
            return this.GetParentId(this.CurrencyManager.Position);
        }

        public void SetTopLevelId(int position, int? id)
        {
            this.SetIdGeneric(this.topLevelIdPropertyDescriptor, position, id);
        }

        public void SetTopLevelId(int? id)
        {
            this.SetTopLevelId(this.CurrencyManager.Position, id);
        }

        public int? GetTopLevelId(int position)
        {
            return this.GetIdGeneric(this.topLevelIdPropertyDescriptor, position);
        }

        public int? GetTopLevelId()
        {
            return this.GetTopLevelId(this.CurrencyManager.Position);
        }
    }

    /// <summary>
    /// Id and Position link the node to a row: Position indexes the CurrencyManager list used by
    /// PropertyDescriptors.
    /// </summary>
    [Serializable]
    public class DataboundTreeNode : TreeNode
    {
        private int id;
        private int position;
        private DataboundTreeNode topLevelNode;
        private NodeType nodeType;
        private bool hasAttachments;

        /// <summary>
        /// The three node types map to image indexes 0, 1 and 2 of the tree view's ImageList; any
        /// other value keeps the default indexes.
        /// </summary>
        public DataboundTreeNode(string text, int id,
                                 int position, DataboundTreeNode topLevelNode, NodeType nodeType)
        {
            this.Text = text;
            this.Id = id;
            this.Position = position;
            this.NodeType = nodeType;
            // A null topLevelNode makes the node its own top level, so TopLevelNode is non-null
            // after construction.
            this.TopLevelNode = topLevelNode ?? this;

            switch (nodeType)
            {
                case NodeType.TopLevel:
                    this.ImageIndex = 0;
                    this.SelectedImageIndex = 0;
                    break;
                case NodeType.Node:
                    this.ImageIndex = 1;
                    this.SelectedImageIndex = 1;
                    break;
                case NodeType.Leaf:
                    this.ImageIndex = 2;
                    this.SelectedImageIndex = 2;
                    break;
                default:
                    break;
            }
        }

        public int Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

        public NodeType NodeType
        {
            get { return this.nodeType; }
            set { this.nodeType = value; }
        }

        public DataboundTreeNode TopLevelNode
        {
            get { return this.topLevelNode; }
            set { this.topLevelNode = value; }
        }

        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public bool HasAttachments
        {
            get { return this.hasAttachments; }
            set { this.hasAttachments = value; }
        }

        /// <summary>
        /// True when this node is expanded or has no children, and every descendant that has
        /// children is expanded. Example: a root that is expanded, with child A expanded over
        /// leaves and child B collapsed with children, gives false because of B.
        /// </summary>
        public bool IsSubTreeExpanded
        {
            get { return (this.IsExpanded || (this.Nodes.Count == 0)) && this.isSubTreeExpanded(this); }
        }

        /// <summary>
        /// True when this node is collapsed and no descendant reports IsExpanded.
        /// </summary>
        public bool IsSubTreeCollapsed
        {
            get { return (!this.IsExpanded) && this.isSubTreeCollapsed(this); }
        }

        /// <summary>
        /// These hiding properties cast the base results; a null passes through, but a plain
        /// TreeNode in the tree would throw InvalidCastException.
        /// </summary>
        public new DataboundTreeNode PrevNode
        {
            get { return (DataboundTreeNode)base.PrevNode; }
        }

        public new DataboundTreeNode NextNode
        {
            get { return (DataboundTreeNode)base.NextNode; }
        }

        public new DataboundTreeNode Parent
        {
            get { return (DataboundTreeNode)base.Parent; }
        }

        public new DataboundTreeNode FirstNode
        {
            get { return (DataboundTreeNode)base.FirstNode; }
        }

        public new DataboundTreeNode LastNode
        {
            get { return (DataboundTreeNode)base.LastNode; }
        }

        public new DataboundTreeNode NextVisibleNode
        {
            get { return (DataboundTreeNode)base.NextVisibleNode; }
        }

        public new DataboundTreeNode PrevVisibleNode
        {
            get { return (DataboundTreeNode)base.PrevVisibleNode; }
        }

        /// <summary>
        /// Uses as rather than a cast, so a node in an ordinary TreeView or in no tree yields null.
        /// </summary>
        public new DataboundTreeView TreeView
        {
            get { return base.TreeView as DataboundTreeView; }
        }

        /// <summary>
        /// Depth-first walk that stops at the first child that has children and is not expanded.
        /// </summary>
        private bool isSubTreeExpanded(DataboundTreeNode startNode)
        {
            bool result = true;

            foreach (DataboundTreeNode node in startNode.Nodes)
            {
                // Since result starts true and the loop returns as soon as it turns false, this is
                // true only when this child is expanded or a leaf.
                result &= (node.IsExpanded || (node.Nodes.Count == 0));

                if (!result)
                {
                    return false;
                }

                if (node.Nodes.Count > 0)
                {
                    // A false from a deeper level is not returned at once; the check at the start
                    // of the next iteration returns it, or the loop ends and returns it.
                    result &= this.isSubTreeExpanded(node);
                }
            }

            return result;
        }

        /// <summary>
        /// Same walk as isSubTreeExpanded, but it stops at the first expanded descendant.
        /// </summary>
        private bool isSubTreeCollapsed(DataboundTreeNode startNode)
        {
            bool result = true;

            foreach (DataboundTreeNode node in startNode.Nodes)
            {
                // Leaves are tested too, so a leaf that reports IsExpanded makes the subtree count
                // as not collapsed.
                result &= (!node.IsExpanded);

                if (!result)
                {
                    return false;
                }

                if (node.Nodes.Count > 0)
                {
                    result &= this.isSubTreeCollapsed(node);
                }
            }

            return result;
        }
    }
}
