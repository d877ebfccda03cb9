namespace Main
{
  partial class IoForm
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

    private void InitializeComponent()
    {
      this.outputPanel = new virtIO.DOPanel();
      this.ledPanel = new virtIO.LEDPanel();
      this.ioStatusLabel = new System.Windows.Forms.Label();
      this.inputPanel = new virtIO.DIPanel();
      this.swPanel = new virtIO.SWPanel();
      this.aInputPanel = new virtIO.AIPanel();
      this.flexPanel = new virtIO.AIPanel();
      this.aOutputPanel = new virtIO.AOPanel();
      this.s0Panel = new System.Windows.Forms.GroupBox();
      this.s0Status = new ControlLibrary.LedWithLabel();
      this.errorGroup = new System.Windows.Forms.GroupBox();
      this.extBadCfg = new System.Windows.Forms.CheckBox();
      this.extMissing = new System.Windows.Forms.CheckBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.deviceList = new System.Windows.Forms.ListBox();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.splitContainer1 = new System.Windows.Forms.SplitContainer();
      this.s0Panel.SuspendLayout();
      this.errorGroup.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.SuspendLayout();
      // 
      // outputPanel
      // 
      this.outputPanel.AutoSize = true;
      this.outputPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.outputPanel.AutoWidth = false;
      this.outputPanel.CountMax = 16;
      this.outputPanel.CountUsed = 4;
      this.outputPanel.CountVisible = 8;
      this.outputPanel.DefaultName = "DOUT {0}";
      this.outputPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.outputPanel.Location = new System.Drawing.Point(102, 3);
      this.outputPanel.MinimumSize = new System.Drawing.Size(40, 30);
      this.outputPanel.Name = "outputPanel";
      this.outputPanel.Override = false;
      this.outputPanel.Size = new System.Drawing.Size(93, 247);
      this.outputPanel.TabIndex = 4;
      this.outputPanel.Text = "Output";
      this.outputPanel.OverrideChanged += new System.EventHandler(this.outputPanel_OverrideChanged);
      // 
      // ledPanel
      // 
      this.ledPanel.AutoSize = true;
      this.ledPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ledPanel.AutoWidth = false;
      this.ledPanel.CountMax = 4;
      this.ledPanel.CountUsed = 2;
      this.ledPanel.CountVisible = 4;
      this.ledPanel.DefaultName = "LED {0}";
      this.ledPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ledPanel.Location = new System.Drawing.Point(102, 256);
      this.ledPanel.MinimumSize = new System.Drawing.Size(40, 30);
      this.ledPanel.Name = "ledPanel";
      this.ledPanel.Override = false;
      this.ledPanel.Size = new System.Drawing.Size(93, 143);
      this.ledPanel.TabIndex = 5;
      this.ledPanel.Text = "LEDs";
      this.ledPanel.OverrideChanged += new System.EventHandler(this.ledPanel_OverrideChanged);
      // 
      // ioStatusLabel
      // 
      this.ioStatusLabel.AutoSize = true;
      this.tableLayoutPanel1.SetColumnSpan(this.ioStatusLabel, 2);
      this.ioStatusLabel.Dock = System.Windows.Forms.DockStyle.Top;
      this.ioStatusLabel.Location = new System.Drawing.Point(3, 464);
      this.ioStatusLabel.Margin = new System.Windows.Forms.Padding(3);
      this.ioStatusLabel.Name = "ioStatusLabel";
      this.ioStatusLabel.Size = new System.Drawing.Size(192, 13);
      this.ioStatusLabel.TabIndex = 3;
      this.ioStatusLabel.Text = "Status";
      // 
      // inputPanel
      // 
      this.inputPanel.AutoSize = true;
      this.inputPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.inputPanel.AutoWidth = false;
      this.inputPanel.CountMax = 16;
      this.inputPanel.CountUsed = 4;
      this.inputPanel.CountVisible = 8;
      this.inputPanel.DefaultName = "DIN {0}";
      this.inputPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.inputPanel.Ignition = -1;
      this.inputPanel.Location = new System.Drawing.Point(3, 3);
      this.inputPanel.MinimumSize = new System.Drawing.Size(40, 30);
      this.inputPanel.Name = "inputPanel";
      this.inputPanel.Override = false;
      this.inputPanel.Size = new System.Drawing.Size(93, 247);
      this.inputPanel.TabIndex = 0;
      this.inputPanel.Text = "Input";
      this.inputPanel.ValueChanged += new virtIO.DIPanel.DiValueChangedEvent(this.diPanel1_ValueChanged);
      this.inputPanel.OverrideChanged += new System.EventHandler(this.diPanel1_OverrideChanged);
      // 
      // swPanel
      // 
      this.swPanel.AutoSize = true;
      this.swPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.swPanel.AutoWidth = false;
      this.swPanel.CountMax = 3;
      this.swPanel.CountUsed = 2;
      this.swPanel.CountVisible = 3;
      this.swPanel.DefaultName = "SW {0}";
      this.swPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.swPanel.Location = new System.Drawing.Point(3, 256);
      this.swPanel.MinimumSize = new System.Drawing.Size(40, 30);
      this.swPanel.Name = "swPanel";
      this.swPanel.Override = false;
      this.swPanel.Size = new System.Drawing.Size(93, 143);
      this.swPanel.TabIndex = 1;
      this.swPanel.Text = "Switches";
      this.swPanel.ValueChanged += new virtIO.SWPanel.SwValueChangedEvent(this.swPanel_ValueChanged);
      this.swPanel.OverrideChanged += new System.EventHandler(this.swPanel_OverrideChanged);
      // 
      // aInputPanel
      // 
      this.aInputPanel.AnalogResolution = 12;
      this.aInputPanel.AutoSize = true;
      this.aInputPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.aInputPanel.AutoWidth = false;
      this.aInputPanel.CountMax = 8;
      this.aInputPanel.CountUsed = 2;
      this.aInputPanel.CountVisible = 4;
      this.aInputPanel.DefaultName = "AIN {0}";
      this.aInputPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.aInputPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.aInputPanel.Location = new System.Drawing.Point(0, 0);
      this.aInputPanel.MinimumSize = new System.Drawing.Size(40, 30);
      this.aInputPanel.Name = "aInputPanel";
      this.aInputPanel.Override = false;
      this.aInputPanel.Size = new System.Drawing.Size(248, 143);
      this.aInputPanel.TabIndex = 0;
      this.aInputPanel.Text = "Analog Input";
      this.aInputPanel.ValueChanged += new virtIO.AIPanel.AiValueChangedEvent(this.aInputPanel_ValueChanged);
      this.aInputPanel.OverrideChanged += new System.EventHandler(this.aInputPanel_OverrideChanged);
      // 
      // flexPanel
      // 
      this.flexPanel.AnalogResolution = 12;
      this.flexPanel.AutoSize = true;
      this.flexPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.flexPanel.AutoWidth = false;
      this.flexPanel.CountMax = 8;
      this.flexPanel.CountUsed = 2;
      this.flexPanel.CountVisible = 4;
      this.flexPanel.DefaultName = "FLEX {0}";
      this.flexPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.flexPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.flexPanel.Location = new System.Drawing.Point(0, 143);
      this.flexPanel.MinimumSize = new System.Drawing.Size(40, 30);
      this.flexPanel.Name = "flexPanel";
      this.flexPanel.Override = false;
      this.flexPanel.Size = new System.Drawing.Size(248, 143);
      this.flexPanel.TabIndex = 1;
      this.flexPanel.Text = "Flex Input";
      this.flexPanel.ValueChanged += new virtIO.AIPanel.AiValueChangedEvent(this.flexPanel_ValueChanged);
      this.flexPanel.OverrideChanged += new System.EventHandler(this.flexPanel_OverrideChanged);
      // 
      // aOutputPanel
      // 
      this.aOutputPanel.AnalogResolution = 12;
      this.aOutputPanel.AutoSize = true;
      this.aOutputPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.aOutputPanel.AutoWidth = false;
      this.aOutputPanel.CountMax = 8;
      this.aOutputPanel.CountUsed = 2;
      this.aOutputPanel.CountVisible = 4;
      this.aOutputPanel.DefaultName = "AOUT {0}";
      this.aOutputPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.aOutputPanel.Location = new System.Drawing.Point(0, 286);
      this.aOutputPanel.MinimumSize = new System.Drawing.Size(40, 30);
      this.aOutputPanel.Name = "aOutputPanel";
      this.aOutputPanel.Override = false;
      this.aOutputPanel.Size = new System.Drawing.Size(248, 143);
      this.aOutputPanel.TabIndex = 2;
      this.aOutputPanel.Text = "Analog Output";
      this.aOutputPanel.OverrideChanged += new System.EventHandler(this.aOutputPanel_OverrideChanged);
      // 
      // s0Panel
      // 
      this.s0Panel.AutoSize = true;
      this.tableLayoutPanel1.SetColumnSpan(this.s0Panel, 2);
      this.s0Panel.Controls.Add(this.s0Status);
      this.s0Panel.Dock = System.Windows.Forms.DockStyle.Top;
      this.s0Panel.Location = new System.Drawing.Point(3, 483);
      this.s0Panel.Name = "s0Panel";
      this.s0Panel.Size = new System.Drawing.Size(192, 43);
      this.s0Panel.TabIndex = 3;
      this.s0Panel.TabStop = false;
      this.s0Panel.Text = "S0";
      // 
      // s0Status
      // 
      this.s0Status.AutoSize = true;
      this.s0Status.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.s0Status.LedOn = false;
      this.s0Status.Location = new System.Drawing.Point(6, 19);
      this.s0Status.Name = "s0Status";
      this.s0Status.OffColor = System.Drawing.Color.Black;
      this.s0Status.OnColor = System.Drawing.Color.DarkGreen;
      this.s0Status.Size = new System.Drawing.Size(80, 16);
      this.s0Status.TabIndex = 0;
      this.s0Status.TabStop = false;
      this.s0Status.Text = "S0 Enabled";
      // 
      // errorGroup
      // 
      this.errorGroup.AutoSize = true;
      this.tableLayoutPanel1.SetColumnSpan(this.errorGroup, 2);
      this.errorGroup.Controls.Add(this.extBadCfg);
      this.errorGroup.Controls.Add(this.extMissing);
      this.errorGroup.Dock = System.Windows.Forms.DockStyle.Top;
      this.errorGroup.Location = new System.Drawing.Point(3, 405);
      this.errorGroup.MinimumSize = new System.Drawing.Size(150, 0);
      this.errorGroup.Name = "errorGroup";
      this.errorGroup.Size = new System.Drawing.Size(192, 53);
      this.errorGroup.TabIndex = 2;
      this.errorGroup.TabStop = false;
      this.errorGroup.Text = "Simulate error";
      // 
      // extBadCfg
      // 
      this.extBadCfg.AutoSize = true;
      this.extBadCfg.Dock = System.Windows.Forms.DockStyle.Top;
      this.extBadCfg.Location = new System.Drawing.Point(3, 33);
      this.extBadCfg.Name = "extBadCfg";
      this.extBadCfg.Size = new System.Drawing.Size(186, 17);
      this.extBadCfg.TabIndex = 1;
      this.extBadCfg.Text = "Bad configuration";
      this.extBadCfg.UseVisualStyleBackColor = true;
      this.extBadCfg.CheckedChanged += new System.EventHandler(this.extBadCfg_CheckedChanged);
      // 
      // extMissing
      // 
      this.extMissing.AutoSize = true;
      this.extMissing.Dock = System.Windows.Forms.DockStyle.Top;
      this.extMissing.Location = new System.Drawing.Point(3, 16);
      this.extMissing.Name = "extMissing";
      this.extMissing.Size = new System.Drawing.Size(186, 17);
      this.extMissing.TabIndex = 0;
      this.extMissing.Text = "Module not present";
      this.extMissing.UseVisualStyleBackColor = true;
      this.extMissing.CheckedChanged += new System.EventHandler(this.extMissing_CheckedChanged);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.deviceList);
      this.groupBox1.Dock = System.Windows.Forms.DockStyle.Left;
      this.groupBox1.Location = new System.Drawing.Point(0, 23);
      this.groupBox1.MinimumSize = new System.Drawing.Size(110, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(110, 542);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Devices";
      // 
      // deviceList
      // 
      this.deviceList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.deviceList.FormattingEnabled = true;
      this.deviceList.IntegralHeight = false;
      this.deviceList.Items.AddRange(new object[] {
            "Onboard"});
      this.deviceList.Location = new System.Drawing.Point(3, 16);
      this.deviceList.Name = "deviceList";
      this.deviceList.Size = new System.Drawing.Size(104, 523);
      this.deviceList.TabIndex = 0;
      this.deviceList.SelectedIndexChanged += new System.EventHandler(this.deviceList_SelectedIndexChanged);
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.AutoSize = true;
      this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel1.Controls.Add(this.inputPanel, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.outputPanel, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.swPanel, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.ledPanel, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.errorGroup, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.ioStatusLabel, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.s0Panel, 0, 4);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 5;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.Size = new System.Drawing.Size(198, 540);
      this.tableLayoutPanel1.TabIndex = 2;
      // 
      // splitContainer1
      // 
      this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer1.Location = new System.Drawing.Point(110, 23);
      this.splitContainer1.MinimumSize = new System.Drawing.Size(454, 0);
      this.splitContainer1.Name = "splitContainer1";
      // 
      // splitContainer1.Panel1
      // 
      this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
      this.splitContainer1.Panel1MinSize = 200;
      // 
      // splitContainer1.Panel2
      // 
      this.splitContainer1.Panel2.Controls.Add(this.aOutputPanel);
      this.splitContainer1.Panel2.Controls.Add(this.flexPanel);
      this.splitContainer1.Panel2.Controls.Add(this.aInputPanel);
      this.splitContainer1.Panel2MinSize = 250;
      this.splitContainer1.Size = new System.Drawing.Size(454, 542);
      this.splitContainer1.SplitterDistance = 200;
      this.splitContainer1.TabIndex = 4;
      // 
      // IoForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(563, 565);
      this.Controls.Add(this.splitContainer1);
      this.Controls.Add(this.groupBox1);
      this.Location = new System.Drawing.Point(0, 0);
      this.MinimumSize = new System.Drawing.Size(585, 610);
      this.Name = "IoForm";
      this.Text = "IO";
      this.TopicId = "30000";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IoForm_FormClosing);
      this.Load += new System.EventHandler(this.IoForm_Load);
      this.ResizeBegin += new System.EventHandler(this.IoForm_ResizeBegin);
      this.ResizeEnd += new System.EventHandler(this.IoForm_ResizeEnd);
      this.VisibleChanged += new System.EventHandler(this.IoForm_VisibleChanged);
      this.Controls.SetChildIndex(this.groupBox1, 0);
      this.Controls.SetChildIndex(this.splitContainer1, 0);
      this.s0Panel.ResumeLayout(false);
      this.s0Panel.PerformLayout();
      this.errorGroup.ResumeLayout(false);
      this.errorGroup.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel1.PerformLayout();
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.Panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
      this.splitContainer1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private virtIO.DIPanel inputPanel;
    private virtIO.LEDPanel ledPanel;
    private virtIO.DOPanel outputPanel;
    private virtIO.SWPanel swPanel;
    private virtIO.AIPanel aInputPanel;
    private virtIO.AOPanel aOutputPanel;
    private virtIO.AIPanel flexPanel;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.ListBox deviceList;
    private System.Windows.Forms.GroupBox s0Panel;
    private ControlLibrary.LedWithLabel s0Status;
    private System.Windows.Forms.Label ioStatusLabel;
    private System.Windows.Forms.GroupBox errorGroup;
    private System.Windows.Forms.CheckBox extBadCfg;
    private System.Windows.Forms.CheckBox extMissing;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.SplitContainer splitContainer1;
  }
}
