namespace ControlLibrary
{
    partial class BiLedWithLabel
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
            this.components = new System.ComponentModel.Container();
            this.label = new System.Windows.Forms.Label();
            this.led = new ControlLibrary.LED();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.Location = new System.Drawing.Point(16, 0);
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
            // toolTip1
            // 
            this.toolTip1.ShowAlways = true;
            // 
            // BiLedWithLabel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.label);
            this.Controls.Add(this.led);
            this.Name = "BiLedWithLabel";
            this.Size = new System.Drawing.Size(47, 16);
            this.AutoSizeChanged += new System.EventHandler(this.BiLedWithLabel_AutoSizeChanged);
            this.SizeChanged += new System.EventHandler(this.BiLedWithLabel_SizeChanged);
            this.ResumeLayout(false);

        }

        #endregion

        private LED led;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
