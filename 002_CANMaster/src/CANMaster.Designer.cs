namespace CANMaster
{
    partial class CANMaster
    {
	private System.ComponentModel.IContainer components = null;

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Vom Windows Form-Designer generierter Code

	/// <summary>
	/// Erforderliche Methode für die Designerunterstützung.
	/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
	/// </summary>
	private void InitializeComponent()
	{
	    this.components = new System.ComponentModel.Container();
	    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CANMaster));
	    this.textBox1 = new System.Windows.Forms.TextBox();
	    this.groupBox1 = new System.Windows.Forms.GroupBox();
	    this.baudrateSelector1 = new CAN.Tools.BaudrateSelector();
	    this.button6 = new System.Windows.Forms.Button();
	    this.tabControl1 = new SecTabControl<ObjectPanel>();
	    this.menuStrip1 = new System.Windows.Forms.MenuStrip();
	    this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.controlsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.newControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.addControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.saveControlAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.removeControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.freeViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.viewSetOperationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.loadSetOfViewsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.saveAllViewsAsSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.closeAllViewsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
	    this.displayObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.arrangeObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.adToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.duplicateObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.removeObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.miGrid = new System.Windows.Forms.ToolStripMenuItem();
	    this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
	    this.readAllValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.readAllValuesForEachViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.writeAllValuesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.writeAllValuesForEachViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.netscanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.tracerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
	    this.readDCFFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.writeDCFFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.usedCANBoardResourcesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.gCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
	    this.groupBox2 = new System.Windows.Forms.GroupBox();
	    this.lbEmergencyTime = new System.Windows.Forms.Label();
	    this.lbEmergencyState = new System.Windows.Forms.Label();
	    this.label4 = new System.Windows.Forms.Label();
	    this.lbNMTTime = new System.Windows.Forms.Label();
	    this.lbNMTState = new System.Windows.Forms.Label();
	    this.label1 = new System.Windows.Forms.Label();
	    this.button5 = new System.Windows.Forms.Button();
	    this.button4 = new System.Windows.Forms.Button();
	    this.button3 = new System.Windows.Forms.Button();
	    this.button2 = new System.Windows.Forms.Button();
	    this.button1 = new System.Windows.Forms.Button();
	    this.timerNMT = new System.Windows.Forms.Timer(this.components);
	    this.groupBox3 = new System.Windows.Forms.GroupBox();
	    this.button7 = new System.Windows.Forms.Button();
	    this.comboBox2 = new System.Windows.Forms.ComboBox();
	    this.timerEmergency = new System.Windows.Forms.Timer(this.components);
	    this.pictureBox1 = new System.Windows.Forms.PictureBox();
	    this.groupBox1.SuspendLayout();
	    this.menuStrip1.SuspendLayout();
	    this.groupBox2.SuspendLayout();
	    this.groupBox3.SuspendLayout();
	    ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
	    this.SuspendLayout();
	    // 
	    // textBox1
	    // 
	    this.textBox1.Location = new System.Drawing.Point(6, 19);
	    this.textBox1.Name = "textBox1";
	    this.textBox1.Size = new System.Drawing.Size(100, 20);
	    this.textBox1.TabIndex = 0;
	    this.textBox1.Text = "1";
	    this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
	    // 
	    // groupBox1
	    // 
	    this.groupBox1.Controls.Add(this.baudrateSelector1);
	    this.groupBox1.Controls.Add(this.button6);
	    this.groupBox1.Controls.Add(this.textBox1);
	    this.groupBox1.Location = new System.Drawing.Point(12, 27);
	    this.groupBox1.Name = "groupBox1";
	    this.groupBox1.Size = new System.Drawing.Size(341, 48);
	    this.groupBox1.TabIndex = 0;
	    this.groupBox1.TabStop = false;
	    this.groupBox1.Text = "Node ID - Baudrate";
	    // 
	    // baudrateSelector1
	    // 
	    this.baudrateSelector1.Board = null;
	    this.baudrateSelector1.Location = new System.Drawing.Point(112, 18);
	    this.baudrateSelector1.Name = "baudrateSelector1";
	    this.baudrateSelector1.Size = new System.Drawing.Size(122, 21);
	    this.baudrateSelector1.TabIndex = 3;
	    // 
	    // button6
	    // 
	    this.button6.Location = new System.Drawing.Point(240, 17);
	    this.button6.Name = "button6";
	    this.button6.Size = new System.Drawing.Size(94, 23);
	    this.button6.TabIndex = 2;
	    this.button6.Text = "Reset Bus Errors";
	    this.button6.UseVisualStyleBackColor = true;
	    this.button6.Click += new System.EventHandler(this.button6_Click);
	    // 
	    // tabControl1
	    // 
	    this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
	    this.tabControl1.Location = new System.Drawing.Point(12, 130);
	    this.tabControl1.Name = "tabControl1";
	    this.tabControl1.Size = new System.Drawing.Size(814, 356);
	    this.tabControl1.TabIndex = 2;
	    this.tabControl1.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Deselecting);
	    // 
	    // menuStrip1
	    // 
	    this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.controlsToolStripMenuItem,
            this.toolsToolStripMenuItem});
	    this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
	    this.menuStrip1.Location = new System.Drawing.Point(0, 0);
	    this.menuStrip1.Name = "menuStrip1";
	    this.menuStrip1.Size = new System.Drawing.Size(838, 24);
	    this.menuStrip1.TabIndex = 7;
	    this.menuStrip1.Text = "menuStrip1";
	    this.menuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
	    // 
	    // fileToolStripMenuItem
	    // 
	    this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeToolStripMenuItem});
	    this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
	    this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
	    this.fileToolStripMenuItem.Text = "File";
	    // 
	    // closeToolStripMenuItem
	    // 
	    this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
	    this.closeToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
	    this.closeToolStripMenuItem.Text = "Close";
	    this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
	    // 
	    // controlsToolStripMenuItem
	    // 
	    this.controlsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newControlToolStripMenuItem,
            this.addControlToolStripMenuItem,
            this.saveControlAsToolStripMenuItem,
            this.removeControlToolStripMenuItem,
            this.freeViewToolStripMenuItem,
            this.viewSetOperationsToolStripMenuItem,
            this.toolStripSeparator2,
            this.displayObjectsToolStripMenuItem,
            this.arrangeObjectsToolStripMenuItem,
            this.adToolStripMenuItem,
            this.duplicateObjectToolStripMenuItem,
            this.removeObjectToolStripMenuItem,
            this.miGrid,
            this.toolStripSeparator1,
            this.readAllValuesToolStripMenuItem,
            this.readAllValuesForEachViewToolStripMenuItem,
            this.writeAllValuesToolStripMenuItem,
            this.writeAllValuesForEachViewToolStripMenuItem});
	    this.controlsToolStripMenuItem.Name = "controlsToolStripMenuItem";
	    this.controlsToolStripMenuItem.Size = new System.Drawing.Size(49, 20);
	    this.controlsToolStripMenuItem.Text = "Views";
	    // 
	    // newControlToolStripMenuItem
	    // 
	    this.newControlToolStripMenuItem.Name = "newControlToolStripMenuItem";
	    this.newControlToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control)));
	    this.newControlToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.newControlToolStripMenuItem.Text = "New View";
	    this.newControlToolStripMenuItem.Click += new System.EventHandler(this.newControlToolStripMenuItem_Click);
	    // 
	    // addControlToolStripMenuItem
	    // 
	    this.addControlToolStripMenuItem.Name = "addControlToolStripMenuItem";
	    this.addControlToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)));
	    this.addControlToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.addControlToolStripMenuItem.Text = "Load View";
	    this.addControlToolStripMenuItem.Click += new System.EventHandler(this.addControlToolStripMenuItem_Click);
	    // 
	    // saveControlAsToolStripMenuItem
	    // 
	    this.saveControlAsToolStripMenuItem.Name = "saveControlAsToolStripMenuItem";
	    this.saveControlAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
	    this.saveControlAsToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.saveControlAsToolStripMenuItem.Text = "Save View As";
	    this.saveControlAsToolStripMenuItem.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
	    this.saveControlAsToolStripMenuItem.Click += new System.EventHandler(this.saveControlAsToolStripMenuItem_Click);
	    // 
	    // removeControlToolStripMenuItem
	    // 
	    this.removeControlToolStripMenuItem.Name = "removeControlToolStripMenuItem";
	    this.removeControlToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Control)));
	    this.removeControlToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.removeControlToolStripMenuItem.Text = "Remove View";
	    this.removeControlToolStripMenuItem.Click += new System.EventHandler(this.removeControlToolStripMenuItem_Click);
	    // 
	    // freeViewToolStripMenuItem
	    // 
	    this.freeViewToolStripMenuItem.Name = "freeViewToolStripMenuItem";
	    this.freeViewToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control)));
	    this.freeViewToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.freeViewToolStripMenuItem.Text = "Free View";
	    // 
	    // viewSetOperationsToolStripMenuItem
	    // 
	    this.viewSetOperationsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadSetOfViewsToolStripMenuItem,
            this.saveAllViewsAsSetToolStripMenuItem,
            this.closeAllViewsToolStripMenuItem});
	    this.viewSetOperationsToolStripMenuItem.Name = "viewSetOperationsToolStripMenuItem";
	    this.viewSetOperationsToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.viewSetOperationsToolStripMenuItem.Text = "View Set Operations";
	    // 
	    // loadSetOfViewsToolStripMenuItem
	    // 
	    this.loadSetOfViewsToolStripMenuItem.Name = "loadSetOfViewsToolStripMenuItem";
	    this.loadSetOfViewsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control)
				| System.Windows.Forms.Keys.Alt)));
	    this.loadSetOfViewsToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
	    this.loadSetOfViewsToolStripMenuItem.Text = "Load Set Of Views";
	    this.loadSetOfViewsToolStripMenuItem.Click += new System.EventHandler(this.loadSetOfViewsToolStripMenuItem_Click);
	    // 
	    // saveAllViewsAsSetToolStripMenuItem
	    // 
	    this.saveAllViewsAsSetToolStripMenuItem.Name = "saveAllViewsAsSetToolStripMenuItem";
	    this.saveAllViewsAsSetToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)
				| System.Windows.Forms.Keys.Alt)));
	    this.saveAllViewsAsSetToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
	    this.saveAllViewsAsSetToolStripMenuItem.Text = "Save All Views As Set";
	    this.saveAllViewsAsSetToolStripMenuItem.Click += new System.EventHandler(this.saveAllViewsAsSetToolStripMenuItem_Click);
	    // 
	    // closeAllViewsToolStripMenuItem
	    // 
	    this.closeAllViewsToolStripMenuItem.Name = "closeAllViewsToolStripMenuItem";
	    this.closeAllViewsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Control)
				| System.Windows.Forms.Keys.Alt)));
	    this.closeAllViewsToolStripMenuItem.Size = new System.Drawing.Size(246, 22);
	    this.closeAllViewsToolStripMenuItem.Text = "Close All Views";
	    this.closeAllViewsToolStripMenuItem.Click += new System.EventHandler(this.closeAllViewsToolStripMenuItem_Click);
	    // 
	    // toolStripSeparator2
	    // 
	    this.toolStripSeparator2.Name = "toolStripSeparator2";
	    this.toolStripSeparator2.Size = new System.Drawing.Size(293, 6);
	    // 
	    // displayObjectsToolStripMenuItem
	    // 
	    this.displayObjectsToolStripMenuItem.Name = "displayObjectsToolStripMenuItem";
	    this.displayObjectsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Q | System.Windows.Forms.Keys.Control)));
	    this.displayObjectsToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.displayObjectsToolStripMenuItem.Text = "Objectname -> Object-Nr.";
	    this.displayObjectsToolStripMenuItem.Click += new System.EventHandler(this.displayObjectsToolStripMenuItem_Click);
	    // 
	    // arrangeObjectsToolStripMenuItem
	    // 
	    this.arrangeObjectsToolStripMenuItem.Name = "arrangeObjectsToolStripMenuItem";
	    this.arrangeObjectsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control)));
	    this.arrangeObjectsToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.arrangeObjectsToolStripMenuItem.Text = "Arrange Objects";
	    this.arrangeObjectsToolStripMenuItem.Click += new System.EventHandler(this.arrangeObjectsToolStripMenuItem_Click);
	    // 
	    // adToolStripMenuItem
	    // 
	    this.adToolStripMenuItem.Name = "adToolStripMenuItem";
	    this.adToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.adToolStripMenuItem.Text = "Add Object To View";
	    // 
	    // duplicateObjectToolStripMenuItem
	    // 
	    this.duplicateObjectToolStripMenuItem.Enabled = false;
	    this.duplicateObjectToolStripMenuItem.Name = "duplicateObjectToolStripMenuItem";
	    this.duplicateObjectToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control)));
	    this.duplicateObjectToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.duplicateObjectToolStripMenuItem.Text = "Duplicate Object";
	    this.duplicateObjectToolStripMenuItem.Click += new System.EventHandler(this.duplicateObjectToolStripMenuItem_Click);
	    // 
	    // removeObjectToolStripMenuItem
	    // 
	    this.removeObjectToolStripMenuItem.Enabled = false;
	    this.removeObjectToolStripMenuItem.Name = "removeObjectToolStripMenuItem";
	    this.removeObjectToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
	    this.removeObjectToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.removeObjectToolStripMenuItem.Text = "Remove Object";
	    this.removeObjectToolStripMenuItem.Click += new System.EventHandler(this.removeObjectToolStripMenuItem_Click);
	    // 
	    // miGrid
	    // 
	    this.miGrid.Checked = true;
	    this.miGrid.CheckState = System.Windows.Forms.CheckState.Checked;
	    this.miGrid.Name = "miGrid";
	    this.miGrid.Size = new System.Drawing.Size(296, 22);
	    this.miGrid.Text = "Grid";
	    this.miGrid.CheckedChanged += new System.EventHandler(this.miGrid_CheckedChanged);
	    this.miGrid.Click += new System.EventHandler(this.miGrid_Click);
	    // 
	    // toolStripSeparator1
	    // 
	    this.toolStripSeparator1.Name = "toolStripSeparator1";
	    this.toolStripSeparator1.Size = new System.Drawing.Size(293, 6);
	    // 
	    // readAllValuesToolStripMenuItem
	    // 
	    this.readAllValuesToolStripMenuItem.Name = "readAllValuesToolStripMenuItem";
	    this.readAllValuesToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)));
	    this.readAllValuesToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.readAllValuesToolStripMenuItem.Text = "Read All Values";
	    this.readAllValuesToolStripMenuItem.Click += new System.EventHandler(this.readAllValuesToolStripMenuItem_Click);
	    // 
	    // readAllValuesForEachViewToolStripMenuItem
	    // 
	    this.readAllValuesForEachViewToolStripMenuItem.Name = "readAllValuesForEachViewToolStripMenuItem";
	    this.readAllValuesForEachViewToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control)
				| System.Windows.Forms.Keys.Alt)));
	    this.readAllValuesForEachViewToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.readAllValuesForEachViewToolStripMenuItem.Text = "Read All Values For Each View";
	    this.readAllValuesForEachViewToolStripMenuItem.Click += new System.EventHandler(this.readAllValuesForEachViewToolStripMenuItem_Click);
	    // 
	    // writeAllValuesToolStripMenuItem
	    // 
	    this.writeAllValuesToolStripMenuItem.Name = "writeAllValuesToolStripMenuItem";
	    this.writeAllValuesToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control)));
	    this.writeAllValuesToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.writeAllValuesToolStripMenuItem.Text = "Write All Values";
	    this.writeAllValuesToolStripMenuItem.Click += new System.EventHandler(this.writeAllValuesToolStripMenuItem_Click);
	    // 
	    // writeAllValuesForEachViewToolStripMenuItem
	    // 
	    this.writeAllValuesForEachViewToolStripMenuItem.Name = "writeAllValuesForEachViewToolStripMenuItem";
	    this.writeAllValuesForEachViewToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control)
				| System.Windows.Forms.Keys.Alt)));
	    this.writeAllValuesForEachViewToolStripMenuItem.Size = new System.Drawing.Size(296, 22);
	    this.writeAllValuesForEachViewToolStripMenuItem.Text = "Write All Values For Each View";
	    this.writeAllValuesForEachViewToolStripMenuItem.Click += new System.EventHandler(this.writeAllValuesForEachViewToolStripMenuItem_Click);
	    // 
	    // toolsToolStripMenuItem
	    // 
	    this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.netscanToolStripMenuItem,
            this.tracerToolStripMenuItem,
            this.toolStripSeparator3,
            this.readDCFFileToolStripMenuItem,
            this.writeDCFFileToolStripMenuItem});
	    this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
	    this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
	    this.toolsToolStripMenuItem.Text = "Tools";
	    // 
	    // netscanToolStripMenuItem
	    // 
	    this.netscanToolStripMenuItem.Name = "netscanToolStripMenuItem";
	    this.netscanToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
	    this.netscanToolStripMenuItem.Text = "Netscan";
	    this.netscanToolStripMenuItem.Click += new System.EventHandler(this.netscanToolStripMenuItem_Click);
	    // 
	    // tracerToolStripMenuItem
	    // 
	    this.tracerToolStripMenuItem.Name = "tracerToolStripMenuItem";
	    this.tracerToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
	    this.tracerToolStripMenuItem.Text = "CANOpen Tracer";
	    this.tracerToolStripMenuItem.Click += new System.EventHandler(this.tracerToolStripMenuItem_Click);
	    // 
	    // toolStripSeparator3
	    // 
	    this.toolStripSeparator3.Name = "toolStripSeparator3";
	    this.toolStripSeparator3.Size = new System.Drawing.Size(161, 6);
	    // 
	    // readDCFFileToolStripMenuItem
	    // 
	    this.readDCFFileToolStripMenuItem.Name = "readDCFFileToolStripMenuItem";
	    this.readDCFFileToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
	    this.readDCFFileToolStripMenuItem.Text = "Import all Values from DCF File";
	    this.readDCFFileToolStripMenuItem.Click += new System.EventHandler(this.readEDSFileToolStripMenuItem_Click);
	    // 
	    // writeDCFFileToolStripMenuItem
	    // 
	    this.writeDCFFileToolStripMenuItem.Name = "writeDCFFileToolStripMenuItem";
	    this.writeDCFFileToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
	    this.writeDCFFileToolStripMenuItem.Text = "Save Current View to DCF File";
	    this.writeDCFFileToolStripMenuItem.Click += new System.EventHandler(this.writeDCFFileToolStripMenuItem_Click);
	    // 
	    // usedCANBoardResourcesToolStripMenuItem
	    // 
	    this.usedCANBoardResourcesToolStripMenuItem.Name = "usedCANBoardResourcesToolStripMenuItem";
	    this.usedCANBoardResourcesToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
	    this.usedCANBoardResourcesToolStripMenuItem.Text = "Used CAN Board Resources";
	    this.usedCANBoardResourcesToolStripMenuItem.Click += new System.EventHandler(this.usedCANBoardResourcesToolStripMenuItem_Click);
	    // 
	    // gCToolStripMenuItem
	    // 
	    this.gCToolStripMenuItem.Name = "gCToolStripMenuItem";
	    this.gCToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
	    this.gCToolStripMenuItem.Text = "GC";
	    this.gCToolStripMenuItem.Click += new System.EventHandler(this.gCToolStripMenuItem_Click);
	    // 
	    // groupBox2
	    // 
	    this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
	    this.groupBox2.Controls.Add(this.lbEmergencyTime);
	    this.groupBox2.Controls.Add(this.lbEmergencyState);
	    this.groupBox2.Controls.Add(this.label4);
	    this.groupBox2.Controls.Add(this.lbNMTTime);
	    this.groupBox2.Controls.Add(this.lbNMTState);
	    this.groupBox2.Controls.Add(this.label1);
	    this.groupBox2.Controls.Add(this.button5);
	    this.groupBox2.Controls.Add(this.button4);
	    this.groupBox2.Controls.Add(this.button3);
	    this.groupBox2.Controls.Add(this.button2);
	    this.groupBox2.Controls.Add(this.button1);
	    this.groupBox2.Location = new System.Drawing.Point(359, 27);
	    this.groupBox2.Name = "groupBox2";
	    this.groupBox2.Size = new System.Drawing.Size(469, 95);
	    this.groupBox2.TabIndex = 1;
	    this.groupBox2.TabStop = false;
	    this.groupBox2.Text = "NMT Service";
	    // 
	    // lbEmergencyTime
	    // 
	    this.lbEmergencyTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
	    this.lbEmergencyTime.AutoSize = true;
	    this.lbEmergencyTime.Location = new System.Drawing.Point(327, 73);
	    this.lbEmergencyTime.Name = "lbEmergencyTime";
	    this.lbEmergencyTime.Size = new System.Drawing.Size(106, 13);
	    this.lbEmergencyTime.TabIndex = 7;
	    this.lbEmergencyTime.Text = "Time since capture: -";
	    // 
	    // lbEmergencyState
	    // 
	    this.lbEmergencyState.AutoSize = true;
	    this.lbEmergencyState.Location = new System.Drawing.Point(193, 73);
	    this.lbEmergencyState.Name = "lbEmergencyState";
	    this.lbEmergencyState.Size = new System.Drawing.Size(10, 13);
	    this.lbEmergencyState.TabIndex = 6;
	    this.lbEmergencyState.Text = "-";
	    // 
	    // label4
	    // 
	    this.label4.AutoSize = true;
	    this.label4.Location = new System.Drawing.Point(6, 73);
	    this.label4.Name = "label4";
	    this.label4.Size = new System.Drawing.Size(181, 13);
	    this.label4.TabIndex = 5;
	    this.label4.Text = "Last Received Emergency Message:";
	    // 
	    // lbNMTTime
	    // 
	    this.lbNMTTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
	    this.lbNMTTime.AutoSize = true;
	    this.lbNMTTime.Location = new System.Drawing.Point(327, 50);
	    this.lbNMTTime.Name = "lbNMTTime";
	    this.lbNMTTime.Size = new System.Drawing.Size(106, 13);
	    this.lbNMTTime.TabIndex = 3;
	    this.lbNMTTime.Text = "Time since capture: -";
	    // 
	    // lbNMTState
	    // 
	    this.lbNMTState.AutoSize = true;
	    this.lbNMTState.Location = new System.Drawing.Point(193, 50);
	    this.lbNMTState.Name = "lbNMTState";
	    this.lbNMTState.Size = new System.Drawing.Size(10, 13);
	    this.lbNMTState.TabIndex = 2;
	    this.lbNMTState.Text = "-";
	    // 
	    // label1
	    // 
	    this.label1.AutoSize = true;
	    this.label1.Location = new System.Drawing.Point(6, 50);
	    this.label1.Name = "label1";
	    this.label1.Size = new System.Drawing.Size(152, 13);
	    this.label1.TabIndex = 1;
	    this.label1.Text = "Last Received NMT Message:";
	    // 
	    // button5
	    // 
	    this.button5.Location = new System.Drawing.Point(330, 17);
	    this.button5.Name = "button5";
	    this.button5.Size = new System.Drawing.Size(132, 23);
	    this.button5.TabIndex = 4;
	    this.button5.Text = "Reset Communication";
	    this.button5.UseVisualStyleBackColor = true;
	    this.button5.Click += new System.EventHandler(this.button5_Click);
	    // 
	    // button4
	    // 
	    this.button4.Location = new System.Drawing.Point(249, 17);
	    this.button4.Name = "button4";
	    this.button4.Size = new System.Drawing.Size(75, 23);
	    this.button4.TabIndex = 3;
	    this.button4.Text = "Reset Node";
	    this.button4.UseVisualStyleBackColor = true;
	    this.button4.Click += new System.EventHandler(this.button4_Click);
	    // 
	    // button3
	    // 
	    this.button3.Location = new System.Drawing.Point(168, 17);
	    this.button3.Name = "button3";
	    this.button3.Size = new System.Drawing.Size(75, 23);
	    this.button3.TabIndex = 2;
	    this.button3.Text = "Preoperational";
	    this.button3.UseVisualStyleBackColor = true;
	    this.button3.Click += new System.EventHandler(this.button3_Click);
	    // 
	    // button2
	    // 
	    this.button2.Location = new System.Drawing.Point(87, 17);
	    this.button2.Name = "button2";
	    this.button2.Size = new System.Drawing.Size(75, 23);
	    this.button2.TabIndex = 1;
	    this.button2.Text = "Stop";
	    this.button2.UseVisualStyleBackColor = true;
	    this.button2.Click += new System.EventHandler(this.button2_Click);
	    // 
	    // button1
	    // 
	    this.button1.Location = new System.Drawing.Point(6, 17);
	    this.button1.Name = "button1";
	    this.button1.Size = new System.Drawing.Size(75, 23);
	    this.button1.TabIndex = 0;
	    this.button1.Text = "Start";
	    this.button1.UseVisualStyleBackColor = true;
	    this.button1.Click += new System.EventHandler(this.button1_Click);
	    // 
	    // timerNMT
	    // 
	    this.timerNMT.Tick += new System.EventHandler(this.timerNMT_Tick);
	    // 
	    // groupBox3
	    // 
	    this.groupBox3.Controls.Add(this.button7);
	    this.groupBox3.Controls.Add(this.comboBox2);
	    this.groupBox3.Location = new System.Drawing.Point(12, 75);
	    this.groupBox3.Name = "groupBox3";
	    this.groupBox3.Size = new System.Drawing.Size(341, 47);
	    this.groupBox3.TabIndex = 8;
	    this.groupBox3.TabStop = false;
	    this.groupBox3.Text = "Viewset";
	    // 
	    // button7
	    // 
	    this.button7.Location = new System.Drawing.Point(240, 17);
	    this.button7.Name = "button7";
	    this.button7.Size = new System.Drawing.Size(95, 23);
	    this.button7.TabIndex = 9;
	    this.button7.Text = "Read All";
	    this.button7.UseVisualStyleBackColor = true;
	    this.button7.Click += new System.EventHandler(this.button7_Click);
	    // 
	    // comboBox2
	    // 
	    this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
	    this.comboBox2.FormattingEnabled = true;
	    this.comboBox2.Location = new System.Drawing.Point(6, 18);
	    this.comboBox2.Name = "comboBox2";
	    this.comboBox2.Size = new System.Drawing.Size(228, 21);
	    this.comboBox2.TabIndex = 0;
	    this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged);
	    // 
	    // timerEmergency
	    // 
	    this.timerEmergency.Tick += new System.EventHandler(this.timerEmergency_Tick);
	    // 
	    // pictureBox1
	    // 
	    this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
	    this.pictureBox1.Image = global::CANMaster.Properties.Resources.lorsavo_logo_small;
	    this.pictureBox1.Location = new System.Drawing.Point(691, 0);
	    this.pictureBox1.Name = "pictureBox1";
	    this.pictureBox1.Size = new System.Drawing.Size(147, 24);
	    this.pictureBox1.TabIndex = 9;
	    this.pictureBox1.TabStop = false;
	    // 
	    // CANMaster
	    // 
	    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	    this.ClientSize = new System.Drawing.Size(838, 514);
	    this.Controls.Add(this.pictureBox1);
	    this.Controls.Add(this.groupBox3);
	    this.Controls.Add(this.groupBox2);
	    this.Controls.Add(this.tabControl1);
	    this.Controls.Add(this.groupBox1);
	    this.Controls.Add(this.menuStrip1);
	    this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
	    this.MainMenuStrip = this.menuStrip1;
	    this.Name = "CANMaster";
	    this.Text = "CANMaster";
	    this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
	    this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
	    this.Load += new System.EventHandler(this.Form1_Load);
	    this.groupBox1.ResumeLayout(false);
	    this.groupBox1.PerformLayout();
	    this.menuStrip1.ResumeLayout(false);
	    this.menuStrip1.PerformLayout();
	    this.groupBox2.ResumeLayout(false);
	    this.groupBox2.PerformLayout();
	    this.groupBox3.ResumeLayout(false);
	    ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
	    this.ResumeLayout(false);
	    this.PerformLayout();

	}

	#endregion

	private System.Windows.Forms.TextBox textBox1;
	private System.Windows.Forms.GroupBox groupBox1;
	private SecTabControl<ObjectPanel> tabControl1;
	private System.Windows.Forms.MenuStrip menuStrip1;
	private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem controlsToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem addControlToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem removeControlToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem netscanToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem tracerToolStripMenuItem;
	private System.Windows.Forms.GroupBox groupBox2;
	private System.Windows.Forms.Button button5;
	private System.Windows.Forms.Button button4;
	private System.Windows.Forms.Button button3;
	private System.Windows.Forms.Button button2;
	private System.Windows.Forms.Button button1;
	private System.Windows.Forms.ToolStripMenuItem readAllValuesToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem displayObjectsToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem arrangeObjectsToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem adToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem saveControlAsToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem newControlToolStripMenuItem;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
	private System.Windows.Forms.Label lbNMTTime;
	private System.Windows.Forms.Label lbNMTState;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Timer timerNMT;
	private System.Windows.Forms.ToolStripMenuItem freeViewToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem miGrid;
	private System.Windows.Forms.ToolStripMenuItem readAllValuesForEachViewToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem viewSetOperationsToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem loadSetOfViewsToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem saveAllViewsAsSetToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem closeAllViewsToolStripMenuItem;
	private System.Windows.Forms.Button button6;
	private System.Windows.Forms.ToolStripMenuItem usedCANBoardResourcesToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem gCToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem writeAllValuesToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem writeAllValuesForEachViewToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem duplicateObjectToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem readDCFFileToolStripMenuItem;
	private System.Windows.Forms.ToolStripMenuItem writeDCFFileToolStripMenuItem;
	private System.Windows.Forms.GroupBox groupBox3;
	private System.Windows.Forms.ComboBox comboBox2;
	private System.Windows.Forms.ToolStripMenuItem removeObjectToolStripMenuItem;
        private CAN.Tools.BaudrateSelector baudrateSelector1;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
	private System.Windows.Forms.Label lbEmergencyTime;
	private System.Windows.Forms.Label lbEmergencyState;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.Timer timerEmergency;
	private System.Windows.Forms.Button button7;
	private System.Windows.Forms.PictureBox pictureBox1;
    }
}
