namespace ConfigurationMaster
{
    partial class ConfigurationMaster
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationMaster));
            this.baudrateSelector1 = new CAN.Tools.BaudrateSelector();
            this.bUpdateDeviceListe = new System.Windows.Forms.Button();
            this.gbDeviceList = new System.Windows.Forms.GroupBox();
            this.lbDLAddInfo = new System.Windows.Forms.Label();
            this.lbDLSWVersion = new System.Windows.Forms.Label();
            this.pDeviceList = new System.Windows.Forms.Panel();
            this.lbDLRevision = new System.Windows.Forms.Label();
            this.lbDLDevice = new System.Windows.Forms.Label();
            this.lbDLid = new System.Windows.Forms.Label();
            this.tabControlConfig = new System.Windows.Forms.TabControl();
            this.tabPageD2F = new System.Windows.Forms.TabPage();
            this.lbDcfPathD2F = new System.Windows.Forms.Label();
            this.lbEdsPathD2F = new System.Windows.Forms.Label();
            this.bStartDownload = new System.Windows.Forms.Button();
            this.bSelectDcfD2F = new System.Windows.Forms.Button();
            this.bSelectEdsD2F = new System.Windows.Forms.Button();
            this.tabPageF2D = new System.Windows.Forms.TabPage();
            this.bStartUpload = new System.Windows.Forms.Button();
            this.lbDcfPathF2D = new System.Windows.Forms.Label();
            this.bSelectDcfF2D = new System.Windows.Forms.Button();
            this.gbCANSetup = new System.Windows.Forms.GroupBox();
            this.gbTools = new System.Windows.Forms.GroupBox();
            this.bSaveParamEeprom = new System.Windows.Forms.Button();
            this.lbSearchDevices = new System.Windows.Forms.Label();
            this.tbLog = new System.Windows.Forms.TextBox();
            this.gbLog = new System.Windows.Forms.GroupBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateDeviceListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveParameterToEEPROMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveLogAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.gbDeviceList.SuspendLayout();
            this.tabControlConfig.SuspendLayout();
            this.tabPageD2F.SuspendLayout();
            this.tabPageF2D.SuspendLayout();
            this.gbCANSetup.SuspendLayout();
            this.gbTools.SuspendLayout();
            this.gbLog.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // baudrateSelector1
            // 
            this.baudrateSelector1.Board = null;
            this.baudrateSelector1.Location = new System.Drawing.Point(6, 19);
            this.baudrateSelector1.Name = "baudrateSelector1";
            this.baudrateSelector1.Size = new System.Drawing.Size(150, 21);
            this.baudrateSelector1.TabIndex = 0;
            // 
            // bUpdateDeviceListe
            // 
            this.bUpdateDeviceListe.Location = new System.Drawing.Point(6, 32);
            this.bUpdateDeviceListe.Name = "bUpdateDeviceListe";
            this.bUpdateDeviceListe.Size = new System.Drawing.Size(114, 23);
            this.bUpdateDeviceListe.TabIndex = 1;
            this.bUpdateDeviceListe.Text = "Update Device List";
            this.bUpdateDeviceListe.UseVisualStyleBackColor = true;
            this.bUpdateDeviceListe.Click += new System.EventHandler(this.bUpdateDeviceListe_Click);
            // 
            // gbDeviceList
            // 
            this.gbDeviceList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDeviceList.Controls.Add(this.lbDLAddInfo);
            this.gbDeviceList.Controls.Add(this.lbDLSWVersion);
            this.gbDeviceList.Controls.Add(this.pDeviceList);
            this.gbDeviceList.Controls.Add(this.lbDLRevision);
            this.gbDeviceList.Controls.Add(this.lbDLDevice);
            this.gbDeviceList.Controls.Add(this.lbDLid);
            this.gbDeviceList.Location = new System.Drawing.Point(13, 153);
            this.gbDeviceList.Name = "gbDeviceList";
            this.gbDeviceList.Size = new System.Drawing.Size(781, 211);
            this.gbDeviceList.TabIndex = 3;
            this.gbDeviceList.TabStop = false;
            this.gbDeviceList.Text = "Device List";
            // 
            // lbDLAddInfo
            // 
            this.lbDLAddInfo.AutoSize = true;
            this.lbDLAddInfo.Location = new System.Drawing.Point(248, 16);
            this.lbDLAddInfo.Name = "lbDLAddInfo";
            this.lbDLAddInfo.Size = new System.Drawing.Size(100, 13);
            this.lbDLAddInfo.TabIndex = 9;
            this.lbDLAddInfo.Text = "Addition Information";
            // 
            // lbDLSWVersion
            // 
            this.lbDLSWVersion.AutoSize = true;
            this.lbDLSWVersion.Location = new System.Drawing.Point(174, 16);
            this.lbDLSWVersion.Name = "lbDLSWVersion";
            this.lbDLSWVersion.Size = new System.Drawing.Size(63, 13);
            this.lbDLSWVersion.TabIndex = 8;
            this.lbDLSWVersion.Text = "SW-Version";
            // 
            // pDeviceList
            // 
            this.pDeviceList.AutoScroll = true;
            this.pDeviceList.Location = new System.Drawing.Point(6, 33);
            this.pDeviceList.Name = "pDeviceList";
            this.pDeviceList.Size = new System.Drawing.Size(769, 172);
            this.pDeviceList.TabIndex = 5;
            // 
            // lbDLRevision
            // 
            this.lbDLRevision.AutoSize = true;
            this.lbDLRevision.Location = new System.Drawing.Point(114, 16);
            this.lbDLRevision.Name = "lbDLRevision";
            this.lbDLRevision.Size = new System.Drawing.Size(48, 13);
            this.lbDLRevision.TabIndex = 4;
            this.lbDLRevision.Text = "Revision";
            // 
            // lbDLDevice
            // 
            this.lbDLDevice.AutoSize = true;
            this.lbDLDevice.Location = new System.Drawing.Point(43, 16);
            this.lbDLDevice.Name = "lbDLDevice";
            this.lbDLDevice.Size = new System.Drawing.Size(41, 13);
            this.lbDLDevice.TabIndex = 3;
            this.lbDLDevice.Text = "Device";
            // 
            // lbDLid
            // 
            this.lbDLid.AutoSize = true;
            this.lbDLid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDLid.Location = new System.Drawing.Point(8, 16);
            this.lbDLid.Name = "lbDLid";
            this.lbDLid.Size = new System.Drawing.Size(20, 13);
            this.lbDLid.TabIndex = 2;
            this.lbDLid.Text = "ID";
            // 
            // tabControlConfig
            // 
            this.tabControlConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlConfig.Controls.Add(this.tabPageD2F);
            this.tabControlConfig.Controls.Add(this.tabPageF2D);
            this.tabControlConfig.Location = new System.Drawing.Point(13, 372);
            this.tabControlConfig.Name = "tabControlConfig";
            this.tabControlConfig.SelectedIndex = 0;
            this.tabControlConfig.Size = new System.Drawing.Size(781, 137);
            this.tabControlConfig.TabIndex = 0;
            // 
            // tabPageD2F
            // 
            this.tabPageD2F.Controls.Add(this.lbDcfPathD2F);
            this.tabPageD2F.Controls.Add(this.lbEdsPathD2F);
            this.tabPageD2F.Controls.Add(this.bStartDownload);
            this.tabPageD2F.Controls.Add(this.bSelectDcfD2F);
            this.tabPageD2F.Controls.Add(this.bSelectEdsD2F);
            this.tabPageD2F.Location = new System.Drawing.Point(4, 22);
            this.tabPageD2F.Name = "tabPageD2F";
            this.tabPageD2F.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageD2F.Size = new System.Drawing.Size(773, 111);
            this.tabPageD2F.TabIndex = 0;
            this.tabPageD2F.Text = "Device to File";
            this.tabPageD2F.UseVisualStyleBackColor = true;
            // 
            // lbDcfPathD2F
            // 
            this.lbDcfPathD2F.AutoSize = true;
            this.lbDcfPathD2F.Location = new System.Drawing.Point(106, 42);
            this.lbDcfPathD2F.Name = "lbDcfPathD2F";
            this.lbDcfPathD2F.Size = new System.Drawing.Size(85, 13);
            this.lbDcfPathD2F.TabIndex = 4;
            this.lbDcfPathD2F.Text = "No File Selected";
            // 
            // lbEdsPathD2F
            // 
            this.lbEdsPathD2F.AutoSize = true;
            this.lbEdsPathD2F.Location = new System.Drawing.Point(106, 12);
            this.lbEdsPathD2F.Name = "lbEdsPathD2F";
            this.lbEdsPathD2F.Size = new System.Drawing.Size(85, 13);
            this.lbEdsPathD2F.TabIndex = 3;
            this.lbEdsPathD2F.Text = "No File Selected";
            // 
            // bStartDownload
            // 
            this.bStartDownload.Location = new System.Drawing.Point(7, 81);
            this.bStartDownload.Name = "bStartDownload";
            this.bStartDownload.Size = new System.Drawing.Size(93, 23);
            this.bStartDownload.TabIndex = 2;
            this.bStartDownload.Text = "Start Download";
            this.bStartDownload.UseVisualStyleBackColor = true;
            this.bStartDownload.Click += new System.EventHandler(this.bStartDownload_Click);
            // 
            // bSelectDcfD2F
            // 
            this.bSelectDcfD2F.Location = new System.Drawing.Point(7, 37);
            this.bSelectDcfD2F.Name = "bSelectDcfD2F";
            this.bSelectDcfD2F.Size = new System.Drawing.Size(93, 23);
            this.bSelectDcfD2F.TabIndex = 1;
            this.bSelectDcfD2F.Text = "Select DCF File";
            this.bSelectDcfD2F.UseVisualStyleBackColor = true;
            this.bSelectDcfD2F.Click += new System.EventHandler(this.bSelectDcfD2F_Click);
            // 
            // bSelectEdsD2F
            // 
            this.bSelectEdsD2F.Location = new System.Drawing.Point(7, 7);
            this.bSelectEdsD2F.Name = "bSelectEdsD2F";
            this.bSelectEdsD2F.Size = new System.Drawing.Size(93, 23);
            this.bSelectEdsD2F.TabIndex = 0;
            this.bSelectEdsD2F.Text = "Select EDS File";
            this.bSelectEdsD2F.UseVisualStyleBackColor = true;
            this.bSelectEdsD2F.Click += new System.EventHandler(this.bSelectEdsD2F_Click);
            // 
            // tabPageF2D
            // 
            this.tabPageF2D.Controls.Add(this.bStartUpload);
            this.tabPageF2D.Controls.Add(this.lbDcfPathF2D);
            this.tabPageF2D.Controls.Add(this.bSelectDcfF2D);
            this.tabPageF2D.Location = new System.Drawing.Point(4, 22);
            this.tabPageF2D.Name = "tabPageF2D";
            this.tabPageF2D.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageF2D.Size = new System.Drawing.Size(773, 111);
            this.tabPageF2D.TabIndex = 1;
            this.tabPageF2D.Text = "File to Device";
            this.tabPageF2D.UseVisualStyleBackColor = true;
            // 
            // bStartUpload
            // 
            this.bStartUpload.Location = new System.Drawing.Point(7, 82);
            this.bStartUpload.Name = "bStartUpload";
            this.bStartUpload.Size = new System.Drawing.Size(93, 23);
            this.bStartUpload.TabIndex = 7;
            this.bStartUpload.Text = "Start Upload";
            this.bStartUpload.UseVisualStyleBackColor = true;
            this.bStartUpload.Click += new System.EventHandler(this.bStartUpload_Click);
            // 
            // lbDcfPathF2D
            // 
            this.lbDcfPathF2D.AutoSize = true;
            this.lbDcfPathF2D.Location = new System.Drawing.Point(106, 12);
            this.lbDcfPathF2D.Name = "lbDcfPathF2D";
            this.lbDcfPathF2D.Size = new System.Drawing.Size(85, 13);
            this.lbDcfPathF2D.TabIndex = 6;
            this.lbDcfPathF2D.Text = "No File Selected";
            // 
            // bSelectDcfF2D
            // 
            this.bSelectDcfF2D.Location = new System.Drawing.Point(7, 7);
            this.bSelectDcfF2D.Name = "bSelectDcfF2D";
            this.bSelectDcfF2D.Size = new System.Drawing.Size(93, 23);
            this.bSelectDcfF2D.TabIndex = 5;
            this.bSelectDcfF2D.Text = "Select DCF File";
            this.bSelectDcfF2D.UseVisualStyleBackColor = true;
            this.bSelectDcfF2D.Click += new System.EventHandler(this.bSelectDcfF2D_Click);
            // 
            // gbCANSetup
            // 
            this.gbCANSetup.Controls.Add(this.baudrateSelector1);
            this.gbCANSetup.Location = new System.Drawing.Point(13, 26);
            this.gbCANSetup.Name = "gbCANSetup";
            this.gbCANSetup.Size = new System.Drawing.Size(293, 51);
            this.gbCANSetup.TabIndex = 4;
            this.gbCANSetup.TabStop = false;
            this.gbCANSetup.Text = "CAN Setup";
            // 
            // gbTools
            // 
            this.gbTools.Controls.Add(this.bSaveParamEeprom);
            this.gbTools.Controls.Add(this.lbSearchDevices);
            this.gbTools.Controls.Add(this.bUpdateDeviceListe);
            this.gbTools.Location = new System.Drawing.Point(13, 82);
            this.gbTools.Name = "gbTools";
            this.gbTools.Size = new System.Drawing.Size(293, 61);
            this.gbTools.TabIndex = 5;
            this.gbTools.TabStop = false;
            this.gbTools.Text = "Tools";
            // 
            // bSaveParamEeprom
            // 
            this.bSaveParamEeprom.Location = new System.Drawing.Point(126, 32);
            this.bSaveParamEeprom.Name = "bSaveParamEeprom";
            this.bSaveParamEeprom.Size = new System.Drawing.Size(159, 23);
            this.bSaveParamEeprom.TabIndex = 5;
            this.bSaveParamEeprom.Text = "Save Parameter to EEPROM";
            this.bSaveParamEeprom.UseVisualStyleBackColor = true;
            this.bSaveParamEeprom.Click += new System.EventHandler(this.bSaveParamEeprom_Click);
            // 
            // lbSearchDevices
            // 
            this.lbSearchDevices.AutoSize = true;
            this.lbSearchDevices.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSearchDevices.Location = new System.Drawing.Point(7, 15);
            this.lbSearchDevices.Name = "lbSearchDevices";
            this.lbSearchDevices.Size = new System.Drawing.Size(97, 13);
            this.lbSearchDevices.TabIndex = 2;
            this.lbSearchDevices.Text = "Search Devices";
            // 
            // tbLog
            // 
            this.tbLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbLog.Location = new System.Drawing.Point(7, 19);
            this.tbLog.Multiline = true;
            this.tbLog.Name = "tbLog";
            this.tbLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbLog.Size = new System.Drawing.Size(769, 114);
            this.tbLog.TabIndex = 6;
            // 
            // gbLog
            // 
            this.gbLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbLog.Controls.Add(this.tbLog);
            this.gbLog.Location = new System.Drawing.Point(12, 518);
            this.gbLog.Name = "gbLog";
            this.gbLog.Size = new System.Drawing.Size(782, 147);
            this.gbLog.TabIndex = 7;
            this.gbLog.TabStop = false;
            this.gbLog.Text = "Error Log";
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(806, 24);
            this.menuStrip1.TabIndex = 8;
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
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.updateDeviceListToolStripMenuItem,
            this.saveParameterToEEPROMToolStripMenuItem,
            this.saveLogAsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // updateDeviceListToolStripMenuItem
            // 
            this.updateDeviceListToolStripMenuItem.Name = "updateDeviceListToolStripMenuItem";
            this.updateDeviceListToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.updateDeviceListToolStripMenuItem.Text = "Update Device List";
            this.updateDeviceListToolStripMenuItem.Click += new System.EventHandler(this.updateDeviceListToolStripMenuItem_Click);
            // 
            // saveParameterToEEPROMToolStripMenuItem
            // 
            this.saveParameterToEEPROMToolStripMenuItem.Name = "saveParameterToEEPROMToolStripMenuItem";
            this.saveParameterToEEPROMToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.saveParameterToEEPROMToolStripMenuItem.Text = "Save Parameter to EEPROM";
            this.saveParameterToEEPROMToolStripMenuItem.Click += new System.EventHandler(this.saveParameterToEEPROMToolStripMenuItem_Click);
            // 
            // saveLogAsToolStripMenuItem
            // 
            this.saveLogAsToolStripMenuItem.Name = "saveLogAsToolStripMenuItem";
            this.saveLogAsToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
            this.saveLogAsToolStripMenuItem.Text = "Save Log";
            this.saveLogAsToolStripMenuItem.Click += new System.EventHandler(this.saveLogAsToolStripMenuItem_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::ConfigurationMaster.Properties.Resources.lorsavo_logo_small;
            this.pictureBox1.Location = new System.Drawing.Point(659, -1);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(147, 25);
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            // 
            // ConfigurationMaster
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(806, 677);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.tabControlConfig);
            this.Controls.Add(this.gbDeviceList);
            this.Controls.Add(this.gbCANSetup);
            this.Controls.Add(this.gbTools);
            this.Controls.Add(this.gbLog);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "ConfigurationMaster";
            this.Text = "ConfigurationMaster";
            this.gbDeviceList.ResumeLayout(false);
            this.gbDeviceList.PerformLayout();
            this.tabControlConfig.ResumeLayout(false);
            this.tabPageD2F.ResumeLayout(false);
            this.tabPageD2F.PerformLayout();
            this.tabPageF2D.ResumeLayout(false);
            this.tabPageF2D.PerformLayout();
            this.gbCANSetup.ResumeLayout(false);
            this.gbTools.ResumeLayout(false);
            this.gbTools.PerformLayout();
            this.gbLog.ResumeLayout(false);
            this.gbLog.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private CAN.Tools.BaudrateSelector baudrateSelector1;
        private System.Windows.Forms.Button bUpdateDeviceListe;
        private System.Windows.Forms.GroupBox gbDeviceList;
        private System.Windows.Forms.GroupBox gbCANSetup;
        private System.Windows.Forms.GroupBox gbTools;
        private System.Windows.Forms.Label lbSearchDevices;
        private System.Windows.Forms.TabControl tabControlConfig;
        private System.Windows.Forms.TabPage tabPageD2F;
        private System.Windows.Forms.TabPage tabPageF2D;
        private System.Windows.Forms.Label lbDLid;
        private System.Windows.Forms.Label lbDLDevice;
        private System.Windows.Forms.Label lbDLRevision;
        private System.Windows.Forms.Panel pDeviceList;
        private System.Windows.Forms.Label lbDLAddInfo;
        private System.Windows.Forms.Label lbDLSWVersion;
        private System.Windows.Forms.Label lbEdsPathD2F;
        private System.Windows.Forms.Button bStartDownload;
        private System.Windows.Forms.Button bSelectDcfD2F;
        private System.Windows.Forms.Button bSelectEdsD2F;
        private System.Windows.Forms.Label lbDcfPathD2F;
        private System.Windows.Forms.Button bSaveParamEeprom;
        private System.Windows.Forms.TextBox tbLog;
        private System.Windows.Forms.GroupBox gbLog;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateDeviceListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveLogAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveParameterToEEPROMToolStripMenuItem;
        private System.Windows.Forms.Button bStartUpload;
        private System.Windows.Forms.Label lbDcfPathF2D;
        private System.Windows.Forms.Button bSelectDcfF2D;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
