/*
 * Controls hold one PDO mapping: a PDO list whose position is the PDO number (0 means not mapped),
 * a direction check box, start bit 0 to 63, bit count 0 to 64 and an RTR list. getPDOMapping
 * builds a new PDOMapping from the controls. setPDOMapping copies one back into them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANMaster.Forms.Editors
{
    /// <summary>
    /// Edits a PDO mapping: PDO 1 to 4 or none, start bit, bit count, direction and RTR check.
    /// </summary>
    public class PDOMappingEditor : UserControl, IPDOMapping, IConfiguration
    {
        private ComboBox cbPdoNr;
        private CheckBox cbFromDevice;
        private Label label1;
        private NumericUpDown nudStartBit;
        private Label label2;
        private NumericUpDown nudBitCount;
        private ComboBox cbRTR;

        public PDOMappingEditor()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.cbPdoNr = new ComboBox();
            this.cbFromDevice = new CheckBox();
            this.label1 = new Label();
            this.nudStartBit = new NumericUpDown();
            this.label2 = new Label();
            this.nudBitCount = new NumericUpDown();
            this.cbRTR = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartBit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBitCount)).BeginInit();
            this.SuspendLayout();
            // 
            // cbPdoNr
            // 
            this.cbPdoNr.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbPdoNr.Items.AddRange(new object[] {
            "Not Mapped",
            "PDO 1",
            "PDO 2",
            "PDO 3",
            "PDO 4"});
            this.cbPdoNr.Location = new Point(3, 3);
            this.cbPdoNr.Size = new Size(121, 21);
            this.cbPdoNr.TabIndex = 0;
            // 
            // cbFromDevice
            // 
            this.cbFromDevice.AutoSize = true;
            this.cbFromDevice.Location = new Point(130, 5);
            this.cbFromDevice.TabIndex = 1;
            this.cbFromDevice.Text = "TX PDO (PDO From Device)";
            this.cbFromDevice.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 35);
            this.label1.Text = "Start Bit:";
            // 
            // nudStartBit
            // 
            this.nudStartBit.Location = new Point(70, 32);
            this.nudStartBit.Maximum = 63;
            this.nudStartBit.Size = new Size(54, 20);
            this.nudStartBit.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 61);
            this.label2.Text = "Bit Count:";
            // 
            // nudBitCount
            // 
            this.nudBitCount.Location = new Point(70, 58);
            this.nudBitCount.Maximum = 64;
            this.nudBitCount.Size = new Size(54, 20);
            this.nudBitCount.TabIndex = 3;
            // 
            // cbRTR
            // 
            this.cbRTR.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRTR.Items.AddRange(new object[] {
            "RTR Bit Ignored",
            "Only Frames With RTR Set",
            "Only Frames With RTR Clear"});
            this.cbRTR.Location = new Point(3, 84);
            this.cbRTR.Size = new Size(200, 21);
            this.cbRTR.TabIndex = 4;
            // 
            // PDOMappingEditor
            // 
            this.Controls.Add(this.cbPdoNr);
            this.Controls.Add(this.cbFromDevice);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudStartBit);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nudBitCount);
            this.Controls.Add(this.cbRTR);
            this.Name = "PDOMappingEditor";
            this.Size = new Size(320, 110);
            ((System.ComponentModel.ISupportInitialize)(this.nudStartBit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudBitCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region IPDOMapping Members

        /// <summary>
        /// Returns a new mapping each time; the list positions are the PDO number and the
        /// ExamineRTR values in their order.
        /// </summary>
        public PDOMapping getPDOMapping()
        {
            PDOMapping mapping = new PDOMapping();
            // No selection (-1) reads as 0, not mapped.
            mapping.pdoNr = Math.Max(cbPdoNr.SelectedIndex, 0);
            mapping.startBit = (int)nudStartBit.Value;
            mapping.bitCount = (int)nudBitCount.Value;
            mapping.fromDevice = cbFromDevice.Checked;
            // The RTR list position is cast straight to ExamineRTR, so the list order must follow
            // the enum values; no selection gives value 0.
            mapping.examineRTR = (PDOMapping.ExamineRTR)Math.Max(cbRTR.SelectedIndex, 0);
            return mapping;
        }

        /// <summary>
        /// Numbers outside the lists and boxes are clipped to them.
        /// </summary>
        public void setPDOMapping(PDOMapping mapping)
        {
            // For example, pdoNr 7 selects position 4 and -2 selects position 0.
            cbPdoNr.SelectedIndex = Math.Max(0, Math.Min(cbPdoNr.Items.Count - 1, mapping.pdoNr));
            // For example, a start bit of 70 becomes 63.
            nudStartBit.Value = Math.Max(nudStartBit.Minimum, Math.Min(nudStartBit.Maximum, mapping.startBit));
            nudBitCount.Value = Math.Max(nudBitCount.Minimum, Math.Min(nudBitCount.Maximum, mapping.bitCount));
            cbFromDevice.Checked = mapping.fromDevice;
            cbRTR.SelectedIndex = (int)mapping.examineRTR;
        }

        #endregion
    }
}
