/*
 * Sorts feature windows into a fixed set of named groups. CreateGroups must run once first,
 * building one FormGroup per GroupType value in a static dictionary. CreateForm then wraps a
 * window in a FormHolder, files it in its group's sorted set and in the caller's list, and hooks
 * the caller's handler to the holder's module. Within a group, holders are ordered by display
 * name, with "Insight!" placed first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Main.Controls.Containers {
  public enum GroupType {
    Unknown = 0,
    Core = 1,
    Communication = 2,
    Network = 3,
    Sensors = 4,
  }

  public class FormGroup {
    public string name;
    public SortedSet<FormHolder> forms;

    /// <summary>
    /// Values outside the declared members fall to "Undefined"; CreateGroups only passes declared
    /// ones.
    /// </summary>
    private string GroupName(GroupType gr) {
      switch (gr) {
      case GroupType.Unknown: return "Unknown";
      case GroupType.Core: return "Core";
      case GroupType.Communication: return "Communication";
      case GroupType.Network: return "Network";
      case GroupType.Sensors: return "Sensors";
      default: return "Undefined";
      }
    }
    private FormGroup(GroupType gr) {
      name = GroupName(gr);
      forms = new SortedSet<FormHolder>();
    }

    private static Dictionary<GroupType, FormGroup> groups = new Dictionary<GroupType, FormGroup>();
    public static Dictionary<GroupType, FormGroup>.ValueCollection Groups {
      get { return groups.Values; }
    }
    /// <summary>
    /// Calling this a second time throws, since Dictionary.Add rejects keys already present.
    /// </summary>
    public static void CreateGroups() {
      foreach (GroupType gr in Enum.GetValues(typeof(GroupType))) {
        FormGroup fg = new FormGroup(gr);
        groups.Add(gr, fg);
      }
    }
    public static void CreateForm(List<FormHolder> forms, GroupType group, string name, string showName, string desc, BaseForm form, ModuleItem.CheckedChangedHandler OnCheckedChanged) {
      FormGroup fg = null;
      // A group missing from the dictionary falls back to Unknown; if even that is absent, as
      // before CreateGroups runs, the window is silently dropped.
      if (!groups.TryGetValue(group, out  fg)) {
        if (!groups.TryGetValue(GroupType.Unknown, out fg))
          return;
      }
      FormHolder fh = new FormHolder(name, showName, desc, fg, form);
      fh.Module.OnCheckedChanged += OnCheckedChanged;
      // A holder whose showName compares equal to one already in the set is ignored by the sorted
      // set but still added to the list below.
      fg.forms.Add(fh);
      forms.Add(fh);
    }
  }

  public class FormHolder : IComparable<FormHolder> {
    public BaseForm Form;
    public string name;
    public string desc;
    public string showName;
    public FormGroup group;
    public ModuleItem Module;
    public bool New;
    public FormHolder(string name, string showName, string desc, FormGroup group, BaseForm form) {
      this.name = name;
      this.desc = desc;
      this.Form = form;
      this.group = group;
      // A null showName falls back to the internal name.
      if (showName == null)
        this.showName = name;
      else
        this.showName = showName;
      this.Module = new ModuleItem();
      this.Module.SetForm(this);
      this.New = true;
    }

    public int CompareTo(FormHolder other) {
      if (showName.Equals("Insight!")) return (other != null && other.showName.Equals("Insight!")) ? 0 : -1;
      if (other == null) return 1;
      if (other.showName.Equals("Insight!")) return 1;
      return showName.CompareTo(other.showName);
    }

    public override string ToString() {
      return "FormHolder : " + name;
    }
  }
}
