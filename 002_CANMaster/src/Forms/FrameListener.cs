/*
 * Shows the most recent CAN frame that passes a filter, with each data byte in its own label and a
 * counter of how long ago it arrived. The constructor attaches one handler to both the board's
 * receive and transmit events, and Dispose detaches it. Each frame goes through the overridable
 * decide filter, and matches are passed to the UI thread with BeginInvoke before being painted.
 * Painting resets the shared age counter and starts the timer, whose ticks update the age text
 * until it stops itself. Subclasses change which frames are shown only by overriding decide.
 */
using System;
using CAN;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;


namespace CANMaster.Forms
{
    public class FrameListener : ComponentBase, ICobIdFilter, ITitle, IConfiguration
    {
        /// <summary>
        /// Frame filter used by decide: -1 accepts every frame, any other value accepts only that
        /// exact COB-ID.
        /// </summary>
        private int cobId;
        private CANBoard board;



        protected Label lbCobId;
        private Label label8;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label4;
        private Label label3;
        private Label label2;
        private Label lbAge;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;
        private Label label9;
        private Label[] labels;
        private Label label1;
        protected Panel panel1;
        private Label lbTitle;
        /// <summary>
        /// Timer ticks since the last painted frame. paintSynchronizedCANFrame resets it and
        /// timer1_Tick raises it.
        /// </summary>
        private int age = 0;

        public string Title
        {
            get
            {
                return lbTitle.Text;
            }
            set
            {
                lbTitle.Text = value;
            }
        }

        public int CobId
        {
            get
            {
                return cobId;
            }
            set
            {
                cobId = value;
            }
        }

        public FrameListener(CANBoard board, int cobId)
        {
            InitializeComponent();
            // Array position equals byte index, so labels[0] (label1, leftmost at x=74) shows data
            // byte 0 and labels[7] (label8, x=361) shows byte 7.
            labels = new Label[] { label1, label2, label3, label4, label5, label6, label7, label8 };
            this.board = board;
            this.cobId = cobId;
            // The same handler serves both events, so frames this program sends appear as well as
            // frames it receives.
            board.onRXCan += new CANBoard.onRXCanHandler(board_onRXTXCan);
            board.onTXCan += new CANBoard.onTXCanHandler(board_onRXTXCan);
        }

        protected override void Dispose(bool disposing)
        {
            // Removing works with fresh delegate instances because delegates compare equal by
            // target and method. Without it the board would keep calling into this control after
            // disposal.
            board.onRXCan -= new CANBoard.onRXCanHandler(board_onRXTXCan);
            board.onTXCan -= new CANBoard.onTXCanHandler(board_onRXTXCan);
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The frame is passed along so that overrides can inspect more than the id.
        /// </summary>
        protected virtual bool decide(int id, CANData data)
        {
            return (cobId == -1 || cobId == id);
        }

        /// <summary>
        /// Bus events may come from a non-UI thread, so drawing is marshalled with BeginInvoke.
        /// This needs a created window handle; a frame that comes while none exists is not shown.
        /// </summary>
        private void board_onRXTXCan(CANFrame data, object sender)
        {
            if (decide(data.cobId, data))
            {
                paintUnsynchronizedCANFrame(data);
            }
        }

        private void paintUnsynchronizedCANFrame(CANFrame data)
        {
            try
            {
                BeginInvoke(new MyDelegate(paintSynchronizedCANFrame), data);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private delegate void MyDelegate(CANFrame data);

        private void paintSynchronizedCANFrame(CANFrame data)
        {
            // All eight labels are rewritten on every frame, so bytes from an earlier, longer
            // frame do not remain. For example, with length 3, labels 0 to 2 show data and labels
            // 3 to 7 show "-".
            for (int i = 0; i < 8; i++)
            {
                if (i >= data.length)
                {
                    labels[i].Text = "-";
                }
                else
                {
                    // Positions below the length of a remote-request frame show "RTR" instead of
                    // byte values.
                    if (data.rtr)
                    {
                        labels[i].Text = "RTR";
                    }
                    else
                    {
                        byte b = data.data[i];
                        // Only bytes above 0x20 also get a character line. For example, 0x41
                        // becomes "0x41", "65", "A", while 0x0A shows only hex and decimal.
                        if (b > 0x20)
                        {
                            labels[i].Text = "0x" + b.ToString("X02") + "\r\n" + b.ToString() + "\r\n" + (char)b;
                        }
                        else
                        {
                            labels[i].Text = "0x" + b.ToString("X02") + "\r\n" + b.ToString() + "\r\n";
                        }
                    }
                }

            }
            // "X02" pads to at least two hex digits and never truncates, so 0x181 prints as
            // "0x181" with "385" below it.
            lbCobId.Text = "COBID \r\n0x" + data.cobId.ToString("X02") + "\r\n" + data.cobId.ToString();
            label9.Visible = data.rtr;
            age = 0;
            timer1.Enabled = true;
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.lbAge = new System.Windows.Forms.Label();
            this.lbCobId = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lbTitle = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Location = new System.Drawing.Point(74, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 45);
            this.label1.TabIndex = 0;
            this.label1.Text = "-";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.lbAge);
            this.panel1.Controls.Add(this.lbCobId);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Enabled = false;
            this.panel1.Location = new System.Drawing.Point(2, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(464, 53);
            this.panel1.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.Khaki;
            this.label9.Location = new System.Drawing.Point(57, 4);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(13, 45);
            this.label9.TabIndex = 2;
            this.label9.Text = "RTR";
            this.label9.Visible = false;
            // 
            // lbAge
            // 
            this.lbAge.Location = new System.Drawing.Point(402, 4);
            this.lbAge.Name = "lbAge";
            this.lbAge.Size = new System.Drawing.Size(59, 45);
            this.lbAge.TabIndex = 1;
            this.lbAge.Text = "Time since capture:\r\n-";
            this.lbAge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbCobId
            // 
            this.lbCobId.BackColor = System.Drawing.Color.LightCoral;
            this.lbCobId.Location = new System.Drawing.Point(7, 4);
            this.lbCobId.Name = "lbCobId";
            this.lbCobId.Size = new System.Drawing.Size(47, 45);
            this.lbCobId.TabIndex = 0;
            this.lbCobId.Text = "COB ID";
            this.lbCobId.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.SystemColors.Control;
            this.label8.Location = new System.Drawing.Point(361, 4);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(35, 45);
            this.label8.TabIndex = 0;
            this.label8.Text = "-";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.SystemColors.Control;
            this.label7.Location = new System.Drawing.Point(320, 4);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(35, 45);
            this.label7.TabIndex = 0;
            this.label7.Text = "-";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.SystemColors.Control;
            this.label6.Location = new System.Drawing.Point(279, 4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 45);
            this.label6.TabIndex = 0;
            this.label6.Text = "-";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.SystemColors.Control;
            this.label5.Location = new System.Drawing.Point(238, 4);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 45);
            this.label5.TabIndex = 0;
            this.label5.Text = "-";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.SystemColors.Control;
            this.label4.Location = new System.Drawing.Point(197, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 45);
            this.label4.TabIndex = 0;
            this.label4.Text = "-";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.SystemColors.Control;
            this.label3.Location = new System.Drawing.Point(156, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 45);
            this.label3.TabIndex = 0;
            this.label3.Text = "-";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.Control;
            this.label2.Location = new System.Drawing.Point(115, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 45);
            this.label2.TabIndex = 0;
            this.label2.Text = "-";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbTitle
            // 
            this.lbTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.lbTitle.BackColor = System.Drawing.SystemColors.Control;
            this.lbTitle.Location = new System.Drawing.Point(3, 0);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(463, 21);
            this.lbTitle.TabIndex = 2;
            this.lbTitle.Text = "No Title";
            this.lbTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FrameListener
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lbTitle);
            this.Name = "FrameListener";
            this.Size = new System.Drawing.Size(471, 80);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// At the default Timer interval of 100 ms each tick is a tenth of a second, hence age /
        /// 10. Tick 1 shows "&lt;=0.1s" and tick 35 shows "3.5s". At tick 200 it shows "&gt;=20.0s"
        /// and stops the timer until the next frame restarts it.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            age++;
            if (age >= 200)
            {
                lbAge.Text = "Time since capture:\r\n>=" + ((double)age / (double)10).ToString("0.0") + "s";
                timer1.Enabled = false;
            }
            else
            {
                if (age == 1)
                {
                    lbAge.Text = "Time since capture:\r\n<=" + ((double)age / (double)10).ToString("0.0") + "s";
                }
                else
                {
                    lbAge.Text = "Time since capture:\r\n" + ((double)age / (double)10).ToString("0.0") + "s";
                }
            }
        }

        /// <summary>
        /// Method-style accessors that read and write the same field as the CobId property.
        /// </summary>
        public int getCobId()
        {
            return cobId;
        }

        public void setCobId(int cobId)
        {
            this.cobId = cobId;
        }

        public string getTitle()
        {
            return lbTitle.Text;
        }

        public void setTitle(string title)
        {
            lbTitle.Text = title;
        }

        /// <summary>
        /// Always false for this control.
        /// </summary>
        public bool isMultiline()
        {
            return false;
        }
    }
}
