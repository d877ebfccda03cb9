/*
 * Wraps nodeData items as rows for Aga's tree view. Each CodeNode exposes display strings and a
 * background brush computed from its nodeData, and keeps its children in a collection that sets
 * their Parent links and reports structure changes. A node finds its model by walking Parent links
 * up to the root that CodeTreeModel marks. It reports changes with a path that runs from the first
 * level below that root down to itself.
 */
using Aga.Controls.Tree;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Drawing;

namespace Main.Modules.Core
{
    /// <summary>
    /// One row of the variable and stack trees: the tag of its TreeNodeAdv, with the properties
    /// the tree's node controls show (bound by name in InsightForm.Designer.cs).
    /// </summary>
    public class CodeNode
    {
        static readonly Brush ChangedBrush = new SolidBrush(Color.FromArgb(255, 255, 200));
        static readonly Brush LocalChangesBrush = new SolidBrush(Color.FromArgb(255, 225, 225));

        /// <summary>
        /// Set and cleared by the parent's child collection; null on the root and on detached
        /// nodes, which then find no model to notify.
        /// </summary>
        internal CodeNode Parent;
        internal CodeTreeModel Model;   // set on the invisible root of a CodeTreeModel

        public CodeNode(string text, string dataType, Image icon, nodeData node)
        {
            Text = text;
            DataType = dataType;
            Icon = icon;
            Node = node;
            Nodes = new CodeNodeCollection(this);
        }

        public nodeData Node { get; }
        public Collection<CodeNode> Nodes { get; }
        public int Level { get; set; } = -1;  // stack level of a frame; InitCodeNodes expands level 0
        public bool Expanded { get; set; }
        public TreeNodeAdv Tna { get; set; }

        public Image Icon { get; }
        public string Text { get; }
        public string DataType { get; }
        /// <summary>
        /// These strings are null, or empty for LevelStr, when there is nothing to show: Separator
        /// without a data type, ThreadState and Value depending on whether the node holds
        /// ThreadData, NodeRef except for dynamic nodes with an AccessRef.
        /// </summary>
        public string Separator => DataType != null ? " : " : null;
        public string ThreadState => (Node?.Data as ThreadData)?.GetThreadState(true);
        public string Value => Node == null || Node.Data is ThreadData ? null : Node.GetValue();
        public string NodeRef => Node != null && Node.DynamicNode && Node.AccessRef != null ? " => " + Node.AccessRef.Path : null;
        public string LevelStr => Level >= 0 ? "#" + Level : "";

        /// <summary>Row background when not selected: local edits, else a value changed by the last read.</summary>
        public Brush BackBrush
        {
            get
            {
                if (Node == null)
                    return null;
                if (Node.LocalChanges)
                    return LocalChangesBrush;
                return Node.ChangedSinceLast ? ChangedBrush : null;
            }
        }

        /// <summary>Repaints the row in the tree that shows it.</summary>
        public void UpdateValue()
        {
            // Does nothing on a detached node or the root, which have no parent to index them
            // under; otherwise it reports this one row as changed at its index in the parent's
            // list.
            CodeTreeModel model = FindModel();
            if (model != null && Parent != null)
                model.OnNodesChanged(new TreeModelEventArgs(Parent.GetPath(), new[] { Parent.Nodes.IndexOf(this) }, new object[] { this }));
        }

        CodeTreeModel FindModel()
        {
            CodeNode n = this;
            while (n.Parent != null)
                n = n.Parent;
            return n.Model;
        }

        /// <summary>
        /// The root is left out, so a top-level node gets a one-item path and the root an empty
        /// one, which CodeTreeModel.GetNode maps back to the root.
        /// </summary>
        TreePath GetPath()
        {
            var path = new List<object>();
            for (CodeNode n = this; n.Parent != null; n = n.Parent)
                path.Insert(0, n);
            return new TreePath(path.ToArray());
        }

        void OnStructureChanged()
        {
            FindModel()?.OnStructureChanged(new TreePathEventArgs(GetPath()));
        }

        /// <summary>Child list that links the children to this node and tells the model of changes.</summary>
        class CodeNodeCollection : Collection<CodeNode>
        {
            readonly CodeNode owner;

            public CodeNodeCollection(CodeNode owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, CodeNode item)
            {
                base.InsertItem(index, item);
                item.Parent = owner;
                owner.OnStructureChanged();
            }

            /// <summary>
            /// A replaced or removed node is unlinked only if it still points here, so a node
            /// already moved under another parent keeps that link.
            /// </summary>
            protected override void SetItem(int index, CodeNode item)
            {
                if (this[index].Parent == owner)
                    this[index].Parent = null;
                base.SetItem(index, item);
                item.Parent = owner;
                owner.OnStructureChanged();
            }

            protected override void RemoveItem(int index)
            {
                if (this[index].Parent == owner)
                    this[index].Parent = null;
                base.RemoveItem(index);
                owner.OnStructureChanged();
            }

            protected override void ClearItems()
            {
                foreach (CodeNode n in this)
                    if (n.Parent == owner)
                        n.Parent = null;
                base.ClearItems();
                owner.OnStructureChanged();
            }
        }
    }
}
