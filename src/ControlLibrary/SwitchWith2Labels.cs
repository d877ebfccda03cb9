/*
 * Wraps a Switch between an off caption on the left and an on caption on the right, and exposes
 * the switch's state, colours and change event as its own. Clicking the off caption forces the
 * switch off, clicking the on caption forces it on, and clicking the control itself toggles it.
 * None of these clicks does anything while the switch is disabled. Changes from any source reach
 * callers through the switch's CheckedChanged, which is raised again here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
    public partial class SwitchWith2Labels : UserControl
    {
        /// <summary>
        /// Backs the Font override, so the getter returns the last font set rather than the base
        /// control's font.
        /// </summary>
        private Font _font = Control.DefaultFont;

        public SwitchWith2Labels()
        {
            InitializeComponent();
        }

        [EditorBrowsable()]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public override string Text 
        {
            // Text is the left (off) caption; the right (on) caption is Text2.
            get { return offLabel.Text; }
            set { offLabel.Text = value; }
        }

        [EditorBrowsable()]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public string Text2
        {
            get { return onLabel.Text; }
            set { onLabel.Text = value; }
        }

        public bool Checked
        {
            get { return switch1.Checked; }
            set { switch1.Checked = value; }
        }

        public CheckState CheckState
        {
            get { return switch1.CheckState; }
            set { switch1.CheckState = value; }
        }

        public bool Editable
        {
            // Editable maps to the switch's Enabled. The click handlers below check it too, so
            // setting it false also stops the captions from changing the state.
            get { return switch1.Enabled; }
            set { switch1.Enabled = value; }
        }

        /// <summary>
        /// The color to use for the background when the switch is on.
        /// </summary>
        [Category("Appearance"),
        Description("The color to use for the background when the switch is on.")]
        public Color OnColor
        {
            get { return switch1.OnColor; }
            set { switch1.OnColor = value; }
        }

        /// <summary>
        /// The color to use for the background when the switch is Off.
        /// </summary>
        [Category("Appearance"),
        Description("The color to use for the background when the switch is off.")]
        public Color OffColor
        {
            get { return switch1.OffColor; }
            set { switch1.OffColor = value; }
        }

        private void switch1_Click(object sender, EventArgs e)
        {
            // Wired to the UserControl's own Click, so a click on the space around the captions
            // flips the state.
            if (switch1.Enabled)
            {
                switch1.Checked = !switch1.Checked;
            }
        }

        private void offLabel_Click(object sender, EventArgs e)
        {
            if (switch1.Enabled)
            {
                switch1.Checked = false;
            }
        }

        private void onLabel_Click(object sender, EventArgs e)
        {
            if (switch1.Enabled)
            {
                switch1.Checked = true;
            }
        }

        public event EventHandler CheckedChanged;

        private void switch1_CheckedChanged(object sender, EventArgs e)
        {
            OnCheckedChanged(e);
        }

        protected void OnCheckedChanged(EventArgs e)
        {
            if (CheckedChanged != null)
            {
                // Callers see this control as the sender, not the inner switch.
                CheckedChanged(this, e);
            }
        }

        public override Font Font
        {
            get
            {
                return _font;
            }
            set
            {
                // The font is passed to both captions but not to the inner switch.
                this._font = value;
                base.Font = value;
                onLabel.Font = value;
                offLabel.Font = value;
            }
        }
    }
}
