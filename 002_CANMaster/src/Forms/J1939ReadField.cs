/*
 * Shows one value taken from CAN frames received on a board. The constructor subscribes to the
 * board's onRXCan event. Each frame whose cobId equals the configured one and whose bytes pass the
 * mask is passed via BeginInvoke to the UI thread and written into a read-only text box. The
 * setters for start byte, byte count, read type and mask only store fields, which are read again
 * for each frame, so a change applies from the next frame. A timer turns the box blue for one
 * second after each shown value, and Dispose detaches from the board.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CAN.CANOpen;
using CAN;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
    public class J1939ReadField : ComponentBase, ICobIdFilter, IObjectLabel, IJ1939ReadSetup, IConfiguration
    {
        private delegate void MyDelegate(CANFrame data);
        private CANBoard board;
        /// <summary>
        /// Frames with any other cobId are ignored; the value stays 0 until setCobId is called.
        /// </summary>
        private int filteredCobid;
        private bool topLabeled = true;
        private int usedStartByte;
        private int usedCountByte;
        private int usedReadType;
        /// <summary>
        /// One mask byte per data byte: 0xff lets any value pass, any other value must match the
        /// data byte exactly.
        /// </summary>
        private ulong usedByteMask;
        private IContainer components;
        private System.Windows.Forms.TextBox tbValue;
        private Label lbLeft;
        private Label lbTop;
        private Timer timer1;

        /// <summary>
        /// The board's event now references this control, keeping it reachable from the board until
        /// Dispose removes the handler.
        /// </summary>
        public J1939ReadField(CANBoard board)
        {
            this.board = board;
            board.onRXCan += new CANBoard.onRXCanHandler(board_onRXTXCan);
            InitializeComponent();
        }

        /// <summary>
        /// Filters by cobId first, then by byte mask, and hands matching frames on rather than
        /// touching controls here.
        /// </summary>
        private void board_onRXTXCan(CANFrame data, object sender)
        {
            if (data.cobId == filteredCobid)
            {
                if (byteFilter(usedByteMask, data))
                {
                    setUnSychronizedTexte(data);
                }
            }
        }

        /// <summary>
        /// Compares the 8 mask bytes from BitConverter, in machine byte order, with data bytes 0-7.
        /// On a little-endian machine mask 0xFFFFFFFFFFFF12FF checks only data[1] == 0x12 and lets
        /// every other byte pass.
        /// </summary>
        private bool byteFilter(ulong filter, CANFrame canData)
        {
            byte[] filterBytes = BitConverter.GetBytes(filter);


            for (int i = 0; i < 8; i++)
            {
                if (filterBytes[i] != 0xff)
                {
                    if (filterBytes[i] != ((CANData)canData).data[i])
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private void setUnSychronizedTexte(CANFrame data)
        {
            // Returns at once; the text is set later on the UI thread. BeginInvoke needs a
            // window handle, so a frame that comes while none exists is not shown.
            try
            {
                BeginInvoke(new MyDelegate(setSychronizedText), data);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void setSychronizedText(CANFrame data)
        {
            this.tbValue.BackColor = System.Drawing.Color.LightBlue;


            // The casts below cut this raw value to 1, 2 or 4 bytes; any other byte count uses all
            // 64 bits.
            ulong rawValue = ((CANData)data).getValue(usedStartByte, usedCountByte);
            // Any read type other than 0, 1 or 2 leaves the old text in place but still restarts
            // the highlight.
            switch (usedReadType)
            {
                case 0: //unsigned
                    if (usedCountByte == 1)
                    {
                        tbValue.Text = ((byte)rawValue).ToString();
                    }
                    else if (usedCountByte == 2)
                    {
                        tbValue.Text = ((ushort)rawValue).ToString();
                    }
                    else if (usedCountByte == 4)
                    {
                        tbValue.Text = ((uint)rawValue).ToString();
                    }
                    else
                    {
                        tbValue.Text = rawValue.ToString();
                    }
                    break;
                // Signed casts reinterpret the low bytes, so byte count 2 with raw 0xFFFE shows
                // -2.
                case 1: //signed
                    if (usedCountByte == 1)
                    {
                        tbValue.Text = ((sbyte)rawValue).ToString();
                    }
                    else if (usedCountByte == 2)
                    {
                        tbValue.Text = ((short)rawValue).ToString();
                    }
                    else if (usedCountByte == 4)
                    {
                        tbValue.Text = ((int)rawValue).ToString();
                    }
                    else
                    {
                        tbValue.Text = ((long)rawValue).ToString();
                    }
                    break;
                // Hex pads to two digits per byte: byte count 2 with raw 0x1A shows 0x001A, and
                // other counts print 16 digits.
                case 2: //hex
                    if (usedCountByte == 1)
                    {
                        tbValue.Text = "0x" + ((byte)rawValue).ToString("X2");
                    }
                    else if (usedCountByte == 2)
                    {
                        tbValue.Text = "0x" + ((ushort)rawValue).ToString("X4");
                    }
                    else if (usedCountByte == 4)
                    {
                        tbValue.Text = "0x" + ((uint)rawValue).ToString("X8");
                    }
                    else
                    {
                        tbValue.Text = "0x" + rawValue.ToString("X16");
                    }
                    break;
            }
            // Restarting makes the highlight last 1000 ms after the latest frame, so a steady
            // stream keeps the box blue.
            timer1.Stop();
            timer1.Start();

            timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            tbValue.BackColor = System.Drawing.SystemColors.Control;
            timer1.Enabled = false;
        }

        #region ICobIdFilter Members

        public int getCobId()
        {
            return filteredCobid;
        }

        public void setCobId(int cobId)
        {
            filteredCobid = cobId;
        }

        #endregion

        #region IObjectLabel Members

        public bool isTopLabeled()
        {
           return topLabeled;
        }

        /// <summary>
        /// Places the top label right of the left label, spanning the remaining width; it reads
        /// lbLeft.Width, so set the left width first when both change.
        /// </summary>
        public void setTopLabeled(bool value)
        {
            topLabeled = value;
            lbTop.Visible = value;
            lbTop.Top = 0;
            lbTop.Left = lbLeft.Width;
            lbTop.Width = this.Width - lbLeft.Width;
        }

        public int getLeftLabel()
        {
            return lbLeft.Width;
        }

        /// <summary>
        /// Lays out one row: left label from x 0 to size, value box filling the rest, and the top
        /// label above the box. For example, control width 289 with size 104 puts the box at x 104
        /// with width 185.
        /// </summary>
        public void setLeftLabel(int size)
        {
            lbLeft.Width = size;
            lbLeft.Left = 0;
            lbLeft.Top = tbValue.Top - 1;
            lbLeft.Height = this.Height - tbValue.Top;
            tbValue.Left = lbLeft.Width;
            tbValue.Width = this.Width - lbLeft.Width;

            //Top label
            lbTop.Top = 0;
            lbTop.Left = lbLeft.Width;
            lbTop.Width = this.Width - lbLeft.Width;
            lbTop.Height = this.Height - tbValue.Height;
        }

        #endregion

        #region IObjectLabel Members


        /// <summary>
        /// Returns the text of the label that is meant to be visible; setDescription writes the
        /// same text into both.
        /// </summary>
        public string getDescription()
        {
            if (topLabeled)
            {
                return lbTop.Text;
            }
            return lbLeft.Text;
        }

        public void setDescription(string pgnDescription)
        {
            lbLeft.Text = pgnDescription;
            lbTop.Text = pgnDescription;
        }

        #endregion

        #region IJ1939ReadSetup Members

        public int getStartByte()
        {
            return this.usedStartByte;
        }

        public void setStartByte(int startByte)
        {
            this.usedStartByte = startByte;
        }

        public int getCountByte()
        {
            return this.usedCountByte;
        }

        public void setCountByte(int countByte)
        {
            this.usedCountByte = countByte;
        }

        public int getReadType()
        {
            return this.usedReadType;
        }

        public void setReadType(int index)
        {
            this.usedReadType = index;
        }


        public ulong getByteMask()
        {
            return this.usedByteMask;
        }

        public void setByteMask(ulong byteMask)
        {
            this.usedByteMask = byteMask;
        }


        #endregion

        protected override void Dispose(bool disposing)
        {
            // Removal with a new delegate works because delegates compare equal by target and
            // method.
            board.onRXCan -= new CANBoard.onRXCanHandler(board_onRXTXCan);
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.lbLeft = new Label();
            this.lbTop = new Label();
            this.timer1 = new Timer(this.components);
            this.SuspendLayout();
            // 
            // tbValue
            // 
            this.tbValue.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbValue.Location = new Point(115, 47);
            this.tbValue.Name = "tbValue";
            this.tbValue.ReadOnly = true;
            this.tbValue.Size = new Size(174, 20);
            this.tbValue.TabIndex = 3;
            // 
            // lbLeft
            // 
            this.lbLeft.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lbLeft.Location = new Point(4, 46);
            this.lbLeft.Margin = new Padding(4, 0, 4, 0);
            this.lbLeft.Name = "lbLeft";
            this.lbLeft.Size = new Size(104, 20);
            this.lbLeft.TabIndex = 4;
            this.lbLeft.Text = "Description";
            this.lbLeft.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lbTop
            // 
            this.lbTop.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lbTop.Location = new Point(115, 0);
            this.lbTop.Margin = new Padding(4, 0, 4, 0);
            this.lbTop.Name = "lbTop";
            this.lbTop.Size = new Size(174, 44);
            this.lbTop.TabIndex = 5;
            this.lbTop.Text = "Description";
            this.lbTop.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // J1939ReadField
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.lbTop);
            this.Controls.Add(this.lbLeft);
            this.Controls.Add(this.tbValue);
            this.Name = "J1939ReadField";
            this.Size = new Size(289, 67);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
