// Stand-in for the Aga.Controls tree library (not served for net48): the model side of the tree view,
// written from the callers in src/Main/Modules/Core (only the members they use).
using System;
using System.Collections;

namespace Aga.Controls.Tree
{
    /// <summary>Path from the model's root to a node: the tags of the node and its ancestors, outermost first.</summary>
    public class TreePath
    {
        public static readonly TreePath Empty = new TreePath();

        public object[] FullPath { get; }

        public object LastNode => FullPath.Length > 0 ? FullPath[FullPath.Length - 1] : null;

        public TreePath()
        {
            FullPath = new object[0];
        }

        public TreePath(object[] path)
        {
            FullPath = path;
        }

        public bool IsEmpty() => FullPath.Length == 0;
    }

    public class TreePathEventArgs : EventArgs
    {
        public TreePath Path { get; }

        public TreePathEventArgs(TreePath path)
        {
            Path = path ?? TreePath.Empty;
        }
    }

    public class TreeModelEventArgs : TreePathEventArgs
    {
        public object[] Children { get; }
        public int[] Indices { get; }

        public TreeModelEventArgs(TreePath parent, int[] indices, object[] children) : base(parent)
        {
            Indices = indices;
            Children = children;
        }
    }

    /// <summary>What a TreeViewAdv shows: children per path, and change events the view follows.</summary>
    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);
        bool IsLeaf(TreePath treePath);

        event EventHandler<TreeModelEventArgs> NodesChanged;
        event EventHandler<TreeModelEventArgs> NodesInserted;
        event EventHandler<TreeModelEventArgs> NodesRemoved;
        event EventHandler<TreePathEventArgs> StructureChanged;
    }

    public interface IToolTipProvider
    {
    }

    /// <summary>Column a node control belongs to; the callers use the tree without columns.</summary>
    public class TreeColumn
    {
    }

    public enum ImageScaleMode
    {
        /// <summary>Small images are scaled up to the row height, large ones down.</summary>
        ScaleUp,
    }

    public enum BackgroundPaintMode
    {
        StandardAndBackgroundImage,
    }

    public enum DrawSelectionMode
    {
        None,
        Active,
        Inactive,
        FullRowSelect,
    }
}
