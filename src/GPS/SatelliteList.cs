/*
 * Keeps a fixed table of twelve satellite rows for one navigation system type, rebuilding them
 * with default values whenever the type changes, and shows the in-view and used totals plus an
 * enabled line in a status panel. Each row's total-change events refresh those labels and are
 * passed on to the owner through TotalChanged. Owners read the table back with GetSatsInView and
 * GetSatsUsed, write single rows with SetSat and reset defaults with Restore. The shared header
 * menu sets one flag column on every row. The constructor fills the row array, which ReadOnly,
 * SetSat and Restore index directly.
 */
namespace GPS
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    using Main.Modules.GNSS;

    internal class SatelliteList : UserControl, ISatelliteList
    {
        /// <summary>
        /// Bounds both the row array and the slots GetSatsUsed may write.
        /// </summary>
        public const int MAX_SATS = 12;

        private SatelliteData[] satData = new SatelliteData[MAX_SATS];
        private SatelliteData.SatelliteType type = SatelliteData.SatelliteType.GPS;
        private string typeName = "System";
        private bool typeEnabled = true;
        private bool readOnly;
        private IContainer components;
        private FlowLayoutPanel satsPanel;
        private FlowLayoutPanel satsHeader;
        private Label label14;
        private Label label8;
        private Label label9;
        private Label label10;
        private Label label11;
        private Label viewHeader;
        private Label usedHeader;
        private Label trackedHeader;
        /// <summary>
        /// Placed by the designer only; the Controls.Clear in UpdateSats takes it off the panel
        /// during construction.
        /// </summary>
        private SatelliteData satelliteData1;
        private ContextMenuStrip selectMenu;
        private ToolStripMenuItem selectAllToolStripMenuItem;
        private ToolStripMenuItem unselectAllToolStripMenuItem;
        private Panel statusPanel;
        private Label enabledLabel;
        private Label label18;
        private Label inViewLabel;
        private Label label19;
        private Label usedLabel;

        public SatelliteList()
        {
            this.InitializeComponent();

            // Fills satData with real rows; before this call every slot is null.
            this.UpdateSats();
        }

        public event EventHandler TotalChanged;

        public SatelliteData.SatelliteType Type
        {
            get
            {
                return this.type;
            }

            set
            {
                // Rebuilding discards edited values and calls Reset on the type, so it runs only
                // on an actual change.
                if (this.type != value)
                {
                    this.type = value;

                    this.UpdateSats();
                }
            }
        }

        public string TypeName
        {
            get
            {
                return this.typeName;
            }

            set
            {
                this.typeName = value;

                this.UpdateTypeEnabled();
            }
        }

        public bool TypeEnabled
        {
            get
            {
                return this.typeEnabled;
            }

            set
            {
                this.typeEnabled = value;

                this.UpdateTypeEnabled();
            }
        }

        public bool ReadOnly
        {
            get
            {
                return this.readOnly;
            }

            set
            {
                // Layout is suspended so the twelve row changes lay out once.
                this.SuspendLayout();
                foreach (var sat in this.satData)
                {
                    sat.ReadOnly = value;
                }

                this.ResumeLayout();

                this.readOnly = value;
            }
        }

        private void UpdateTypeEnabled()
        {
            // The label may only be touched on the thread that created it, so calls from other
            // threads are re-run there through Invoke.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.UpdateTypeEnabled));
                return;
            }

            // With TypeName "GPS" and TypeEnabled false this reads "GPS is disabled".
            this.enabledLabel.Text = this.typeEnabled ? this.typeName + " is enabled" : this.typeName + " is disabled";
        }

        private void UpdateSats()
        {
            this.SuspendLayout();

            // Clearing and re-adding keeps the top-down order: header first, the rows by index,
            // then the status panel last.
            this.satsPanel.Controls.Clear();
            foreach (var oldSat in this.satData)
            {
                if (oldSat != null)
                {
                    oldSat.Dispose();
                }
            }

            this.satsPanel.Controls.Add(this.satsHeader);
            // Runs before any row is built, so whatever Reset clears for this type is cleared
            // before the new rows set their flags.
            this.type.Reset();
            for (int i = 0; i < MAX_SATS; i++)
            {
                this.satData[i] = new SatelliteData();
                this.satData[i].Type = this.type;
                this.satData[i].ReadOnly = this.readOnly;
                this.satData[i].Index = i + 1;
                // Ids run upward from the type's MinId; a MinId of 1 gives Ids 1 to 12.
                this.satData[i].Id = i + this.type.MinId;
                this.satData[i].Elevation = i + 11;
                // Elevations run 11 to 22, and azimuths step by 30 degrees, so row i = 5 gets 5 *
                // 360 / 12 = 150.
                this.satData[i].Azimuth = i * 360 / MAX_SATS;
                this.satData[i].SNR = 45;
                // The defaults put the first 10 rows in view, the first 7 tracked and the first 5
                // used.
                this.satData[i].InView = (i < 10);
                this.satData[i].Tracked = (i < 7);
                this.satData[i].Used = (i < 5);

                this.satData[i].TotalInViewChanged += this.satelliteData_TotalInViewChanged;
                this.satData[i].TotalUsedChanged += this.satelliteData_TotalUsedChanged;
                this.satsPanel.Controls.Add(this.satData[i]);
            }

            this.satsPanel.Controls.Add(this.statusPanel);
            // The totals are read from the type rather than counted from the rows.
            this.inViewLabel.Text = this.Type.InView.ToString();
            this.usedLabel.Text = this.Type.InUse.ToString();

            this.ResumeLayout();
        }

        private void satelliteData_TotalInViewChanged(object sender, EventArgs e)
        {
            this.inViewLabel.Text = this.Type.InView.ToString();

            // The list itself is the sender, not the row that changed.
            this.OnTotalChanged(this);
        }

        private void satelliteData_TotalUsedChanged(object sender, EventArgs e)
        {
            this.usedLabel.Text = this.Type.InUse.ToString();

            this.OnTotalChanged(this);
        }

        /// <summary>
        /// Appends to the caller's list without clearing it and returns how many entries were
        /// added; with the default rows that is 10.
        /// </summary>
        public int GetSatsInView(List<SatData> data)
        {
            int satsInView = 0;

            foreach (var sat in this.satData)
            {
                if (sat.InView)
                {
                    SatData satData = new SatData();
                    satData.SvId = sat.Id;
                    satData.Az = sat.Azimuth;
                    satData.Elevation = sat.Elevation;
                    satData.Tracked = sat.Tracked;
                    satData.CNO = sat.SNR;

                    data.Add(satData);

                    satsInView++;
                }
            }

            return satsInView;
        }

        /// <summary>
        /// Writes used Ids into svId from start onward but only into positions below MAX_SATS,
        /// while still counting every used row. With start 10 and 5 rows used, only svId[10] and
        /// svId[11] are written and 5 is returned, so a return above MAX_SATS - start means some
        /// Ids did not fit.
        /// </summary>
        public int GetSatsUsed(int[] svId, int start)
        {
            int satsUsed = 0;

            for (int i = 0; i < MAX_SATS; i++)
            {
                if (this.satData[i].Used)
                {
                    if (start + satsUsed < MAX_SATS)
                    {
                        svId[start + satsUsed] = this.satData[i].Id;
                    }

                    satsUsed++;
                }
            }

            return satsUsed;
        }

        /// <summary>
        /// idx must be 0 to 11; an Id of zero or less keeps the row's current Id while every other
        /// value is replaced.
        /// </summary>
        public void SetSat(int idx, int Id, int el, int az, int snr, bool inview, bool tracked, bool used)
        {
            if (Id > 0)
            {
                this.satData[idx].Id = Id;
            }

            this.satData[idx].Elevation = el;
            this.satData[idx].Azimuth = az;
            this.satData[idx].SNR = snr;
            this.satData[idx].InView = inview;
            this.satData[idx].Tracked = tracked;
            this.satData[idx].Used = used;
        }

        protected void OnTotalChanged(object sender)
        {
            if (this.TotalChanged != null)
            {
                this.TotalChanged(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets the same defaults as UpdateSats on the existing rows, so the rows and their event
        /// subscriptions are kept and Reset is not called.
        /// </summary>
        public void Restore()
        {
            for (int i = 0; i < MAX_SATS; i++)
            {
                this.satData[i].Index = i + 1;
                this.satData[i].Id = i + this.type.MinId;
                this.satData[i].Elevation = i + 11;
                this.satData[i].Azimuth = i * 360 / MAX_SATS;
                this.satData[i].SNR = 45;
                this.satData[i].InView = (i < 10);
                this.satData[i].Tracked = (i < 7);
                this.satData[i].Used = (i < 5);
            }
        }

        /// <summary>
        /// Only the three flag headers match; any other source leaves the rows unchanged.
        /// </summary>
        private void updateSelection(object sender, bool enable)
        {
            if (sender == this.viewHeader)
            {
                for (int i = 0; i < MAX_SATS; i++)
                {
                    this.satData[i].InView = enable;
                }
            }

            if (sender == this.trackedHeader)
            {
                for (int i = 0; i < MAX_SATS; i++)
                {
                    this.satData[i].Tracked = enable;
                }
            }

            if (sender == this.usedHeader)
            {
                for (int i = 0; i < MAX_SATS; i++)
                {
                    this.satData[i].Used = enable;
                }
            }
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // All three headers share selectMenu, so SourceControl, the header that opened the
            // menu, decides which column changes.
            ContextMenuStrip owner = (sender as ToolStripMenuItem).Owner as ContextMenuStrip;
            this.updateSelection(owner.SourceControl, true);
        }

        private void unselectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ContextMenuStrip owner = (sender as ToolStripMenuItem).Owner as ContextMenuStrip;
            this.updateSelection(owner.SourceControl, false);
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.satsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.satsHeader = new System.Windows.Forms.FlowLayoutPanel();
            this.label14 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.viewHeader = new System.Windows.Forms.Label();
            this.selectMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unselectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trackedHeader = new System.Windows.Forms.Label();
            this.usedHeader = new System.Windows.Forms.Label();
            this.satelliteData1 = new GPS.SatelliteData();
            this.statusPanel = new System.Windows.Forms.Panel();
            this.enabledLabel = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.inViewLabel = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.usedLabel = new System.Windows.Forms.Label();
            this.satsPanel.SuspendLayout();
            this.satsHeader.SuspendLayout();
            this.selectMenu.SuspendLayout();
            this.statusPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // satsPanel
            // 
            this.satsPanel.AutoScroll = true;
            this.satsPanel.AutoSize = true;
            this.satsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.satsPanel.Controls.Add(this.satsHeader);
            this.satsPanel.Controls.Add(this.satelliteData1);
            this.satsPanel.Controls.Add(this.statusPanel);
            this.satsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.satsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.satsPanel.Location = new System.Drawing.Point(0, 0);
            this.satsPanel.Name = "satsPanel";
            this.satsPanel.Size = new System.Drawing.Size(413, 325);
            this.satsPanel.TabIndex = 0;
            // 
            // satsHeader
            // 
            this.satsHeader.AutoSize = true;
            this.satsHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.satsHeader.Controls.Add(this.label14);
            this.satsHeader.Controls.Add(this.label8);
            this.satsHeader.Controls.Add(this.label9);
            this.satsHeader.Controls.Add(this.label10);
            this.satsHeader.Controls.Add(this.label11);
            this.satsHeader.Controls.Add(this.viewHeader);
            this.satsHeader.Controls.Add(this.trackedHeader);
            this.satsHeader.Controls.Add(this.usedHeader);
            this.satsHeader.Location = new System.Drawing.Point(0, 0);
            this.satsHeader.Margin = new System.Windows.Forms.Padding(0);
            this.satsHeader.Name = "satsHeader";
            this.satsHeader.Size = new System.Drawing.Size(391, 19);
            this.satsHeader.TabIndex = 1;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(3, 3);
            this.label14.Margin = new System.Windows.Forms.Padding(3);
            this.label14.MinimumSize = new System.Drawing.Size(45, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(45, 10);
            this.label14.TabIndex = 0;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(54, 3);
            this.label8.Margin = new System.Windows.Forms.Padding(3);
            this.label8.MaximumSize = new System.Drawing.Size(40, 0);
            this.label8.MinimumSize = new System.Drawing.Size(40, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(40, 13);
            this.label8.TabIndex = 1;
            this.label8.Text = "SVID:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(100, 3);
            this.label9.Margin = new System.Windows.Forms.Padding(3);
            this.label9.MaximumSize = new System.Drawing.Size(40, 0);
            this.label9.MinimumSize = new System.Drawing.Size(40, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(40, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "Elev:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(146, 3);
            this.label10.Margin = new System.Windows.Forms.Padding(3);
            this.label10.MaximumSize = new System.Drawing.Size(40, 0);
            this.label10.MinimumSize = new System.Drawing.Size(40, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(40, 13);
            this.label10.TabIndex = 3;
            this.label10.Text = "Az:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(192, 3);
            this.label11.Margin = new System.Windows.Forms.Padding(3);
            this.label11.MaximumSize = new System.Drawing.Size(40, 0);
            this.label11.MinimumSize = new System.Drawing.Size(40, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(40, 13);
            this.label11.TabIndex = 4;
            this.label11.Text = "SNR:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // viewHeader
            // 
            this.viewHeader.AutoSize = true;
            this.viewHeader.ContextMenuStrip = this.selectMenu;
            this.viewHeader.Location = new System.Drawing.Point(235, 3);
            this.viewHeader.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.viewHeader.MaximumSize = new System.Drawing.Size(51, 0);
            this.viewHeader.MinimumSize = new System.Drawing.Size(51, 0);
            this.viewHeader.Name = "viewHeader";
            this.viewHeader.Size = new System.Drawing.Size(51, 13);
            this.viewHeader.TabIndex = 5;
            this.viewHeader.Text = "In view";
            this.viewHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // selectMenu
            // 
            this.selectMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.unselectAllToolStripMenuItem});
            this.selectMenu.Name = "selectMenu";
            this.selectMenu.Size = new System.Drawing.Size(137, 48);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.selectAllToolStripMenuItem.Text = "&Select All";
            this.selectAllToolStripMenuItem.Click += this.selectAllToolStripMenuItem_Click;
            // 
            // unselectAllToolStripMenuItem
            // 
            this.unselectAllToolStripMenuItem.Name = "unselectAllToolStripMenuItem";
            this.unselectAllToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.unselectAllToolStripMenuItem.Text = "&Unselect All";
            this.unselectAllToolStripMenuItem.Click += this.unselectAllToolStripMenuItem_Click;
            // 
            // trackedHeader
            // 
            this.trackedHeader.AutoSize = true;
            this.trackedHeader.ContextMenuStrip = this.selectMenu;
            this.trackedHeader.Location = new System.Drawing.Point(286, 3);
            this.trackedHeader.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.trackedHeader.MaximumSize = new System.Drawing.Size(51, 0);
            this.trackedHeader.MinimumSize = new System.Drawing.Size(51, 0);
            this.trackedHeader.Name = "trackedHeader";
            this.trackedHeader.Size = new System.Drawing.Size(51, 13);
            this.trackedHeader.TabIndex = 6;
            this.trackedHeader.Text = "Tracked";
            // 
            // usedHeader
            // 
            this.usedHeader.AutoSize = true;
            this.usedHeader.ContextMenuStrip = this.selectMenu;
            this.usedHeader.Location = new System.Drawing.Point(337, 3);
            this.usedHeader.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.usedHeader.MaximumSize = new System.Drawing.Size(51, 0);
            this.usedHeader.MinimumSize = new System.Drawing.Size(51, 0);
            this.usedHeader.Name = "usedHeader";
            this.usedHeader.Size = new System.Drawing.Size(51, 13);
            this.usedHeader.TabIndex = 7;
            this.usedHeader.Text = "Used";
            this.usedHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // satelliteData1
            // 
            this.satelliteData1.AutoSize = true;
            this.satelliteData1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.satelliteData1.Azimuth = 0;
            this.satelliteData1.Elevation = 0;
            this.satelliteData1.Id = 1;
            this.satelliteData1.Index = 1;
            this.satelliteData1.InView = false;
            this.satelliteData1.Location = new System.Drawing.Point(0, 19);
            this.satelliteData1.Margin = new System.Windows.Forms.Padding(0);
            this.satelliteData1.Name = "satelliteData1";
            this.satelliteData1.ReadOnly = false;
            this.satelliteData1.Size = new System.Drawing.Size(388, 26);
            this.satelliteData1.SNR = 0;
            this.satelliteData1.TabIndex = 2;
            this.satelliteData1.Tracked = false;
            this.satelliteData1.Used = false;
            // 
            // statusPanel
            // 
            this.statusPanel.Controls.Add(this.enabledLabel);
            this.statusPanel.Controls.Add(this.label18);
            this.statusPanel.Controls.Add(this.inViewLabel);
            this.statusPanel.Controls.Add(this.label19);
            this.statusPanel.Controls.Add(this.usedLabel);
            this.statusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusPanel.Location = new System.Drawing.Point(3, 48);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Size = new System.Drawing.Size(385, 25);
            this.statusPanel.TabIndex = 3;
            // 
            // enabledLabel
            // 
            this.enabledLabel.AutoSize = true;
            this.enabledLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.enabledLabel.Location = new System.Drawing.Point(0, 0);
            this.enabledLabel.Margin = new System.Windows.Forms.Padding(3);
            this.enabledLabel.Name = "enabledLabel";
            this.enabledLabel.Size = new System.Drawing.Size(46, 13);
            this.enabledLabel.TabIndex = 7;
            this.enabledLabel.Text = "Enabled";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Dock = System.Windows.Forms.DockStyle.Right;
            this.label18.Location = new System.Drawing.Point(280, 0);
            this.label18.Margin = new System.Windows.Forms.Padding(3);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(44, 13);
            this.label18.TabIndex = 4;
            this.label18.Text = "In view:";
            // 
            // inViewLabel
            // 
            this.inViewLabel.AutoSize = true;
            this.inViewLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.inViewLabel.Location = new System.Drawing.Point(324, 0);
            this.inViewLabel.Margin = new System.Windows.Forms.Padding(3);
            this.inViewLabel.Name = "inViewLabel";
            this.inViewLabel.Size = new System.Drawing.Size(13, 13);
            this.inViewLabel.TabIndex = 5;
            this.inViewLabel.Text = "0";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Dock = System.Windows.Forms.DockStyle.Right;
            this.label19.Location = new System.Drawing.Point(337, 0);
            this.label19.Margin = new System.Windows.Forms.Padding(3);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(35, 13);
            this.label19.TabIndex = 6;
            this.label19.Text = "Used:";
            // 
            // usedLabel
            // 
            this.usedLabel.AutoSize = true;
            this.usedLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.usedLabel.Location = new System.Drawing.Point(372, 0);
            this.usedLabel.Margin = new System.Windows.Forms.Padding(3);
            this.usedLabel.Name = "usedLabel";
            this.usedLabel.Size = new System.Drawing.Size(13, 13);
            this.usedLabel.TabIndex = 8;
            this.usedLabel.Text = "0";
            // 
            // SatelliteList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.satsPanel);
            this.Name = "SatelliteList";
            this.Size = new System.Drawing.Size(413, 325);
            this.satsPanel.ResumeLayout(false);
            this.satsPanel.PerformLayout();
            this.satsHeader.ResumeLayout(false);
            this.satsHeader.PerformLayout();
            this.selectMenu.ResumeLayout(false);
            this.statusPanel.ResumeLayout(false);
            this.statusPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Lets owners bracket many SetSat calls in one layout pass through the interface.
        /// </summary>
        void ISatelliteList.SuspendLayout()
        {
            this.SuspendLayout();
        }

        void ISatelliteList.ResumeLayout()
        {
            this.ResumeLayout();
        }
    }
}
