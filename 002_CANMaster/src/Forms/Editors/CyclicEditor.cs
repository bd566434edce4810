/*
 * A user control that holds a cycle time in one text box. getCycleTime parses the text on each
 * call, and isCyclic is built on it. Text that makes MyConvert.ToInt throw reads as -1, so it
 * counts as not cyclic, the same as 0.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANMaster.Forms.Editors
{
    /// <summary>
    /// Edits the cycle time in ms; 0 means a single shot.
    /// </summary>
    public class CyclicEditor : UserControl, ICyclic, IConfiguration
    {
        private Label label1;
        private System.Windows.Forms.TextBox tbCycleTime;

        public CyclicEditor()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbCycleTime = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Text = "Cycle Time in ms (0 = Single Shot)";
            // 
            // tbCycleTime
            // 
            this.tbCycleTime.Location = new Point(3, 25);
            this.tbCycleTime.Name = "tbCycleTime";
            this.tbCycleTime.Size = new Size(80, 20);
            this.tbCycleTime.TabIndex = 0;
            // 
            // CyclicEditor
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbCycleTime);
            this.Name = "CyclicEditor";
            this.Size = new Size(220, 51);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region ICyclic Members

        public bool isCyclic()
        {
            // Both 0 and the -1 fallback give false; only a positive time is cyclic.
            return getCycleTime() > 0;
        }

        public int getCycleTime()
        {
            try
            {
                return MyConvert.ToInt(tbCycleTime.Text);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public void setCycleTime(int time)
        {
            tbCycleTime.Text = time.ToString();
        }

        #endregion
    }
}
