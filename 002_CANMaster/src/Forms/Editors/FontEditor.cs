/*
 * Three controls hold a font's size, alignment and bold flag, and the getters read them on each
 * call. Alignment maps list positions 0, 1 and 2 to MiddleLeft, MiddleCenter and MiddleRight in
 * both directions. Any other ContentAlignment, and also no selection, falls back to left. The size
 * box starts at 8 and is limited to 1 to 200.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANMaster.Forms.Editors
{
    /// <summary>
    /// Edits font size, alignment (the three middle alignments FontHandler stores) and bold.
    /// </summary>
    public class FontEditor : UserControl, IFont, IConfiguration
    {
        private Label label1;
        private NumericUpDown nudSize;
        private ComboBox cbAlignment;
        private CheckBox cbBold;

        public FontEditor()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.nudSize = new NumericUpDown();
            this.cbAlignment = new ComboBox();
            this.cbBold = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Text = "Size:";
            // 
            // nudSize
            // 
            this.nudSize.Location = new Point(50, 5);
            this.nudSize.Minimum = 1;
            this.nudSize.Maximum = 200;
            this.nudSize.Name = "nudSize";
            this.nudSize.Size = new Size(60, 20);
            this.nudSize.TabIndex = 0;
            this.nudSize.Value = 8;
            // 
            // cbAlignment
            // 
            this.cbAlignment.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbAlignment.Items.AddRange(new object[] {
            "Left",
            "Center",
            "Right"});
            this.cbAlignment.Location = new Point(3, 32);
            this.cbAlignment.Name = "cbAlignment";
            this.cbAlignment.Size = new Size(107, 21);
            this.cbAlignment.TabIndex = 1;
            // 
            // cbBold
            // 
            this.cbBold.AutoSize = true;
            this.cbBold.Location = new Point(3, 60);
            this.cbBold.Name = "cbBold";
            this.cbBold.TabIndex = 2;
            this.cbBold.Text = "Bold";
            this.cbBold.UseVisualStyleBackColor = true;
            // 
            // FontEditor
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudSize);
            this.Controls.Add(this.cbAlignment);
            this.Controls.Add(this.cbBold);
            this.Name = "FontEditor";
            this.Size = new Size(200, 85);
            ((System.ComponentModel.ISupportInitialize)(this.nudSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region IFont Members

        public int getSize()
        {
            // The box only allows 1 to 200, so the int cast stays in that range.
            return (int)nudSize.Value;
        }

        /// <summary>
        /// Sizes outside the box's range are clipped to it.
        /// </summary>
        public void setSize(int size)
        {
            // For example, 0 becomes 1 and 300 becomes 200.
            nudSize.Value = Math.Max(nudSize.Minimum, Math.Min(nudSize.Maximum, size));
        }

        public ContentAlignment getAlignment()
        {
            // SelectedIndex is -1 until something is selected, as on a new control; that reaches
            // default and reads as left.
            switch (cbAlignment.SelectedIndex)
            {
                case 1:
                    return ContentAlignment.MiddleCenter;
                case 2:
                    return ContentAlignment.MiddleRight;
                default:
                    return ContentAlignment.MiddleLeft;
            }
        }

        public void setAlignment(ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.MiddleCenter:
                    cbAlignment.SelectedIndex = 1;
                    break;
                case ContentAlignment.MiddleRight:
                    cbAlignment.SelectedIndex = 2;
                    break;
                // Every value other than the two above selects Left, so a get after a set can
                // differ; e.g. TopRight reads back as MiddleLeft.
                default:
                    cbAlignment.SelectedIndex = 0;
                    break;
            }
        }

        public bool isBold()
        {
            return cbBold.Checked;
        }

        public void setBold(bool bold)
        {
            cbBold.Checked = bold;
        }

        #endregion
    }
}
