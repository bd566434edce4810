/*
 * Sends a fixed frame on each click: the COB-ID and set mask are configured through the two
 * interfaces, and the click handler turns the mask into the eight data bytes and hands the frame
 * to the board. No value is entered; the mask alone is the payload.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CAN;

namespace CANMaster.Forms
{
    /// <summary>
    /// A button that sends one extended 8-byte frame with its COB-ID; the data are the bytes of
    /// the set mask, lowest byte first, as J1939WriteField sends them without a value. The
    /// description is the button's caption.
    /// </summary>
    public class J1939WriteButton : ComponentBase, ICobIdFilter, IJ1939WriteSetup, IConfiguration
    {
        private Button button1;
        private CANBoard board;
        /// <summary>
        /// Stays 0 until setCobId is called, so an unconfigured button sends with COB-ID 0.
        /// </summary>
        private int senderCobID = 0;
        private UInt64 usedByteMask = 0;

        public J1939WriteButton(CANBoard board)
        {
            this.board = board;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Dock = DockStyle.Fill;
            this.button1.Name = "button1";
            this.button1.TabIndex = 0;
            this.button1.Text = "Description";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // J1939WriteButton
            // 
            this.Controls.Add(this.button1);
            this.Name = "J1939WriteButton";
            this.Size = new Size(100, 30);
            this.ResumeLayout(false);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            CANFrame frame = new CANFrame();
            // BitConverter gives the bytes in the machine's byte order; on a little-endian machine
            // a mask of 0x1234 yields 34 12 00 00 00 00 00 00.
            byte[] mask = BitConverter.GetBytes(usedByteMask);
            for (int i = 0; i < 8; i++)
            {
                frame.data[i] = mask[i];
            }
            frame.cobId = senderCobID;
            frame.length = 8;
            // Always extended, whatever the COB-ID, unlike FrameSender, which decides by the 0x7FF
            // limit.
            frame.extendedFrame = true;
            board.sendObject(frame);
        }

        #region ICobIdFilter Members

        public int getCobId()
        {
            return senderCobID;
        }

        public void setCobId(int cobId)
        {
            this.senderCobID = cobId;
        }

        #endregion

        #region IJ1939WriteSetup Members

        public string getDescription()
        {
            return button1.Text;
        }

        public void setDescription(string pgnDescription)
        {
            button1.Text = pgnDescription;
        }

        public ulong getSetMask()
        {
            return usedByteMask;
        }

        public void setSetMask(ulong byteMask)
        {
            this.usedByteMask = byteMask;
        }

        public string getHelpText()
        {
            return "Set Byte Mask 0xFFFFFFFFFFFFFF02 sends a CAN Frame 02 FF FF FF FF FF FF FF";
        }

        #endregion
    }
}
