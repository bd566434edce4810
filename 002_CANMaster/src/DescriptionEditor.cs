/*
 * A small panel showing a caption above a multiline text box. The box is preloaded with the given
 * text, and the panel exposes whatever the user edits.
 */
namespace CANMaster
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class DescriptionEditor : UserControl
    {
        private Label label1;
        private TextBox textBox2;

        public DescriptionEditor(string title, string text)
        {
            this.InitializeComponent();
            this.textBox2.Text = text;
            // Selecting all the text first means the user's first keystroke replaces the preloaded
            // value.
            this.textBox2.SelectAll();
            this.textBox2.Focus();
            this.label1.Text = title;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void InitializeComponent()
        {
            this.textBox2 = new TextBox();
            this.label1 = new Label();
            base.SuspendLayout();
            this.textBox2.AcceptsReturn = true;
            this.textBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox2.Location = new Point(3, 0x19);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new Size(0xde, 0x9b);
            this.textBox2.TabIndex = 0;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x23, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "label1";
            base.Controls.Add(this.label1);
            base.Controls.Add(this.textBox2);
            base.Name = "DescriptionEditor";
            base.Size = new Size(0xe4, 0xb7);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Returns the text box content, not the caption shown in the label.
        /// </summary>
        public string Text
        {
            get
            {
                return this.textBox2.Text;
            }
        }
    }
}
