/*
 * Shows one digital output as a read-only arrow indicator beside an auto-sized name label. Value
 * only stores the state, and UpdateIO copies it to the arrow, so a caller sets Value and then
 * calls UpdateIO to show it. The needed width is recomputed whenever the label's text or size
 * changes, and Editable switches the label to the highlight font.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace virtIO
{
    class DOControl : IOControl
    {
        bool _value;
        bool highlight;

        private System.ComponentModel.IContainer components = null;

        public DOControl()
        {
            InitializeComponent();
            this.TabStop = false;
        }

        public override bool Editable
        {
            set
            {
                highlight = value;
                // The null check skips the font change if the label has not been created yet.
                if (nameLabel != null) nameLabel.Font = (highlight) ? highlightfont : normalFont;
            }
            get
            {
                return highlight;
            }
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
                // This is the same calculation as updateNeededWidth: the right edge of the
                // auto-sized label.
                NeededWidth = nameLabel.Left + nameLabel.Width;

            }
            get
            {
                return nameLabel.Text;
            }
        }

        public bool Value
        {
            set
            {
                _value = value;
                
            }
            get
            {
                return _value;
            }
        }


        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            nameLabel.Enabled = this.Enabled;
            valueBox.Enabled = this.Enabled;
        }

        public void UpdateIO()
        {

            // This is the only place the stored state reaches the screen; setting Value alone
            // changes nothing visible.
            valueBox.Checked = _value;

        }

        /// <summary>
        /// Wired to the label's SizeChanged event, so when AutoSize grows the label after a text or
        /// font change, NeededWidth is updated too.
        /// </summary>
        private void nameLabel_SizeChanged(object sender, EventArgs e)
        {
            updateNeededWidth();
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
            this.valueBox = new ControlLibrary.Arrow();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(20, 2);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(35, 13);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Name";
            this.nameLabel.SizeChanged += new System.EventHandler(this.nameLabel_SizeChanged);
            // 
            // valueBox
            // 
            this.valueBox.BackColor = System.Drawing.Color.Transparent;
            this.valueBox.Checked = false;
            this.valueBox.Location = new System.Drawing.Point(2, 2);
            this.valueBox.Name = "valueBox";
            this.valueBox.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.valueBox.OnColor = System.Drawing.Color.Lime;
            this.valueBox.ReadOnly = true;
            this.valueBox.Size = new System.Drawing.Size(16, 16);
            this.valueBox.TabIndex = 1;
            this.valueBox.TabStop = false;
            // 
            // DOControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.valueBox);
            this.Controls.Add(this.nameLabel);
            this.Name = "DOControl";
            this.Size = new System.Drawing.Size(64, 20);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Label nameLabel;
        private ControlLibrary.Arrow valueBox;


    }
}
