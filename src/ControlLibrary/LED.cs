/*
 * Paints a round glossy lamp in one of four colour states selected by Value: 0 is off, then come
 * three on colours. Each state has a bitmap drawn in advance at the current client size by
 * drawControl, using a light, a normal and a darker shade of its colour. A colour setter rebuilds
 * that state's bitmap, and a resize rebuilds all four. OnPaint only copies the bitmap of the
 * current state, so the drawing cost is paid on resize or colour change, not on every repaint.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ControlLibrary
{
    public class LED : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Indexed by state 0 to 3; each colour setter replaces one slot in all three arrays.
        /// </summary>
        private Color[] lightColors = { Color.Black, Color.Red, Color.Green, Color.Yellow };
        private Color[] darkColors = { Color.Black, Color.DarkRed, Color.DarkGreen, Color.Orange };
        private Color[] darkDarkColors = { Color.Black, Color.DarkRed, Color.DarkGreen, Color.Orange };
        private Bitmap[] offScreenBmp = new Bitmap[4];
        /// <summary>
        /// Current state and index into offScreenBmp, kept between 0 and 3 by the Value setter.
        /// </summary>
        int _val;

        public LED()
        {
            InitializeComponent();

            // UserPaint with AllPaintingInWmPaint leaves all drawing to OnPaint, and ResizeRedraw
            // repaints the control after every size change.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer |
                            ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);

            this.TabStop = false;
        }

        private void setColor(int id, Color col)
        {
            // The given colour becomes the main fill, the lighter shade the glow at the centre,
            // and the darkest shade the rim.
            lightColors[id] = ControlPaint.Light(col);
            darkColors[id] = col;
            darkDarkColors[id] = ControlPaint.DarkDark(col);

            Bitmap oldBmp = offScreenBmp[id];
            offScreenBmp[id] =
            new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
            if (oldBmp != null)
                oldBmp.Dispose();

            Graphics offScreenGraphics = Graphics.FromImage(offScreenBmp[id]);

            if (offScreenGraphics == null)
                return;

            // 雑音を減らして表示品質を上げる
            offScreenGraphics.SmoothingMode
                = SmoothingMode.HighQuality;

            drawControl(offScreenGraphics, id);
            offScreenGraphics.Dispose();
        }

        public Color ColorOff
        {
            get 
            {
                return darkColors[0];
            }
            set
            {
                setColor(0, value);
                this.Invalidate();
            }
        }
        public Color ColorA
        {
            get
            {
                return darkColors[1];
            }
            set
            {
                setColor(1, value);
                this.Invalidate();
            }
        }
        public Color ColorB
        {
            get
            {
                return darkColors[2];
            }
            set
            {
                setColor(2, value);
                this.Invalidate();
            }
        }
        public Color ColorAB
        {
            get
            {
                return darkColors[3];
            }
            set
            {
                setColor(3, value);
                this.Invalidate();
            }
        }

        public int Value
        {
            get { return _val; }
            set
            {
                // Values outside 0 to 3, and the current value, are ignored without repainting.
                if (value >= 0 && value <= 3 && _val != value)
                {
                    _val = value;
                    this.Invalidate();
                }
            }
        }

        private void drawControl(Graphics g, int color)
        {
            // The square side comes from the shorter client edge, so the lamp stays round in a
            // control that is not square. For example, 13 by 13 gives size 12, border b = 12 / 100
            // + 1 = 1, body (1, 1, 10, 10) and highlight (1, 1, 6, 6).
            int size = Math.Min(this.ClientRectangle.Width, this.ClientRectangle.Height) - 1;
            // The border grows by one pixel per 100 pixels of size; for example, size 149 gives b
            // = 2.
            int b = (size / 100) + 1;
            Rectangle rect = new Rectangle(b, b, size - 2*b, size - 2*b);
            Rectangle darkRect = new Rectangle(0, 0, size, size);
            Rectangle hightlightRect = new Rectangle(b, b, (2*size/3) - 2*b, (2*size/3) - 2*b);

            // Layers are drawn from the bottom up: the darkest shade as a full-size rim, the main
            // colour inset by b, then a glow that fades from the light shade at the centre to
            // transparent at the edge.
            using (SolidBrush darkDarkBrush = new SolidBrush(darkDarkColors[color]))
                g.FillEllipse(darkDarkBrush,
                          darkRect);

            using (SolidBrush darkBrush = new SolidBrush(darkColors[color]))
                g.FillEllipse(darkBrush,
                          rect);

            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(rect);

            PathGradientBrush brush = new PathGradientBrush(path);

            brush.CenterColor = lightColors[color];
            brush.SurroundColors = new Color[] { Color.FromArgb(0, lightColors[color]) };

            g.FillEllipse(brush, rect);

            GraphicsPath pathClip = new GraphicsPath();
            pathClip.AddEllipse(rect);
            g.SetClip(pathClip);

            GraphicsPath pathInner = new GraphicsPath();
            pathInner.AddEllipse(hightlightRect);

            PathGradientBrush brushInner = new PathGradientBrush(pathInner);
            brushInner.CenterColor = Color.FromArgb(180, 255, 255, 255);
            brushInner.SurroundColors = new Color[] { Color.FromArgb(0, 255, 255, 255) }; ;

            // White at alpha 180 fades to clear over the upper-left two thirds, giving the glossy
            // spot.
            g.FillEllipse(brushInner, hightlightRect);

            brush.Dispose();
            brushInner.Dispose();
            path.Dispose();
            pathClip.Dispose();
            pathInner.Dispose();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            //Recreate offscreen bitmapdata

            for (int i = 0; i < 4; i++)
            {
                // All four states are redrawn because each bitmap must match the new client size,
                // which OnPaint draws at without scaling.
                Bitmap oldBmp = offScreenBmp[i];
                offScreenBmp[i] =
                new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
                if (oldBmp != null)
                    oldBmp.Dispose();

                Graphics offScreenGraphics = Graphics.FromImage(offScreenBmp[i]);

                if (offScreenGraphics == null) return;

                //Keep a good visual quality
                offScreenGraphics.SmoothingMode = SmoothingMode.HighQuality;

                this.drawControl(offScreenGraphics, i);
                offScreenGraphics.Dispose();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!this.Visible)
            {
                return;
            }
            // Draws the cached bitmap at its own pixel size. Since nothing is scaled, the bitmap
            // must match the client size, which the colour setters and OnResize maintain.
            e.Graphics.DrawImageUnscaled(offScreenBmp[_val], 0, 0);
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
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
