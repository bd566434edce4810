/*
 * Picks one of four PDOs and its direction for an IPDOFilter. Drop-down indices 0-3 map to PDO
 * numbers 1-4, and the check box marks a TX PDO.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster.Forms.Editors
{
    public class PDOFilterEditor : UserControl, IPDOFilter, IConfiguration
    {
        private CheckBox checkBox1;
        private ComboBox comboBox1;

        public PDOFilterEditor()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.comboBox1 = new ComboBox();
            this.checkBox1 = new CheckBox();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "PDO 1",
            "PDO 2",
            "PDO 3",
            "PDO 4"});
            this.comboBox1.Location = new Point(3, 3);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(121, 21);
            this.comboBox1.TabIndex = 0;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new Point(130, 5);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(161, 17);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Text = "TX PDO (PDO From Device)";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // PDOFilterEditor
            // 
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.comboBox1);
            this.Name = "PDOFilterEditor";
            this.Size = new Size(408, 198);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region IPDOFilter Members

        public int getPDONr()
        {
            // With nothing selected SelectedIndex is -1, so this returns 0.
            return comboBox1.SelectedIndex  +1;
        }

        public void setPDONr(int nr)
        {
            // A number outside 0-4 makes the index setter throw and selects PDO 1 instead; 0 gives
            // index -1, which clears the selection.
            try
            {
                comboBox1.SelectedIndex = (nr - 1);
            }
            catch (Exception)
            {
                comboBox1.SelectedIndex = 0;
            }
        }

        public bool isTXPDO()
        {
            return checkBox1.Checked;
        }

        public void setTXPDO(bool txPdo)
        {
            checkBox1.Checked = txPdo;
        }

        #endregion
    }
}
