/*
 * Design-time behavior for CollapsePanel: only its ContentsPanel is exposed for editing in the
 * designer, while the outer control refuses children, drag-overs and toolbox drops.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Flobbster.Windows.Forms;

namespace Main.Controls.Basic {
  public class CollapsePanelControlDesigner : ParentControlDesigner {
    public override void Initialize(IComponent component) {
      base.Initialize(component);

      Panel cp = ((CollapsePanel)this.Control).ContentsPanel;
      EnableDesignMode(cp, "ContentsPanel");
    }

    public override bool CanParent(Control control) {
      return false;
    }

    protected override void OnDragOver(DragEventArgs de) {
      de.Effect = DragDropEffects.None;
    }

    /// <summary>
    /// Returning null means a toolbox item dropped here creates no component.
    /// </summary>
    protected override IComponent[] CreateToolCore(ToolboxItem tool, int x, int y, int width, int height, bool hasLocation, bool hasSize) {
      return null;
    }
  }
}
