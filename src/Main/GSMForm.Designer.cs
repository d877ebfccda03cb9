namespace Main {
	partial class GsmForm {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.messageControl1 = new MessageControls.MessageControl();
			this.smsVirtRec = new System.Windows.Forms.CheckBox();
			this.logControl1 = new Main.Controls.LogControl();
			this.statusPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.smsVirtSend = new System.Windows.Forms.CheckBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.sendCollapse = new Main.Controls.Containers.TableCollapseButton();
			this.monitorCollapse = new Main.Controls.Containers.TableCollapseButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.smsLogList = new Main.Controls.LogControl();
			this.logCollapse = new Main.Controls.Containers.TableCollapseButton();
			this.statusPanel.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// messageControl1
			// 
			this.messageControl1.AutoSenderEnabled = false;
			this.messageControl1.AutoSize = true;
			this.messageControl1.DefaultBinary = false;
			this.messageControl1.DefaultPhoneNumber = "10203040";
			this.messageControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.messageControl1.FixedLength = false;
			this.messageControl1.Location = new System.Drawing.Point(3, 55);
			this.messageControl1.ManualSendAlwaysEnabled = false;
			this.messageControl1.MaxLength = 160;
			this.messageControl1.MinimumSize = new System.Drawing.Size(311, 251);
			this.messageControl1.Name = "messageControl1";
			this.messageControl1.PacketName = "Message";
			this.messageControl1.PeriodScale = 4;
			this.messageControl1.SaveFile = null;
			this.messageControl1.ShowBroadcast = false;
			this.messageControl1.ShowCanLegacyFiles = false;
			this.messageControl1.ShowFrom = false;
			this.messageControl1.ShowID = false;
			this.messageControl1.ShowPhoneNumber = true;
			this.messageControl1.ShowPlainSend = true;
			this.messageControl1.ShowReceiver = false;
			this.messageControl1.Size = new System.Drawing.Size(403, 251);
			this.messageControl1.TabIndex = 0;
			this.messageControl1.Text = "To device";
			this.messageControl1.TopicBase = "";
			this.messageControl1.SendPacket += new MessageControls.PacketEvent(this.messageControl1_SendPacket);
			// 
			// smsVirtRec
			// 
			this.smsVirtRec.AutoSize = true;
			this.smsVirtRec.Location = new System.Drawing.Point(3, 32);
			this.smsVirtRec.Name = "smsVirtRec";
			this.smsVirtRec.Size = new System.Drawing.Size(98, 17);
			this.smsVirtRec.TabIndex = 0;
			this.smsVirtRec.Text = "Virtual Receive";
			this.smsVirtRec.UseVisualStyleBackColor = true;
			this.smsVirtRec.CheckedChanged += new System.EventHandler(this.smsVirtRec_CheckedChanged);
			// 
			// logControl1
			// 
			this.logControl1.AutoSize = true;
			this.logControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.logControl1.Hysteresis = 100;
			this.logControl1.Location = new System.Drawing.Point(4, 430);
			this.logControl1.Margin = new System.Windows.Forms.Padding(4);
			this.logControl1.MaxEntries = 100;
			this.logControl1.MinimumSize = new System.Drawing.Size(240, 100);
			this.logControl1.Mode = Main.Controls.Logs.LogDataMode.Simple;
			this.logControl1.Name = "logControl1";
			this.logControl1.ShowIcons = true;
			this.logControl1.Size = new System.Drawing.Size(401, 115);
			this.logControl1.TabIndex = 0;
			this.logControl1.ShowEntry += new WrapMiscDLL.StringList.ShowEventHandler(this.logControl1_ShowEntry);
			this.logControl1.LogEnabledChanged += new System.Action(this.logControl1_LogEnabledChanged);
			// 
			// statusPanel
			// 
			this.statusPanel.AutoSize = true;
			this.statusPanel.Controls.Add(this.smsVirtSend);
			this.statusPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statusPanel.Location = new System.Drawing.Point(2, 247);
			this.statusPanel.Margin = new System.Windows.Forms.Padding(2);
			this.statusPanel.Name = "statusPanel";
			this.statusPanel.Size = new System.Drawing.Size(405, 25);
			this.statusPanel.TabIndex = 24;
			// 
			// smsVirtSend
			// 
			this.smsVirtSend.AutoSize = true;
			this.smsVirtSend.Dock = System.Windows.Forms.DockStyle.Top;
			this.smsVirtSend.Location = new System.Drawing.Point(4, 4);
			this.smsVirtSend.Margin = new System.Windows.Forms.Padding(4);
			this.smsVirtSend.Name = "smsVirtSend";
			this.smsVirtSend.Size = new System.Drawing.Size(81, 17);
			this.smsVirtSend.TabIndex = 24;
			this.smsVirtSend.Text = "Virtual send";
			this.smsVirtSend.UseVisualStyleBackColor = true;
			this.smsVirtSend.CheckedChanged += new System.EventHandler(this.smsVirtSend_CheckedChanged);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.sendCollapse, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.smsVirtRec, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.messageControl1, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.monitorCollapse, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.statusPanel, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.logCollapse, 0, 6);
			this.tableLayoutPanel1.Controls.Add(this.logControl1, 0, 7);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 8;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(409, 549);
			this.tableLayoutPanel1.TabIndex = 27;
			// 
			// sendCollapse
			// 
			this.sendCollapse.Appearance = System.Windows.Forms.Appearance.Button;
			this.sendCollapse.AutoSize = true;
			this.sendCollapse.CollapseRows = 2;
			this.sendCollapse.Location = new System.Drawing.Point(3, 3);
			this.sendCollapse.Name = "sendCollapse";
			this.sendCollapse.Size = new System.Drawing.Size(403, 23);
			this.sendCollapse.TabIndex = 0;
			this.sendCollapse.Text = "Send to device";
			this.sendCollapse.UseVisualStyleBackColor = true;
			this.sendCollapse.FlexibleChanged += new System.EventHandler(this.sendCollapse_FlexibleChanged);
			// 
			// monitorCollapse
			// 
			this.monitorCollapse.Appearance = System.Windows.Forms.Appearance.Button;
			this.monitorCollapse.AutoSize = true;
			this.monitorCollapse.CollapseRows = 2;
			this.monitorCollapse.Location = new System.Drawing.Point(3, 219);
			this.monitorCollapse.Name = "monitorCollapse";
			this.monitorCollapse.Size = new System.Drawing.Size(403, 23);
			this.monitorCollapse.TabIndex = 1;
			this.monitorCollapse.Text = "Monitor";
			this.monitorCollapse.UseVisualStyleBackColor = true;
			this.monitorCollapse.FlexibleChanged += new System.EventHandler(this.sendCollapse_FlexibleChanged);
			// 
			// panel1
			// 
			this.panel1.AutoSize = true;
			this.panel1.Controls.Add(this.smsLogList);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(3, 277);
			this.panel1.MinimumSize = new System.Drawing.Size(40, 40);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(403, 117);
			this.panel1.TabIndex = 28;
			// 
			// smsLogList
			// 
			this.smsLogList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.smsLogList.HideMenu = true;
			this.smsLogList.Hysteresis = 100;
			this.smsLogList.Location = new System.Drawing.Point(0, 0);
			this.smsLogList.MaxEntries = 1000;
			this.smsLogList.MinimumSize = new System.Drawing.Size(240, 100);
			this.smsLogList.Mode = Main.Controls.Logs.LogDataMode.Simple;
			this.smsLogList.Name = "smsLogList";
			this.smsLogList.ShowIcons = true;
			this.smsLogList.Size = new System.Drawing.Size(403, 117);
			this.smsLogList.TabIndex = 26;
			this.smsLogList.ShowEntry += new WrapMiscDLL.StringList.ShowEventHandler(this.smsLogList_ShowEntry);
			// 
			// logCollapse
			// 
			this.logCollapse.Appearance = System.Windows.Forms.Appearance.Button;
			this.logCollapse.AutoSize = true;
			this.logCollapse.Location = new System.Drawing.Point(3, 400);
			this.logCollapse.Name = "logCollapse";
			this.logCollapse.Size = new System.Drawing.Size(403, 23);
			this.logCollapse.TabIndex = 26;
			this.logCollapse.Text = "Log";
			this.logCollapse.UseVisualStyleBackColor = true;
			this.logCollapse.FlexibleChanged += new System.EventHandler(this.sendCollapse_FlexibleChanged);
			// 
			// GsmForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(409, 549);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Location = new System.Drawing.Point(0, 0);
			this.Margin = new System.Windows.Forms.Padding(5);
			this.Name = "GsmForm";
			this.Text = "SMS";
			this.TopicId = "110000";
			this.VisibleChanged += new System.EventHandler(this.GsmForm_VisibleChanged);
			this.statusPanel.ResumeLayout(false);
			this.statusPanel.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private Main.Controls.LogControl logControl1;
		private System.Windows.Forms.FlowLayoutPanel statusPanel;
		private System.Windows.Forms.CheckBox smsVirtSend;
		private MessageControls.MessageControl messageControl1;
		private System.Windows.Forms.CheckBox smsVirtRec;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private Main.Controls.Containers.TableCollapseButton sendCollapse;
		private Main.Controls.Containers.TableCollapseButton monitorCollapse;
		private Main.Controls.Containers.TableCollapseButton logCollapse;
		private System.Windows.Forms.Panel panel1;
		private Main.Controls.LogControl smsLogList;
	}
}
