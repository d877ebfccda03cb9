/*
 * Draws a three-state horizontal toggle switch itself. A click or the space key flips Checked,
 * which goes through CheckState, and only a real change repaints and raises CheckedChanged.
 * Painting renders into an off-screen bitmap. drawControl fills a rounded track in the colour for
 * the current state, then drawButton draws the knob with a vertical gradient, an outline that uses
 * the highlight colour while focused, and a white gloss over its upper half. Focus changes only
 * invalidate, which is enough because the outline colour is chosen at paint time. Corner radii go
 * through Utils.DpiScale.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Main;

namespace ControlLibrary
{
    public class Switch : System.Windows.Forms.Control
    {
        /// <summary>
        /// Checked is derived from this field, so Indeterminate counts as checked.
        /// </summary>
        private System.Windows.Forms.CheckState _checkState;

        private System.ComponentModel.IContainer components;

        private Color gradientTop = System.Drawing.Color.FromArgb(255, 44, 85, 177);
        private Color gradientBottom = System.Drawing.Color.FromArgb(255, 153, 198, 241);
        private Color highlightColor = System.Drawing.Color.Blue;
        private Color onColor = System.Drawing.Color.Green;
        private Color offColor = System.Drawing.Color.Red;

        public Switch()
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
        /// <summary>
        /// True for both Checked and Indeterminate, so clicking an Indeterminate switch sets it to
        /// Unchecked, because !true is false.
        /// </summary>
        public bool Checked
        {
            get
            {
                return _checkState != System.Windows.Forms.CheckState.Unchecked;
            }
            set
            {
                CheckState = value ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked;
            }
        }
        public System.Windows.Forms.CheckState CheckState
        {
            get
            {
                return _checkState;
            }
            // The equality guard means assigning the current value causes no repaint and no event.
            // Refresh comes after the event, so handlers already see the new state when the
            // synchronous repaint runs.
            set
            {
                if (_checkState != value)
                {
                    this._checkState = value;
                    this.Invalidate();
                    this.OnCheckedChanged(this);
                    this.Refresh();
                }
            }
        }

        public event EventHandler CheckedChanged;

        /// <summary>
        /// The CheckState setter passes this control as sender, and the arguments are always
        /// EventArgs.Empty.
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

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The color to use for the highlighted corder of a switch with focus.")]
        public Color HighlightColor
        {
            get
            {
                return this.highlightColor;
            }
            set
            {
                this.highlightColor = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The color to use for the background when the switch is on.")]
        public Color OnColor
        {
            get
            {
                return this.onColor;
            }
            set
            {
                this.onColor = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The color to use for the background when the switch is off.")]
        public Color OffColor
        {
            get
            {
                return this.offColor;
            }
            set
            {
                this.offColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Builds a closed outline from four quarter-arcs, going clockwise from the top-left
        /// corner. Each arc sits in a square of side 2 * cornerRadius, inset by margin, and
        /// CloseFigure joins the arcs with straight edges. Example: rect (0,0,40,20), radius 3,
        /// margin 0 puts the arc squares at (0,0), (34,0), (34,14) and (0,14), each 6 by 6. The
        /// caller owns the returned path.
        /// </summary>
        private GraphicsPath RoundedRectangle(Rectangle boundingRect, Int32 cornerRadius, Int32 margin)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddArc(boundingRect.X + margin, boundingRect.Y + margin,
                        cornerRadius * 2, cornerRadius * 2, 180, 90);
            path.AddArc(boundingRect.X + boundingRect.Width - margin - cornerRadius * 2, boundingRect.Y + margin,
                        cornerRadius * 2, cornerRadius * 2, 270, 90);
            path.AddArc(boundingRect.X + boundingRect.Width - margin - cornerRadius * 2, boundingRect.Y + boundingRect.Height - margin - cornerRadius * 2,
                        cornerRadius * 2, cornerRadius * 2, 360, 90);
            path.AddArc(boundingRect.X + margin, boundingRect.Y + boundingRect.Height - margin - cornerRadius * 2,
                        cornerRadius * 2, cornerRadius * 2, 90, 90);
            path.CloseFigure();
            return (path);
        }

        /// <summary>
        /// The knob is drawn in two passes: first the gradient body and its outline, then a
        /// translucent gloss over the upper half.
        /// </summary>
        private void drawButton(Graphics g, System.Drawing.Rectangle r, bool hasFocus)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = RoundedRectangle(r, Utils.DpiScale(this, 3), 0))
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(r, gradientTop, gradientBottom, LinearGradientMode.Vertical))
                {
                    g.FillPath(brush, path);
                }
                using (Pen pen = new Pen(hasFocus ? highlightColor : gradientTop))
                {
                    g.DrawPath(pen, path);
                }
            }

            // Gloss area: the knob's full width minus one and half its height minus one. For a
            // knob 18 high this gives 8, inset by a one-pixel margin, and the brush fades from
            // opaque to fully transparent white going downward.
            System.Drawing.Rectangle r2 = new Rectangle(r.X, r.Y, r.Width - 1, r.Height / 2 - 1);
            using (GraphicsPath path = RoundedRectangle(r2, Utils.DpiScale(this, 3), 1))
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(r2, System.Drawing.Color.FromArgb(255, System.Drawing.Color.White), System.Drawing.Color.FromArgb(0, System.Drawing.Color.White), LinearGradientMode.Vertical))
                {
                    g.FillPath(brush, path);
                }
            }
        }

        private void drawControl(Graphics g)
        {
            System.Int32 borderSize = 1;
            // Shrinking by one pixel keeps the right and bottom edges of the border inside the
            // client area; otherwise DrawPath would clip them.
            Rectangle rect = new Rectangle(new System.Drawing.Point(ClientRectangle.X, ClientRectangle.Y), new Size(ClientRectangle.Width - 1, ClientRectangle.Height - 1));
            Rectangle knobRect;
            Color BoxColorFin;
            if (_checkState == System.Windows.Forms.CheckState.Indeterminate)
            {
                // The knob is two thirds of the track width. Example with rect width 60: it is 39
                // wide and starts at x = 1 when unchecked, x = 21 when checked and x = 11 when
                // Indeterminate, the centred position, with a gray track.
                knobRect = new Rectangle(borderSize + rect.X + rect.Width / 6, borderSize + rect.Y, 2 * rect.Width / 3 - borderSize, rect.Height - 2 * borderSize);
                BoxColorFin = System.Drawing.Color.Gray;
            }
            else
            {
                knobRect = new Rectangle(Checked ? borderSize + rect.X + rect.Width / 3 : borderSize + rect.X,
                        borderSize + rect.Y, 2 * rect.Width / 3 - borderSize, rect.Height - 2 * borderSize);
                BoxColorFin = Checked ? onColor : offColor;
            }

            using (GraphicsPath gp = RoundedRectangle(rect, Utils.DpiScale(this, 3), 0))
            using (SolidBrush trackBrush = new SolidBrush(BoxColorFin))
            using (Pen trackPen = new Pen(System.Drawing.Color.Black, borderSize))
            {
                g.FillPath(trackBrush, gp);
                g.DrawPath(trackPen, gp);
            }


            // Knobs taller than 20 pixels lose one pixel on each side, so a gap shows between knob
            // and border.
            if (knobRect.Height > 20)
                knobRect.Inflate(-1, -1);
            drawButton(g, knobRect, Focused);
        }

        private void ClickHandler(object sender, EventArgs e)
        {
            Checked = !Checked;
        }

        /// <summary>
        /// Nothing is drawn while hidden. Otherwise the whole control is drawn into a bitmap of
        /// client size, which is then copied unscaled onto the screen.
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
        private void Switch_KeyPress(object sender, KeyPressEventArgs e)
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
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Switch_KeyPress);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
