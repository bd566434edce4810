/*
 * Holds the bit names of an IBitField configuration as the lines of a multiline text box, with
 * line i naming bit i.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANMaster.Forms.Editors
{
    /// <summary>
    /// Edits the bit names one per line, bit 0 in the first line.
    /// </summary>
    public class BitFieldEditor : UserControl, IBitField, IConfiguration
    {
        private Label label1;
        private System.Windows.Forms.TextBox tbBits;

        public BitFieldEditor()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbBits = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Text = "Bit names, one per line (first line = bit 0):";
            // 
            // tbBits
            // 
            this.tbBits.AcceptsReturn = true;
            this.tbBits.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbBits.Location = new Point(3, 25);
            this.tbBits.Multiline = true;
            this.tbBits.Name = "tbBits";
            this.tbBits.ScrollBars = ScrollBars.Vertical;
            this.tbBits.Size = new Size(280, 170);
            this.tbBits.TabIndex = 0;
            // 
            // BitFieldEditor
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbBits);
            this.Name = "BitFieldEditor";
            this.Size = new Size(286, 198);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region IBitField Members

        public string[] getBits()
        {
            // A trailing line break yields one more, empty name.
            return tbBits.Lines;
        }

        public void setBits(string[] bits)
        {
            tbBits.Lines = bits;
        }

        #endregion
    }
}
