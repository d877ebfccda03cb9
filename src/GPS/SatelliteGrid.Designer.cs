using System.Drawing;
using System.Windows.Forms;

namespace GPS
{
    partial class SatelliteGrid : ISatelliteList
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        ContextMenuStrip selectMenu;
        ToolStripMenuItem selectAllToolStripMenuItem;
        ToolStripMenuItem unselectAllToolStripMenuItem;
        Panel statusPanel;
        Label enabledLabel;
        Label label18;
        Label inViewLabel;
        Label label19;
        Label usedLabel;
        DataGridView satGrid;
        DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn dataGridViewNumericUpDownColumn1;
        DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn dataGridViewNumericUpDownColumn2;
        DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn dataGridViewNumericUpDownColumn3;
        DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn dataGridViewNumericUpDownColumn4;
        DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn satId;
        DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn satElev;
        DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn satAz;
        DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn satSnr;
        DataGridViewCheckBoxColumn satInView;
        DataGridViewCheckBoxColumn satTracked;
        DataGridViewCheckBoxColumn satUsed;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            selectMenu = new ContextMenuStrip(components);
            selectAllToolStripMenuItem = new ToolStripMenuItem();
            unselectAllToolStripMenuItem = new ToolStripMenuItem();
            statusPanel = new Panel();
            enabledLabel = new Label();
            label18 = new Label();
            inViewLabel = new Label();
            label19 = new Label();
            usedLabel = new Label();
            satGrid = new DataGridView();
            satId = new DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn();
            satElev = new DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn();
            satAz = new DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn();
            satSnr = new DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn();
            satInView = new DataGridViewCheckBoxColumn();
            satTracked = new DataGridViewCheckBoxColumn();
            satUsed = new DataGridViewCheckBoxColumn();
            dataGridViewNumericUpDownColumn1 = new DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn();
            dataGridViewNumericUpDownColumn2 = new DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn();
            dataGridViewNumericUpDownColumn3 = new DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn();
            dataGridViewNumericUpDownColumn4 = new DataGridViewNumericUpDownElements.DataGridViewNumericUpDownColumn();
            selectMenu.SuspendLayout();
            statusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)satGrid).BeginInit();
            this.SuspendLayout();
            // 
            // selectMenu
            // 
            selectMenu.Items.AddRange(new ToolStripItem[] { selectAllToolStripMenuItem, unselectAllToolStripMenuItem });
            selectMenu.Name = "selectMenu";
            selectMenu.Size = new Size(137, 48);
            // 
            // selectAllToolStripMenuItem
            // 
            selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            selectAllToolStripMenuItem.Size = new Size(136, 22);
            selectAllToolStripMenuItem.Text = "&Select All";
            selectAllToolStripMenuItem.Click += selectAllToolStripMenuItem_Click;
            // 
            // unselectAllToolStripMenuItem
            // 
            unselectAllToolStripMenuItem.Name = "unselectAllToolStripMenuItem";
            unselectAllToolStripMenuItem.Size = new Size(136, 22);
            unselectAllToolStripMenuItem.Text = "&Unselect All";
            unselectAllToolStripMenuItem.Click += unselectAllToolStripMenuItem_Click;
            // 
            // statusPanel
            // 
            statusPanel.Controls.Add(enabledLabel);
            statusPanel.Controls.Add(label18);
            statusPanel.Controls.Add(inViewLabel);
            statusPanel.Controls.Add(label19);
            statusPanel.Controls.Add(usedLabel);
            statusPanel.Dock = DockStyle.Bottom;
            statusPanel.Location = new Point(0, 300);
            statusPanel.Name = "statusPanel";
            statusPanel.Padding = new Padding(0, 3, 0, 0);
            statusPanel.Size = new Size(413, 25);
            statusPanel.TabIndex = 3;
            // 
            // enabledLabel
            // 
            enabledLabel.AutoSize = true;
            enabledLabel.Dock = DockStyle.Left;
            enabledLabel.Location = new Point(0, 3);
            enabledLabel.Margin = new Padding(3);
            enabledLabel.Name = "enabledLabel";
            enabledLabel.Size = new Size(46, 13);
            enabledLabel.TabIndex = 7;
            enabledLabel.Text = "Enabled";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Dock = DockStyle.Right;
            label18.Location = new Point(308, 3);
            label18.Margin = new Padding(3);
            label18.Name = "label18";
            label18.Size = new Size(44, 13);
            label18.TabIndex = 4;
            label18.Text = "In view:";
            // 
            // inViewLabel
            // 
            inViewLabel.AutoSize = true;
            inViewLabel.Dock = DockStyle.Right;
            inViewLabel.Location = new Point(352, 3);
            inViewLabel.Margin = new Padding(3);
            inViewLabel.Name = "inViewLabel";
            inViewLabel.Size = new Size(13, 13);
            inViewLabel.TabIndex = 5;
            inViewLabel.Text = "0";
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Dock = DockStyle.Right;
            label19.Location = new Point(365, 3);
            label19.Margin = new Padding(3);
            label19.Name = "label19";
            label19.Size = new Size(35, 13);
            label19.TabIndex = 6;
            label19.Text = "Used:";
            // 
            // usedLabel
            // 
            usedLabel.AutoSize = true;
            usedLabel.Dock = DockStyle.Right;
            usedLabel.Location = new Point(400, 3);
            usedLabel.Margin = new Padding(3);
            usedLabel.Name = "usedLabel";
            usedLabel.Size = new Size(13, 13);
            usedLabel.TabIndex = 8;
            usedLabel.Text = "0";
            // 
            // satGrid
            // 
            satGrid.AllowUserToAddRows = false;
            satGrid.AllowUserToDeleteRows = false;
            satGrid.AllowUserToResizeRows = false;
            satGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            satGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            satGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            satGrid.Columns.AddRange(new DataGridViewColumn[] { satId, satElev, satAz, satSnr, satInView, satTracked, satUsed });
            satGrid.Dock = DockStyle.Fill;
            satGrid.EditMode = DataGridViewEditMode.EditOnEnter;
            satGrid.Location = new Point(0, 0);
            satGrid.Name = "satGrid";
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.Padding = new Padding(16, 0, 16, 0);
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            satGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            satGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            satGrid.RowTemplate.Height = 24;
            satGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            satGrid.ShowEditingIcon = false;
            satGrid.Size = new Size(413, 300);
            satGrid.TabIndex = 6;
            satGrid.CellPainting += satGrid_CellPainting;
            satGrid.CellValueChanged += satGrid_CellValueChanged;
            satGrid.ColumnHeaderMouseClick += satGrid_ColumnHeaderMouseClick;
            satGrid.CurrentCellDirtyStateChanged += satGrid_CurrentCellDirtyStateChanged;
            satGrid.DataBindingComplete += satGrid_DataBindingComplete;
            // 
            // satId
            // 
            satId.DataPropertyName = "SvId";
            satId.HeaderText = "SVID";
            satId.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            satId.Name = "satId";
            satId.Resizable = DataGridViewTriState.True;
            // 
            // satElev
            // 
            satElev.DataPropertyName = "Elevation";
            satElev.HeaderText = "Elev";
            satElev.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
            satElev.Minimum = new decimal(new int[] { 90, 0, 0, int.MinValue });
            satElev.Name = "satElev";
            satElev.Resizable = DataGridViewTriState.True;
            // 
            // satAz
            // 
            satAz.DataPropertyName = "Az";
            satAz.HeaderText = "Az";
            satAz.Maximum = new decimal(new int[] { 359, 0, 0, 0 });
            satAz.Name = "satAz";
            satAz.Resizable = DataGridViewTriState.True;
            // 
            // satSnr
            // 
            satSnr.DataPropertyName = "SNR";
            satSnr.HeaderText = "SNR";
            satSnr.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            satSnr.Name = "satSnr";
            satSnr.Resizable = DataGridViewTriState.True;
            // 
            // satInView
            // 
            satInView.DataPropertyName = "InView";
            satInView.FlatStyle = FlatStyle.System;
            satInView.HeaderText = "In view";
            satInView.Name = "satInView";
            // 
            // satTracked
            // 
            satTracked.DataPropertyName = "Tracked";
            satTracked.FlatStyle = FlatStyle.System;
            satTracked.HeaderText = "Tracked";
            satTracked.Name = "satTracked";
            // 
            // satUsed
            // 
            satUsed.DataPropertyName = "Used";
            satUsed.FlatStyle = FlatStyle.System;
            satUsed.HeaderText = "Used";
            satUsed.Name = "satUsed";
            // 
            // dataGridViewNumericUpDownColumn1
            // 
            dataGridViewNumericUpDownColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewNumericUpDownColumn1.DataPropertyName = "SvId";
            dataGridViewNumericUpDownColumn1.HeaderText = "SVID";
            dataGridViewNumericUpDownColumn1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            dataGridViewNumericUpDownColumn1.Name = "dataGridViewNumericUpDownColumn1";
            dataGridViewNumericUpDownColumn1.Resizable = DataGridViewTriState.True;
            dataGridViewNumericUpDownColumn1.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewNumericUpDownColumn2
            // 
            dataGridViewNumericUpDownColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewNumericUpDownColumn2.DataPropertyName = "Elevation";
            dataGridViewNumericUpDownColumn2.HeaderText = "Elev";
            dataGridViewNumericUpDownColumn2.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
            dataGridViewNumericUpDownColumn2.Minimum = new decimal(new int[] { 90, 0, 0, int.MinValue });
            dataGridViewNumericUpDownColumn2.Name = "dataGridViewNumericUpDownColumn2";
            dataGridViewNumericUpDownColumn2.Resizable = DataGridViewTriState.True;
            dataGridViewNumericUpDownColumn2.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewNumericUpDownColumn3
            // 
            dataGridViewNumericUpDownColumn3.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewNumericUpDownColumn3.DataPropertyName = "Az";
            dataGridViewNumericUpDownColumn3.HeaderText = "Az";
            dataGridViewNumericUpDownColumn3.Maximum = new decimal(new int[] { 359, 0, 0, 0 });
            dataGridViewNumericUpDownColumn3.Name = "dataGridViewNumericUpDownColumn3";
            dataGridViewNumericUpDownColumn3.Resizable = DataGridViewTriState.True;
            dataGridViewNumericUpDownColumn3.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // dataGridViewNumericUpDownColumn4
            // 
            dataGridViewNumericUpDownColumn4.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewNumericUpDownColumn4.DataPropertyName = "SNR";
            dataGridViewNumericUpDownColumn4.HeaderText = "SNR";
            dataGridViewNumericUpDownColumn4.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            dataGridViewNumericUpDownColumn4.Name = "dataGridViewNumericUpDownColumn4";
            dataGridViewNumericUpDownColumn4.Resizable = DataGridViewTriState.True;
            dataGridViewNumericUpDownColumn4.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // SatelliteGrid
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(satGrid);
            Controls.Add(statusPanel);
            Name = "SatelliteGrid";
            Size = new Size(413, 325);
            selectMenu.ResumeLayout(false);
            statusPanel.ResumeLayout(false);
            statusPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)satGrid).EndInit();
            this.ResumeLayout(false);

        }

        void ISatelliteList.SuspendLayout()
        {
            SuspendLayout();
        }

        void ISatelliteList.ResumeLayout()
        {
            ResumeLayout();
        }
        #endregion
    }
}
