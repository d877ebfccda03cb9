using System.Windows.Forms;

namespace MessageControls
{
    partial class MessageControl
    {
        GroupBox group;
        TableLayoutPanel layout;
        FlowLayoutPanel plainRow;
        ComboBox packetList, plainBox;
        Button saveButton, deleteButton, importButton, sendButton, plainButton;
        CheckBox binaryCheck, extCheck, autoCheck;
        Label idLabel, phoneLabel, fromLabel, toLabel, dataLabel, scaleLabel;
        ControlLibrary.HexNumericUpDown idBox;
        NumericUpDown fromBox, toBox, periodBox;
        TextBox phoneBox;
        MixedEdit edit;

        static Label NewLabel(string text, string name)
        {
            return new Label { Text = text, Name = name, AutoSize = true, Margin = new Padding(3, 7, 0, 0) };
        }

        static FlowLayoutPanel NewRow(params Control[] controls)
        {
            var row = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, Margin = new Padding(0), WrapContents = true };
            row.Controls.AddRange(controls);
            return row;
        }

        private void InitializeComponent()
        {
            packetList = new ComboBox { Name = "packetList", Width = 180, DisplayMember = "Name" };
            saveButton = new Button { Name = "saveButton", Text = "Save", AutoSize = true };
            deleteButton = new Button { Name = "deleteButton", Text = "Delete", AutoSize = true };
            importButton = new Button { Name = "importButton", Text = "Import...", AutoSize = true, Visible = false };
            binaryCheck = new CheckBox { Name = "binaryCheck", Text = "Binary", AutoSize = true };
            idLabel = NewLabel("ID", "idLabel");
            idBox = new ControlLibrary.HexNumericUpDown { Name = "idBox", Hexadecimal = true, Maximum = 0x1FFFFFFF, Width = 90 };
            extCheck = new CheckBox { Name = "extCheck", Text = "Ext. ID", AutoSize = true };
            phoneLabel = NewLabel("Phone", "phoneLabel");
            phoneBox = new TextBox { Name = "phoneBox", Width = 110 };
            fromLabel = NewLabel("From", "fromLabel");
            fromBox = new NumericUpDown { Name = "fromBox", Maximum = 255, Width = 50 };
            toLabel = NewLabel("To", "toLabel");
            toBox = new NumericUpDown { Name = "toBox", Maximum = 255, Width = 50 };
            dataLabel = NewLabel("Packet", "dataLabel");
            edit = new MixedEdit { Name = "edit", Dock = DockStyle.Fill, EditMode = MixedEdit.EditModeType.MODE_TEXT };
            periodBox = new NumericUpDown { Name = "periodBox", Maximum = 120000, Width = 70 };
            scaleLabel = NewLabel("x 1 ms", "scaleLabel");
            autoCheck = new CheckBox { Name = "autoCheck", Text = "Auto send", AutoSize = true };
            sendButton = new Button { Name = "sendButton", Text = "Send", AutoSize = true };
            plainBox = new ComboBox { Name = "plainBox", Width = 250 };
            plainButton = new Button { Name = "plainButton", Text = "Send text", AutoSize = true };
            plainRow = NewRow(plainBox, plainButton);
            foreach (Control c in new Control[] { idLabel, idBox, extCheck, phoneLabel, phoneBox, fromLabel, fromBox, toLabel, toBox })
                c.Visible = false;

            layout = new TableLayoutPanel { Name = "layout", Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 6 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            for (int i = 0; i < 6; i++)
                layout.RowStyles.Add(i == 3 ? new RowStyle(SizeType.Percent, 100f) : new RowStyle(SizeType.AutoSize));
            layout.Controls.Add(NewRow(packetList, saveButton, deleteButton, importButton), 0, 0);
            layout.Controls.Add(NewRow(binaryCheck, idLabel, idBox, extCheck, phoneLabel, phoneBox, fromLabel, fromBox, toLabel, toBox), 0, 1);
            layout.Controls.Add(dataLabel, 0, 2);
            layout.Controls.Add(edit, 0, 3);
            layout.Controls.Add(NewRow(NewLabel("Period", "periodLabel"), periodBox, scaleLabel, autoCheck, sendButton), 0, 4);
            layout.Controls.Add(plainRow, 0, 5);

            group = new GroupBox { Name = "group", Dock = DockStyle.Fill };
            group.Controls.Add(layout);
            Controls.Add(group);
            Name = "MessageControl";
            Size = new System.Drawing.Size(400, 230);
        }
    }
}
