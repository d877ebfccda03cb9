namespace Main.Modules.Core
{
    using System.Windows.Forms;

    public partial class InsightForm : Controls.Containers.BaseForm
    {
        /// <summary>
        /// Initializes the UI components
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            MessageControls.PacketData packetData1 = new MessageControls.PacketData();
            this.splitCodeThreads = new System.Windows.Forms.SplitContainer();
            this.codeTree = new Aga.Controls.Tree.TreeViewAdv();
            this.nodeIcon = new Aga.Controls.Tree.NodeControls.NodeStateIcon();
            this.nodeName = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeSeparator = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeType = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeThreadSta = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeValue = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeNodeRef = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.callStackGroup = new System.Windows.Forms.GroupBox();
            this.threadTree = new Aga.Controls.Tree.TreeViewAdv();
            this.stackIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.stackLevelText = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.stackNameText = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.stackSeparatorText = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.stackType = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.stackValueText = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.stackRefText = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.threadStatus = new System.Windows.Forms.Label();
            this.threadMenuPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.threadList = new System.Windows.Forms.ComboBox();
            this.threadToolStrip = new System.Windows.Forms.ToolStrip();
            this.threadRefreshTool = new System.Windows.Forms.ToolStripButton();
            this.threadStopTool = new System.Windows.Forms.ToolStripButton();
            this.threadResumeTool = new System.Windows.Forms.ToolStripButton();
            this.threadUpdateStackTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.threadGoToTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.threadFindGlobalVarTool = new System.Windows.Forms.ToolStripButton();
            this.threadSyncVariableTool = new System.Windows.Forms.ToolStripButton();
            this.threadFollowRefTool = new System.Windows.Forms.ToolStripButton();
            this.rightPanel = new System.Windows.Forms.Panel();
            this.valueGroup = new System.Windows.Forms.GroupBox();
            this.arrayTabs = new System.Windows.Forms.TabControl();
            this.tablePage = new System.Windows.Forms.TabPage();
            this.arrayTable = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValDec = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValHex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValChar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValBool = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colValFloat = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.binPage = new System.Windows.Forms.TabPage();
            this.hexView = new MessageControls.FixedMixedEdit();
            this.varEditControl = new Main.Modules.Core.VarEditControl();
            this.largeValPanel = new System.Windows.Forms.Panel();
            this.valueStatus = new System.Windows.Forms.Label();
            this.rwPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.varRead = new System.Windows.Forms.Button();
            this.varWrite = new System.Windows.Forms.Button();
            this.statusGroup = new System.Windows.Forms.GroupBox();
            this.varPanel = new System.Windows.Forms.TableLayoutPanel();
            this.varGlobalVal = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.btnGlobalValue = new System.Windows.Forms.Button();
            this.varName = new System.Windows.Forms.Label();
            this.lblLastRead = new System.Windows.Forms.Label();
            this.lastReadLabel = new System.Windows.Forms.Label();
            this.lblThread = new System.Windows.Forms.Label();
            this.varThread = new System.Windows.Forms.Label();
            this.lblTest = new System.Windows.Forms.Label();
            this.varTest = new System.Windows.Forms.Label();
            this.lblEip = new System.Windows.Forms.Label();
            this.varEip = new System.Windows.Forms.Label();
            this.varType = new System.Windows.Forms.Label();
            this.varPath = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblGlobalVal = new System.Windows.Forms.Label();
            this.nodeStatus = new System.Windows.Forms.Label();
            this.prjGroup = new System.Windows.Forms.GroupBox();
            this.lblError = new System.Windows.Forms.Label();
            this.prjName = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reloadMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.readToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findVarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.breakpointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enableBreakpointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.threadsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resumeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.updateCurrentThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopCurrentThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resumeCurrentThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showDebugValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.threadMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.getThreadStatusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showThreadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getStackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.varMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.readValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findGlobalValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.findGlobalVariableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.reloadVarsTool = new System.Windows.Forms.ToolStripButton();
            this.enableBreakpointsTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.autoUpdateThreadsTool = new System.Windows.Forms.ToolStripButton();
            this.updateThreadsTool = new System.Windows.Forms.ToolStripButton();
            this.stopAllThreadsTool = new System.Windows.Forms.ToolStripButton();
            this.startAllThreadsTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.codeCurrentThreadUpdateTool = new System.Windows.Forms.ToolStripButton();
            this.codeCurrentThreadStopTool = new System.Windows.Forms.ToolStripButton();
            this.codeCurrentThreadResumeTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.backButtonTool = new System.Windows.Forms.ToolStripButton();
            this.detailsUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.searchPanel = new System.Windows.Forms.Panel();
            this.searchResult = new System.Windows.Forms.ListBox();
            this.searchMenuPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.searchText = new System.Windows.Forms.TextBox();
            this.searchButton = new System.Windows.Forms.Button();
            this.splitMainSearch = new System.Windows.Forms.SplitContainer();
            this.searchToolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.closeSearchTool = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitCodeThreads)).BeginInit();
            this.splitCodeThreads.Panel1.SuspendLayout();
            this.splitCodeThreads.Panel2.SuspendLayout();
            this.splitCodeThreads.SuspendLayout();
            this.callStackGroup.SuspendLayout();
            this.threadMenuPanel.SuspendLayout();
            this.threadToolStrip.SuspendLayout();
            this.rightPanel.SuspendLayout();
            this.valueGroup.SuspendLayout();
            this.arrayTabs.SuspendLayout();
            this.tablePage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.arrayTable)).BeginInit();
            this.binPage.SuspendLayout();
            this.rwPanel.SuspendLayout();
            this.statusGroup.SuspendLayout();
            this.varPanel.SuspendLayout();
            this.prjGroup.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.threadMenu.SuspendLayout();
            this.varMenu.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.searchPanel.SuspendLayout();
            this.searchMenuPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMainSearch)).BeginInit();
            this.splitMainSearch.Panel1.SuspendLayout();
            this.splitMainSearch.Panel2.SuspendLayout();
            this.splitMainSearch.SuspendLayout();
            this.searchToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitCodeThreads
            // 
            this.splitCodeThreads.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitCodeThreads.Location = new System.Drawing.Point(0, 0);
            this.splitCodeThreads.MinimumSize = new System.Drawing.Size(400, 0);
            this.splitCodeThreads.Name = "splitCodeThreads";
            this.splitCodeThreads.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitCodeThreads.Panel1
            // 
            this.splitCodeThreads.Panel1.Controls.Add(this.codeTree);
            this.splitCodeThreads.Panel1MinSize = 200;
            // 
            // splitCodeThreads.Panel2
            // 
            this.splitCodeThreads.Panel2.Controls.Add(this.callStackGroup);
            this.splitCodeThreads.Panel2.Controls.Add(this.threadMenuPanel);
            this.splitCodeThreads.Panel2MinSize = 150;
            this.splitCodeThreads.Size = new System.Drawing.Size(565, 531);
            this.splitCodeThreads.SplitterDistance = 297;
            this.splitCodeThreads.TabIndex = 30;
            // 
            // codeTree
            // 
            this.codeTree.AutoSpanColumns = true;
            this.codeTree.BackColor = System.Drawing.SystemColors.Window;
            this.codeTree.BackColor2 = System.Drawing.SystemColors.Window;
            this.codeTree.BackgroundPaintMode = Aga.Controls.Tree.BackgroundPaintMode.StandardAndBackgroundImage;
            this.codeTree.ColumnHeaderHeight = 0;
            this.codeTree.DefaultToolTipProvider = null;
            this.codeTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.codeTree.DragDropMarkColor = System.Drawing.Color.Black;
            this.codeTree.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.codeTree.FullRowSelect = true;
            this.codeTree.HighlightColorActive = System.Drawing.SystemColors.Highlight;
            this.codeTree.HighlightColorInactive = System.Drawing.SystemColors.GradientInactiveCaption;
            this.codeTree.Indent = 20;
            this.codeTree.LineColor = System.Drawing.SystemColors.ControlDark;
            this.codeTree.Location = new System.Drawing.Point(0, 0);
            this.codeTree.Model = null;
            this.codeTree.Name = "codeTree";
            this.codeTree.NodeControls.Add(this.nodeIcon);
            this.codeTree.NodeControls.Add(this.nodeName);
            this.codeTree.NodeControls.Add(this.nodeSeparator);
            this.codeTree.NodeControls.Add(this.nodeType);
            this.codeTree.NodeControls.Add(this.nodeThreadSta);
            this.codeTree.NodeControls.Add(this.nodeValue);
            this.codeTree.NodeControls.Add(this.nodeNodeRef);
            this.codeTree.OnVisibleOverride = null;
            this.codeTree.SelectedNode = null;
            this.codeTree.Size = new System.Drawing.Size(565, 297);
            this.codeTree.TabIndex = 28;
            this.codeTree.Text = "Code Tree";
            this.codeTree.NodeMouseClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.codeTree_NodeMouseClick);
            this.codeTree.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.codeTree_NodeMouseDoubleClick);
            this.codeTree.SelectionChanged += new System.EventHandler(this.codeTree_SelectionChanged);
            this.codeTree.Enter += new System.EventHandler(this.codeTree_Enter);
            this.codeTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.codeTree_KeyUp);
            this.codeTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.codeTree_MouseUp);
            // 
            // nodeIcon
            // 
            this.nodeIcon.DataPropertyName = "Icon";
            this.nodeIcon.LeftMargin = 1;
            this.nodeIcon.ParentColumn = null;
            this.nodeIcon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.ScaleUp;
            // 
            // nodeName
            // 
            this.nodeName.DataPropertyName = "Text";
            this.nodeName.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeName.IncrementalSearchEnabled = true;
            this.nodeName.LeftMargin = 0;
            this.nodeName.ParentColumn = null;
            this.nodeName.DrawText += new System.EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(this.NodeName_DrawText);
            // 
            // nodeSeparator
            // 
            this.nodeSeparator.DataPropertyName = "Separator";
            this.nodeSeparator.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeSeparator.IncrementalSearchEnabled = true;
            this.nodeSeparator.LeftMargin = 0;
            this.nodeSeparator.ParentColumn = null;
            this.nodeSeparator.DrawText += new System.EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(this.NodeSeparator_DrawText);
            // 
            // nodeType
            // 
            this.nodeType.DataPropertyName = "DataType";
            this.nodeType.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeType.IncrementalSearchEnabled = true;
            this.nodeType.LeftMargin = 0;
            this.nodeType.ParentColumn = null;
            this.nodeType.DrawText += new System.EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(this.NodeType_DrawText);
            // 
            // nodeThreadSta
            // 
            this.nodeThreadSta.DataPropertyName = "ThreadState";
            this.nodeThreadSta.IncrementalSearchEnabled = true;
            this.nodeThreadSta.LeftMargin = 0;
            this.nodeThreadSta.ParentColumn = null;
            this.nodeThreadSta.DrawText += new System.EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(this.nodeCommon_DrawText);
            // 
            // nodeValue
            // 
            this.nodeValue.DataPropertyName = "Value";
            this.nodeValue.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeValue.IncrementalSearchEnabled = true;
            this.nodeValue.LeftMargin = 0;
            this.nodeValue.ParentColumn = null;
            this.nodeValue.DrawText += new System.EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(this.nodeCommon_DrawText);
            // 
            // nodeNodeRef
            // 
            this.nodeNodeRef.DataPropertyName = "NodeRef";
            this.nodeNodeRef.IncrementalSearchEnabled = true;
            this.nodeNodeRef.LeftMargin = 0;
            this.nodeNodeRef.ParentColumn = null;
            this.nodeNodeRef.DrawText += new System.EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(this.nodeCommon_DrawText);
            // 
            // callStackGroup
            // 
            this.callStackGroup.Controls.Add(this.threadTree);
            this.callStackGroup.Controls.Add(this.threadStatus);
            this.callStackGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.callStackGroup.Location = new System.Drawing.Point(0, 54);
            this.callStackGroup.Name = "callStackGroup";
            this.callStackGroup.Size = new System.Drawing.Size(565, 176);
            this.callStackGroup.TabIndex = 32;
            this.callStackGroup.TabStop = false;
            this.callStackGroup.Text = "Call stack";
            // 
            // threadTree
            // 
            this.threadTree.BackColor = System.Drawing.SystemColors.Window;
            this.threadTree.BackColor2 = System.Drawing.SystemColors.Window;
            this.threadTree.BackgroundPaintMode = Aga.Controls.Tree.BackgroundPaintMode.StandardAndBackgroundImage;
            this.threadTree.DefaultToolTipProvider = null;
            this.threadTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.threadTree.DragDropMarkColor = System.Drawing.Color.Black;
            this.threadTree.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.threadTree.FullRowSelect = true;
            this.threadTree.HighlightColorActive = System.Drawing.SystemColors.Highlight;
            this.threadTree.HighlightColorInactive = System.Drawing.SystemColors.GradientInactiveCaption;
            this.threadTree.Indent = 20;
            this.threadTree.LineColor = System.Drawing.SystemColors.ControlDark;
            this.threadTree.Location = new System.Drawing.Point(3, 29);
            this.threadTree.Model = null;
            this.threadTree.Name = "threadTree";
            this.threadTree.NodeControls.Add(this.stackIcon);
            this.threadTree.NodeControls.Add(this.stackLevelText);
            this.threadTree.NodeControls.Add(this.stackNameText);
            this.threadTree.NodeControls.Add(this.stackSeparatorText);
            this.threadTree.NodeControls.Add(this.stackType);
            this.threadTree.NodeControls.Add(this.stackValueText);
            this.threadTree.NodeControls.Add(this.stackRefText);
            this.threadTree.OnVisibleOverride = null;
            this.threadTree.SelectedNode = null;
            this.threadTree.Size = new System.Drawing.Size(559, 144);
            this.threadTree.TabIndex = 31;
            this.threadTree.Text = "treeViewAdv1";
            this.threadTree.NodeMouseClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.threadTree_NodeMouseClick);
            this.threadTree.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.threadTree_NodeMouseDoubleClick);
            this.threadTree.SelectionChanged += new System.EventHandler(this.threadTree_SelectionChanged);
            this.threadTree.Collapsed += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.threadTree_Collapsed);
            this.threadTree.Expanded += new System.EventHandler<Aga.Controls.Tree.TreeViewAdvEventArgs>(this.threadTree_Expanded);
            this.threadTree.Enter += new System.EventHandler(this.threadTree_Enter);
            this.threadTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.threadTree_MouseUp);
            // 
            // stackIcon
            // 
            this.stackIcon.DataPropertyName = "Icon";
            this.stackIcon.LeftMargin = 0;
            this.stackIcon.ParentColumn = null;
            this.stackIcon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.ScaleUp;
            // 
            // stackLevelText
            // 
            this.stackLevelText.DataPropertyName = "LevelStr";
            this.stackLevelText.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stackLevelText.IncrementalSearchEnabled = true;
            this.stackLevelText.LeftMargin = 0;
            this.stackLevelText.ParentColumn = null;
            this.stackLevelText.DrawText += new System.EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(this.stackCommon_DrawText);
            // 
            // stackNameText
            // 
            this.stackNameText.DataPropertyName = "Text";
            this.stackNameText.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stackNameText.IncrementalSearchEnabled = true;
            this.stackNameText.LeftMargin = 0;
            this.stackNameText.ParentColumn = null;
            this.stackNameText.DrawText += new System.EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(this.stackCommon_DrawText);
            // 
            // stackSeparatorText
            // 
            this.stackSeparatorText.DataPropertyName = "Separator";
            this.stackSeparatorText.IncrementalSearchEnabled = true;
            this.stackSeparatorText.LeftMargin = 0;
            this.stackSeparatorText.ParentColumn = null;
            this.stackSeparatorText.DrawText += new System.EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(this.stackCommon_DrawText);
            // 
            // stackType
            // 
            this.stackType.DataPropertyName = "DataType";
            this.stackType.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stackType.IncrementalSearchEnabled = true;
            this.stackType.LeftMargin = 0;
            this.stackType.ParentColumn = null;
            this.stackType.DrawText += new System.EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(this.stackType_DrawText);
            // 
            // stackValueText
            // 
            this.stackValueText.DataPropertyName = "Value";
            this.stackValueText.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stackValueText.IncrementalSearchEnabled = true;
            this.stackValueText.LeftMargin = 0;
            this.stackValueText.ParentColumn = null;
            this.stackValueText.DrawText += new System.EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(this.stackCommon_DrawText);
            // 
            // stackRefText
            // 
            this.stackRefText.DataPropertyName = "NodeRef";
            this.stackRefText.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stackRefText.IncrementalSearchEnabled = true;
            this.stackRefText.LeftMargin = 0;
            this.stackRefText.ParentColumn = null;
            this.stackRefText.DrawText += new System.EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(this.stackCommon_DrawText);
            // 
            // threadStatus
            // 
            this.threadStatus.AutoSize = true;
            this.threadStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.threadStatus.Location = new System.Drawing.Point(3, 16);
            this.threadStatus.Name = "threadStatus";
            this.threadStatus.Size = new System.Drawing.Size(81, 13);
            this.threadStatus.TabIndex = 30;
            this.threadStatus.Text = "Thread status...";
            this.threadStatus.Visible = false;
            // 
            // threadMenuPanel
            // 
            this.threadMenuPanel.AutoSize = true;
            this.threadMenuPanel.Controls.Add(this.threadList);
            this.threadMenuPanel.Controls.Add(this.threadToolStrip);
            this.threadMenuPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.threadMenuPanel.Location = new System.Drawing.Point(0, 0);
            this.threadMenuPanel.Name = "threadMenuPanel";
            this.threadMenuPanel.Size = new System.Drawing.Size(565, 54);
            this.threadMenuPanel.TabIndex = 33;
            // 
            // threadList
            // 
            this.threadList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.threadList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.threadList.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.threadList.FormattingEnabled = true;
            this.threadList.Location = new System.Drawing.Point(3, 3);
            this.threadList.Name = "threadList";
            this.threadList.Size = new System.Drawing.Size(390, 23);
            this.threadList.TabIndex = 32;
            this.threadList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.threadList_DrawItem);
            this.threadList.DropDown += new System.EventHandler(this.threadList_DropDown);
            this.threadList.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.threadList_MeasureItem);
            this.threadList.SelectionChangeCommitted += new System.EventHandler(this.threadList_SelectionChangeCommitted);
            // 
            // threadToolStrip
            // 
            this.threadToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.threadRefreshTool,
            this.threadStopTool,
            this.threadResumeTool,
            this.threadUpdateStackTool,
            this.toolStripSeparator5,
            this.threadGoToTool,
            this.toolStripSeparator6,
            this.threadFindGlobalVarTool,
            this.threadSyncVariableTool,
            this.threadFollowRefTool});
            this.threadToolStrip.Location = new System.Drawing.Point(0, 29);
            this.threadToolStrip.Name = "threadToolStrip";
            this.threadToolStrip.Size = new System.Drawing.Size(208, 25);
            this.threadToolStrip.TabIndex = 33;
            this.threadToolStrip.Text = "toolStrip2";
            // 
            // threadRefreshTool
            // 
            this.threadRefreshTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.threadRefreshTool.Image = global::Main.Properties.Resources.refresh_thread;
            this.threadRefreshTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.threadRefreshTool.Name = "threadRefreshTool";
            this.threadRefreshTool.Size = new System.Drawing.Size(23, 22);
            this.threadRefreshTool.Text = "Update Thread";
            this.threadRefreshTool.Click += new System.EventHandler(this.threadRefreshTool_Click);
            // 
            // threadStopTool
            // 
            this.threadStopTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.threadStopTool.Image = global::Main.Properties.Resources.stop_thread;
            this.threadStopTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.threadStopTool.Name = "threadStopTool";
            this.threadStopTool.Size = new System.Drawing.Size(23, 22);
            this.threadStopTool.Text = "Pause thread";
            this.threadStopTool.Click += new System.EventHandler(this.threadStopTool_Click);
            // 
            // threadResumeTool
            // 
            this.threadResumeTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.threadResumeTool.Image = global::Main.Properties.Resources.resume_thread;
            this.threadResumeTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.threadResumeTool.Name = "threadResumeTool";
            this.threadResumeTool.Size = new System.Drawing.Size(23, 22);
            this.threadResumeTool.Text = "Resume thread";
            this.threadResumeTool.Click += new System.EventHandler(this.threadResumeTool_Click);
            // 
            // threadUpdateStackTool
            // 
            this.threadUpdateStackTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.threadUpdateStackTool.Image = global::Main.Properties.Resources.Thread;
            this.threadUpdateStackTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.threadUpdateStackTool.Name = "threadUpdateStackTool";
            this.threadUpdateStackTool.Size = new System.Drawing.Size(23, 22);
            this.threadUpdateStackTool.Text = "Get stack";
            this.threadUpdateStackTool.Click += new System.EventHandler(this.threadUpdateStackTool_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // threadGoToTool
            // 
            this.threadGoToTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.threadGoToTool.Image = global::Main.Properties.Resources.GoToThread;
            this.threadGoToTool.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.threadGoToTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.threadGoToTool.Name = "threadGoToTool";
            this.threadGoToTool.Size = new System.Drawing.Size(23, 22);
            this.threadGoToTool.Text = "Find thread in global tree";
            this.threadGoToTool.Click += new System.EventHandler(this.threadGoToTool_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // threadFindGlobalVarTool
            // 
            this.threadFindGlobalVarTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.threadFindGlobalVarTool.Image = global::Main.Properties.Resources.GoToGlobal;
            this.threadFindGlobalVarTool.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.threadFindGlobalVarTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.threadFindGlobalVarTool.Name = "threadFindGlobalVarTool";
            this.threadFindGlobalVarTool.Size = new System.Drawing.Size(23, 22);
            this.threadFindGlobalVarTool.Text = "Find global variable";
            this.threadFindGlobalVarTool.Click += new System.EventHandler(this.threadFindGlobalVarTool_Click);
            // 
            // threadSyncVariableTool
            // 
            this.threadSyncVariableTool.CheckOnClick = true;
            this.threadSyncVariableTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.threadSyncVariableTool.Image = global::Main.Properties.Resources.Link;
            this.threadSyncVariableTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.threadSyncVariableTool.Name = "threadSyncVariableTool";
            this.threadSyncVariableTool.Size = new System.Drawing.Size(23, 22);
            this.threadSyncVariableTool.Text = "<>";
            this.threadSyncVariableTool.ToolTipText = "Synchronize variables";
            this.threadSyncVariableTool.Click += new System.EventHandler(this.threadSyncVariableTool_Click);
            // 
            // threadFollowRefTool
            // 
            this.threadFollowRefTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.threadFollowRefTool.Image = global::Main.Properties.Resources.GoToVar;
            this.threadFollowRefTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.threadFollowRefTool.Name = "threadFollowRefTool";
            this.threadFollowRefTool.Size = new System.Drawing.Size(23, 22);
            this.threadFollowRefTool.Text = "Follow reference";
            this.threadFollowRefTool.Click += new System.EventHandler(this.threadFollowRefTool_Click);
            // 
            // rightPanel
            // 
            this.rightPanel.Controls.Add(this.valueGroup);
            this.rightPanel.Controls.Add(this.rwPanel);
            this.rightPanel.Controls.Add(this.statusGroup);
            this.rightPanel.Controls.Add(this.prjGroup);
            this.rightPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightPanel.Location = new System.Drawing.Point(565, 0);
            this.rightPanel.MinimumSize = new System.Drawing.Size(300, 100);
            this.rightPanel.Name = "rightPanel";
            this.rightPanel.Size = new System.Drawing.Size(300, 531);
            this.rightPanel.TabIndex = 28;
            // 
            // valueGroup
            // 
            this.valueGroup.Controls.Add(this.arrayTabs);
            this.valueGroup.Controls.Add(this.varEditControl);
            this.valueGroup.Controls.Add(this.largeValPanel);
            this.valueGroup.Controls.Add(this.valueStatus);
            this.valueGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.valueGroup.Location = new System.Drawing.Point(0, 241);
            this.valueGroup.Name = "valueGroup";
            this.valueGroup.Size = new System.Drawing.Size(300, 261);
            this.valueGroup.TabIndex = 3;
            this.valueGroup.TabStop = false;
            this.valueGroup.Text = "Value";
            // 
            // arrayTabs
            // 
            this.arrayTabs.Controls.Add(this.tablePage);
            this.arrayTabs.Controls.Add(this.binPage);
            this.arrayTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.arrayTabs.Location = new System.Drawing.Point(3, 51);
            this.arrayTabs.MinimumSize = new System.Drawing.Size(0, 100);
            this.arrayTabs.Name = "arrayTabs";
            this.arrayTabs.SelectedIndex = 0;
            this.arrayTabs.Size = new System.Drawing.Size(294, 207);
            this.arrayTabs.TabIndex = 28;
            this.arrayTabs.SelectedIndexChanged += new System.EventHandler(this.arrayTabs_SelectedIndexChanged);
            // 
            // tablePage
            // 
            this.tablePage.Controls.Add(this.arrayTable);
            this.tablePage.Location = new System.Drawing.Point(4, 22);
            this.tablePage.Name = "tablePage";
            this.tablePage.Padding = new System.Windows.Forms.Padding(3);
            this.tablePage.Size = new System.Drawing.Size(286, 181);
            this.tablePage.TabIndex = 1;
            this.tablePage.Text = "Table";
            this.tablePage.UseVisualStyleBackColor = true;
            // 
            // arrayTable
            // 
            this.arrayTable.AllowUserToAddRows = false;
            this.arrayTable.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.arrayTable.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.arrayTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.arrayTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colValDec,
            this.colValHex,
            this.colValChar,
            this.colValBool,
            this.colValFloat});
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.arrayTable.DefaultCellStyle = dataGridViewCellStyle5;
            this.arrayTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.arrayTable.Location = new System.Drawing.Point(3, 3);
            this.arrayTable.Name = "arrayTable";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.arrayTable.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.arrayTable.RowHeadersVisible = false;
            this.arrayTable.Size = new System.Drawing.Size(280, 175);
            this.arrayTable.TabIndex = 0;
            this.arrayTable.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.arrayTable_CellEndEdit);
            // 
            // colName
            // 
            this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colName.DataPropertyName = "Name";
            this.colName.HeaderText = "Name";
            this.colName.Name = "colName";
            this.colName.ReadOnly = true;
            // 
            // colValDec
            // 
            this.colValDec.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colValDec.DataPropertyName = "ValDec";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colValDec.DefaultCellStyle = dataGridViewCellStyle2;
            this.colValDec.HeaderText = "Decimal";
            this.colValDec.MaxInputLength = 11;
            this.colValDec.Name = "colValDec";
            this.colValDec.Width = 70;
            // 
            // colValHex
            // 
            this.colValHex.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colValHex.DataPropertyName = "ValHex";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colValHex.DefaultCellStyle = dataGridViewCellStyle3;
            this.colValHex.HeaderText = "Hexadecimal";
            this.colValHex.MaxInputLength = 10;
            this.colValHex.Name = "colValHex";
            this.colValHex.Width = 93;
            // 
            // colValChar
            // 
            this.colValChar.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colValChar.DataPropertyName = "ValChar";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.colValChar.DefaultCellStyle = dataGridViewCellStyle4;
            this.colValChar.HeaderText = "Char";
            this.colValChar.MaxInputLength = 1;
            this.colValChar.Name = "colValChar";
            this.colValChar.Width = 54;
            // 
            // colValBool
            // 
            this.colValBool.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colValBool.DataPropertyName = "ValBool";
            this.colValBool.HeaderText = "Value";
            this.colValBool.Name = "colValBool";
            this.colValBool.Width = 59;
            // 
            // colValFloat
            // 
            this.colValFloat.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colValFloat.DataPropertyName = "ValFloat";
            this.colValFloat.HeaderText = "Value";
            this.colValFloat.Name = "colValFloat";
            this.colValFloat.Width = 59;
            // 
            // binPage
            // 
            this.binPage.Controls.Add(this.hexView);
            this.binPage.Location = new System.Drawing.Point(4, 22);
            this.binPage.Name = "binPage";
            this.binPage.Padding = new System.Windows.Forms.Padding(3);
            this.binPage.Size = new System.Drawing.Size(286, 181);
            this.binPage.TabIndex = 0;
            this.binPage.Text = "Binary";
            this.binPage.UseVisualStyleBackColor = true;
            // 
            // hexView
            // 
            this.hexView.AlwaysFullData = true;
            this.hexView.Data = new byte[16];
            this.hexView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hexView.EditMode = MessageControls.MixedEdit.EditModeType.MODE_HEX;
            this.hexView.GroupSize = 4;
            this.hexView.Location = new System.Drawing.Point(3, 3);
            this.hexView.MaxLength = 16;
            this.hexView.MinimumSize = new System.Drawing.Size(300, 100);
            this.hexView.Name = "hexView";
            packetData1.Binary = true;
            packetData1.Data = new byte[0];
            packetData1.ID = ((uint)(0u));
            packetData1.Len = 0;
            packetData1.Name = null;
            packetData1.Period = 0;
            packetData1.PhoneNumber = null;
            packetData1.Receiver = ((byte)(0));
            packetData1.Sender = ((byte)(0));
            this.hexView.Packet = packetData1;
            this.hexView.ReadOnly = false;
            this.hexView.ReadOnlyLength = true;
            this.hexView.ShowLength = true;
            this.hexView.Size = new System.Drawing.Size(300, 175);
            this.hexView.TabIndex = 27;
            this.hexView.Validated += new System.EventHandler(this.hexView_Validated);
            // 
            // varEditControl
            // 
            this.varEditControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.varEditControl.IntAsHex = false;
            this.varEditControl.Location = new System.Drawing.Point(3, 29);
            this.varEditControl.MinimumSize = new System.Drawing.Size(45, 22);
            this.varEditControl.Name = "varEditControl";
            this.varEditControl.Size = new System.Drawing.Size(294, 22);
            this.varEditControl.TabIndex = 26;
            this.varEditControl.TextMinSize = new System.Drawing.Size(45, 100);
            this.varEditControl.ValueChanged += new System.EventHandler(this.varEditControl_ValueChanged);
            // 
            // largeValPanel
            // 
            this.largeValPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.largeValPanel.Location = new System.Drawing.Point(3, 29);
            this.largeValPanel.Name = "largeValPanel";
            this.largeValPanel.Size = new System.Drawing.Size(294, 229);
            this.largeValPanel.TabIndex = 1;
            // 
            // valueStatus
            // 
            this.valueStatus.AutoSize = true;
            this.valueStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.valueStatus.Location = new System.Drawing.Point(3, 16);
            this.valueStatus.Name = "valueStatus";
            this.valueStatus.Size = new System.Drawing.Size(65, 13);
            this.valueStatus.TabIndex = 29;
            this.valueStatus.Text = "Value status";
            // 
            // rwPanel
            // 
            this.rwPanel.AutoSize = true;
            this.rwPanel.Controls.Add(this.varRead);
            this.rwPanel.Controls.Add(this.varWrite);
            this.rwPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.rwPanel.Location = new System.Drawing.Point(0, 502);
            this.rwPanel.Name = "rwPanel";
            this.rwPanel.Size = new System.Drawing.Size(300, 29);
            this.rwPanel.TabIndex = 2;
            // 
            // varRead
            // 
            this.varRead.Location = new System.Drawing.Point(3, 3);
            this.varRead.Name = "varRead";
            this.varRead.Size = new System.Drawing.Size(77, 23);
            this.varRead.TabIndex = 6;
            this.varRead.Text = "Read";
            this.varRead.UseVisualStyleBackColor = true;
            this.varRead.Click += new System.EventHandler(this.varRead_Click);
            // 
            // varWrite
            // 
            this.varWrite.Location = new System.Drawing.Point(86, 3);
            this.varWrite.Name = "varWrite";
            this.varWrite.Size = new System.Drawing.Size(77, 23);
            this.varWrite.TabIndex = 7;
            this.varWrite.Text = "Write";
            this.varWrite.UseVisualStyleBackColor = true;
            this.varWrite.Click += new System.EventHandler(this.varWrite_Click);
            // 
            // statusGroup
            // 
            this.statusGroup.AutoSize = true;
            this.statusGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.statusGroup.Controls.Add(this.varPanel);
            this.statusGroup.Controls.Add(this.nodeStatus);
            this.statusGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.statusGroup.Location = new System.Drawing.Point(0, 45);
            this.statusGroup.Name = "statusGroup";
            this.statusGroup.Size = new System.Drawing.Size(300, 196);
            this.statusGroup.TabIndex = 22;
            this.statusGroup.TabStop = false;
            this.statusGroup.Text = "Status";
            // 
            // varPanel
            // 
            this.varPanel.AutoSize = true;
            this.varPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.varPanel.ColumnCount = 3;
            this.varPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.varPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.varPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.varPanel.Controls.Add(this.varGlobalVal, 1, 6);
            this.varPanel.Controls.Add(this.lblName, 0, 0);
            this.varPanel.Controls.Add(this.btnGlobalValue, 2, 6);
            this.varPanel.Controls.Add(this.varName, 1, 0);
            this.varPanel.Controls.Add(this.lblLastRead, 0, 3);
            this.varPanel.Controls.Add(this.lastReadLabel, 1, 3);
            this.varPanel.Controls.Add(this.lblThread, 0, 4);
            this.varPanel.Controls.Add(this.varThread, 1, 4);
            this.varPanel.Controls.Add(this.lblTest, 0, 7);
            this.varPanel.Controls.Add(this.varTest, 1, 7);
            this.varPanel.Controls.Add(this.lblEip, 0, 5);
            this.varPanel.Controls.Add(this.varEip, 1, 5);
            this.varPanel.Controls.Add(this.varType, 1, 1);
            this.varPanel.Controls.Add(this.varPath, 1, 2);
            this.varPanel.Controls.Add(this.lblType, 0, 1);
            this.varPanel.Controls.Add(this.lblPath, 0, 2);
            this.varPanel.Controls.Add(this.lblGlobalVal, 0, 6);
            this.varPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.varPanel.Location = new System.Drawing.Point(3, 29);
            this.varPanel.Name = "varPanel";
            this.varPanel.RowCount = 8;
            this.varPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.varPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.varPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.varPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.varPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.varPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.varPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.varPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.varPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.varPanel.Size = new System.Drawing.Size(294, 164);
            this.varPanel.TabIndex = 0;
            // 
            // varGlobalVal
            // 
            this.varGlobalVal.AutoSize = true;
            this.varGlobalVal.Font = new System.Drawing.Font("Consolas", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.varGlobalVal.Location = new System.Drawing.Point(97, 124);
            this.varGlobalVal.Margin = new System.Windows.Forms.Padding(3);
            this.varGlobalVal.Name = "varGlobalVal";
            this.varGlobalVal.Size = new System.Drawing.Size(10, 18);
            this.varGlobalVal.TabIndex = 38;
            this.varGlobalVal.Text = "-";
            this.varGlobalVal.UseCompatibleTextRendering = true;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(3, 3);
            this.lblName.Margin = new System.Windows.Forms.Padding(3);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "Name:";
            // 
            // btnGlobalValue
            // 
            this.btnGlobalValue.BackgroundImage = global::Main.Properties.Resources.GoToVar;
            this.btnGlobalValue.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnGlobalValue.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnGlobalValue.FlatAppearance.BorderSize = 0;
            this.btnGlobalValue.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGlobalValue.Location = new System.Drawing.Point(275, 124);
            this.btnGlobalValue.Name = "btnGlobalValue";
            this.btnGlobalValue.Size = new System.Drawing.Size(16, 16);
            this.btnGlobalValue.TabIndex = 39;
            this.btnGlobalValue.UseVisualStyleBackColor = true;
            this.btnGlobalValue.Click += new System.EventHandler(this.btnGlobalValue_Click);
            // 
            // varName
            // 
            this.varName.AutoSize = true;
            this.varPanel.SetColumnSpan(this.varName, 2);
            this.varName.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.varName.Location = new System.Drawing.Point(97, 3);
            this.varName.Margin = new System.Windows.Forms.Padding(3);
            this.varName.Name = "varName";
            this.varName.Size = new System.Drawing.Size(28, 14);
            this.varName.TabIndex = 0;
            this.varName.Text = "N/A";
            // 
            // lblLastRead
            // 
            this.lblLastRead.AutoSize = true;
            this.lblLastRead.Location = new System.Drawing.Point(3, 67);
            this.lblLastRead.Margin = new System.Windows.Forms.Padding(3);
            this.lblLastRead.Name = "lblLastRead";
            this.lblLastRead.Size = new System.Drawing.Size(54, 13);
            this.lblLastRead.TabIndex = 26;
            this.lblLastRead.Text = "Last read:";
            // 
            // lastReadLabel
            // 
            this.lastReadLabel.AutoSize = true;
            this.varPanel.SetColumnSpan(this.lastReadLabel, 2);
            this.lastReadLabel.Location = new System.Drawing.Point(97, 67);
            this.lastReadLabel.Margin = new System.Windows.Forms.Padding(3);
            this.lastReadLabel.Name = "lastReadLabel";
            this.lastReadLabel.Size = new System.Drawing.Size(10, 13);
            this.lastReadLabel.TabIndex = 27;
            this.lastReadLabel.Text = " ";
            // 
            // lblThread
            // 
            this.lblThread.AutoSize = true;
            this.lblThread.Location = new System.Drawing.Point(3, 86);
            this.lblThread.Margin = new System.Windows.Forms.Padding(3);
            this.lblThread.Name = "lblThread";
            this.lblThread.Size = new System.Drawing.Size(72, 13);
            this.lblThread.TabIndex = 28;
            this.lblThread.Text = "Thread State:";
            // 
            // varThread
            // 
            this.varThread.AutoSize = true;
            this.varPanel.SetColumnSpan(this.varThread, 2);
            this.varThread.Location = new System.Drawing.Point(97, 86);
            this.varThread.Margin = new System.Windows.Forms.Padding(3);
            this.varThread.Name = "varThread";
            this.varThread.Size = new System.Drawing.Size(10, 13);
            this.varThread.TabIndex = 29;
            this.varThread.Text = "-";
            // 
            // lblTest
            // 
            this.lblTest.AutoSize = true;
            this.lblTest.Location = new System.Drawing.Point(3, 148);
            this.lblTest.Margin = new System.Windows.Forms.Padding(3);
            this.lblTest.Name = "lblTest";
            this.lblTest.Size = new System.Drawing.Size(39, 13);
            this.lblTest.TabIndex = 30;
            this.lblTest.Text = "Debug";
            // 
            // varTest
            // 
            this.varTest.AutoSize = true;
            this.varPanel.SetColumnSpan(this.varTest, 2);
            this.varTest.Location = new System.Drawing.Point(97, 148);
            this.varTest.Margin = new System.Windows.Forms.Padding(3);
            this.varTest.Name = "varTest";
            this.varTest.Size = new System.Drawing.Size(24, 13);
            this.varTest.TabIndex = 31;
            this.varTest.Text = "test";
            // 
            // lblEip
            // 
            this.lblEip.AutoSize = true;
            this.lblEip.Location = new System.Drawing.Point(3, 105);
            this.lblEip.Margin = new System.Windows.Forms.Padding(3);
            this.lblEip.Name = "lblEip";
            this.lblEip.Size = new System.Drawing.Size(88, 13);
            this.lblEip.TabIndex = 33;
            this.lblEip.Text = "Program counter:";
            // 
            // varEip
            // 
            this.varEip.AutoSize = true;
            this.varPanel.SetColumnSpan(this.varEip, 2);
            this.varEip.Location = new System.Drawing.Point(97, 105);
            this.varEip.Margin = new System.Windows.Forms.Padding(3);
            this.varEip.Name = "varEip";
            this.varEip.Size = new System.Drawing.Size(16, 13);
            this.varEip.TabIndex = 34;
            this.varEip.Text = "...";
            // 
            // varType
            // 
            this.varType.AutoSize = true;
            this.varPanel.SetColumnSpan(this.varType, 2);
            this.varType.Font = new System.Drawing.Font("Consolas", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.varType.Location = new System.Drawing.Point(97, 23);
            this.varType.Margin = new System.Windows.Forms.Padding(3);
            this.varType.Name = "varType";
            this.varType.Size = new System.Drawing.Size(35, 14);
            this.varType.TabIndex = 3;
            this.varType.Text = "Type";
            // 
            // varPath
            // 
            this.varPath.AutoSize = true;
            this.varPanel.SetColumnSpan(this.varPath, 2);
            this.varPath.Font = new System.Drawing.Font("Consolas", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.varPath.Location = new System.Drawing.Point(97, 43);
            this.varPath.Margin = new System.Windows.Forms.Padding(3);
            this.varPath.Name = "varPath";
            this.varPath.Size = new System.Drawing.Size(24, 18);
            this.varPath.TabIndex = 40;
            this.varPath.Text = "   ";
            this.varPath.UseCompatibleTextRendering = true;
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(3, 23);
            this.lblType.Margin = new System.Windows.Forms.Padding(3);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(34, 13);
            this.lblType.TabIndex = 2;
            this.lblType.Text = "Type:";
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new System.Drawing.Point(3, 43);
            this.lblPath.Margin = new System.Windows.Forms.Padding(3);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(51, 13);
            this.lblPath.TabIndex = 35;
            this.lblPath.Text = "Location:";
            // 
            // lblGlobalVal
            // 
            this.lblGlobalVal.AutoSize = true;
            this.lblGlobalVal.Location = new System.Drawing.Point(3, 124);
            this.lblGlobalVal.Margin = new System.Windows.Forms.Padding(3);
            this.lblGlobalVal.Name = "lblGlobalVal";
            this.lblGlobalVal.Size = new System.Drawing.Size(57, 13);
            this.lblGlobalVal.TabIndex = 36;
            this.lblGlobalVal.Text = "Reference";
            // 
            // nodeStatus
            // 
            this.nodeStatus.AutoSize = true;
            this.nodeStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.nodeStatus.Location = new System.Drawing.Point(3, 16);
            this.nodeStatus.Margin = new System.Windows.Forms.Padding(3);
            this.nodeStatus.Name = "nodeStatus";
            this.nodeStatus.Size = new System.Drawing.Size(64, 13);
            this.nodeStatus.TabIndex = 24;
            this.nodeStatus.Text = "Node status";
            // 
            // prjGroup
            // 
            this.prjGroup.AutoSize = true;
            this.prjGroup.Controls.Add(this.lblError);
            this.prjGroup.Controls.Add(this.prjName);
            this.prjGroup.Dock = System.Windows.Forms.DockStyle.Top;
            this.prjGroup.Location = new System.Drawing.Point(0, 0);
            this.prjGroup.Name = "prjGroup";
            this.prjGroup.Size = new System.Drawing.Size(300, 45);
            this.prjGroup.TabIndex = 24;
            this.prjGroup.TabStop = false;
            this.prjGroup.Text = "Project status";
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblError.Location = new System.Drawing.Point(3, 29);
            this.lblError.Margin = new System.Windows.Forms.Padding(3);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(287, 13);
            this.lblError.TabIndex = 23;
            this.lblError.Text = "No map file found. Please build project with debug enabled.";
            // 
            // prjName
            // 
            this.prjName.AutoSize = true;
            this.prjName.Dock = System.Windows.Forms.DockStyle.Top;
            this.prjName.Location = new System.Drawing.Point(3, 16);
            this.prjName.Name = "prjName";
            this.prjName.Size = new System.Drawing.Size(53, 13);
            this.prjName.TabIndex = 24;
            this.prjName.Text = "Map file: -";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mapToolStripMenuItem,
            this.breakpointsToolStripMenuItem,
            this.threadsToolStripMenuItem,
            this.debugToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(865, 24);
            this.menuStrip1.TabIndex = 29;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mapToolStripMenuItem
            // 
            this.mapToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reloadMapToolStripMenuItem,
            this.readToolStripMenuItem,
            this.editToolStripMenuItem,
            this.findVarToolStripMenuItem});
            this.mapToolStripMenuItem.Name = "mapToolStripMenuItem";
            this.mapToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
            this.mapToolStripMenuItem.Text = "&Variables";
            // 
            // reloadMapToolStripMenuItem
            // 
            this.reloadMapToolStripMenuItem.Image = global::Main.Properties.Resources.Refresh;
            this.reloadMapToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.reloadMapToolStripMenuItem.Name = "reloadMapToolStripMenuItem";
            this.reloadMapToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.reloadMapToolStripMenuItem.Text = "&Reload";
            this.reloadMapToolStripMenuItem.Click += new System.EventHandler(this.reloadMapToolStripMenuItem_Click);
            // 
            // readToolStripMenuItem
            // 
            this.readToolStripMenuItem.Name = "readToolStripMenuItem";
            this.readToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.readToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.readToolStripMenuItem.Text = "Rea&d";
            this.readToolStripMenuItem.Click += new System.EventHandler(this.readToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.editToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.editToolStripMenuItem.Text = "&Edit";
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // findVarToolStripMenuItem
            // 
            this.findVarToolStripMenuItem.Name = "findVarToolStripMenuItem";
            this.findVarToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.findVarToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
            this.findVarToolStripMenuItem.Text = "&Find";
            this.findVarToolStripMenuItem.Click += new System.EventHandler(this.findVarToolStripMenuItem_Click);
            // 
            // breakpointsToolStripMenuItem
            // 
            this.breakpointsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enableBreakpointsToolStripMenuItem});
            this.breakpointsToolStripMenuItem.Name = "breakpointsToolStripMenuItem";
            this.breakpointsToolStripMenuItem.Size = new System.Drawing.Size(81, 20);
            this.breakpointsToolStripMenuItem.Text = "&Breakpoints";
            // 
            // enableBreakpointsToolStripMenuItem
            // 
            this.enableBreakpointsToolStripMenuItem.CheckOnClick = true;
            this.enableBreakpointsToolStripMenuItem.Image = global::Main.Properties.Resources.breakpoint;
            this.enableBreakpointsToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.enableBreakpointsToolStripMenuItem.Name = "enableBreakpointsToolStripMenuItem";
            this.enableBreakpointsToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.enableBreakpointsToolStripMenuItem.Text = "&Enable breakpoints";
            this.enableBreakpointsToolStripMenuItem.Click += new System.EventHandler(this.enableBreakpointsToolStripMenuItem_Click);
            // 
            // threadsToolStripMenuItem
            // 
            this.threadsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoUpdateToolStripMenuItem,
            this.updateToolStripMenuItem,
            this.stopAllToolStripMenuItem,
            this.resumeAllToolStripMenuItem,
            this.toolStripSeparator1,
            this.updateCurrentThreadToolStripMenuItem,
            this.stopCurrentThreadToolStripMenuItem,
            this.resumeCurrentThreadToolStripMenuItem});
            this.threadsToolStripMenuItem.Name = "threadsToolStripMenuItem";
            this.threadsToolStripMenuItem.Size = new System.Drawing.Size(60, 20);
            this.threadsToolStripMenuItem.Text = "&Threads";
            // 
            // autoUpdateToolStripMenuItem
            // 
            this.autoUpdateToolStripMenuItem.CheckOnClick = true;
            this.autoUpdateToolStripMenuItem.Image = global::Main.Properties.Resources.auto_update_threads;
            this.autoUpdateToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.autoUpdateToolStripMenuItem.Name = "autoUpdateToolStripMenuItem";
            this.autoUpdateToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.autoUpdateToolStripMenuItem.Text = "&Auto update";
            this.autoUpdateToolStripMenuItem.Click += new System.EventHandler(this.autoUpdateToolStripMenuItem_Click);
            // 
            // updateToolStripMenuItem
            // 
            this.updateToolStripMenuItem.Image = global::Main.Properties.Resources.RefreshThreads;
            this.updateToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            this.updateToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F4)));
            this.updateToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.updateToolStripMenuItem.Text = "&Update All";
            this.updateToolStripMenuItem.Click += new System.EventHandler(this.updateToolStripMenuItem_Click);
            // 
            // stopAllToolStripMenuItem
            // 
            this.stopAllToolStripMenuItem.Image = global::Main.Properties.Resources.pause_threads;
            this.stopAllToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stopAllToolStripMenuItem.Name = "stopAllToolStripMenuItem";
            this.stopAllToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F12)));
            this.stopAllToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.stopAllToolStripMenuItem.Text = "&Pause All";
            this.stopAllToolStripMenuItem.Click += new System.EventHandler(this.stopAllToolStripMenuItem_Click);
            // 
            // resumeAllToolStripMenuItem
            // 
            this.resumeAllToolStripMenuItem.Image = global::Main.Properties.Resources.Play;
            this.resumeAllToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.resumeAllToolStripMenuItem.Name = "resumeAllToolStripMenuItem";
            this.resumeAllToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.resumeAllToolStripMenuItem.Text = "&Resume All";
            this.resumeAllToolStripMenuItem.Click += new System.EventHandler(this.resumeAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(216, 6);
            // 
            // updateCurrentThreadToolStripMenuItem
            // 
            this.updateCurrentThreadToolStripMenuItem.Image = global::Main.Properties.Resources.refresh_thread;
            this.updateCurrentThreadToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.updateCurrentThreadToolStripMenuItem.Name = "updateCurrentThreadToolStripMenuItem";
            this.updateCurrentThreadToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.updateCurrentThreadToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.updateCurrentThreadToolStripMenuItem.Text = "Up&date current thread";
            this.updateCurrentThreadToolStripMenuItem.Click += new System.EventHandler(this.updateCurrentThreadToolStripMenuItem_Click);
            // 
            // stopCurrentThreadToolStripMenuItem
            // 
            this.stopCurrentThreadToolStripMenuItem.Image = global::Main.Properties.Resources.stop_thread;
            this.stopCurrentThreadToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stopCurrentThreadToolStripMenuItem.Name = "stopCurrentThreadToolStripMenuItem";
            this.stopCurrentThreadToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F12;
            this.stopCurrentThreadToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.stopCurrentThreadToolStripMenuItem.Text = "Pau&se current thread";
            this.stopCurrentThreadToolStripMenuItem.Click += new System.EventHandler(this.stopCurrentThreadToolStripMenuItem_Click);
            // 
            // resumeCurrentThreadToolStripMenuItem
            // 
            this.resumeCurrentThreadToolStripMenuItem.Image = global::Main.Properties.Resources.resume_thread;
            this.resumeCurrentThreadToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.resumeCurrentThreadToolStripMenuItem.Name = "resumeCurrentThreadToolStripMenuItem";
            this.resumeCurrentThreadToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.resumeCurrentThreadToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.resumeCurrentThreadToolStripMenuItem.Text = "R&esume current thread";
            this.resumeCurrentThreadToolStripMenuItem.Click += new System.EventHandler(this.resumeCurrentThreadToolStripMenuItem_Click);
            // 
            // debugToolStripMenuItem
            // 
            this.debugToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showDebugValuesToolStripMenuItem,
            this.testToolStripMenuItem});
            this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
            this.debugToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.debugToolStripMenuItem.Text = "&Debug";
            this.debugToolStripMenuItem.Visible = false;
            // 
            // showDebugValuesToolStripMenuItem
            // 
            this.showDebugValuesToolStripMenuItem.CheckOnClick = true;
            this.showDebugValuesToolStripMenuItem.Name = "showDebugValuesToolStripMenuItem";
            this.showDebugValuesToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.showDebugValuesToolStripMenuItem.Text = "&Show debug values";
            this.showDebugValuesToolStripMenuItem.Click += new System.EventHandler(this.showDebugValuesToolStripMenuItem_Click);
            // 
            // testToolStripMenuItem
            // 
            this.testToolStripMenuItem.Name = "testToolStripMenuItem";
            this.testToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.testToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.testToolStripMenuItem.Text = "Test";
            this.testToolStripMenuItem.Click += new System.EventHandler(this.testToolStripMenuItem_Click);
            // 
            // threadMenu
            // 
            this.threadMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.getThreadStatusToolStripMenuItem,
            this.stopThreadToolStripMenuItem,
            this.startThreadToolStripMenuItem,
            this.showThreadToolStripMenuItem,
            this.getStackToolStripMenuItem,
            this.collapseAllToolStripMenuItem1});
            this.threadMenu.Name = "threadMenu";
            this.threadMenu.Size = new System.Drawing.Size(186, 136);
            // 
            // getThreadStatusToolStripMenuItem
            // 
            this.getThreadStatusToolStripMenuItem.Image = global::Main.Properties.Resources.refresh_thread;
            this.getThreadStatusToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.getThreadStatusToolStripMenuItem.Name = "getThreadStatusToolStripMenuItem";
            this.getThreadStatusToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.getThreadStatusToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.getThreadStatusToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.getThreadStatusToolStripMenuItem.Text = "Get Thread Status";
            this.getThreadStatusToolStripMenuItem.Click += new System.EventHandler(this.getThreadStatusToolStripMenuItem_Click);
            // 
            // stopThreadToolStripMenuItem
            // 
            this.stopThreadToolStripMenuItem.Image = global::Main.Properties.Resources.stop_thread;
            this.stopThreadToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stopThreadToolStripMenuItem.Name = "stopThreadToolStripMenuItem";
            this.stopThreadToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.stopThreadToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F12;
            this.stopThreadToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.stopThreadToolStripMenuItem.Text = "Pause Thread";
            this.stopThreadToolStripMenuItem.Click += new System.EventHandler(this.stopThreadToolStripMenuItem_Click);
            // 
            // startThreadToolStripMenuItem
            // 
            this.startThreadToolStripMenuItem.Image = global::Main.Properties.Resources.resume_thread;
            this.startThreadToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.startThreadToolStripMenuItem.Name = "startThreadToolStripMenuItem";
            this.startThreadToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.startThreadToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.startThreadToolStripMenuItem.Text = "Resume Thread";
            this.startThreadToolStripMenuItem.Click += new System.EventHandler(this.startThreadToolStripMenuItem_Click);
            // 
            // showThreadToolStripMenuItem
            // 
            this.showThreadToolStripMenuItem.Name = "showThreadToolStripMenuItem";
            this.showThreadToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.showThreadToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.showThreadToolStripMenuItem.Text = "Show thread";
            this.showThreadToolStripMenuItem.Click += new System.EventHandler(this.showThreadToolStripMenuItem_Click);
            // 
            // getStackToolStripMenuItem
            // 
            this.getStackToolStripMenuItem.Image = global::Main.Properties.Resources.Thread;
            this.getStackToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.getStackToolStripMenuItem.Name = "getStackToolStripMenuItem";
            this.getStackToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.getStackToolStripMenuItem.Text = "Get Stack";
            this.getStackToolStripMenuItem.Click += new System.EventHandler(this.getStackToolStripMenuItem_Click);
            // 
            // collapseAllToolStripMenuItem1
            // 
            this.collapseAllToolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.collapseAllToolStripMenuItem1.Name = "collapseAllToolStripMenuItem1";
            this.collapseAllToolStripMenuItem1.Size = new System.Drawing.Size(185, 22);
            this.collapseAllToolStripMenuItem1.Text = "&Collapse Children";
            this.collapseAllToolStripMenuItem1.Click += new System.EventHandler(this.collapseAllToolStripMenuItem_Click);
            // 
            // varMenu
            // 
            this.varMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.readValueToolStripMenuItem,
            this.editValueToolStripMenuItem,
            this.findGlobalValueToolStripMenuItem,
            this.collapseAllToolStripMenuItem,
            this.findGlobalVariableToolStripMenuItem});
            this.varMenu.Name = "varMenu";
            this.varMenu.Size = new System.Drawing.Size(178, 114);
            // 
            // readValueToolStripMenuItem
            // 
            this.readValueToolStripMenuItem.Name = "readValueToolStripMenuItem";
            this.readValueToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.readValueToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.readValueToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.readValueToolStripMenuItem.Text = "&Read value";
            this.readValueToolStripMenuItem.Click += new System.EventHandler(this.readValueToolStripMenuItem_Click);
            // 
            // editValueToolStripMenuItem
            // 
            this.editValueToolStripMenuItem.Name = "editValueToolStripMenuItem";
            this.editValueToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.editValueToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.editValueToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.editValueToolStripMenuItem.Text = "&Edit value";
            this.editValueToolStripMenuItem.Click += new System.EventHandler(this.editValueToolStripMenuItem_Click);
            // 
            // findGlobalValueToolStripMenuItem
            // 
            this.findGlobalValueToolStripMenuItem.Image = global::Main.Properties.Resources.GoToVar;
            this.findGlobalValueToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.findGlobalValueToolStripMenuItem.Name = "findGlobalValueToolStripMenuItem";
            this.findGlobalValueToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.findGlobalValueToolStripMenuItem.Text = "Follow reference";
            this.findGlobalValueToolStripMenuItem.Click += new System.EventHandler(this.findGlobalValueToolStripMenuItem_Click);
            // 
            // collapseAllToolStripMenuItem
            // 
            this.collapseAllToolStripMenuItem.Name = "collapseAllToolStripMenuItem";
            this.collapseAllToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.collapseAllToolStripMenuItem.Text = "&Collapse Children";
            this.collapseAllToolStripMenuItem.Click += new System.EventHandler(this.collapseAllToolStripMenuItem_Click);
            // 
            // findGlobalVariableToolStripMenuItem
            // 
            this.findGlobalVariableToolStripMenuItem.Image = global::Main.Properties.Resources.GoToGlobal;
            this.findGlobalVariableToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.findGlobalVariableToolStripMenuItem.Name = "findGlobalVariableToolStripMenuItem";
            this.findGlobalVariableToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.findGlobalVariableToolStripMenuItem.Text = "Find &global variable";
            this.findGlobalVariableToolStripMenuItem.Click += new System.EventHandler(this.findGlobalVariableToolStripMenuItem_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reloadVarsTool,
            this.enableBreakpointsTool,
            this.toolStripSeparator3,
            this.autoUpdateThreadsTool,
            this.updateThreadsTool,
            this.stopAllThreadsTool,
            this.startAllThreadsTool,
            this.toolStripSeparator2,
            this.codeCurrentThreadUpdateTool,
            this.codeCurrentThreadStopTool,
            this.codeCurrentThreadResumeTool,
            this.toolStripSeparator4,
            this.backButtonTool});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(865, 25);
            this.toolStrip1.TabIndex = 31;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // reloadVarsTool
            // 
            this.reloadVarsTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.reloadVarsTool.Image = global::Main.Properties.Resources.Refresh;
            this.reloadVarsTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.reloadVarsTool.Name = "reloadVarsTool";
            this.reloadVarsTool.Size = new System.Drawing.Size(23, 22);
            this.reloadVarsTool.Text = "Reload variables";
            this.reloadVarsTool.Click += new System.EventHandler(this.reloadVarsTool_Click);
            // 
            // enableBreakpointsTool
            // 
            this.enableBreakpointsTool.CheckOnClick = true;
            this.enableBreakpointsTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.enableBreakpointsTool.Image = global::Main.Properties.Resources.breakpoint;
            this.enableBreakpointsTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.enableBreakpointsTool.Name = "enableBreakpointsTool";
            this.enableBreakpointsTool.Size = new System.Drawing.Size(23, 22);
            this.enableBreakpointsTool.Text = "Enable breakpoints";
            this.enableBreakpointsTool.Click += new System.EventHandler(this.enableBreakpointTool_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // autoUpdateThreadsTool
            // 
            this.autoUpdateThreadsTool.CheckOnClick = true;
            this.autoUpdateThreadsTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.autoUpdateThreadsTool.Image = global::Main.Properties.Resources.auto_update_threads;
            this.autoUpdateThreadsTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.autoUpdateThreadsTool.Name = "autoUpdateThreadsTool";
            this.autoUpdateThreadsTool.Size = new System.Drawing.Size(23, 22);
            this.autoUpdateThreadsTool.Text = "Auto update threads";
            this.autoUpdateThreadsTool.Click += new System.EventHandler(this.autoUpdateThreadsTool_Click);
            // 
            // updateThreadsTool
            // 
            this.updateThreadsTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.updateThreadsTool.Image = global::Main.Properties.Resources.RefreshThreads;
            this.updateThreadsTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.updateThreadsTool.Name = "updateThreadsTool";
            this.updateThreadsTool.Size = new System.Drawing.Size(23, 22);
            this.updateThreadsTool.Text = "Update threads";
            this.updateThreadsTool.Click += new System.EventHandler(this.updateThreadsTool_Click);
            // 
            // stopAllThreadsTool
            // 
            this.stopAllThreadsTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.stopAllThreadsTool.Image = global::Main.Properties.Resources.pause_threads;
            this.stopAllThreadsTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.stopAllThreadsTool.Name = "stopAllThreadsTool";
            this.stopAllThreadsTool.Size = new System.Drawing.Size(23, 22);
            this.stopAllThreadsTool.Text = "Pause all threads";
            this.stopAllThreadsTool.Click += new System.EventHandler(this.stopAllThreadsTool_Click);
            // 
            // startAllThreadsTool
            // 
            this.startAllThreadsTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.startAllThreadsTool.Image = global::Main.Properties.Resources.Play;
            this.startAllThreadsTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.startAllThreadsTool.Name = "startAllThreadsTool";
            this.startAllThreadsTool.Size = new System.Drawing.Size(23, 22);
            this.startAllThreadsTool.Text = "Resume all threads";
            this.startAllThreadsTool.Click += new System.EventHandler(this.startAllThreadsTool_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // codeCurrentThreadUpdateTool
            // 
            this.codeCurrentThreadUpdateTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.codeCurrentThreadUpdateTool.Image = global::Main.Properties.Resources.refresh_thread;
            this.codeCurrentThreadUpdateTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.codeCurrentThreadUpdateTool.Name = "codeCurrentThreadUpdateTool";
            this.codeCurrentThreadUpdateTool.Size = new System.Drawing.Size(23, 22);
            this.codeCurrentThreadUpdateTool.Text = "Update thread";
            this.codeCurrentThreadUpdateTool.Click += new System.EventHandler(this.codeCurrentThreadUpdateTool_Click);
            // 
            // codeCurrentThreadStopTool
            // 
            this.codeCurrentThreadStopTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.codeCurrentThreadStopTool.Image = global::Main.Properties.Resources.stop_thread;
            this.codeCurrentThreadStopTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.codeCurrentThreadStopTool.Name = "codeCurrentThreadStopTool";
            this.codeCurrentThreadStopTool.Size = new System.Drawing.Size(23, 22);
            this.codeCurrentThreadStopTool.Text = "Pause thread";
            this.codeCurrentThreadStopTool.Click += new System.EventHandler(this.codeCurrentThreadStopTool_Click);
            // 
            // codeCurrentThreadResumeTool
            // 
            this.codeCurrentThreadResumeTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.codeCurrentThreadResumeTool.Image = global::Main.Properties.Resources.resume_thread;
            this.codeCurrentThreadResumeTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.codeCurrentThreadResumeTool.Name = "codeCurrentThreadResumeTool";
            this.codeCurrentThreadResumeTool.Size = new System.Drawing.Size(23, 22);
            this.codeCurrentThreadResumeTool.Text = "Resume thread";
            this.codeCurrentThreadResumeTool.Click += new System.EventHandler(this.codeCurrentThreadResumeTool_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // backButtonTool
            // 
            this.backButtonTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.backButtonTool.Image = global::Main.Properties.Resources.NavBack;
            this.backButtonTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.backButtonTool.Name = "backButtonTool";
            this.backButtonTool.Size = new System.Drawing.Size(23, 22);
            this.backButtonTool.Text = "Back";
            this.backButtonTool.Click += new System.EventHandler(this.backButtonTool_Click);
            // 
            // detailsUpdateTimer
            // 
            this.detailsUpdateTimer.Interval = 1000;
            this.detailsUpdateTimer.Tick += new System.EventHandler(this.detailsUpdateTimer_Tick);
            // 
            // searchPanel
            // 
            this.searchPanel.Controls.Add(this.searchResult);
            this.searchPanel.Controls.Add(this.searchMenuPanel);
            this.searchPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchPanel.Location = new System.Drawing.Point(0, 25);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.Size = new System.Drawing.Size(150, 21);
            this.searchPanel.TabIndex = 1;
            // 
            // searchResult
            // 
            this.searchResult.DisplayMember = "Path";
            this.searchResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchResult.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.searchResult.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchResult.FormattingEnabled = true;
            this.searchResult.HorizontalScrollbar = true;
            this.searchResult.Location = new System.Drawing.Point(0, 55);
            this.searchResult.Name = "searchResult";
            this.searchResult.Size = new System.Drawing.Size(150, 0);
            this.searchResult.TabIndex = 2;
            this.searchResult.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.searchResult_DrawItem);
            this.searchResult.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchResult_KeyUp);
            this.searchResult.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.searchResult_MouseDoubleClick);
            // 
            // searchMenuPanel
            // 
            this.searchMenuPanel.AutoSize = true;
            this.searchMenuPanel.Controls.Add(this.searchText);
            this.searchMenuPanel.Controls.Add(this.searchButton);
            this.searchMenuPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.searchMenuPanel.Location = new System.Drawing.Point(0, 0);
            this.searchMenuPanel.Name = "searchMenuPanel";
            this.searchMenuPanel.Size = new System.Drawing.Size(150, 55);
            this.searchMenuPanel.TabIndex = 1;
            // 
            // searchText
            // 
            this.searchText.Location = new System.Drawing.Point(3, 3);
            this.searchText.Name = "searchText";
            this.searchText.Size = new System.Drawing.Size(294, 20);
            this.searchText.TabIndex = 0;
            this.searchText.TextChanged += new System.EventHandler(this.searchText_TextChanged);
            this.searchText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchText_KeyDown);
            this.searchText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
            // 
            // searchButton
            // 
            this.searchButton.Enabled = false;
            this.searchButton.Location = new System.Drawing.Point(3, 29);
            this.searchButton.Name = "searchButton";
            this.searchButton.Size = new System.Drawing.Size(75, 23);
            this.searchButton.TabIndex = 1;
            this.searchButton.Text = "Search";
            this.searchButton.UseVisualStyleBackColor = true;
            this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
            // 
            // splitMainSearch
            // 
            this.splitMainSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMainSearch.Location = new System.Drawing.Point(0, 49);
            this.splitMainSearch.Name = "splitMainSearch";
            this.splitMainSearch.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitMainSearch.Panel1
            // 
            this.splitMainSearch.Panel1.Controls.Add(this.splitCodeThreads);
            this.splitMainSearch.Panel1.Controls.Add(this.rightPanel);
            this.splitMainSearch.Panel1MinSize = 350;
            // 
            // splitMainSearch.Panel2
            // 
            this.splitMainSearch.Panel2.Controls.Add(this.searchPanel);
            this.splitMainSearch.Panel2.Controls.Add(this.searchToolStrip);
            this.splitMainSearch.Panel2Collapsed = true;
            this.splitMainSearch.Panel2MinSize = 80;
            this.splitMainSearch.Size = new System.Drawing.Size(865, 531);
            this.splitMainSearch.SplitterDistance = 350;
            this.splitMainSearch.TabIndex = 32;
            // 
            // searchToolStrip
            // 
            this.searchToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.searchToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.closeSearchTool});
            this.searchToolStrip.Location = new System.Drawing.Point(0, 0);
            this.searchToolStrip.Name = "searchToolStrip";
            this.searchToolStrip.Size = new System.Drawing.Size(150, 25);
            this.searchToolStrip.TabIndex = 5;
            this.searchToolStrip.Text = "toolStrip2";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(42, 22);
            this.toolStripLabel1.Text = "Search";
            // 
            // closeSearchTool
            // 
            this.closeSearchTool.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.closeSearchTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.closeSearchTool.Name = "closeSearchTool";
            this.closeSearchTool.Size = new System.Drawing.Size(40, 22);
            this.closeSearchTool.Text = "Close";
            this.closeSearchTool.Click += new System.EventHandler(this.closeSearch_Click);
            // 
            // InsightForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(865, 580);
            this.Controls.Add(this.splitMainSearch);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Location = new System.Drawing.Point(0, 0);
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "InsightForm";
            this.ShowMonitor = false;
            this.Text = "Insight!";
            this.TopicId = "20000";
            this.Load += new System.EventHandler(this.InsightForm_Load);
            this.VisibleChanged += new System.EventHandler(this.InsightForm_VisibleChanged);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form_DragEnter);
            this.Controls.SetChildIndex(this.menuStrip1, 0);
            this.Controls.SetChildIndex(this.toolStrip1, 0);
            this.Controls.SetChildIndex(this.splitMainSearch, 0);
            this.splitCodeThreads.Panel1.ResumeLayout(false);
            this.splitCodeThreads.Panel2.ResumeLayout(false);
            this.splitCodeThreads.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitCodeThreads)).EndInit();
            this.splitCodeThreads.ResumeLayout(false);
            this.callStackGroup.ResumeLayout(false);
            this.callStackGroup.PerformLayout();
            this.threadMenuPanel.ResumeLayout(false);
            this.threadMenuPanel.PerformLayout();
            this.threadToolStrip.ResumeLayout(false);
            this.threadToolStrip.PerformLayout();
            this.rightPanel.ResumeLayout(false);
            this.rightPanel.PerformLayout();
            this.valueGroup.ResumeLayout(false);
            this.valueGroup.PerformLayout();
            this.arrayTabs.ResumeLayout(false);
            this.tablePage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.arrayTable)).EndInit();
            this.binPage.ResumeLayout(false);
            this.rwPanel.ResumeLayout(false);
            this.statusGroup.ResumeLayout(false);
            this.statusGroup.PerformLayout();
            this.varPanel.ResumeLayout(false);
            this.varPanel.PerformLayout();
            this.prjGroup.ResumeLayout(false);
            this.prjGroup.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.threadMenu.ResumeLayout(false);
            this.varMenu.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.searchPanel.ResumeLayout(false);
            this.searchPanel.PerformLayout();
            this.searchMenuPanel.ResumeLayout(false);
            this.searchMenuPanel.PerformLayout();
            this.splitMainSearch.Panel1.ResumeLayout(false);
            this.splitMainSearch.Panel2.ResumeLayout(false);
            this.splitMainSearch.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMainSearch)).EndInit();
            this.splitMainSearch.ResumeLayout(false);
            this.searchToolStrip.ResumeLayout(false);
            this.searchToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
