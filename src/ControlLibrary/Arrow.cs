/*
 * Provides a clickable two-state control that paints an arrow pointing right, filled from one of
 * two color sets chosen by Checked. A click toggles the state unless ReadOnly, then repaints and
 * raises CheckedChanged. Setting Checked in code does the same, but only when the value really
 * changes. OnPaint renders into an offscreen bitmap, drawControl picks the color set and insets
 * the bounds, and drawArrow fills, outlines and highlights the shape. Focus changes only trigger a
 * repaint, so the focus rectangle appears or disappears.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace ControlLibrary
{
    public class Arrow : Control
    {
        private bool readOnly;

        public Arrow()
        {
            InitializeComponent();

            // The control draws itself entirely in OnPaint, and ResizeRedraw makes any resize
            // repaint the whole arrow.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
 | ControlStyles.SupportsTransparentBackColor
 | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            this.Click += new System.EventHandler(this.ClickHandler);

            SetStyle(ControlStyles.UserMouse, true);

            GotFocus += new System.EventHandler(Switch_GotFocus);
            LostFocus += new System.EventHandler(Switch_LostFocus);

            // Index 0 is the off set and index 1 the on set, matching the Checked ? 1 : 0 choice
            // in drawControl. Both must exist before the first paint.
            colors[0] = new ColorSet(Color.FromArgb(0x40,0x00,0x00));
            colors[1] = new ColorSet(Color.Red);
        }

        private void Switch_LostFocus(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void Switch_GotFocus(object sender, EventArgs e)
        {
            Invalidate();
        }

        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }

            set
            {
                readOnly = value;
                // A read-only control leaves the tab order. Clicks still arrive, but ClickHandler
                // ignores them.
                TabStop = !readOnly;
            }
        }

        bool _checked;
        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                // Assigning the current value does nothing, so no repaint happens and no event is
                // raised.
                if (_checked != value)
                {
                    _checked = value;
                    Invalidate();
                    OnCheckedChanged(this);
                }
            }
        }

        public event EventHandler CheckedChanged;
        /// <summary>
        /// The sender is forwarded as given: the control itself from the Checked setter, or the
        /// click's sender from ClickHandler.
        /// </summary>
        private void OnCheckedChanged(object sender)
        {
            if (this.CheckedChanged != null)
                this.CheckedChanged(sender, EventArgs.Empty);
        }

        private IContainer components;

        /// <summary>
        /// Precomputes three shades from one base color. Base and light feed the fill gradient, and
        /// dark is used for the outline.
        /// </summary>
        public class ColorSet
        {
            public ColorSet(Color baseColor)
            {
                BaseColor = baseColor;
                LightColor = ControlPaint.Light(baseColor);
                DarkColor = ControlPaint.Dark(baseColor);
            }

            public Color DarkColor { get; private set; }
            public Color LightColor { get; private set; }
            public Color BaseColor { get; private set; }
        }

        ColorSet[] colors = new ColorSet[2];

        [Category("Appearance")]
        [Description("The color to use for the background when the switch is on.")]
        public Color OnColor
        {
            get
            {
                return colors[1].BaseColor;
            }
            set
            {
                // The whole set is rebuilt so the light and dark shades follow the new base color.
                // ColorSet cannot be edited in place.
                colors[1] = new ColorSet(value);
                Invalidate();
            }
        }

        [Category("Appearance")]
        [Description("The color to use for the background when the switch is off.")]
        public Color OffColor
        {
            get
            {
                return colors[0].BaseColor;
            }
            set
            {
                colors[0] = new ColorSet(value);
                Invalidate();
            }
        }

        /// <summary>
        /// Traces a seven-point arrow outline: a shaft across the left half between one third and
        /// two thirds of the height, and a head from the center line to the right edge. For r =
        /// (0,0,30,30): cx = 15, the shaft runs y 10..20, and the tip is at (30,15). Integer
        /// division truncates.
        /// </summary>
        private static GraphicsPath ArrowPath(Rectangle r)
        {
            GraphicsPath gp = new GraphicsPath();
            int cx = r.X + r.Width / 2;
            gp.AddLine(r.X, r.Y + r.Height / 3, cx, r.Y + r.Height / 3);
            gp.AddLine(cx, r.Y + r.Height / 3, cx, r.Y);
            gp.AddLine(cx, r.Y, r.X + r.Width, r.Y + r.Height / 2);
            gp.AddLine(r.X + r.Width, r.Y + r.Height / 2, cx, r.Y + r.Height);
            gp.AddLine(cx, r.Y + r.Height, cx, r.Y + 2 * r.Height / 3);
            gp.AddLine(cx, r.Y + 2 * r.Height / 3, r.X, r.Y + 2 * r.Height / 3);
            gp.AddLine(r.X, r.Y + 2 * r.Height / 3, r.X, r.Y + r.Height / 3);
            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// Traces only the upper half of the arrow, inset by border on every side: the shaft top,
        /// up the head to the tip, then back along the middle line. For r = (1,1,27,27) and border
        /// 1: h = w = 25, cx = 15, the shaft top is at y = 10, and the tip is at (27,14).
        /// </summary>
        private static GraphicsPath HighlightArrowPath(Rectangle r, int border)
        {
            GraphicsPath gp = new GraphicsPath();
            int h = r.Height - 2 * border;
            int w = r.Width - 2 * border;
            int cx = r.X + w / 2 + border;
            gp.AddLine(r.X + border, r.Y + h / 3 + border, cx, r.Y + h / 3 + border);
            gp.AddLine(cx, r.Y + h / 3 + border, cx, r.Y + border);
            gp.AddLine(cx, r.Y + border, r.X + w + border, r.Y + h / 2 + border);
            gp.AddLine(r.X + w + border, r.Y + h / 2 + border, r.X + border, r.Y + h / 2 + border);
            gp.AddLine(r.X + border, r.Y + h / 2 + border, r.X + border, r.Y + h / 3 + border);
            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// Static and public, so any Graphics can draw an arrow in a given color set. strong
        /// selects a brighter highlight.
        /// </summary>
        public static void drawArrow(Graphics g, Rectangle r, ColorSet color, bool strong)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath gp = ArrowPath(r))
            {
                using (LinearGradientBrush lg = new LinearGradientBrush(r, color.BaseColor, color.LightColor, LinearGradientMode.Vertical))
                {
                    g.FillPath(lg, gp);
                }
                using (Pen p = new Pen(color.DarkColor))
                {
                    g.DrawPath(p, gp);
                }
            }
            // The highlight gradient spans the same one-pixel inset as the highlight path.
            Rectangle r1 = new Rectangle(r.X + 1, r.Y + 1, r.Width - 2, r.Height - 2);
            using (GraphicsPath gp = HighlightArrowPath(r, 1))
            {
                // Use alpha here. GDI+ has some issues with alpha=0 generating a black border instead of a white one as
                // alpha=255 border seems to be generating.
                using (LinearGradientBrush lg = new LinearGradientBrush(r1, Color.FromArgb(strong ? 255 : 128, Color.White), Color.FromArgb(0, Color.White), LinearGradientMode.Vertical))
                {
                    g.FillPath(lg, gp);
                }
            }
        }

        private void drawControl(Graphics g, Rectangle cr)
        {
            // Figure out what we are drawing
            int drawMode = Checked ? 1 : 0;
            int border = 1;
            // A 30x30 client area gives r0 = (0,0,29,29) and then r1 = (1,1,27,27), the rectangle
            // the arrow is built in.
            Rectangle r0 = new Rectangle(new Point(cr.X, cr.Y), new Size(cr.Width - 1, cr.Height - 1));
            Rectangle r1 = new Rectangle(border + r0.X, border + r0.Y, r0.Width - 2 * border, r0.Height - 2 * border);
            drawArrow(g, r1, colors[drawMode], Checked);
            if (Focused)
            {
                // The focus rectangle covers the full client area and is drawn after the arrow, so
                // it sits on top.
                ControlPaint.DrawFocusRectangle(g, cr);
            }
        }

        private void ClickHandler(object sender, System.EventArgs e)
        {
            if (!this.ReadOnly)
            {
                // Writes the field directly rather than through Checked, so every click toggles
                // the state and raises the event. The repaint and the notification are therefore
                // done here.
                _checked = !_checked;
                Invalidate();
                OnCheckedChanged(sender);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A hidden control skips painting entirely.
            if (!this.Visible)
            {
                return;
            }
            Rectangle bounds = this.ClientRectangle;
            // The frame is composed in a bitmap sized to the client area, then copied unscaled to
            // the screen at the origin.
            using (Bitmap buff = new Bitmap(bounds.Width, bounds.Height))
            {
                using (Graphics g = Graphics.FromImage(buff))
                {
                    if (g == null)
                    {
                        return;
                    }
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    drawControl(g, bounds);
                    e.Graphics.DrawImageUnscaled(buff, 0, 0);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Switch
            // 
            this.Name = "Switch";
            this.ResumeLayout(false);

        }
    }
}
