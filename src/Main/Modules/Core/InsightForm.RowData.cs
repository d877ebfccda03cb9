/*
 * Wraps typed value holders so they can be shown and edited as text, for a grid of named values
 * and for a spin box. The RowData subclasses each expose only the text columns their holder
 * supports, and they raise PropertyChanged only after the holder accepts a new value.
 * IntDataUpDown keeps a cached copy of the holder's integer so that ValueChanged fires only on a
 * real change. It parses any pending user text before it steps, reads or redraws, and it suspends
 * redrawing between BeginInit and EndInit.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Drawing.Imaging;

using Main.Controls;
using Main.Controls.Containers;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

namespace Main.Modules.Core
{
    public partial class InsightForm : Main.Controls.Containers.BaseForm
    {
        #region RowData classes
        /// <summary>
        /// Base for one named row: every value column defaults to an empty string and ignores
        /// writes, so a subclass overrides only the columns that apply to its type and the rest
        /// show blank.
        /// </summary>
        abstract class RowData : INotifyPropertyChanged
        {
            public string Name { get; protected set; }
            public virtual string ValDec { get { return ""; } set { } }
            public virtual string ValHex { get { return ""; } set { } }
            public virtual string ValChar { get { return ""; } set { } }
            public virtual string ValBool { get { return ""; } set { } }
            public virtual string ValFloat { get { return ""; } set { } }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// CallerMemberName fills in the calling property's name, but the overrides pass the
            /// name explicitly, so the event names the column that changed.
            /// </summary>
            protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        class IntRowData : RowData
        {
            public IntegerData data;

            public override string ValDec
            {
                get
                {
                    return data.GetString(false);
                }

                set
                {
                    // A null write is ignored, so the holder and its shown text stay as they were.
                    if (value == null)
                        return;

                    // The change event is raised only when the holder accepts the text; rejected
                    // input leaves the value untouched and no column is refreshed.
                    if (data.Parse(value, false))
                        NotifyPropertyChanged("ValDec");
                }
            }

            public override string ValHex
            {
                get
                {
                    return data.GetString(true);
                }

                set
                {
                    // Same rule as ValDec, with the holder told to read the text as hexadecimal.
                    if (data.Parse(value, true))
                        NotifyPropertyChanged("ValHex");
                }
            }

            public override string ValChar
            {
                get
                {
                    string ch = data.GetChar();

                    // A holder that has no character form shows an empty cell instead of null.
                    return ch == null ? "" : ch;
                }

                set
                {
                    // Only single-character input is applied; the character is encoded with
                    // Encoding.Default and its bytes are handed to the holder at offset 0.
                    if (value.Length == 1)
                    {
                        byte[] v = Encoding.Default.GetBytes(value);
                        data.SetLocalData(v, 0);
                        NotifyPropertyChanged("ValChar");
                    }
                }
            }

            public IntRowData(string name, IntegerData data)
            {
                this.Name = name;
                this.data = data;
            }
        }

        class BoolRowData : RowData
        {
            public BoolData data;

            public override string ValBool
            {
                get
                {
                    // Shows "True" or "False", which Boolean.TryParse reads back, so the text
                    // round-trips through the setter.
                    return data.Value ? bool.TrueString : bool.FalseString;
                }

                set
                {
                    if (value == null)
                        return;

                    bool b;
                    // TryParse accepts "true" or "false" in any letter case; any other text is
                    // dropped without raising the event.
                    if (Boolean.TryParse(value, out b))
                    {
                        data.Value = b;
                        NotifyPropertyChanged("ValBool");
                    }
                }
            }

            public BoolRowData(string name, BoolData data)
            {
                this.Name = name;
                this.data = data;
            }
        }

        class FloatRowData : RowData
        {
            public FloatData data;

            public override string ValFloat
            {
                get
                {
                    return data.GetString();
                }

                set
                {
                    // A write takes effect and notifies only when Parse accepts the text.
                    if (data.Parse(value))
                        NotifyPropertyChanged("ValFloat");
                }
            }

            public FloatRowData(string name, FloatData data)
            {
                this.Name = name;
                this.data = data;
            }
        }

        class DoubleRowData : RowData
        {
            public DoubleData data;

            public override string ValFloat
            {
                get
                {
                    return data.GetString();
                }

                set
                {
                    // Same rule as FloatRowData: a write notifies only when Parse accepts the
                    // text.
                    if (data.Parse(value))
                        NotifyPropertyChanged("ValFloat");
                }
            }

            public DoubleRowData(string name, DoubleData data)
            {
                this.Name = name;
                this.data = data;
            }
        }
        #endregion
        
        /// <summary>
        /// Shared brushes for thread list backgrounds: pale green marks a running thread and pale
        /// cyan a stopped one. They are static, so every draw reuses them.
        /// </summary>
        static Brush ThreadRunningBrush = new SolidBrush(Color.FromArgb(224, 255, 224));
        static Brush ThreadStoppedBrush = new SolidBrush(Color.FromArgb(204, 255, 255));

        /// <summary>
        /// The values are set explicitly rather than by order: MAP_NO_APP is 3 although it is
        /// declared before the members that hold 1 and 2.
        /// </summary>
        enum MapState
        {
            MAP_NO_SUPPORT = -98,
            MAP_BUSY = -99,
            MAP_NULL = -4,
            MAP_NOT_FOUND = -3,
            MAP_READ_FAIL = -2,
            MAP_INVALID = -1,
            MAP_OK = 0,
            MAP_NO_APP = 3,
            MAP_WRONG_NAME_VER = 1,
            MAP_WRONG_KEY = 2
        }

        /// <summary>
        /// Static, so a single list is shared by every InsightForm instance.
        /// </summary>
        public static List<Label> labels = new List<Label>();
    }

    /// <summary>
    /// Spin box bound to an IntegerData holder: the arrows step the holder, typed text is parsed in
    /// decimal or hex mode, and the shown text is always regenerated from the holder.
    /// </summary>
    public class IntDataUpDown : System.Windows.Forms.UpDownBase, ISupportInitialize
    {
        private string hexFormat = "0x{0:X4}";

        /// <summary>
        /// Last integer taken from the holder; ValueChanged fires only when a new value differs
        /// from it.
        /// </summary>
        long cacheValue;
        bool initializing;
        EventHandler onValueChanged;
        IntegerData iData;
        bool hexadecimal;

        public IntegerData Data
        {
            get
            {
                // Commits any pending typed text first, so the caller gets the holder with what
                // the user typed applied.
                if (UserEdit)
                    ValidateEditText();

                return iData;
            }

            set
            {
                iData = value;

                if (iData != null)
                {
                    CacheValue = iData.IntValue;
                }
                else
                {
                    // A null holder is treated as value 0, and every edit path returns early while
                    // there is no holder.
                    CacheValue = 0;
                }
                // Shows the new holder also when its value equals the cached one.
                UpdateEditText();
            }
        }

        public long CacheValue
        {
            set
            {
                // An unchanged value neither fires ValueChanged nor refreshes the text.
                if (value != cacheValue)
                {
                    cacheValue = value;
                    OnValueChanged(EventArgs.Empty);
                    UpdateEditText();
                }
            }
        }

        public bool HexaDecimal
        {
            get
            {
                return hexadecimal;
            }

            set
            {
                // Switching mode redraws the current value in the new base, and later typed text
                // is parsed in that base.
                if (value != hexadecimal)
                {
                    hexadecimal = value;
                    UpdateEditText();
                }
            }
        }

        public string HexFormat
        {
            get
            {
                return hexFormat;
            }

            set
            {
                hexFormat = value;
                UpdateEditText();
            }
        }

        public event EventHandler ValueChanged
        {
            add { onValueChanged += value; }
            remove { onValueChanged -= value; }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (onValueChanged != null)
            {
                onValueChanged(this, e);
            }
        }

        public void BeginInit()
        {
            // While this flag is set, UpdateEditText returns early so that setting several
            // properties in a row does not redraw each time.
            initializing = true;
        }

        public void EndInit()
        {
            initializing = false;
            // A single redraw once initialization is over picks up every property set in the
            // meantime.
            UpdateEditText();
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);

            // Leaving the box commits the typed text and redraws it in the holder's own format.
            if (UserEdit)
                UpdateEditText();
        }

        protected void ParseEditText()
        {
            if (iData == null)
                return;

            // Only an accepted parse updates the cache and so fires ValueChanged.
            if (iData.Parse(this.Text, hexadecimal))
                CacheValue = iData.IntValue;

            // Cleared even when parsing fails, so the next UpdateEditText rewrites the box from
            // the holder instead of keeping the rejected text.
            UserEdit = false;
        }

        protected override void ValidateEditText()
        {
            ParseEditText();
            // UserEdit is already false here, so UpdateEditText only redraws and does not parse a
            // second time.
            UpdateEditText();
        }

        protected override void UpdateEditText()
        {
            if (initializing)
                return;

            if (iData == null)
                return;

            // Applies any pending typed text before it is replaced, so the user's edit is not lost
            // on redraw.
            if (UserEdit)
                ParseEditText();

            ChangingText = true;    // the shown value is no user edit
            Text = iData.GetString(hexadecimal);
            ChangingText = false;
        }

        public override void DownButton()
        {
            if (iData == null)
                return;

            // Parsing first makes the step start from the typed value, not from the stale one.
            if (UserEdit)
                ParseEditText();

            iData.Dec();
            // The new value goes through CacheValue, which fires ValueChanged and redraws; if Dec
            // leaves the value the same, nothing is raised and the text is not redrawn.
            CacheValue = iData.IntValue;
        }

        public override void UpButton()
        {
            if (iData == null)
                return;

            if (UserEdit)
                ParseEditText();

            // Mirrors DownButton: commit the pending text, step the holder up, then push the
            // result through CacheValue.
            iData.Inc();

            CacheValue = iData.IntValue;
        }
    }
}
