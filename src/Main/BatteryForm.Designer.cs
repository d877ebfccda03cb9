namespace Main
{
    partial class BatteryForm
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
            this.layoutTable = new System.Windows.Forms.TableLayoutPanel();
            this.lblSupplyType = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.extSupplyGroup = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.extAcBox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.extAc = new System.Windows.Forms.CheckBox();
            this.extDcBox = new System.Windows.Forms.GroupBox();
            this.extDcPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.extDcEnabled = new ControlLibrary.LedWithLabel();
            this.extDC = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.dcVoltage = new System.Windows.Forms.NumericUpDown();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.suppVirt = new System.Windows.Forms.CheckBox();
            this.dcOutGroup = new System.Windows.Forms.GroupBox();
            this.DcOut2 = new ControlLibrary.LedWithLabel();
            this.DcOut1 = new ControlLibrary.LedWithLabel();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.tempBox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tempVirt = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.boardTemperature = new System.Windows.Forms.NumericUpDown();
            this.batteryGroup = new System.Windows.Forms.GroupBox();
            this.batteryTable = new System.Windows.Forms.TableLayoutPanel();
            this.batLevelStatus = new System.Windows.Forms.Label();
            this.batVirt = new System.Windows.Forms.CheckBox();
            this.ledChgEna = new ControlLibrary.LedWithLabel();
            this.batCharging = new ControlLibrary.LedWithLabel();
            this.batteryLevel = new System.Windows.Forms.TrackBar();
            this.logCollapse = new Main.Controls.Containers.TableCollapseButton();
            this.logControl1 = new Main.Controls.LogControl();
            this.layoutTable.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.extSupplyGroup.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.extAcBox.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.extDcBox.SuspendLayout();
            this.extDcPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dcVoltage)).BeginInit();
            this.flowLayoutPanel5.SuspendLayout();
            this.dcOutGroup.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.tempBox.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boardTemperature)).BeginInit();
            this.batteryGroup.SuspendLayout();
            this.batteryTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.batteryLevel)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutTable
            // 
            this.layoutTable.AutoSize = true;
            this.layoutTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutTable.ColumnCount = 2;
            this.layoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.layoutTable.Controls.Add(this.lblSupplyType, 0, 0);
            this.layoutTable.Controls.Add(this.flowLayoutPanel2, 0, 1);
            this.layoutTable.Controls.Add(this.flowLayoutPanel7, 1, 1);
            this.layoutTable.Controls.Add(this.logCollapse, 0, 2);
            this.layoutTable.Controls.Add(this.logControl1, 0, 3);
            this.layoutTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutTable.Location = new System.Drawing.Point(0, 23);
            this.layoutTable.MinimumSize = new System.Drawing.Size(0, 300);
            this.layoutTable.Name = "layoutTable";
            this.layoutTable.RowCount = 4;
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutTable.Size = new System.Drawing.Size(495, 399);
            this.layoutTable.TabIndex = 19;
            // 
            // lblSupplyType
            // 
            this.lblSupplyType.AutoSize = true;
            this.layoutTable.SetColumnSpan(this.lblSupplyType, 2);
            this.lblSupplyType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSupplyType.Location = new System.Drawing.Point(3, 3);
            this.lblSupplyType.Margin = new System.Windows.Forms.Padding(3);
            this.lblSupplyType.MinimumSize = new System.Drawing.Size(230, 0);
            this.lblSupplyType.Name = "lblSupplyType";
            this.lblSupplyType.Size = new System.Drawing.Size(489, 13);
            this.lblSupplyType.TabIndex = 13;
            this.lblSupplyType.Text = "Supply type: Unknown";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.extSupplyGroup);
            this.flowLayoutPanel2.Controls.Add(this.dcOutGroup);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 22);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(206, 212);
            this.flowLayoutPanel2.TabIndex = 19;
            // 
            // extSupplyGroup
            // 
            this.extSupplyGroup.AutoSize = true;
            this.extSupplyGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.extSupplyGroup.Controls.Add(this.flowLayoutPanel4);
            this.extSupplyGroup.Location = new System.Drawing.Point(3, 3);
            this.extSupplyGroup.Name = "extSupplyGroup";
            this.extSupplyGroup.Size = new System.Drawing.Size(200, 149);
            this.extSupplyGroup.TabIndex = 11;
            this.extSupplyGroup.TabStop = false;
            this.extSupplyGroup.Text = "External Supply";
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.AutoSize = true;
            this.flowLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel4.Controls.Add(this.flowLayoutPanel5);
            this.flowLayoutPanel4.Controls.Add(this.extDcBox);
            this.flowLayoutPanel4.Controls.Add(this.extAcBox);
            this.flowLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel4.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel4.Location = new System.Drawing.Point(3, 16);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(194, 130);
            this.flowLayoutPanel4.TabIndex = 10;
            // 
            // extAcBox
            // 
            this.extAcBox.AutoSize = true;
            this.extAcBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.extAcBox.Controls.Add(this.flowLayoutPanel1);
            this.extAcBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extAcBox.Location = new System.Drawing.Point(0, 88);
            this.extAcBox.Margin = new System.Windows.Forms.Padding(0);
            this.extAcBox.Name = "extAcBox";
            this.extAcBox.Size = new System.Drawing.Size(194, 42);
            this.extAcBox.TabIndex = 6;
            this.extAcBox.TabStop = false;
            this.extAcBox.Text = "External AC";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.extAc);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(188, 23);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // extAc
            // 
            this.extAc.AutoSize = true;
            this.extAc.Checked = true;
            this.extAc.CheckState = System.Windows.Forms.CheckState.Checked;
            this.extAc.Location = new System.Drawing.Point(3, 3);
            this.extAc.Name = "extAc";
            this.extAc.Size = new System.Drawing.Size(62, 17);
            this.extAc.TabIndex = 2;
            this.extAc.Text = "Present";
            this.extAc.UseVisualStyleBackColor = true;
            this.extAc.CheckedChanged += new System.EventHandler(this.extAc_CheckedChanged);
            // 
            // extDcBox
            // 
            this.extDcBox.AutoSize = true;
            this.extDcBox.Controls.Add(this.extDcPanel);
            this.extDcBox.Location = new System.Drawing.Point(0, 23);
            this.extDcBox.Margin = new System.Windows.Forms.Padding(0);
            this.extDcBox.Name = "extDcBox";
            this.extDcBox.Size = new System.Drawing.Size(194, 65);
            this.extDcBox.TabIndex = 5;
            this.extDcBox.TabStop = false;
            this.extDcBox.Text = "External DC";
            // 
            // extDcPanel
            // 
            this.extDcPanel.AutoSize = true;
            this.extDcPanel.Controls.Add(this.extDcEnabled);
            this.extDcPanel.Controls.Add(this.extDC);
            this.extDcPanel.Controls.Add(this.panel2);
            this.extDcPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extDcPanel.Location = new System.Drawing.Point(3, 16);
            this.extDcPanel.Name = "extDcPanel";
            this.extDcPanel.Size = new System.Drawing.Size(188, 46);
            this.extDcPanel.TabIndex = 4;
            // 
            // extDcEnabled
            // 
            this.extDcEnabled.AutoSize = true;
            this.extDcEnabled.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.extDcPanel.SetFlowBreak(this.extDcEnabled, true);
            this.extDcEnabled.LedOn = true;
            this.extDcEnabled.Location = new System.Drawing.Point(0, 0);
            this.extDcEnabled.Margin = new System.Windows.Forms.Padding(0);
            this.extDcEnabled.Name = "extDcEnabled";
            this.extDcEnabled.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.extDcEnabled.OnColor = System.Drawing.Color.Lime;
            this.extDcEnabled.Size = new System.Drawing.Size(64, 16);
            this.extDcEnabled.TabIndex = 2;
            this.extDcEnabled.TabStop = false;
            this.extDcEnabled.Text = "Enabled";
            // 
            // extDC
            // 
            this.extDC.AutoSize = true;
            this.extDC.Checked = true;
            this.extDC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.extDC.Location = new System.Drawing.Point(3, 26);
            this.extDC.Name = "extDC";
            this.extDC.Size = new System.Drawing.Size(62, 17);
            this.extDC.TabIndex = 0;
            this.extDC.Text = "Present";
            this.extDC.UseVisualStyleBackColor = true;
            this.extDC.CheckedChanged += new System.EventHandler(this.extDC_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.AutoSize = true;
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.dcVoltage);
            this.panel2.Location = new System.Drawing.Point(68, 23);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(120, 21);
            this.panel2.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Voltage";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dcVoltage
            // 
            this.dcVoltage.DecimalPlaces = 1;
            this.dcVoltage.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.dcVoltage.Location = new System.Drawing.Point(63, 1);
            this.dcVoltage.Margin = new System.Windows.Forms.Padding(0);
            this.dcVoltage.Maximum = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.dcVoltage.Name = "dcVoltage";
            this.dcVoltage.Size = new System.Drawing.Size(57, 20);
            this.dcVoltage.TabIndex = 1;
            this.dcVoltage.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.dcVoltage.ValueChanged += new System.EventHandler(this.dcVoltage_ValueChanged);
            this.dcVoltage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
            this.dcVoltage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalConv_KeyPress);
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.AutoSize = true;
            this.flowLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel5.Controls.Add(this.suppVirt);
            this.flowLayoutPanel5.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(94, 23);
            this.flowLayoutPanel5.TabIndex = 10;
            // 
            // suppVirt
            // 
            this.suppVirt.AutoSize = true;
            this.flowLayoutPanel5.SetFlowBreak(this.suppVirt, true);
            this.suppVirt.Location = new System.Drawing.Point(3, 3);
            this.suppVirt.Name = "suppVirt";
            this.suppVirt.Size = new System.Drawing.Size(88, 17);
            this.suppVirt.TabIndex = 9;
            this.suppVirt.Text = "Virtual supply";
            this.suppVirt.UseVisualStyleBackColor = true;
            this.suppVirt.CheckedChanged += new System.EventHandler(this.suppVirt_CheckedChanged);
            // 
            // dcOutGroup
            // 
            this.dcOutGroup.AutoSize = true;
            this.dcOutGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dcOutGroup.Controls.Add(this.DcOut2);
            this.dcOutGroup.Controls.Add(this.DcOut1);
            this.dcOutGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dcOutGroup.Location = new System.Drawing.Point(3, 158);
            this.dcOutGroup.Name = "dcOutGroup";
            this.dcOutGroup.Padding = new System.Windows.Forms.Padding(9, 3, 3, 3);
            this.dcOutGroup.Size = new System.Drawing.Size(200, 51);
            this.dcOutGroup.TabIndex = 18;
            this.dcOutGroup.TabStop = false;
            this.dcOutGroup.Text = "DC Out";
            // 
            // DcOut2
            // 
            this.DcOut2.AutoSize = true;
            this.DcOut2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.DcOut2.Dock = System.Windows.Forms.DockStyle.Top;
            this.DcOut2.LedOn = false;
            this.DcOut2.Location = new System.Drawing.Point(9, 32);
            this.DcOut2.MinimumSize = new System.Drawing.Size(30, 0);
            this.DcOut2.Name = "DcOut2";
            this.DcOut2.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.DcOut2.OnColor = System.Drawing.Color.Lime;
            this.DcOut2.Size = new System.Drawing.Size(188, 16);
            this.DcOut2.TabIndex = 3;
            this.DcOut2.TabStop = false;
            this.DcOut2.Text = "DC Out 2";
            // 
            // DcOut1
            // 
            this.DcOut1.AutoSize = true;
            this.DcOut1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.DcOut1.Dock = System.Windows.Forms.DockStyle.Top;
            this.DcOut1.LedOn = false;
            this.DcOut1.Location = new System.Drawing.Point(9, 16);
            this.DcOut1.Name = "DcOut1";
            this.DcOut1.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.DcOut1.OnColor = System.Drawing.Color.Lime;
            this.DcOut1.Size = new System.Drawing.Size(188, 16);
            this.DcOut1.TabIndex = 2;
            this.DcOut1.TabStop = false;
            this.DcOut1.Text = "DC Out";
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.AutoSize = true;
            this.flowLayoutPanel7.Controls.Add(this.tempBox);
            this.flowLayoutPanel7.Controls.Add(this.batteryGroup);
            this.flowLayoutPanel7.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel7.Location = new System.Drawing.Point(215, 22);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Size = new System.Drawing.Size(222, 140);
            this.flowLayoutPanel7.TabIndex = 20;
            // 
            // tempBox
            // 
            this.tempBox.AutoSize = true;
            this.tempBox.Controls.Add(this.flowLayoutPanel6);
            this.tempBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tempBox.Location = new System.Drawing.Point(3, 3);
            this.tempBox.Name = "tempBox";
            this.tempBox.Size = new System.Drawing.Size(216, 48);
            this.tempBox.TabIndex = 12;
            this.tempBox.TabStop = false;
            this.tempBox.Text = "Temperature";
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.AutoSize = true;
            this.flowLayoutPanel6.Controls.Add(this.panel1);
            this.flowLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel6.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel6.Location = new System.Drawing.Point(3, 16);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.Size = new System.Drawing.Size(210, 29);
            this.flowLayoutPanel6.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.tempVirt);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.boardTemperature);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(167, 29);
            this.panel1.TabIndex = 10;
            // 
            // tempVirt
            // 
            this.tempVirt.AutoSize = true;
            this.tempVirt.Location = new System.Drawing.Point(3, 9);
            this.tempVirt.Name = "tempVirt";
            this.tempVirt.Size = new System.Drawing.Size(55, 17);
            this.tempVirt.TabIndex = 3;
            this.tempVirt.Text = "Virtual";
            this.tempVirt.UseVisualStyleBackColor = true;
            this.tempVirt.CheckedChanged += new System.EventHandler(this.tempVirt_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(146, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(18, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "°C";
            // 
            // boardTemperature
            // 
            this.boardTemperature.DecimalPlaces = 1;
            this.boardTemperature.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.boardTemperature.Location = new System.Drawing.Point(89, 5);
            this.boardTemperature.Margin = new System.Windows.Forms.Padding(0);
            this.boardTemperature.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.boardTemperature.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            -2147483648});
            this.boardTemperature.Name = "boardTemperature";
            this.boardTemperature.Size = new System.Drawing.Size(55, 20);
            this.boardTemperature.TabIndex = 1;
            this.boardTemperature.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.boardTemperature.ValueChanged += new System.EventHandler(this.boardTemperature_ValueChanged);
            this.boardTemperature.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
            this.boardTemperature.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DecimalConv_KeyPress);
            // 
            // batteryGroup
            // 
            this.batteryGroup.AutoSize = true;
            this.batteryGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.batteryGroup.Controls.Add(this.batteryTable);
            this.batteryGroup.Location = new System.Drawing.Point(3, 57);
            this.batteryGroup.Name = "batteryGroup";
            this.batteryGroup.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.batteryGroup.Size = new System.Drawing.Size(216, 80);
            this.batteryGroup.TabIndex = 3;
            this.batteryGroup.TabStop = false;
            this.batteryGroup.Text = "Battery";
            // 
            // batteryTable
            // 
            this.batteryTable.AutoSize = true;
            this.batteryTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.batteryTable.ColumnCount = 2;
            this.batteryTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.batteryTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.batteryTable.Controls.Add(this.batLevelStatus, 1, 1);
            this.batteryTable.Controls.Add(this.batVirt, 1, 0);
            this.batteryTable.Controls.Add(this.ledChgEna, 0, 1);
            this.batteryTable.Controls.Add(this.batCharging, 0, 2);
            this.batteryTable.Controls.Add(this.batteryLevel, 1, 2);
            this.batteryTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.batteryTable.Location = new System.Drawing.Point(3, 13);
            this.batteryTable.Margin = new System.Windows.Forms.Padding(0);
            this.batteryTable.Name = "batteryTable";
            this.batteryTable.RowCount = 3;
            this.batteryTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.batteryTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.batteryTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.batteryTable.Size = new System.Drawing.Size(210, 64);
            this.batteryTable.TabIndex = 9;
            // 
            // batLevelStatus
            // 
            this.batLevelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.batLevelStatus.Location = new System.Drawing.Point(105, 20);
            this.batLevelStatus.Margin = new System.Windows.Forms.Padding(0);
            this.batLevelStatus.Name = "batLevelStatus";
            this.batLevelStatus.Size = new System.Drawing.Size(105, 13);
            this.batLevelStatus.TabIndex = 0;
            this.batLevelStatus.Text = "0 %";
            this.batLevelStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // batVirt
            // 
            this.batVirt.AutoSize = true;
            this.batVirt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.batVirt.Location = new System.Drawing.Point(105, 0);
            this.batVirt.Margin = new System.Windows.Forms.Padding(0);
            this.batVirt.Name = "batVirt";
            this.batVirt.Size = new System.Drawing.Size(105, 17);
            this.batVirt.TabIndex = 8;
            this.batVirt.Text = "Virtual battery";
            this.batVirt.UseVisualStyleBackColor = true;
            this.batVirt.CheckedChanged += new System.EventHandler(this.batVirt_CheckedChanged);
            // 
            // ledChgEna
            // 
            this.ledChgEna.AutoSize = true;
            this.ledChgEna.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ledChgEna.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ledChgEna.LedOn = true;
            this.ledChgEna.Location = new System.Drawing.Point(0, 17);
            this.ledChgEna.Margin = new System.Windows.Forms.Padding(0);
            this.ledChgEna.Name = "ledChgEna";
            this.ledChgEna.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.ledChgEna.OnColor = System.Drawing.Color.Lime;
            this.ledChgEna.Size = new System.Drawing.Size(105, 16);
            this.ledChgEna.TabIndex = 1;
            this.ledChgEna.TabStop = false;
            this.ledChgEna.Text = "Charger enabled";
            // 
            // batCharging
            // 
            this.batCharging.AutoSize = true;
            this.batCharging.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.batCharging.Dock = System.Windows.Forms.DockStyle.Fill;
            this.batCharging.LedOn = false;
            this.batCharging.Location = new System.Drawing.Point(0, 33);
            this.batCharging.Margin = new System.Windows.Forms.Padding(0);
            this.batCharging.Name = "batCharging";
            this.batCharging.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.batCharging.OnColor = System.Drawing.Color.Yellow;
            this.batCharging.Size = new System.Drawing.Size(105, 31);
            this.batCharging.TabIndex = 2;
            this.batCharging.TabStop = false;
            this.batCharging.Text = "Charging";
            // 
            // batteryLevel
            // 
            this.batteryLevel.AutoSize = false;
            this.batteryLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.batteryLevel.Location = new System.Drawing.Point(105, 33);
            this.batteryLevel.Margin = new System.Windows.Forms.Padding(0);
            this.batteryLevel.Maximum = 100;
            this.batteryLevel.Name = "batteryLevel";
            this.batteryLevel.Size = new System.Drawing.Size(105, 31);
            this.batteryLevel.TabIndex = 1;
            this.batteryLevel.TickFrequency = 10;
            this.batteryLevel.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.batteryLevel.ValueChanged += new System.EventHandler(this.batteryLevel_ValueChanged);
            // 
            // logCollapse
            // 
            this.logCollapse.Appearance = System.Windows.Forms.Appearance.Button;
            this.logCollapse.AutoSize = true;
            this.layoutTable.SetColumnSpan(this.logCollapse, 2);
            this.logCollapse.Location = new System.Drawing.Point(3, 240);
            this.logCollapse.Name = "logCollapse";
            this.logCollapse.Size = new System.Drawing.Size(489, 23);
            this.logCollapse.TabIndex = 21;
            this.logCollapse.Text = "Logs";
            this.logCollapse.UseVisualStyleBackColor = true;
            this.logCollapse.FlexibleChanged += new System.EventHandler(this.logCollapse_FlexibleChanged);
            // 
            // logControl1
            // 
            this.logControl1.AutoSize = true;
            this.logControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutTable.SetColumnSpan(this.logControl1, 2);
            this.logControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logControl1.Hysteresis = 100;
            this.logControl1.Location = new System.Drawing.Point(3, 269);
            this.logControl1.MaxEntries = 100;
            this.logControl1.MinimumSize = new System.Drawing.Size(240, 100);
            this.logControl1.MinLogLevel = -1;
            this.logControl1.Mode = Main.Controls.Logs.LogDataMode.Simple;
            this.logControl1.Name = "logControl1";
            this.logControl1.Size = new System.Drawing.Size(489, 127);
            this.logControl1.TabIndex = 0;
            this.logControl1.LogEnabledChanged += new System.Action(this.logControl1_LogEnabledChanged);
            // 
            // BatteryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(495, 422);
            this.Controls.Add(this.layoutTable);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimumSize = new System.Drawing.Size(200, 200);
            this.Name = "BatteryForm";
            this.Text = "Supplies";
            this.TopicId = "90000";
            this.VisibleChanged += new System.EventHandler(this.BatteryForm_VisibleChanged);
            this.Controls.SetChildIndex(this.layoutTable, 0);
            this.layoutTable.ResumeLayout(false);
            this.layoutTable.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.extSupplyGroup.ResumeLayout(false);
            this.extSupplyGroup.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.extAcBox.ResumeLayout(false);
            this.extAcBox.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.extDcBox.ResumeLayout(false);
            this.extDcBox.PerformLayout();
            this.extDcPanel.ResumeLayout(false);
            this.extDcPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dcVoltage)).EndInit();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.dcOutGroup.ResumeLayout(false);
            this.dcOutGroup.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.tempBox.ResumeLayout(false);
            this.tempBox.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boardTemperature)).EndInit();
            this.batteryGroup.ResumeLayout(false);
            this.batteryGroup.PerformLayout();
            this.batteryTable.ResumeLayout(false);
            this.batteryTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.batteryLevel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Main.Controls.LogControl logControl1;
        private System.Windows.Forms.CheckBox extDC;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown dcVoltage;
        private System.Windows.Forms.CheckBox extAc;
        private System.Windows.Forms.GroupBox batteryGroup;
        private ControlLibrary.LedWithLabel ledChgEna;
        private ControlLibrary.LedWithLabel batCharging;
        private System.Windows.Forms.TrackBar batteryLevel;
        private System.Windows.Forms.Label batLevelStatus;
        private System.Windows.Forms.FlowLayoutPanel extDcPanel;
        private System.Windows.Forms.GroupBox extDcBox;
        private System.Windows.Forms.GroupBox extAcBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox suppVirt;
        private System.Windows.Forms.GroupBox extSupplyGroup;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown boardTemperature;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.GroupBox tempBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.CheckBox tempVirt;
        private ControlLibrary.LedWithLabel extDcEnabled;
        private System.Windows.Forms.Label lblSupplyType;
        private System.Windows.Forms.CheckBox batVirt;
        private System.Windows.Forms.TableLayoutPanel batteryTable;
        private System.Windows.Forms.GroupBox dcOutGroup;
        private ControlLibrary.LedWithLabel DcOut2;
        private ControlLibrary.LedWithLabel DcOut1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel layoutTable;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private Controls.Containers.TableCollapseButton logCollapse;
    }
}
