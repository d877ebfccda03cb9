/*
 * Send panel of the serial, CAN, SMS and debug windows. The user edits a packet (text, or hex when
 * binary; CAN ID where ShowID, phone number where ShowPhoneNumber) and sends it with Send, which
 * EnableSending(true) or ManualSendAlwaysEnabled enables. Named packets are kept in a list saved
 * through PacketSerializer in SaveFile, with the texts sent by the plain send line. While auto-send
 * is ticked, AutoSenderEnabled is on and sending is enabled, every listed packet whose Period is
 * above 0 is sent each Period * PeriodScale ms. Each send raises SendPacket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace MessageControls
{
    public partial class MessageControl : UserControl
    {
        /// <summary>
        /// Raised by Send for the Send button, the plain send line and every auto-send tick, with
        /// this control as sender. The timers are Windows Forms timers, so their ticks also arrive
        /// on the UI thread.
        /// </summary>
        public event PacketEvent SendPacket;

        /// <summary>
        /// One running timer per listed packet with a Period above 0. UpdateAutoSend always
        /// disposes and rebuilds the whole set, so it matches the list and the current flags.
        /// </summary>
        readonly List<Timer> timers = new List<Timer>();
        /// <summary>
        /// History of the texts sent by the plain send line, newest first. It stays in the same
        /// order as plainBox's items and is saved as PlainPackets.
        /// </summary>
        List<PacketData> plain = new List<PacketData>();
        /// <summary>
        /// sendingEnabled only changes through EnableSending. manualAlways only enables the
        /// buttons; auto-send still needs sendingEnabled.
        /// </summary>
        bool sendingEnabled, autoSenderEnabled, manualAlways, defaultBinary, fixedLength, showPhone;
        /// <summary>
        /// Multiplies a packet's Period into the timer interval in ms; for example, Period 50 with
        /// scale 10 ticks every 500 ms.
        /// </summary>
        int periodScale = 1;
        string saveFile, topicBase;

        public MessageControl()
        {
            InitializeComponent();
            // Changing EditMode makes the editor show the same bytes again in the other form.
            binaryCheck.CheckedChanged += (s, e) => edit.EditMode = binaryCheck.Checked ? MixedEdit.EditModeType.MODE_HEX : MixedEdit.EditModeType.MODE_TEXT;
            packetList.SelectedIndexChanged += (s, e) => { if (packetList.SelectedItem is PacketData p) ShowPacket(p); };
            saveButton.Click += (s, e) => SavePacket();
            // WriteFile also rebuilds the timers, so a deleted packet stops being auto-sent at
            // once.
            deleteButton.Click += (s, e) => { if (packetList.SelectedItem != null) { packetList.Items.Remove(packetList.SelectedItem); WriteFile(); } };
            importButton.Click += (s, e) => ImportLegacyCan();
            // Sends a new packet built from the fields as they are now, not the selected list
            // entry.
            sendButton.Click += (s, e) => Send(CurrentPacket());
            plainButton.Click += (s, e) => SendPlain();
            autoCheck.CheckedChanged += (s, e) => UpdateAutoSend();
            // Buttons start disabled until EnableSending(true) or ManualSendAlwaysEnabled is set.
            EnableSending(false);
        }

        public override string Text
        {
            get { return base.Text; }
            // group is null until InitializeComponent has run, so a Text set before that only
            // reaches the base control.
            set { base.Text = value; if (group != null) group.Text = value; }
        }

        public bool AutoSenderEnabled
        {
            get { return autoSenderEnabled; }
            set { autoSenderEnabled = value; UpdateAutoSend(); }
        }

        public bool DefaultBinary
        {
            get { return defaultBinary; }
            // Setting binaryCheck.Checked fires its handler, so the editor mode follows.
            set { defaultBinary = binaryCheck.Checked = value; }
        }

        /// <summary>The number in the phone field, which starts with the default.</summary>
        public string DefaultPhoneNumber
        {
            get { return phoneBox.Text; }
            set { phoneBox.Text = value; }
        }

        /// <summary>Edits a buffer of MaxLength bytes with a length box instead of a free length.</summary>
        public bool FixedLength
        {
            get { return fixedLength; }
            set
            {
                // Returning early keeps the current editor and its bytes when nothing changes.
                // Otherwise the new editor copies MaxLength and EditMode, but starts with an empty
                // packet.
                if (value == fixedLength)
                    return;
                fixedLength = value;
                MixedEdit old = edit;
                edit = value ? new FixedMixedEdit { ShowLength = true } : new MixedEdit();
                edit.Name = "edit";
                edit.Dock = DockStyle.Fill;
                edit.MaxLength = old.MaxLength;
                edit.EditMode = old.EditMode;
                layout.Controls.Remove(old);
                // Row 3 is the only percent-sized row, so the editor gets the space that
                // stretches.
                layout.Controls.Add(edit, 0, 3);
                old.Dispose();
            }
        }

        public bool ManualSendAlwaysEnabled
        {
            get { return manualAlways; }
            // Applies the current sendingEnabled again so the buttons pick up the new flag.
            set { manualAlways = value; EnableSending(sendingEnabled); }
        }

        public int MaxLength
        {
            get { return edit.MaxLength; }
            // plainBox limits characters, not bytes, so SendPlain still caps Len at MaxLength
            // after encoding.
            set { edit.MaxLength = value; plainBox.MaxLength = value; }
        }

        public string PacketName
        {
            get { return dataLabel.Text; }
            set { dataLabel.Text = value; }
        }

        public int PeriodScale
        {
            get { return periodScale; }
            set { periodScale = value; scaleLabel.Text = "x " + value + " ms"; UpdateAutoSend(); }
        }

        /// <summary>Where the packet list is kept; setting it loads the list saved there.</summary>
        public string SaveFile
        {
            get { return saveFile; }
            set
            {
                saveFile = value;
                // With no path, no file or nothing loaded, both lists stay as they are. The path
                // is still kept, so the next WriteFile writes there.
                var saved = value == null || !System.IO.File.Exists(value) ? null : Main.Utils.LoadData<PacketSerializer>(value);
                if (saved == null)
                    return;
                packetList.Items.Clear();
                packetList.Items.AddRange(saved.Packets.ToArray());
                // A missing plain list becomes an empty one, so SendPlain can insert into it.
                plain = saved.PlainPackets ?? new List<PacketData>();
                plainBox.Items.Clear();
                plainBox.Items.AddRange(plain.Select(p => p.DataString).ToArray());
                UpdateAutoSend();
            }
        }

        public bool ShowBroadcast { get; set; }

        public bool ShowCanLegacyFiles
        {
            get { return importButton.Visible; }
            set { importButton.Visible = value; }
        }

        public bool ShowFrom
        {
            get { return fromBox.Visible; }
            set { fromBox.Visible = fromLabel.Visible = value; }
        }

        public bool ShowID
        {
            get { return idBox.Visible; }
            set { idBox.Visible = idLabel.Visible = extCheck.Visible = value; }
        }

        public bool ShowPhoneNumber
        {
            get { return showPhone; }
            // Kept in its own field because Visible reads false while the panel isn't shown. This
            // flag decides whether packets carry PhoneNumber.
            set { showPhone = phoneBox.Visible = phoneLabel.Visible = value; }
        }

        public bool ShowPlainSend
        {
            get { return plainRow.Visible; }
            set { plainRow.Visible = value; }
        }

        public bool ShowReceiver
        {
            get { return toBox.Visible; }
            set { toBox.Visible = toLabel.Visible = value; }
        }

        /// <summary>Help topic for F1 on the panel.</summary>
        public string TopicBase
        {
            get { return topicBase; }
            set
            {
                topicBase = value;
                if (!string.IsNullOrWhiteSpace(value))
                    Main.Utils.AddHelpFor(this, value);
            }
        }

        /// <summary>Binary messages are SMS PDUs.</summary>
        public bool UsePDU
        {
            get { return binaryCheck.Text == "PDU"; }
            set { binaryCheck.Text = value ? "PDU" : "Binary"; }
        }

        public void EnableSending(bool enable)
        {
            sendingEnabled = enable;
            // Manual sending works when sending is enabled or ManualSendAlwaysEnabled is set.
            sendButton.Enabled = plainButton.Enabled = enable || manualAlways;
            UpdateAutoSend();
        }

        PacketData CurrentPacket()
        {
            // Name is the combo's text, whether typed or selected. Data and Len are the editor's
            // current bytes.
            return new PacketData(edit.Packet.Data, edit.Packet.Len, binaryCheck.Checked)
            {
                Name = packetList.Text,
                ID = (uint)idBox.Value,
                ExtId = extCheck.Checked,
                Sender = (byte)fromBox.Value,
                Receiver = (byte)toBox.Value,
                Period = (int)periodBox.Value,
                PhoneNumber = showPhone ? phoneBox.Text : null
            };
        }

        void ShowPacket(PacketData p)
        {
            binaryCheck.Checked = p.Binary;
            // Clamped to idBox.Maximum so an out-of-range ID can't make NumericUpDown throw.
            idBox.Value = Math.Min(p.ID, idBox.Maximum);
            extCheck.Checked = p.ExtId;
            fromBox.Value = p.Sender;
            toBox.Value = p.Receiver;
            periodBox.Value = p.Period;
            // A packet without a number leaves the number already in the box.
            if (p.PhoneNumber != null)
                phoneBox.Text = p.PhoneNumber;
            // The editor gets its own PacketData. Its writes to Data and Len then replace fields
            // of that object, and the stored list entry keeps its own.
            edit.Packet = new PacketData(p.Data, p.Len, p.Binary);
        }

        /// <summary>Stores the edited packet under the name typed in the list box, replacing one of that name.</summary>
        void SavePacket()
        {
            PacketData p = CurrentPacket();
            // Example: PacketName "Packet" with 3 listed items gives "Packet 4". If that name
            // already exists, that entry is replaced.
            if (string.IsNullOrWhiteSpace(p.Name))
                p.Name = PacketName + " " + (packetList.Items.Count + 1);
            int i = packetList.Items.Cast<PacketData>().ToList().FindIndex(o => o.Name == p.Name);
            if (i >= 0)
                packetList.Items[i] = p;
            else
                i = packetList.Items.Add(p);
            // Selecting the entry fires SelectedIndexChanged, which loads the saved packet back
            // into the fields.
            packetList.SelectedIndex = i;
            WriteFile();
        }

        void SendPlain()
        {
            byte[] bytes = Encoding.Default.GetBytes(plainBox.Text);
            // Data keeps every encoded byte while Len is capped. For example, 20 bytes with
            // MaxLength 16 gives Len 16.
            var p = new PacketData(bytes, Math.Min(bytes.Length, MaxLength), false) { PhoneNumber = showPhone ? phoneBox.Text : null };
            Send(p);
            // Moves the sent text to the top of the history. Any earlier copy with the same
            // DataString is removed from the list and the combo.
            plain.RemoveAll(o => o.DataString == p.DataString);
            plain.Insert(0, p);
            plainBox.Items.Remove(p.DataString);
            plainBox.Items.Insert(0, p.DataString);
            WriteFile();
        }

        void Send(PacketData p)
        {
            SendPacket?.Invoke(this, p);
        }

        void WriteFile()
        {
            // The timers are rebuilt on every write, even when there is no file to save to.
            UpdateAutoSend();
            if (saveFile != null)
                Main.Utils.SaveData(saveFile, new PacketSerializer(packetList.Items.Cast<PacketData>()) { PlainPackets = plain });
        }

        /// <summary>Adds the messages of a legacy CAN file: each element under its root is one LegacyCan.</summary>
        void ImportLegacyCan()
        {
            using (var dlg = new OpenFileDialog { Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                var doc = new XmlDocument();
                doc.Load(dlg.FileName);
                foreach (XmlElement el in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
                {
                    // The root is set to each element's own name, so children with any tag name
                    // deserialize as LegacyCan.
                    var ser = new XmlSerializer(typeof(LegacyCan), new XmlRootAttribute(el.Name));
                    packetList.Items.Add(((LegacyCan)ser.Deserialize(new XmlNodeReader(el))).ToPacket());
                }
                WriteFile();
            }
        }

        /// <summary>Restarts one timer per listed packet with a period, while auto-send may run.</summary>
        void UpdateAutoSend()
        {
            timers.ForEach(t => t.Dispose());
            timers.Clear();
            // All three conditions are needed: the check box, AutoSenderEnabled and
            // sendingEnabled. ManualSendAlwaysEnabled does not start auto-send.
            if (!autoCheck.Checked || !autoSenderEnabled || !sendingEnabled)
                return;
            foreach (PacketData p in packetList.Items)
            {
                if (p.Period <= 0)
                    continue;
                var timer = new Timer { Interval = p.Period * periodScale };
                // Each timer captures its own packet object. A later save replaces it through
                // WriteFile's rebuild.
                timer.Tick += (s, e) => Send(p);
                timer.Start();
                timers.Add(timer);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timers.ForEach(t => t.Dispose());
            base.Dispose(disposing);
        }
    }
}
