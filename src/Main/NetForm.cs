/*
 * Window of one network interface (NetComm.NetIface): its status and addresses, the WLAN scan list,
 * a log, and the monitor, virtual and virtual disconnect checks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ControlLibrary;
using Main.Controls;
using Main.Controls.Basic;
using Main.Controls.Containers;
using Main.Data;
using static Main.NetComm;

namespace Main
{
    /// <summary>
    /// Each handler for the interface's events reads state again from Iface and repaints its
    /// controls, and the base form's monitor, virtual and log switches are forwarded to the
    /// interface in the Update overrides.
    /// </summary>
    public class NetForm : BaseForm
    {
        NetIface Iface;

        TableLayoutPanel tableLayoutPanel1;
        FlowLayoutPanel statusPanel;
        LedWithLabel open;
        LedWithLabel link;
        LedWithLabel address;
        TableLayoutPanel infoTable;
        IPTextBox ipText, subnetText, gatewayText, dnsText, dhcpText, macText, ssidText, natText, dhcpServerText;
        DataGridView wlanGrid;
        FlowLayoutPanel checkPanel;
        CheckBox monCheck;
        CheckBox virtCheck;
        CheckBox disconnectCheck;
        LogControl logControl1;

        /// <summary>
        /// Controls are built first because the log handler and the event handlers write into them.
        /// Features and the WLAN list are applied once here so that the rows and the grid match the
        /// interface from the start, while status waits for the first StatusChanged.
        /// </summary>
        internal NetForm(NetIface iface)
        {
            InitializeComponent();
            Iface = iface;
            Text = iface.ShowName;
            ShowMonitor = false;

            // Log entries filed under the interface's Name go to this window's log control.
            Log.Instance.AddLogHandler(iface.Name, logControl1.Log);

            iface.StatusChanged += Iface_StatusChanged;
            iface.FeaturesChanged += Iface_FeaturesChanged;
            iface.WlanChanged += Iface_WlanChanged;
            Iface_FeaturesChanged();
            Iface_WlanChanged();
        }

        /// <summary>
        /// Events may come from another thread, so the handler posts itself again to the UI thread
        /// with BeginInvoke. The IsDisposed check comes first because BeginInvoke on a disposed
        /// form throws. An invalid NetInfo leaves the values shown last.
        /// </summary>
        void Iface_StatusChanged()
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(Iface_StatusChanged));
                return;
            }
            NetInfo info = Iface.GetNetInfo;
            if (!info.Valid)
                return;
            open.LedOn = info.Status.HasFlag(IfaceStatus.NET_STAT_OPEN);
            link.LedOn = info.Status.HasFlag(IfaceStatus.NET_STAT_LINK);
            address.LedOn = info.Status.HasFlag(IfaceStatus.NET_STAT_ADDR);

            ipText.Text = info.Ip.Address.ToString();
            subnetText.Text = info.Ip.Subnet.ToString();
            gatewayText.Text = info.Ip.Gateway.ToString();
            // Shows the first two DNS entries joined by a comma, so DNS must hold at least two.
            dnsText.Text = info.Ip.DNS[0] + ", " + info.Ip.DNS[1];
            dhcpText.Text = info.Ip.Flags.HasFlag(IPFlags.IFACE_IP_DHCP) ? info.Ip.Dhcp.ToString() : "Static";
            // Gives the MAC as dash-separated hex pairs, e.g. 00-1A-2B-3C-4D-5E.
            macText.Text = BitConverter.ToString(info.Mac);
            ssidText.Text = info.SSID;
            // Both flags give "Gateway, Forward", one flag gives "Gateway" or "Forward", and
            // neither gives "Off".
            natText.Text = info.NatGw ? (info.NatFwd ? "Gateway, Forward" : "Gateway") : (info.NatFwd ? "Forward" : "Off");
            dhcpServerText.Text = info.DhcpServer.Enable
                ? string.Format("{0} - {1}", info.DhcpServer.First, info.DhcpServer.Last)
                : info.DhcpServer.ToString();

            // The module indicator is green only while the Open LED is on.
            ModuleStatus = open.LedOn ? ModuleStatusEnum.Green : ModuleStatusEnum.None;
        }

        /// <summary>
        /// Hides a row's box and its label when the interface lacks the feature; NAT counts as
        /// present when any bit of its mask is set.
        /// </summary>
        void Iface_FeaturesChanged()
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(Iface_FeaturesChanged));
                return;
            }
            ShowRow(macText, Iface.Features.HasFlag(IfaceFeatures.IFACE_FLAG_MAC));
            ShowRow(ssidText, Iface.Features.HasFlag(IfaceFeatures.IFACE_FLAG_SSID));
            ShowRow(natText, (Iface.Features & IfaceFeatures.IFACE_FLAG_NAT_MASK) != 0);
            ShowRow(dhcpServerText, Iface.Features.HasFlag(IfaceFeatures.IFACE_FLAG_DHCP));
        }

        void Iface_WlanChanged()
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(Iface_WlanChanged));
                return;
            }
            wlanGrid.DataSource = Iface.WlanNetworks;
            // A null list hides the grid instead of showing an empty one.
            wlanGrid.Visible = Iface.WlanNetworks != null;
        }

        /// <summary>
        /// Finds the label in column 0 of the value's row, where AddRow put it, so both parts of a
        /// row hide and show together.
        /// </summary>
        void ShowRow(Control value, bool visible)
        {
            value.Visible = visible;
            infoTable.GetControlFromPosition(0, infoTable.GetRow(value)).Visible = visible;
        }

        protected override void MonitorUpdate()
        {
            // Setting Checked to its current value raises no CheckedChanged, so copying the
            // property into the box does not call back into MonitorEnabled again and again.
            monCheck.Checked = MonitorEnabled;
            Iface.SetMode(IfaceMode.IFACE_MODE_MONITOR, MonitorEnabled);
        }

        protected override void VirtualEnabledUpdate()
        {
            virtCheck.Checked = VirtualEnabled;
            // Disconnect can be toggled only while the virtual mode is on; it starts disabled.
            disconnectCheck.Enabled = VirtualEnabled;
            Iface.SetMode(IfaceMode.IFACE_MODE_VIRTUAL, VirtualEnabled);
        }

        protected override void LogEnableUpdate()
        {
            logControl1.LogEnabled = LogEnabled;
            Iface.LogEnabled = LogEnabled;
        }

        private void monCheck_CheckedChanged(object sender, EventArgs e)
        {
            MonitorEnabled = monCheck.Checked;
        }

        private void virtCheck_CheckedChanged(object sender, EventArgs e)
        {
            VirtualEnabledSet((uint)IfaceMode.IFACE_MODE_VIRTUAL, virtCheck.Checked);
        }

        private void disconnectCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Changes the disconnect flag locally first, and SendState then sends the whole state.
            Iface.SetState(IfaceState.IFACE_STATE_DISCONNECT, disconnectCheck.Checked);
            Iface.SendState();
        }

        public override void SaveLayout(LayoutData layout)
        {
            base.SaveLayout(layout);
            logControl1.SaveLayout(layout);
        }

        public override void LoadLayout(LayoutData layout)
        {
            logControl1.LoadLayout(layout);
            base.LoadLayout(layout);
        }

        IPTextBox AddRow(string name, string caption)
        {
            IPTextBox box = new IPTextBox();
            box.Name = name;
            box.ReadOnly = true;
            box.Dock = DockStyle.Fill;
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            label.Margin = new Padding(3, 6, 3, 3);
            infoTable.RowStyles.Add(new RowStyle());
            // Each call puts the label and the box in the row at RowCount and then increments it,
            // so rows appear in call order, starting from row 0.
            infoTable.Controls.Add(label, 0, infoTable.RowCount);
            infoTable.Controls.Add(box, 1, infoTable.RowCount);
            infoTable.RowCount++;
            return box;
        }

        static LedWithLabel Led(string text)
        {
            LedWithLabel led = new LedWithLabel();
            // The control's Name is the lowercased text, e.g. Open gives open.
            led.Name = text.ToLower();
            led.AutoSize = true;
            led.OffColor = Color.Black;
            led.OnColor = Color.DarkGreen;
            led.Size = new Size(70, 16);
            led.Text = text;
            return led;
        }

        static CheckBox Check(string name, string text, EventHandler changed)
        {
            CheckBox check = new CheckBox();
            check.Name = name;
            check.AutoSize = true;
            check.Text = text;
            check.UseVisualStyleBackColor = true;
            check.CheckedChanged += changed;
            return check;
        }

        #region Designer Code

        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            statusPanel = new FlowLayoutPanel();
            infoTable = new TableLayoutPanel();
            wlanGrid = new DataGridView();
            checkPanel = new FlowLayoutPanel();
            logControl1 = new LogControl();
            SuspendLayout();

            open = Led("Open");
            link = Led("Link");
            address = Led("Address");
            statusPanel.AutoSize = true;
            statusPanel.Dock = DockStyle.Fill;
            statusPanel.Controls.AddRange(new Control[] { open, link, address });

            infoTable.AutoSize = true;
            infoTable.ColumnCount = 2;
            infoTable.ColumnStyles.Add(new ColumnStyle());
            infoTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            infoTable.Dock = DockStyle.Fill;
            infoTable.RowCount = 0;
            ipText = AddRow("ipText", "IP address:");
            subnetText = AddRow("subnetText", "Subnet:");
            gatewayText = AddRow("gatewayText", "Gateway:");
            dnsText = AddRow("dnsText", "DNS:");
            dhcpText = AddRow("dhcpText", "DHCP:");
            macText = AddRow("macText", "MAC:");
            ssidText = AddRow("ssidText", "SSID:");
            natText = AddRow("natText", "NAT:");
            dhcpServerText = AddRow("dhcpServerText", "DHCP server:");

            wlanGrid.Name = "wlanGrid";
            wlanGrid.AllowUserToAddRows = false;
            wlanGrid.AllowUserToDeleteRows = false;
            wlanGrid.AutoGenerateColumns = false;
            wlanGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            wlanGrid.Dock = DockStyle.Fill;
            wlanGrid.ReadOnly = true;
            wlanGrid.RowHeadersVisible = false;
            wlanGrid.Size = new Size(400, 120);
            foreach (string[] col in new[] {
                new[] { "SSID", "SSID" }, new[] { "MacString", "MAC" },
                new[] { "FreqString", "Frequency" }, new[] { "SignalString", "Signal" } })
            {
                wlanGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = col[0], HeaderText = col[1] });
            }

            monCheck = Check("monCheck", "Monitor", monCheck_CheckedChanged);
            virtCheck = Check("virtCheck", "Virtual", virtCheck_CheckedChanged);
            disconnectCheck = Check("disconnectCheck", "Disconnect", disconnectCheck_CheckedChanged);
            disconnectCheck.Enabled = false;
            checkPanel.AutoSize = true;
            checkPanel.Dock = DockStyle.Fill;
            checkPanel.Controls.AddRange(new Control[] { monCheck, virtCheck, disconnectCheck });

            logControl1.Name = "logControl1";
            logControl1.Dock = DockStyle.Fill;
            logControl1.MinimumSize = new Size(170, 150);
            logControl1.Mode = Main.Controls.Logs.LogDataMode.Simple;

            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(statusPanel, 0, 0);
            tableLayoutPanel1.Controls.Add(infoTable, 0, 1);
            tableLayoutPanel1.Controls.Add(wlanGrid, 0, 2);
            tableLayoutPanel1.Controls.Add(checkPanel, 0, 3);
            tableLayoutPanel1.Controls.Add(logControl1, 0, 4);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.RowCount = 5;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 60F));

            AutoScaleDimensions = new SizeF(6F, 13F);
            ClientSize = new Size(420, 560);
            Controls.Add(tableLayoutPanel1);
            Controls.SetChildIndex(tableLayoutPanel1, 0);
            Name = "NetForm";
            Text = "Network interface";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
