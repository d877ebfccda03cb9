namespace Main {
    partial class UsbForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsbForm));
            this.usbImages_16 = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.usbTree = new System.Windows.Forms.TreeView();
            this.logCollapse = new Main.Controls.Containers.TableCollapseButton();
            this.logControl1 = new Main.Controls.LogControl();
            this.usbImages_32 = new System.Windows.Forms.ImageList(this.components);
            this.usbImages_24 = new System.Windows.Forms.ImageList(this.components);
            this.usbImages_48 = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // usbImages_16
            // 
            this.usbImages_16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("usbImages_16.ImageStream")));
            this.usbImages_16.TransparentColor = System.Drawing.Color.Magenta;
            this.usbImages_16.Images.SetKeyName(0, "Root");
            this.usbImages_16.Images.SetKeyName(1, "Unknown");
            this.usbImages_16.Images.SetKeyName(2, "Hub");
            this.usbImages_16.Images.SetKeyName(3, "Serial");
            this.usbImages_16.Images.SetKeyName(4, "Storage device");
            this.usbImages_16.Images.SetKeyName(5, "Ethernet");
            this.usbImages_16.Images.SetKeyName(6, "WLAN");
            this.usbImages_16.Images.SetKeyName(7, "BT");
            this.usbImages_16.Images.SetKeyName(8, "Camera");
            this.usbImages_16.Images.SetKeyName(9, "Display");
            this.usbImages_16.Images.SetKeyName(10, "Dummy");
            this.usbImages_16.Images.SetKeyName(11, "RootOff");
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.logCollapse, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.logControl1, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 23);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(365, 446);
            this.tableLayoutPanel1.TabIndex = 20;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.usbTree);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.MinimumSize = new System.Drawing.Size(100, 100);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(359, 202);
            this.panel1.TabIndex = 21;
            // 
            // usbTree
            // 
            this.usbTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.usbTree.ImageIndex = 0;
            this.usbTree.ImageList = this.usbImages_16;
            this.usbTree.Location = new System.Drawing.Point(0, 0);
            this.usbTree.Name = "usbTree";
            this.usbTree.SelectedImageIndex = 0;
            this.usbTree.ShowPlusMinus = false;
            this.usbTree.Size = new System.Drawing.Size(359, 202);
            this.usbTree.TabIndex = 19;
            this.usbTree.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.usbTree_BeforeCollapse);
            this.usbTree.DoubleClick += new System.EventHandler(this.usbTree_DoubleClick);
            // 
            // logCollapse
            // 
            this.logCollapse.Appearance = System.Windows.Forms.Appearance.Button;
            this.logCollapse.AutoSize = true;
            this.logCollapse.Location = new System.Drawing.Point(3, 211);
            this.logCollapse.Name = "logCollapse";
            this.logCollapse.Size = new System.Drawing.Size(359, 23);
            this.logCollapse.TabIndex = 20;
            this.logCollapse.Text = "Logs";
            this.logCollapse.UseVisualStyleBackColor = true;
            this.logCollapse.FlexibleChanged += new System.EventHandler(this.logCollapse_FlexibleChanged);
            // 
            // logControl1
            // 
            this.logControl1.AutoSize = true;
            this.logControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.logControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logControl1.Hysteresis = 100;
            this.logControl1.Location = new System.Drawing.Point(4, 241);
            this.logControl1.Margin = new System.Windows.Forms.Padding(4);
            this.logControl1.MaxEntries = 100;
            this.logControl1.MinimumSize = new System.Drawing.Size(240, 100);
            this.logControl1.MinLogLevel = 0;
            this.logControl1.Mode = Main.Controls.Logs.LogDataMode.Simple;
            this.logControl1.Name = "logControl1";
            this.logControl1.Size = new System.Drawing.Size(357, 201);
            this.logControl1.TabIndex = 0;
            // 
            // usbImages_32
            // 
            this.usbImages_32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("usbImages_32.ImageStream")));
            this.usbImages_32.TransparentColor = System.Drawing.Color.Magenta;
            this.usbImages_32.Images.SetKeyName(0, "Root");
            this.usbImages_32.Images.SetKeyName(1, "Unknown");
            this.usbImages_32.Images.SetKeyName(2, "Hub");
            this.usbImages_32.Images.SetKeyName(3, "Serial");
            this.usbImages_32.Images.SetKeyName(4, "Storage device");
            this.usbImages_32.Images.SetKeyName(5, "Ethernet");
            this.usbImages_32.Images.SetKeyName(6, "WLAN");
            this.usbImages_32.Images.SetKeyName(7, "BT");
            this.usbImages_32.Images.SetKeyName(8, "Camera");
            this.usbImages_32.Images.SetKeyName(9, "Display");
            this.usbImages_32.Images.SetKeyName(10, "Dummy");
            this.usbImages_32.Images.SetKeyName(11, "RootOff");
            // 
            // usbImages_24
            // 
            this.usbImages_24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("usbImages_24.ImageStream")));
            this.usbImages_24.TransparentColor = System.Drawing.Color.Magenta;
            this.usbImages_24.Images.SetKeyName(0, "Root");
            this.usbImages_24.Images.SetKeyName(1, "Unknown");
            this.usbImages_24.Images.SetKeyName(2, "Hub");
            this.usbImages_24.Images.SetKeyName(3, "Serial");
            this.usbImages_24.Images.SetKeyName(4, "Storage device");
            this.usbImages_24.Images.SetKeyName(5, "Ethernet");
            this.usbImages_24.Images.SetKeyName(6, "WLAN");
            this.usbImages_24.Images.SetKeyName(7, "BT");
            this.usbImages_24.Images.SetKeyName(8, "Camera");
            this.usbImages_24.Images.SetKeyName(9, "Display");
            this.usbImages_24.Images.SetKeyName(10, "Dummy");
            this.usbImages_24.Images.SetKeyName(11, "RootOff");
            // 
            // usbImages_48
            // 
            this.usbImages_48.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("usbImages_48.ImageStream")));
            this.usbImages_48.TransparentColor = System.Drawing.Color.Magenta;
            this.usbImages_48.Images.SetKeyName(0, "Root");
            this.usbImages_48.Images.SetKeyName(1, "Unknown");
            this.usbImages_48.Images.SetKeyName(2, "Hub");
            this.usbImages_48.Images.SetKeyName(3, "Serial");
            this.usbImages_48.Images.SetKeyName(4, "Storage device");
            this.usbImages_48.Images.SetKeyName(5, "Ethernet");
            this.usbImages_48.Images.SetKeyName(6, "WLAN");
            this.usbImages_48.Images.SetKeyName(7, "BT");
            this.usbImages_48.Images.SetKeyName(8, "Camera");
            this.usbImages_48.Images.SetKeyName(9, "Display");
            this.usbImages_48.Images.SetKeyName(10, "Dummy");
            this.usbImages_48.Images.SetKeyName(11, "RootOff");
            // 
            // UsbForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(365, 469);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Location = new System.Drawing.Point(0, 0);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UsbForm";
            this.Text = "USB devices";
            this.TopicId = "60000";
            this.VisibleChanged += new System.EventHandler(this.UsbForm_VisibleChanged);
            this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Main.Controls.LogControl logControl1;
        private System.Windows.Forms.ImageList usbImages_16;
        private System.Windows.Forms.TreeView usbTree;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Main.Controls.Containers.TableCollapseButton logCollapse;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ImageList usbImages_32;
        private System.Windows.Forms.ImageList usbImages_24;
        private System.Windows.Forms.ImageList usbImages_48;
    }
}
