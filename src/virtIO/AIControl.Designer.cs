using System;
using System.Windows.Forms;
using System.Drawing;
namespace virtIO
{
    class AIControl : IOControl
    {
        public event EventHandler ValueChanged;

        private System.ComponentModel.IContainer components;
        private TrackBar track;
        private NumericUpDown num;

        private bool editable;
        public override bool Editable
        {
            get { return editable; }
            set
            {
                editable = value;
                num.Enabled = editable;
                track.Enabled = editable;
                currentFont = editable ? highlightfont : normalFont;

                this.TabStop = editable;
                track.TabStop = editable;

                if (this.IsHandleCreated)
                {
                    this.Invalidate();
                    this.Update();
                }
            }
        }


        private int resolution = 10;
        private int internalRes = 16; // not configurable (custom logic only works for 16 bit values)
        private int _value;
        private string text = "";
        private bool do_not_update = false; // hack to avoid update loops

        private Font currentFont;

        public AIControl() : base() {
            InitializeComponent();

            track.Maximum = (1 << internalRes) - 1;

            currentFont = normalFont;

            this.ReservedLeft = 175;
            this.FixedHeight = 20; // fixed height, because of the numericupdown control
            this.track.Width = Main.Utils.DpiScale(this, 110);
            this.num.Width = Main.Utils.DpiScale(this, 57);
            updateMode();
        }

        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Bindable(true)]
        public override string Text
        {
            get { return text; }
            set
            {
                text = value;
                this.UpdateNeededWidth();
                this.Invalidate();
            }
        }

        public int Value
        {
            get { return _value; }
            set
            {
                if (value < 1 << internalRes) {
                    _value = value;
                    track.Value = value;
                    do_not_update = true;
                    num.Value = _value >> (internalRes - resolution);
                    do_not_update = false;
                }
            }
        }

        public int ScaledValue
        {
            get { return _value >> (internalRes - resolution); }
            set
            {
                _value = value << (internalRes - resolution);
                if (_value > (1 << internalRes) - 1) _value = (1 << internalRes) - 1;
                track.Value = _value;
                num.Value = _value >> (internalRes - resolution);
            }
        }

        public int AnalogResolution {
            get { return resolution; }
            set {
                if (value >= 8 && value <= internalRes) {
                    resolution = value;
                    updateMode();
                }
            }
        }

        protected override void OnEnabledChanged(EventArgs e) {
            base.OnEnabledChanged(e);
            track.Enabled = editable;
            num.Enabled = editable;
            if (this.IsHandleCreated) {
                this.Invalidate();
                this.Update();
            }
        }

        void updateMode() {
            do_not_update = true;
            num.Maximum = (1 << resolution) - 1;
            num.Value = _value >> (internalRes - resolution);

            track.SmallChange = 1 << (internalRes - resolution);
            do_not_update = false;
        }

        private void num_ValueChanged(object sender, EventArgs e) {
            if (!do_not_update) {
                _value = (int)num.Value << (internalRes - resolution);
                if (_value < track.Maximum)
                    track.Value = _value;
                else
                    track.Value = track.Maximum;  // to make sure the trackbar can be moved while the numeric field is open
                OnValueChange();
            }
        }

        private void track_Scroll(object sender, EventArgs e) {
            if (!do_not_update) {
                _value = track.Value;
                do_not_update = true;
                num.Value = _value >> (internalRes - resolution);
                do_not_update = false;
                OnValueChange();
            }
        }

        private void OnValueChange()
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        private void nameLabel_SizeChanged(object sender, EventArgs e)
        {
            this.UpdateNeededWidth();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintText(e.Graphics, currentFont);
        }

        private void num_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter)
                e.Handled = e.SuppressKeyPress = true;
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
            this.track = new TrackBar();
            this.num = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.track)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.num)).BeginInit();
            this.SuspendLayout();
            // 
            // track
            // 
            this.track.AutoSize = false;
            this.track.Dock = DockStyle.Left;
            this.track.Location = new Point(0, 0);
            this.track.Maximum = 4095;
            this.track.Name = "track";
            this.track.Size = new Size(120, 20);
            this.track.TabIndex = 1;
            this.track.TickFrequency = 256;
            this.track.TickStyle = TickStyle.None;
            this.track.Value = 512;
            this.track.Scroll += new EventHandler(this.track_Scroll);
            // 
            // num
            // 
            this.num.Dock = DockStyle.Left;
            this.num.Location = new Point(120, 0);
            this.num.Maximum = new decimal(new int[] { 4096, 0, 0, 0 });
            this.num.Name = "num";
            this.num.Size = new Size(60, 20);
            this.num.TabIndex = 2;
            this.num.ValueChanged += new EventHandler(this.num_ValueChanged);
            this.num.KeyDown += new KeyEventHandler(this.num_KeyDown);
            // 
            // AIControl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.num);
            this.Controls.Add(this.track);
            this.Name = "AIControl";
            this.Size = new Size(228, 20);
            ((System.ComponentModel.ISupportInitialize)(this.track)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.num)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
