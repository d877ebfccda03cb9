namespace ControlLibrary
{
    partial class SwitchWith2Labels
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.offLabel = new System.Windows.Forms.Label();
            this.switch1 = new ControlLibrary.Switch();
            this.onLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // offLabel
            // 
            this.offLabel.AutoSize = true;
            this.offLabel.Location = new System.Drawing.Point(3, 3);
            this.offLabel.Margin = new System.Windows.Forms.Padding(3);
            this.offLabel.Name = "offLabel";
            this.offLabel.Size = new System.Drawing.Size(21, 13);
            this.offLabel.TabIndex = 1;
            this.offLabel.Text = "Off";
            this.offLabel.Click += new System.EventHandler(this.offLabel_Click);
            // 
            // switch1
            // 
            this.switch1.Checked = false;
            this.switch1.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.switch1.GradientBottom = global::System.Drawing.SystemColors.ControlDark;
            this.switch1.GradientTop = global::System.Drawing.SystemColors.ControlLight;
            this.switch1.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.switch1.Location = new System.Drawing.Point(30, 3);
            this.switch1.MinimumSize = new System.Drawing.Size(15, 10);
            this.switch1.Name = "switch1";
            this.switch1.OffColor = System.Drawing.Color.DarkRed;
            this.switch1.OnColor = System.Drawing.Color.DarkGreen;
            this.switch1.Size = new System.Drawing.Size(20, 13);
            this.switch1.TabIndex = 2;
            this.switch1.Text = "switch1";
            this.switch1.CheckedChanged += new System.EventHandler(this.switch1_CheckedChanged);
            // 
            // onLabel
            // 
            this.onLabel.AutoSize = true;
            this.onLabel.Location = new System.Drawing.Point(56, 3);
            this.onLabel.Margin = new System.Windows.Forms.Padding(3);
            this.onLabel.Name = "onLabel";
            this.onLabel.Size = new System.Drawing.Size(21, 13);
            this.onLabel.TabIndex = 1;
            this.onLabel.Text = "On";
            this.onLabel.Click += new System.EventHandler(this.onLabel_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.offLabel);
            this.flowLayoutPanel1.Controls.Add(this.switch1);
            this.flowLayoutPanel1.Controls.Add(this.onLabel);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(80, 19);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // SwitchWith2Labels
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "SwitchWith2Labels";
            this.Size = new System.Drawing.Size(80, 19);
            this.Click += new System.EventHandler(this.switch1_Click);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label offLabel;
        private ControlLibrary.Switch switch1;
        private System.Windows.Forms.Label onLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    }
}
