/*
 * Shows a row of digital outputs as indicators that are lime when on and dark green when off,
 * sized by the base panel's MaxCountChanged event. Each count change throws away the whole array,
 * builds new indicators that start off, and passes them to SetControls, so earlier values are not
 * carried over. GetValue and SetValue check the index first, and UpdateIO passes the call on to
 * every indicator.
 */
using System.Drawing;
namespace virtIO
{
    class DOPanel : IOPanel, IOPanel.IDOPanel
    {
        private DigControl[] controls;
        private System.ComponentModel.IContainer components;

        public DOPanel() : base() {
            InitializeComponent();

            controls = new DigControl[] { };

            SetControls(controls);
            MaxCountChanged += new CountEventHandler(DOPanel_MaxCountChanged);
        }

        private void DOPanel_MaxCountChanged(int newCount)
        {
            // Rebuild only when the count differs, so the same count keeps the current indicators
            // and their values.
            if (newCount != controls.Length)
            {
                controls = new DigControl[newCount];
                for (int i = 0; i < newCount; i++)
                {
                    controls[i] = new DigControl();
                    controls[i].ReadOnly = true;
                    controls[i].OnColor = Color.Lime;
                    controls[i].OffColor = Color.FromArgb(0, 64, 0);
                    controls[i].Value = false;
                }
                SetControls(controls);
            }
        }

        public bool GetValue(int idx)
        {
            // A negative or too large index, or any index while the array is empty, reads as false
            // instead of throwing.
            return (idx >= 0 && idx < controls.Length) ? controls[idx].Value : false;
        }

        public void SetValue(int idx, bool value)
        {
            if (idx >= 0 && idx < controls.Length)
                controls[idx].Value = value;
        }

        public void UpdateIO() {
            foreach (DigControl control in controls)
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.Name = "DOPanel";
            this.ResumeLayout(false);
        }
    }
}
