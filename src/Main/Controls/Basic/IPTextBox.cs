/*
 * Text box that renders its text in an 8-point monospace font.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Main.Controls.Basic {

  public class IPTextBox : TextBox {
    public IPTextBox() {
      this.Font = new Font(FontFamily.GenericMonospace, 8);
    }
  }

}
