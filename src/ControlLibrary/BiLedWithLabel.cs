/*
 * Drives one LED lamp from two independent on/off flags and shows a caption beside it. The flags
 * are packed into the lamp's Value with flag one in bit 0 and flag two in bit 1. So both off
 * selects OffColor, only the first selects OnColorA, only the second OnColorB, and both OnColorAB.
 * The flags can be set through LedOn1 and LedOn2, through SetLed, or through the LED1 and LED2
 * adapters, and every path recomputes the lamp value. The caption either sizes itself or stretches
 * to the control's right edge, depending on AutoSize.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ControlLibrary
{
    public partial class BiLedWithLabel : UserControl
    {
        private bool led1 = false;
        private bool led2 = false;

        private LedControl ledC1;
        private LedControl ledC2;
        /// <summary>
        /// Holds the AutoSize state; the override below reads and writes only this field.
        /// </summary>
        private bool autoSize;

        /// <summary>
        /// Lets a caller hold one half of the lamp as a plain bool without knowing its index.
        /// </summary>
        public interface ILEDControl
        {
            bool Value { get; set; }
        }

        public BiLedWithLabel()
        {
            InitializeComponent();
            ledC1 = new LedControl(this, 0);
            ledC2 = new LedControl(this, 1);
            // autoSize is still false here, so the caption starts with a fixed width that fills
            // the space to the right of the lamp.
            label.AutoSize = autoSize;
            label.Width = this.Width - label.Left;
        }

        /// <summary>
        /// Adapter bound to one flag index. Reads and writes go through GetLed and SetLed, so the
        /// lamp is updated the same way as through the public properties.
        /// </summary>
        private class LedControl : ILEDControl
        {
            private BiLedWithLabel led;
            private int index;

            public LedControl(BiLedWithLabel led, int index)
            {
                this.led = led;
                this.index = index;
            }

            public bool Value
            {
                get
                {
                    return led.GetLed(index);
                }
                set
                {
                    led.SetLed(index, value);
                }
            }
        }

        [EditorBrowsable()]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public override string Text 
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public Color OnColorA
        {
            get { return led.ColorA; }
            set { led.ColorA = value; }
        }
        public Color OnColorB
        {
            get { return led.ColorB; }
            set { led.ColorB = value; }
        }
        public Color OnColorAB
        {
            get { return led.ColorAB; }
            set { led.ColorAB = value; }
        }

        public Color OffColor
        {
            get { return led.ColorOff; }
            set { led.ColorOff = value; }
        }

        public bool LedOn1
        {
            get { return led1; }
            set
            {
                led1 = value;
                led.Value = (led1 ? 1 : 0) + (led2 ? 2 : 0);
            }
        }
        public bool LedOn2
        {
            get { return led2; }
            set
            {
                led2 = value;
                led.Value = (led1 ? 1 : 0) + (led2 ? 2 : 0);
            }
        }

        public ILEDControl LED1
        {
            get
            {
                return ledC1;
            }
        }
        public ILEDControl LED2
        {
            get { return ledC2; }
        }

        public void SetLed(int id, bool val)
        {
            switch (id)
            {
                case 0:
                    led1 = val;
                    break;
                case 1:
                    led2 = val;
                    break;
            }
            // Recomputed even for an id other than 0 or 1, which changes no flag.
            led.Value = (led1 ? 1 : 0) + (led2 ? 2 : 0);
        }
        public bool GetLed(int id)
        {
            switch (id)
            {
                case 0:
                    return led1;
                case 1:
                    return led2;
            }
            // Any id other than 0 or 1 reads as off.
            return false;
        }

        private void BiLedWithLabel_AutoSizeChanged(object sender, EventArgs e)
        {
            label.AutoSize = this.AutoSize;
            if (!AutoSize)
            {
                // For example, a control 47 pixels wide with the caption at left 16 gives a
                // caption 31 pixels wide.
                label.Width = this.Width - label.Left;
            }
        }

        private void BiLedWithLabel_SizeChanged(object sender, EventArgs e)
        {
            if (!AutoSize)
            {
                label.Width = this.Width - label.Left;
            }
        }

        public override bool AutoSize
        {
            get { return this.autoSize; }
            set
            {
                this.autoSize = value;
                // Raising the event runs BiLedWithLabel_AutoSizeChanged, which copies the setting
                // to the caption and resizes it.
                OnAutoSizeChanged(EventArgs.Empty);
            }
        }

        public string ToolTip
        {
            get
            {
                return toolTip1.GetToolTip(this);
            }
            set
            {
                // The tip is set on each child as well, because a tooltip shows for the control
                // under the pointer, and the caption and lamp cover most of this control. The
                // getter reads the entry for this control.
                toolTip1.SetToolTip(this, value);
                toolTip1.SetToolTip(label, value);
                toolTip1.SetToolTip(led, value);
            }
        }
    }
}
