/*
 * Draws a two-state vertical DIP-style slide switch itself. A click or the space key flips
 * Checked, and a real change invalidates the control, raises CheckedChanged and then forces a
 * repaint. Painting renders into an off-screen bitmap. drawControl fills the body with one of two
 * grays depending on focus, draws a black border and then a solid knob. The knob sits in the upper
 * half when checked and in the lower half when unchecked. Focus changes only invalidate, because
 * the body colour is chosen at paint time.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ControlLibrary
{
    public class VSwitch : System.Windows.Forms.Control
    {

        /// <summary>
        /// A plain bool, so unlike Switch there is no indeterminate state.
        /// </summary>
        private bool _checked;

        private System.ComponentModel.IContainer components;

        private System.Drawing.Color background = System.Drawing.Color.Red;
        private System.Drawing.Color switchColor = System.Drawing.Color.White;
        private System.Drawing.Color swBgColor = Color.Gray;
        private System.Drawing.Color swActiveBgColor = Color.DarkGray;
        private System.Drawing.Color gradientTop = System.Drawing.Color.FromArgb(255, 44, 85, 177);
        private System.Drawing.Color gradientBottom = System.Drawing.Color.FromArgb(255, 153, 198, 241);

        /// <summary>
        /// The same style setup as Switch: user painting, redraw on resize and double buffering,
        /// with click and focus handlers attached after InitializeComponent.
        /// </summary>
        public VSwitch()
        {
            InitializeComponent();

            SetStyle(System.Windows.Forms.ControlStyles.UserPaint
                | System.Windows.Forms.ControlStyles.ResizeRedraw
                | System.Windows.Forms.ControlStyles.SupportsTransparentBackColor
                | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint
                | System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            Click += new EventHandler(ClickHandler);
            SetStyle(ControlStyles.UserMouse, true);
            GotFocus += new EventHandler(Switch_GotFocus);
            LostFocus += new EventHandler(Switch_LostFocus);
        }

        private void Switch_LostFocus(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void Switch_GotFocus(object sender, EventArgs e)
        {
            Invalidate();
        }
        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                // The equality guard means assigning the current value causes no repaint and no
                // event.
                if (_checked != value)
                {
                    this._checked = value;
                    this.Invalidate();
                    this.OnCheckedChanged(this);
                    this.Refresh();
                }
            }
        }

        public event EventHandler CheckedChanged;

        /// <summary>
        /// Always called with this control as sender and EventArgs.Empty as arguments.
        /// </summary>
        protected void OnCheckedChanged(object sender)
        {

            if (this.CheckedChanged != null)
            {
                this.CheckedChanged(sender, EventArgs.Empty);
            }
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The color to use for the top portion of the gradient fill of the component.")]
        public Color GradientTop
        {
            get
            {
                return this.gradientTop;
            }
            set
            {
                this.gradientTop = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The color to use for the bottom portion of the gradient fill of the component.")]
        public Color GradientBottom
        {
            get
            {
                return this.gradientBottom;
            }
            set
            {
                this.gradientBottom = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Fills the knob with switchColor, with no outline or gradient.
        /// </summary>
        private void drawButton(Graphics g, System.Drawing.Rectangle r, bool hasFocus)
        {
            using (SolidBrush brush = new SolidBrush(switchColor))
            {
                g.FillRectangle(brush, r);
            }

        }

        private void drawControl(Graphics g)
        {
            Int32 borderSize = 1;
            Rectangle rect = new Rectangle(new System.Drawing.Point(ClientRectangle.X, ClientRectangle.Y), new Size(ClientRectangle.Width - 1, ClientRectangle.Height - 1));
            // Example: a 10 by 16 client area gives rect 9 by 15 and a knob 7 wide and 15/2 - 2 =
            // 5 high at x = 1. Its y is 1 when checked and 1 + 7 = 8 when unchecked.
            Rectangle knobRect = new Rectangle(borderSize + rect.X, Checked ? borderSize + rect.Y : borderSize + rect.Y + rect.Height / 2,
                    rect.Width - 2 * borderSize, rect.Height / 2 - 2 * borderSize);
            // Focus shows only through this body colour: swActiveBgColor while focused, swBgColor
            // otherwise.
            using (SolidBrush bgBrush = new SolidBrush(Focused?swActiveBgColor: swBgColor))
            using (Pen borderPen = new Pen(Color.Black, borderSize))
            {
                g.FillRectangle(bgBrush, rect);
                g.DrawRectangle(borderPen, rect);
            }
            drawButton(g, knobRect, Focused);
        }

        private void ClickHandler(object sender, EventArgs e)
        {
            Checked = !Checked;
        }

        /// <summary>
        /// Nothing is drawn while hidden; otherwise the bitmap of client size is copied unscaled
        /// onto the screen.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!Visible)
                return;
            using (Bitmap b = new Bitmap(ClientRectangle.Width, ClientRectangle.Height))
            using (Graphics g = Graphics.FromImage(b))
            {
                if (g == null)
                    return;
                g.SmoothingMode = SmoothingMode.HighQuality;
                drawControl(g);
                e.Graphics.DrawImageUnscaled(b, 0, 0);
            }
        }
        /// <summary>
        /// The space key toggles just like a mouse click; this handler is attached in
        /// InitializeComponent.
        /// </summary>
        private void VSwitch_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ')
            {
                ClickHandler(sender, e);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.SuspendLayout();
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Switch";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.VSwitch_KeyPress);
            this.ResumeLayout(false);
        }
        #endregion
    }

}
