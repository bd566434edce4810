/*
 * A multiline text box holds a value-to-text table. getDictionary parses the lines into a new
 * dictionary on each call. setDictionary writes one line per entry, with keys in hex through
 * MyConvert.ToHex, so text written by a set is read back as hex by the next get.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CANMaster.Forms
{
    /// <summary>
    /// Edits the value-to-text table one pair per line as "value = text"; values are decimal or
    /// 0x hex.
    /// </summary>
    public class DropDownListEditor : UserControl, IValueAssignement, IConfiguration
    {
        private Label label1;
        private System.Windows.Forms.TextBox tbValues;

        public DropDownListEditor()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbValues = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Text = "One entry per line: value = text";
            // 
            // tbValues
            // 
            this.tbValues.AcceptsReturn = true;
            this.tbValues.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbValues.Location = new Point(3, 25);
            this.tbValues.Multiline = true;
            this.tbValues.Name = "tbValues";
            this.tbValues.ScrollBars = ScrollBars.Vertical;
            this.tbValues.Size = new Size(280, 170);
            this.tbValues.TabIndex = 0;
            // 
            // DropDownListEditor
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbValues);
            this.Name = "DropDownListEditor";
            this.Size = new Size(286, 198);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region IValueAssignement Members

        /// <summary>
        /// Empty lines are skipped. A line without "=", an unparsable value or a value given twice
        /// throws.
        /// </summary>
        public Dictionary<uint, string> getDictionary()
        {
            Dictionary<uint, string> dictionary = new Dictionary<uint, string>();
            foreach (string line in tbValues.Lines)
            {
                // Lines of only whitespace count as empty too.
                if (line.Trim().Length == 0)
                    continue;
                // IndexOf gives -1 when a line has no '=', and Substring(0, -1) then throws; that
                // is where the documented throw comes from.
                int split = line.IndexOf('=');
                // Only the first '=' splits the line, so later ones stay in the text; e.g. "0x10 =
                // a=b" gives key 16 and text "a=b". Dictionary.Add throws on a repeated key.
                dictionary.Add(MyConvert.ToUInt(line.Substring(0, split).Trim()), line.Substring(split + 1).Trim());
            }
            return dictionary;
        }

        public void setDictionary(Dictionary<uint, string> dictionary)
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<uint, string> pair in dictionary)
            {
                lines.Add(MyConvert.ToHex(pair.Key) + " = " + pair.Value);
            }
            // This replaces all existing text, and lines follow the dictionary's enumeration
            // order.
            tbValues.Lines = lines.ToArray();
        }

        #endregion
    }
}
