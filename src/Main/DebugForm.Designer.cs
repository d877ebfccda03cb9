namespace Main
{
	partial class DebugForm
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
			this.sendButton = new System.Windows.Forms.Button();
			this.topicText = new System.Windows.Forms.TextBox();
			this.valueText = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.messageControl1 = new MessageControls.MessageControl();
			this.SuspendLayout();
			// 
			// sendButton
			// 
			this.sendButton.Location = new System.Drawing.Point(426, 99);
			this.sendButton.Name = "sendButton";
			this.sendButton.Size = new System.Drawing.Size(132, 19);
			this.sendButton.TabIndex = 0;
			this.sendButton.Text = "Send";
			this.sendButton.UseVisualStyleBackColor = true;
			this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
			// 
			// topicText
			// 
			this.topicText.Location = new System.Drawing.Point(217, 50);
			this.topicText.Name = "topicText";
			this.topicText.Size = new System.Drawing.Size(100, 20);
			this.topicText.TabIndex = 1;
			// 
			// valueText
			// 
			this.valueText.Location = new System.Drawing.Point(220, 99);
			this.valueText.Name = "valueText";
			this.valueText.Size = new System.Drawing.Size(100, 20);
			this.valueText.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(137, 53);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(79, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "RTCU/+/C2D/";
			// 
			// messageControl1
			// 
			this.messageControl1.AutoSenderEnabled = false;
			this.messageControl1.DefaultBinary = true;
			this.messageControl1.DefaultPhoneNumber = "VCOM";
			this.messageControl1.FixedLength = false;
			this.messageControl1.Location = new System.Drawing.Point(127, 145);
			this.messageControl1.ManualSendAlwaysEnabled = false;
			this.messageControl1.MaxLength = 8;
			this.messageControl1.MinimumSize = new System.Drawing.Size(0, 200);
			this.messageControl1.Name = "messageControl1";
			this.messageControl1.PacketName = "Packet";
			this.messageControl1.PeriodScale = 1;
			this.messageControl1.SaveFile = null;
			this.messageControl1.ShowBroadcast = false;
			this.messageControl1.ShowCanLegacyFiles = false;
			this.messageControl1.ShowFrom = false;
			this.messageControl1.ShowID = false;
			this.messageControl1.ShowPhoneNumber = true;
			this.messageControl1.ShowPlainSend = true;
			this.messageControl1.ShowReceiver = false;
			this.messageControl1.Size = new System.Drawing.Size(364, 223);
			this.messageControl1.TabIndex = 5;
			this.messageControl1.Text = "messageControl1";
			this.messageControl1.TopicBase = "";
			this.messageControl1.SendPacket += new MessageControls.PacketEvent(this.messageControl1_SendPacket);
			// 
			// DebugForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.Controls.Add(this.messageControl1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.valueText);
			this.Controls.Add(this.topicText);
			this.Controls.Add(this.sendButton);
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "DebugForm";
			this.Text = "DebugForm";
			this.EnabledChanged += new System.EventHandler(this.DebugForm_EnabledChanged);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button sendButton;
		private System.Windows.Forms.TextBox topicText;
		private System.Windows.Forms.TextBox valueText;
		private System.Windows.Forms.Label label2;
		private MessageControls.MessageControl messageControl1;
	}
}
