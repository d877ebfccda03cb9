/*
 * Serves a tree of CodeNodes to Aga's tree view through an invisible root node that carries a back
 * link to the model. Child and leaf queries read the CodeNode child lists directly, and CodeNode
 * calls the two internal methods to raise change events.
 */
using Aga.Controls.Tree;
using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace Main.Modules.Core
{
    /// <summary>The model of the variable and stack trees: top CodeNodes, each with its child nodes.</summary>
    public class CodeTreeModel : ITreeModel
    {
        readonly CodeNode root = new CodeNode(null, null, null, null);

        public CodeTreeModel()
        {
            root.Model = this;
        }

        public Collection<CodeNode> Nodes => root.Nodes;

        public event EventHandler<TreeModelEventArgs> NodesChanged;
        public event EventHandler<TreeModelEventArgs> NodesInserted;
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;

        /// <summary>
        /// An empty path names the root; any other path ends at the CodeNode it refers to.
        /// </summary>
        CodeNode GetNode(TreePath treePath) => treePath.IsEmpty() ? root : (CodeNode)treePath.LastNode;

        public IEnumerable GetChildren(TreePath treePath) => GetNode(treePath).Nodes;

        public bool IsLeaf(TreePath treePath) => GetNode(treePath).Nodes.Count == 0;

        internal void OnNodesChanged(TreeModelEventArgs e) => NodesChanged?.Invoke(this, e);

        internal void OnStructureChanged(TreePathEventArgs e) => StructureChanged?.Invoke(this, e);
    }
}
