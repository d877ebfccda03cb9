namespace Main.Controls
{
    partial class LogControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.logtoFile = new System.Windows.Forms.CheckBox();
            this.logMenuPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.logEnable = new System.Windows.Forms.CheckBox();
            this.logToUI = new System.Windows.Forms.CheckBox();
            this.logFileName = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyDataAsHexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stringList1 = new WrapMiscDLL.StringList();
            this.logMenuPanel.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // logtoFile
            // 
            this.logtoFile.AutoSize = true;
            this.logtoFile.Enabled = false;
            this.logtoFile.Location = new System.Drawing.Point(161, 3);
            this.logtoFile.Name = "logtoFile";
            this.logtoFile.Size = new System.Drawing.Size(72, 17);
            this.logtoFile.TabIndex = 0;
            this.logtoFile.Text = "Log to file";
            this.logtoFile.UseVisualStyleBackColor = true;
            this.logtoFile.CheckedChanged += new System.EventHandler(this.logtoFile_CheckedChanged);
            // 
            // logMenuPanel
            // 
            this.logMenuPanel.AutoSize = true;
            this.logMenuPanel.Controls.Add(this.logEnable);
            this.logMenuPanel.Controls.Add(this.logToUI);
            this.logMenuPanel.Controls.Add(this.logtoFile);
            this.logMenuPanel.Controls.Add(this.logFileName);
            this.logMenuPanel.Controls.Add(this.clearButton);
            this.logMenuPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.logMenuPanel.Location = new System.Drawing.Point(0, 0);
            this.logMenuPanel.Name = "logMenuPanel";
            this.logMenuPanel.Size = new System.Drawing.Size(240, 52);
            this.logMenuPanel.TabIndex = 1;
            // 
            // logEnable
            // 
            this.logEnable.AutoSize = true;
            this.logEnable.Location = new System.Drawing.Point(3, 3);
            this.logEnable.Name = "logEnable";
            this.logEnable.Size = new System.Drawing.Size(76, 17);
            this.logEnable.TabIndex = 3;
            this.logEnable.Text = "Enable log";
            this.logEnable.UseVisualStyleBackColor = true;
            this.logEnable.CheckedChanged += new System.EventHandler(this.logEnable_CheckedChanged);
            // 
            // logToUI
            // 
            this.logToUI.AutoSize = true;
            this.logToUI.Checked = true;
            this.logToUI.CheckState = System.Windows.Forms.CheckState.Checked;
            this.logToUI.Location = new System.Drawing.Point(85, 3);
            this.logToUI.Name = "logToUI";
            this.logToUI.Size = new System.Drawing.Size(70, 17);
            this.logToUI.TabIndex = 2;
            this.logToUI.Text = "Show log";
            this.logToUI.UseVisualStyleBackColor = true;
            this.logToUI.CheckedChanged += new System.EventHandler(this.logToUI_CheckedChanged);
            // 
            // logFileName
            // 
            this.logFileName.Location = new System.Drawing.Point(3, 26);
            this.logFileName.Name = "logFileName";
            this.logFileName.Size = new System.Drawing.Size(75, 23);
            this.logFileName.TabIndex = 1;
            this.logFileName.Text = "Log file...";
            this.logFileName.UseVisualStyleBackColor = true;
            this.logFileName.Click += new System.EventHandler(this.logFileName_Click);
            // 
            // clearButton
            // 
            this.clearButton.Location = new System.Drawing.Point(84, 26);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(75, 23);
            this.clearButton.TabIndex = 4;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Log files(*.log)|*.log|All files|*.*";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyDataToolStripMenuItem,
            this.copyDataAsHexToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(166, 48);
            this.contextMenuStrip1.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.contextMenuStrip1_Closed);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // copyDataToolStripMenuItem
            // 
            this.copyDataToolStripMenuItem.Name = "copyDataToolStripMenuItem";
            this.copyDataToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.copyDataToolStripMenuItem.Text = "Copy data as text";
            this.copyDataToolStripMenuItem.Click += new System.EventHandler(this.copyDataToolStripMenuItem_Click);
            // 
            // copyDataAsHexToolStripMenuItem
            // 
            this.copyDataAsHexToolStripMenuItem.Name = "copyDataAsHexToolStripMenuItem";
            this.copyDataAsHexToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.copyDataAsHexToolStripMenuItem.Text = "Copy data as hex";
            this.copyDataAsHexToolStripMenuItem.Click += new System.EventHandler(this.copyDataAsHexToolStripMenuItem_Click);
            // 
            // stringList1
            // 
            this.stringList1.BackColor = System.Drawing.SystemColors.Window;
            this.stringList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stringList1.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stringList1.Location = new System.Drawing.Point(0, 52);
            this.stringList1.Mode = Main.Controls.Logs.LogDataMode.Simple;
            this.stringList1.MultiSelect = true;
            this.stringList1.Name = "stringList1";
            this.stringList1.SelectedIndex = -1;
            this.stringList1.Size = new System.Drawing.Size(240, 125);
            this.stringList1.TabIndex = 2;
            this.stringList1.Text = "stringList1";
            this.stringList1.ShowEntry += new WrapMiscDLL.StringList.ShowEventHandler(this.stringList1_ShowEntry);
            this.stringList1.ItemRightClick += new WrapMiscDLL.StringList.ItemRightClickHandler(this.stringList1_ItemRightClick);
            this.stringList1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.stringList1_KeyUp);
            // 
            // LogControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.stringList1);
            this.Controls.Add(this.logMenuPanel);
            this.MinimumSize = new System.Drawing.Size(240, 100);
            this.Name = "LogControl";
            this.Size = new System.Drawing.Size(240, 177);
            this.Load += new System.EventHandler(this.LogControl_Load);
            this.logMenuPanel.ResumeLayout(false);
            this.logMenuPanel.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.CheckBox logtoFile;
        private System.Windows.Forms.FlowLayoutPanel logMenuPanel;
        private System.Windows.Forms.Button logFileName;
        private WrapMiscDLL.StringList stringList1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.CheckBox logToUI;
        private System.Windows.Forms.CheckBox logEnable;
        private System.Windows.Forms.Button clearButton;
        #endregion
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem copyDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyDataAsHexToolStripMenuItem;
    }
}
