using System;
namespace virtIO
{
    class SWPanel : IOPanel, IOPanel.IDIPanel
    {
        public delegate void SwValueChangedEvent(int id, bool value);
        public event SwValueChangedEvent ValueChanged;

        private SWControl[] controls;
        private EventHandler swChangedEvent;
        private System.ComponentModel.IContainer components;

        public SWPanel() : base() {
            InitializeComponent();

            controls = new SWControl[] { };
            swChangedEvent = new EventHandler(SWValueChanged);

            SetControls(controls);
            MaxCountChanged += new CountEventHandler(SWPanel_MaxCountChanged);
        }

        private void SWPanel_MaxCountChanged(int newCount)
        {
            if (newCount != controls.Length)
            {
                controls = new SWControl[newCount];
                for (int i = 0; i < newCount; i++)
                {
                    controls[i] = new SWControl();
                    controls[i].Value = false;
                    controls[i].ID = i;

                    controls[i].ValueChanged += swChangedEvent;
                }
                SetControls(controls);
            }
        }

        
        public bool GetValue(int idx)
        {
            return (idx >= 0 && idx < controls.Length) ? controls[idx].Value : false;
        }

        public void SetValue(int idx, bool value)
        {
            if (idx >= 0 && idx < controls.Length)
                controls[idx].Value = value;
        }

        private void SWValueChanged(object sender, EventArgs e)
        {
            SWControl control = (SWControl)sender;
            if (ValueChanged != null) {
                ValueChanged(control.ID, control.Value);
            }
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
