namespace Main.Controls.Containers
{
    partial class BaseForm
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
            this.keepMonitorCheck = new System.Windows.Forms.CheckBox();
            this.baseTopPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.baseTopPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // keepMonitorCheck
            // 
            this.keepMonitorCheck.AutoSize = true;
            this.keepMonitorCheck.Dock = System.Windows.Forms.DockStyle.Top;
            this.keepMonitorCheck.Location = new System.Drawing.Point(3, 3);
            this.keepMonitorCheck.Name = "keepMonitorCheck";
            this.keepMonitorCheck.Size = new System.Drawing.Size(135, 17);
            this.keepMonitorCheck.TabIndex = 0;
            this.keepMonitorCheck.Text = "Background monitoring";
            this.keepMonitorCheck.UseVisualStyleBackColor = true;
            this.keepMonitorCheck.CheckedChanged += new System.EventHandler(this.keepMonitorCheck_CheckedChanged);
            // 
            // baseTopPanel
            // 
            this.baseTopPanel.AutoSize = true;
            this.baseTopPanel.Controls.Add(this.keepMonitorCheck);
            this.baseTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.baseTopPanel.Location = new System.Drawing.Point(0, 0);
            this.baseTopPanel.Name = "baseTopPanel";
            this.baseTopPanel.Size = new System.Drawing.Size(800, 23);
            this.baseTopPanel.TabIndex = 1;
            // 
            // BaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.baseTopPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BaseForm";
            this.Activated += new System.EventHandler(this.BaseForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseForm_FormClosing);
            this.Load += new System.EventHandler(this.BaseForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BaseForm_KeyDown);
            this.baseTopPanel.ResumeLayout(false);
            this.baseTopPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox keepMonitorCheck;
        private System.Windows.Forms.FlowLayoutPanel baseTopPanel;
    }
}
