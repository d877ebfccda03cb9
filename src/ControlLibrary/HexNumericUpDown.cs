/*
 * Extends NumericUpDown so that, in hexadecimal mode, the shown text comes from a configurable
 * format string.
 */
using System.Windows.Forms;

namespace ControlLibrary
{
    public class HexNumericUpDown : NumericUpDown
    {
        private string hexFormat = "0x{0:X4}";

        public string HexFormat
        {
            get => hexFormat;
            set
            {
                hexFormat = value;
                // Redraws the text immediately, so the new format shows without waiting for a
                // value change.
                UpdateEditText();
            }
        }

        protected override void UpdateEditText()
        {
            if (Hexadecimal)
            {
                // The value is truncated to int before formatting. With the default format, 255
                // shows as 0x00FF.
                Text = string.Format(hexFormat, (int)Value);
            }
            else
            {
                base.UpdateEditText();
            }
        }
    }
}
