/*
 * Supporting types for a data-bound tree view: event arguments that carry tree nodes along with a
 * cancel flag, a node collection, and snapshots of each node's expansion state keyed by node type
 * and id. NodeStateCollection.Merge copies expansion flags from one snapshot list onto the
 * matching entries of another.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GarreBex.Util;

namespace GarreBex.DataboundTreeView
{
    /// <summary>
    /// Derives from CancelEventArgs, so handlers get a Cancel flag along with the nodes; the
    /// parameterless constructor leaves Nodes null.
    /// </summary>
    public class DataboundTreeViewEventArgs: CancelEventArgs
    {
        MCollection<DataboundTreeNode> nodes;

        public DataboundTreeViewEventArgs()
        {
        }

        public DataboundTreeViewEventArgs( MCollection<DataboundTreeNode> nodes )
        {
            Nodes = nodes;
        }

        /// <summary>
        /// Wraps the single node in a new one-element collection, so handlers read one node and
        /// many nodes through the same Nodes property.
        /// </summary>
        public DataboundTreeViewEventArgs( DataboundTreeNode node )
        {
            Nodes = new MCollection<DataboundTreeNode>();
            Nodes.Add( node );
        }

        public MCollection<DataboundTreeNode> Nodes
        {
            get
            {
                return nodes;
            }
            set
            {
                nodes = value;
            }
        }
    }

    public class NodeCollection: MCollection<DataboundTreeNode>
    {
        public NodeCollection()
        {
        }
    }

    public class NodeState
    {
        NodeType    nodeType;
        int         nodeId;
        bool        isExpanded;

        /// <summary>
        /// Copies the type, id and expansion flag when it is built, so later changes to the node do
        /// not show up in this snapshot.
        /// </summary>
        public NodeState( DataboundTreeNode node )
        {
            nodeType   = node.NodeType;
            nodeId     = node.Id;
            isExpanded = node.IsExpanded;
        }

        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                isExpanded = value;
            }
        }

        public int NodeId
        {
            get
            {
                return nodeId;
            }
            set
            {
                nodeId = value;
            }
        }

        public NodeType NodeType
        {
            get
            {
                return nodeType;
            }
            set
            {
                nodeType = value;
            }
        }
    }

    public class NodeStateCollection: List<NodeState>
    {
        /// <summary>
        /// Returns without change if either list is null. For each source state it overwrites only
        /// the IsExpanded of the first destination entry with the same type and id. Unmatched
        /// source states are not added, and unmatched destination entries keep their flag. Example:
        /// destination {(Node,5,false)} merged with source {(Node,5,true),(Leaf,5,true)} becomes
        /// {(Node,5,true)}.
        /// </summary>
        public static void Merge( NodeStateCollection destination, NodeStateCollection source )
        {
            if ( destination == null || source == null )
            {
                return;
            }

            foreach ( NodeState sourceNodeState in source )
            {
                NodeState destinationNodeState = destination.Find( delegate( NodeState state )
                {
                    // Matching on both fields keeps a Node and a Leaf with the same id apart.
                    return (state.NodeType == sourceNodeState.NodeType && state.NodeId == sourceNodeState.NodeId);
                } );

                if ( destinationNodeState != null )
                {
                    destinationNodeState.IsExpanded = sourceNodeState.IsExpanded;
                }
            }
        }
    }

    /// <summary>
    /// The three node levels. The other names are the ones the program gives the same levels:
    /// projects and list groups are top-level nodes, premises are nodes, and appliances and list
    /// items (the deepest bound level) are leaves.
    /// </summary>
    public enum NodeType
    {
        TopLevel,
        Node,
        Leaf,

        /// <summary>
        /// Each alias has the same value as its level, so NodeType.Project == NodeType.Root is
        /// true.
        /// </summary>
        Project = TopLevel,
        TopLocation = TopLevel,
        Root = TopLevel,
        Parent = TopLevel,

        Premises = Node,
        Premise = Node,
        Location = Node,

        Appliance = Leaf,
        Asset = Leaf,
        Child = Leaf,
    }

    enum NodeRegion
    {
        Middle,
        Top,
        Bottom,
    }
}
