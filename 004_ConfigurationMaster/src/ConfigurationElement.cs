/*
 * Shows one CANopen node as a selectable row and moves its parameters between the device and
 * EDS/DCF files. getInfos fills the labels with identity data read over SDO. startDownload first
 * checks the EDS product number against the device, then builds an ObjectDirectory from the EDS,
 * reads each readable entry from the node, and writes the values to a DCF. startUpload builds the
 * directory from a DCF and writes its values back to the node. Both report per-entry failures to
 * the owning form's log, and clicks on the row or any of its labels toggle selection through that
 * form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using CAN;
using CAN.CANOpen;
using System.IO;

namespace ConfigurationMaster
{
    public class ConfigurationElement : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label lbDeviceName;
        private System.Windows.Forms.Label lbAddInfo;
        private System.Windows.Forms.Label lbRevision;
        private System.Windows.Forms.Label lbSWVersion;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Each SDO object is created fresh on this board for every operation.
        /// </summary>
        private CANBoard board;
        /// <summary>
        /// Node id addressed by every SDO read and write in this control.
        /// </summary>
        private int node;
        private System.Windows.Forms.Label lbElementStatus;
        private System.Windows.Forms.ProgressBar progressBarElement;

        /// <summary>
        /// Replaced at the start of each download or upload, and downloadValues and uploadValues
        /// work on whichever instance was built last.
        /// </summary>
        private ObjectDirectory ObjectDictionary;
        private bool _isSelected;
        /// <summary>
        /// Background colour restored when the row is deselected; set by the owner.
        /// </summary>
        private Color _defaultColor;
        private System.Windows.Forms.Label lbNodeId;

        /// <summary>
        /// Owning form, used for clearSelection when a row is clicked and for setLogText after a
        /// transfer.
        /// </summary>
        private ConfigurationMaster formPointer;

        //##########################################################
        //##                        PUBLIC                        ##
        //##########################################################

        public ConfigurationElement(CANBoard board, int node, ConfigurationMaster actForm)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            this.board = board;
            this.node = node;
            this._isSelected = false;
            this.formPointer = actForm;

            // Runs after InitializeComponent, because Controls is only filled there; it wires the
            // child labels and the progress bar so a click anywhere on the row toggles selection.
            foreach (Control subControl in this.Controls)
            {
                subControl.Click += new EventHandler(this.ConfigurationElement_Click);
            }
        }

        public int getNodeId()
        {
            return this.node;
        }

        public Color DefaultColor
        {
            get { return _defaultColor; }
            set { _defaultColor = value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }
        public bool saveToEeprom()
        {
            // Writes index 0x1010 sub 1 on this node only; success returns true.
            SDO sdo = new SDO(this.board);

            try
            {
                // An SDO failure is reported in a message box and the method returns false.
                sdo.putData(this.node, 0x1010, 1, 0x65766173u);    // Value = "save" (Save-Befehl)
            }
            catch
            {
                MessageBox.Show("SDO Error while save to EEPROM", "SDO Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        public void getInfos()
        {
            SDO sdo = new SDO(this.board);
            string addInfo;
            // read Device Name
            try
            {
                // The node id is set inside the try, so a failed read later in the block still
                // replaces it with "-".
                this.lbNodeId.Text = this.node.ToString();
                this.lbDeviceName.Text = sdo.getData(this.node, 0x1008, 0).getString();
                // read Device Revision
                UInt32 mergeValue = sdo.getData(this.node, 0x1018, 3).getInt();
                // The 32-bit revision is split into its high and low 16 bits, e.g. 0x00010006
                // gives "Major: 1" and "Minor: 6".
                this.lbRevision.Text = "Major: " + mergeValue / 65536 + "\n" + "Minor: " + (mergeValue % 65536);
                // read SW Version
                this.lbSWVersion.Text = sdo.getData(this.node, 0x100A, 0).getString();
                addInfo = "Serial Number " + sdo.getData(this.node, 0x1018, 4).getInt().ToString();    // Serial Number

	            // The low 16 bits are printed in decimal after "CiA" and the high 16 bits in hex,
	            // e.g. 0x00030191 gives "CiA401/0x3".
	            UInt32 deviceType = sdo.getData(this.node, 0x1000, 0).getInt();
	            addInfo += " / Devicetype CiA" + (deviceType % 65536) ;			// Device Type CiA
	            addInfo += "/0x" + (deviceType / 65536 ).ToString("X");		// Encoder Type cPoS/cVel

	            addInfo += " / Hardware Version " + sdo.getData(this.node, 0x1009, 0).getString();	// Hardware Version
	            addInfo += " / Vendor ID 0x" + sdo.getData(this.node, 0x1018, 1).getInt().ToString("X");	// Vendor ID
	            addInfo += " / Product Code 0x" + sdo.getData(this.node, 0x1018, 2).getInt().ToString("X");	// Product Code

            	// addInfo reaches the label only if every read above succeeded.
            	lbAddInfo.Text = addInfo;
   
            }
            catch
            {
                // Any failed read replaces all five labels with placeholders, so no partial
                // identity data is left shown.
                this.lbNodeId.Text = "-";
                this.lbDeviceName.Text = "no Name";
                this.lbRevision.Text = "no Rev";
                this.lbSWVersion.Text = "no SW Vers.";
                this.lbAddInfo.Text = "no Addition Information";

            }
        }

        public void startDownload(String edsFilePath, String dcfFilePath)
        {
            // Resets status, bar and colour so the result of a previous run is not left on screen.
            this.lbElementStatus.Text = "-";
            this.progressBarElement.Value = 0;
            this.lbElementStatus.ForeColor = SystemColors.ControlText;

            if (checkDeviceType(@edsFilePath))
            {
                this.lbElementStatus.Text = "build OD";
                // Update repaints the label now, because the SDO work that follows blocks the
                // calling thread.
                this.lbElementStatus.Update();
                ObjectDictionary = new ObjectDirectory(@edsFilePath);
                         
                // downloadValues returns true when any entry failed, so false means a clean run.
                if (downloadValues(@edsFilePath, @dcfFilePath) == false)              // start download
                {
                    this.lbElementStatus.Text = "finished";
                    this.lbElementStatus.ForeColor = Color.Green;
                }
                else
                {
                    this.lbElementStatus.Text = "finished with errors";
                    this.lbElementStatus.ForeColor = Color.Red;
                }               
            }
            else
            {
                // Reached on a declined product-number mismatch, an SDO error or a missing
                // ProductNumber line; nothing is read or written.
                this.lbElementStatus.Text = "aborted";
                this.lbElementStatus.ForeColor = Color.Red;
                // continue with the next one
            }
          
        }

        private bool downloadValues(String edsFilePath, String dcfFilePath)
        {
            bool errorOccured = false;
            String errorLog = "";
            SDO sdo = new SDO(this.board);

            this.lbElementStatus.Text = "get Values";
            this.lbElementStatus.Update();
            this.progressBarElement.Value = 0;
            this.progressBarElement.Step = 1;   // increase ProgressBar step by one
            // The bar advances once per visited entry, including entries that are not readable.
            this.progressBarElement.Maximum = (int)ObjectDictionary.countObjects(0);
            this.progressBarElement.Update();
             
            ObjectDictionary.traversObjectDirecory(delegate(ObjectDirectoryEntry entry)
            {
                if(entry.readable)
                {
                    try
                    {
                        // For a sub-index above 0, sub-index 0 of the same index is read first,
                        // and the entry is only read if its sub-index is within that count. If sub
                        // 0 returns 2, an entry at sub 3 is skipped without an error and keeps its
                        // previous flag.
                        if (entry.subIndex > 0)
                        {
                            UInt32 maxSubIndexCount = sdo.getData(this.node, entry.index, 0).getInt();
                            if (entry.subIndex <= maxSubIndexCount)
                            {
                                entry.parameterValue = sdo.getData(this.node, entry.index, entry.subIndex).getInt();
                                entry.activeParameterValue = true;                                
                            }
                        }
                        else
                        {
                            entry.parameterValue = sdo.getData(this.node, entry.index, entry.subIndex).getInt();
                            entry.activeParameterValue = true;
                        }
                    }
                    catch(SDOException e)
                    {
                        entry.activeParameterValue = false;
                        // SDO failures log the exception message, while other failures log only
                        // index-subindex in hex, e.g. "1018-2".
                        errorLog += e.Message + "\r\n";
                        errorOccured = true;
                    }
                    catch(Exception)
                    {
                        entry.activeParameterValue = false;
                        errorLog += entry.index.ToString("X") + "-" + entry.subIndex.ToString("X") + "\r\n";
                        errorOccured = true;
                    }

                    
                    
                }
                this.progressBarElement.PerformStep();
                return false;
            });
            
            // save Values
            this.lbElementStatus.Text = "write File";
            this.lbElementStatus.Update();
            // The DCF is written even when some reads failed; entries flagged false keep whatever
            // value the directory already held.
            ObjectDictionary.updateDcfParameterValues(@edsFilePath, @dcfFilePath);            
            // The log is replaced on every run, even with an empty string.
            formPointer.setLogText(errorLog);
            return errorOccured;
        }

        public void startUpload(String dcfFilePath)
        {
            this.lbElementStatus.Text = "-";
            this.lbElementStatus.ForeColor = SystemColors.ControlText;
            // Unlike download, no product-number check is made before writing to the device.
            ObjectDictionary = new ObjectDirectory(@dcfFilePath);

            this.progressBarElement.Value = 0;
            this.progressBarElement.Update();

            if (uploadValues() == false)              // start upload
            {
                this.lbElementStatus.Text = "finished";
                this.lbElementStatus.ForeColor = Color.Green;
            }
            else
            {
                this.lbElementStatus.Text = "finished with errors";
                this.lbElementStatus.ForeColor = Color.Red;
            }
        }

        private bool uploadValues()
        {
            bool errorOccured = false;
            this.lbElementStatus.Text = "upload Values";
            this.progressBarElement.Value = 0;
            this.progressBarElement.Step = 1;   // increase ProgressBar step by one
            this.progressBarElement.Maximum = (int)ObjectDictionary.countObjects(1);
            this.progressBarElement.Update();
            String errorLog = "";
            CAN.CANOpen.SDO sdo = new SDO(this.board);
            CAN.CANOpen.SDOData value;

            ObjectDictionary.traversObjectDirecory(delegate(ObjectDirectoryEntry entry)
            {
                // Only writeable entries holding a loaded value are sent. Indices 0x1010 (the one
                // saveToEeprom writes) and 0x1011 are never written here.
                if (entry.writeable && entry.activeParameterValue && entry.index != 0x1010 && entry.index != 0x1011)
                {
                    try
                    {
                        // Codes 0x0002 to 0x0006 narrow the value to SByte, Int16, Int32, Byte or
                        // UInt16 before building SDOData, so the data is sent at that width. Code
                        // 0x0007 and any other code pass parameterValue unchanged.
                        switch (entry.dataType)
                        {
                            case 0x0002: value = new SDOData((SByte)entry.parameterValue); break;
                            case 0x0003: value = new SDOData((Int16)entry.parameterValue); break;
                            case 0x0004: value = new SDOData((Int32)entry.parameterValue); break;
                            case 0x0005: value = new SDOData((Byte)entry.parameterValue); break;
                            case 0x0006: value = new SDOData((UInt16)entry.parameterValue); break;
                            case 0x0007: value = new SDOData(entry.parameterValue); break;
                            default: value = new SDOData(entry.parameterValue); break;
                        }
                        sdo.putData(this.node, entry.index, entry.subIndex, value);
                    }
                    catch (SDOException ex)
                    {
                        errorLog += ex.Message + "\r\n";
                        errorOccured = true;
                    }
                    catch (Exception ex)
                    {
                        // Non-SDO failures log the message with index, subindex and value, e.g.
                        // "... Item: 0x6000-0x0 Value: 5".
                        errorLog += ex.Message + " Item: 0x" + entry.index.ToString("X") + "-0x" + entry.subIndex.ToString("X") + " Value: " + entry.parameterValue.ToString() + "\r\n";
                        errorOccured = true;
                    }
                }
                this.progressBarElement.PerformStep();
                return false;
            });
            formPointer.setLogText(errorLog);
            return errorOccured;
        }

        //###################################################################
        //##                            PRIVATE                            ##
        //###################################################################

        private bool checkDeviceType(String filePath)
        {
            // read Device Type out of the EDS file 
            StreamReader srIni = new StreamReader(filePath);
            String str;
            UInt32 deviceTypeInFile, deviceTypeInDevice;
            SDO sdo = new SDO(this.board);
            try
            {
                // Stops at the first line containing "ProductNumber=" anywhere in it. If none is
                // found, str is null and the Split below throws, which the last catch reports as
                // "Device Number in File not found".
                while (((str = srIni.ReadLine())!=null) &&  !str.Contains("ProductNumber="))	// search for Device Type
                { }
						
                srIni.Close();							// close File

                // The file value is parsed as hex into 32 bits, the width of the product code in
                // 0x1018 sub 2.
                deviceTypeInFile = Convert.ToUInt32(str.Split('=')[1], 16);			// convert to UINT32

                // read Device Type out of the modules Object Directory
                deviceTypeInDevice = sdo.getData(this.node, 0x1018, 0x02).getInt();	// Product Code
        				
                // compare two Values
                if (deviceTypeInFile != deviceTypeInDevice)	// if different
                {
                    DialogResult result = MessageBox.Show("Wrong Device Type detected\r\n\r\n" +
                                               "EDS File: \t0x" + string.Format("{0:X}", deviceTypeInFile) + "\r\n" +
                                               "Device: \t0x" + string.Format("{0:X}", deviceTypeInDevice) +
						                                     "\r\n\r\nProceed anyway?", 
                        "Device Type Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    // Yes lets a mismatched device continue with the download.
                    if (result == DialogResult.Yes)
                        return true;
                    return false;
                }
                return true;
            }
            catch (SDOException ex)
            {
                MessageBox.Show(ex.Message, "SDO get Device Type Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch
            {
                MessageBox.Show("Device Number in File not found");
                return false;
            }                                  
        }

        private void ConfigurationElement_Click(object sender, System.EventArgs e)
        {
            // The prior state is saved before clearSelection, so the toggle uses it no matter what
            // clearSelection does to this row. Clicking a selected row deselects it.
            bool tempSelected = IsSelected;
            
            formPointer.clearSelection();
            
            IsSelected = !tempSelected;

            if(IsSelected == true)
                this.BackColor = System.Drawing.Color.LightBlue;
            else
                this.BackColor = this.DefaultColor;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbDeviceName = new System.Windows.Forms.Label();
            this.lbAddInfo = new System.Windows.Forms.Label();
            this.lbRevision = new System.Windows.Forms.Label();
            this.lbSWVersion = new System.Windows.Forms.Label();
            this.lbElementStatus = new System.Windows.Forms.Label();
            this.progressBarElement = new System.Windows.Forms.ProgressBar();
            this.lbNodeId = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbDeviceName
            // 
            this.lbDeviceName.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left);
            this.lbDeviceName.Location = new System.Drawing.Point(37, 0);
            this.lbDeviceName.Name = "lbDeviceName";
            this.lbDeviceName.Size = new System.Drawing.Size(65, 45);
            this.lbDeviceName.TabIndex = 0;
            this.lbDeviceName.Text = "BMMx";
            this.lbDeviceName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbAddInfo
            // 
            this.lbAddInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbAddInfo.Location = new System.Drawing.Point(253, 0);
            this.lbAddInfo.Name = "lbAddInfo";
            this.lbAddInfo.Size = new System.Drawing.Size(287, 45);
            this.lbAddInfo.TabIndex = 1;
            this.lbAddInfo.Text = "AddInfo";
            this.lbAddInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbRevision
            // 
            this.lbRevision.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left);
            this.lbRevision.Location = new System.Drawing.Point(113, 0);
            this.lbRevision.Name = "lbRevision";
            this.lbRevision.Size = new System.Drawing.Size(55, 45);
            this.lbRevision.TabIndex = 4;
            this.lbRevision.Text = "Major: 1 Minor: 6";
            this.lbRevision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbSWVersion
            // 
            this.lbSWVersion.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left);
            this.lbSWVersion.Location = new System.Drawing.Point(178, 0);
            this.lbSWVersion.Name = "lbSWVersion";
            this.lbSWVersion.Size = new System.Drawing.Size(69, 45);
            this.lbSWVersion.TabIndex = 5;
            this.lbSWVersion.Text = "02.03.01";
            this.lbSWVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbElementStatus
            // 
            this.lbElementStatus.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.lbElementStatus.Location = new System.Drawing.Point(546, 0);
            this.lbElementStatus.Name = "lbElementStatus";
            this.lbElementStatus.Size = new System.Drawing.Size(57, 45);
            this.lbElementStatus.TabIndex = 8;
            this.lbElementStatus.Text = "Status";
            this.lbElementStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBarElement
            // 
            this.progressBarElement.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.progressBarElement.Location = new System.Drawing.Point(609, 14);
            this.progressBarElement.Name = "progressBarElement";
            this.progressBarElement.Size = new System.Drawing.Size(120, 18);
            this.progressBarElement.TabIndex = 9;
            // 
            // lbNodeId
            // 
            this.lbNodeId.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left);
            this.lbNodeId.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbNodeId.Location = new System.Drawing.Point(3, 0);
            this.lbNodeId.Name = "lbNodeId";
            this.lbNodeId.Size = new System.Drawing.Size(28, 45);
            this.lbNodeId.TabIndex = 12;
            this.lbNodeId.Text = "127";
            this.lbNodeId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ConfigurationElement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbNodeId);
            this.Controls.Add(this.progressBarElement);
            this.Controls.Add(this.lbElementStatus);
            this.Controls.Add(this.lbSWVersion);
            this.Controls.Add(this.lbRevision);
            this.Controls.Add(this.lbAddInfo);
            this.Controls.Add(this.lbDeviceName);
            this.Name = "ConfigurationElement";
            this.Size = new System.Drawing.Size(755, 45);
            this.Click += new System.EventHandler(this.ConfigurationElement_Click);
            this.ResumeLayout(false);

        }
	#endregion
    }
}
