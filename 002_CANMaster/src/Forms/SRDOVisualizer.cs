/*
 * Shows a value that arrives twice on CAN: once plain in one frame, and once bitwise inverted in
 * another frame with its own id, start bit and bit count. The receive handler, subscribed to the
 * board, runs a small state machine. It stores the first half of a pair, then compares the second
 * half with it, and promotes the value to validated only if they agree. A 10 ms timer adds elapsed
 * time to two counters, turns late pairs or late second halves into Error, and paints the label.
 * The handler and the timer share state under lockObject, and only the reset button leaves Error.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CAN;

namespace CANMaster.Forms
{
    public class SRDOVisualizer : ComponentBase, ITitle, ISafety,IConfiguration
    {/// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbTitel = new System.Windows.Forms.Label();
            this.lbData = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbTitel
            // 
            this.lbTitel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbTitel.Location = new System.Drawing.Point(0, 0);
            this.lbTitel.Name = "lbTitel";
            this.lbTitel.Size = new System.Drawing.Size(328, 25);
            this.lbTitel.TabIndex = 0;
            this.lbTitel.Text = "Titel";
            this.lbTitel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbData
            // 
            this.lbData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbData.BackColor = System.Drawing.Color.LightYellow;
            this.lbData.Location = new System.Drawing.Point(0, 25);
            this.lbData.Name = "lbData";
            this.lbData.Size = new System.Drawing.Size(328, 18);
            this.lbData.TabIndex = 1;
            this.lbData.Text = "Data";
            this.lbData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 10;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(324, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(39, 43);
            this.button1.TabIndex = 2;
            this.button1.Text = "R";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // SRDOVisualizer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lbData);
            this.Controls.Add(this.lbTitel);
            this.Name = "SRDOVisualizer";
            this.Size = new System.Drawing.Size(363, 43);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label lbTitel;
        private System.Windows.Forms.Label lbData;
        private System.Windows.Forms.Timer timer1;

        private CANBoard board;

        /// <summary>
        /// Idle means nothing has arrived since reset. NIRecived and IRecived mean one half of a
        /// pair is held. Waiting means the last pair matched. Error holds until reset, since every
        /// branch below maps it back to Error.
        /// </summary>
        private enum State
        {
            Idle,
            NIRecived,
            IRecived,
            Waiting,
            Error
        }
        /// <summary>
        /// Default configurations. The setters replace these objects whole instead of changing
        /// them.
        /// </summary>
        SafetyCofiguration nIConfig = new SafetyCofiguration();
        SafetyCofiguration iConfig = new SafetyCofiguration();
        private UInt64 unvalidatedValue = 0;
        private UInt64 validatedValue = 0;
        private State state = State.Idle;
        /// <summary>
        /// Limit in milliseconds for cycleCounter. That counter restarts only when a new pair
        /// begins, so a pair must start at least this often.
        /// </summary>
        private int serviceTime = 1000;// Betriebsintervall der SRDO (Sender-Intevall)
        private int cycleCounter = 0; //Counts the time since the last SRDO Message
        /// <summary>
        /// Limit in milliseconds for validationCounter, which runs only while half a pair is held.
        /// </summary>
        private int validationTime = 100; // Determines, that the first SRDO after the second SRDO should be no more then 100ms late
        private int validationCounter = 0; //Counts the time between the first and second SRDO Telegram
        private Object lockObject = new object();
        
        private System.Windows.Forms.Button button1;
        public SRDOVisualizer(CANBoard board)
        {
            this.board = board;
            // The handler changes only fields, and all label updates happen in timer1_Tick. That
            // is why subscribing before InitializeComponent does not touch uncreated controls.
            board.onRXCan += new CANBoard.onRXCanHandler(board_onRXCan);
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes so the board stops calling into a disposed control.
            board.onRXCan -= new CANBoard.onRXCanHandler(board_onRXCan);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void board_onRXCan(CANFrame data, object sender)
        {
            //check if data matches any configuration

            //check for matching cobIds
            if (data.cobId != nIConfig.cobId && data.cobId != iConfig.cobId)
            {
                //no matching cobIds -> this doesn't concern us
                return;
            }

            //check for rtr
            if (data.rtr)
            {
                // A remote request on either id latches Error.
                state = State.Error;
                return;
            }

            long chk;
            UInt64 iVal;
            long correctNI;

            lock (lockObject)
            {
                // The plain-value id is checked first. If both configurations share one id, every
                // frame is handled as the plain half.
                if (data.cobId == nIConfig.cobId)
                {
                    // The frame length in bytes, times 8, must cover the field's end bit. For
                    // example, start bit 8 and 16 bits need 24 bits; a 2-byte frame gives 16 and
                    // is rejected.
                    if (data.length * 8 < nIConfig.bitCount + nIConfig.startBit)
                    {
                        //frame too short
                        state = State.Error;
                        return;
                    }
                    switch (state)
                    {
                        // A plain frame starts a new pair from Idle or after a good pair, and
                        // restarts the service-time count.
                        case State.Idle:
                        case State.Waiting:
                            unvalidatedValue = data.getValueInBitResolution(nIConfig.startBit, nIConfig.bitCount);
                            state = State.NIRecived;
                            cycleCounter = 0;
                            break;

                        // This is the second half of a pair. Any difference from the held value
                        // latches Error; taking the absolute value does not change the test
                        // against zero.
                        case State.IRecived:
                            validationCounter = 0;
                            chk = (long)(data.getValueInBitResolution(nIConfig.startBit, nIConfig.bitCount) - unvalidatedValue);
                            if (chk < 0) chk = -chk;
                            if (chk != 0)
                            {
                                state = State.Error;
                            }
                            else
                            {
                                validatedValue = unvalidatedValue;
                                state = State.Waiting;
                            }
                            break;

                        default:
                            state = State.Error;
                            break;
                    }



                    return;
                }
                if (data.cobId == iConfig.cobId)
                {
                    if (data.length * 8 < iConfig.bitCount + iConfig.startBit)
                    {
                        //frame too short
                        state = State.Error;
                        return;
                    }

                    switch (state)
                    {
                        case State.Idle:
                        case State.Waiting:
                            //relies on the fact, that unvalidatedValue is UInt64
                            unvalidatedValue = ~(data.getValueInBitResolution(iConfig.startBit, iConfig.bitCount));
                            unvalidatedValue <<= (64 - iConfig.bitCount); //Shift upper bits outside
                            unvalidatedValue >>= (64 - iConfig.bitCount); //shift upper bits back, but discard inverted lower bits
                            state = State.IRecived;
                            cycleCounter = 0;
                            break;

                        // The inverted half completes a pair begun by a plain frame. cycleCounter
                        // is not reset here, so service time runs from the pair's first frame.
                        case State.NIRecived:
                            validationCounter = 0;
                            iVal = ~(data.getValueInBitResolution(iConfig.startBit, iConfig.bitCount));
                            iVal <<= (64 - iConfig.bitCount);
                            iVal >>= (64 - iConfig.bitCount);
                            correctNI = (long)(iVal - unvalidatedValue);
                            if (correctNI < 0) correctNI = -correctNI;
                            if (correctNI != 0)
                            {
                                state = State.Error;
                            }
                            else
                            {
                                validatedValue = unvalidatedValue;
                                state = State.Waiting;
                            }
                            break;

                        default:
                            state = State.Error;
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Timer to count 10ms tick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void timer1_Tick(object sender, EventArgs e)
        {
            lock (lockObject)
            {
                if (state != State.Idle && state != State.Error)
                {
                    // Adds the nominal interval instead of measuring time, so the counters follow
                    // tick count even if ticks arrive late.
                    cycleCounter += timer1.Interval;
                }

                switch (state)
                {
                    case State.NIRecived:
                    case State.IRecived:
                        // With the default 100 ms limit, the eleventh tick (110 ms) without the
                        // second half gives Error.
                        validationCounter += timer1.Interval;
                        break;
                }

                if ((cycleCounter > serviceTime) || (validationCounter > validationTime))
                {
                    state = State.Error;
                }

                // NIRecived and IRecived have no case, so the label keeps the last validated value
                // while a new pair is in progress.
                switch (state)
                {
                    case State.Idle:
                        lbData.Text = "Idle";
                        lbData.ForeColor = Color.Gray;
                        break;

                    case State.Waiting:
                        // Only the low 32 bits of the validated value are shown.
                        lbData.Text = MyConvert.ToHex((UInt32)validatedValue);
                        lbData.ForeColor = Color.Green;
                        break;

                    case State.Error:
                        lbData.Text = "Error";
                        lbData.ForeColor = Color.Red;
                        break;

                }
            }
        }

        #region ITitle Members

        public string getTitle()
        {
            return lbTitel.Text;
        }

        public void setTitle(string title)
        {
            lbTitel.Text = title;
        }

        public bool isMultiline()
        {
            return false;
        }

        #endregion

        #region ISafety Members

        public SafetyCofiguration getNonInvertedConfiguration()
        {
            return nIConfig;
        }

        public void setNonInvertedConfiguration(SafetyCofiguration configuration)
        {
            nIConfig = configuration;
        }

        public SafetyCofiguration getInvertedConfiguration()
        {
            return iConfig;
        }

        public void setInvertedConfiguration(SafetyCofiguration configuration)
        {
            iConfig = configuration;
        }

        public int getServiceTime()
        {
            return serviceTime;
        }

        public void setServiceTime(int timeMs)
        {
            this.serviceTime = timeMs;
        }

        public int getValidationTime()
        {
            return validationTime;
        }

        public void setValidationTime(int timeMs)
        {
            this.validationTime = timeMs;
        }

        #endregion

        /// <summary>
        /// Reset clears the state and counters under the lock but keeps the stored values. The
        /// label shows "Idle" on the next tick.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            lock (lockObject)
            {
                state = State.Idle;
                cycleCounter = 0;
                validationCounter = 0;
            }
        }
    }
}
