/*
 * Combines an LED child and a Label into one captioned indicator lamp. The caption, the on and off
 * colours and an on/off flag pass straight through to the two children. Layout is recalculated on
 * every resize and every padding change. The LED sits at the padding's top-left corner, and the
 * label starts two pixels to its right and takes the remaining width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ControlLibrary
{
    public class LedWithLabel : UserControl
    {
        private IContainer components;
        private LED led;
        private Label label;

        public LedWithLabel()
        {
            this.InitializeComponent();
            // With TabStop false the keyboard's tab order skips the lamp; the inner LED is also
            // set to no tab stop in InitializeComponent.
            TabStop = false;
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public override string Text
        {
            get
            {
                return label.Text;
            }

            set
            {
                label.Text = value;
            }
        }
        /// <summary>
        /// Only the LED's ColorA is exposed; ColorB and ColorAB keep the values assigned in
        /// InitializeComponent.
        /// </summary>
        public Color OnColor
        {
            get { return led.ColorA; }
            set { led.ColorA = value; }
        }
        public Color OffColor
        {
            get { return led.ColorOff; }
            set { led.ColorOff = value; }
        }
        /// <summary>
        /// Maps to the LED's integer Value: any nonzero value reads as on, and writing stores only
        /// 1 or 0.
        /// </summary>
        public bool LedOn
        {
            get { return led.Value != 0; }
            set { led.Value = value ? 1 : 0; }
        }


        private void layoutControls()
        {
            led.Left = Padding.Left;
            led.Top = Padding.Top;
            label.Top = Padding.Top;
            label.Left = led.Right + 2;
            // Example: Width 49, Padding.Horizontal 0 and an LED width of 13 give a label width of
            // 49 - 0 - 13 - 2 = 34.
            label.Width = Width - Padding.Horizontal - led.Width - 2;
        }

        private void LedWithLabel_Resize(object sender, EventArgs e)
        {
            layoutControls();
        }

        private void LedWithLabel_PaddingChanged(object sender, EventArgs e)
        {
            layoutControls();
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
            this.label = new System.Windows.Forms.Label();
            this.led = new ControlLibrary.LED();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(18, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(28, 13);
            this.label.TabIndex = 1;
            this.label.Text = "Text";
            // 
            // led
            // 
            this.led.ColorA = System.Drawing.Color.DarkRed;
            this.led.ColorAB = System.Drawing.Color.Orange;
            this.led.ColorB = System.Drawing.Color.DarkGreen;
            this.led.ColorOff = System.Drawing.Color.Black;
            this.led.Location = new System.Drawing.Point(0, 0);
            this.led.Name = "led";
            this.led.Size = new System.Drawing.Size(13, 13);
            this.led.TabIndex = 0;
            this.led.TabStop = false;
            this.led.Value = 0;
            // 
            // LedWithLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.label);
            this.Controls.Add(this.led);
            this.Name = "LedWithLabel";
            this.Size = new System.Drawing.Size(49, 16);
            this.PaddingChanged += new System.EventHandler(this.LedWithLabel_PaddingChanged);
            this.Resize += new System.EventHandler(this.LedWithLabel_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
