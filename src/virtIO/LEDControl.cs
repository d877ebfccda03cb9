/*
 * Shows one status lamp and draws its name text itself through the base class's PaintText, not
 * with a label. Value is stored and handed to the lamp only in UpdateIO, Color sets the lamp's
 * ColorA, and Editable picks the font that the next paint uses. The control is double-buffered and
 * repaints whenever its text, editable state or enabled state changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;



namespace virtIO
{

    class LEDControl : IOControl
    {

        int _value;
        bool highlight;

        /// <summary>
        /// The font OnPaint uses, kept in step with Editable.
        /// </summary>
        Font currentFont;

        private System.ComponentModel.IContainer components = null;


        public LEDControl()
        {
            InitializeComponent();
            currentFont = normalFont;
            // ReservedLeft is set to 20, just past the lamp, which sits at x 2 and is 16 wide.
            ReservedLeft = 20;
            this.TabStop = false;
           
            DoubleBuffered = true;
        }

        public override bool Editable
        {
            set
            {

                highlight = value;
                currentFont = (highlight) ? highlightfont : normalFont;
                // Calling Invalidate and then Update forces the repaint at once instead of
                // waiting. When there is no window handle yet, there is nothing to paint.
                if (this.IsHandleCreated) { this.Invalidate(); this.Update(); }
            }
            get
            {
                return highlight;
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (this.IsHandleCreated) { this.Invalidate(); this.Update(); }
        }

        [
        EditorBrowsable(EditorBrowsableState.Always),
        Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Bindable(true),
        ]
        public override string Text
        {
            set
            {
                // The text lives in a field, not in a child control, so the code must recompute
                // the width and request a repaint itself.
                text = value;
                UpdateNeededWidth();
                this.Invalidate();
            }
            get
            {
                return text;
            }
        }

        public int Value
        {
            set
            {
                _value = value;
            }
            get
            {
                return _value;
            }
        }

        public Color Color {
            get
            {
                return led.ColorA;
            }
            set
            {
                led.ColorA = value;
            }
        }

        public void UpdateIO()
        {

            // Lamp changes appear only here, not when Value is set.
            led.Value = _value;

        }

        private void nameLabel_SizeChanged(object sender, EventArgs e)
        {
            UpdateNeededWidth();
        }

        string text="";

       

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintText(e.Graphics, currentFont);
        }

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
            this.led = new ControlLibrary.LED();
            this.SuspendLayout();
            // 
            // led
            // 
            this.led.ColorA = System.Drawing.Color.Lime;
            this.led.ColorAB = System.Drawing.Color.Orange;
            this.led.ColorB = System.Drawing.Color.Red;
            this.led.ColorOff = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.led.Location = new System.Drawing.Point(2, 2);
            this.led.Name = "led";
            this.led.Size = new System.Drawing.Size(16, 16);
            this.led.TabIndex = 1;
            this.led.TabStop = false;
            this.led.Value = 0;
            // 
            // LEDControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.led);
            this.Name = "LEDControl";
            this.Size = new System.Drawing.Size(58, 20);
            this.ResumeLayout(false);

        }
        #endregion

        private ControlLibrary.LED led;


    }
}
