/*
 * An editor panel with one labeled text box per command mask, built by addRow. The ICommandMasks
 * setters write each mask as hex, and the getters parse the box text on every call, throwing when
 * it does not parse. isValid runs the same four parses and turns a failure into false, so it can
 * be checked before any getter is used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANMaster.Forms.Editors
{
    /// <summary>
    /// Edits the four command masks, each as decimal or 0x hex text.
    /// </summary>
    public class CommandMasksEditor : UserControl, ICommandMasks, IConfiguration
    {
        private System.Windows.Forms.TextBox tbPressedSet;
        private System.Windows.Forms.TextBox tbPressedClear;
        private System.Windows.Forms.TextBox tbReleasedSet;
        private System.Windows.Forms.TextBox tbReleasedClear;

        public CommandMasksEditor()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.tbPressedSet = addRow(this, "Pressed Set Mask", 0);
            this.tbPressedClear = addRow(this, "Pressed Clear Mask", 1);
            this.tbReleasedSet = addRow(this, "Released Set Mask", 2);
            this.tbReleasedClear = addRow(this, "Released Clear Mask", 3);
            // 
            // CommandMasksEditor
            // 
            this.Name = "CommandMasksEditor";
            this.Size = new Size(260, 112);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Adds a label and a text box in the given row of an editor and returns the text box.
        /// </summary>
        internal static System.Windows.Forms.TextBox addRow(Control editor, string text, int row)
        {
            Label label = new Label();
            // Rows are 26 pixels apart and each label sits 3 pixels below its box; row 2 puts the
            // label at y 58 and the box at y 55.
            label.Location = new Point(3, 6 + row * 26);
            label.Size = new Size(120, 20);
            label.Text = text;
            System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();
            textBox.Location = new Point(126, 3 + row * 26);
            textBox.Size = new Size(121, 20);
            textBox.TabIndex = row;
            editor.Controls.Add(label);
            editor.Controls.Add(textBox);
            return textBox;
        }

        /// <summary>
        /// True when every box holds a number.
        /// </summary>
        public bool isValid()
        {
            try
            {
                // The parsed values are dropped, and the first box that throws ends the check with
                // false.
                MyConvert.ToUInt(tbPressedSet.Text);
                MyConvert.ToUInt(tbPressedClear.Text);
                MyConvert.ToUInt(tbReleasedSet.Text);
                MyConvert.ToUInt(tbReleasedClear.Text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region ICommandMasks Members

        public uint getPressedSetMask()
        {
            // Throws on text that does not parse; isValid can tell this beforehand.
            return MyConvert.ToUInt(tbPressedSet.Text);
        }

        public void setPressedSetMask(uint mask)
        {
            tbPressedSet.Text = MyConvert.ToHex(mask);
        }

        public uint getPressedClearMask()
        {
            return MyConvert.ToUInt(tbPressedClear.Text);
        }

        public void setPressedClearMask(uint mask)
        {
            tbPressedClear.Text = MyConvert.ToHex(mask);
        }

        public uint getReleasedSetMask()
        {
            return MyConvert.ToUInt(tbReleasedSet.Text);
        }

        public void setReleasedSetMask(uint mask)
        {
            tbReleasedSet.Text = MyConvert.ToHex(mask);
        }

        public uint getReleasedClearMask()
        {
            return MyConvert.ToUInt(tbReleasedClear.Text);
        }

        public void setReleasedClearMask(uint mask)
        {
            tbReleasedClear.Text = MyConvert.ToHex(mask);
        }

        #endregion
    }
}
