// Stand-in for the Aga.Controls tree library (not served for net48): the node controls that draw one
// value of a row, bound to a property of the node's tag by DataPropertyName. Written from the callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    public class DrawContext
    {
        public DrawSelectionMode DrawSelection { get; set; }
        public bool Enabled { get; set; }
    }

    public class DrawEventArgs : EventArgs
    {
        public TreeNodeAdv Node { get; }
        public DrawContext Context { get; }
        public Color TextColor { get; set; }
        public Brush BackgroundBrush { get; set; }
        public Font Font { get; set; }

        public DrawEventArgs(TreeNodeAdv node, DrawContext context)
        {
            Node = node;
            Context = context;
        }
    }

    public abstract class NodeControl : Component
    {
        public string DataPropertyName { get; set; }
        public int LeftMargin { get; set; }
        public TreeColumn ParentColumn { get; set; }

        protected object GetValue(TreeNodeAdv node)
        {
            if (node.Tag == null || string.IsNullOrEmpty(DataPropertyName))
                return null;
            var prop = node.Tag.GetType().GetProperty(DataPropertyName);
            return prop?.GetValue(node.Tag, null);
        }

        /// <summary>Draws the node's value at x on the row and returns the width used.</summary>
        internal abstract int Draw(TreeViewAdv tree, TreeNodeAdv node, DrawContext context, Graphics g, int x, int y, int height);
    }

    public class NodeIcon : NodeControl
    {
        public ImageScaleMode ScaleMode { get; set; }

        internal override int Draw(TreeViewAdv tree, TreeNodeAdv node, DrawContext context, Graphics g, int x, int y, int height)
        {
            Image img = GetValue(node) as Image;
            if (img == null)
                return 0;
            int w = img.Width, h = img.Height;
            if (h != height && (ScaleMode == ImageScaleMode.ScaleUp || h > height))
            {
                w = w * height / h;
                h = height;
            }
            g.DrawImage(img, new Rectangle(x, y + (height - h) / 2, w, h));
            return w;
        }
    }

    /// <summary>Icon taken from the bound property, like NodeIcon.</summary>
    public class NodeStateIcon : NodeIcon
    {
    }

    public class NodeTextBox : NodeControl
    {
        const TextFormatFlags Format = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding |
            TextFormatFlags.ExpandTabs | TextFormatFlags.VerticalCenter;

        public Font Font { get; set; }
        public bool IncrementalSearchEnabled { get; set; }

        public event EventHandler<DrawEventArgs> DrawText;

        internal override int Draw(TreeViewAdv tree, TreeNodeAdv node, DrawContext context, Graphics g, int x, int y, int height)
        {
            string text = GetValue(node)?.ToString();
            if (string.IsNullOrEmpty(text))
                return 0;
            bool highlighted = context.DrawSelection == DrawSelectionMode.Active || context.DrawSelection == DrawSelectionMode.FullRowSelect;
            var args = new DrawEventArgs(node, context)
            {
                Font = Font ?? tree.Font,
                TextColor = highlighted ? SystemColors.HighlightText : context.Enabled ? tree.ForeColor : SystemColors.GrayText,
            };
            DrawText?.Invoke(this, args);
            Size size = TextRenderer.MeasureText(g, text, args.Font, new Size(int.MaxValue, height), Format);
            var rect = new Rectangle(x, y, size.Width, height);
            if (args.BackgroundBrush != null)
                g.FillRectangle(args.BackgroundBrush, rect);
            TextRenderer.DrawText(g, text, args.Font, rect, args.TextColor, Format);
            return size.Width;
        }
    }
}
