/*
 * Provides a panel for choosing one object-directory entry by index and subindex, and for picking
 * how its value is written and read. Index and subindex live as hex text in two text boxes.
 * Editing them, and calls to setIndex, setSubIndex and refreshOd, refreshes a status label with
 * the entry's name from the current directory. Picking an entry from the drop-down fills both
 * boxes and, for 1, 2 or 4 byte entries, the write width. Write width and read type are kept only
 * as combo positions, so the constructor's item order must match the getters and setters.
 */
namespace CANMaster.Forms.Editors
{
    using CAN.CANOpen;
    using System;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class SDOBaseEditor : UserControl, ISDOConfiguration, IConfiguration, IObjectDictionary, IFunctionality
    {
        private ComboBox comboBox1;
        private ComboBox cbWriteLen;
        private ComboBox cbReadType;
        /// <summary>
        /// Directory passed to the last refreshOd call. It may be null, in which case name lookups
        /// in updateLabels fail silently.
        /// </summary>
        private ObjectDirectory od;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox tbIndex;
        private Label label2;
        private TextBox tbSubIndex;
        private Label label3;

        public SDOBaseEditor()
        {
            this.InitializeComponent();
            // Positions 0 to 4 here mean 8, 16 and 32 bit unsigned, single float and double float,
            // as getWriteLenght and setWriteLength assume.
            this.cbWriteLen.Items.Clear();
            this.cbWriteLen.Items.Add("Writetype unsigned 8 Bit");
            this.cbWriteLen.Items.Add("Writetype unsigned 16 Bit");
            this.cbWriteLen.Items.Add("Writetype unsigned 32 Bit");
            this.cbWriteLen.Items.Add("Writetype Single Float");
            this.cbWriteLen.Items.Add("Writetype Double Float");
            // Positions 0 to 5 must stay aligned with getReadType and setReadType.
            this.cbReadType.Items.Clear();
            this.cbReadType.Items.Add("Read Value As Unsigned Decimal");
            this.cbReadType.Items.Add("Read Value As Signed Decimal");
            this.cbReadType.Items.Add("Read Value As Unsigned Hex");
            this.cbReadType.Items.Add("Read Value As Single Float");
            this.cbReadType.Items.Add("Read Value As Double Float");
            this.cbReadType.Items.Add("Read Value As String");
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comboBox1.SelectedItem != null)
            {
                // Setting the text boxes raises TextChanged, which refreshes the status label
                // through updateLabels.
                this.tbIndex.Text = MyConvert.ToHex(((ObjectDirectoryEntry) this.comboBox1.SelectedItem).index);
                this.tbSubIndex.Text = MyConvert.ToHex(((ObjectDirectoryEntry) this.comboBox1.SelectedItem).subIndex);
                // dataLenght is matched as a byte count: 1, 2 and 4 select 8, 16 and 32 bit. Any
                // other length leaves the current write width unchanged.
                switch (((ObjectDirectoryEntry) this.comboBox1.SelectedItem).dataLenght)
                {
                    case 1:
                        this.cbWriteLen.SelectedIndex = 0;
                        break;

                    case 2:
                        this.cbWriteLen.SelectedIndex = 1;
                        break;

                    case 4:
                        this.cbWriteLen.SelectedIndex = 2;
                        break;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public int getIndex()
        {
            try
            {
                // Any exception from the conversion yields -1 instead of propagating.
                return MyConvert.ToInt(this.tbIndex.Text);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public ObjectDirectory getUsedOd()
        {
            return this.od;
        }

        /// <summary>
        /// Returns the width in bits. Single float uses 0x21 (33) so it stays distinct from 32-bit
        /// unsigned, and double float uses 0x40 (64). With nothing selected, position -1 falls
        /// through to 32.
        /// </summary>
        public int getWriteLenght()
        {
            switch (this.cbWriteLen.SelectedIndex)
            {
                case 0:
                    return 8;

                case 1:
                    return 0x10;

                case 2:
                    return 0x20;

                case 3:
                    return 0x21;

                case 4:
                    return 0x40;
            }
            return 0x20;
        }

        public int getSubIndex()
        {
            try
            {
                return MyConvert.ToInt(this.tbSubIndex.Text);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Position 5 and an empty selection (-1) both map to String.
        /// </summary>
        public ReadTypeEnum getReadType()
        {
            switch (this.cbReadType.SelectedIndex)
            {
                case 0:
                    return ReadTypeEnum.Unsigned;

                case 1:
                    return ReadTypeEnum.Signed;

                case 2:
                    return ReadTypeEnum.Hex;

                case 3:
                    return ReadTypeEnum.SingleFloat;

                case 4:
                    return ReadTypeEnum.DoubleFloat;
            }
            return ReadTypeEnum.String;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbIndex = new TextBox();
            this.label2 = new Label();
            this.tbSubIndex = new TextBox();
            this.label3 = new Label();
            this.comboBox1 = new ComboBox();
            this.cbWriteLen = new ComboBox();
            this.cbReadType = new ComboBox();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 11);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x26, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Object";
            this.tbIndex.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbIndex.Location = new Point(0x59, 8);
            this.tbIndex.Name = "tbIndex";
            this.tbIndex.Size = new Size(0x144, 20);
            this.tbIndex.TabIndex = 2;
            this.tbIndex.TextChanged += new EventHandler(this.updateLabels);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 0x25);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x21, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Index";
            this.tbSubIndex.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbSubIndex.Location = new Point(0x59, 0x22);
            this.tbSubIndex.Name = "tbSubIndex";
            this.tbSubIndex.Size = new Size(0x144, 20);
            this.tbSubIndex.TabIndex = 4;
            this.tbSubIndex.TextChanged += new EventHandler(this.updateLabels);
            this.label3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label3.Location = new Point(3, 0x8a);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x19a, 0x34);
            this.label3.TabIndex = 6;
            this.label3.Text = "Selected Object:";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            this.comboBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(6, 60);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(0x197, 0x15);
            this.comboBox1.TabIndex = 7;
            this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
            this.cbWriteLen.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbWriteLen.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbWriteLen.FormattingEnabled = true;
            this.cbWriteLen.Location = new Point(6, 0x57);
            this.cbWriteLen.Name = "cbWriteLen";
            this.cbWriteLen.Size = new Size(0x197, 0x15);
            this.cbWriteLen.TabIndex = 8;
            this.cbReadType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbReadType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbReadType.FormattingEnabled = true;
            this.cbReadType.Location = new Point(6, 0x72);
            this.cbReadType.Name = "cbReadType";
            this.cbReadType.Size = new Size(0x197, 0x15);
            this.cbReadType.TabIndex = 9;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.label1);
            base.Controls.Add(this.cbReadType);
            base.Controls.Add(this.tbIndex);
            base.Controls.Add(this.cbWriteLen);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.tbSubIndex);
            base.Controls.Add(this.comboBox1);
            base.Name = "SDOBaseEditor";
            base.Size = new Size(0x1a0, 0xc5);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        public void refreshOd(ObjectDirectory od)
        {
            this.od = od;
            this.comboBox1.Items.Clear();
            this.comboBox1.SelectedIndex = -1;
            if (od != null)
            {
                // Every entry the traversal visits is added in visiting order; the callback
                // returns false for each one.
                od.traversObjectDirecory(delegate (ObjectDirectoryEntry entry) {
                    this.comboBox1.Items.Add(entry);
                    return false;
                });
                this.comboBox1.Text = "Select An Object ...";
            }
            else
            {
                this.comboBox1.Text = "No Available Object Directory";
            }
            // The text boxes keep their contents, so the label is recomputed against the new
            // directory.
            this.updateLabels(null, null);
        }

        public void setIndex(int index)
        {
            this.tbIndex.Text = MyConvert.ToHex(index);
            // TextChanged fires only when the text actually differs, so this explicit call still
            // refreshes the label when the same index is set again.
            this.updateLabels(null, null);
        }

        public void setReadType(ReadTypeEnum readtype)
        {
            ReadTypeEnum type = readtype;
            if (type == ReadTypeEnum.Unsigned)
            {
                this.cbReadType.SelectedIndex = 0;
            }
            else if (type == ReadTypeEnum.Signed)
            {
                this.cbReadType.SelectedIndex = 1;
            }
            else if (type == ReadTypeEnum.Hex)
            {
                this.cbReadType.SelectedIndex = 2;
            }
            else if (type == ReadTypeEnum.SingleFloat)
            {
                this.cbReadType.SelectedIndex = 3;
            }
            else if (type == ReadTypeEnum.DoubleFloat)
            {
                this.cbReadType.SelectedIndex = 4;
            }
            else
            {
                this.cbReadType.SelectedIndex = 5;
            }
        }

        public void setSubIndex(int subIndex)
        {
            this.tbSubIndex.Text = MyConvert.ToHex(subIndex);
            this.updateLabels(null, null);
        }

        /// <summary>
        /// Inverse of getWriteLenght: 0x20 and any unrecognised width select 32-bit unsigned.
        /// </summary>
        public void setWriteLength(int length)
        {
            switch (length)
            {
                case 8:
                    this.cbWriteLen.SelectedIndex = 0;
                    break;

                case 0x10:
                    this.cbWriteLen.SelectedIndex = 1;
                    break;

                case 0x21:
                    this.cbWriteLen.SelectedIndex = 3;
                    break;

                case 0x40:
                    this.cbWriteLen.SelectedIndex = 4;
                    break;

                default:
                    this.cbWriteLen.SelectedIndex = 2;
                    break;
            }
        }

        private void updateLabels(object sender, EventArgs e)
        {
            try
            {
                // Set first so that a conversion failure on either text box leaves this message in
                // place.
                this.label3.Text = "Wrong Values";
                int index = MyConvert.ToInt(this.tbIndex.Text);
                int subIndex = MyConvert.ToInt(this.tbSubIndex.Text);
                this.label3.Text = "Selected Object: " + MyConvert.ToHex(index) + "-" + MyConvert.ToHex(subIndex);
                // If od is null or the lookup throws, the catch below leaves the label showing the
                // index line without a name.
                ObjectDirectoryParentEntry parent = this.od.getObject(index);
                ObjectDirectoryEntry entry = parent;
                // Subindex 0 names the parent entry itself; subindex 2, for example, shows the
                // name of that object's sub-entry 2.
                if (subIndex != 0)
                {
                    entry = parent.getSubObject(subIndex);
                }
                this.label3.Text = this.label3.Text + "\r\n" + entry.name;
            }
            catch (Exception)
            {
            }
        }
    }
}
