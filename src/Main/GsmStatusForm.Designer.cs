namespace Main
{
	partial class GsmStatusForm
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
			this.statusTable = new System.Windows.Forms.TableLayoutPanel();
			this.lblPower = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lblSim = new System.Windows.Forms.Label();
			this.lblNetStatus = new System.Windows.Forms.Label();
			this.lblSimStatus = new System.Windows.Forms.Label();
			this.simCardLbl = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.lblVoiceStatus = new System.Windows.Forms.Label();
			this.lblPlmn = new System.Windows.Forms.Label();
			this.lblCell = new System.Windows.Forms.Label();
			this.lblLac = new System.Windows.Forms.Label();
			this.lblAct = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.voicePhone = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.lblAnt = new System.Windows.Forms.Label();
			this.logControl1 = new Main.Controls.LogControl();
			this.providerGrid = new System.Windows.Forms.DataGridView();
			this.colPlmn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAct = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.providerLabel = new System.Windows.Forms.Label();
			this.virtualPanel = new System.Windows.Forms.TableLayoutPanel();
			this.plmnPanel = new System.Windows.Forms.Panel();
			this.plmnVal = new System.Windows.Forms.NumericUpDown();
			this.cellPanel = new System.Windows.Forms.Panel();
			this.cellVal = new System.Windows.Forms.NumericUpDown();
			this.cellHex = new System.Windows.Forms.CheckBox();
			this.virtCheck = new System.Windows.Forms.CheckBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.netTypeVal = new System.Windows.Forms.ComboBox();
			this.statusVal = new System.Windows.Forms.ComboBox();
			this.lacPanel = new System.Windows.Forms.Panel();
			this.lacVal = new System.Windows.Forms.NumericUpDown();
			this.lacHex = new System.Windows.Forms.CheckBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.sigVal = new System.Windows.Forms.NumericUpDown();
			this.label19 = new System.Windows.Forms.Label();
			this.layoutTable = new System.Windows.Forms.TableLayoutPanel();
			this.statusCollapse = new Main.Controls.Containers.TableCollapseButton();
			this.providerCollapse = new Main.Controls.Containers.TableCollapseButton();
			this.providerPanel = new System.Windows.Forms.Panel();
			this.virtualCollapse = new Main.Controls.Containers.TableCollapseButton();
			this.logCollapse = new Main.Controls.Containers.TableCollapseButton();
			this.statusTable.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.providerGrid)).BeginInit();
			this.virtualPanel.SuspendLayout();
			this.plmnPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.plmnVal)).BeginInit();
			this.cellPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cellVal)).BeginInit();
			this.lacPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lacVal)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sigVal)).BeginInit();
			this.layoutTable.SuspendLayout();
			this.providerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusTable
			// 
			this.statusTable.AutoSize = true;
			this.statusTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.statusTable.ColumnCount = 2;
			this.statusTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.statusTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.statusTable.Controls.Add(this.lblPower, 0, 0);
			this.statusTable.Controls.Add(this.label1, 0, 0);
			this.statusTable.Controls.Add(this.lblSim, 1, 1);
			this.statusTable.Controls.Add(this.lblNetStatus, 1, 4);
			this.statusTable.Controls.Add(this.lblSimStatus, 1, 2);
			this.statusTable.Controls.Add(this.simCardLbl, 0, 1);
			this.statusTable.Controls.Add(this.label3, 0, 2);
			this.statusTable.Controls.Add(this.label5, 0, 4);
			this.statusTable.Controls.Add(this.label8, 0, 11);
			this.statusTable.Controls.Add(this.lblVoiceStatus, 1, 11);
			this.statusTable.Controls.Add(this.lblPlmn, 1, 8);
			this.statusTable.Controls.Add(this.lblCell, 1, 7);
			this.statusTable.Controls.Add(this.lblLac, 1, 6);
			this.statusTable.Controls.Add(this.lblAct, 1, 5);
			this.statusTable.Controls.Add(this.label16, 0, 8);
			this.statusTable.Controls.Add(this.label7, 0, 7);
			this.statusTable.Controls.Add(this.label6, 0, 6);
			this.statusTable.Controls.Add(this.label17, 0, 5);
			this.statusTable.Controls.Add(this.label20, 0, 12);
			this.statusTable.Controls.Add(this.panel1, 1, 12);
			this.statusTable.Controls.Add(this.label18, 0, 3);
			this.statusTable.Controls.Add(this.label4, 0, 9);
			this.statusTable.Controls.Add(this.lblStatus, 1, 3);
			this.statusTable.Controls.Add(this.lblAnt, 1, 9);
			this.statusTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statusTable.Location = new System.Drawing.Point(3, 32);
			this.statusTable.Name = "statusTable";
			this.statusTable.RowCount = 13;
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.statusTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.statusTable.Size = new System.Drawing.Size(318, 255);
			this.statusTable.TabIndex = 8;
			// 
			// lblPower
			// 
			this.lblPower.AutoSize = true;
			this.lblPower.Location = new System.Drawing.Point(162, 3);
			this.lblPower.Margin = new System.Windows.Forms.Padding(3);
			this.lblPower.Name = "lblPower";
			this.lblPower.Size = new System.Drawing.Size(40, 13);
			this.lblPower.TabIndex = 1;
			this.lblPower.Text = "Power:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 3);
			this.label1.Margin = new System.Windows.Forms.Padding(3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Power:";
			// 
			// lblSim
			// 
			this.lblSim.AutoSize = true;
			this.lblSim.Location = new System.Drawing.Point(162, 22);
			this.lblSim.Margin = new System.Windows.Forms.Padding(3);
			this.lblSim.Name = "lblSim";
			this.lblSim.Size = new System.Drawing.Size(32, 13);
			this.lblSim.TabIndex = 2;
			this.lblSim.Text = "SIM: ";
			// 
			// lblNetStatus
			// 
			this.lblNetStatus.AutoSize = true;
			this.lblNetStatus.Location = new System.Drawing.Point(162, 79);
			this.lblNetStatus.Margin = new System.Windows.Forms.Padding(3);
			this.lblNetStatus.Name = "lblNetStatus";
			this.lblNetStatus.Size = new System.Drawing.Size(70, 13);
			this.lblNetStatus.TabIndex = 5;
			this.lblNetStatus.Text = "Network type";
			// 
			// lblSimStatus
			// 
			this.lblSimStatus.AutoSize = true;
			this.lblSimStatus.Location = new System.Drawing.Point(162, 41);
			this.lblSimStatus.Margin = new System.Windows.Forms.Padding(3);
			this.lblSimStatus.Name = "lblSimStatus";
			this.lblSimStatus.Size = new System.Drawing.Size(40, 13);
			this.lblSimStatus.TabIndex = 3;
			this.lblSimStatus.Text = "Status:";
			// 
			// simCardLbl
			// 
			this.simCardLbl.AutoSize = true;
			this.simCardLbl.Location = new System.Drawing.Point(3, 22);
			this.simCardLbl.Margin = new System.Windows.Forms.Padding(3);
			this.simCardLbl.Name = "simCardLbl";
			this.simCardLbl.Size = new System.Drawing.Size(54, 13);
			this.simCardLbl.TabIndex = 6;
			this.simCardLbl.Text = "SIM Card:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(3, 41);
			this.label3.Margin = new System.Windows.Forms.Padding(3);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(62, 13);
			this.label3.TabIndex = 7;
			this.label3.Text = "SIM Status:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(3, 79);
			this.label5.Margin = new System.Windows.Forms.Padding(3);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(77, 13);
			this.label5.TabIndex = 9;
			this.label5.Text = "Network Type:";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(3, 213);
			this.label8.Margin = new System.Windows.Forms.Padding(3);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(58, 13);
			this.label8.TabIndex = 12;
			this.label8.Text = "Call status:";
			// 
			// lblVoiceStatus
			// 
			this.lblVoiceStatus.AutoSize = true;
			this.lblVoiceStatus.Location = new System.Drawing.Point(162, 213);
			this.lblVoiceStatus.Margin = new System.Windows.Forms.Padding(3);
			this.lblVoiceStatus.Name = "lblVoiceStatus";
			this.lblVoiceStatus.Size = new System.Drawing.Size(53, 13);
			this.lblVoiceStatus.TabIndex = 13;
			this.lblVoiceStatus.Text = "Unknown";
			// 
			// lblPlmn
			// 
			this.lblPlmn.AutoSize = true;
			this.lblPlmn.Location = new System.Drawing.Point(162, 155);
			this.lblPlmn.Margin = new System.Windows.Forms.Padding(3);
			this.lblPlmn.Name = "lblPlmn";
			this.lblPlmn.Size = new System.Drawing.Size(37, 13);
			this.lblPlmn.TabIndex = 7;
			this.lblPlmn.Text = "PLMN";
			// 
			// lblCell
			// 
			this.lblCell.AutoSize = true;
			this.lblCell.Location = new System.Drawing.Point(162, 136);
			this.lblCell.Margin = new System.Windows.Forms.Padding(3);
			this.lblCell.Name = "lblCell";
			this.lblCell.Size = new System.Drawing.Size(27, 13);
			this.lblCell.TabIndex = 7;
			this.lblCell.Text = "Cell:";
			// 
			// lblLac
			// 
			this.lblLac.AutoSize = true;
			this.lblLac.Location = new System.Drawing.Point(162, 117);
			this.lblLac.Margin = new System.Windows.Forms.Padding(3);
			this.lblLac.Name = "lblLac";
			this.lblLac.Size = new System.Drawing.Size(27, 13);
			this.lblLac.TabIndex = 6;
			this.lblLac.Text = "LAC";
			// 
			// lblAct
			// 
			this.lblAct.AutoSize = true;
			this.lblAct.Location = new System.Drawing.Point(162, 98);
			this.lblAct.Margin = new System.Windows.Forms.Padding(3);
			this.lblAct.Name = "lblAct";
			this.lblAct.Size = new System.Drawing.Size(28, 13);
			this.lblAct.TabIndex = 6;
			this.lblAct.Text = "ACT";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(3, 155);
			this.label16.Margin = new System.Windows.Forms.Padding(3);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(40, 13);
			this.label16.TabIndex = 12;
			this.label16.Text = "PLMN:";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(3, 136);
			this.label7.Margin = new System.Windows.Forms.Padding(3);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(41, 13);
			this.label7.TabIndex = 11;
			this.label7.Text = "Cell ID:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(3, 117);
			this.label6.Margin = new System.Windows.Forms.Padding(3);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(30, 13);
			this.label6.TabIndex = 10;
			this.label6.Text = "LAC:";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(3, 98);
			this.label17.Margin = new System.Windows.Forms.Padding(3);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(100, 13);
			this.label17.TabIndex = 10;
			this.label17.Text = "Access technology:";
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(3, 232);
			this.label20.Margin = new System.Windows.Forms.Padding(3);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(36, 13);
			this.label20.TabIndex = 12;
			this.label20.Text = "Caller:";
			// 
			// panel1
			// 
			this.panel1.AutoSize = true;
			this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panel1.Controls.Add(this.voicePhone);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(162, 232);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(153, 20);
			this.panel1.TabIndex = 28;
			// 
			// voicePhone
			// 
			this.voicePhone.Dock = System.Windows.Forms.DockStyle.Top;
			this.voicePhone.Location = new System.Drawing.Point(0, 0);
			this.voicePhone.Name = "voicePhone";
			this.voicePhone.ReadOnly = true;
			this.voicePhone.Size = new System.Drawing.Size(153, 20);
			this.voicePhone.TabIndex = 14;
			this.voicePhone.MouseClick += new System.Windows.Forms.MouseEventHandler(this.voicePhone_MouseClick);
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(3, 60);
			this.label18.Margin = new System.Windows.Forms.Padding(3);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(81, 13);
			this.label18.TabIndex = 12;
			this.label18.Text = "Network status:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(3, 174);
			this.label4.Margin = new System.Windows.Forms.Padding(3);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 13);
			this.label4.TabIndex = 8;
			this.label4.Text = "Signal strength:";
			// 
			// lblStatus
			// 
			this.lblStatus.AutoSize = true;
			this.lblStatus.Location = new System.Drawing.Point(162, 60);
			this.lblStatus.Margin = new System.Windows.Forms.Padding(3);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(37, 13);
			this.lblStatus.TabIndex = 7;
			this.lblStatus.Text = "Status";
			// 
			// lblAnt
			// 
			this.lblAnt.AutoSize = true;
			this.lblAnt.Location = new System.Drawing.Point(162, 174);
			this.lblAnt.Margin = new System.Windows.Forms.Padding(3);
			this.lblAnt.Name = "lblAnt";
			this.lblAnt.Size = new System.Drawing.Size(50, 13);
			this.lblAnt.TabIndex = 4;
			this.lblAnt.Text = "Antenna:";
			// 
			// logControl1
			// 
			this.logControl1.AutoSize = true;
			this.logControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.logControl1.Hysteresis = 100;
			this.logControl1.Location = new System.Drawing.Point(4, 640);
			this.logControl1.Margin = new System.Windows.Forms.Padding(4);
			this.logControl1.MaxEntries = 100;
			this.logControl1.MinimumSize = new System.Drawing.Size(240, 100);
			this.logControl1.MinLogLevel = 0;
			this.logControl1.Mode = Main.Controls.Logs.LogDataMode.Simple;
			this.logControl1.Name = "logControl1";
			this.logControl1.Size = new System.Drawing.Size(316, 132);
			this.logControl1.TabIndex = 0;
			this.logControl1.ShowEntry += new WrapMiscDLL.StringList.ShowEventHandler(this.logControl1_ShowEntry);
			this.logControl1.LogEnabledChanged += new System.Action(this.logControl1_LogEnabledChanged);
			// 
			// providerGrid
			// 
			this.providerGrid.AllowUserToAddRows = false;
			this.providerGrid.AllowUserToDeleteRows = false;
			this.providerGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.providerGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.providerGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colPlmn,
			this.colName,
			this.colStatus,
			this.colAct});
			this.providerGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.providerGrid.Location = new System.Drawing.Point(0, 0);
			this.providerGrid.Name = "providerGrid";
			this.providerGrid.ReadOnly = true;
			this.providerGrid.RowHeadersVisible = false;
			this.providerGrid.Size = new System.Drawing.Size(318, 53);
			this.providerGrid.TabIndex = 0;
			this.providerGrid.EnabledChanged += new System.EventHandler(this.providerGrid_EnabledChanged);
			// 
			// colPlmn
			// 
			this.colPlmn.DataPropertyName = "PLMN";
			this.colPlmn.HeaderText = "PLMN";
			this.colPlmn.Name = "colPlmn";
			this.colPlmn.ReadOnly = true;
			this.colPlmn.Width = 62;
			// 
			// colName
			// 
			this.colName.DataPropertyName = "Name";
			this.colName.HeaderText = "Name";
			this.colName.Name = "colName";
			this.colName.ReadOnly = true;
			this.colName.Width = 60;
			// 
			// colStatus
			// 
			this.colStatus.DataPropertyName = "StateStr";
			this.colStatus.HeaderText = "State";
			this.colStatus.Name = "colStatus";
			this.colStatus.ReadOnly = true;
			this.colStatus.Width = 57;
			// 
			// colAct
			// 
			this.colAct.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colAct.DataPropertyName = "ActStr";
			this.colAct.HeaderText = "Access technology";
			this.colAct.Name = "colAct";
			this.colAct.ReadOnly = true;
			// 
			// providerLabel
			// 
			this.providerLabel.AutoSize = true;
			this.providerLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.providerLabel.Location = new System.Drawing.Point(3, 319);
			this.providerLabel.Name = "providerLabel";
			this.providerLabel.Size = new System.Drawing.Size(318, 13);
			this.providerLabel.TabIndex = 1;
			this.providerLabel.Text = "Updated when the application calls gsmGetProviderList";
			// 
			// virtualPanel
			// 
			this.virtualPanel.AutoSize = true;
			this.virtualPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.virtualPanel.ColumnCount = 2;
			this.virtualPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.virtualPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.virtualPanel.Controls.Add(this.plmnPanel, 1, 3);
			this.virtualPanel.Controls.Add(this.cellPanel, 1, 2);
			this.virtualPanel.Controls.Add(this.virtCheck, 0, 0);
			this.virtualPanel.Controls.Add(this.label10, 0, 1);
			this.virtualPanel.Controls.Add(this.label11, 0, 2);
			this.virtualPanel.Controls.Add(this.label12, 0, 3);
			this.virtualPanel.Controls.Add(this.label13, 0, 4);
			this.virtualPanel.Controls.Add(this.label14, 0, 5);
			this.virtualPanel.Controls.Add(this.label15, 0, 6);
			this.virtualPanel.Controls.Add(this.netTypeVal, 1, 4);
			this.virtualPanel.Controls.Add(this.statusVal, 1, 5);
			this.virtualPanel.Controls.Add(this.lacPanel, 1, 1);
			this.virtualPanel.Controls.Add(this.flowLayoutPanel1, 1, 6);
			this.virtualPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.virtualPanel.Location = new System.Drawing.Point(3, 423);
			this.virtualPanel.Name = "virtualPanel";
			this.virtualPanel.RowCount = 7;
			this.virtualPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.virtualPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.virtualPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.virtualPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.virtualPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.virtualPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.virtualPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.virtualPanel.Size = new System.Drawing.Size(318, 181);
			this.virtualPanel.TabIndex = 0;
			// 
			// plmnPanel
			// 
			this.plmnPanel.AutoSize = true;
			this.plmnPanel.Controls.Add(this.plmnVal);
			this.plmnPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.plmnPanel.Location = new System.Drawing.Point(162, 78);
			this.plmnPanel.Name = "plmnPanel";
			this.plmnPanel.Size = new System.Drawing.Size(153, 20);
			this.plmnPanel.TabIndex = 6;
			// 
			// plmnVal
			// 
			this.plmnVal.Dock = System.Windows.Forms.DockStyle.Top;
			this.plmnVal.Location = new System.Drawing.Point(0, 0);
			this.plmnVal.Margin = new System.Windows.Forms.Padding(0);
			this.plmnVal.Maximum = new decimal(new int[] {
			999999,
			0,
			0,
			0});
			this.plmnVal.Name = "plmnVal";
			this.plmnVal.Size = new System.Drawing.Size(153, 20);
			this.plmnVal.TabIndex = 2;
			this.plmnVal.ValueChanged += new System.EventHandler(this.plmnVal_ValueChanged);
			this.plmnVal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
			// 
			// cellPanel
			// 
			this.cellPanel.AutoSize = true;
			this.cellPanel.Controls.Add(this.cellVal);
			this.cellPanel.Controls.Add(this.cellHex);
			this.cellPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cellPanel.Location = new System.Drawing.Point(162, 52);
			this.cellPanel.Name = "cellPanel";
			this.cellPanel.Size = new System.Drawing.Size(153, 20);
			this.cellPanel.TabIndex = 5;
			// 
			// cellVal
			// 
			this.cellVal.Dock = System.Windows.Forms.DockStyle.Top;
			this.cellVal.Location = new System.Drawing.Point(0, 0);
			this.cellVal.Maximum = new decimal(new int[] {
			-1,
			0,
			0,
			0});
			this.cellVal.Name = "cellVal";
			this.cellVal.Size = new System.Drawing.Size(105, 20);
			this.cellVal.TabIndex = 2;
			this.cellVal.ValueChanged += new System.EventHandler(this.cellVal_ValueChanged);
			this.cellVal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
			// 
			// cellHex
			// 
			this.cellHex.AutoSize = true;
			this.cellHex.Dock = System.Windows.Forms.DockStyle.Right;
			this.cellHex.Location = new System.Drawing.Point(105, 0);
			this.cellHex.Name = "cellHex";
			this.cellHex.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.cellHex.Size = new System.Drawing.Size(48, 20);
			this.cellHex.TabIndex = 0;
			this.cellHex.Text = "Hex";
			this.cellHex.UseVisualStyleBackColor = true;
			this.cellHex.CheckedChanged += new System.EventHandler(this.cellHex_CheckedChanged);
			// 
			// virtCheck
			// 
			this.virtCheck.AutoSize = true;
			this.virtCheck.Location = new System.Drawing.Point(3, 3);
			this.virtCheck.Name = "virtCheck";
			this.virtCheck.Size = new System.Drawing.Size(55, 17);
			this.virtCheck.TabIndex = 0;
			this.virtCheck.Text = "Virtual";
			this.virtCheck.UseVisualStyleBackColor = true;
			this.virtCheck.CheckedChanged += new System.EventHandler(this.virtCheck_CheckedChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(3, 26);
			this.label10.Margin = new System.Windows.Forms.Padding(3);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(27, 13);
			this.label10.TabIndex = 1;
			this.label10.Text = "LAC";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(3, 52);
			this.label11.Margin = new System.Windows.Forms.Padding(3);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(38, 13);
			this.label11.TabIndex = 1;
			this.label11.Text = "Cell ID";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(3, 78);
			this.label12.Margin = new System.Windows.Forms.Padding(3);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(37, 13);
			this.label12.TabIndex = 1;
			this.label12.Text = "PLMN";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(3, 104);
			this.label13.Margin = new System.Windows.Forms.Padding(3);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(70, 13);
			this.label13.TabIndex = 1;
			this.label13.Text = "Network type";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(3, 131);
			this.label14.Margin = new System.Windows.Forms.Padding(3);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(37, 13);
			this.label14.TabIndex = 1;
			this.label14.Text = "Status";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(3, 158);
			this.label15.Margin = new System.Windows.Forms.Padding(3);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(77, 13);
			this.label15.TabIndex = 1;
			this.label15.Text = "Signal strength";
			// 
			// netTypeVal
			// 
			this.netTypeVal.DisplayMember = "Name";
			this.netTypeVal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.netTypeVal.FormattingEnabled = true;
			this.netTypeVal.Location = new System.Drawing.Point(162, 104);
			this.netTypeVal.Name = "netTypeVal";
			this.netTypeVal.Size = new System.Drawing.Size(121, 21);
			this.netTypeVal.TabIndex = 3;
			this.netTypeVal.ValueMember = "Ord";
			this.netTypeVal.SelectionChangeCommitted += new System.EventHandler(this.actVal_SelectionChangeCommitted);
			// 
			// statusVal
			// 
			this.statusVal.DisplayMember = "Name";
			this.statusVal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.statusVal.FormattingEnabled = true;
			this.statusVal.Location = new System.Drawing.Point(162, 131);
			this.statusVal.Name = "statusVal";
			this.statusVal.Size = new System.Drawing.Size(121, 21);
			this.statusVal.TabIndex = 3;
			this.statusVal.ValueMember = "Ord";
			this.statusVal.SelectionChangeCommitted += new System.EventHandler(this.statusVal_SelectionChangeCommitted);
			// 
			// lacPanel
			// 
			this.lacPanel.AutoSize = true;
			this.lacPanel.Controls.Add(this.lacVal);
			this.lacPanel.Controls.Add(this.lacHex);
			this.lacPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lacPanel.Location = new System.Drawing.Point(162, 26);
			this.lacPanel.Name = "lacPanel";
			this.lacPanel.Size = new System.Drawing.Size(153, 20);
			this.lacPanel.TabIndex = 4;
			// 
			// lacVal
			// 
			this.lacVal.Dock = System.Windows.Forms.DockStyle.Top;
			this.lacVal.Location = new System.Drawing.Point(0, 0);
			this.lacVal.Maximum = new decimal(new int[] {
			-1,
			0,
			0,
			0});
			this.lacVal.Name = "lacVal";
			this.lacVal.Size = new System.Drawing.Size(105, 20);
			this.lacVal.TabIndex = 2;
			this.lacVal.ValueChanged += new System.EventHandler(this.lacVal_ValueChanged);
			this.lacVal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
			// 
			// lacHex
			// 
			this.lacHex.AutoSize = true;
			this.lacHex.Dock = System.Windows.Forms.DockStyle.Right;
			this.lacHex.Location = new System.Drawing.Point(105, 0);
			this.lacHex.Name = "lacHex";
			this.lacHex.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.lacHex.Size = new System.Drawing.Size(48, 20);
			this.lacHex.TabIndex = 0;
			this.lacHex.Text = "Hex";
			this.lacHex.UseVisualStyleBackColor = true;
			this.lacHex.CheckedChanged += new System.EventHandler(this.lacHex_CheckedChanged);
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.Controls.Add(this.sigVal);
			this.flowLayoutPanel1.Controls.Add(this.label19);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(162, 158);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(153, 20);
			this.flowLayoutPanel1.TabIndex = 7;
			// 
			// sigVal
			// 
			this.sigVal.Increment = new decimal(new int[] {
			2,
			0,
			0,
			0});
			this.sigVal.Location = new System.Drawing.Point(0, 0);
			this.sigVal.Margin = new System.Windows.Forms.Padding(0);
			this.sigVal.Maximum = new decimal(new int[] {
			51,
			0,
			0,
			-2147483648});
			this.sigVal.Minimum = new decimal(new int[] {
			113,
			0,
			0,
			-2147483648});
			this.sigVal.Name = "sigVal";
			this.sigVal.Size = new System.Drawing.Size(65, 20);
			this.sigVal.TabIndex = 2;
			this.sigVal.Value = new decimal(new int[] {
			51,
			0,
			0,
			-2147483648});
			this.sigVal.ValueChanged += new System.EventHandler(this.sigVal_ValueChanged);
			this.sigVal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SilenceEnter_KeyDown);
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Dock = System.Windows.Forms.DockStyle.Left;
			this.label19.Location = new System.Drawing.Point(68, 3);
			this.label19.Margin = new System.Windows.Forms.Padding(3);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(20, 14);
			this.label19.TabIndex = 1;
			this.label19.Text = "dB";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// layoutTable
			// 
			this.layoutTable.AutoSize = true;
			this.layoutTable.ColumnCount = 1;
			this.layoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.layoutTable.Controls.Add(this.statusCollapse, 0, 0);
			this.layoutTable.Controls.Add(this.providerCollapse, 0, 2);
			this.layoutTable.Controls.Add(this.providerLabel, 0, 3);
			this.layoutTable.Controls.Add(this.providerPanel, 0, 4);
			this.layoutTable.Controls.Add(this.virtualCollapse, 0, 5);
			this.layoutTable.Controls.Add(this.virtualPanel, 0, 6);
			this.layoutTable.Controls.Add(this.logCollapse, 0, 7);
			this.layoutTable.Controls.Add(this.logControl1, 0, 8);
			this.layoutTable.Controls.Add(this.statusTable, 0, 1);
			this.layoutTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layoutTable.Location = new System.Drawing.Point(0, 23);
			this.layoutTable.Name = "layoutTable";
			this.layoutTable.RowCount = 9;
			this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
			this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
			this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
			this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
			this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
			this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 70F));
			this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.layoutTable.Size = new System.Drawing.Size(324, 776);
			this.layoutTable.TabIndex = 27;
			// 
			// statusCollapse
			// 
			this.statusCollapse.Appearance = System.Windows.Forms.Appearance.Button;
			this.statusCollapse.AutoSize = true;
			this.statusCollapse.Location = new System.Drawing.Point(3, 3);
			this.statusCollapse.Name = "statusCollapse";
			this.statusCollapse.Size = new System.Drawing.Size(318, 23);
			this.statusCollapse.TabIndex = 0;
			this.statusCollapse.Text = "Status";
			this.statusCollapse.UseVisualStyleBackColor = true;
			this.statusCollapse.FlexibleChanged += new System.EventHandler(this.statusCollapse_FlexibleChanged);
			// 
			// providerCollapse
			// 
			this.providerCollapse.Appearance = System.Windows.Forms.Appearance.Button;
			this.providerCollapse.AutoSize = true;
			this.providerCollapse.CollapseRows = 2;
			this.providerCollapse.Location = new System.Drawing.Point(3, 293);
			this.providerCollapse.Name = "providerCollapse";
			this.providerCollapse.Size = new System.Drawing.Size(318, 23);
			this.providerCollapse.TabIndex = 9;
			this.providerCollapse.Text = "Providers";
			this.providerCollapse.UseVisualStyleBackColor = true;
			this.providerCollapse.FlexibleChanged += new System.EventHandler(this.statusCollapse_FlexibleChanged);
			// 
			// providerPanel
			// 
			this.providerPanel.AutoSize = true;
			this.providerPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.providerPanel.Controls.Add(this.providerGrid);
			this.providerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.providerPanel.Location = new System.Drawing.Point(3, 335);
			this.providerPanel.MinimumSize = new System.Drawing.Size(100, 50);
			this.providerPanel.Name = "providerPanel";
			this.providerPanel.Size = new System.Drawing.Size(318, 53);
			this.providerPanel.TabIndex = 28;
			// 
			// virtualCollapse
			// 
			this.virtualCollapse.Appearance = System.Windows.Forms.Appearance.Button;
			this.virtualCollapse.AutoSize = true;
			this.virtualCollapse.Location = new System.Drawing.Point(3, 394);
			this.virtualCollapse.Name = "virtualCollapse";
			this.virtualCollapse.Size = new System.Drawing.Size(318, 23);
			this.virtualCollapse.TabIndex = 10;
			this.virtualCollapse.Text = "Virtual";
			this.virtualCollapse.UseVisualStyleBackColor = true;
			this.virtualCollapse.FlexibleChanged += new System.EventHandler(this.statusCollapse_FlexibleChanged);
			// 
			// logCollapse
			// 
			this.logCollapse.Appearance = System.Windows.Forms.Appearance.Button;
			this.logCollapse.AutoSize = true;
			this.logCollapse.Location = new System.Drawing.Point(3, 610);
			this.logCollapse.Name = "logCollapse";
			this.logCollapse.Size = new System.Drawing.Size(318, 23);
			this.logCollapse.TabIndex = 8;
			this.logCollapse.Text = "Log";
			this.logCollapse.UseVisualStyleBackColor = true;
			this.logCollapse.FlexibleChanged += new System.EventHandler(this.statusCollapse_FlexibleChanged);
			// 
			// GsmStatusForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(324, 799);
			this.Controls.Add(this.layoutTable);
			this.Location = new System.Drawing.Point(0, 0);
			this.Margin = new System.Windows.Forms.Padding(5);
			this.MinimumSize = new System.Drawing.Size(340, 45);
			this.Name = "GsmStatusForm";
			this.Text = "Cellular status";
			this.TopicId = "100000";
			this.VisibleChanged += new System.EventHandler(this.GsmStatusForm_VisibleChanged);
			this.Resize += new System.EventHandler(this.GsmStatusForm_Resize);
			this.Controls.SetChildIndex(this.layoutTable, 0);
			this.statusTable.ResumeLayout(false);
			this.statusTable.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.providerGrid)).EndInit();
			this.virtualPanel.ResumeLayout(false);
			this.virtualPanel.PerformLayout();
			this.plmnPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.plmnVal)).EndInit();
			this.cellPanel.ResumeLayout(false);
			this.cellPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cellVal)).EndInit();
			this.lacPanel.ResumeLayout(false);
			this.lacPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.lacVal)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.sigVal)).EndInit();
			this.layoutTable.ResumeLayout(false);
			this.layoutTable.PerformLayout();
			this.providerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Main.Controls.LogControl logControl1;
		private System.Windows.Forms.Label lblAnt;
		private System.Windows.Forms.Label lblSimStatus;
		private System.Windows.Forms.Label lblSim;
		private System.Windows.Forms.Label lblPower;
		private System.Windows.Forms.TableLayoutPanel statusTable;
		private System.Windows.Forms.Label lblCell;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblLac;
		private System.Windows.Forms.Label lblNetStatus;
		private System.Windows.Forms.Label simCardLbl;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.DataGridView providerGrid;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label lblVoiceStatus;
		private System.Windows.Forms.TextBox voicePhone;
		private System.Windows.Forms.DataGridViewTextBoxColumn colPlmn;
		private System.Windows.Forms.DataGridViewTextBoxColumn colName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
		private System.Windows.Forms.DataGridViewTextBoxColumn colAct;
		private System.Windows.Forms.Label providerLabel;
		private System.Windows.Forms.TableLayoutPanel virtualPanel;
		private System.Windows.Forms.CheckBox virtCheck;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.NumericUpDown lacVal;
		private System.Windows.Forms.ComboBox netTypeVal;
		private System.Windows.Forms.ComboBox statusVal;
		private System.Windows.Forms.NumericUpDown sigVal;
		private System.Windows.Forms.Label lblPlmn;
		private System.Windows.Forms.Label lblAct;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Panel lacPanel;
		private System.Windows.Forms.CheckBox lacHex;
		private System.Windows.Forms.Panel cellPanel;
		private System.Windows.Forms.NumericUpDown cellVal;
		private System.Windows.Forms.CheckBox cellHex;
		private System.Windows.Forms.Panel plmnPanel;
		private System.Windows.Forms.NumericUpDown plmnVal;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TableLayoutPanel layoutTable;
		private Main.Controls.Containers.TableCollapseButton statusCollapse;
		private Main.Controls.Containers.TableCollapseButton providerCollapse;
		private Main.Controls.Containers.TableCollapseButton virtualCollapse;
		private Main.Controls.Containers.TableCollapseButton logCollapse;
		private System.Windows.Forms.Panel providerPanel;
		private System.Windows.Forms.Panel panel1;
	}
}
