/*
 * A Windows Forms row control that edits one satellite's id, elevation, azimuth and SNR, with
 * check boxes for in view, tracking and used. The check box handlers keep three rules: used
 * implies tracking and in view, tracking implies in view, and leaving view clears both. Each real
 * change of in view or used adjusts static counters that all rows share, both overall and on the
 * row's SatelliteType, and raises an event so a host can show the totals.
 */
using System;
using System.Windows.Forms;

namespace GPS
{
    class SatelliteData : UserControl
    {
        /// <summary>
        /// Only the five static instances exist because the constructor is private; each holds the
        /// id bounds used for the row's id box and per-constellation counters that every row of
        /// that type shares.
        /// </summary>
        public class SatelliteType
        {
            private SatelliteType(int min, int max)
            {
                MinId = min;
                MaxId = max;
                InView = 0;
                InUse = 0;
            }

            public void Reset()
            {
                InView = 0;
                InUse = 0;
            }

            public int MinId { get; private set; }
            public int MaxId { get; private set; }
            public int InView { get; internal set; }
            public int InUse { get; internal set; }

            public static SatelliteType GPS = new SatelliteType(1, 32);
            public static SatelliteType SBAS = new SatelliteType(33, 64);
            public static SatelliteType GLONASS = new SatelliteType(65, 96);
            public static SatelliteType GALILEO = new SatelliteType(1, 32);
            public static SatelliteType BEIDOU = new SatelliteType(1, 63);
        }

        #region Fields

        /// <summary>
        /// Counter changes go to whichever type is set at the moment a box changes; GPS is used
        /// until Type is assigned.
        /// </summary>
        SatelliteType satType = SatelliteType.GPS;

        /// <summary>
        /// Static, so one pair of totals covers every SatelliteData instance in the process.
        /// </summary>
        static int totalInView = 0;
        static int totalUsed = 0;
        bool readOnly = false;

        /// <summary>
        /// These flags mirror the check boxes so each handler can tell a real change from a
        /// repeated event, and each change is counted once.
        /// </summary>
        int _index = 1;
        bool _inView = false;
        bool _used = false;
        bool _tracked = false;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown id;
        private System.Windows.Forms.NumericUpDown el;
        private System.Windows.Forms.NumericUpDown az;
        private System.Windows.Forms.NumericUpDown snr;
        private System.Windows.Forms.CheckBox used;
        private FlowLayoutPanel flowLayoutPanel1;
        private CheckBox inView;
        private CheckBox tracking;

        #endregion

        public SatelliteData()
        {
            InitializeComponent();
        }

        public SatelliteType Type
        {
            get { return satType; }
            set
            {
                // A null value is ignored, so the previous type and id bounds stay in place.
                if (value == null)
                    return;

                if (_inView)
                {
                    satType.InView--;
                    value.InView++;
                }
                if (_used)
                {
                    satType.InUse--;
                    value.InUse++;
                }
                satType = value;
                // NumericUpDown pulls Value into the new range, so switching from GPS with id 1 to
                // GLONASS (65–96) makes the id 65.
                id.Minimum = value.MinId;
                id.Maximum = value.MaxId;
            }
        }

        /// <summary>
        /// This zeroes the shared totals and the counters of every SatelliteType. It leaves
        /// every row's check boxes and mirrored flags unchanged.
        /// </summary>
        public static void Reset()
        {
            totalInView = 0;
            totalUsed = 0;

            SatelliteType.GPS.Reset();
            SatelliteType.SBAS.Reset();
            SatelliteType.GLONASS.Reset();
            SatelliteType.GALILEO.Reset();
            SatelliteType.BEIDOU.Reset();
        }

        #region Events

        public event EventHandler TotalInViewChanged;
        public event EventHandler TotalUsedChanged;

        #endregion

        #region Properties

        /// <summary>
        /// This only disables the inputs for the user; the property setters below still change
        /// values from code.
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                id.Enabled = !value;
                el.Enabled = !value;
                az.Enabled = !value;
                snr.Enabled = !value;
                inView.Enabled = !value;
                tracking.Enabled = !value;
                used.Enabled = !value;
                readOnly = value;
            }
        }

        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                label1.Text = String.Format("Sat. {0}", value);
            }
        }
        public int Id
        {
            get { return (int)id.Value; }
            set
            {
                // An out-of-range value throws in NumericUpDown and is dropped here, so the old id
                // stays. For example, 100 on a GPS row leaves the id unchanged.
                try { id.Value = value; }
                catch (ArgumentOutOfRangeException) { }
            }
        }
        public int Elevation
        {
            get { return (int)el.Value; }
            set
            {
                // The designer limits elevation to -90..90, azimuth to 0..359 and SNR to 0..120;
                // values outside are silently ignored the same way.
                try { el.Value = value; }
                catch (ArgumentOutOfRangeException) { }
            }
        }
        public int Azimuth
        {
            get { return (int)az.Value; }
            set
            {
                try { az.Value = value; }
                catch (ArgumentOutOfRangeException) { }
            }
        }
        public int SNR
        {
            get { return (int)snr.Value; }
            set
            {
                try { snr.Value = value; }
                catch (ArgumentOutOfRangeException) { }
            }
        }
        public bool InView
        {
            get { return _inView; }
            // Setting the box fires the CheckedChanged handler, which updates the flag and the
            // counters.
            set { inView.Checked = value; }
        }
        public bool Used
        {
            get { return _used; }
            set { used.Checked = value; }
        }
        public bool Tracked
        {
            get { return _tracked; }
            set { tracking.Checked = value; }
        }

        public int TotalInView
        {
            get { return totalInView; }
        }
        public int TotalUsed
        {
            get { return totalUsed; }
        }

        #endregion

        #region Event Handlers

        private void inView_CheckedChanged(object sender, EventArgs e)
        {
            // Example: unchecking a used row lowers totalInView by 1; the used handler, reached
            // through used.Checked, then lowers totalUsed by 1.
            if (_inView != inView.Checked)
            {
                _inView = inView.Checked;
                if (_inView)
                {
                    satType.InView++;
                    totalInView++;
                }
                else
                {
                    satType.InView--;
                    totalInView--;
                    tracking.Checked = false;
                    used.Checked = false;
                }
                // This is raised after that cascade, so TotalUsedChanged from the nested handler
                // comes before TotalInViewChanged.
                if (TotalInViewChanged != null)
                    TotalInViewChanged(this, EventArgs.Empty);
            }
        }

        private void used_CheckedChanged(object sender, EventArgs e)
        {
            if (_used != used.Checked)
            {
                _used = used.Checked;
                if (_used)
                {
                    satType.InUse++;
                    totalUsed++;
                    // If the row was not yet in view, this nested call counts it and raises
                    // TotalInViewChanged before TotalUsedChanged below.
                    inView.Checked = true;
                    tracking.Checked = true;
                }
                else
                {
                    satType.InUse--;
                    totalUsed--;
                }
                if (TotalUsedChanged != null)
                    TotalUsedChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        private void tracking_CheckedChanged(object sender, EventArgs e)
        {
            // _tracked is set before the cascade, so when the used handler sets tracking again the
            // guard sees no change and stops.
            if(_tracked != tracking.Checked)
            {
                _tracked = tracking.Checked;
                if (tracking.Checked)
                    inView.Checked = true;
                else
                    used.Checked = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, not from a
            // finalizer.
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
            label1 = new System.Windows.Forms.Label();
            id = new System.Windows.Forms.NumericUpDown();
            el = new System.Windows.Forms.NumericUpDown();
            az = new System.Windows.Forms.NumericUpDown();
            snr = new System.Windows.Forms.NumericUpDown();
            inView = new System.Windows.Forms.CheckBox();
            used = new System.Windows.Forms.CheckBox();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            tracking = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(id)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(el)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(az)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(snr)).BeginInit();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(3, 3);
            label1.Margin = new System.Windows.Forms.Padding(3);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(45, 20);
            label1.TabIndex = 0;
            label1.Text = "Sat. 1";
            // 
            // id
            // 
            id.Location = new System.Drawing.Point(54, 3);
            id.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            id.Name = "id";
            id.Size = new System.Drawing.Size(40, 20);
            id.TabIndex = 1;
            id.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            id.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // el
            // 
            el.Location = new System.Drawing.Point(100, 3);
            el.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
            el.Minimum = new decimal(new int[] { 90, 0, 0, int.MinValue });
            el.Name = "el";
            el.Size = new System.Drawing.Size(40, 20);
            el.TabIndex = 2;
            el.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // az
            // 
            az.Location = new System.Drawing.Point(146, 3);
            az.Maximum = new decimal(new int[] { 359, 0, 0, 0 });
            az.Name = "az";
            az.Size = new System.Drawing.Size(40, 20);
            az.TabIndex = 3;
            az.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // snr
            // 
            snr.Location = new System.Drawing.Point(192, 3);
            snr.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            snr.Name = "snr";
            snr.Size = new System.Drawing.Size(40, 20);
            snr.TabIndex = 4;
            snr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // inView
            // 
            inView.AutoSize = true;
            inView.Location = new System.Drawing.Point(253, 5);
            inView.Margin = new System.Windows.Forms.Padding(18, 5, 18, 5);
            inView.Name = "inView";
            inView.Size = new System.Drawing.Size(15, 14);
            inView.TabIndex = 5;
            inView.UseVisualStyleBackColor = true;
            inView.CheckedChanged += new System.EventHandler(inView_CheckedChanged);
            // 
            // used
            // 
            used.AutoSize = true;
            used.Location = new System.Drawing.Point(355, 5);
            used.Margin = new System.Windows.Forms.Padding(18, 5, 18, 5);
            used.Name = "used";
            used.Size = new System.Drawing.Size(15, 14);
            used.TabIndex = 7;
            used.UseVisualStyleBackColor = true;
            used.CheckedChanged += new System.EventHandler(used_CheckedChanged);
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flowLayoutPanel1.Controls.Add(label1);
            flowLayoutPanel1.Controls.Add(id);
            flowLayoutPanel1.Controls.Add(el);
            flowLayoutPanel1.Controls.Add(az);
            flowLayoutPanel1.Controls.Add(snr);
            flowLayoutPanel1.Controls.Add(inView);
            flowLayoutPanel1.Controls.Add(tracking);
            flowLayoutPanel1.Controls.Add(used);
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(388, 26);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // tracking
            // 
            tracking.AutoSize = true;
            tracking.Location = new System.Drawing.Point(304, 5);
            tracking.Margin = new System.Windows.Forms.Padding(18, 5, 18, 5);
            tracking.Name = "tracking";
            tracking.Size = new System.Drawing.Size(15, 14);
            tracking.TabIndex = 6;
            tracking.UseVisualStyleBackColor = true;
            tracking.CheckedChanged += new System.EventHandler(tracking_CheckedChanged);
            // 
            // SatelliteData
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            Controls.Add(flowLayoutPanel1);
            Margin = new System.Windows.Forms.Padding(0);
            Name = "SatelliteData";
            Size = new System.Drawing.Size(388, 26);
            ((System.ComponentModel.ISupportInitialize)(id)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(el)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(az)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(snr)).EndInit();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
