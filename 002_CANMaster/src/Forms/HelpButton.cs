/*
 * Shows a fixed help text on demand: the title sets the button caption and the description sets
 * the text that a click shows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster.Forms
{
    /// <summary>
    /// A button that shows its help text, the description, in a message box titled with the
    /// button's title.
    /// </summary>
    public class HelpButton : ComponentBase, ITitle, IDescription, IConfiguration
    {
        private Button button1;
        /// <summary>
        /// Starts empty, so a click before a description is set shows an empty message.
        /// </summary>
        private string helpText = "";

        public HelpButton(Node node, ObjectDirectory od)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Dock = DockStyle.Fill;
            this.button1.Name = "button1";
            this.button1.TabIndex = 0;
            this.button1.Text = "Help";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // HelpButton
            // 
            this.Controls.Add(this.button1);
            this.Name = "HelpButton";
            this.Size = new Size(100, 30);
            this.ResumeLayout(false);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            MessageBox.Show(helpText, button1.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #region ITitle Members

        public string getTitle()
        {
            // The title has no field of its own; it lives in the button text, which also captions
            // the message box.
            return button1.Text;
        }

        public void setTitle(string title)
        {
            button1.Text = title;
        }

        public bool isMultiline()
        {
            return false;
        }

        #endregion

        #region IDescription Members

        public string getDescription()
        {
            return helpText;
        }

        public void setDescription(string description)
        {
            helpText = description;
        }

        #endregion
    }
}
