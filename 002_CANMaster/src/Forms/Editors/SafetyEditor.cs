/*
 * Eight text-box rows, added through CommandMasksEditor.addRow, hold an SRDO setup: three for the
 * plain half, three for the inverted half, then the service and validation times. Both halves go
 * through getConfiguration and setConfiguration, which use array positions 0 to 2 for COB-ID,
 * start bit and bit count. Every getter parses its text with MyConvert.ToInt on each call, so the
 * controls store no numbers of their own. isValid runs all the getters and turns any exception
 * into false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANMaster.Forms.Editors
{
    /// <summary>
    /// Edits the SRDO setup: COB-ID, start bit and bit count of the plain and the inverted half,
    /// and the service and validation times in ms.
    /// </summary>
    public class SafetyEditor : UserControl, ISafety, IConfiguration
    {
        private System.Windows.Forms.TextBox[] tbNonInverted;
        private System.Windows.Forms.TextBox[] tbInverted;
        private System.Windows.Forms.TextBox tbServiceTime;
        private System.Windows.Forms.TextBox tbValidationTime;

        public SafetyEditor()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.tbNonInverted = new System.Windows.Forms.TextBox[] { CommandMasksEditor.addRow(this, "COB-ID", 0), CommandMasksEditor.addRow(this, "Start Bit", 1), CommandMasksEditor.addRow(this, "Bit Count", 2) };
            this.tbInverted = new System.Windows.Forms.TextBox[] { CommandMasksEditor.addRow(this, "Inverted COB-ID", 3), CommandMasksEditor.addRow(this, "Inverted Start Bit", 4), CommandMasksEditor.addRow(this, "Inverted Bit Count", 5) };
            this.tbServiceTime = CommandMasksEditor.addRow(this, "Service Time (ms)", 6);
            this.tbValidationTime = CommandMasksEditor.addRow(this, "Validation Time (ms)", 7);
            // 
            // SafetyEditor
            // 
            this.Name = "SafetyEditor";
            this.Size = new Size(260, 216);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// True when every box holds a number.
        /// </summary>
        public bool isValid()
        {
            try
            {
                // The results are thrown away, since only a throw matters here; the first failure
                // skips the remaining checks.
                getNonInvertedConfiguration();
                getInvertedConfiguration();
                getServiceTime();
                getValidationTime();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a new SafetyCofiguration on each call; if any of the three parses throws, the
        /// caller gets none.
        /// </summary>
        private SafetyCofiguration getConfiguration(System.Windows.Forms.TextBox[] boxes)
        {
            SafetyCofiguration configuration = new SafetyCofiguration();
            // The positions must match the row order set in InitializeComponent: 0 is COB-ID, 1 is
            // start bit, 2 is bit count.
            configuration.cobId = MyConvert.ToInt(boxes[0].Text);
            configuration.startBit = MyConvert.ToInt(boxes[1].Text);
            configuration.bitCount = MyConvert.ToInt(boxes[2].Text);
            return configuration;
        }

        private void setConfiguration(System.Windows.Forms.TextBox[] boxes, SafetyCofiguration configuration)
        {
            // Only the COB-ID is written in hex, through MyConvert.ToHex; start bit and bit count
            // are written as decimal.
            boxes[0].Text = MyConvert.ToHex(configuration.cobId);
            boxes[1].Text = configuration.startBit.ToString();
            boxes[2].Text = configuration.bitCount.ToString();
        }

        #region ISafety Members

        public SafetyCofiguration getNonInvertedConfiguration()
        {
            return getConfiguration(tbNonInverted);
        }

        public void setNonInvertedConfiguration(SafetyCofiguration configuration)
        {
            setConfiguration(tbNonInverted, configuration);
        }

        public SafetyCofiguration getInvertedConfiguration()
        {
            return getConfiguration(tbInverted);
        }

        public void setInvertedConfiguration(SafetyCofiguration configuration)
        {
            setConfiguration(tbInverted, configuration);
        }

        public int getServiceTime()
        {
            return MyConvert.ToInt(tbServiceTime.Text);
        }

        public void setServiceTime(int timeMs)
        {
            // Written as decimal, which getServiceTime parses back through MyConvert.ToInt.
            tbServiceTime.Text = timeMs.ToString();
        }

        public int getValidationTime()
        {
            return MyConvert.ToInt(tbValidationTime.Text);
        }

        public void setValidationTime(int timeMs)
        {
            tbValidationTime.Text = timeMs.ToString();
        }

        #endregion
    }
}
