/*
 * A panel control that reads or writes an object picked by a typed address. Each button first runs
 * applyAddress, which parses the index and sub-index boxes and hands them to the base class with
 * setIndex and setSubIndex. Only when that succeeds does the button call the base's updateValue or
 * writeValue and show the result with setState. The value box is filled and read through
 * setUserEnteredData and getUserEnteredData. The indication colors also act on that box:
 * persistent ones on its text and temporary ones on its background. AnySDOFactory builds these
 * controls for a node and an object directory.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster.Forms
{
    /// <summary>
    /// Reads and writes any object of the node: the user types index, sub-index and value, and
    /// the buttons read or write it in the configured write length and read format.
    /// </summary>
    public class AnySDO : AbstractMappedSDO, IConfiguration
    {
        private System.Windows.Forms.TextBox tbIndex;
        private System.Windows.Forms.TextBox tbSubIndex;
        private System.Windows.Forms.TextBox tbValue;
        private Button btRead;
        private Button btWrite;
        private Label lbName;

        public AnySDO(Node node, ObjectDirectory od) : base(node, od)
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes into the text boxes and label that
            // InitializeComponent creates.
            updateLabels();
        }

        private void InitializeComponent()
        {
            this.tbIndex = new System.Windows.Forms.TextBox();
            this.tbSubIndex = new System.Windows.Forms.TextBox();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.btRead = new Button();
            this.btWrite = new Button();
            this.lbName = new Label();
            this.SuspendLayout();
            // 
            // tbIndex
            // 
            this.tbIndex.Location = new Point(0, 1);
            this.tbIndex.Name = "tbIndex";
            this.tbIndex.Size = new Size(60, 20);
            this.tbIndex.TabIndex = 0;
            // 
            // tbSubIndex
            // 
            this.tbSubIndex.Location = new Point(63, 1);
            this.tbSubIndex.Name = "tbSubIndex";
            this.tbSubIndex.Size = new Size(40, 20);
            this.tbSubIndex.TabIndex = 1;
            // 
            // btRead
            // 
            this.btRead.Location = new Point(106, 0);
            this.btRead.Name = "btRead";
            this.btRead.Size = new Size(60, 22);
            this.btRead.TabIndex = 3;
            this.btRead.Text = "Read";
            this.btRead.Click += new EventHandler(this.btRead_Click);
            // 
            // btWrite
            // 
            this.btWrite.Location = new Point(169, 0);
            this.btWrite.Name = "btWrite";
            this.btWrite.Size = new Size(60, 22);
            this.btWrite.TabIndex = 4;
            this.btWrite.Text = "Write";
            this.btWrite.Click += new EventHandler(this.btWrite_Click);
            // 
            // tbValue
            // 
            this.tbValue.Location = new Point(0, 25);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new Size(229, 20);
            this.tbValue.TabIndex = 2;
            // 
            // lbName
            // 
            this.lbName.Location = new Point(0, 48);
            this.lbName.Name = "lbName";
            this.lbName.Size = new Size(229, 16);
            // 
            // AnySDO
            // 
            this.Controls.Add(this.tbIndex);
            this.Controls.Add(this.tbSubIndex);
            this.Controls.Add(this.btRead);
            this.Controls.Add(this.btWrite);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.lbName);
            this.Name = "AnySDO";
            this.Size = new Size(230, 66);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Takes the typed index and sub-index; false when one does not parse.
        /// </summary>
        private bool applyAddress()
        {
            try
            {
                // Both numbers are parsed before either is set, so a bad sub-index also leaves the
                // stored index unchanged.
                int index = MyConvert.ToInt(tbIndex.Text);
                int subIndex = MyConvert.ToInt(tbSubIndex.Text);
                setIndex(index);
                setSubIndex(subIndex);
                return true;
            }
            catch (Exception)
            {
                // The state shows a wrong value and the button handler skips its read or write.
                setState(UpdateResult.WrongValue);
                return false;
            }
        }

        private void btRead_Click(object sender, EventArgs e)
        {
            if (applyAddress())
            {
                setState(updateValue());
            }
        }

        private void btWrite_Click(object sender, EventArgs e)
        {
            if (applyAddress())
            {
                setState(writeValue());
            }
        }

        /// <summary>
        /// Shows the address in the boxes and the object name from the view's EDS below.
        /// </summary>
        protected override void updateLabels()
        {
            // Writes the stored address back into the boxes in hex form, replacing whatever text
            // was typed.
            tbIndex.Text = MyConvert.ToHex(getIndex());
            tbSubIndex.Text = MyConvert.ToHex(getSubIndex());
            lbName.Text = getObjectName();
        }

        public override void setUserEnteredData(SDOData data)
        {
            tbValue.Text = getFormatedTextFromSDOData(data);
        }

        public override SDOData getUserEnteredData()
        {
            return getSDODataFromText(tbValue.Text);
        }

        public override void setPersistentIndicationColor(Color color)
        {
            tbValue.ForeColor = color;
        }

        public override void restorePersistentIndicationColor()
        {
            tbValue.ForeColor = SystemColors.ControlText;
        }

        public override void setTemporaryIndicationColor(Color color)
        {
            tbValue.BackColor = color;
        }

        public override void restoreTemporaryIndicationColor()
        {
            tbValue.BackColor = Color.White;
        }
    }

    /// <summary>
    /// Factory for AnySDO controls, listed under the SDO group.
    /// </summary>
    public class AnySDOFactory : AbstractObjectFactory
    {
        public override string getXmlNodeName()
        {
            return "AnySDO";
        }

        public override string getDescription()
        {
            return "Reads Or Writes Any Object";
        }

        public override string getTitle()
        {
            return "Any SDO";
        }

        public override string getGroupName()
        {
            return "SDO";
        }

        public override Control createObject(Node node, ObjectDirectory od)
        {
            return new AnySDO(node, od);
        }

        public override bool isMyType(Control control)
        {
            // Compares exact types, so this factory does not claim a control of a class derived
            // from AnySDO.
            return typeof(AnySDO).Equals(control.GetType());
        }
    }
}
