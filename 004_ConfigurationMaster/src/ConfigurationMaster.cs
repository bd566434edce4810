/*
 * Lists the CANopen nodes found on the board's bus and moves configuration between a selected node
 * and a DCF file. A rescan fills pDeviceList with one ConfigurationElement row per responding node
 * ID, and the form passes itself to each row. Download, upload and save-to-EEPROM then walk those
 * rows and act only on the ones whose IsSelected flag is set. Every loop casts each control in
 * pDeviceList to ConfigurationElement, so that panel must hold nothing else. The factory at the
 * end builds the form as an ITool for a given board.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CAN;
using CAN.CANOpen;
using CAN.Tools;

namespace ConfigurationMaster
{
    public partial class ConfigurationMaster : Form, CAN.ITool
    {
        /// <summary>
        /// Shared with every row and with the baud rate selector. The three paths below stay null
        /// until the matching dialog is confirmed.
        /// </summary>
        private CAN.CANBoard board;
        private string dcfFilePathD2F;
        private string dcfFilePathF2D;
        private string edsFilePath;

        public ConfigurationMaster(CAN.CANBoard board)
        {
            this.board = board;
            InitializeComponent();
            // This must come after InitializeComponent, because the selector is created there and
            // its Board is set to null.
            this.baudrateSelector1.Board = board;

        }

        private void bUpdateDeviceListe_Click(object sender, EventArgs e)
        {
            // Old rows are removed before the rescan so nodes that left the bus disappear from the
            // list, and disposed, since a removed control keeps its window handles.
            Control[] oldRows = new Control[this.pDeviceList.Controls.Count];
            this.pDeviceList.Controls.CopyTo(oldRows, 0);
            this.pDeviceList.Controls.Clear();
            foreach (Control oldRow in oldRows)
                oldRow.Dispose();
            int posTop = 0;
            bool colRow = false;

            // Each node is probed for object index 0x1000, sub-index 0. In the CANopen standard
            // this is the device type entry.
            CAN.CANOpen.Netscan ns = new CAN.CANOpen.Netscan(board);
            ns.setScanForIndex(0x1000);
            ns.setScanForSubIndex(0x00);
            ns.scan(true);

            // Node IDs 0 to 127 are checked in turn, and rows are added in ascending ID order.
            for (int i = 0; i < 128; i++)
            {
                if (ns.isOnBus(i))
                {
                    ConfigurationElement e1 = new ConfigurationElement(board, i, this);
                    e1.Left = 0;
                    e1.Width = this.pDeviceList.Width;
                    e1.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
                    e1.Top = posTop;
                    e1.getInfos();

                    // Row colours alternate by found node, not by ID. For example, nodes 3, 5 and
                    // 9 get LightGray, DarkGray and LightGray. DefaultColor is kept so
                    // clearSelection can restore the colour after a highlight.
                    if (colRow)
                    {
                        e1.DefaultColor = System.Drawing.Color.DarkGray;
                    }
                    else
                    {
                        e1.DefaultColor = System.Drawing.Color.LightGray;
                    }
                    e1.BackColor = e1.DefaultColor;
                    colRow = !colRow;

                    this.pDeviceList.Controls.Add(e1);
                    // Rows stack by each row's own height, so rows of different heights do not
                    // overlap.
                    posTop += e1.Height;
                }
            }


            // The panel was emptied above, so a count of zero means no ID answered this scan.
            if (this.pDeviceList.Controls.Count == 0)
            {
                MessageBox.Show("No Nodes found");
            }
        }

        private void bSelectEdsD2F_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // The folder name is appended directly to WorkingDir.Path, so that path must already
            // end in a separator.
            dialog.InitialDirectory = WorkingDir.Path + "EdsFiles";
            dialog.Filter = "EDS Files|*.eds|All Files|*.*";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            this.edsFilePath = dialog.FileName;

            this.lbEdsPathD2F.Text = this.edsFilePath;
        }

        private void bSelectDcfD2F_Click(object sender, EventArgs e)
        {
            // A save dialog is used because this DCF is the output. Only the path is stored here;
            // the file is created when the download starts.
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "DCF Files|*.dcf";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            this.dcfFilePathD2F = dialog.FileName;

            this.lbDcfPathD2F.Text = this.dcfFilePathD2F;
        }

        /// <summary>
        /// Resets every row, selected or not, to unselected and to its stored colour.
        /// </summary>
        public void clearSelection()
        {
            ConfigurationElement ce = null;
            for (int i = 0; i < pDeviceList.Controls.Count; i++)
            {
                ce = (ConfigurationElement)pDeviceList.Controls[i];
                ce.IsSelected = false;
                ce.BackColor = ce.DefaultColor;
            }
        }

        public void setLogText(string errorLog)
        {
            this.tbLog.Text = errorLog;
        }

        /// <summary>
        /// The confirmation is shown once per selected row. Answering No stops the loop, so later
        /// rows are skipped and earlier rows stay saved. If no row is selected, nothing is shown.
        /// </summary>
        private void saveToEeprom()
        {
            ConfigurationElement ce = null;
            for (int i = 0; i < pDeviceList.Controls.Count; i++)
            {
                ce = (ConfigurationElement)pDeviceList.Controls[i];
                if (ce.IsSelected)
                {
                    DialogResult dr = MessageBox.Show("You are going to save all parameter Values to the EEPROM.\r\nAre you sure?",
                        "Save Parameter",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        ce.saveToEeprom();
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The log is written after a header line with the date and a 12-hour time. For example,
        /// 15:45 is written as "03:45PM".
        /// </summary>
        private void saveLogAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Log Files|*.log";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                System.IO.StreamWriter sw = new System.IO.StreamWriter(dialog.FileName);
                string date;
                string time;
                date = DateTime.Now.ToString("MM-dd-yyyy");
                time = DateTime.Now.ToString("hh:mmtt", System.Globalization.CultureInfo.InvariantCulture);
                sw.Write("Configuration Master Log, " + date + ", " + time + "\r\n");
                sw.Write(tbLog.Text);
                sw.Close();
                
            }
        }

        private void saveParameterToEEPROMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveToEeprom();
        }

        private void bSaveParamEeprom_Click(object sender, EventArgs e)
        {
            saveToEeprom();
        }

        private void bSelectDcfF2D_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "DCF Files|*.dcf|All Files|*.*";
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            this.dcfFilePathF2D = dialog.FileName;

            this.lbDcfPathF2D.Text = this.dcfFilePathF2D;
        }

        private void bStartUpload_Click(object sender, EventArgs e)
        {
            bool deviceSelected = false;
            // Update repaints the cleared log at once, before the uploads start.
            this.tbLog.Clear();
            this.tbLog.Update();
            ConfigurationElement ce = null;
            for (int i = 0; i < pDeviceList.Controls.Count; i++)
            {
                ce = (ConfigurationElement)pDeviceList.Controls[i];
                if (ce.IsSelected)
                {
                    deviceSelected = true;
                    // File.Exists returns false for a null path, so an unselected file gives this
                    // message at the first selected row. The return then leaves any remaining rows
                    // untouched.
                    if (System.IO.File.Exists(this.dcfFilePathF2D))
                    {
                        // Every selected row receives the same DCF path.
                        ce.startUpload(dcfFilePathF2D);
                    }
                    else
                    {
                        MessageBox.Show("No DCF File selected", "DCF File Select", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            if (!deviceSelected)
            {
                MessageBox.Show("No Node selected", "Node Select", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void bStartDownload_Click(object sender, EventArgs e)
        {
            bool deviceSelected = false;
            this.tbLog.Clear();

            ConfigurationElement ce = null;
            for (int i = 0; i < pDeviceList.Controls.Count; i++)
            {
                ce = (ConfigurationElement)pDeviceList.Controls[i];
                if (ce.IsSelected)
                {
                    deviceSelected = true;
                    // The EDS check runs inside the loop, so it only happens when at least one row
                    // is selected.
                    if (System.IO.File.Exists(this.edsFilePath))
                    {
                        try
                        {
                            // Opening and closing a writer creates or empties the DCF before each
                            // row's download and tests that the path can be written. A null path
                            // throws and is reported as no file selected.
                            System.IO.StreamWriter s = new System.IO.StreamWriter(dcfFilePathD2F);
                            s.Close();
                        }
                        catch
                        {
                            MessageBox.Show("No DCF File selected", "DCF File Select", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        ce.startDownload(edsFilePath, dcfFilePathD2F);
                    }
                    else
                    {
                        MessageBox.Show("No EDS File selected", "EDS File Select", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            if (!deviceSelected)
            {
                MessageBox.Show("No Node selected", "Node Select", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void updateDeviceListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The handler reads neither argument, so a boxed 0 is enough as the sender.
            bUpdateDeviceListe_Click(0, EventArgs.Empty);
        }

    }

    /// <summary>
    /// Makes the form available to the host as a tool. create gives a new form bound to the given
    /// board, and getName and getPriority return fixed values.
    /// </summary>
    public class ConfigurationMasterFactory : IToolFactory, IToolInformation
    {
        #region IToolFactory Members

        public ITool create(CANBoard board)
        {
            return new ConfigurationMaster(board);
        }

        #endregion

        #region IToolInformation Members

        public string getName()
        {
            return "ConfigurationMaster";
        }

        public double getPriority()
        {
            return 0.6;
        }

        #endregion
    }
}
