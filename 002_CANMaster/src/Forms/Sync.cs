/*
 * A user control that puts the CANopen SYNC frame on the board passed at construction, either once
 * per click or repeatedly from a timer. Its only shared state is the cycle time field `interval`.
 * `setCycleTime` writes it and stops the timer, `isCyclic` and `getCycleTime` report it, and the
 * click handler reads it to choose between a single send and toggling the timer. Both paths end in
 * `sendSync`, which builds an empty frame with the SYNC COB id and hands it to the board.
 * `SyncFactory` ties the control to the "Sync" XML node name and builds it from a node's board.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CAN;
using CAN.CANOpen;

namespace CANMaster.Forms
{
    /// <summary>
    /// A button that sends the CANopen SYNC frame. With a cycle time of 0 each click sends one
    /// frame; otherwise a click starts or stops sending it every cycle.
    /// </summary>
    public class Sync : ComponentBase, ICyclic, IConfiguration
    {
        private System.ComponentModel.IContainer components;
        private Button button1;
        private Timer timer1;
        private CANBoard board;
        /// <summary>
        /// Cycle time in milliseconds as given to `Timer.Interval`. 0 or any negative value means
        /// each click sends one frame.
        /// </summary>
        private int interval = 0;

        public Sync(CANBoard board)
        {
            this.board = board;
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button1 = new Button();
            this.timer1 = new Timer(this.components);
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Dock = DockStyle.Fill;
            this.button1.Name = "button1";
            this.button1.TabIndex = 0;
            this.button1.Text = "SYNC";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // timer1
            // 
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // Sync
            // 
            this.Controls.Add(this.button1);
            this.Name = "Sync";
            this.Size = new Size(100, 30);
            this.ResumeLayout(false);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (interval > 0)
            {
                // The interval is copied to the timer on every click, so a cycle time changed
                // through `setCycleTime` takes effect at the next start. With `interval` 100, the
                // first click sends every 100 ms and shows Running, and the next click stops it.
                timer1.Interval = interval;
                timer1.Enabled = !timer1.Enabled;
                if (timer1.Enabled)
                {
                    button1.Text = "SYNC (Running)";
                }
                else
                {
                    button1.Text = "SYNC (Stopped)";
                }
                return;
            }
            sendSync();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            sendSync();
        }

        /// <summary>
        /// Sends a SYNC frame without data.
        /// </summary>
        public void sendSync()
        {
            CANFrame frame = new CANFrame();
            frame.cobId = Constants.SYNC_COBID;
            frame.length = 0;
            board.sendObject(frame);
        }

        #region ICyclic Members

        public bool isCyclic()
        {
            return interval > 0;
        }

        public int getCycleTime()
        {
            return interval;
        }

        /// <summary>
        /// Any change stops a running cycle.
        /// </summary>
        public void setCycleTime(int time)
        {
            interval = time;
            timer1.Enabled = false;
            // After stopping, a positive time shows Stopped so the user sees that a click will
            // start the cycle, while 0 restores the plain single-shot caption.
            if (interval > 0)
            {
                button1.Text = "SYNC (Stopped)";
            }
            else
            {
                button1.Text = "SYNC";
            }
        }

        #endregion
    }

    /// <summary>
    /// Factory for Sync buttons, listed under the Extras group. The object directory is not used.
    /// </summary>
    public class SyncFactory : AbstractObjectFactory
    {
        public override string getXmlNodeName()
        {
            return "Sync";
        }

        public override string getDescription()
        {
            return "Sends The SYNC Frame";
        }

        public override string getTitle()
        {
            return "SYNC Button";
        }

        public override string getGroupName()
        {
            return "Extras";
        }

        public override Control createObject(Node node, ObjectDirectory od)
        {
            return new Sync(node.board);
        }

        public override bool isMyType(Control control)
        {
            // The comparison is on the exact type, so a subclass of `Sync` would not be claimed by
            // this factory.
            return typeof(Sync).Equals(control.GetType());
        }
    }
}
