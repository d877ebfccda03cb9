/*
 * Shows one analog output as a progress bar, a numeric label and a name label. Callers store a raw
 * 16-bit reading through Value, or a reading at the chosen resolution through ScaledValue. Nothing
 * changes on screen until UpdateIO copies the stored value to the bar and the label, and the
 * numeric label shows the value shifted down to AnalogResolution bits.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace virtIO
{
    class AOControl : IOControl
    {
        int resolution = 10;
        int internalRes = 16;
        /// <summary>
        /// The last value pushed to the bar. It starts at -1, which can never match a value set
        /// through Value, so the first UpdateIO always draws.
        /// </summary>
        int old_value = -1;

        int _value;
        bool highlight;

        private System.ComponentModel.IContainer components = null;

        public AOControl()
        {
            InitializeComponent();
            // This runs after InitializeComponent, so it replaces the designer's 4096; with
            // internalRes at 16 the bar spans 0 to 65535.
            valueBar.Maximum = (1 << internalRes) - 1;
            this.TabStop = false;
            updateNeededWidth();
        }

        public override bool Editable
        {
            set
            {
                highlight = value;
                if (nameLabel != null) nameLabel.Font = (highlight) ? highlightfont : normalFont;
            }
            get
            {
                return highlight;
            }
        }

        public int AnalogResolution
        {
            set
            {
                // A resolution outside 8 to internalRes is ignored without error, and the old
                // resolution stays.
                if (value >= 8 && value <= internalRes)
                {
                    resolution = value;
                    updateMode();
                }
            }
            get
            {
                return resolution;
            }
        }

        void updateMode()
        {
            old_value = -1;
            UpdateIO();
        }

        protected void updateNeededWidth()
        {
            NeededWidth = nameLabel.Left + nameLabel.Width;
        }

        [
        EditorBrowsable(EditorBrowsableState.Always),
        Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Bindable(true),
        ]
        public override string Text
        {
            set
            {
                nameLabel.Text = value;
                updateNeededWidth();
                
            }
            get
            {
                return nameLabel.Text;
            }
        }

        public int Value
        {
            set
            {
                // Clamps to the bar's range, so -5 stores 0 and 70000 stores 65535.
                if (value < 0)
                {
                    _value = 0;
                    return;
                }
                if (value > valueBar.Maximum)
                {
                    _value = valueBar.Maximum;
                    return;
                }
                _value = value;
            }
            get
            {
                return _value;
            }
        }

        public int ScaledValue
        {
            set
            {
                // Shifts the reading up to 16 bits. At resolution 10 the shift is 6, so 1023
                // stores 65472 and reading it back gives 1023 again. Results above 65535 are cut
                // to 65535.
                _value = value << (internalRes - resolution);
                if (_value > (1 << internalRes) - 1) _value = (1 << internalRes) - 1;
            }
            get
            {
                return _value >> (internalRes - resolution);
            }
        }



        public void UpdateIO()
        {

            if (old_value != _value) {
                old_value = _value;
                // The bar is first set one step off the target and then to the target. At the
                // maximum the step goes down instead, because one above would be outside the bar's
                // range and the ProgressBar setter would throw.
                if (_value < valueBar.Maximum)
                {
                    valueBar.Value = _value+1;
                    
                }
                else
                {
                    valueBar.Value = _value - 1;
                }

                valueBar.Value = _value;
                // Shows the scaled reading; for example, 65535 at resolution 10 appears as 1023.
                valueLabel.Text = ((_value >> (internalRes - resolution)).ToString());
                
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.valueBar = new System.Windows.Forms.ProgressBar();
            this.valueLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // toolTipControl
            // 
            this.toolTipControl.ShowAlways = true;
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(190, 3);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(35, 13);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Name";
            // 
            // valueBar
            // 
            this.valueBar.Location = new System.Drawing.Point(3, 3);
            this.valueBar.Maximum = 4096;
            this.valueBar.Name = "valueBar";
            this.valueBar.Size = new System.Drawing.Size(137, 13);
            this.valueBar.TabIndex = 1;
            // 
            // valueLabel
            // 
            this.valueLabel.Location = new System.Drawing.Point(146, 3);
            this.valueLabel.Name = "valueLabel";
            this.valueLabel.Size = new System.Drawing.Size(38, 14);
            this.valueLabel.TabIndex = 2;
            this.valueLabel.Text = "0";
            // 
            // AOControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.valueLabel);
            this.Controls.Add(this.valueBar);
            this.Controls.Add(this.nameLabel);
            this.Name = "AOControl";
            this.Size = new System.Drawing.Size(228, 20);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Label nameLabel;
        private ProgressBar valueBar;
        private Label valueLabel;


    }
}
