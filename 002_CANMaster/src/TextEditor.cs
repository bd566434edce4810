/*
 * Shows a caption label above a text box that starts filled with the given text, all of it
 * selected; the Text property reads back the box's contents. In multiline mode the box also
 * anchors to the bottom, so it grows with the control, and Enter inserts a line break.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANMaster
{
    public class TextEditor : UserControl
    {
        private TextBox textBox2;
        private Label label1;

        public TextEditor(string title, string text)
            : this(title, text, false){
        }

        public TextEditor(string label, string text, bool multiLine)
        {
            InitializeComponent();
            textBox2.Text = text;
            textBox2.SelectAll();
            textBox2.Focus();
            label1.Text = label;
            textBox2.Multiline = multiLine;
            if (multiLine)
            {
                // Adding the bottom anchor makes the box stretch vertically with the control,
                // which only makes sense for several lines.
                textBox2.Anchor |= AnchorStyles.Bottom;
                textBox2.AcceptsReturn = true;
            }
        }

        public string Text
        {
            get
            {
                return textBox2.Text;
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
        }

        private void InitializeComponent()
        {
            this.textBox2 = new TextBox();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // textBox2
            // 
            this.textBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox2.Location = new Point(3, 25);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Size(144, 20);
            this.textBox2.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(35, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "label1";
            // 
            // TextEditor
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox2);
            this.Name = "TextEditor";
            this.Size = new Size(150, 51);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
