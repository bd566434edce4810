using System;
using System.Drawing;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster.Forms
{
    /// <summary>
    /// Shows the value of its object bit by bit: one check box per bit name, bit 0 first. Ctrl+Enter
    /// reads the value and Enter writes it back with the checked bits; bits without a name keep
    /// the value last read.
    /// </summary>
    public class BitField : AbstractLabeledSDO, IBitField, IConfiguration
    {
        private CheckedListBox clbBits;
        private string[] bits = new string[0];
        private SDOData value;

        public BitField(Node node, ObjectDirectory od) : base(node, od, true)
        {
            InitializeComponent();
            updateLabels();
        }

        private void InitializeComponent()
        {
            this.clbBits = new CheckedListBox();
            this.content.SuspendLayout();
            this.SuspendLayout();
            // 
            // content
            // 
            this.content.Controls.Add(this.clbBits);
            this.content.Location = new Point(150, 51);
            this.content.Size = new Size(185, 100);
            // 
            // clbBits
            // 
            this.clbBits.CheckOnClick = true;
            this.clbBits.Dock = DockStyle.Fill;
            this.clbBits.Name = "clbBits";
            this.clbBits.TabIndex = 0;
            this.clbBits.KeyDown += new KeyEventHandler(this.clbBits_KeyDown);
            // 
            // BitField
            // 
            this.Name = "BitField";
            this.Size = new Size(335, 151);
            this.content.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void clbBits_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Enter | Keys.Control))
            {
                this.setState(this.updateValue());
            }
            if (e.KeyData == Keys.Enter)
            {
                this.setState(this.writeValue());
            }
        }

        /// <summary>
        /// Checks the named bits that are set in the value; null clears them all.
        /// </summary>
        public override void setUserEnteredData(SDOData data)
        {
            value = data;
            uint v = 0;
            if (data != null)
            {
                v = data.getInt();
            }
            for (int i = 0; i < clbBits.Items.Count; i++)
            {
                clbBits.SetItemChecked(i, i < 32 && (v & (1u << i)) != 0);
            }
        }

        /// <summary>
        /// The value last read with the named bits taken from the check boxes, in the write
        /// length. Before any value was read it is empty, so nothing is written.
        /// </summary>
        public override SDOData getUserEnteredData()
        {
            if (value == null)
            {
                return new SDOData();
            }
            uint v = value.getInt();
            for (int i = 0; i < clbBits.Items.Count && i < 32; i++)
            {
                if (clbBits.GetItemChecked(i))
                {
                    v |= 1u << i;
                }
                else
                {
                    v &= ~(1u << i);
                }
            }
            return getSDODataFromText(v.ToString());
        }

        public string[] getBits()
        {
            return bits;
        }

        public void setBits(string[] bits)
        {
            this.bits = bits;
            clbBits.Items.Clear();
            for (int i = 0; i < bits.Length; i++)
            {
                clbBits.Items.Add("Bit " + i + ": " + bits[i]);
            }
            setUserEnteredData(value);
        }

        public override void setPersistentIndicationColor(Color color)
        {
            clbBits.ForeColor = color;
        }

        public override void restorePersistentIndicationColor()
        {
            clbBits.ForeColor = SystemColors.ControlText;
        }

        public override void setTemporaryIndicationColor(Color color)
        {
            clbBits.BackColor = color;
        }

        public override void restoreTemporaryIndicationColor()
        {
            clbBits.BackColor = Color.White;
        }
    }

    /// <summary>
    /// Factory for BitField controls, listed under the SDO group.
    /// </summary>
    public class BitFieldFactrory : AbstractObjectFactory
    {
        public override string getXmlNodeName()
        {
            return "BitField";
        }

        public override string getDescription()
        {
            return "Shows The Bits Of An Object";
        }

        public override string getTitle()
        {
            return "Bit Field";
        }

        public override string getGroupName()
        {
            return "SDO";
        }

        public override Control createObject(Node node, ObjectDirectory od)
        {
            return new BitField(node, od);
        }

        public override bool isMyType(Control control)
        {
            return typeof(BitField).Equals(control.GetType());
        }
    }
}
