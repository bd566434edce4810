/*
 * Two text boxes hold a J1939 write field's description and set mask, and a label shows help text
 * that only setHelpText fills. The set mask is parsed by J1939ReadEditor.toByteMask, so "0x" text
 * is hex and other text is decimal. setSetMask writes "0x" plus sixteen hex digits, so a get after
 * a set returns the same value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANMaster.Forms.Editors
{
    /// <summary>
    /// Edits the description and the set mask of a J1939 write field and shows its help text.
    /// </summary>
    public class J1939WriteEditor : UserControl, IJ1939WriteSetup, IConfiguration
    {
        private Label label1;
        private System.Windows.Forms.TextBox tbDescription;
        private Label label2;
        private System.Windows.Forms.TextBox tbSetMask;
        private Label lbHelp;

        public J1939WriteEditor()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.label2 = new Label();
            this.tbSetMask = new System.Windows.Forms.TextBox();
            this.lbHelp = new Label();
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
            this.label2.Text = "Set Mask:";
            // 
            // tbSetMask
            // 
            this.tbSetMask.Location = new Point(90, 32);
            this.tbSetMask.Size = new Size(200, 20);
            this.tbSetMask.TabIndex = 1;
            // 
            // lbHelp
            // 
            this.lbHelp.Location = new Point(3, 60);
            this.lbHelp.Size = new Size(287, 60);
            // 
            // J1939WriteEditor
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbSetMask);
            this.Controls.Add(this.lbHelp);
            this.Name = "J1939WriteEditor";
            this.Size = new Size(300, 125);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region IJ1939WriteSetup Members

        public string getDescription()
        {
            return tbDescription.Text;
        }

        public void setDescription(string description)
        {
            tbDescription.Text = description;
        }

        public ulong getSetMask()
        {
            // Empty or unparsable text throws here; there is no fallback value.
            return J1939ReadEditor.toByteMask(tbSetMask.Text);
        }

        public void setSetMask(ulong setMask)
        {
            tbSetMask.Text = "0x" + setMask.ToString("X16");
        }

        /// <summary>
        /// Returns what setHelpText last stored.
        /// </summary>
        public string getHelpText()
        {
            return lbHelp.Text;
        }

        #endregion

        public void setHelpText(string helpText)
        {
            lbHelp.Text = helpText;
        }
    }
}
