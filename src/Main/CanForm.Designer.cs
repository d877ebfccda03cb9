namespace Main
{
  partial class CanForm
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
      if ( disposing && ( components != null ) ) {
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
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.messageControl1 = new MessageControls.MessageControl();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.open = new ControlLibrary.LedWithLabel();
      this.ledBusOff = new ControlLibrary.LedWithLabel();
      this.ledMonitor = new ControlLibrary.LedWithLabel();
      this.ledLoop = new ControlLibrary.LedWithLabel();
      this.detailsLabel = new System.Windows.Forms.Label();
      this.virtRx = new System.Windows.Forms.CheckBox();
      this.logControl1 = new Main.Controls.LogControl();
      this.monitorCollapse = new Main.Controls.Containers.TableCollapseButton();
      this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
      this.monCheck = new System.Windows.Forms.CheckBox();
      this.virtTx = new System.Windows.Forms.CheckBox();
      this.chkBusOff = new System.Windows.Forms.CheckBox();
      this.noRsp = new System.Windows.Forms.CheckBox();
      this.sendCollapse = new Main.Controls.Containers.TableCollapseButton();
      this.tableLayoutPanel1.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.flowLayoutPanel2.SuspendLayout();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.AutoSize = true;
      this.tableLayoutPanel1.ColumnCount = 1;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Controls.Add(this.messageControl1, 0, 6);
      this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.virtRx, 0, 5);
      this.tableLayoutPanel1.Controls.Add(this.logControl1, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.monitorCollapse, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.sendCollapse, 0, 4);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 23);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 7;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(469, 554);
      this.tableLayoutPanel1.TabIndex = 5;
      // 
      // messageControl1
      // 
      this.messageControl1.AutoSenderEnabled = false;
      this.messageControl1.AutoSize = true;
      this.messageControl1.DefaultBinary = true;
      this.messageControl1.DefaultPhoneNumber = "9999";
      this.messageControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.messageControl1.FixedLength = true;
      this.messageControl1.Location = new System.Drawing.Point(0, 343);
      this.messageControl1.ManualSendAlwaysEnabled = false;
      this.messageControl1.Margin = new System.Windows.Forms.Padding(0);
      this.messageControl1.MaxLength = 8;
      this.messageControl1.MinimumSize = new System.Drawing.Size(300, 196);
      this.messageControl1.Name = "messageControl1";
      this.messageControl1.PacketName = "CAN message";
      this.messageControl1.PeriodScale = 2;
      this.messageControl1.SaveFile = null;
      this.messageControl1.ShowBroadcast = false;
      this.messageControl1.ShowCanLegacyFiles = false;
      this.messageControl1.ShowFrom = false;
      this.messageControl1.ShowID = true;
      this.messageControl1.ShowPlainSend = false;
      this.messageControl1.ShowReceiver = false;
      this.messageControl1.Size = new System.Drawing.Size(469, 211);
      this.messageControl1.TabIndex = 0;
      this.messageControl1.Text = "To device";
      this.messageControl1.TopicBase = "40000";
      this.messageControl1.SendPacket += new MessageControls.PacketEvent(this.messageControl1_SendPacket);
      // 
      // flowLayoutPanel1
      // 
      this.flowLayoutPanel1.AutoSize = true;
      this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.flowLayoutPanel1.Controls.Add(this.open);
      this.flowLayoutPanel1.Controls.Add(this.ledBusOff);
      this.flowLayoutPanel1.Controls.Add(this.ledMonitor);
      this.flowLayoutPanel1.Controls.Add(this.ledLoop);
      this.flowLayoutPanel1.Controls.Add(this.detailsLabel);
      this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 269);
      this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Size = new System.Drawing.Size(469, 22);
      this.flowLayoutPanel1.TabIndex = 1;
      this.flowLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.flowLayoutPanel1_Paint);
      // 
      // open
      // 
      this.open.AutoSize = true;
      this.open.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.open.LedOn = false;
      this.open.Location = new System.Drawing.Point(3, 3);
      this.open.Name = "open";
      this.open.OffColor = System.Drawing.Color.Black;
      this.open.OnColor = System.Drawing.Color.DarkGreen;
      this.open.Size = new System.Drawing.Size(51, 16);
      this.open.TabIndex = 10;
      this.open.TabStop = false;
      this.open.Text = "Open";
      // 
      // ledBusOff
      // 
      this.ledBusOff.AutoSize = true;
      this.ledBusOff.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ledBusOff.LedOn = false;
      this.ledBusOff.Location = new System.Drawing.Point(60, 3);
      this.ledBusOff.Name = "ledBusOff";
      this.ledBusOff.OffColor = System.Drawing.Color.Black;
      this.ledBusOff.OnColor = System.Drawing.Color.OrangeRed;
      this.ledBusOff.Size = new System.Drawing.Size(60, 16);
      this.ledBusOff.TabIndex = 11;
      this.ledBusOff.TabStop = false;
      this.ledBusOff.Text = "Bus Off";
      // 
      // ledMonitor
      // 
      this.ledMonitor.AutoSize = true;
      this.ledMonitor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ledMonitor.LedOn = false;
      this.ledMonitor.Location = new System.Drawing.Point(126, 3);
      this.ledMonitor.Name = "ledMonitor";
      this.ledMonitor.OffColor = System.Drawing.Color.Black;
      this.ledMonitor.OnColor = System.Drawing.Color.DarkGreen;
      this.ledMonitor.Size = new System.Drawing.Size(89, 16);
      this.ledMonitor.TabIndex = 12;
      this.ledMonitor.TabStop = false;
      this.ledMonitor.Text = "Monitor mode";
      // 
      // ledLoop
      // 
      this.ledLoop.AutoSize = true;
      this.ledLoop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ledLoop.LedOn = false;
      this.ledLoop.Location = new System.Drawing.Point(221, 3);
      this.ledLoop.Name = "ledLoop";
      this.ledLoop.OffColor = System.Drawing.Color.Black;
      this.ledLoop.OnColor = System.Drawing.Color.DarkGreen;
      this.ledLoop.Size = new System.Drawing.Size(73, 16);
      this.ledLoop.TabIndex = 13;
      this.ledLoop.TabStop = false;
      this.ledLoop.Text = "Loopback";
      // 
      // detailsLabel
      // 
      this.detailsLabel.AutoSize = true;
      this.detailsLabel.Location = new System.Drawing.Point(300, 3);
      this.detailsLabel.Margin = new System.Windows.Forms.Padding(3);
      this.detailsLabel.Name = "detailsLabel";
      this.detailsLabel.Size = new System.Drawing.Size(32, 13);
      this.detailsLabel.TabIndex = 1;
      this.detailsLabel.Text = "Baud";
      this.detailsLabel.Click += new System.EventHandler(this.label1_Click);
      // 
      // virtRx
      // 
      this.virtRx.AutoSize = true;
      this.virtRx.Location = new System.Drawing.Point(3, 323);
      this.virtRx.Name = "virtRx";
      this.virtRx.Size = new System.Drawing.Size(98, 17);
      this.virtRx.TabIndex = 0;
      this.virtRx.Text = "Virtual Receive";
      this.virtRx.UseVisualStyleBackColor = true;
      this.virtRx.CheckedChanged += new System.EventHandler(this.virtualCheck_CheckedChanged);
      // 
      // logControl1
      // 
      this.logControl1.AutoSize = true;
      this.logControl1.CopyHex = true;
      this.logControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.logControl1.Hysteresis = 100;
      this.logControl1.Location = new System.Drawing.Point(3, 61);
      this.logControl1.MaxEntries = 10000;
      this.logControl1.MinimumSize = new System.Drawing.Size(240, 150);
      this.logControl1.MinLogLevel = 0;
      this.logControl1.Mode = Main.Controls.Logs.LogDataMode.Simple;
      this.logControl1.Name = "logControl1";
      this.logControl1.ShowIcons = true;
      this.logControl1.Size = new System.Drawing.Size(463, 205);
      this.logControl1.TabIndex = 6;
      this.logControl1.ShowEntry += new WrapMiscDLL.StringList.ShowEventHandler(this.logControl1_ShowEntry);
      this.logControl1.LogEnabledChanged += new System.Action(this.logControl1_LogEnabledChanged);
      // 
      // monitorCollapse
      // 
      this.monitorCollapse.Appearance = System.Windows.Forms.Appearance.Button;
      this.monitorCollapse.AutoSize = true;
      this.monitorCollapse.CollapseRows = 3;
      this.monitorCollapse.Location = new System.Drawing.Point(3, 3);
      this.monitorCollapse.Name = "monitorCollapse";
      this.monitorCollapse.Size = new System.Drawing.Size(463, 23);
      this.monitorCollapse.TabIndex = 0;
      this.monitorCollapse.Text = "Monitor";
      this.monitorCollapse.UseVisualStyleBackColor = true;
      this.monitorCollapse.FlexibleChanged += new System.EventHandler(this.monitorCollapse_FlexibleChanged);
      // 
      // flowLayoutPanel2
      // 
      this.flowLayoutPanel2.AutoSize = true;
      this.flowLayoutPanel2.Controls.Add(this.monCheck);
      this.flowLayoutPanel2.Controls.Add(this.virtTx);
      this.flowLayoutPanel2.Controls.Add(this.chkBusOff);
      this.flowLayoutPanel2.Controls.Add(this.noRsp);
      this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 32);
      this.flowLayoutPanel2.Name = "flowLayoutPanel2";
      this.flowLayoutPanel2.Size = new System.Drawing.Size(463, 23);
      this.flowLayoutPanel2.TabIndex = 5;
      // 
      // monCheck
      // 
      this.monCheck.AutoSize = true;
      this.monCheck.Location = new System.Drawing.Point(3, 3);
      this.monCheck.Name = "monCheck";
      this.monCheck.Size = new System.Drawing.Size(135, 17);
      this.monCheck.TabIndex = 2;
      this.monCheck.Text = "Monitor communication";
      this.monCheck.UseVisualStyleBackColor = true;
      this.monCheck.CheckedChanged += new System.EventHandler(this.monCheck_CheckedChanged);
      // 
      // virtTx
      // 
      this.virtTx.AutoSize = true;
      this.virtTx.Location = new System.Drawing.Point(144, 3);
      this.virtTx.Name = "virtTx";
      this.virtTx.Size = new System.Drawing.Size(98, 17);
      this.virtTx.TabIndex = 3;
      this.virtTx.Text = "Virtual Transmit";
      this.virtTx.UseVisualStyleBackColor = true;
      this.virtTx.CheckedChanged += new System.EventHandler(this.virtTx_CheckedChanged);
      // 
      // chkBusOff
      // 
      this.chkBusOff.AutoSize = true;
      this.chkBusOff.Enabled = false;
      this.chkBusOff.Location = new System.Drawing.Point(248, 3);
      this.chkBusOff.Name = "chkBusOff";
      this.chkBusOff.Size = new System.Drawing.Size(69, 17);
      this.chkBusOff.TabIndex = 4;
      this.chkBusOff.Text = "Bus Error";
      this.chkBusOff.UseVisualStyleBackColor = true;
      this.chkBusOff.CheckedChanged += new System.EventHandler(this.chkBusOff_CheckedChanged);
      // 
      // noRsp
      // 
      this.noRsp.AutoSize = true;
      this.noRsp.Enabled = false;
      this.noRsp.Location = new System.Drawing.Point(323, 3);
      this.noRsp.Name = "noRsp";
      this.noRsp.Size = new System.Drawing.Size(86, 17);
      this.noRsp.TabIndex = 5;
      this.noRsp.Text = "No response";
      this.noRsp.UseVisualStyleBackColor = true;
      this.noRsp.CheckedChanged += new System.EventHandler(this.noRsp_CheckedChanged);
      // 
      // sendCollapse
      // 
      this.sendCollapse.Appearance = System.Windows.Forms.Appearance.Button;
      this.sendCollapse.AutoSize = true;
      this.sendCollapse.CollapseRows = 2;
      this.sendCollapse.Location = new System.Drawing.Point(3, 294);
      this.sendCollapse.Name = "sendCollapse";
      this.sendCollapse.Size = new System.Drawing.Size(463, 23);
      this.sendCollapse.TabIndex = 7;
      this.sendCollapse.Text = "Send to device";
      this.sendCollapse.UseVisualStyleBackColor = true;
      this.sendCollapse.FlexibleChanged += new System.EventHandler(this.monitorCollapse_FlexibleChanged);
      // 
      // CanForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoSize = true;
      this.ClientSize = new System.Drawing.Size(469, 577);
      this.Controls.Add(this.tableLayoutPanel1);
      this.Location = new System.Drawing.Point(0, 0);
      this.Name = "CanForm";
      this.Text = "CAN";
      this.TopicId = "40000";
      this.Load += new System.EventHandler(this.CanForm_Load);
      this.VisibleChanged += new System.EventHandler(this.CanForm_VisibleChanged);
      this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.flowLayoutPanel2.ResumeLayout(false);
      this.flowLayoutPanel2.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.CheckBox monCheck;
    private System.Windows.Forms.CheckBox virtRx;
    private System.Windows.Forms.Label detailsLabel;
    private MessageControls.MessageControl messageControl1;
        private System.Windows.Forms.CheckBox virtTx;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
    private Controls.LogControl logControl1;
    private ControlLibrary.LedWithLabel open;
    private ControlLibrary.LedWithLabel ledBusOff;
    private System.Windows.Forms.CheckBox chkBusOff;
    private ControlLibrary.LedWithLabel ledMonitor;
    private ControlLibrary.LedWithLabel ledLoop;
    private System.Windows.Forms.CheckBox noRsp;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private Controls.Containers.TableCollapseButton monitorCollapse;
    private Controls.Containers.TableCollapseButton sendCollapse;
  }
}
