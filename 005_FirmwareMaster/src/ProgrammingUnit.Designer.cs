namespace FirmwareMaster {
    partial class ProgrammingUnit {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.cbJob = new System.Windows.Forms.CheckBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lbState = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contactToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startFirmwareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eraseFlashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendMhxStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getRemoteStoredChecksumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getRemoteCalculatedChecksumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setHardwareVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateInformationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lbNode = new System.Windows.Forms.Label();
            this.lbInfo = new System.Windows.Forms.Label();
            this.lbRevision = new System.Windows.Forms.Label();
            this.lbSWVersion = new System.Windows.Forms.Label();
            this.lbDeviceName = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.lbPassword = new System.Windows.Forms.Label();
            this.getUnitTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbJob
            // 
            this.cbJob.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.cbJob.Location = new System.Drawing.Point(0, 0);
            this.cbJob.Name = "cbJob";
            this.cbJob.Size = new System.Drawing.Size(16, 41);
            this.cbJob.TabIndex = 0;
            this.cbJob.UseVisualStyleBackColor = true;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(697, 12);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(100, 17);
            this.progressBar1.TabIndex = 1;
            // 
            // lbState
            // 
            this.lbState.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbState.AutoEllipsis = true;
            this.lbState.Location = new System.Drawing.Point(566, 3);
            this.lbState.Name = "lbState";
            this.lbState.Size = new System.Drawing.Size(125, 38);
            this.lbState.TabIndex = 2;
            this.lbState.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contactToolStripMenuItem,
            this.startFirmwareToolStripMenuItem,
            this.eraseFlashToolStripMenuItem,
            this.sendMhxStripMenuItem,
            this.getRemoteStoredChecksumToolStripMenuItem,
            this.getRemoteCalculatedChecksumToolStripMenuItem,
            this.setHardwareVersionToolStripMenuItem,
            this.updateInformationsToolStripMenuItem,
            this.getUnitTypeToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.ShowImageMargin = false;
            this.contextMenuStrip1.Size = new System.Drawing.Size(230, 224);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // contactToolStripMenuItem
            // 
            this.contactToolStripMenuItem.Name = "contactToolStripMenuItem";
            this.contactToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.contactToolStripMenuItem.Text = "Contact Bootloader";
            this.contactToolStripMenuItem.Click += new System.EventHandler(this.contactToolStripMenuItem_Click);
            // 
            // startFirmwareToolStripMenuItem
            // 
            this.startFirmwareToolStripMenuItem.Name = "startFirmwareToolStripMenuItem";
            this.startFirmwareToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.startFirmwareToolStripMenuItem.Text = "Start Firmware";
            this.startFirmwareToolStripMenuItem.Click += new System.EventHandler(this.startFirmwareToolStripMenuItem_Click);
            // 
            // eraseFlashToolStripMenuItem
            // 
            this.eraseFlashToolStripMenuItem.Name = "eraseFlashToolStripMenuItem";
            this.eraseFlashToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.eraseFlashToolStripMenuItem.Text = "Erase Flash";
            this.eraseFlashToolStripMenuItem.Click += new System.EventHandler(this.eraseFlashToolStripMenuItem_Click);
            // 
            // sendMhxStripMenuItem
            // 
            this.sendMhxStripMenuItem.Name = "sendMhxStripMenuItem";
            this.sendMhxStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.sendMhxStripMenuItem.Text = "Send MHX File";
            this.sendMhxStripMenuItem.Click += new System.EventHandler(this.sendMhxStripMenuItem_Click);
            // 
            // getRemoteStoredChecksumToolStripMenuItem
            // 
            this.getRemoteStoredChecksumToolStripMenuItem.Name = "getRemoteStoredChecksumToolStripMenuItem";
            this.getRemoteStoredChecksumToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.getRemoteStoredChecksumToolStripMenuItem.Text = "Get Remote Stored Checksum";
            this.getRemoteStoredChecksumToolStripMenuItem.Click += new System.EventHandler(this.getRemoteStoredChecksumToolStripMenuItem_Click);
            // 
            // getRemoteCalculatedChecksumToolStripMenuItem
            // 
            this.getRemoteCalculatedChecksumToolStripMenuItem.Name = "getRemoteCalculatedChecksumToolStripMenuItem";
            this.getRemoteCalculatedChecksumToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.getRemoteCalculatedChecksumToolStripMenuItem.Text = "Get Remote Calculated Checksum";
            this.getRemoteCalculatedChecksumToolStripMenuItem.Click += new System.EventHandler(this.getRemoteCalculatedChecksumToolStripMenuItem_Click);
            // 
            // setHardwareVersionToolStripMenuItem
            // 
            this.setHardwareVersionToolStripMenuItem.Name = "setHardwareVersionToolStripMenuItem";
            this.setHardwareVersionToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.setHardwareVersionToolStripMenuItem.Text = "Set Hardware Version";
            this.setHardwareVersionToolStripMenuItem.Click += new System.EventHandler(this.setHardwareVersionToolStripMenuItem_Click);
            // 
            // updateInformationsToolStripMenuItem
            // 
            this.updateInformationsToolStripMenuItem.Name = "updateInformationsToolStripMenuItem";
            this.updateInformationsToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.updateInformationsToolStripMenuItem.Text = "Update Information";
            this.updateInformationsToolStripMenuItem.Click += new System.EventHandler(this.updateInformationsToolStripMenuItem_Click);
            // 
            // lbNode
            // 
            this.lbNode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbNode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbNode.Location = new System.Drawing.Point(13, 0);
            this.lbNode.Name = "lbNode";
            this.lbNode.Size = new System.Drawing.Size(28, 41);
            this.lbNode.TabIndex = 3;
            this.lbNode.Text = "127";
            this.lbNode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbInfo
            // 
            this.lbInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbInfo.Location = new System.Drawing.Point(278, -1);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(204, 42);
            this.lbInfo.TabIndex = 4;
            this.lbInfo.Text = "Addition Info";
            this.lbInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbRevision
            // 
            this.lbRevision.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbRevision.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbRevision.Location = new System.Drawing.Point(140, -2);
            this.lbRevision.Name = "lbRevision";
            this.lbRevision.Size = new System.Drawing.Size(50, 42);
            this.lbRevision.TabIndex = 5;
            this.lbRevision.Text = "MajorMinor:";
            this.lbRevision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbSWVersion
            // 
            this.lbSWVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbSWVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbSWVersion.Location = new System.Drawing.Point(196, -2);
            this.lbSWVersion.Name = "lbSWVersion";
            this.lbSWVersion.Size = new System.Drawing.Size(76, 42);
            this.lbSWVersion.TabIndex = 6;
            this.lbSWVersion.Text = "SWXX.XX.XX";
            this.lbSWVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbDeviceName
            // 
            this.lbDeviceName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbDeviceName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDeviceName.Location = new System.Drawing.Point(47, -1);
            this.lbDeviceName.Name = "lbDeviceName";
            this.lbDeviceName.Size = new System.Drawing.Size(87, 42);
            this.lbDeviceName.TabIndex = 7;
            this.lbDeviceName.Text = "DevN";
            this.lbDeviceName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbPassword
            // 
            this.tbPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbPassword.Location = new System.Drawing.Point(492, 18);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(71, 20);
            this.tbPassword.TabIndex = 8;
            // 
            // lbPassword
            // 
            this.lbPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbPassword.AutoSize = true;
            this.lbPassword.Location = new System.Drawing.Point(489, 4);
            this.lbPassword.Name = "lbPassword";
            this.lbPassword.Size = new System.Drawing.Size(53, 13);
            this.lbPassword.TabIndex = 9;
            this.lbPassword.Text = "Password";
            // 
            // getUnitTypeToolStripMenuItem
            // 
            this.getUnitTypeToolStripMenuItem.Name = "getUnitTypeToolStripMenuItem";
            this.getUnitTypeToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.getUnitTypeToolStripMenuItem.Text = "Get Unit Type";
            this.getUnitTypeToolStripMenuItem.Click += new System.EventHandler(this.getUnitTypeToolStripMenuItem_Click);
            // 
            // ProgrammingUnit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.lbPassword);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.lbDeviceName);
            this.Controls.Add(this.lbRevision);
            this.Controls.Add(this.lbState);
            this.Controls.Add(this.lbSWVersion);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.lbNode);
            this.Controls.Add(this.cbJob);
            this.Name = "ProgrammingUnit";
            this.Size = new System.Drawing.Size(800, 41);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox cbJob;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lbState;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem contactToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem eraseFlashToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem getRemoteStoredChecksumToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem getRemoteCalculatedChecksumToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setHardwareVersionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startFirmwareToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateInformationsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendMhxStripMenuItem;
        private System.Windows.Forms.Label lbNode;
        private System.Windows.Forms.Label lbInfo;
        private System.Windows.Forms.Label lbRevision;
        private System.Windows.Forms.Label lbSWVersion;
        private System.Windows.Forms.Label lbDeviceName;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Label lbPassword;
        private System.Windows.Forms.ToolStripMenuItem getUnitTypeToolStripMenuItem;
    }
}
