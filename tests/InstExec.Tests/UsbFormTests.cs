/*
 * Checks the USB host window against messages published on /D2C/USB. An info message sets the
 * number of port roots, a power message colours the ports and the module status, update messages
 * add devices under their dotted paths, and delete messages remove them. Showing or hiding the
 * window sends a monitor mode on /USB. Each test starts from the constructor, which enables and
 * shows the form, and it finds nodes by walking the tree level by level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Main;
using Main.Controls.Containers;
using Xunit;

namespace InstExec.Tests
{
    /// <summary>
    /// The USB host window as the program creates it, driven by device messages on /USB.
    /// </summary>
    public class UsbFormTests
    {
        readonly UsbForm form;
        readonly TreeView tree;

        /// <summary>Opens the window through its entry in the main window's module list.</summary>
        public UsbFormTests()
        {
            form = App.Form<UsbForm>();
            tree = Ui.Run(() => (TreeView)form.Controls.Find("usbTree", true).Single());
            // An info message for one port is expected to enable the form; showing it is only
            // attempted after that.
            Publish(1, 1);
            Assert.True(Ui.WaitFor(() => form.FormEnabled));
            Tick(true);
        }

        void Tick(bool on)
        {
            var entry = App.Field<List<FormHolder>>("forms").Single(h => h.Form == form).Module;
            Ui.Run(() => entry.Checked = on);
            Assert.True(Ui.WaitFor(() => form.Visible == on));
        }

        static void Publish(params byte[] msg) => Device.Publish("/D2C/USB", msg);

        static byte[] Str(string s) => Encoding.UTF8.GetBytes(s + "\0");

        /// <summary>
        /// Layout: type 4, device type, id, the path as null-terminated UTF-8, vid and pid as
        /// little-endian ushorts written by BinaryWriter, then the serial, manufacturer, product
        /// and version strings, each null-terminated.
        /// </summary>
        static void Update(byte type, byte id, string path, ushort vid, ushort pid, string product)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write((byte)4); w.Write(type); w.Write(id); w.Write(Str(path)); w.Write(vid); w.Write(pid);
            w.Write(Str("SN42")); w.Write(Str("Acme")); w.Write(Str(product)); w.Write(Str("1.00"));
            Publish(ms.ToArray());
        }

        int Image(string key) => tree.ImageList.Images.IndexOfKey(key);

        /// <summary>
        /// Walks one level per path element, matching either Text or Name. It returns null as soon
        /// as a level has no match, otherwise the node matched last.
        /// </summary>
        TreeNode Node(params string[] path)
        {
            TreeNodeCollection nodes = tree.Nodes;
            TreeNode n = null;
            foreach (var p in path)
            {
                n = nodes.Cast<TreeNode>().FirstOrDefault(x => x.Text == p || x.Name == p);
                if (n == null) return null;
                nodes = n.Nodes;
            }
            return n;
        }

        [Fact]
        public void Info_ShowsPortsAndPowerColoursTheEntry()
        {
            Publish(1, 3);
            Assert.True(Ui.WaitFor(() => form.Present
                && tree.Nodes.Cast<TreeNode>().Select(n => n.Text).SequenceEqual(new[] { "Port-1", "Port-2", "Port-3" })));

            // Power value 0x02 lights only the second of the three ports (Root instead of RootOff)
            // and turns the module status green.
            Publish(0x10, 0x02);
            Assert.True(Ui.WaitFor(() => form.ModuleStatus == BaseForm.ModuleStatusEnum.Green
                && tree.Nodes.Cast<TreeNode>().Select(n => n.ImageIndex).SequenceEqual(new[] { Image("RootOff"), Image("Root"), Image("RootOff") })));

            // Power 0 turns the port back off and clears the status to None.
            Publish(0x10, 0);
            Assert.True(Ui.WaitFor(() => form.ModuleStatus == BaseForm.ModuleStatusEnum.None && Node("Port-2").ImageIndex == Image("RootOff")));
        }

        [Fact]
        public void DataUpdate_AddsDevicesUnderTheirPath_DataDelete_RemovesThem()
        {
            Publish(1, 2);
            // Path "usb1.2" lands as node "2" under a node "usb1" under Port-1; that middle node
            // has empty text until a hub is reported for it.
            Update(2, 5, "usb1.2", 0x1234, 0xABCD, "Widget");
            Update(1, 0, "usb2", 0x0424, 0x2514, "USB hub");
            Assert.True(Ui.WaitFor(() => Node("Port-2", "usb2") != null && Node("Port-1", "usb1", "2") != null));
            Ui.Run(() =>
            {
                var serial = Node("Port-1", "usb1", "2");
                Assert.Equal("Serial Adapter, ID: 5 [1234:ABCD] Widget", serial.Text);
                Assert.Equal(Image("Serial"), serial.ImageIndex);
                Assert.Equal("", Node("Port-1", "usb1").Text);
                Assert.Equal("Hub [0424:2514] USB hub", Node("Port-2", "usb2").Text);
            });

            // A hub reported after the device behind it keeps that device.
            Update(1, 0, "usb1", 0x0424, 0x2514, "USB hub");
            // Reporting the hub later fills in the text of the existing node instead of replacing
            // it, so the device beneath survives.
            Assert.True(Ui.WaitFor(() => Node("Port-1", "usb1").Text == "Hub [0424:2514] USB hub"));
            Assert.NotNull(Ui.Run(() => Node("Port-1", "usb1", "2")));

            // Delete message: type 3, then the null-terminated path. Only that device goes; its
            // parent and the other port's hub stay.
            Publish(new byte[] { 3 }.Concat(Str("usb1.2")).ToArray());
            Assert.True(Ui.WaitFor(() => Node("Port-1", "usb1") != null && Node("Port-1", "usb1").Nodes.Count == 0 && Node("Port-2", "usb2") != null));
        }

        [Fact]
        public void DoubleClick_ShowsTheDeviceDetails()
        {
            Publish(1, 1);
            Update(3, 1, "usb1", 0x0781, 0x5567, "Cruzer");
            Assert.True(Ui.WaitFor(() => Node("Port-1", "usb1") != null));
            Ui.Run(() =>
            {
                tree.SelectedNode = Node("Port-1", "usb1");
                // OnDoubleClick is protected, so it is reached by reflection. It is queued with
                // BeginInvoke so that Run returns before the message box blocks the UI thread, and
                // the box can then be read and closed from the test thread.
                var onDoubleClick = typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
                tree.BeginInvoke((Action)(() => onDoubleClick.Invoke(tree, new object[] { EventArgs.Empty })));
            });
            string text = Modules.CloseMessageBox();
            Assert.Equal("Path: usb1\nType: Mass Storage Device\nID: 0781:5567\nManufacturer: Acme\nProduct: Cruzer\nSerial number: SN42\nVersion: 1.00", text);
        }

        [Fact]
        public void Showing_SendsMonitorMode()
        {
            // Hides the form first and clears sent messages so that the mode messages seen come
            // from this show and hide. The form is left shown, as the constructor left it.
            Tick(false);
            Device.ClearSent();
            Tick(true);
            Assert.NotNull(Device.WaitSent("/USB", p => p.SequenceEqual(new byte[] { 2, 1, 0 })));
            Tick(false);
            Assert.NotNull(Device.WaitSent("/USB", p => p.SequenceEqual(new byte[] { 2, 0, 0 })));
            Tick(true);
        }
    }
}
