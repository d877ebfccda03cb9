/*
 * Shows digital outputs as LEDs through the same IDOPanel interface as DOPanel, storing each bool
 * as the LED's integer Value of 1 or 0. The LED count follows MaxCountChanged, and each change
 * builds a fresh set of LEDs that all start at 0.
 */
using System.Drawing;
namespace virtIO
{
    class LEDPanel : IOPanel, IOPanel.IDOPanel
    {
        private LEDControl[] controls;
        private System.ComponentModel.IContainer components;

        public LEDPanel() : base() {
            InitializeComponent();

            controls = new LEDControl[] { };

            SetControls(controls);
            MaxCountChanged += new CountEventHandler(LEDPanel_MaxCountChanged);
        }

        private void LEDPanel_MaxCountChanged(int newCount)
        {
            if (newCount != controls.Length)
            {
                controls = new LEDControl[newCount];
                for (int i = 0; i < newCount; i++)
                {
                    controls[i] = new LEDControl();
                    controls[i].Value = 0;
                    // Colours alternate by index: with a count of 4, indices 0 and 2 are lime and
                    // 1 and 3 are red.
                    if (i % 2 == 0)
                        controls[i].Color = Color.Lime;
                    else
                        controls[i].Color = Color.Red;
                }
                SetControls(controls);
            }
        }

        public bool GetValue(int idx)
        {
            // Any nonzero Value counts as on, so a Value of 2 set on the LED directly reads back
            // as true.
            return (idx >= 0 && idx < controls.Length) ? controls[idx].Value != 0 : false;
        }

        public void SetValue(int idx, bool value)
        {
            // An index outside the array is silently ignored.
            if (idx >= 0 && idx < controls.Length)
                controls[idx].Value = value ? 1 : 0;
        }

        public void UpdateIO() {
            foreach (LEDControl control in controls)
                control.UpdateIO();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
