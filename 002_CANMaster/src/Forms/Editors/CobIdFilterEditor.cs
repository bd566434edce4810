/*
 * Holds the COB-ID of an ICobIdFilter configuration in a single text box. It keeps no other state,
 * so each get parses the current text again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CANMaster.Forms.Editors
{
    /// <summary>
    /// Edits a COB-ID as decimal or 0x hex text; -1 stands for every frame.
    /// </summary>
    public class CobIdFilterEditor : UserControl, ICobIdFilter, IConfiguration
    {
        private Label label1;
        private System.Windows.Forms.TextBox tbCobId;

        public CobIdFilterEditor()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbCobId = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Text = "COB-ID (-1: every frame):";
            // 
            // tbCobId
            // 
            this.tbCobId.Location = new Point(3, 25);
            this.tbCobId.Name = "tbCobId";
            this.tbCobId.Size = new Size(144, 20);
            this.tbCobId.TabIndex = 0;
            // 
            // CobIdFilterEditor
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbCobId);
            this.Name = "CobIdFilterEditor";
            this.Size = new Size(200, 51);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region ICobIdFilter Members

        /// <summary>
        /// Unparsable text throws, as the other editors' getters do.
        /// </summary>
        public int getCobId()
        {
            return MyConvert.ToInt(tbCobId.Text);
        }

        public void setCobId(int cobId)
        {
            // Written as hex, so the text shown after setCobId is in hex whatever form was typed
            // before.
            tbCobId.Text = MyConvert.ToHex(cobId);
        }

        #endregion
    }
}
