/*
 * Shows sixteen editable satellite rows for one satellite type in a data-bound grid, and keeps the
 * type's in-view and in-use counters and the two total labels current. Callers can read the used
 * IDs and in-view rows back, or write one row directly. Each row object raises PropertyChanged so
 * the grid follows edits made in code, and raises count events that the control turns into label
 * updates and its own TotalChanged event. UpdateSats rebuilds every row with defaults whenever
 * Type changes, while Restore writes the same defaults into the existing rows. Checkbox edits to
 * one cell, or to a whole column through the header menu, keep the rule that Used implies Tracked
 * and Tracked implies In view.
 */
using Main.Modules.GNSS;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GPS
{
    internal partial class SatelliteGrid : UserControl, ISatelliteList
    {
        /// <summary>
        /// Every loop over sats runs to this bound, so the list must always hold exactly this many
        /// rows, as UpdateSats guarantees.
        /// </summary>
        public const int MAX_SATS = 16;

        /// <summary>
        /// Raised after any row's in-view or used flag changes, but only for rows whose count
        /// events are already subscribed.
        /// </summary>
        public event EventHandler TotalChanged;

        private bool readOnly;

        private BindingList<SatData> sats = new BindingList<SatData>();
        private BindingSource satsSource = new BindingSource();

        /// <summary>
        /// Column whose header was last right-clicked; it stays -1 until then, so the select menu
        /// changes nothing before a header has been clicked.
        /// </summary>
        private int contextColIndex = -1;

        private SatelliteData.SatelliteType type = SatelliteData.SatelliteType.GPS;
        private string typeName = "System";
        private bool typeEnabled = true;

        /// <summary>
        /// One grid row. The grid binds to its properties by name, and each setter raises
        /// PropertyChanged only when the value really changes, so repeated writes of the same value
        /// are silent.
        /// </summary>
        private class SatData : INotifyPropertyChanged
        {
            public event EventHandler TotalInViewChanged;
            public event EventHandler TotalUsedChanged;

            /// <summary>
            /// Set to the grid's type when the row is built, so the InView and Used setters adjust
            /// that type's counters.
            /// </summary>
            public SatelliteData.SatelliteType Type;
            public int Index;

            public int SvId
            {
                get => svId;

                set
                {
                    if (value != svId)
                    {
                        svId = value;
                        NotifyPropertyChanged();
                    }

                }
            }

            public int Elevation
            {
                get => elevation;

                set
                {
                    if (value != elevation)
                    {
                        elevation = value;
                        NotifyPropertyChanged();
                    }
                }
            }

            public int Az
            {
                get => az;

                set
                {
                    if (value != az)
                    {
                        az = value;
                        NotifyPropertyChanged();
                    }
                }
            }

            public int SNR
            {
                get => snr;

                set
                {
                    if (value != snr)
                    {
                        snr = value;
                        NotifyPropertyChanged();
                    }
                }
            }

            public bool Tracked
            {
                get => tracked;
                set
                {
                    if (value != tracked)
                    {
                        tracked = value;
                        NotifyPropertyChanged();
                    }
                }
            }

            /// <summary>
            /// The counters are adjusted before TotalInViewChanged fires, so a handler that reads
            /// Type.InView sees the new count. Because of the equality check, setting the same
            /// value twice never counts twice.
            /// </summary>
            public bool InView
            {
                get => inView;
                set
                {
                    if (value != inView)
                    {
                        inView = value;
                        if (inView)
                        {
                            Type.InView++;
                            totalInView++;
                        }
                        else
                        {
                            Type.InView--;
                            totalInView--;
                        }
                        if (null != TotalInViewChanged)
                            TotalInViewChanged(this, EventArgs.Empty);
                        NotifyPropertyChanged();
                    }
                }
            }

            /// <summary>
            /// Mirrors InView for the in-use counters: the counts change first, then
            /// TotalUsedChanged, then PropertyChanged.
            /// </summary>
            public bool Used
            {
                get => used;
                set
                {
                    if (value != used)
                    {
                        used = value;
                        if (used)
                        {
                            Type.InUse++;
                            totalUsed++;
                        }
                        else
                        {
                            Type.InUse--;
                            totalUsed--;
                        }
                        if (null != TotalUsedChanged)
                            TotalUsedChanged(this, EventArgs.Empty);
                        NotifyPropertyChanged();
                    }
                }
            }

            /// <summary>
            /// Applies the three flags as given, in this order, without enforcing the Used ⇒
            /// Tracked ⇒ In view rule; SetSat relies on this to set any combination.
            /// </summary>
            public void SetFlags(bool inView, bool tracked, bool used)
            {
                InView = inView;
                Tracked = tracked;
                Used = used;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Static, so these running totals are shared by every SatData of every grid rather
            /// than kept per type.
            /// </summary>
            static int totalInView;
            static int totalUsed;
            int svId;
            int elevation;
            int az;
            int snr;
            bool tracked;
            bool inView;
            bool used;
        };

        public SatelliteGrid()
        {
            InitializeComponent();

            satGrid.AutoGenerateColumns = false;
            // The grid binds through this BindingSource rather than to the list itself, so that
            // Restore can mute list-change notifications and refresh the grid once.
            satsSource.DataSource = sats;

            UpdateSats();
        }

        public SatelliteData.SatelliteType Type
        {
            get { return type; }
            // Only a different value rebuilds the rows, which discards any user edits and restores
            // the defaults.
            set
            {
                if (type != value)
                {
                    type = value;
                    UpdateSats();
                }
            }
        }

        public string TypeName
        {
            get { return typeName; }
            set
            {
                typeName = value;
                UpdateTypeEnabled();
            }
        }

        public bool TypeEnabled
        {
            get { return typeEnabled; }
            set
            {
                typeEnabled = value;
                UpdateTypeEnabled();
            }
        }

        /// <summary>
        /// The edit mode is changed around the ReadOnly switch: EditOnEnter would open an editor as
        /// soon as a cell is entered, so it is turned off before locking and restored only after
        /// unlocking. Gray text shows the locked state.
        /// </summary>
        public new bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                SuspendLayout();

                if (value == true)
                {
                    satGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
                }

                satGrid.ReadOnly = value;

                if (value == false)
                {
                    satGrid.EditMode = DataGridViewEditMode.EditOnEnter;
                }

                satGrid.DefaultCellStyle.ForeColor = value ? SystemColors.GrayText : SystemColors.ControlText;
                satGrid.Invalidate();

                ResumeLayout();
                readOnly = value;
            }
        }

        void UpdateTypeEnabled()
        {
            // TypeName and TypeEnabled may be set from another thread. The label is then updated
            // on the control's thread through a synchronous Invoke, after the field has already
            // been stored.
            if (InvokeRequired)
            {
                Invoke((Action)(() => UpdateTypeEnabled()));
                return;
            }

            enabledLabel.Text = typeEnabled ? typeName + " is enabled"
                                             : typeName + " is disabled";
        }

        void UpdateSats()
        {
            satGrid.SuspendLayout();
            // The grid is detached before the list is cleared, so it does not react to each change
            // while the rows are rebuilt.
            satGrid.DataSource = null;
            satGrid.Rows.Clear();

            sats.Clear();

            // The InView and Used setters below increment Type's InView and InUse counters. Reset
            // runs before the rows are built, and the labels are then read from those counters
            // after the loop.
            Type.Reset();
            Console.WriteLine("Update sats {0}", TypeName);

            for (int ii = 0; ii < MAX_SATS; ii++)
            {
                // Defaults, for example ii = 3: SvId = MinId + 3, Elevation 14, Az = 3*360/16 =
                // 1080/16 = 67 with integer division, SNR 45.
                SatData data = new SatData
                {
                    Type = type,
                    Index = ii + 1,
                    SvId = ii + type.MinId,
                    Elevation = ii + 11,
                    Az = ii * 360/MAX_SATS,
                    SNR = 45
                };


                // MAX_SATS * 2 / 3 is evaluated left to right as 32/3 = 10. So rows 0–9 are in
                // view, rows 0–6 tracked and rows 0–4 used, giving totals of 10 in view and 5
                // used.
                data.SetFlags(ii < MAX_SATS * 2 / 3,
                              ii < 7,
                              ii < 5);
                // Handlers are attached only after SetFlags, so building the default rows raises
                // no TotalChanged; the labels are set once after the loop instead.
                data.TotalInViewChanged += satelliteData_TotalInViewChanged;
                data.TotalUsedChanged += satelliteData_TotalUsedChanged;

                sats.Add(data);
            }

            satGrid.DataSource = satsSource;
            satGrid.ResumeLayout();

            inViewLabel.Text = Type.InView.ToString();
            usedLabel.Text = Type.InUse.ToString();

            ResumeLayout();
        }

        void satelliteData_TotalInViewChanged(object sender, EventArgs e)
        {
            inViewLabel.Text = Type.InView.ToString();
            OnTotalChanged(this);
        }

        void satelliteData_TotalUsedChanged(object sender, EventArgs e)
        {
            usedLabel.Text = Type.InUse.ToString();
            OnTotalChanged(this);
        }

        /// <summary>
        /// Writes the SvId of each used row into svId, starting at index start, and skips writes
        /// past the array's end while still counting them. Example: length 4, start 2 and 5 used
        /// rows write two IDs and return 5.
        /// </summary>
        public int GetSatsUsed(int[] svId, int start)
        {
            int totalUsed = 0;
            for (int ii = 0; ii < MAX_SATS; ii++)
            {
                if (sats[ii].Used)
                {
                    if (start + totalUsed < svId.Length)
                        svId[start + totalUsed] = sats[ii].SvId;
                    totalUsed++;
                }
            }
            return totalUsed;
        }

        /// <summary>
        /// Appends one entry per in-view row to the caller's list without clearing it, copying SNR
        /// into CNO. It returns how many entries were added by this call.
        /// </summary>
        public int GetSatsInView(List<Main.Modules.GNSS.SatData> data)
        {
            int totalInView = 0;
            foreach (var sat in sats)
            {
                if (sat.InView)
                {
                    Main.Modules.GNSS.SatData sd = new Main.Modules.GNSS.SatData();
                    sd.SvId = sat.SvId;
                    sd.Az = sat.Az;
                    sd.Elevation = sat.Elevation;
                    sd.Tracked = sat.Tracked;
                    sd.CNO = sat.SNR;
                    data.Add(sd);
                    totalInView++;
                }
            }

            return totalInView;
        }

        /// <summary>
        /// idx must be 0–15. An Id of 0 or less keeps the current SvId. Flags are set exactly as
        /// passed, so a row can end up used but not in view.
        /// </summary>
        public void SetSat(int idx, int Id, 
                           int el, int az, int snr,
                           bool inview, bool tracked, bool used)
        {
            SatData sat = sats[idx];
            if (Id > 0)
                sat.SvId = Id;

            sat.Elevation = el;
            sat.Az = az;
            sat.SNR = snr;
            sat.SetFlags(inview, tracked, used);
        }

        protected void OnTotalChanged(object sender)
        {
            TotalChanged?.Invoke(sender, EventArgs.Empty);
        }

        public void Restore()
        {
            // With notifications muted, the many property changes below do not each refresh the
            // grid; ResetBindings then redraws everything once. The count events still fire, so
            // the labels and TotalChanged update for every flag that changes.
            satsSource.RaiseListChangedEvents = false;

            for (int ii = 0; ii < MAX_SATS; ii++)
            {
                sats[ii].Index = ii + 1;
                sats[ii].SvId = ii + type.MinId;
                sats[ii].Elevation = ii + 11;
                sats[ii].Az = ii * 360 / MAX_SATS;
                sats[ii].SNR = 45;
                sats[ii].SetFlags(ii < MAX_SATS * 2 / 3,
                                  ii < 7,
                                  ii < 5);
            }

            satsSource.RaiseListChangedEvents = true;

            satsSource.ResetBindings(false);
        }

        /// <summary>
        /// Applies enable to one checkbox column across all rows and adjusts the other flags to
        /// keep the rule. Clearing In view clears Tracked and Used. Setting Tracked sets In view,
        /// and clearing Tracked clears Used. Setting Used sets Tracked and In view. A column other
        /// than the three checkbox columns changes nothing.
        /// </summary>
        void updateSelection(int col, bool enable)
        {
            if (ReadOnly == true)
                return;

            if (col == satInView.Index)
            {
                for (int ii = 0; ii < MAX_SATS; ii++)
                {
                    sats[ii].InView = enable;

                    if (enable == false)
                    {
                        sats[ii].Tracked = false;
                        sats[ii].Used = false;
                    }
                }
            }
            if (col == satTracked.Index)
            {
                for (int ii = 0; ii < MAX_SATS; ii++)
                {
                    sats[ii].Tracked = enable;

                    if (enable == true)
                    {
                        sats[ii].InView = true;
                    }
                    else
                        sats[ii].Used = false;
                }
            }
            if (col == satUsed.Index)
            {
                for (int ii = 0; ii < MAX_SATS; ii++)
                {
                    sats[ii].Used = enable;
                    if (enable)
                    {
                        sats[ii].Tracked = true;
                        sats[ii].InView = true;
                    }
                }
            }
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            updateSelection(contextColIndex, true);
        }

        private void unselectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            updateSelection(contextColIndex, false);
        }

        /// <summary>
        /// Row headers are numbered by position, "Sat. 1" to "Sat. 16", and not from the rows'
        /// Index values.
        /// </summary>
        private void satGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            for (int ii = 0; ii < satGrid.Rows.Count; ii++)
            {
                satGrid.Rows[ii].HeaderCell.Value = "Sat. " + (ii + 1);
            }
        }

        private void satGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Column -1 is the row header. Setting Handled replaces the default header drawing
            // with the background and the header text at a small offset.
            if (e.ColumnIndex == -1 && e.RowIndex >= 0 &&
                ((e.State & DataGridViewElementStates.Displayed) == DataGridViewElementStates.Displayed))
            {
                e.PaintBackground(e.CellBounds, ((e.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected));
                object o = satGrid.Rows[e.RowIndex].HeaderCell.Value;
                e.Graphics.DrawString(o != null ? o.ToString() : "", satGrid.Font, Brushes.Black, new PointF(e.CellBounds.Left + 2, e.CellBounds.Top + 4));
                e.Handled = true;
            }
        }

        /// <summary>
        /// Enforces the same flag rule as updateSelection for the single row that was edited,
        /// working from the row object's current flag values.
        /// </summary>
        private void satGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (ReadOnly == false)
            {
                if (e.RowIndex >= sats.Count || e.RowIndex < 0)
                    return;

                SatData sat = sats[e.RowIndex];
                if (sat == null)
                    return;

                if (e.ColumnIndex == satInView.Index)
                {
                    if (!sat.InView)
                    { 
                        sat.Tracked = false;
                        sat.Used = false;
                    }
                }
                else if (e.ColumnIndex == satTracked.Index)
                {
                    if (sat.Tracked)
                        sat.InView = true;
                    else
                        sat.Used = false;
                }
                else if (e.ColumnIndex == satUsed.Index)
                {
                    if (sat.Used)
                    {
                        sat.Tracked = true;
                        sat.InView = true;
                    }
                }
            }
        }

        /// <summary>
        /// Commits a checkbox edit at once, so CellValueChanged and the flag rule run on the click
        /// rather than when the cell is left.
        /// </summary>
        private void satGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (satGrid.CurrentCell is DataGridViewCheckBoxCell)
                satGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void satGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && ReadOnly == false)
            {
                if (e.ColumnIndex >= 0)
                {
                    contextColIndex = e.ColumnIndex;
                    // Cursor.Position is in screen coordinates, so it is converted to the grid's
                    // client coordinates for Show.
                    selectMenu.Show(satGrid, satGrid.PointToClient(Cursor.Position));
                }
            }
        }
    }
}
