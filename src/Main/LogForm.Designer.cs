namespace Main
{
	partial class LogForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.logControl1 = new Main.Controls.LogControl();
			this.SuspendLayout();
			// 
			// logControl1
			// 
			this.logControl1.AutoSize = true;
			this.logControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.logControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.logControl1.Hysteresis = 100;
			this.logControl1.Location = new System.Drawing.Point(0, 0);
			this.logControl1.MaxEntries = 100000;
			this.logControl1.MinimumSize = new System.Drawing.Size(240, 100);
			this.logControl1.Mode = Main.Controls.Logs.LogDataMode.Full;
			this.logControl1.Name = "logControl1";
			this.logControl1.ShowIcons = true;
			this.logControl1.Size = new System.Drawing.Size(601, 560);
			this.logControl1.TabIndex = 0;
			// 
			// LogForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(601, 560);
			this.Controls.Add(this.logControl1);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "LogForm";
			this.ShowMonitor = false;
			this.Text = "Global Log";
			this.TopicId = "120000";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LogForm_FormClosing);
			this.Load += new System.EventHandler(this.LogForm_Load);
			this.Controls.SetChildIndex(this.logControl1, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private Main.Controls.LogControl logControl1;
	}
}
