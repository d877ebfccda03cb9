/*
 * A clickable on/off indicator: a square box holding an arrow drawn in the on, off or disabled
 * color, followed by a label. A click, or releasing Space or Enter, flips Checked when the control
 * is editable and not read-only, and a real change raises ValueChanged. The Value property sets
 * the state without that event. Painting goes through an offscreen bitmap, and the box side is
 * taken from ReservedLeft. Changes to state, colors, focus, enablement and the Ignition flag
 * trigger a repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

using static ControlLibrary.Arrow;

namespace virtIO
{
    public class DigControl : IOControl
    {
        private Font currentFont;
        /// <summary>
        /// Blocks toggling by click and keys and hides the focus rectangle; TabStop only picks it
        /// up when Editable is next set.
        /// </summary>
        public bool ReadOnly { get; set; }

        private bool _checked;
        public bool Checked
        {
            get
            {
                return _checked;
            }
            set
            {
                // Only a real change repaints and raises ValueChanged, so assigning the same state
                // again fires nothing.
                if (_checked != value)
                {
                    _checked = value;
                    Invalidate();
                    OnCheckedChanged(EventArgs.Empty);
                }
            }
        }
        private bool editable;

        /// <summary>
        /// Indexed 0 for off, 1 for on and 2 for disabled; drawControl picks the entry from Checked
        /// and Enabled.
        /// </summary>
        ColorSet[] colors = new ColorSet[3];
        string text = "";

        public DigControl()
        {
            Click += (DigControl_Click);
            currentFont = normalFont;

            SetStyle(ControlStyles.UserMouse, true);

            colors[0] = new ColorSet(Color.FromArgb(64, 0, 0));
            colors[1] = new ColorSet(Color.Red);
            colors[2] = new ColorSet(Color.Gray);

            TabStop = false;
            // drawControl also uses ReservedLeft as the side of the square box, 20 before DPI
            // scaling.
            ReservedLeft = 20;
            DoubleBuffered = true;

        }

        public override bool Editable
        {
            get
            {
                return editable;
            }
            set
            {
                editable = value;
                // The control can be tabbed to only when it is editable and not read-only, which
                // is also when it can be toggled.
                TabStop = editable && !ReadOnly;
                currentFont = editable ? highlightfont : normalFont;
                // Invalidate followed by Update repaints at once, but only after a window handle
                // exists.
                if (IsHandleCreated)
                {
                    Invalidate();
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the arrow when the switch is on.
        /// </summary>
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
                colors[1] = new ColorSet(value);
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the color of the arrow when the switch is off.
        /// </summary>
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
        /// Gets or sets the color of the arrow when the switch is disabled.
        /// </summary>
        [Category("Appearance")]
        [Description("The color to use for the background when the switch is disabled.")]
        public Color DisabledColor
        {
            get
            {
                return colors[2].BaseColor;
            }
            set
            {
                colors[2] = new ColorSet(value);
                Invalidate();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]

        public override string Text { get { return text; } set { text = value; UpdateNeededWidth(); Invalidate(); } }

        public bool Value
        {
            get
            {
                return Checked;
            }
            set
            {
                // Unlike Checked, this sets the state without comparing and raises no
                // ValueChanged, even when the state flips.
                _checked = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.EnabledChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (this.IsHandleCreated)
            {
                // Repaints at once so the disabled color set is shown without waiting for the next
                // paint cycle.
                Invalidate();
                Update();
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Focus changes repaint to show or remove the focus rectangle.
            Invalidate();
        }
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        bool ign;
        public bool Ignition
        {
            get { return ign; }
            set
            {
                // Repaints only on a change; while set, drawControl draws a line under the box.
                if (value != ign)
                {
                    ign = value;
                    this.Invalidate();
                }
            }
        }

        protected void OnCheckedChanged(EventArgs e)
        {
            if (ValueChanged != null) ValueChanged(this, e);
        }

        void DigControl_Click(object sender, EventArgs e)
        {
            // Clicks are ignored unless the control is editable and not read-only.
            if (editable && !ReadOnly)
            {
                Checked = !_checked;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // KeyData must equal the bare key, so Space or Enter with a modifier does not toggle.
            // OnClick reaches DigControl_Click through the Click event, which also requires
            // Editable.
            if (!ReadOnly && (e.KeyData == Keys.Space || e.KeyData == Keys.Return))
            {   // spacebar or enter to toggle
                OnClick(EventArgs.Empty);
                e.Handled = true;
            }

            // Forward to Container
            base.OnKeyUp(e);
        }

        void nameLabel_SizeChanged(object sender, EventArgs e)
        {
            UpdateNeededWidth();
        }

        void drawControl(Graphics g, Rectangle cr)
        {
            // Disabled wins over the checked state: colorIndex 2 replaces 0 or 1.
            int colorIndex = Checked ? 1 : 0;
            int padding = Main.Utils.DpiScale(this, 1);

            if (!Enabled)
            {
                colorIndex = 2;
            }

            ColorSet colorSet = colors[colorIndex];

            // draw button border
            int usable = Main.Utils.DpiScale(this, ReservedLeft); // 20 dp is left space that is preserved for box
            // Centers the box vertically. For example, with height 24 and a scale where DpiScale
            // returns its argument, usable 20 gives y0 = 2 and a 19x19 box. Padding 1 on each side
            // then leaves a 17x17 inner area for the arrow.
            int y0 = (cr.Height - usable) / 2;
            Rectangle rb = new Rectangle(new Point(cr.X, cr.Y + y0), new Size(usable - 1, usable - 1));
            Rectangle rinner = new Rectangle(padding + rb.X, padding + rb.Y,
                rb.Width - 2 * padding, rb.Height - 2 * padding);
            drawArrow(g, rinner, colorSet, Checked);

            // draw text
            PaintText(g, currentFont);
            if (ign)
            {
                // The ignition mark is a line along the bottom edge of the box, spanning the inner
                // width.
                g.DrawLine(Pens.Black, rinner.X, rb.Bottom, rinner.Right, rb.Bottom);
            }

            // Focus rectangle around the whole client area, suppressed when read-only.
            if (Focused && !ReadOnly)
            {
                // draw focus rectangle
                ControlPaint.DrawFocusRectangle(g, cr);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Nothing is drawn while hidden, so no bitmap is allocated.
            if (!Visible)
                return;

            Rectangle r = this.ClientRectangle;
            // Drawn into a client-sized bitmap and copied in one step; both the Graphics and the
            // bitmap are disposed afterwards.
            var buffer = new Bitmap(r.Width, r.Height);
            var g = Graphics.FromImage(buffer);
            if (g == null)
            {
                buffer.Dispose();
                return;
            }
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
            drawControl(g, r);

            e.Graphics.DrawImageUnscaled(buffer, 0, 0);
            g.Dispose();
            buffer.Dispose();
        }


        public void UpdateIO()
        {
        }

        /// <summary>
        /// This event is raised when the value of the checkbox changes.
        /// </summary>
        public event EventHandler ValueChanged;
    }
}
