/*
 * Turns the text in the box into one CAN frame and hands it to the board given at construction.
 * The Send button and the Enter key both call send, which splits the text, converts each token,
 * fills the frame and sends it only when a COB-ID is set and every token parsed. The factory at
 * the end builds the control from a node and passes on only its board.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CAN;
using CAN.CANOpen;

namespace CANMaster.Forms
{
    /// <summary>
    /// Sends one CAN frame with its COB-ID and the data bytes the user types, as hex bytes
    /// separated by spaces (e.g. "01 02 FF"). The Send button or Enter sends it; COB-IDs above
    /// 0x7FF go out as extended frames. The counterpart of FrameListener.
    /// </summary>
    public class FrameSender : ComponentBase, ICobIdFilter, ITitle, IConfiguration
    {
        private Label lbTitle;
        private Label lbCobId;
        private System.Windows.Forms.TextBox tbData;
        private Button btSend;
        private CANBoard board;
        /// <summary>
        /// -1 until a COB-ID is set; nothing is sent then.
        /// </summary>
        private int cobId = -1;

        public FrameSender(CANBoard board)
        {
            this.board = board;
            InitializeComponent();
            // Writes the starting COB-ID of -1 into the label, so the label is filled before any
            // COB-ID is configured.
            setCobId(cobId);
        }

        private void InitializeComponent()
        {
            this.lbTitle = new Label();
            this.lbCobId = new Label();
            this.tbData = new System.Windows.Forms.TextBox();
            this.btSend = new Button();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            this.lbTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbTitle.Location = new Point(0, 0);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new Size(300, 20);
            this.lbTitle.Text = "No Title";
            this.lbTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbCobId
            // 
            this.lbCobId.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lbCobId.BackColor = Color.LightCoral;
            this.lbCobId.Location = new Point(0, 22);
            this.lbCobId.Name = "lbCobId";
            this.lbCobId.Size = new Size(80, 22);
            this.lbCobId.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // tbData
            // 
            this.tbData.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbData.Location = new Point(83, 23);
            this.tbData.Name = "tbData";
            this.tbData.Size = new Size(154, 20);
            this.tbData.TabIndex = 0;
            this.tbData.KeyDown += new KeyEventHandler(this.tbData_KeyDown);
            // 
            // btSend
            // 
            this.btSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btSend.Location = new Point(240, 22);
            this.btSend.Name = "btSend";
            this.btSend.Size = new Size(60, 22);
            this.btSend.TabIndex = 1;
            this.btSend.Text = "Send";
            this.btSend.Click += new EventHandler(this.btSend_Click);
            // 
            // FrameSender
            // 
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.lbCobId);
            this.Controls.Add(this.tbData);
            this.Controls.Add(this.btSend);
            this.Name = "FrameSender";
            this.Size = new Size(300, 44);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void tbData_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData must equal Enter alone, so Shift+Enter or Ctrl+Enter send nothing.
            if (e.KeyData == Keys.Enter)
            {
                send();
            }
        }

        private void btSend_Click(object sender, EventArgs e)
        {
            send();
        }

        /// <summary>
        /// Sends the frame; data that does not parse, or more than 8 bytes, colours the box and
        /// sends nothing.
        /// </summary>
        public void send()
        {
            if (cobId < 0)
            {
                return;
            }
            CANFrame frame = new CANFrame();
            try
            {
                // Commas split as well as spaces, and empty entries are dropped, so "01,0x2A  ff"
                // gives three tokens; an empty box gives none and sends a frame of length 0.
                string[] bytes = tbData.Text.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (bytes.Length > 8)
                {
                    // Nine or more tokens take the same path as a bad byte: the box turns salmon
                    // and nothing is sent.
                    throw new FormatException();
                }
                for (int i = 0; i < bytes.Length; i++)
                {
                    if (bytes[i].ToLower().StartsWith("0x"))
                    {
                        // The prefix is matched in lower case, so "0X2A" also becomes "2A", which
                        // parses to 42.
                        bytes[i] = bytes[i].Substring(2);
                    }
                    // A token above FF, such as "100", or one with non-hex characters throws and
                    // lands in the catch below.
                    frame.data[i] = Convert.ToByte(bytes[i], 16);
                }
                frame.length = bytes.Length;
            }
            catch (Exception)
            {
                tbData.BackColor = Color.LightSalmon;
                return;
            }
            // The colour left by an earlier failed attempt is reset only once the data parsed.
            tbData.BackColor = Color.White;
            frame.cobId = cobId;
            // 0x7FF is the largest 11-bit identifier, so 0x800 and above get the extended flag.
            frame.extendedFrame = cobId > 0x7FF;
            board.sendObject(frame);
        }

        #region ICobIdFilter Members

        public int getCobId()
        {
            return cobId;
        }

        public void setCobId(int cobId)
        {
            this.cobId = cobId;
            lbCobId.Text = "COBID " + MyConvert.ToHex(cobId);
        }

        #endregion

        #region ITitle Members

        public string getTitle()
        {
            return lbTitle.Text;
        }

        public void setTitle(string title)
        {
            lbTitle.Text = title;
        }

        public bool isMultiline()
        {
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Factory for FrameSender controls, listed under the Listeners group next to the
    /// FrameListener. The object directory is not used.
    /// </summary>
    public class FrameSenderFactory : AbstractObjectFactory
    {
        public override string getXmlNodeName()
        {
            return "FrameSender";
        }

        public override string getDescription()
        {
            return "Sends A Frame To The CAN Bus";
        }

        public override string getTitle()
        {
            return "CAN Frame Sender";
        }

        public override string getGroupName()
        {
            return "Listeners";
        }

        public override Control createObject(Node node, ObjectDirectory od)
        {
            return new FrameSender(node.board);
        }

        public override bool isMyType(Control control)
        {
            // Exact type match, so a class derived from FrameSender is not claimed by this
            // factory.
            return typeof(FrameSender).Equals(control.GetType());
        }
    }
}
