namespace FirmwareMaster
{
  partial class FirmwareMaster
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareMaster));
      this.lbFirmware = new System.Windows.Forms.Label();
      this.btSelectFirmware = new System.Windows.Forms.Button();
      this.gbCANSetup = new System.Windows.Forms.GroupBox();
      this.baudrateSelector1 = new CAN.Tools.BaudrateSelector();
      this.button6 = new System.Windows.Forms.Button();
      this.btForceBaudrate = new System.Windows.Forms.Button();
      this.cbForceBaudrate = new System.Windows.Forms.ComboBox();
      this.btSearch = new System.Windows.Forms.Button();
      this.gbBox = new System.Windows.Forms.GroupBox();
      this.lbDeviceName = new System.Windows.Forms.Label();
      this.lbSWVersion = new System.Windows.Forms.Label();
      this.lbRevision = new System.Windows.Forms.Label();
      this.lbInfo = new System.Windows.Forms.Label();
      this.lbNode = new System.Windows.Forms.Label();
      this.cbSelectAll = new System.Windows.Forms.CheckBox();
      this.devices = new System.Windows.Forms.Panel();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.cbBlockTransfer = new System.Windows.Forms.CheckBox();
      this.btStop = new System.Windows.Forms.Button();
      this.btStart = new System.Windows.Forms.Button();
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.extrasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.advancedModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.complexFileDownloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.tbLogfile = new System.Windows.Forms.TextBox();
      this.tcFileSelection = new System.Windows.Forms.TabControl();
      this.tbSimple = new System.Windows.Forms.TabPage();
      this.tbFull = new System.Windows.Forms.TabPage();
      this.nmBootloaderVersion = new System.Windows.Forms.NumericUpDown();
      this.lbComplexConverter = new System.Windows.Forms.Label();
      this.lbComplexUpdateLoader = new System.Windows.Forms.Label();
      this.lbComplexBootloader = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.lbComplexFirmware = new System.Windows.Forms.Label();
      this.btComplexSelectCo = new System.Windows.Forms.Button();
      this.btComplexSelectUL = new System.Windows.Forms.Button();
      this.btComplexSelectBl = new System.Windows.Forms.Button();
      this.btComplexSelectFw = new System.Windows.Forms.Button();
      this.timerNMT = new System.Windows.Forms.Timer(this.components);
      this.timerEmergency = new System.Windows.Forms.Timer(this.components);
      this.lbEmergencyTime = new System.Windows.Forms.Label();
      this.lbEmergencyState = new System.Windows.Forms.Label();
      this.gpNMTService = new System.Windows.Forms.GroupBox();
      this.label4 = new System.Windows.Forms.Label();
      this.lbNMTTime = new System.Windows.Forms.Label();
      this.lbNMTState = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.gbTools = new System.Windows.Forms.GroupBox();
      this.tbForceConnection = new System.Windows.Forms.TextBox();
      this.cbForceConnection = new System.Windows.Forms.CheckBox();
      this.lbBaudrateChangeTitle = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.lbForceTitle = new System.Windows.Forms.Label();
      this.lbForecConnectionState = new System.Windows.Forms.Label();
      this.timerForceConnection = new System.Windows.Forms.Timer(this.components);
      this.gbDownload = new System.Windows.Forms.GroupBox();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.gbCANSetup.SuspendLayout();
      this.gbBox.SuspendLayout();
      this.groupBox4.SuspendLayout();
      this.menuStrip1.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.tcFileSelection.SuspendLayout();
      this.tbSimple.SuspendLayout();
      this.tbFull.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nmBootloaderVersion)).BeginInit();
      this.gpNMTService.SuspendLayout();
      this.gbTools.SuspendLayout();
      this.gbDownload.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // lbFirmware
      // 
      this.lbFirmware.AutoSize = true;
      this.lbFirmware.Location = new System.Drawing.Point(139, 11);
      this.lbFirmware.Name = "lbFirmware";
      this.lbFirmware.Size = new System.Drawing.Size(85, 13);
      this.lbFirmware.TabIndex = 3;
      this.lbFirmware.Text = "No File Selected";
      // 
      // btSelectFirmware
      // 
      this.btSelectFirmware.Location = new System.Drawing.Point(6, 6);
      this.btSelectFirmware.Name = "btSelectFirmware";
      this.btSelectFirmware.Size = new System.Drawing.Size(127, 23);
      this.btSelectFirmware.TabIndex = 2;
      this.btSelectFirmware.Text = "Select Firmware File";
      this.btSelectFirmware.UseVisualStyleBackColor = true;
      this.btSelectFirmware.Click += new System.EventHandler(this.fileSelection_Click);
      // 
      // gbCANSetup
      // 
      this.gbCANSetup.Controls.Add(this.baudrateSelector1);
      this.gbCANSetup.Controls.Add(this.button6);
      this.gbCANSetup.Location = new System.Drawing.Point(12, 27);
      this.gbCANSetup.Name = "gbCANSetup";
      this.gbCANSetup.Size = new System.Drawing.Size(260, 54);
      this.gbCANSetup.TabIndex = 1;
      this.gbCANSetup.TabStop = false;
      this.gbCANSetup.Text = "CAN Setup";
      // 
      // baudrateSelector1
      // 
      this.baudrateSelector1.Board = null;
      this.baudrateSelector1.Location = new System.Drawing.Point(12, 19);
      this.baudrateSelector1.Name = "baudrateSelector1";
      this.baudrateSelector1.Size = new System.Drawing.Size(118, 21);
      this.baudrateSelector1.TabIndex = 4;
      // 
      // button6
      // 
      this.button6.Location = new System.Drawing.Point(136, 17);
      this.button6.Name = "button6";
      this.button6.Size = new System.Drawing.Size(114, 23);
      this.button6.TabIndex = 3;
      this.button6.Text = "Reset Bus Errors";
      this.button6.UseVisualStyleBackColor = true;
      this.button6.Click += new System.EventHandler(this.button6_Click);
      // 
      // btForceBaudrate
      // 
      this.btForceBaudrate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.btForceBaudrate.Location = new System.Drawing.Point(595, 29);
      this.btForceBaudrate.Name = "btForceBaudrate";
      this.btForceBaudrate.Size = new System.Drawing.Size(267, 23);
      this.btForceBaudrate.TabIndex = 2;
      this.btForceBaudrate.Text = "Force Baudrate Of Selected Devices (incl. Save)";
      this.btForceBaudrate.UseVisualStyleBackColor = true;
      this.btForceBaudrate.Click += new System.EventHandler(this.btForceBaudrate_Click);
      // 
      // cbForceBaudrate
      // 
      this.cbForceBaudrate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.cbForceBaudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbForceBaudrate.FormattingEnabled = true;
      this.cbForceBaudrate.Location = new System.Drawing.Point(497, 31);
      this.cbForceBaudrate.Name = "cbForceBaudrate";
      this.cbForceBaudrate.Size = new System.Drawing.Size(92, 21);
      this.cbForceBaudrate.TabIndex = 1;
      // 
      // btSearch
      // 
      this.btSearch.Location = new System.Drawing.Point(7, 29);
      this.btSearch.Name = "btSearch";
      this.btSearch.Size = new System.Drawing.Size(128, 23);
      this.btSearch.TabIndex = 0;
      this.btSearch.Text = "Update Device List";
      this.btSearch.UseVisualStyleBackColor = true;
      this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
      // 
      // gbBox
      // 
      this.gbBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.gbBox.Controls.Add(this.lbDeviceName);
      this.gbBox.Controls.Add(this.lbSWVersion);
      this.gbBox.Controls.Add(this.lbRevision);
      this.gbBox.Controls.Add(this.lbInfo);
      this.gbBox.Controls.Add(this.lbNode);
      this.gbBox.Controls.Add(this.cbSelectAll);
      this.gbBox.Controls.Add(this.devices);
      this.gbBox.Location = new System.Drawing.Point(12, 155);
      this.gbBox.Name = "gbBox";
      this.gbBox.Size = new System.Drawing.Size(868, 315);
      this.gbBox.TabIndex = 2;
      this.gbBox.TabStop = false;
      this.gbBox.Text = "Device List";
      // 
      // lbDeviceName
      // 
      this.lbDeviceName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbDeviceName.Location = new System.Drawing.Point(56, 16);
      this.lbDeviceName.Name = "lbDeviceName";
      this.lbDeviceName.Size = new System.Drawing.Size(41, 17);
      this.lbDeviceName.TabIndex = 15;
      this.lbDeviceName.Text = "Device";
      this.lbDeviceName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lbSWVersion
      // 
      this.lbSWVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbSWVersion.Location = new System.Drawing.Point(204, 15);
      this.lbSWVersion.Name = "lbSWVersion";
      this.lbSWVersion.Size = new System.Drawing.Size(76, 17);
      this.lbSWVersion.TabIndex = 14;
      this.lbSWVersion.Text = "SW-Version";
      this.lbSWVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lbRevision
      // 
      this.lbRevision.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbRevision.Location = new System.Drawing.Point(148, 15);
      this.lbRevision.Name = "lbRevision";
      this.lbRevision.Size = new System.Drawing.Size(50, 17);
      this.lbRevision.TabIndex = 13;
      this.lbRevision.Text = "Revision";
      this.lbRevision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lbInfo
      // 
      this.lbInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbInfo.Location = new System.Drawing.Point(286, 14);
      this.lbInfo.Name = "lbInfo";
      this.lbInfo.Size = new System.Drawing.Size(278, 17);
      this.lbInfo.TabIndex = 12;
      this.lbInfo.Text = "Addition Information";
      this.lbInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lbNode
      // 
      this.lbNode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbNode.Location = new System.Drawing.Point(22, 16);
      this.lbNode.Name = "lbNode";
      this.lbNode.Size = new System.Drawing.Size(28, 16);
      this.lbNode.TabIndex = 11;
      this.lbNode.Text = "ID";
      this.lbNode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // cbSelectAll
      // 
      this.cbSelectAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.cbSelectAll.AutoSize = true;
      this.cbSelectAll.Location = new System.Drawing.Point(9, 294);
      this.cbSelectAll.Name = "cbSelectAll";
      this.cbSelectAll.Size = new System.Drawing.Size(117, 17);
      this.cbSelectAll.TabIndex = 1;
      this.cbSelectAll.Text = "Select/Deselect All";
      this.cbSelectAll.UseVisualStyleBackColor = true;
      this.cbSelectAll.CheckedChanged += new System.EventHandler(this.cbSelectAll_CheckedChanged);
      // 
      // devices
      // 
      this.devices.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.devices.AutoScroll = true;
      this.devices.Location = new System.Drawing.Point(9, 34);
      this.devices.Name = "devices";
      this.devices.Size = new System.Drawing.Size(853, 254);
      this.devices.TabIndex = 0;
      // 
      // groupBox4
      // 
      this.groupBox4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.groupBox4.Controls.Add(this.cbBlockTransfer);
      this.groupBox4.Controls.Add(this.btStop);
      this.groupBox4.Controls.Add(this.btStart);
      this.groupBox4.Location = new System.Drawing.Point(12, 651);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.Size = new System.Drawing.Size(868, 58);
      this.groupBox4.TabIndex = 3;
      this.groupBox4.TabStop = false;
      this.groupBox4.Text = "Programming";
      // 
      // cbBlockTransfer
      // 
      this.cbBlockTransfer.AutoSize = true;
      this.cbBlockTransfer.Checked = true;
      this.cbBlockTransfer.CheckState = System.Windows.Forms.CheckState.Checked;
      this.cbBlockTransfer.Location = new System.Drawing.Point(263, 23);
      this.cbBlockTransfer.Name = "cbBlockTransfer";
      this.cbBlockTransfer.Size = new System.Drawing.Size(117, 17);
      this.cbBlockTransfer.TabIndex = 1;
      this.cbBlockTransfer.Text = "Use Block Transfer";
      this.cbBlockTransfer.UseVisualStyleBackColor = true;
      // 
      // btStop
      // 
      this.btStop.Enabled = false;
      this.btStop.Location = new System.Drawing.Point(136, 19);
      this.btStop.Name = "btStop";
      this.btStop.Size = new System.Drawing.Size(121, 23);
      this.btStop.TabIndex = 0;
      this.btStop.Text = "Stop Programming";
      this.btStop.UseVisualStyleBackColor = true;
      this.btStop.Click += new System.EventHandler(this.btStop_Click);
      // 
      // btStart
      // 
      this.btStart.Enabled = false;
      this.btStart.Location = new System.Drawing.Point(9, 19);
      this.btStart.Name = "btStart";
      this.btStart.Size = new System.Drawing.Size(121, 23);
      this.btStart.TabIndex = 0;
      this.btStart.Text = "Start Programming";
      this.btStart.UseVisualStyleBackColor = true;
      this.btStart.Click += new System.EventHandler(this.btStart_Click);
      // 
      // menuStrip1
      // 
      this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.extrasToolStripMenuItem});
      this.menuStrip1.Location = new System.Drawing.Point(0, 0);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.Size = new System.Drawing.Size(892, 24);
      this.menuStrip1.TabIndex = 4;
      this.menuStrip1.Text = "menuStrip1";
      // 
      // fileToolStripMenuItem
      // 
      this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
      this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
      this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
      this.fileToolStripMenuItem.Text = "File";
      // 
      // exitToolStripMenuItem
      // 
      this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
      this.exitToolStripMenuItem.Text = "Exit";
      this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
      // 
      // extrasToolStripMenuItem
      // 
      this.extrasToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.complexFileDownloadToolStripMenuItem});
      this.extrasToolStripMenuItem.Name = "extrasToolStripMenuItem";
      this.extrasToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
      this.extrasToolStripMenuItem.Text = "Tools";
      // 
      // settingsToolStripMenuItem
      // 
      this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.advancedModeToolStripMenuItem});
      this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
      this.settingsToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this.settingsToolStripMenuItem.Text = "Settings";
      // 
      // advancedModeToolStripMenuItem
      // 
      this.advancedModeToolStripMenuItem.Name = "advancedModeToolStripMenuItem";
      this.advancedModeToolStripMenuItem.Size = new System.Drawing.Size(140, 22);
      this.advancedModeToolStripMenuItem.Text = "Expert Mode";
      this.advancedModeToolStripMenuItem.Click += new System.EventHandler(this.advancedModeToolStripMenuItem_Click);
      // 
      // complexFileDownloadToolStripMenuItem
      // 
      this.complexFileDownloadToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.loadToolStripMenuItem});
      this.complexFileDownloadToolStripMenuItem.Name = "complexFileDownloadToolStripMenuItem";
      this.complexFileDownloadToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this.complexFileDownloadToolStripMenuItem.Text = "Complex File Download";
      // 
      // saveToolStripMenuItem
      // 
      this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
      this.saveToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
      this.saveToolStripMenuItem.Text = "Export";
      this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
      // 
      // loadToolStripMenuItem
      // 
      this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
      this.loadToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
      this.loadToolStripMenuItem.Text = "Import and Extract";
      this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
      // 
      // groupBox3
      // 
      this.groupBox3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.groupBox3.Controls.Add(this.tbLogfile);
      this.groupBox3.Location = new System.Drawing.Point(12, 715);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(868, 49);
      this.groupBox3.TabIndex = 5;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "LogFile";
      // 
      // tbLogfile
      // 
      this.tbLogfile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.tbLogfile.Location = new System.Drawing.Point(12, 19);
      this.tbLogfile.Name = "tbLogfile";
      this.tbLogfile.Size = new System.Drawing.Size(840, 20);
      this.tbLogfile.TabIndex = 0;
      this.tbLogfile.Text = "log.csv";
      // 
      // tcFileSelection
      // 
      this.tcFileSelection.Controls.Add(this.tbSimple);
      this.tcFileSelection.Controls.Add(this.tbFull);
      this.tcFileSelection.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tcFileSelection.Location = new System.Drawing.Point(3, 16);
      this.tcFileSelection.Name = "tcFileSelection";
      this.tcFileSelection.SelectedIndex = 0;
      this.tcFileSelection.Size = new System.Drawing.Size(862, 150);
      this.tcFileSelection.TabIndex = 0;
      // 
      // tbSimple
      // 
      this.tbSimple.Controls.Add(this.lbFirmware);
      this.tbSimple.Controls.Add(this.btSelectFirmware);
      this.tbSimple.Location = new System.Drawing.Point(4, 22);
      this.tbSimple.Name = "tbSimple";
      this.tbSimple.Padding = new System.Windows.Forms.Padding(3);
      this.tbSimple.Size = new System.Drawing.Size(854, 124);
      this.tbSimple.TabIndex = 0;
      this.tbSimple.Text = "Simple File Download";
      this.tbSimple.UseVisualStyleBackColor = true;
      // 
      // tbFull
      // 
      this.tbFull.Controls.Add(this.nmBootloaderVersion);
      this.tbFull.Controls.Add(this.lbComplexConverter);
      this.tbFull.Controls.Add(this.lbComplexUpdateLoader);
      this.tbFull.Controls.Add(this.lbComplexBootloader);
      this.tbFull.Controls.Add(this.label6);
      this.tbFull.Controls.Add(this.lbComplexFirmware);
      this.tbFull.Controls.Add(this.btComplexSelectCo);
      this.tbFull.Controls.Add(this.btComplexSelectUL);
      this.tbFull.Controls.Add(this.btComplexSelectBl);
      this.tbFull.Controls.Add(this.btComplexSelectFw);
      this.tbFull.Location = new System.Drawing.Point(4, 22);
      this.tbFull.Name = "tbFull";
      this.tbFull.Padding = new System.Windows.Forms.Padding(3);
      this.tbFull.Size = new System.Drawing.Size(854, 124);
      this.tbFull.TabIndex = 1;
      this.tbFull.Text = "Complex File Download";
      this.tbFull.UseVisualStyleBackColor = true;
      // 
      // nmBootloaderVersion
      // 
      this.nmBootloaderVersion.Location = new System.Drawing.Point(187, 38);
      this.nmBootloaderVersion.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
      this.nmBootloaderVersion.Name = "nmBootloaderVersion";
      this.nmBootloaderVersion.Size = new System.Drawing.Size(49, 20);
      this.nmBootloaderVersion.TabIndex = 6;
      // 
      // lbComplexConverter
      // 
      this.lbComplexConverter.AutoSize = true;
      this.lbComplexConverter.Location = new System.Drawing.Point(139, 98);
      this.lbComplexConverter.Name = "lbComplexConverter";
      this.lbComplexConverter.Size = new System.Drawing.Size(85, 13);
      this.lbComplexConverter.TabIndex = 5;
      this.lbComplexConverter.Text = "No File Selected";
      // 
      // lbComplexUpdateLoader
      // 
      this.lbComplexUpdateLoader.AutoSize = true;
      this.lbComplexUpdateLoader.Location = new System.Drawing.Point(139, 69);
      this.lbComplexUpdateLoader.Name = "lbComplexUpdateLoader";
      this.lbComplexUpdateLoader.Size = new System.Drawing.Size(85, 13);
      this.lbComplexUpdateLoader.TabIndex = 5;
      this.lbComplexUpdateLoader.Text = "No File Selected";
      // 
      // lbComplexBootloader
      // 
      this.lbComplexBootloader.AutoSize = true;
      this.lbComplexBootloader.Location = new System.Drawing.Point(242, 40);
      this.lbComplexBootloader.Name = "lbComplexBootloader";
      this.lbComplexBootloader.Size = new System.Drawing.Size(85, 13);
      this.lbComplexBootloader.TabIndex = 5;
      this.lbComplexBootloader.Text = "No File Selected";
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(139, 40);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(42, 13);
      this.label6.TabIndex = 5;
      this.label6.Text = "Version";
      // 
      // lbComplexFirmware
      // 
      this.lbComplexFirmware.AutoSize = true;
      this.lbComplexFirmware.Location = new System.Drawing.Point(139, 11);
      this.lbComplexFirmware.Name = "lbComplexFirmware";
      this.lbComplexFirmware.Size = new System.Drawing.Size(85, 13);
      this.lbComplexFirmware.TabIndex = 5;
      this.lbComplexFirmware.Text = "No File Selected";
      // 
      // btComplexSelectCo
      // 
      this.btComplexSelectCo.Location = new System.Drawing.Point(6, 93);
      this.btComplexSelectCo.Name = "btComplexSelectCo";
      this.btComplexSelectCo.Size = new System.Drawing.Size(127, 23);
      this.btComplexSelectCo.TabIndex = 4;
      this.btComplexSelectCo.Text = "Select Converter File";
      this.btComplexSelectCo.UseVisualStyleBackColor = true;
      this.btComplexSelectCo.Click += new System.EventHandler(this.fileSelection_Click);
      // 
      // btComplexSelectUL
      // 
      this.btComplexSelectUL.Location = new System.Drawing.Point(6, 64);
      this.btComplexSelectUL.Name = "btComplexSelectUL";
      this.btComplexSelectUL.Size = new System.Drawing.Size(127, 23);
      this.btComplexSelectUL.TabIndex = 4;
      this.btComplexSelectUL.Text = "Select UpdateLoader File";
      this.btComplexSelectUL.UseVisualStyleBackColor = true;
      this.btComplexSelectUL.Click += new System.EventHandler(this.fileSelection_Click);
      // 
      // btComplexSelectBl
      // 
      this.btComplexSelectBl.Location = new System.Drawing.Point(6, 35);
      this.btComplexSelectBl.Name = "btComplexSelectBl";
      this.btComplexSelectBl.Size = new System.Drawing.Size(127, 23);
      this.btComplexSelectBl.TabIndex = 4;
      this.btComplexSelectBl.Text = "Select Bootloader File";
      this.btComplexSelectBl.UseVisualStyleBackColor = true;
      this.btComplexSelectBl.Click += new System.EventHandler(this.fileSelection_Click);
      // 
      // btComplexSelectFw
      // 
      this.btComplexSelectFw.Location = new System.Drawing.Point(6, 6);
      this.btComplexSelectFw.Name = "btComplexSelectFw";
      this.btComplexSelectFw.Size = new System.Drawing.Size(127, 23);
      this.btComplexSelectFw.TabIndex = 0;
      this.btComplexSelectFw.Text = "Select Firwmare File";
      this.btComplexSelectFw.UseVisualStyleBackColor = true;
      this.btComplexSelectFw.Click += new System.EventHandler(this.fileSelection_Click);
      // 
      // timerNMT
      // 
      this.timerNMT.Tick += new System.EventHandler(this.timerNMT_Tick);
      // 
      // timerEmergency
      // 
      this.timerEmergency.Tick += new System.EventHandler(this.timerEmergency_Tick);
      // 
      // lbEmergencyTime
      // 
      this.lbEmergencyTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.lbEmergencyTime.AutoSize = true;
      this.lbEmergencyTime.Location = new System.Drawing.Point(454, 29);
      this.lbEmergencyTime.Name = "lbEmergencyTime";
      this.lbEmergencyTime.Size = new System.Drawing.Size(106, 13);
      this.lbEmergencyTime.TabIndex = 7;
      this.lbEmergencyTime.Text = "Time since capture: -";
      // 
      // lbEmergencyState
      // 
      this.lbEmergencyState.AutoSize = true;
      this.lbEmergencyState.Location = new System.Drawing.Point(187, 29);
      this.lbEmergencyState.Name = "lbEmergencyState";
      this.lbEmergencyState.Size = new System.Drawing.Size(10, 13);
      this.lbEmergencyState.TabIndex = 6;
      this.lbEmergencyState.Text = "-";
      // 
      // gpNMTService
      // 
      this.gpNMTService.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.gpNMTService.Controls.Add(this.lbEmergencyTime);
      this.gpNMTService.Controls.Add(this.lbEmergencyState);
      this.gpNMTService.Controls.Add(this.label4);
      this.gpNMTService.Controls.Add(this.lbNMTTime);
      this.gpNMTService.Controls.Add(this.lbNMTState);
      this.gpNMTService.Controls.Add(this.label1);
      this.gpNMTService.Location = new System.Drawing.Point(278, 27);
      this.gpNMTService.Name = "gpNMTService";
      this.gpNMTService.Size = new System.Drawing.Size(602, 54);
      this.gpNMTService.TabIndex = 6;
      this.gpNMTService.TabStop = false;
      this.gpNMTService.Text = "General";
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(5, 29);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(181, 13);
      this.label4.TabIndex = 5;
      this.label4.Text = "Last Received Emergency Message:";
      // 
      // lbNMTTime
      // 
      this.lbNMTTime.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.lbNMTTime.AutoSize = true;
      this.lbNMTTime.Location = new System.Drawing.Point(454, 16);
      this.lbNMTTime.Name = "lbNMTTime";
      this.lbNMTTime.Size = new System.Drawing.Size(106, 13);
      this.lbNMTTime.TabIndex = 3;
      this.lbNMTTime.Text = "Time since capture: -";
      // 
      // lbNMTState
      // 
      this.lbNMTState.AutoSize = true;
      this.lbNMTState.Location = new System.Drawing.Point(187, 16);
      this.lbNMTState.Name = "lbNMTState";
      this.lbNMTState.Size = new System.Drawing.Size(10, 13);
      this.lbNMTState.TabIndex = 2;
      this.lbNMTState.Text = "-";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(6, 16);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(152, 13);
      this.label1.TabIndex = 1;
      this.label1.Text = "Last Received NMT Message:";
      // 
      // gbTools
      // 
      this.gbTools.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.gbTools.Controls.Add(this.btSearch);
      this.gbTools.Controls.Add(this.tbForceConnection);
      this.gbTools.Controls.Add(this.cbForceConnection);
      this.gbTools.Controls.Add(this.btForceBaudrate);
      this.gbTools.Controls.Add(this.cbForceBaudrate);
      this.gbTools.Controls.Add(this.lbBaudrateChangeTitle);
      this.gbTools.Controls.Add(this.label7);
      this.gbTools.Controls.Add(this.lbForceTitle);
      this.gbTools.Controls.Add(this.lbForecConnectionState);
      this.gbTools.Location = new System.Drawing.Point(12, 87);
      this.gbTools.Name = "gbTools";
      this.gbTools.Size = new System.Drawing.Size(868, 62);
      this.gbTools.TabIndex = 7;
      this.gbTools.TabStop = false;
      this.gbTools.Text = "Tools";
      // 
      // tbForceConnection
      // 
      this.tbForceConnection.Location = new System.Drawing.Point(216, 32);
      this.tbForceConnection.Name = "tbForceConnection";
      this.tbForceConnection.Size = new System.Drawing.Size(51, 20);
      this.tbForceConnection.TabIndex = 6;
      this.tbForceConnection.Text = "1";
      // 
      // cbForceConnection
      // 
      this.cbForceConnection.AutoSize = true;
      this.cbForceConnection.Location = new System.Drawing.Point(273, 35);
      this.cbForceConnection.Name = "cbForceConnection";
      this.cbForceConnection.Size = new System.Drawing.Size(100, 17);
      this.cbForceConnection.TabIndex = 5;
      this.cbForceConnection.Text = "Try To Connect";
      this.cbForceConnection.UseVisualStyleBackColor = true;
      this.cbForceConnection.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
      // 
      // lbBaudrateChangeTitle
      // 
      this.lbBaudrateChangeTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.lbBaudrateChangeTitle.AutoSize = true;
      this.lbBaudrateChangeTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbBaudrateChangeTitle.Location = new System.Drawing.Point(494, 16);
      this.lbBaudrateChangeTitle.Name = "lbBaudrateChangeTitle";
      this.lbBaudrateChangeTitle.Size = new System.Drawing.Size(105, 13);
      this.lbBaudrateChangeTitle.TabIndex = 11;
      this.lbBaudrateChangeTitle.Text = "Change Baudrate";
      this.lbBaudrateChangeTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label7.Location = new System.Drawing.Point(10, 13);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(97, 13);
      this.label7.TabIndex = 11;
      this.label7.Text = "Search Devices";
      this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lbForceTitle
      // 
      this.lbForceTitle.AutoSize = true;
      this.lbForceTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbForceTitle.Location = new System.Drawing.Point(213, 16);
      this.lbForceTitle.Name = "lbForceTitle";
      this.lbForceTitle.Size = new System.Drawing.Size(155, 13);
      this.lbForceTitle.TabIndex = 11;
      this.lbForceTitle.Text = "Force Bootloader Connect";
      this.lbForceTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // lbForecConnectionState
      // 
      this.lbForecConnectionState.AutoSize = true;
      this.lbForecConnectionState.Location = new System.Drawing.Point(376, 35);
      this.lbForecConnectionState.Name = "lbForecConnectionState";
      this.lbForecConnectionState.Size = new System.Drawing.Size(10, 13);
      this.lbForecConnectionState.TabIndex = 4;
      this.lbForecConnectionState.Text = "-";
      // 
      // timerForceConnection
      // 
      this.timerForceConnection.Interval = 50;
      this.timerForceConnection.Tick += new System.EventHandler(this.timerForceConnection_Tick);
      // 
      // gbDownload
      // 
      this.gbDownload.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.gbDownload.Controls.Add(this.tcFileSelection);
      this.gbDownload.Location = new System.Drawing.Point(12, 476);
      this.gbDownload.Name = "gbDownload";
      this.gbDownload.Size = new System.Drawing.Size(868, 169);
      this.gbDownload.TabIndex = 8;
      this.gbDownload.TabStop = false;
      this.gbDownload.Text = "File Download";
      // 
      // pictureBox1
      // 
      this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
      this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
      this.pictureBox1.Location = new System.Drawing.Point(745, 0);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(147, 24);
      this.pictureBox1.TabIndex = 0;
      this.pictureBox1.TabStop = false;
      // 
      // FirmwareMaster
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(892, 776);
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.gbDownload);
      this.Controls.Add(this.gbCANSetup);
      this.Controls.Add(this.gbTools);
      this.Controls.Add(this.gpNMTService);
      this.Controls.Add(this.groupBox3);
      this.Controls.Add(this.groupBox4);
      this.Controls.Add(this.gbBox);
      this.Controls.Add(this.menuStrip1);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MainMenuStrip = this.menuStrip1;
      this.Name = "FirmwareMaster";
      this.Text = "FirmwareMaster";
      this.Load += new System.EventHandler(this.FirmwareMaster_Load);
      this.gbCANSetup.ResumeLayout(false);
      this.gbBox.ResumeLayout(false);
      this.gbBox.PerformLayout();
      this.groupBox4.ResumeLayout(false);
      this.groupBox4.PerformLayout();
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.tcFileSelection.ResumeLayout(false);
      this.tbSimple.ResumeLayout(false);
      this.tbSimple.PerformLayout();
      this.tbFull.ResumeLayout(false);
      this.tbFull.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nmBootloaderVersion)).EndInit();
      this.gpNMTService.ResumeLayout(false);
      this.gpNMTService.PerformLayout();
      this.gbTools.ResumeLayout(false);
      this.gbTools.PerformLayout();
      this.gbDownload.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.GroupBox gbCANSetup;
    private System.Windows.Forms.Label lbFirmware;
    private System.Windows.Forms.Button btSelectFirmware;
    private System.Windows.Forms.GroupBox gbBox;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.Button btSearch;
    private System.Windows.Forms.Button btStop;
    private System.Windows.Forms.Button btStart;
    private System.Windows.Forms.Panel devices;
    private System.Windows.Forms.CheckBox cbSelectAll;
    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem extrasToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem advancedModeToolStripMenuItem;
    private System.Windows.Forms.Label lbDeviceName;
    private System.Windows.Forms.Label lbSWVersion;
    private System.Windows.Forms.Label lbRevision;
    private System.Windows.Forms.Label lbInfo;
    private System.Windows.Forms.Label lbNode;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.TextBox tbLogfile;
    private System.Windows.Forms.Button btForceBaudrate;
    private System.Windows.Forms.ComboBox cbForceBaudrate;
    private System.Windows.Forms.Button button6;
    private CAN.Tools.BaudrateSelector baudrateSelector1;
    private System.Windows.Forms.CheckBox cbBlockTransfer;
    private System.Windows.Forms.TabControl tcFileSelection;
    private System.Windows.Forms.TabPage tbSimple;
    private System.Windows.Forms.TabPage tbFull;
    private System.Windows.Forms.Label lbComplexUpdateLoader;
    private System.Windows.Forms.Label lbComplexBootloader;
    private System.Windows.Forms.Label lbComplexFirmware;
    private System.Windows.Forms.Button btComplexSelectUL;
    private System.Windows.Forms.Button btComplexSelectBl;
    private System.Windows.Forms.Button btComplexSelectFw;
    private System.Windows.Forms.Label lbComplexConverter;
    private System.Windows.Forms.Button btComplexSelectCo;
    private System.Windows.Forms.NumericUpDown nmBootloaderVersion;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Timer timerNMT;
    private System.Windows.Forms.Timer timerEmergency;
    private System.Windows.Forms.Label lbEmergencyTime;
    private System.Windows.Forms.Label lbEmergencyState;
    private System.Windows.Forms.GroupBox gpNMTService;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label lbNMTTime;
    private System.Windows.Forms.Label lbNMTState;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.GroupBox gbTools;
    private System.Windows.Forms.TextBox tbForceConnection;
    private System.Windows.Forms.CheckBox cbForceConnection;
    private System.Windows.Forms.Label lbForecConnectionState;
    private System.Windows.Forms.Timer timerForceConnection;
    private System.Windows.Forms.Label lbBaudrateChangeTitle;
    private System.Windows.Forms.Label lbForceTitle;
    private System.Windows.Forms.GroupBox gbDownload;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.ToolStripMenuItem complexFileDownloadToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
    private System.Windows.Forms.PictureBox pictureBox1;
  }
}
