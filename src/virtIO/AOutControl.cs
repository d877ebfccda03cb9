/*
 * Shows an analog output as a horizontal gradient bar, followed by its numeric reading and a
 * label. The value is stored at 16 bits and clamped to 0..65535. ScaledValue and the displayed
 * number shift it down to the chosen resolution, while the bar is drawn from the top 10 bits.
 * Setting Value or ScaledValue does not repaint by itself: UpdateIO compares against the last
 * shown value and invalidates only on a change. OnPaint then draws the bar, the number and the
 * base-class label text.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace virtIO
{
    class AOutControl : IOControl
    {
        /// <summary>
        /// DAC Maximum value
        /// </summary>
        int maximum;
        /// <summary>
        /// DAC internal Resultion
        /// </summary>
        private int internalRes = 16;

        /// <summary>
        /// DAC Resolution
        /// </summary>
        private int resolution = 10;

        /// <summary>
        /// DAC Current Value
        /// </summary>
        private int _value;

        /// <summary>
        /// DAC Last Displayed Value
        /// </summary>
        private int old_value = -1;

        private const int barWidth = 128;

        private Color barLightColor;
        private Color barDarkColor;

        private Color barBaseColor = Color.Green;

        private bool highlight;
        private string text = "";

        private Font currentFont = SystemFonts.DefaultFont;

        public AOutControl()
        {
            maximum = (1 << internalRes) - 1;
            TabStop = false;

            barLightColor = ControlPaint.Light(barBaseColor);
            barDarkColor = ControlPaint.Dark(barBaseColor);
            ReservedLeft = 175;

            UpdateNeededWidth();
        }
        public override bool Editable
        {
            get
            {
                return highlight;
            }
            set
            {
                highlight = value;
                // Editable only switches between the highlight and normal fonts here; user input
                // does not change the analog value in this class.
                currentFont = highlight ? highlightfont : normalFont;
                Invalidate();
            }
        }

        public int AnalogResolution
        {
            get
            {
                return resolution;
            }
            set
            {
                // Resolutions outside 8..16 are ignored without error, and the previous resolution
                // is kept.
                if (value >= 8 && value <= internalRes)
                {
                    resolution = value;
                    updateMode();
                }
            }
        }

        private void updateMode()
        {
            // UpdateIO repaints only if the raw value changed. The extra Invalidate redraws the
            // number, whose shift changed even when the raw value did not.
            UpdateIO();
            Invalidate();
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public override string Text
        {
            get { return text; }
            set { text = value; UpdateNeededWidth(); }
        }

        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Clamps to 0..maximum but does not invalidate, so callers repaint through
                // UpdateIO.
                if (value < 0)
                    _value = 0;
                else if (value > maximum)
                    _value = maximum;
                else
                    _value = value;
            }
        }

        public int ScaledValue
        {
            get
            {
                // Drops the low bits that the current resolution cannot show: at 10 bits the shift
                // is 6, so 65535 reads as 1023.
                return _value >> (internalRes - resolution);
            }
            set
            {
                // Scales back up by the same shift, so 1023 at 10 bits becomes 65472; results
                // above 65535 are capped.
                _value = value << (internalRes - resolution);

                if (_value > ((1 << internalRes) - 1))
                    _value = ((1 << internalRes) - 1);
            }
        }

        public void UpdateIO()
        {
            if (old_value != _value)
            {
                old_value = _value;
                Invalidate();
            }
        }


        private void DrawBar(Graphics g, int value10, int cH)
        {
            // value10 runs 0..1023. Multiplying by the scaled 4 and dividing by 32 maps it onto
            // the bar: where DpiScale returns its argument, 1023 gives 127 and 512 gives 64,
            // inside the 128-pixel outline.
            int normalized = (value10 * Main.Utils.DpiScale(this, 4)) >> 5;
            // Pixel width of a full-scale bar, used to size the unfilled remainder drawn to the
            // right of the value.
            int normalized2 = (1023 * Main.Utils.DpiScale(this, 4)) >> 5;

            int bO = Main.Utils.DpiScale(this, 3);
            int bw = Main.Utils.DpiScale(this, barWidth);
            int bh = Main.Utils.DpiScale(this, 15);

            // Centers the bar vertically in the client height.
            int barY = (cH - bh) / 2;

            // draw outline
            g.DrawRectangle(SystemPens.ControlDark, new Rectangle(bO, barY, bw, bh));
            g.FillRectangle(SystemBrushes.ControlLight, new Rectangle(bO + normalized + 1, barY + 1, normalized2 - normalized, bh - 1));

            // LinearGradientBrush rejects a zero-width rectangle, so the filled part is drawn only
            // when the value maps to at least one pixel.
            if (normalized > 0)
            {

                Rectangle barArea = new Rectangle(bO + 1, barY + 1, normalized, bh - 1);

                using (var barBrushL = new LinearGradientBrush(barArea, barBaseColor, barLightColor, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(barBrushL, barArea);
                }
                // White fading to transparent, laid over the top half only, gives the bar a glossy
                // highlight.
                using (var barOveral = new LinearGradientBrush(barArea, Color.FromArgb(0xff, Color.White), Color.FromArgb(0, Color.White), LinearGradientMode.Vertical))
                {
                    g.FillRectangle(barOveral, new Rectangle(barArea.X, barArea.Y, barArea.Width, barArea.Height / 2));
                }
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;


            Brush fg = (Enabled ? SystemBrushes.ControlText : SystemBrushes.ControlDark); // change text color to indicate status

            // draw Base Class
            base.OnPaint(e);

            // The bar uses the top 10 bits (a shift of 6 from 16) regardless of AnalogResolution,
            // matching the 1023 full scale used in DrawBar.
            DrawBar(g, _value >> (internalRes - 10), ClientRectangle.Height);

            // draw Text
            using (StringFormat sf = new StringFormat())
            {
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                sf.LineAlignment = StringAlignment.Center;
                // The number starts 4 scaled pixels to the right of the bar's nominal width and is
                // trimmed with an ellipsis if it does not fit.
                int TextBoxOffs = Main.Utils.DpiScale(this, barWidth + 4);
                e.Graphics.DrawString(
                    (_value >> (internalRes - resolution)).ToString(),
                    currentFont, fg,
                    new Rectangle(TextBoxOffs, ClientRectangle.Y, ClientRectangle.Width - TextBoxOffs, ClientRectangle.Height), sf);
            }

            // The label is drawn by the base class with the font chosen by Editable.
            PaintText(e.Graphics, currentFont);
        }
    }
}
