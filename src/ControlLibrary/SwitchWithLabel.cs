/*
 * Pairs a Switch with a caption label and exposes the switch's state and its on/off colours. A
 * click on the label or on the container's own surface toggles the switch, but only while the
 * switch is enabled. The inner switch's CheckedChanged is raised again with this control as
 * sender, so subscribers only ever deal with the composite.
 */
using System;
using System.Windows.Forms;

namespace ControlLibrary
{
    public class SwitchWithLabel : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label;
        private Switch switch1;

        public SwitchWithLabel()
        {
            this.InitializeComponent();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Bindable(true)]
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
        /// Only true or false can be set through here, but a true read also covers an inner
        /// Indeterminate state.
        /// </summary>
        public bool Checked
        {
            get { return switch1.Checked; }
            set { switch1.Checked = value; }
        }

        /// <summary>
        /// Maps to the inner switch's Enabled. Turning it off also blocks toggling through
        /// label_Click, while the label and the container stay enabled.
        /// </summary>
        public bool Editable
        {
            get { return switch1.Enabled; }
            set { switch1.Enabled = value; }
        }
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The color to use for the background when the switch is on.")]
        public System.Drawing.Color OnColor
        {
            get
            {
                return switch1.OnColor;
            }
            set
            {
                switch1.OnColor = value;
            }
        }

        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("The color to use for the background when the switch is off.")]
        public System.Drawing.Color OffColor
        {
            get
            {
                return switch1.OffColor;
            }
            set
            {
                switch1.OffColor = value;
            }
        }

        /// <summary>
        /// Also wired to the container's Click, so clicking anywhere on the control acts like
        /// clicking the switch.
        /// </summary>
        private void label_Click(object sender, EventArgs e)
        {
            if (switch1.Enabled)
                switch1.Checked = !switch1.Checked;
        }

        public event EventHandler CheckedChanged;

        /// <summary>
        /// Passes on the args the inner Switch sent, which are always EventArgs.Empty.
        /// </summary>
        private void switch1_CheckedChanged(object sender, EventArgs e)
        {
            OnCheckedChanged(e);
        }
        /// <summary>
        /// Subscribers receive this control as sender, never the inner switch.
        /// </summary>
        protected void OnCheckedChanged(EventArgs e)
        {

            if (this.CheckedChanged != null)
            {
                this.CheckedChanged(this, e);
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
            this.label = new System.Windows.Forms.Label();
            this.switch1 = new ControlLibrary.Switch();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(20, 2);
            this.label.Margin = new System.Windows.Forms.Padding(3);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(28, 13);
            this.label.TabIndex = 1;
            this.label.Text = "Text";
            this.label.Click += new System.EventHandler(this.label_Click);
            // 
            // switch1
            // 
            this.switch1.Checked = false;
            this.switch1.GradientBottom = System.Drawing.SystemColors.ControlDark;
            this.switch1.GradientTop = System.Drawing.SystemColors.ControlLight;
            this.switch1.HighlightColor = System.Drawing.Color.FromArgb(128, 128, 255);
            this.switch1.Location = new System.Drawing.Point(2, 2);
            this.switch1.Name = "switch1";
            this.switch1.OffColor = System.Drawing.Color.DarkRed;
            this.switch1.OnColor = System.Drawing.Color.DarkGreen;
            this.switch1.Size = new System.Drawing.Size(15, 15);
            this.switch1.TabIndex = 2;
            this.switch1.Text = "switch1";
            this.switch1.CheckedChanged += new System.EventHandler(this.switch1_CheckedChanged);
            // 
            // SwitchWithLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.label);
            this.Controls.Add(this.switch1);
            this.Name = "SwitchWithLabel";
            this.Size = new System.Drawing.Size(51, 20);
            this.Click += new System.EventHandler(this.label_Click);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
