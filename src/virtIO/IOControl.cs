/*
 * Base for IO widgets that pins the height to FixedHeight and, while AutoSize is on, keeps the
 * width at least NeededWidth. Every write to NeededWidth also refreshes MinimumSize, and
 * GetPreferredSize and SetBoundsCore apply the value to layout. PaintText draws the text to the
 * right of the scaled ReservedLeft offset. ToolTip pushes one tip onto the control and every child
 * it has at that moment.
 */
using System;
using System.Windows.Forms;

namespace virtIO
{
    public partial class IOControl : UserControl
    {
        private int fixedHeight = 20;
        private int neededWidth = 20;
        private bool autoSize = true;

        protected System.Drawing.Font normalFont = System.Drawing.SystemFonts.DialogFont;
        protected System.Drawing.Font highlightfont = new System.Drawing.Font(System.Drawing.SystemFonts.DialogFont, System.Drawing.FontStyle.Bold);

        public int FixedHeight
        {
            get
            {
                return fixedHeight;
            }
            set
            {
                fixedHeight = value;
                MinimumSize = new System.Drawing.Size(neededWidth, Main.Utils.DpiScale(this, fixedHeight));
            }
        }

        /// <summary>
        /// Left offset in unscaled units, DPI-scaled before it is used for width measurement and in
        /// PaintText.
        /// </summary>
        protected int ReservedLeft
        {
            get; set;
        }
        protected int NeededWidth
        {
            get
            {
                return neededWidth;
            }
            set
            {
                neededWidth = value;
                MinimumSize = new System.Drawing.Size(neededWidth, Main.Utils.DpiScale(this, fixedHeight));
            }
        }
        protected virtual void UpdateNeededWidth()
        {
            if (autoSize)
            {
                // Text is measured in the bold font so it fits whether or not it is highlighted.
                // Example: a scaled offset of 20 plus text measuring 40 gives NeededWidth 60.
                NeededWidth = Main.Utils.DpiScale(this, ReservedLeft)  + TextRenderer.MeasureText(this.Text, highlightfont).Width;
            }
            else
            {
                NeededWidth = Main.Utils.DpiScale(this, 20);
            }
        }

        public virtual bool Editable { get; set; }

        public override bool AutoSize
        {
            get
            {
                return autoSize;
            }
            set
            {
                autoSize = value;
                UpdateNeededWidth();
            }
        }

        public IOControl()
        {
            InitializeComponent();
            
        }
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Any height request becomes the raw FixedHeight, while MinimumSize holds the
            // DPI-scaled height.
            if ((specified & BoundsSpecified.Height) == BoundsSpecified.Height)
                height = FixedHeight; // use fixed height, always!

            // Only width requests below NeededWidth are widened, and the widened width includes
            // horizontal padding. Example: with NeededWidth 60 and padding 3 on each side, a
            // request of 50 becomes 66, while a request of 62 is kept.
            if(autoSize && (specified & BoundsSpecified.Width) != 0 && width < neededWidth)
            {
                width = neededWidth + this.Padding.Left + this.Padding.Right; // use min width, if smaller!
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            // Ignores proposedSize, so the result depends only on NeededWidth, padding and the
            // scaled FixedHeight.
            return new System.Drawing.Size(neededWidth + this.Padding.Left + this.Padding.Right, Main.Utils.DpiScale(this, fixedHeight)); // return min size!
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.Invalidate();
        }

        protected void PaintText(System.Drawing.Graphics g, System.Drawing.Font font)
        {
            System.Drawing.StringFormat format = new System.Drawing.StringFormat();
            format.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            format.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
            format.LineAlignment = System.Drawing.StringAlignment.Center;

            // textLeft is the text's left edge, the scaled offset plus right padding. The text
            // fills the rest of the width on one line, centred vertically, ending in an ellipsis
            // when too long and grey when disabled.
            int textLeft = Main.Utils.DpiScale(this, ReservedLeft) + Padding.Right;
            g.DrawString(this.Text, font, this.Enabled ? System.Drawing.SystemBrushes.ControlText : System.Drawing.SystemBrushes.ControlDark, new System.Drawing.Rectangle(textLeft, this.ClientRectangle.Y, this.ClientRectangle.Width - textLeft, this.ClientRectangle.Height), format);
            format.Dispose();
        }


        /// <summary>
        /// Recurses so that hovering over any child shows the same tip. Children added later get no
        /// tip until ToolTip is set again.
        /// </summary>
        private void SetToolTip(Control control, string tip)
        {
            toolTipControl.SetToolTip(control, tip);
            foreach (Control child in control.Controls)
                SetToolTip(child, tip);
        }

        private string toolTip;

        public string ToolTip
        {
            get
            {
                return toolTip;
            }
            set
            {
                toolTip = value;
                // Null is passed to the tooltip component as an empty string, but the getter still
                // returns null.
                SetToolTip(this, value == null ? "" : value);
            }
        }
    }
}
