/*
 * One entry of the main window's module list: a check box with the module's name that shows or
 * hides its window, and small indicators for the state its BaseForm reports through StatusChanged
 * (log, monitor, virtual, pending data and the module status colour). The entry is greyed while
 * the form is disabled. Status changes may come from the MQTT thread and are shown on the UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Main.Controls.Containers {
  public class ModuleItem : UserControl {
    public delegate void CheckedChangedHandler(FormHolder menu, object lib, bool check);
    public event CheckedChangedHandler OnCheckedChanged;

    private readonly CheckBox check = new CheckBox();
    private readonly Label indicators = new Label();
    private readonly Panel status = new Panel();
    private readonly ToolTip toolTip = new ToolTip();
    private readonly Font boldFont;
    private readonly Font regularFont;
    private FormHolder holder;

    public ModuleItem() {
      status.Dock = DockStyle.Left;
      status.Width = 6;
      indicators.Dock = DockStyle.Right;
      indicators.Width = 48;
      indicators.TextAlign = ContentAlignment.MiddleRight;
      indicators.ForeColor = Color.DimGray;
      check.Dock = DockStyle.Fill;
      check.AutoEllipsis = true;
      check.CheckedChanged += (s, e) => OnCheckedChanged?.Invoke(holder, this, check.Checked);
      regularFont = check.Font;
      boldFont = new Font(regularFont, FontStyle.Bold);
      Controls.Add(check);
      Controls.Add(indicators);
      Controls.Add(status);
      Height = 22;
      Margin = new Padding(0);
    }

    public bool Checked {
      get { return check.Checked; }
      set { check.Checked = value; }
    }

    public void SetForm(FormHolder fh) {
      holder = fh;
      check.Text = fh.showName;
      toolTip.SetToolTip(check, fh.desc);
      fh.Form.StatusChanged += FormStatusChanged;
      fh.Form.FormEnabledChanged += FormStatusChanged;
      UpdateStatus();
    }

    private void FormStatusChanged() {
      if (InvokeRequired) {
        try {
          BeginInvoke(new Action(UpdateStatus));
        } catch (InvalidOperationException) {
        }
      } else {
        UpdateStatus();
      }
    }

    private static readonly Color[] statusColors = {
      Color.Transparent, Color.LimeGreen, Color.Gold, Color.Orange, Color.Red, Color.RoyalBlue
    };

    private void UpdateStatus() {
      BaseForm f = holder.Form;
      check.ForeColor = f.FormEnabled ? SystemColors.ControlText : SystemColors.GrayText;
      check.Font = f.PendingData ? boldFont : regularFont;
      indicators.Text = (f.LogEnabled ? "L" : "") + (f.MonitorEnabled || f.KeepMonitor ? " M" : "") + (f.VirtualEnabled ? " V" : "");
      status.BackColor = statusColors[(int)f.ModuleStatus];
    }
  }
}
