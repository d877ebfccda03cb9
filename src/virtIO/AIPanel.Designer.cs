using System;
using System.Drawing;
namespace virtIO
{
    class AIPanel : IOPanel
    {
        public delegate void AiValueChangedEvent(int id, int value);
        public event AiValueChangedEvent ValueChanged;

        private AIControl[] controls;
        private EventHandler aiChangedEvent;
        private System.ComponentModel.IContainer components;

        private int analogResolution = 10;

        public AIPanel() : base() {
            InitializeComponent();

            controls = new AIControl[] { };
            aiChangedEvent = new EventHandler(AIValueChanged);

            SetControls(controls);
            MaxCountChanged += new CountEventHandler(AIPanel_MaxCountChanged);
        }

        private void AIPanel_MaxCountChanged(int newCount)
        {
            if (newCount != controls.Length)
            {
                controls = new AIControl[newCount];
                for (int i = 0; i < newCount; i++)
                {
                    controls[i] = new AIControl();

                    controls[i].AnalogResolution = analogResolution;
                    controls[i].Value = 0;
                    controls[i].ID = i;

                    controls[i].ValueChanged += aiChangedEvent;
                }
                SetControls(controls);
            }
        }

        public int GetValue(int idx) {
            if (idx >= 0 && idx < controls.Length)
                return controls[idx].Value;

            return 0;
        }

        public void SetValue(int idx, int value) {
            if (idx >= 0 && idx < controls.Length)
                controls[idx].Value = value;
        }

        public int AnalogResolution
        {
            get
            {
                return analogResolution;
            }
            set
            {
                analogResolution = value;
                foreach (AIControl control in controls)
                {
                    control.AnalogResolution = analogResolution;
                }
            }
        }

        private void AIValueChanged(object sender, EventArgs e)
        {
            AIControl control = (AIControl)sender;
            if (ValueChanged != null)
            {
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.Name = "AIPanel";
            this.ResumeLayout(false);
        }
    }
}
