/*
 * An input field that sends a number as one extended CAN frame when Enter is pressed in its text
 * box. A 64-bit byte mask forms a template for the eight data bytes. Each 0xFF byte is a slot
 * filled with successive bytes of the typed value, and every other byte is sent exactly as it
 * appears in the mask. The CAN id, mask and description come from setters. The label methods lay
 * out a left label, a top label and the text box inside the control's current size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CAN;

namespace CANMaster.Forms
{
    public class J1939WriteField : ComponentBase, ICobIdFilter, IObjectLabel, IJ1939WriteSetup, IConfiguration
    {/// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Selects which label's text getDescription returns; setTopLabeled also uses it to show or
        /// hide lbTop.
        /// </summary>
        private bool topLabeled = true;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbValue = new System.Windows.Forms.TextBox();
            this.lbLeft = new System.Windows.Forms.Label();
            this.lbTop = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tbValue
            // 
            this.tbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbValue.Location = new System.Drawing.Point(115, 47);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(174, 20);
            this.tbValue.TabIndex = 3;
            this.tbValue.Text = "0";
            this.tbValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbValue_KeyPress);
            // 
            // lbLeft
            // 
            this.lbLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbLeft.Location = new System.Drawing.Point(4, 46);
            this.lbLeft.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbLeft.Name = "lbLeft";
            this.lbLeft.Size = new System.Drawing.Size(104, 20);
            this.lbLeft.TabIndex = 4;
            this.lbLeft.Text = "Description";
            this.lbLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbTop
            // 
            this.lbTop.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbTop.Location = new System.Drawing.Point(115, 0);
            this.lbTop.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbTop.Name = "lbTop";
            this.lbTop.Size = new System.Drawing.Size(174, 44);
            this.lbTop.TabIndex = 5;
            this.lbTop.Text = "Description";
            this.lbTop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // J1939WriteField
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.lbTop);
            this.Controls.Add(this.lbLeft);
            this.Controls.Add(this.tbValue);
            this.Name = "J1939WriteField";
            this.Size = new System.Drawing.Size(289, 67);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.Label lbLeft;
        private System.Windows.Forms.Label lbTop;

        public J1939WriteField(CANBoard board)
        {
            this.board = board;
            InitializeComponent();
        }
        private CANBoard board;
        private int senderCobID = 0;
        /// <summary>
        /// Byte template for the frame: 0xFF bytes are value slots, others are constant bytes. With
        /// the default 0, every frame carries eight zero bytes and none of the value.
        /// </summary>
        private UInt64 usedByteMask = 0;

        private void tbValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 0x0D is the carriage return that the Enter key produces.
            if (e.KeyChar == 0x0D)
            {
                // +senderID
                CANFrame frame = new CANFrame();
                //+data
                UInt64 fieldData = 0;
                UInt64 msgData = 0;
                try
                {
                    // Only decimal text parses. Empty, non-numeric or out-of-range input sends
                    // nothing and turns the text purple, as a wrong value in the SDO fields.
                    fieldData = Convert.ToUInt64(tbValue.Text);
                }
                catch
                {
                    tbValue.ForeColor = Color.Purple;
                    return;
                }
                // A successful parse restores the normal text colour after an earlier purple
                // error.
                tbValue.ForeColor = SystemColors.ControlText;
                // BitConverter follows the machine's byte order. On a little-endian machine index
                // 0 is the lowest byte, so the mask 0xFFFFFFFFFFFFFF02 puts 0x02 in data[0].
                byte[] mask = BitConverter.GetBytes(usedByteMask);
                byte[] msg = BitConverter.GetBytes(fieldData);
                // j counts value bytes used, so slots take the value's bytes from the lowest
                // upward. Example with the mask above and input 300 (0x12C): data is 02 2C 01 00
                // 00 00 00 00. With seven slots, the value's highest byte is never sent.
                int j = 0;
                for (int i = 0; i < 8; i++)
                {
                    if (mask[i] == 0xFF)
                    {
                        frame.data[i] = msg[j];
                        j++;
                    }
                    else
                    {
                        frame.data[i] = mask[i];
                    }
                }

                frame.cobId = senderCobID;
                // The frame always has eight data bytes and a 29-bit extended id, whatever the
                // mask.
                frame.length = 8;
                frame.extendedFrame = true;
                board.sendObject(frame);
            }
        }

        #region ICobIdFilter Members

        public int getCobId()
        {
            return senderCobID;
        }

        public void setCobId(int cobId)
        {
            this.senderCobID = cobId;
        }

        #endregion

        #region IObjectLabel Members

        public bool isTopLabeled()
        {
            return topLabeled;
        }

        /// <summary>
        /// Hiding lbTop leaves the other controls in place; it only realigns lbTop to the right of
        /// the left label.
        /// </summary>
        public void setTopLabeled(bool value)
        {
            topLabeled = value;

            lbTop.Visible = value;

            lbTop.Top = 0;
            lbTop.Left = lbLeft.Width;
            lbTop.Width = this.Width - lbLeft.Width;

        }

        public int getLeftLabel()
        {
            return lbLeft.Width;
        }

        /// <summary>
        /// Lays out the whole control around the new width. The left label sits beside the text
        /// box, the text box fills the remaining width, and lbTop fills the area above the text
        /// box.
        /// </summary>
        public void setLeftLabel(int size)
        {
            lbLeft.Width = size;

            lbLeft.Left = 0;
            lbLeft.Top = tbValue.Top - 1;
            lbLeft.Height = Height - tbValue.Top;

            tbValue.Left = lbLeft.Width;
            tbValue.Width = Width - lbLeft.Width;

            lbTop.Top = 0;
            lbTop.Left = lbLeft.Width;
            lbTop.Width = this.Width - lbLeft.Width;
            lbTop.Height = this.Height - tbValue.Height;

        }

        #endregion

        #region IJ1939WriteSetup Members

        public string getDescription()
        {
            if (topLabeled)
            {
                return lbTop.Text;
            }
            else
            {
                return lbLeft.Text;
            }
        }

        /// <summary>
        /// Both labels get the text, so switching between top and left labelling shows the same
        /// description.
        /// </summary>
        public void setDescription(string pgnDescription)
        {
            lbLeft.Text = pgnDescription;
            lbTop.Text = pgnDescription;
        }

        public ulong getSetMask()
        {
            return usedByteMask;
        }

        public void setSetMask(ulong byteMask)
        {
            this.usedByteMask = byteMask;
        }

        #endregion

        #region IHelp Members

        /// <summary>
        /// The help text is fixed; any text passed in is ignored.
        /// </summary>
        public void setHelpText(string helpText)
        {
            //no support
        }

        public string getHelpText()
        {
            return "Set Byte Maks 0xFFFFFFFFFFFFFF02 sends a CAN Frame starting with 0x02. Bytes with FF are filled with the field value";
        }

        #endregion
    }
}
