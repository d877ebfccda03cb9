/*
 * Gives a toggle switch for one input, with the name text drawn by the control itself. Value reads
 * and writes the switch's Checked state directly, and the switch's CheckedChanged is passed on as
 * ValueChanged with this control as the sender. Editable decides whether the switch can be used
 * and reached by Tab. A focus change on either the control or the switch triggers a repaint, so
 * the focus rectangle appears or disappears.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace virtIO
{
    class SWControl : IOControl
    {
        Font currentFont;

        private System.ComponentModel.IContainer components = null;

        public event System.EventHandler ValueChanged;
        
        string text="";
        bool editable;
        public SWControl()
        {
            InitializeComponent();
            ReservedLeft = 20;
            // The control starts with the normal font, and Editable swaps it for the highlight
            // font.
            currentFont = normalFont;
            // The switch's own focus events are handled too, because this control draws the focus
            // rectangle and must update it when only the child gains or loses focus.
            switch1.GotFocus += Switch1_GotFocus;
            switch1.LostFocus += Switch1_LostFocus;
            DoubleBuffered = true;

        }

        private void Switch1_LostFocus(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void Switch1_GotFocus(object sender, EventArgs e)
        {
           this.Invalidate();
        }

        public override bool Editable
        {
            set
            {
                editable = value;
                currentFont = (editable) ? highlightfont : normalFont;
                // A switch that is not editable is disabled and leaves the tab order, so only
                // editable inputs can be toggled.
                if (switch1 != null) switch1.Enabled = value;
                if (editable) this.TabStop = true; else this.TabStop = false;
                if (this.IsHandleCreated) { this.Invalidate(); this.Update(); }
            }
            get
            {
                return editable;
            }
        }

        [
        EditorBrowsable(EditorBrowsableState.Always),
        Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Bindable(true),
        ]
        public override string Text
        {
            set { 
                text = value;
                UpdateNeededWidth();
                this.Invalidate();
                }
            get
            {
                return text;
            }
        }

        public bool Value
        {
            set
            {
                // No field backs the value; the switch itself holds the state.
                switch1.Checked = value;
            }
            get
            {
                return switch1.Checked;
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (this.IsHandleCreated) { this.Invalidate(); this.Update(); }
        }

        private void switchWithLabel1_CheckedChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null) ValueChanged(this, e);
        }

        private void switchWithLabel1_SizeChanged(object sender, EventArgs e)
        {
            UpdateNeededWidth();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintText(e.Graphics, currentFont);
            // The rectangle is drawn around the whole client area, so a partial repaint redraws
            // the same edges.
            if(this.Focused || switch1.Focused)
            ControlPaint.DrawFocusRectangle(e.Graphics, this.ClientRectangle);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            this.Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.Invalidate();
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
            this.switch1 = new ControlLibrary.Switch();
            this.SuspendLayout();
            // 
            // switch1
            // 
            this.switch1.Checked = false;
            this.switch1.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.switch1.GradientBottom = System.Drawing.SystemColors.ControlDark;
            this.switch1.GradientTop = System.Drawing.SystemColors.ControlLight;
            this.switch1.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.switch1.Location = new System.Drawing.Point(0, 3);
            this.switch1.Name = "switch1";
            this.switch1.OffColor = System.Drawing.Color.DarkRed;
            this.switch1.OnColor = System.Drawing.Color.DarkGreen;
            this.switch1.Size = new System.Drawing.Size(15, 15);
            this.switch1.TabIndex = 3;
            this.switch1.Text = "switch1";
            this.switch1.CheckedChanged += new System.EventHandler(this.switchWithLabel1_CheckedChanged);
            // 
            // SWControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.switch1);
            this.Name = "SWControl";
            this.Size = new System.Drawing.Size(63, 20);
            this.ResumeLayout(false);

        }
        #endregion

        private ControlLibrary.Switch switch1;


    }
}
