/*
 * Shows a pool of IOControl rows in a group box, split by three counts: the first CountUsed rows
 * are enabled, rows up to CountVisible are shown but disabled, and the rest up to CountMax are
 * hidden. A derived class hands in the rows with SetControls, which lays them out with updateItems
 * and then applies the counts with UpdateVisibility. Names stored by SetName reach the rows only
 * when updateName runs. The Virtual checkbox and Override keep _override in step and make enabled
 * rows editable. SetStatus drives the two-colour LED from the low two bits of its state.
 */
using Main;
using Main.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace virtIO
{
  public partial class IOPanel : UserControl
  {
    /// <summary>
    /// Index-based access to the values and names of digital input rows.
    /// </summary>
    public interface IDIPanel
    {
      bool GetValue(int idx);
      void SetName(int idx, IODevice.IOSignalNames name);
    }
    /// <summary>
    /// Index-based access to digital output rows, which can also be written.
    /// </summary>
    public interface IDOPanel
    {
      bool GetValue(int idx);
      void SetValue(int idx, bool value);
      void SetName(int idx, IODevice.IOSignalNames name);
    }
    /// <summary>
    /// Starts as an empty array so that updateItems and UpdateVisibility can run before SetControls
    /// supplies rows.
    /// </summary>
    IOControl[] controls = new IOControl[0];
    int _count = 0;
    int visible_count = 0;
    int _max_count = 0;
    Dictionary<int, Main.Data.IODevice.IOSignalNames> names = new Dictionary<int, IODevice.IOSignalNames>();

    protected delegate void CountEventHandler(int newCount);
    protected event CountEventHandler MaxCountChanged;
    Label emptyLabel;
    string defaultName = "Item {0}";
    public string DefaultName {
      get=> defaultName;
      set
      {
        defaultName = value;
        updateName();
      }

    }
    private bool autoWidth = true;
    private int margin;
    private bool instEna_suppress = false;
    private bool _override = false;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Bindable(true), Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
    public override string Text
    {
      get => this.groupBox1.Text;
      set => this.groupBox1.Text = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
    public virtual bool AutoWidth
    {
      get => this.autoWidth;
      set => this.autoWidth = value;
    }
    public IOPanel()
    {
      InitializeComponent();
      emptyLabel = new Label();
      emptyLabel.Text = "Empty";
      emptyLabel.Visible = true;
      // Six pixels scaled for the control's DPI; it is used as the gap between rows and, halved,
      // as the outer margins.
      margin = Main.Utils.DpiScale(this, 6);

      updateItems();
    }
    /// <summary>
    /// Only stores or clears the name, so updateName must run before the rows show it; indexes
    /// outside the current rows are ignored.
    /// </summary>
    public void SetName(int idx, Main.Data.IODevice.IOSignalNames name)
    {
      if (idx < 0 || idx >= controls.Length) return; // Suppress invalid index
      // Store name
      if (name == null)
      {
        if (names.ContainsKey(idx))
        {
          names.Remove(idx);
        }
      }
      else
      {
        if (names.ContainsKey(idx))
        {
          names[idx] = name;
        }
        else
        {
          names.Add(idx, name);
        }
      }
    }

    public int CountUsed { 
      get => _count;
      set
      {
        // Values outside 0 to CountMax are dropped without notice.
        if (value >=0 && value <= _max_count)
        {
          _count = value;
          UpdateVisibility();
        }
      }
    }
    /// <summary>
    /// Set all information fields for the device
    /// </summary>
    /// <param name="visible">Visibility state (Some devices are only visible with development setting)</param>
    /// <param name="count_visible">Number of items visible (even when disabled)</param>
    /// <param name="count">Number of items that can be edited</param>
    /// <param name="virt">Virtualization Enabled</param>
    public void SetState(bool visible, int count_visible, int count, bool virt)
    {
      bool update = false;
      // If the panel is being hidden, the counts and override below are still stored, but the
      // layout is only refreshed while visible.
      if (this.Visible != visible)
      {
        this.Visible = visible;
        update = true;
      }
      if (count_visible >= 0 && count_visible <= _max_count)
      {
        visible_count = count_visible;
        update = true;
      }
      if (count <= _max_count)
      {
        _count = count;
        update = true;
      }
      if (_override != virt)
      {
        _override = virt;
        update = true;
        // Setting Checked fires instEna_CheckedChanged; it finds _override already equal, and
        // instEna_suppress keeps OverrideChanged from being raised.
        instEna_suppress = true;
        instEna.Checked = _override;
        instEna_suppress = false;
      }
      if (update & visible) UpdateVisibility();
    }

    public int CountMax { 
      get => _max_count;
      set
      {
        // This does not change _max_count; the only effect is raising MaxCountChanged with the
        // requested value.
        if (value >= 0)
        {
          MaxCountChanged?.Invoke(value);
        }
      }
    }
    public int CountVisible
    {
      get => visible_count;
      set
      {
        if (value <= _max_count)
        {
          visible_count = value;
          UpdateVisibility();
        }
      }
    }

    protected void UpdateVisibility()
    {
      // i carries across the three loops, so each row is handled once, e.g. with CountUsed 2,
      // CountVisible 5 and CountMax 8, rows 0–1 are enabled, 2–4 are shown disabled and 5–7 are
      // hidden. If CountUsed exceeds CountVisible, the second loop is skipped.
      int i = 0;
      this.SuspendLayout();
      for (; i < _count; i++)
      {
        if (!controls[i].Enabled) controls[i].Enabled = true;
        if (!controls[i].Visible) controls[i].Visible = true;
        controls[i].Editable = _override;
      }
      for (; i < visible_count; i++)
      {
        if (controls[i].Enabled) controls[i].Enabled = false;
        if (!controls[i].Visible) controls[i].Visible = true;
        controls[i].Editable = false;
      }
      for (; i < _max_count; i++)
      {
        if (controls[i].Enabled) controls[i].Enabled = false;
        if (controls[i].Visible) controls[i].Visible = false;
      }
      // Override is only offered when at least one row can be edited.
      instEna.Enabled = _count > 0;
      if (_max_count > 0)
      {
        // Height fits the shown rows plus gaps, e.g. 5 rows of 20 px with margin 6 gives 5 × 26 +
        // 6 = 136.
        listPanel.MinimumSize = new Size(listPanel.MinimumSize.Width, visible_count * (controls[0].Height + margin) + margin);
      }
      this.ResumeLayout(true);
    }
    
    protected void SetControls(IOControl[] list, int count = -1)
    {
      controls = list;
      // A negative count means the whole array is used.
      if (count < 0)
      {
        _max_count = list.Length;
      }
      else
      {
        _max_count = count;
      }
      updateItems();
      // Clamped after updateItems, so the height that updateItems set can be stale;
      // UpdateVisibility then recomputes it.
      if (_max_count < visible_count) visible_count = _max_count;
      UpdateVisibility();
    }
    public void updateItems()
    { //! Assumes that all items in controls are the same size
      Size meas = new Size(0, 0);
      listPanel.SuspendLayout();
      listPanel.Controls.Clear();
      if (controls.Length == 0)
      {
        listPanel.Controls.Add(emptyLabel);
        listPanel.MinimumSize = emptyLabel.Size;
      }
      else
      {
        // Rows are stacked from half a margin down, each row's height plus a margin below the one
        // before.
        int top = margin / 2;
        for (int i = 0; i < _max_count; i++)  // Not on list until enough items are defined
        {
          controls[i].AutoSize = autoWidth;
          controls[i].Top = top;
          if (!autoWidth) controls[i].Width = this.ClientRectangle.Width;
          listPanel.Controls.Add(controls[i]);
          top += controls[i].Height + margin;
          if (controls[i].PreferredSize.Width > meas.Width) meas.Width = controls[i].PreferredSize.Width;
        }
        // Width is taken from the widest preferred row width; height is from the visible rows
        // only.
        listPanel.MinimumSize = new Size(meas.Width + this.Padding.Horizontal, visible_count * (controls[0].Height + margin) + margin);
      }
      listPanel.ResumeLayout();
      listPanel.Invalidate();
      listPanel.Refresh();
    }
    public void updateName()
    {
      int maxWidth = 0;
      listPanel.SuspendLayout();
      if (controls.Length != 0)
      {
        // Only rows up to CountVisible are renamed, so raising CountVisible later needs another
        // updateName.
        for (int i = 0; i < visible_count; i++)
        {
          if (names.ContainsKey(i))
          {
            controls[i].Text = names[i].GetName();
            if (controls[i] is IOControl) controls[i].ToolTip = names[i].GetToolTip();
          }
          else
          {
            // The default pattern gets a 1-based number, e.g. index 2 with "Item {0}" becomes
            // "Item 3"; the tooltip then repeats that text.
            controls[i].Text = string.Format(defaultName,i+1);
            if (controls[i] is IOControl) controls[i].ToolTip = controls[i].Text;
          }
          controls[i].AutoSize = autoWidth;
          if (controls[i].PreferredSize.Width > maxWidth) maxWidth = controls[i].PreferredSize.Width;
        }
        listPanel.MinimumSize = new Size(maxWidth + this.Padding.Horizontal, visible_count * (controls[0].Height + margin) + margin);
      }
      listPanel.ResumeLayout();
      listPanel.Invalidate();
      listPanel.Refresh();
    }

    private void instEna_CheckedChanged(object sender, EventArgs e)
    {
      Override = instEna.Checked;
      OnOverrideChanged();
    }

    public bool Override 
    { 
      get => _override; 
      set
      {
        if (_override != value)
        {
          _override = value;
          instEna_suppress = true;
          instEna.Checked = _override;
          instEna_suppress = false;
          UpdateVisibility();
        }
      }
    }

    public event EventHandler OverrideChanged;

    public void SetStatus(int state, string msg)
    {
      // Calls from other threads are queued onto the UI thread and this call returns without
      // waiting.
      if (this.InvokeRequired)
      {
        this.BeginInvoke((Action)(() => SetStatus(state, msg)));
        return;
      }

      // State 0 hides the LED; bit 1 lights LedOn1 and bit 2 lights LedOn2, so 3 lights both.
      if (state==0)
      {
        statusLed.Visible = false;
      }
      else
      {
        statusLed.LedOn1 = (state & 1) == 1;
        statusLed.LedOn2 = (state & 2) == 2;
        statusLed.Text = msg;
        statusLed.Visible = true;
      }
    }

    protected void OnOverrideChanged()
    {
      if (!instEna_suppress) OverrideChanged?.Invoke(this, EventArgs.Empty);
    }
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Half a margin on each side gives a full margin between neighbouring panels.
      this.Margin = new Padding(margin / 2);
      listPanel.Margin = new Padding(margin / 2);
      groupBox1.Margin=  new Padding(margin / 2);
      // Layout runs again here because DPI-dependent sizes may differ from those at construction.
      updateItems();
      UpdateVisibility();
    }
    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      // With AutoWidth on, rows size themselves; otherwise each row is stretched to the list
      // panel's inner width minus its own padding.
      if (!autoWidth)
      {
        this.SuspendLayout();
        for (int i = 0; i < controls.Length; i++)
        {
          if (controls[i] != null) controls[i].Width = listPanel.ClientRectangle.Width - controls[i].Padding.Horizontal;
        }
        this.ResumeLayout();
      }
    }
  }
}
