using System;
namespace virtIO
{
    public class DIPanel : IOPanel, IOPanel.IDIPanel
    {
        public delegate void DiValueChangedEvent(int id, bool value);
        public event DiValueChangedEvent ValueChanged;

        private DigControl[] controls;
        private EventHandler diChangedEvent;
        private System.ComponentModel.IContainer components;

        private int ignition = -1;

        public DIPanel() : base() {
            InitializeComponent();

            diChangedEvent = new EventHandler(DIValueChanged);
            controls = new DigControl[] { };
           
            SetControls(controls);
            MaxCountChanged += new CountEventHandler(DIPanel_MaxCountChanged);
        }

        private void DIPanel_MaxCountChanged(int newCount)
        {
            if (newCount != controls.Length)
            {
                controls = new DigControl[newCount];
                for (int i = 0; i < newCount; i++)
                {
                    controls[i] = new DigControl();
                    controls[i].ReadOnly = false;
                    controls[i].Value = false;
                    controls[i].ID = i;

                    controls[i].ValueChanged += diChangedEvent;
                }
                if (ignition >= newCount) ignition = -1;
                else if (ignition >= 0) controls[ignition].Ignition = true;
                SetControls(controls);
            }
        }

        public int Ignition
        {
            get { return ignition; }
            set
            {
                if (ignition != value && value >= -1 && value < this.CountMax)
                {
                    if (ignition >= 0) controls[ignition].Ignition = false;
                    ignition = value;
                    if (ignition >= 0) controls[ignition].Ignition = true;
                }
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

        private void DIValueChanged(object sender, EventArgs e)
        {
            DigControl control = (DigControl)sender;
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
