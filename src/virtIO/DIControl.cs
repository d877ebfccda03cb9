/*
 * Shows a digital input as an indicator beside a name label, and its Text property reads and
 * writes the label. The label's right edge sets the width that the base class uses for sizing.
 * Editable decides whether the indicator is enabled and whether the label is bold or normal.
 * Clicks flip the indicator only while it is enabled, and each indicator change is passed on as
 * ValueChanged with this control as sender.
 */
using System;
using System.Windows.Forms;

namespace virtIO
{
    public partial class DIControl : IOControl
    {
        private bool editable = false;
        private bool ign = false;

        public DIControl()
        {
            InitializeComponent();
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
                valueBox.Enabled = editable;
                if(nameLabel != null)
                    nameLabel.Font = editable ? highlightfont : normalFont;
            }
        }
        /// <summary>
        /// Sets the minimum width to the label's right edge. It does not override the base class's
        /// virtual UpdateNeededWidth, which is the method the base AutoSize setter calls.
        /// </summary>
        protected void updateNeededWidth()
        {
            NeededWidth = nameLabel.Left + nameLabel.Width;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Bindable(true)]
        public override string Text 
        {
            get
            {
                return nameLabel.Text;
            }
            set
            {
                nameLabel.Text = value;
                updateNeededWidth();
            }
        }
        public event EventHandler ValueChanged;

        public bool Value
        {
            get
            {
                return valueBox.Checked;
            }
            set
            {
                valueBox.Checked = value;
            }
        }
        /// <summary>
        /// The indicator follows Editable, not Enabled, so enabling the control again leaves the
        /// indicator read-only unless Editable is true.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            nameLabel.Enabled = Enabled;
            valueBox.Enabled = editable;
        }
        public bool Ignition
        {
            get
            {
                return ign;
            }
            set
            {
                // Comparing first means setting the same value twice keeps the current font. The
                // italic font is built from the label's current font, turning off restores the
                // Editable font, and a later Editable set replaces it with the normal or bold font.
                if(value != ign)
                {
                    ign = value;
                    if(value)
                        nameLabel.Font = new System.Drawing.Font(nameLabel.Font, System.Drawing.FontStyle.Italic);
                    else
                        nameLabel.Font = editable ? highlightfont : normalFont;
                }
            }
        }
        private void valueBox_CheckedChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// Also wired to the whole control's Click, so clicking empty space toggles the indicator
        /// too. valueBox.Enabled tracks Editable.
        /// </summary>
        private void nameLabel_Click(object sender, EventArgs e)
        {
            if (valueBox.Enabled)
                valueBox.Checked = !valueBox.Checked;
        }

        private void nameLabel_SizeChanged(object sender, EventArgs e)
        {
            updateNeededWidth();
        }
    }
}
