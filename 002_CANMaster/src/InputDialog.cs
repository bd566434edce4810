/*
 * Shows the prompt as both label and caption with the given text preselected, so typing replaces
 * it. OK and Cancel close the form through their `DialogResult`, and Enter and Escape reach them
 * as accept and cancel buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANMaster
{
    /// <summary>
    /// Asks for one line of text. Text gives the entered text, not the window caption.
    /// </summary>
    public class InputDialog : Form
    {
        private Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private Button btOk;
        private Button btCancel;

        public InputDialog(string prompt, string text)
        {
            InitializeComponent();
            label1.Text = prompt;
            // `base.Text` is needed to set the caption, because this class hides `Text` with a
            // read-only property.
            base.Text = prompt;
            textBox1.Text = text;
            textBox1.SelectAll();
        }

        public new string Text
        {
            get
            {
                return textBox1.Text;
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btOk = new Button();
            this.btCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(9, 9);
            this.label1.Name = "label1";
            // 
            // textBox1
            // 
            this.textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox1.Location = new Point(12, 28);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(270, 20);
            this.textBox1.TabIndex = 0;
            // 
            // btOk
            // 
            this.btOk.DialogResult = DialogResult.OK;
            this.btOk.Location = new Point(126, 58);
            this.btOk.Name = "btOk";
            this.btOk.Size = new Size(75, 23);
            this.btOk.TabIndex = 1;
            this.btOk.Text = "OK";
            // 
            // btCancel
            // 
            this.btCancel.DialogResult = DialogResult.Cancel;
            this.btCancel.Location = new Point(207, 58);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(75, 23);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "Cancel";
            // 
            // InputDialog
            // 
            this.AcceptButton = this.btOk;
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(294, 90);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
