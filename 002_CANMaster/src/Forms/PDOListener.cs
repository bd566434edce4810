/*
 * Shows the latest PDO frame for one node, reusing FrameListener's display and replacing its
 * COB-ID filter with an override of decide. The filter is set by a PDO number and by the checkbox
 * that chooses frames sent by the device (TPDO) or frames sent to it. PDOListenerFactory creates
 * the control for a node and recognises it by its exact type.
 */
using System;
using System.Windows.Forms;
using CAN;
using System.Xml.Serialization;

namespace CANMaster.Forms
{
    public class PDOListener : FrameListener, IPosition, IPDOFilter, IConfiguration
    {
        private Label lbPDO;
        private byte pdoNr = 1;
        private CheckBox checkBox1;
        private Node node;

        public byte PDONr
        {
            get
            {
                return pdoNr;
            }
            set
            {
                pdoNr = value;
                lbPDO.Text = "PDO : " + pdoNr;
            }
        }

        public bool PDOFromDevice
        {
            get
            {
                return checkBox1.Checked;
            }
            set
            {
                checkBox1.Checked = value;
            }
        }

        /// <summary>
        /// The base COB-ID value has no effect because decide is overridden and never consults it.
        /// </summary>
        public PDOListener(Node node)
            : base(node.board, Int32.MaxValue)
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the PDONr setter writes lbPDO's text.
            PDONr = 1;
            this.node = node;
            PDOFromDevice = true;
        }

        protected override bool decide(int id, CANData data)
        {
            // The local pdoNr shadows the field, which is read as this.pdoNr. For id 0x181 (385):
            // 385/128 - 3 = 0, which is even, XOR checked gives true, 0/2 == 1-1, and 385%128 = 1,
            // so node 1's first TPDO is accepted. For id 0x201 (513) the slot is 1, which is odd,
            // so it is accepted only when the checkbox is unchecked.
            int pdoNr = (id / 128) - 3;
            if (pdoNr < 8)//maximum 7
            {
                bool isAMaster = (pdoNr % 2 != 0);
                isAMaster = isAMaster ^ checkBox1.Checked;//XOR function to support TPDO filtering
                if (isAMaster==true)
                {
                    if (pdoNr / 2 == this.pdoNr - 1)
                    {
                        return ((id % 128) == node.id);
                    }
                }
            }
            return false;
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbPDO = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbCobId
            // 
            this.lbCobId.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lbPDO);
            this.panel1.Controls.SetChildIndex(this.lbCobId, 0);
            this.panel1.Controls.SetChildIndex(this.lbPDO, 0);
            // 
            // lbPDO
            // 
            this.lbPDO.BackColor = System.Drawing.Color.LightCoral;
            this.lbPDO.Location = new System.Drawing.Point(7, 4);
            this.lbPDO.Name = "lbPDO";
            this.lbPDO.Size = new System.Drawing.Size(47, 45);
            this.lbPDO.TabIndex = 3;
            this.lbPDO.Text = "PDO";
            this.lbPDO.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(469, 43);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(112, 17);
            this.checkBox1.TabIndex = 3;
            this.checkBox1.Text = "PDO From Device\r\n(TPDO)";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // PDOListener
            // 
            this.Controls.Add(this.checkBox1);
            this.Name = "PDOListener";
            this.Size = new System.Drawing.Size(586, 80);
            this.Controls.SetChildIndex(this.checkBox1, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion



        public int getPDONr()
        {
            return pdoNr;
        }

        public void setPDONr(int nr)
        {
            // The cast keeps only the low byte, so 257 is stored as 1.
            pdoNr = (byte)nr;
            lbPDO.Text = "PDO : " + pdoNr;
        }

        public bool isTXPDO()
        {
            return checkBox1.Checked;
        }

        public void setTXPDO(bool txPdo)
        {
            checkBox1.Checked = txPdo;
        }
    }

    public class PDOListenerFactory : AbstractObjectFactory
    {
        public override string getXmlNodeName()
        {
            return "PDOListener";
        }

        public override string getDescription()
        {
            return "Shows A PDO Frame From The CAN Bus";
        }

        public override string getTitle()
        {
            return "PDO Listener";
        }

        public override string getGroupName()
        {
            return "Listeners";
        }

        public override Control createObject(Node node, CAN.CANOpen.ObjectDirectory od)
        {
            return new PDOListener(node);
        }

        public override bool isMyType(Control control)
        {
            // Exact type comparison, so subclasses of PDOListener are not claimed.
            return (typeof(PDOListener).Equals(control.GetType()));
        }
    }
}
