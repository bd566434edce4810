/*
 * Controls hold a J1939 read field: a description, start byte 0 to 7, byte count 0 to 8, a
 * read-type list and a byte-mask text box. The getters read the controls on each call, and the
 * setters clip numbers into the box and list ranges. The byte mask goes through toByteMask, which
 * J1939WriteEditor also uses for its set mask. It is written back as "0x" plus sixteen hex digits,
 * so it parses again as hex.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANMaster.Forms.Editors
{
    /// <summary>
    /// Edits the description, the bytes read (start and count), the read type (unsigned, signed,
    /// hex in list order 0 to 2) and the byte mask of a J1939 read field.
    /// </summary>
    public class J1939ReadEditor : UserControl, IJ1939ReadSetup, IConfiguration
    {
        private Label label1;
        private System.Windows.Forms.TextBox tbDescription;
        private Label label2;
        private NumericUpDown nudStartByte;
        private Label label3;
        private NumericUpDown nudCountByte;
        private ComboBox cbReadType;
        private Label label4;
        private System.Windows.Forms.TextBox tbByteMask;

        public J1939ReadEditor()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.label2 = new Label();
            this.nudStartByte = new NumericUpDown();
            this.label3 = new Label();
            this.nudCountByte = new NumericUpDown();
            this.cbReadType = new ComboBox();
            this.label4 = new Label();
            this.tbByteMask = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartByte)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCountByte)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 9);
            this.label1.Text = "Description:";
            // 
            // tbDescription
            // 
            this.tbDescription.Location = new Point(90, 6);
            this.tbDescription.Size = new Size(200, 20);
            this.tbDescription.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 35);
            this.label2.Text = "Start Byte:";
            // 
            // nudStartByte
            // 
            this.nudStartByte.Location = new Point(90, 32);
            this.nudStartByte.Maximum = 7;
            this.nudStartByte.Size = new Size(60, 20);
            this.nudStartByte.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(3, 61);
            this.label3.Text = "Byte Count:";
            // 
            // nudCountByte
            // 
            this.nudCountByte.Location = new Point(90, 58);
            this.nudCountByte.Maximum = 8;
            this.nudCountByte.Size = new Size(60, 20);
            this.nudCountByte.TabIndex = 2;
            // 
            // cbReadType
            // 
            this.cbReadType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbReadType.Items.AddRange(new object[] {
            "Read Value As Unsigned Decimal",
            "Read Value As Signed Decimal",
            "Read Value As Hex"});
            this.cbReadType.Location = new Point(3, 84);
            this.cbReadType.Size = new Size(287, 21);
            this.cbReadType.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(3, 114);
            this.label4.Text = "Byte Mask:";
            // 
            // tbByteMask
            // 
            this.tbByteMask.Location = new Point(90, 111);
            this.tbByteMask.Size = new Size(200, 20);
            this.tbByteMask.TabIndex = 4;
            // 
            // J1939ReadEditor
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nudStartByte);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.nudCountByte);
            this.Controls.Add(this.cbReadType);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbByteMask);
            this.Name = "J1939ReadEditor";
            this.Size = new Size(300, 140);
            ((System.ComponentModel.ISupportInitialize)(this.nudStartByte)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudCountByte)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Byte masks are 64 bits wide, wider than MyConvert reads: "0x" means hex, otherwise
        /// decimal. Unparsable text throws.
        /// </summary>
        internal static ulong toByteMask(string text)
        {
            // ToLower lets "0X" count as a prefix too; the rest is read as base 16, e.g. "0xFF"
            // gives 255.
            if (text.ToLower().StartsWith("0x"))
            {
                return Convert.ToUInt64(text.Substring(2), 16);
            }
            // Without the prefix the text is decimal, so "255" also gives 255. A negative number
            // or one beyond ulong's range throws OverflowException.
            return Convert.ToUInt64(text);
        }

        #region IJ1939ReadSetup Members

        public string getDescription()
        {
            return tbDescription.Text;
        }

        public void setDescription(string description)
        {
            tbDescription.Text = description;
        }

        public int getStartByte()
        {
            return (int)nudStartByte.Value;
        }

        public void setStartByte(int startByte)
        {
            // For example, 9 becomes 7 and -1 becomes 0.
            nudStartByte.Value = Math.Max(nudStartByte.Minimum, Math.Min(nudStartByte.Maximum, startByte));
        }

        public int getCountByte()
        {
            return (int)nudCountByte.Value;
        }

        public void setCountByte(int countByte)
        {
            // For example, 12 becomes 8.
            nudCountByte.Value = Math.Max(nudCountByte.Minimum, Math.Min(nudCountByte.Maximum, countByte));
        }

        public int getReadType()
        {
            // No selection (-1) reads as 0, unsigned decimal.
            return Math.Max(cbReadType.SelectedIndex, 0);
        }

        public void setReadType(int readType)
        {
            // An index outside the list selects 0, so the next get returns 0.
            cbReadType.SelectedIndex = readType >= 0 && readType < cbReadType.Items.Count ? readType : 0;
        }

        public ulong getByteMask()
        {
            return toByteMask(tbByteMask.Text);
        }

        public void setByteMask(ulong byteMask)
        {
            // X16 pads to sixteen digits, e.g. 255 becomes 0x00000000000000FF, which toByteMask
            // reads back as 255.
            tbByteMask.Text = "0x" + byteMask.ToString("X16");
        }

        #endregion
    }
}
