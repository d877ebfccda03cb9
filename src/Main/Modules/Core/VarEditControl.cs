/*
 * Shows one value holder at a time in one of three stacked editors, picked by the holder's type
 * when Data is set. Setting Data first commits any pending integer edit to the previous holder,
 * then fills the chosen editor with the loading flag raised, so the editors' own change events
 * neither write back nor raise ValueChanged. Check box and text box edits are written into the
 * holder by their change handlers; the integer box writes its holder itself, and its ValueChanged
 * is forwarded. Commit, run on leaving the control and by owners before they read the holder,
 * pushes the integer box's typed text into the holder.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Main.Modules.Core
{
    /// <summary>
    /// Shows and edits one value holder: integers in an IntDataUpDown, BOOL in a check box, FLOAT,
    /// DOUBLE and STRING in a text box; any other holder (PTR, ...) as read-only text.
    /// Edits go straight into the holder, then ValueChanged is raised.
    /// </summary>
    public class VarEditControl : UserControl
    {
        /// <summary>
        /// All three editors start hidden; Data shows the one that fits the holder and sizes the
        /// control to it.
        /// </summary>
        readonly IntDataUpDown intEdit = new IntDataUpDown { Dock = DockStyle.Top, Visible = false };
        readonly CheckBox boolEdit = new CheckBox { Dock = DockStyle.Top, Visible = false };
        readonly TextBox textEdit = new TextBox { Dock = DockStyle.Top, Visible = false };
        VmpDataType data;
        /// <summary>
        /// True only while Data fills the editors; the handlers and OnValueChanged test it so that
        /// showing a value never counts as an edit.
        /// </summary>
        bool loading;
        bool intAsHex;

        public event EventHandler ValueChanged;

        public VarEditControl()
        {
            Controls.Add(textEdit);
            Controls.Add(boolEdit);
            Controls.Add(intEdit);
            // Forwarded through OnValueChanged, so changes caused by loading a holder are not
            // reported.
            intEdit.ValueChanged += (s, e) => OnValueChanged();
            boolEdit.CheckedChanged += BoolEdit_CheckedChanged;
            textEdit.TextChanged += TextEdit_TextChanged;
        }

        public bool IntAsHex
        {
            get { return intAsHex; }
            set
            {
                intAsHex = value;
                // Only the integer editor knows a hex mode; the check box and text box are
                // unaffected.
                intEdit.HexaDecimal = value;
            }
        }

        /// <summary>Size of the text box for STRING values.</summary>
        public Size TextMinSize { get; set; }

        /// <summary>The holder shown; null shows nothing.</summary>
        public VmpDataType Data
        {
            get { return data; }
            set
            {
                Commit();   // a pending edit belongs to the holder shown so far
                loading = true;
                data = value;
                // A null holder leaves all three hidden and keeps the current Height, since no
                // editor is chosen below.
                intEdit.Visible = boolEdit.Visible = textEdit.Visible = false;
                Control editor = null;
                if (value is IntegerData id)
                {
                    intEdit.Data = id;
                    editor = intEdit;
                }
                else if (value is BoolData bd)
                {
                    boolEdit.Checked = bd.Value;
                    boolEdit.Text = bd.GetString();
                    editor = boolEdit;
                }
                else if (value != null)
                {
                    bool str = value is StringData;
                    textEdit.Multiline = str;
                    textEdit.ScrollBars = str ? ScrollBars.Vertical : ScrollBars.None;
                    // STRING gets a scrolling multiline box at least TextMinSize.Height tall, for
                    // example max(100, PreferredHeight) with the dialog's TextMinSize of 45x100;
                    // other types get one line.
                    textEdit.Height = str ? Math.Max(TextMinSize.Height, textEdit.PreferredHeight) : textEdit.PreferredHeight;
                    // Every holder other than FLOAT, DOUBLE and STRING (PTR, for one) is shown
                    // read-only, and TextEdit_TextChanged then ignores the box.
                    textEdit.ReadOnly = !(value is FloatData || value is DoubleData || str);
                    if (value is FloatData fd)
                        textEdit.Text = fd.GetString();
                    else if (value is DoubleData dd)
                        textEdit.Text = dd.GetString();
                    else if (str)
                        textEdit.Text = ((StringData)value).Value ?? "";
                    else
                        textEdit.Text = value.Valid ? value.SimpleString() : "";
                    editor = textEdit;
                }
                if (editor != null)
                {
                    editor.Visible = true;
                    // The control takes the visible editor's height, which the dialog reads to
                    // size itself.
                    Height = editor.Height;
                }
                // Cleared only after the texts and check state are set, so the change events those
                // assignments fire are ignored.
                loading = false;
            }
        }

        /// <summary>Takes a pending edit of the integer box into the holder.</summary>
        public void Commit()
        {
            // Only the integer box holds unwritten text; the check box and text box have already
            // written every change.
            if (intEdit.Visible)
                _ = intEdit.Data;   // the getter validates typed text
        }

        protected override void OnLeave(EventArgs e)
        {
            Commit();
            base.OnLeave(e);
        }

        void BoolEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Skips the event caused by Data loading the box, and any holder that is not BoolData.
            if (loading || !(data is BoolData bd))
                return;
            bd.Value = boolEdit.Checked;
            // The label is refreshed from the holder, not from the box, so it shows the holder's
            // own text.
            boolEdit.Text = bd.GetString();
            OnValueChanged();
        }

        void TextEdit_TextChanged(object sender, EventArgs e)
        {
            if (loading || textEdit.ReadOnly)
                return;
            // The text is offered to the holder on every keystroke.
            bool ok = false;
            if (data is FloatData fd)
                ok = fd.Parse(textEdit.Text);
            else if (data is DoubleData dd)
                ok = dd.Parse(textEdit.Text);
            else if (data is StringData sd)
                ok = sd.SetString(textEdit.Text);
            // ValueChanged is raised only when Parse or SetString returns true; text they reject
            // raises nothing.
            if (ok)
                OnValueChanged();
        }

        void OnValueChanged()
        {
            if (!loading)
                ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
