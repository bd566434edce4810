/*
 * Keeps two label settings only in its controls: a check box for the top label, and a radio group
 * with a free text box for the left label width in pixels. getLeftLabel and setLeftLabel convert
 * between an int and that selection.
 */
using System;
using System.Windows.Forms;

namespace CANMaster.Forms.Editors
{
    public partial class SDOBaseLabeledEditor : UserControl, IObjectLabel, IConfiguration {
        public SDOBaseLabeledEditor() {
            InitializeComponent();
        }
        //LABELS
        public bool isTopLabeled() {
            return checkBox2.Checked;
        }

        public void setTopLabeled(bool value) {
            checkBox2.Checked = value;
        }

        //LeftLbl
        public int getLeftLabel() {
            if (rb50px.Checked) return 50;
            if (rb100px.Checked) return 100;
            if (rb150px.Checked) return 150;
            if (rbNone.Checked) return 0;
            // Reached only when no preset button is checked; empty or non-numeric text throws, and
            // the catch falls back to 100.
            try {
                return Convert.ToInt32(textBox1.Text);
            } catch (Exception) {
                return 100;
            }
        }

        public void setLeftLabel(int size) {
            switch (size) {
                case 0:
                    rbNone.Checked = true;
                    break;
                case 50:
                    rb50px.Checked = true;
                    break;
                case 100:
                    rb100px.Checked = true; 
                    break;
                case 150:
                    rb150px.Checked = true; 
                    break;
                default:
                    // A size such as 75 selects Other and writes "75", which also fires
                    // textBox1_TextChanged.
                    rbOther.Checked = true;
                    textBox1.Text = size.ToString();
                    break;
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e) {
            rbOther.Checked = true;
        }
    }
}
