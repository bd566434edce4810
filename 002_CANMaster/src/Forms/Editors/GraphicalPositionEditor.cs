/*
 * Edits the settings of a graphical position display and exposes them through the
 * IGraphicalPosition getters and setters. ST resolution is either a fixed number or read from an
 * object directory entry given by index and subindex; -1 as index or subindex marks the fixed
 * case. Every text box and both option check boxes feed tbFixedSt_TextChanged, which rebuilds the
 * two-line summary in lbSelection. Where it can, that summary includes the entry name looked up in
 * the object directory taken from the constructor argument.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster.Forms.Editors
{
    public class GraphicalPositionEditor : UserControl, IGraphicalPosition, IConfiguration
    {
        private Label lbSelection;
        private System.Windows.Forms.TextBox tbFixedSt;
        private CheckBox cbPie;
        private CheckBox cbFixedST;
        private CheckBox cbShowMT;
        private Label label5;
        private Label label6;
        private Label label4;
        private System.Windows.Forms.TextBox tbSTObject;
        private System.Windows.Forms.TextBox tbMaxMT;
        private System.Windows.Forms.TextBox tbSTIndex;
        private CheckBox cbText;
        private ObjectDirectory od;

        /// <summary>
        /// If sdo is not an ISDOConfiguration the cast throws and od stays null; the summary then
        /// shows the index pair without an entry name.
        /// </summary>
        public GraphicalPositionEditor(IGraphicalPosition sdo)
        {
            try
            {
                od = ((ISDOConfiguration)sdo).getUsedOd();
            }
            catch (System.InvalidCastException){}
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbSelection = new Label();
            this.tbFixedSt = new System.Windows.Forms.TextBox();
            this.cbPie = new CheckBox();
            this.tbMaxMT = new System.Windows.Forms.TextBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.cbShowMT = new CheckBox();
            this.label4 = new Label();
            this.cbFixedST = new CheckBox();
            this.tbSTIndex = new System.Windows.Forms.TextBox();
            this.tbSTObject = new System.Windows.Forms.TextBox();
            this.cbText = new CheckBox();
            this.SuspendLayout();
            // 
            // lbSelection
            // 
            this.lbSelection.Location = new Point(3, 134);
            this.lbSelection.Name = "lbSelection";
            this.lbSelection.Size = new Size(376, 36);
            this.lbSelection.TabIndex = 8;
            this.lbSelection.Text = "Selection: ";
            this.lbSelection.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbFixedSt
            // 
            this.tbFixedSt.Location = new Point(262, 5);
            this.tbFixedSt.Name = "tbFixedSt";
            this.tbFixedSt.Size = new Size(124, 20);
            this.tbFixedSt.TabIndex = 9;
            this.tbFixedSt.TextChanged += new EventHandler(this.tbFixedSt_TextChanged);
            // 
            // cbPie
            // 
            this.cbPie.AutoSize = true;
            this.cbPie.Location = new Point(3, 82);
            this.cbPie.Name = "cbPie";
            this.cbPie.Size = new Size(84, 17);
            this.cbPie.TabIndex = 10;
            this.cbPie.Text = "Draw As Pie";
            this.cbPie.UseVisualStyleBackColor = true;
            // 
            // tbMaxMT
            // 
            this.tbMaxMT.Location = new Point(262, 57);
            this.tbMaxMT.Name = "tbMaxMT";
            this.tbMaxMT.Size = new Size(124, 20);
            this.tbMaxMT.TabIndex = 9;
            this.tbMaxMT.TextChanged += new EventHandler(this.tbFixedSt_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(122, 60);
            this.label6.Name = "label6";
            this.label6.Size = new Size(76, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "Max MT Value";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(122, 34);
            this.label5.Name = "label5";
            this.label5.Size = new Size(134, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "ST Resolution From Object";
            // 
            // cbShowMT
            // 
            this.cbShowMT.AutoSize = true;
            this.cbShowMT.Location = new Point(3, 59);
            this.cbShowMT.Name = "cbShowMT";
            this.cbShowMT.Size = new Size(102, 17);
            this.cbShowMT.TabIndex = 12;
            this.cbShowMT.Text = "Show MT Value";
            this.cbShowMT.UseVisualStyleBackColor = true;
            this.cbShowMT.CheckedChanged += new EventHandler(this.cbShowMT_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(122, 8);
            this.label4.Name = "label4";
            this.label4.Size = new Size(102, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Fixed ST Resolution";
            // 
            // cbFixedST
            // 
            this.cbFixedST.Location = new Point(3, 3);
            this.cbFixedST.Name = "cbFixedST";
            this.cbFixedST.Size = new Size(96, 39);
            this.cbFixedST.TabIndex = 11;
            this.cbFixedST.Text = "Fixed ST Resolution";
            this.cbFixedST.UseVisualStyleBackColor = true;
            this.cbFixedST.CheckedChanged += new EventHandler(this.cbFixedST_CheckedChanged);
            // 
            // tbSTIndex
            // 
            this.tbSTIndex.Location = new Point(344, 31);
            this.tbSTIndex.Name = "tbSTIndex";
            this.tbSTIndex.Size = new Size(42, 20);
            this.tbSTIndex.TabIndex = 9;
            this.tbSTIndex.TextChanged += new EventHandler(this.tbFixedSt_TextChanged);
            // 
            // tbSTObject
            // 
            this.tbSTObject.Location = new Point(262, 31);
            this.tbSTObject.Name = "tbSTObject";
            this.tbSTObject.Size = new Size(76, 20);
            this.tbSTObject.TabIndex = 9;
            this.tbSTObject.TextChanged += new EventHandler(this.tbFixedSt_TextChanged);
            // 
            // cbText
            // 
            this.cbText.AutoSize = true;
            this.cbText.Location = new Point(3, 105);
            this.cbText.Name = "cbText";
            this.cbText.Size = new Size(122, 17);
            this.cbText.TabIndex = 14;
            this.cbText.Text = "Show Value As Text";
            this.cbText.UseVisualStyleBackColor = true;
            // 
            // GraphicalPositionEditor
            // 
            this.Controls.Add(this.cbText);
            this.Controls.Add(this.tbMaxMT);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbFixedST);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbFixedSt);
            this.Controls.Add(this.cbShowMT);
            this.Controls.Add(this.tbSTObject);
            this.Controls.Add(this.lbSelection);
            this.Controls.Add(this.tbSTIndex);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbPie);
            this.Name = "GraphicalPositionEditor";
            this.Size = new Size(392, 182);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Shared by all four text boxes and called from both check box handlers, so the summary
        /// follows every edit. The first line shows the fixed value or the object reference, and
        /// the second shows the maximal MT value or "Show ST Value". Parse errors never escape;
        /// each branch puts a fallback message in place instead.
        /// </summary>
        private void tbFixedSt_TextChanged(object sender, EventArgs e)
        {
            string m,m2;
            int index, subIndex;

            if (cbFixedST.Checked)
            {
                try
                {
                    m = "Fixed " + MyConvert.ToHex(MyConvert.ToUInt(tbFixedSt.Text));
                }
                catch (Exception) 
                {
                    m = "Fixed 1 (Error While Parsing)";
                }
            }
            else
            {

                try
                {
                    index = MyConvert.ToInt(tbSTObject.Text);
                    subIndex = MyConvert.ToInt(tbSTIndex.Text);
                    try
                    {
                        ObjectDirectoryParentEntry o = od.getObject(index);
                        ObjectDirectoryEntry obj = o;
                        // Subindex 0 names the parent entry itself; any other value names that
                        // sub-entry of the parent.
                        if (subIndex != 0)
                        {
                            obj = o.getSubObject(subIndex);
                        }

                        m = "From Object "
                            + MyConvert.ToHex(index) + "-" + MyConvert.ToHex(subIndex)
                            + " (" + obj.name + ")";
                    }
                    catch (Exception)
                    {
                        m = "From Object "
                            + MyConvert.ToHex(index) + "-" + MyConvert.ToHex(subIndex);
                    }
                }
                catch (Exception)
                {
                    m = "From Object 0-0 (Error While Parsing)";
                }



            }

            if (cbShowMT.Checked)
            {
                try
                {
                    m2 = "Maximal MT Value: " + MyConvert.ToHex(MyConvert.ToUInt(tbMaxMT.Text));
                }
                catch (Exception)
                {
                    m2 = "Maximal MT Value: 1 (Error While Parsing)";
                }
            }
            else
            {
                m2 = "Show ST Value";
            }



            lbSelection.Text = "ST Resolution: " + m
                + "\r\n"
                + m2;
        }

        private void cbFixedST_CheckedChanged(object sender, EventArgs e)
        {
            // Exactly one source is editable at a time: the fixed value box, or the object and
            // subindex boxes.
            tbSTIndex.Enabled = tbSTObject.Enabled = !cbFixedST.Checked;
            tbFixedSt.Enabled = cbFixedST.Checked;
            // Passing null event args is harmless because the handler reads neither argument.
            tbFixedSt_TextChanged(sender, null);
        }

        private void cbShowMT_CheckedChanged(object sender, EventArgs e)
        {
            tbMaxMT.Enabled = cbShowMT.Checked;
            tbFixedSt_TextChanged(sender, null);
        }

        #region IGraphicalPosition Members

        public bool isPieType()
        {
            return cbPie.Checked;
        }

        public void setPieType(bool type)
        {
            cbPie.Checked = type;
        }

        /// <summary>
        /// Unlike getMaxMT there is no fallback here, so any exception from MyConvert.ToUInt
        /// reaches the caller.
        /// </summary>
        public uint getFixedST()
        {
            return MyConvert.ToUInt(tbFixedSt.Text);
        }

        public void setFixedST(uint value)
        {
            tbFixedSt.Text = MyConvert.ToHex(value);
        }

        /// <summary>
        /// -1 tells callers the resolution is fixed; setSTIndex reverses this by checking the fixed
        /// box exactly when it receives -1.
        /// </summary>
        public int getSTIndex()
        {
            if (cbFixedST.Checked)
            {
                return -1;
            }
            return MyConvert.ToInt(tbSTObject.Text);
        }

        public void setSTIndex(int index)
        {
            // Setting Checked fires cbFixedST_CheckedChanged, which updates the enabled boxes and
            // the summary before the text is written.
            cbFixedST.Checked = index == -1;
            tbSTObject.Text = MyConvert.ToHex(index);
        }

        public int getSTSubIndex()
        {
            if (cbFixedST.Checked)
            {
                return -1;
            }
            return MyConvert.ToInt(tbSTIndex.Text);
        }

        public void setSTSubIndex(int subIndex)
        {
            cbFixedST.Checked = subIndex == -1;
            tbSTIndex.Text = MyConvert.ToHex(subIndex);
        }

        /// <summary>
        /// Returns 0 when the MT value is hidden and 1 when its text does not parse; setMaxMt
        /// treats 0 as hidden, so passing 0 through it unchecks the box.
        /// </summary>
        public uint getMaxMT()
        {
            uint mt;
            if (cbShowMT.Checked)
            {
                try
                {
                    mt = MyConvert.ToUInt(tbMaxMT.Text);
                }
                catch (Exception)
                {

                    mt = 1;
                }
            }
            else
            {
                return 0;
            }

            return mt;
        }

        public void setMaxMt(uint value)
        {
            cbShowMT.Checked = value != 0;
            tbMaxMT.Text = MyConvert.ToHex(value);
        }

        #endregion
 
        #region IGraphicalPosition Members


        public bool isShowValueAsText()
        {
            return cbText.Checked;
        }

        public void setShowValueAsText(bool value)
        {
            cbText.Checked = value;
        }

        #endregion
    }
}
