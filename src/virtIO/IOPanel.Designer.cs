namespace virtIO
{
  partial class IOPanel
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
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.listPanel = new System.Windows.Forms.Panel();
      this.statusLed = new global::ControlLibrary.BiLedWithLabel();
      this.instEna = new System.Windows.Forms.CheckBox();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.AutoSize = true;
      this.groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.groupBox1.Controls.Add(this.listPanel);
      this.groupBox1.Controls.Add(this.statusLed);
      this.groupBox1.Controls.Add(this.instEna);
      this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBox1.Location = new System.Drawing.Point(0, 0);
      this.groupBox1.MinimumSize = new System.Drawing.Size(80, 0);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(80, 75);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "IO tests";
      // 
      // listPanel
      // 
      this.listPanel.AutoSize = true;
      this.listPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.listPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.listPanel.Location = new System.Drawing.Point(3, 36);
      this.listPanel.MinimumSize = new System.Drawing.Size(10, 20);
      this.listPanel.Name = "listPanel";
      this.listPanel.Size = new System.Drawing.Size(74, 20);
      this.listPanel.TabIndex = 1;
      // 
      // statusLed
      // 
      this.statusLed.AutoSize = true;
      this.statusLed.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.statusLed.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.statusLed.LedOn1 = false;
      this.statusLed.LedOn2 = false;
      this.statusLed.Location = new System.Drawing.Point(3, 56);
      this.statusLed.Name = "statusLed";
      this.statusLed.OffColor = System.Drawing.Color.Black;
      this.statusLed.OnColorA = System.Drawing.Color.DarkRed;
      this.statusLed.OnColorAB = System.Drawing.Color.Orange;
      this.statusLed.OnColorB = System.Drawing.Color.DarkGreen;
      this.statusLed.Size = new System.Drawing.Size(74, 16);
      this.statusLed.TabIndex = 0;
      this.statusLed.Text = "OK";
      this.statusLed.ToolTip = "";
      this.statusLed.Visible = false;
      // 
      // instEna
      // 
      this.instEna.Dock = System.Windows.Forms.DockStyle.Top;
      this.instEna.Location = new System.Drawing.Point(3, 16);
      this.instEna.Name = "instEna";
      this.instEna.Size = new System.Drawing.Size(74, 20);
      this.instEna.TabIndex = 0;
      this.instEna.Text = "Virtual";
      this.instEna.CheckedChanged += new System.EventHandler(this.instEna_CheckedChanged);
      // 
      // IOPanel
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.Controls.Add(this.groupBox1);
      this.MinimumSize = new System.Drawing.Size(40, 30);
      this.Name = "IOPanel";
      this.Size = new System.Drawing.Size(80, 75);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
    protected System.Windows.Forms.GroupBox groupBox1;
    protected System.Windows.Forms.CheckBox instEna;
    private ControlLibrary.BiLedWithLabel statusLed;
    private System.Windows.Forms.Panel listPanel;
  }
}
