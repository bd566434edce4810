using System;
using System.Drawing;
using System.Windows.Forms;

namespace VisualComponents
{
    /** A small dialog that asks the user for one number; ShowDialog returns OK when confirmed.*/
    public class NumericInput : Form
    {
        private NumericUpDown numericUpDown1;

        /** Creates the dialog.
         * @param title The window title.
         * @param prompt The text shown above the number field.*/
        public NumericInput(string title, string prompt)
        {
            Label label1 = new Label();
            Button button1 = new Button();
            Button button2 = new Button();
            this.numericUpDown1 = new NumericUpDown();
            this.SuspendLayout();
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Text = prompt;
            this.numericUpDown1.Location = new Point(12, 30);
            this.numericUpDown1.Size = new Size(260, 20);
            this.numericUpDown1.Maximum = 100000;
            button1.DialogResult = DialogResult.OK;
            button1.Location = new Point(116, 60);
            button1.Size = new Size(75, 23);
            button1.Text = "Ok";
            button2.DialogResult = DialogResult.Cancel;
            button2.Location = new Point(197, 60);
            button2.Size = new Size(75, 23);
            button2.Text = "Abbruch";
            this.AcceptButton = button1;
            this.CancelButton = button2;
            this.ClientSize = new Size(284, 95);
            this.Controls.Add(label1);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(button1);
            this.Controls.Add(button2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = title;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /** The number in the field.*/
        public decimal Value
        {
            get { return numericUpDown1.Value; }
            set { numericUpDown1.Value = value; }
        }
    }
}
