/*
 * Stacks a VSwitch above a centred caption label. The switch is placed at (3,2) and the label at
 * (0,20) in InitializeComponent. Checked passes through, and the switch's CheckedChanged is raised
 * again with this control as sender. Clicks on the label or the container toggle the switch only
 * while it is enabled. A single ToolTip, created inside components so that Dispose releases it,
 * shows the same text over all three surfaces.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
    public class VSwitchWithLabel : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private VSwitch vSwitch1;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// Starts empty, so assigning an empty string first registers nothing.
        /// </summary>
        private string toolTip = "";
        public VSwitchWithLabel()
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
        public bool Checked
        {
            get { return vSwitch1.Checked; }
            set { vSwitch1.Checked = value; }
        }
        /// <summary>
        /// The text is registered on the container, the switch and the label, because a ToolTip
        /// appears only for the control under the pointer.
        /// </summary>
        public string ToolTip
        {
            get { return toolTip; }
            set { if (value!=toolTip)
                {
                    toolTip = value;
                    toolTip1.SetToolTip(this, toolTip);
                    toolTip1.SetToolTip(vSwitch1, toolTip);
                    toolTip1.SetToolTip(label, toolTip);
                }
            }
        }
        /// <summary>
        /// Also wired to the container's Click, so clicking the red frame acts like clicking the
        /// switch.
        /// </summary>
        private void label_Click(object sender, EventArgs e)
        {
            if (vSwitch1.Enabled)
                vSwitch1.Checked = !vSwitch1.Checked;
        }

        public event EventHandler CheckedChanged;

        private void vswitch1_CheckedChanged(object sender, EventArgs e)
        {
            OnCheckedChanged(e);
        }
        /// <summary>
        /// Subscribers receive this control as sender, with the args the inner VSwitch sent.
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
            this.components = new System.ComponentModel.Container();
            this.label = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.vSwitch1 = new ControlLibrary.VSwitch();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.ForeColor = System.Drawing.Color.White;
            this.label.Location = new System.Drawing.Point(0, 20);
            this.label.Margin = new System.Windows.Forms.Padding(3);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(13, 13);
            this.label.TabIndex = 3;
            this.label.Text = "1";
            this.label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label.Click += new System.EventHandler(this.label_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.ShowAlways = true;
            // 
            // vSwitch1
            // 
            this.vSwitch1.BackColor = System.Drawing.Color.White;
            this.vSwitch1.Checked = false;
            this.vSwitch1.GradientBottom = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(198)))), ((int)(((byte)(241)))));
            this.vSwitch1.GradientTop = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(85)))), ((int)(((byte)(177)))));
            this.vSwitch1.Location = new System.Drawing.Point(3, 2);
            this.vSwitch1.Margin = new System.Windows.Forms.Padding(0);
            this.vSwitch1.Name = "vSwitch1";
            this.vSwitch1.Size = new System.Drawing.Size(10, 16);
            this.vSwitch1.TabIndex = 2;
            this.vSwitch1.Text = "vSwitch1";
            this.vSwitch1.CheckedChanged += new System.EventHandler(this.vswitch1_CheckedChanged);
            // 
            // VSwitchWithLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Red;
            this.Controls.Add(this.label);
            this.Controls.Add(this.vSwitch1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "VSwitchWithLabel";
            this.Size = new System.Drawing.Size(16, 36);
            this.Click += new System.EventHandler(this.label_Click);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
