namespace virtIO
{
    class AOPanel : IOPanel
    {
        private AOutControl[] controls;
        private System.ComponentModel.IContainer components;

        private int analogResolution = 10;

        public AOPanel() : base() {
            InitializeComponent();

            controls = new AOutControl[] { };

            SetControls(controls);
            MaxCountChanged += new CountEventHandler(AOPanel_MaxCountChanged);
        }

        private void AOPanel_MaxCountChanged(int newCount)
        {
            if (newCount != controls.Length)
            {
                controls = new AOutControl[newCount];
                for (int i = 0; i < newCount; i++)
                {
                    controls[i] = new AOutControl();

                    controls[i].AnalogResolution = analogResolution;
                    controls[i].Value = 0;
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

        public void UpdateIO() {
            foreach (AOutControl control in controls)
                control.UpdateIO();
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
                foreach (AOutControl control in controls)
                {
                    control.AnalogResolution = analogResolution;
                }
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
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "DOPanel";
            this.ResumeLayout(false);
        }
    }
}
