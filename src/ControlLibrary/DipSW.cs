/*
 * Presents up to four small labelled switches, numbered from 1, as one bitmask in which switch i
 * sets bit i. A user click updates the stored state one bit at a time and raises ValueChanged only
 * when a bit actually changes. Setting Value pushes the whole mask back to the switches under a
 * guard flag, so changes made in code raise no ValueChanged. Count hides the unused switches and
 * narrows the mask that Value returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ControlLibrary
{
    public partial class DIPSW : UserControl
    {
        private const int MAX_SWITCHES = 4;
        private VSwitchWithLabel[] switches = new VSwitchWithLabel[MAX_SWITCHES];
        /// <summary>
        /// Holds the full state of all four switches, including bits beyond Count.
        /// </summary>
        private ushort swState;
        /// <summary>
        /// Has the low Count bits set; it starts at 15 to match the four visible switches.
        /// </summary>
        private ushort mask = 15;
        private int count = MAX_SWITCHES;
        /// <summary>
        /// True while UpdateSW is writing the switches, so the change handler ignores the events
        /// this causes.
        /// </summary>
        private bool internalChange;

        public DIPSW()
        {
            InitializeComponent();
            for (int i = 0; i < MAX_SWITCHES; i++)
            {
                switches[i] = new VSwitchWithLabel();
                switches[i].Text = (i + 1).ToString();
                switches[i].CheckedChanged += new EventHandler(DIPSW_CheckedChanged);
                switches[i].BackColor = this.BackColor;
                this.flowLayoutPanel1.Controls.Add(switches[i]);
            }
        }

        public event EventHandler ValueChanged;
        protected void OnValueChanged()
        {
            if (this.ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }

        private void DIPSW_CheckedChanged(object sender, EventArgs e)
        {
            if (internalChange) return;
            VSwitchWithLabel sw = (VSwitchWithLabel)sender;
            ushort oldVal = this.swState;
            for (int i = 0; i < MAX_SWITCHES; i++)
            {
                if (sw == switches[i])
                {
                    if (sw.Checked)
                    {
                        // For example, checking the third switch (i = 2) with state 0b0001 gives
                        // 0b0101.
                        oldVal |= (ushort)(0x0001 << i);
                    }
                    else
                    {
                        oldVal &= (ushort)(~(0x0001 << i));
                    }
                    break;
                }
            }
            // If the sender matched none of the switches, or its bit already had this value,
            // nothing is stored or raised.
            if (oldVal != this.swState)
            {
                this.swState = oldVal;
                this.OnValueChanged();
            }
        }

        private void UpdateSW()
        {
            internalChange = true;
            for (int i = 0; i < MAX_SWITCHES; i++)
            {
                switches[i].Checked = (swState & (ushort)(0x0001 << i)) != 0;
            }
            internalChange = false;
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // InitializeComponent sets BackColor before the constructor has created the
                // switches, so empty array slots are skipped.
                base.BackColor = value;
                foreach (VSwitchWithLabel led in switches)
                {
                    if (led != null)
                    { 
                        led.BackColor = value;
                    }
                }
            }
        }

        public ushort Value
        {
            get
            {
                // For example, state 0b1011 with Count 2 gives mask 0b0011 and a Value of 3.
                return (ushort)(this.swState & this.mask);
            }
            set
            {
                // Compared with the unmasked state, so hidden bits written here are kept.
                if (value != this.swState)
                {
                    this.swState = value;
                    UpdateSW();
                }
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
                for (int i = 0; i < count; i++)
                {
                    switches[i].Visible = true;
                }
                for (int i = count; i < MAX_SWITCHES; i++)
                {
                    switches[i].Visible = false;
                }
                // For example, Count 3 gives (1 << 3) - 1 = 7.
                mask = (ushort)((1 << count) - 1);
            }
        }

        public bool GetValue(int id)
        {
            // Ids at or past Count read as off, even though the hidden switch keeps its state.
            if (id < 0 || id >= count)
            {
                return false;
            }
            return switches[id].Checked;
        }

        public void SetName(int id, string text)
        {
            if (id >= 0 && id < count)
            {
                // The text becomes the switch's tooltip, not its caption, which keeps its number.
                switches[id].ToolTip = text;
            }
        }
    }
}
