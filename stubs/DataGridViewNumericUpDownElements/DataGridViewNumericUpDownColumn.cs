// Stand-in for an outside library: a DataGridView column whose cells edit an integer between
// Minimum and Maximum with a NumericUpDown (column, cell and editing control; only what callers use).
using System;
using System.Windows.Forms;

namespace DataGridViewNumericUpDownElements
{
    public class DataGridViewNumericUpDownColumn : DataGridViewColumn
    {
        public DataGridViewNumericUpDownColumn() : base(new DataGridViewNumericUpDownCell())
        {
        }

        DataGridViewNumericUpDownCell Template => (DataGridViewNumericUpDownCell)CellTemplate;

        public decimal Minimum
        {
            get => Template.Minimum;
            set { Template.Minimum = value; ForEachCell(c => c.Minimum = value); }
        }

        public decimal Maximum
        {
            get => Template.Maximum;
            set { Template.Maximum = value; ForEachCell(c => c.Maximum = value); }
        }

        void ForEachCell(Action<DataGridViewNumericUpDownCell> set)
        {
            if (DataGridView == null)
                return;
            foreach (DataGridViewRow row in DataGridView.Rows)
                if (row.Cells[Index] is DataGridViewNumericUpDownCell cell)
                    set(cell);
        }
    }

    public class DataGridViewNumericUpDownCell : DataGridViewTextBoxCell
    {
        public decimal Minimum { get; set; } = 0;
        public decimal Maximum { get; set; } = 100;

        public override Type EditType => typeof(DataGridViewNumericUpDownEditingControl);
        public override Type ValueType => base.ValueType ?? typeof(int);
        public override object DefaultNewRowValue => (int)Minimum;

        public override object Clone()
        {
            var cell = (DataGridViewNumericUpDownCell)base.Clone();
            cell.Minimum = Minimum;
            cell.Maximum = Maximum;
            return cell;
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (DataGridView.EditingControl is DataGridViewNumericUpDownEditingControl ctl)
            {
                ctl.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
                ctl.Load(Minimum, Maximum, initialFormattedValue);
            }
        }
    }

    public class DataGridViewNumericUpDownEditingControl : NumericUpDown, IDataGridViewEditingControl
    {
        bool changing;

        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get; set; }
        public Cursor EditingPanelCursor => Cursors.Default;
        public bool RepositionEditingControlOnValueChange => false;

        public object EditingControlFormattedValue
        {
            get => GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting);
            set { if (decimal.TryParse(Convert.ToString(value), out decimal v)) Value = Math.Max(Minimum, Math.Min(Maximum, v)); }
        }

        internal void Load(decimal min, decimal max, object formattedValue)
        {
            changing = true;
            Minimum = min;
            Maximum = max;
            EditingControlFormattedValue = formattedValue;
            EditingControlValueChanged = false;
            changing = false;
        }

        /// <summary>
        /// The stub formats the value as a whole number, so any fraction in Value is dropped, while
        /// the library column this imitates formats with its DecimalPlaces setting.
        /// </summary>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
            => ((int)Value).ToString();

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle style)
        {
            Font = style.Font;
            ForeColor = style.ForeColor;
            BackColor = style.BackColor;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                case Keys.Home: case Keys.End: case Keys.Delete: case Keys.Back:
                    return true;
            }
            return !dataGridViewWantsInputKey;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
                Select(0, Text.Length);
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            if (changing || EditingControlDataGridView == null)
                return;
            changing = true;
            EditingControlValueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
            changing = false;
        }
    }
}
