using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CAN;
using CAN.CANOpen;

namespace CANMaster
{
    /// <summary>
    /// Scans the bus with CAN.CANOpen.Netscan and lists the nodes that answered. The CANopen scan
    /// sends an SDO read to every node id, or in NMT mode (preference netscanNMTMode) a broadcast
    /// reset and collects the boot-ups; the J1939 scan listens for extended frames. The scan blocks,
    /// so it runs on its own thread and the result is handed back to the window.
    /// </summary>
    public class NetscanWindow : Form, ITool
    {
        private CANBoard board;
        private Thread scanThread;
        private Button btScan;
        private Button btScanJ1939;
        private CheckBox cbNmtMode;
        private ListBox lbNodes;
        private Label lbStatus;

        /// <summary>
        /// How long the J1939 scan listens to the bus.
        /// </summary>
        private const int j1939ListenTime = 2000;

        public NetscanWindow(CANBoard board)
        {
            this.board = board;
            InitializeComponent();
            // Netscan reads netscanNMTMode itself; the check box shows it and may override it for
            // one scan.
            cbNmtMode.Checked = new Netscan(board).NmtMode;
        }

        private void InitializeComponent()
        {
            btScan = new Button();
            btScanJ1939 = new Button();
            cbNmtMode = new CheckBox();
            lbNodes = new ListBox();
            lbStatus = new Label();
            SuspendLayout();
            // 
            // btScan
            // 
            btScan.Location = new Point(12, 12);
            btScan.Name = "btScan";
            btScan.Size = new Size(120, 23);
            btScan.Text = "Scan CANopen";
            btScan.Click += new EventHandler(btScan_Click);
            // 
            // btScanJ1939
            // 
            btScanJ1939.Location = new Point(138, 12);
            btScanJ1939.Name = "btScanJ1939";
            btScanJ1939.Size = new Size(120, 23);
            btScanJ1939.Text = "Scan J1939";
            btScanJ1939.Click += new EventHandler(btScanJ1939_Click);
            // 
            // cbNmtMode
            // 
            cbNmtMode.Location = new Point(12, 41);
            cbNmtMode.Name = "cbNmtMode";
            cbNmtMode.Size = new Size(246, 20);
            cbNmtMode.Text = "NMT Mode (reset, wait for boot-ups)";
            // 
            // lbNodes
            // 
            lbNodes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbNodes.IntegralHeight = false;
            lbNodes.Location = new Point(12, 67);
            lbNodes.Name = "lbNodes";
            lbNodes.Size = new Size(246, 220);
            // 
            // lbStatus
            // 
            lbStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbStatus.Location = new Point(12, 292);
            lbStatus.Name = "lbStatus";
            lbStatus.Size = new Size(246, 20);
            lbStatus.Text = "Ready";
            // 
            // NetscanWindow
            // 
            ClientSize = new Size(270, 320);
            Controls.Add(btScan);
            Controls.Add(btScanJ1939);
            Controls.Add(cbNmtMode);
            Controls.Add(lbNodes);
            Controls.Add(lbStatus);
            Name = "NetscanWindow";
            Text = "Netscan";
            FormClosing += new FormClosingEventHandler(NetscanWindow_FormClosing);
            ResumeLayout(false);
        }

        private void btScan_Click(object sender, EventArgs e)
        {
            Netscan netscan = new Netscan(board);
            netscan.NmtMode = cbNmtMode.Checked;
            startScan("Scanning CANopen...", delegate()
            {
                netscan.scan(false);
                List<string> found = new List<string>();
                for (int i = 0; i < 128; i++)
                {
                    if (netscan.isOnBus(i))
                        found.Add("Node " + i + " (0x" + i.ToString("X2") + ")");
                }
                return found;
            });
        }

        private void btScanJ1939_Click(object sender, EventArgs e)
        {
            Netscan netscan = new Netscan(board);
            startScan("Listening for J1939...", delegate()
            {
                netscan.scanJ1939(j1939ListenTime);
                List<string> found = new List<string>();
                for (int i = 0; i < 254; i++)
                {
                    if (netscan.isOnJ1939Bus(i))
                        found.Add("J1939 Address " + i + " (0x" + i.ToString("X2") + ")");
                }
                return found;
            });
        }

        private delegate List<string> ScanJob();

        /// <summary>
        /// Runs one scan on a background thread; the buttons stay disabled until its result is
        /// shown.
        /// </summary>
        private void startScan(string status, ScanJob job)
        {
            btScan.Enabled = false;
            btScanJ1939.Enabled = false;
            lbNodes.Items.Clear();
            lbStatus.Text = status;

            scanThread = new Thread(delegate()
            {
                List<string> found = job();
                try
                {
                    BeginInvoke(new MethodInvoker(delegate()
                    {
                        foreach (string o in found)
                            lbNodes.Items.Add(o);
                        lbStatus.Text = found.Count + " node(s) found";
                        btScan.Enabled = true;
                        btScanJ1939.Enabled = true;
                    }));
                }
                catch (Exception)
                {
                    // the window was closed during the scan
                }
            });
            scanThread.IsBackground = true;
            scanThread.Start();
        }

        /// <summary>
        /// Waits for a running scan so it takes its receive handler off the board.
        /// </summary>
        private void NetscanWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (scanThread != null && scanThread.IsAlive)
                scanThread.Join();
        }
    }
}
