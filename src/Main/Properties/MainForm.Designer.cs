namespace Main.Properties
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.infoTable = new System.Windows.Forms.TableLayoutPanel();
            this.connectionLed = new ControlLibrary.BiLedWithLabel();
            this.targetType = new System.Windows.Forms.Label();
            this.appStatus = new System.Windows.Forms.TextBox();
            this.serialLbl = new System.Windows.Forms.Label();
            this.serialNumber = new System.Windows.Forms.TextBox();
            this.targetName = new System.Windows.Forms.TextBox();
            this.appLbl = new System.Windows.Forms.Label();
            this.rtVerLbl = new System.Windows.Forms.Label();
            this.rtVerStatus = new System.Windows.Forms.TextBox();
            this.libTable = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.allLoggingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allMonitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allVirtualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.crashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.layoutSaveDlg = new System.Windows.Forms.SaveFileDialog();
            this.layoutLoadDlg = new System.Windows.Forms.OpenFileDialog();
            this.titleToolBar = new System.Windows.Forms.ToolStrip();
            this.toolClose = new System.Windows.Forms.ToolStripButton();
            this.toolMinimize = new System.Windows.Forms.ToolStripButton();
            this.toolLabel = new System.Windows.Forms.ToolStripLabel();
            this.groupBox2.SuspendLayout();
            this.infoTable.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.titleToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.AutoSize = true;
            this.groupBox2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox2.Controls.Add(this.infoTable);
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(212, 161);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Device";
            // 
            // infoTable
            // 
            this.infoTable.AutoSize = true;
            this.infoTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.infoTable.ColumnCount = 2;
            this.infoTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.infoTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.infoTable.Controls.Add(this.connectionLed, 0, 4);
            this.infoTable.Controls.Add(this.targetType, 0, 0);
            this.infoTable.Controls.Add(this.appStatus, 1, 2);
            this.infoTable.Controls.Add(this.serialLbl, 0, 1);
            this.infoTable.Controls.Add(this.serialNumber, 1, 1);
            this.infoTable.Controls.Add(this.targetName, 1, 0);
            this.infoTable.Controls.Add(this.appLbl, 0, 2);
            this.infoTable.Controls.Add(this.rtVerLbl, 0, 3);
            this.infoTable.Controls.Add(this.rtVerStatus, 1, 3);
            this.infoTable.Location = new System.Drawing.Point(3, 16);
            this.infoTable.MinimumSize = new System.Drawing.Size(200, 0);
            this.infoTable.Name = "infoTable";
            this.infoTable.RowCount = 5;
            this.infoTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.infoTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.infoTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.infoTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.infoTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.infoTable.Size = new System.Drawing.Size(203, 126);
            this.infoTable.TabIndex = 5;
            // 
            // connectionLed
            // 
            this.connectionLed.AutoSize = true;
            this.connectionLed.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.infoTable.SetColumnSpan(this.connectionLed, 2);
            this.connectionLed.LedOn1 = true;
            this.connectionLed.LedOn2 = false;
            this.connectionLed.Location = new System.Drawing.Point(9, 107);
            this.connectionLed.Margin = new System.Windows.Forms.Padding(9, 3, 3, 3);
            this.connectionLed.Name = "connectionLed";
            this.connectionLed.OffColor = System.Drawing.Color.Black;
            this.connectionLed.OnColorA = System.Drawing.Color.DarkRed;
            this.connectionLed.OnColorAB = System.Drawing.Color.Orange;
            this.connectionLed.OnColorB = System.Drawing.Color.DarkGreen;
            this.connectionLed.Size = new System.Drawing.Size(150, 16);
            this.connectionLed.TabIndex = 15;
            this.connectionLed.Text = "Connection";
            this.connectionLed.ToolTip = "";
            this.connectionLed.Load += new System.EventHandler(this.connectionLed_Load);
            // 
            // targetType
            // 
            this.targetType.AutoSize = true;
            this.targetType.Dock = System.Windows.Forms.DockStyle.Top;
            this.targetType.Location = new System.Drawing.Point(3, 6);
            this.targetType.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.targetType.Name = "targetType";
            this.targetType.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.targetType.Size = new System.Drawing.Size(52, 13);
            this.targetType.TabIndex = 0;
            this.targetType.Text = "Target:";
            // 
            // appStatus
            // 
            this.appStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.appStatus.Location = new System.Drawing.Point(61, 55);
            this.appStatus.Name = "appStatus";
            this.appStatus.ReadOnly = true;
            this.appStatus.Size = new System.Drawing.Size(139, 20);
            this.appStatus.TabIndex = 1;
            this.appStatus.Text = "Unknown application";
            // 
            // serialLbl
            // 
            this.serialLbl.AutoSize = true;
            this.serialLbl.Dock = System.Windows.Forms.DockStyle.Top;
            this.serialLbl.Location = new System.Drawing.Point(3, 32);
            this.serialLbl.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.serialLbl.Name = "serialLbl";
            this.serialLbl.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.serialLbl.Size = new System.Drawing.Size(52, 13);
            this.serialLbl.TabIndex = 2;
            this.serialLbl.Text = "Serial:";
            // 
            // serialNumber
            // 
            this.serialNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.serialNumber.Location = new System.Drawing.Point(61, 29);
            this.serialNumber.Name = "serialNumber";
            this.serialNumber.ReadOnly = true;
            this.serialNumber.Size = new System.Drawing.Size(139, 20);
            this.serialNumber.TabIndex = 3;
            this.serialNumber.Text = "Not selected";
            // 
            // targetName
            // 
            this.targetName.Dock = System.Windows.Forms.DockStyle.Top;
            this.targetName.Location = new System.Drawing.Point(61, 3);
            this.targetName.Name = "targetName";
            this.targetName.ReadOnly = true;
            this.targetName.Size = new System.Drawing.Size(139, 20);
            this.targetName.TabIndex = 4;
            this.targetName.Text = "-";
            // 
            // appLbl
            // 
            this.appLbl.AutoSize = true;
            this.appLbl.Dock = System.Windows.Forms.DockStyle.Top;
            this.appLbl.Location = new System.Drawing.Point(3, 58);
            this.appLbl.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.appLbl.Name = "appLbl";
            this.appLbl.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.appLbl.Size = new System.Drawing.Size(52, 13);
            this.appLbl.TabIndex = 16;
            this.appLbl.Text = "App:";
            // 
            // rtVerLbl
            // 
            this.rtVerLbl.AutoSize = true;
            this.rtVerLbl.Location = new System.Drawing.Point(3, 84);
            this.rtVerLbl.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.rtVerLbl.Name = "rtVerLbl";
            this.rtVerLbl.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.rtVerLbl.Size = new System.Drawing.Size(52, 13);
            this.rtVerLbl.TabIndex = 17;
            this.rtVerLbl.Text = "Runtime:";
            // 
            // rtVerStatus
            // 
            this.rtVerStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.rtVerStatus.Location = new System.Drawing.Point(61, 81);
            this.rtVerStatus.Name = "rtVerStatus";
            this.rtVerStatus.ReadOnly = true;
            this.rtVerStatus.Size = new System.Drawing.Size(139, 20);
            this.rtVerStatus.TabIndex = 18;
            this.rtVerStatus.Text = "0";
            // 
            // libTable
            // 
            this.libTable.AutoSize = true;
            this.libTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.libTable.ColumnCount = 1;
            this.libTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.libTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.libTable.Location = new System.Drawing.Point(3, 170);
            this.libTable.MinimumSize = new System.Drawing.Size(100, 50);
            this.libTable.Name = "libTable";
            this.libTable.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.libTable.RowCount = 1;
            this.libTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.libTable.Size = new System.Drawing.Size(212, 50);
            this.libTable.TabIndex = 8;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.groupBox2);
            this.flowLayoutPanel2.Controls.Add(this.libTable);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.WrapContents = false;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 49);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(213, 401);
            this.flowLayoutPanel2.TabIndex = 9;
            this.flowLayoutPanel2.VisibleChanged += new System.EventHandler(this.flowLayoutPanel2_VisibleChanged);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.windowsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 25);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(213, 24);
            this.menuStrip1.TabIndex = 9;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.settingsToolStripMenuItem.Text = "Settings";
            this.settingsToolStripMenuItem.Visible = false;
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // windowsToolStripMenuItem
            // 
            this.windowsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetLayoutToolStripMenuItem,
            this.saveLayoutToolStripMenuItem,
            this.loadLayoutToolStripMenuItem,
            this.disableToolStripMenuItem,
            this.debugToolStripMenuItem});
            this.windowsToolStripMenuItem.Name = "windowsToolStripMenuItem";
            this.windowsToolStripMenuItem.Size = new System.Drawing.Size(55, 20);
            this.windowsToolStripMenuItem.Text = "&Config";
            // 
            // resetLayoutToolStripMenuItem
            // 
            this.resetLayoutToolStripMenuItem.Name = "resetLayoutToolStripMenuItem";
            this.resetLayoutToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.resetLayoutToolStripMenuItem.Text = "&Reset Layout";
            this.resetLayoutToolStripMenuItem.Click += new System.EventHandler(this.resetLayoutToolStripMenuItem_Click);
            // 
            // saveLayoutToolStripMenuItem
            // 
            this.saveLayoutToolStripMenuItem.Name = "saveLayoutToolStripMenuItem";
            this.saveLayoutToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.saveLayoutToolStripMenuItem.Text = "&Save Config";
            this.saveLayoutToolStripMenuItem.Click += new System.EventHandler(this.saveLayoutToolStripMenuItem_Click);
            // 
            // loadLayoutToolStripMenuItem
            // 
            this.loadLayoutToolStripMenuItem.Name = "loadLayoutToolStripMenuItem";
            this.loadLayoutToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.loadLayoutToolStripMenuItem.Text = "&Load Config";
            this.loadLayoutToolStripMenuItem.Click += new System.EventHandler(this.loadLayoutToolStripMenuItem_Click);
            // 
            // disableToolStripMenuItem
            // 
            this.disableToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.allToolStripMenuItem,
            this.toolStripSeparator1,
            this.allLoggingToolStripMenuItem,
            this.allMonitorToolStripMenuItem,
            this.allVirtualToolStripMenuItem});
            this.disableToolStripMenuItem.Name = "disableToolStripMenuItem";
            this.disableToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.disableToolStripMenuItem.Text = "&Disable";
            // 
            // allToolStripMenuItem
            // 
            this.allToolStripMenuItem.Name = "allToolStripMenuItem";
            this.allToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.allToolStripMenuItem.Text = "&All";
            this.allToolStripMenuItem.Click += new System.EventHandler(this.allToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(115, 6);
            // 
            // allLoggingToolStripMenuItem
            // 
            this.allLoggingToolStripMenuItem.Name = "allLoggingToolStripMenuItem";
            this.allLoggingToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.allLoggingToolStripMenuItem.Text = "&Logging";
            this.allLoggingToolStripMenuItem.Click += new System.EventHandler(this.allLoggingToolStripMenuItem_Click);
            // 
            // allMonitorToolStripMenuItem
            // 
            this.allMonitorToolStripMenuItem.Name = "allMonitorToolStripMenuItem";
            this.allMonitorToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.allMonitorToolStripMenuItem.Text = "&Monitor";
            this.allMonitorToolStripMenuItem.Click += new System.EventHandler(this.allMonitorToolStripMenuItem_Click);
            // 
            // allVirtualToolStripMenuItem
            // 
            this.allVirtualToolStripMenuItem.Name = "allVirtualToolStripMenuItem";
            this.allVirtualToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.allVirtualToolStripMenuItem.Text = "&Virtual";
            this.allVirtualToolStripMenuItem.Click += new System.EventHandler(this.allVirtualToolStripMenuItem_Click);
            // 
            // debugToolStripMenuItem
            // 
            this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.crashToolStripMenuItem});
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            this.debugToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.debugToolStripMenuItem.Text = "Debug";
            this.debugToolStripMenuItem.Visible = false;
            // 
            // crashToolStripMenuItem
            // 
            this.crashToolStripMenuItem.Name = "crashToolStripMenuItem";
            this.crashToolStripMenuItem.Size = new System.Drawing.Size(104, 22);
            this.crashToolStripMenuItem.Text = "Crash";
            this.crashToolStripMenuItem.Click += new System.EventHandler(this.crashToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewHelpToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // viewHelpToolStripMenuItem
            // 
            this.viewHelpToolStripMenuItem.Image = global::Main.Properties.Resources.Help;
            this.viewHelpToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.viewHelpToolStripMenuItem.Name = "viewHelpToolStripMenuItem";
            this.viewHelpToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F1)));
            this.viewHelpToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.viewHelpToolStripMenuItem.Text = "&View Help";
            this.viewHelpToolStripMenuItem.Click += new System.EventHandler(this.viewHelpToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // layoutSaveDlg
            // 
            this.layoutSaveDlg.FileName = "config.iexconfig";
            this.layoutSaveDlg.Filter = "IEX Configuration|*.iexconfig";
            // 
            // layoutLoadDlg
            // 
            this.layoutLoadDlg.FileName = "config.iexconfig";
            this.layoutLoadDlg.Filter = "IEX Configuration|*.iexconfig";
            // 
            // titleToolBar
            // 
            this.titleToolBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.titleToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.titleToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolClose,
            this.toolMinimize,
            this.toolLabel});
            this.titleToolBar.Location = new System.Drawing.Point(0, 0);
            this.titleToolBar.Name = "titleToolBar";
            this.titleToolBar.Size = new System.Drawing.Size(213, 25);
            this.titleToolBar.TabIndex = 10;
            this.titleToolBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.titleToolBar_MouseDown);
            this.titleToolBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.titleToolBar_MouseUp);
            // 
            // toolClose
            // 
            this.toolClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolClose.Image = global::Main.Properties.Resources.close;
            this.toolClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolClose.Name = "toolClose";
            this.toolClose.Size = new System.Drawing.Size(23, 22);
            this.toolClose.Text = "toolStripButton1";
            this.toolClose.ToolTipText = "Close";
            this.toolClose.Click += new System.EventHandler(this.toolClose_Click);
            // 
            // toolMinimize
            // 
            this.toolMinimize.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolMinimize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolMinimize.Image = global::Main.Properties.Resources.minimize;
            this.toolMinimize.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolMinimize.Name = "toolMinimize";
            this.toolMinimize.Size = new System.Drawing.Size(23, 22);
            this.toolMinimize.Text = "toolStripButton2";
            this.toolMinimize.ToolTipText = "Minimize";
            this.toolMinimize.Click += new System.EventHandler(this.toolMinimize_Click);
            // 
            // toolLabel
            // 
            this.toolLabel.Image = global::Main.Properties.Resources.logo;
            this.toolLabel.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.toolLabel.Name = "toolLabel";
            this.toolLabel.Size = new System.Drawing.Size(69, 22);
            this.toolLabel.Text = "RTCU IEX";
            this.toolLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.titleToolBar_MouseDown);
            this.toolLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.titleToolBar_MouseUp);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(213, 450);
            this.Controls.Add(this.flowLayoutPanel2);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.titleToolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "RTCU IEX";
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.infoTable.ResumeLayout(false);
            this.infoTable.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.titleToolBar.ResumeLayout(false);
            this.titleToolBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel infoTable;
        private System.Windows.Forms.Label targetType;
        private System.Windows.Forms.TextBox appStatus;
        private System.Windows.Forms.Label serialLbl;
        private System.Windows.Forms.TextBox serialNumber;
        private System.Windows.Forms.TextBox targetName;
        private System.Windows.Forms.TableLayoutPanel libTable;
        private ControlLibrary.BiLedWithLabel connectionLed;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem windowsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetLayoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveLayoutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadLayoutToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog layoutSaveDlg;
        private System.Windows.Forms.OpenFileDialog layoutLoadDlg;
        private System.Windows.Forms.Label appLbl;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem allToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem allLoggingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem allMonitorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem allVirtualToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem debugToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem crashToolStripMenuItem;
        private System.Windows.Forms.Label rtVerLbl;
        private System.Windows.Forms.TextBox rtVerStatus;
        private System.Windows.Forms.ToolStrip titleToolBar;
        private System.Windows.Forms.ToolStripButton toolClose;
        private System.Windows.Forms.ToolStripButton toolMinimize;
        private System.Windows.Forms.ToolStripLabel toolLabel;
    }
}
