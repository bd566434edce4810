/*
 * Draws a mapped SDO value as a pie or a bar, splitting the raw value into a single-turn part (ST)
 * and a multi-turn part (MT) shown in a text label. The Update checkbox switches a 200 ms timer.
 * Each tick calls updateValue, which may first read the ST resolution from a second object entry
 * and then defers to the base class. On any failure the state is set and the checkbox cleared,
 * which also stops the timer through its CheckedChanged handler. setUserEnteredData turns a value
 * into the fraction showValue, and the Paint handler draws that fraction with the fill color.
 * SDOGraphicFactory creates the control and also recognises its subclasses.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CAN.CANOpen;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.ComponentModel;


namespace CANMaster.Forms
{
    public class SDOGraphic : AbstractMappedSDO, IGraphicalPosition, IConfiguration
    {
        private Label label1;
        private CheckBox checkBox1;
        private Timer timer1;
        private IContainer components;
        /// <summary>
        /// Zero means the pie or bar shows the ST fraction. Any other value makes it show MT
        /// divided by this maximum.
        /// </summary>
        private uint multiTurnMaxValue;
        /// <summary>
        /// When this and stSubIndex are both -1, fixedStResolution is used; otherwise each update
        /// reads the resolution from this entry into dynamicStResolution.
        /// </summary>
        private int stIndex = -1;
        private int stSubIndex = -1;
        private Color color;
        /// <summary>
        /// Fraction drawn by the Paint handler: 1.0 is a full pie or bar, and negative values draw
        /// the other way.
        /// </summary>
        private double showValue;
        private bool pie = true;
        private uint fixedStResolution = 1;
        private bool showText = true;
        private uint dynamicStResolution;
        /// <summary>
        /// A single ToolTip reused by updateLabels, so repeated calls replace its text instead of
        /// adding tooltips.
        /// </summary>
        private ToolTip objectinfo = new ToolTip();


        public SDOGraphic(Node node, ObjectDirectory od)
            : base(node, od)
        {
            showValue = 0;
            InitializeComponent();
            DoubleBuffered = true;
            MouseEnter += new EventHandler(restoreEvent);
        }

        /// <summary>
        /// Entering the control with the mouse resets the fill to the default DarkBlue.
        /// </summary>
        private void restoreEvent(object sender, EventArgs e)
        {
            restorePersistentIndicationColor();
        }

        protected override void updateLabels()
        {
            // Every call sets the text on the same ToolTip.
            ToolTip toolTip = objectinfo;
            toolTip.SetToolTip(this, getObjectName() + "\r\n" + getObjectAddress());
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            checkBox1 = new CheckBox();
            label1 = new Label();
            timer1 = new Timer(components);
            SuspendLayout();
            // 
            // checkBox1
            // 
            checkBox1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            checkBox1.AutoSize = true;
            checkBox1.Location = new Point(120, 140);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(61, 17);
            checkBox1.TabIndex = 0;
            checkBox1.Text = "Update";
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.CheckedChanged += new EventHandler(checkBox1_CheckedChanged);
            // 
            // label1
            // 
            label1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right;
            label1.Location = new Point(3, 133);
            label1.Name = "label1";
            label1.Size = new Size(111, 28);
            label1.TabIndex = 1;
            label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // timer1
            // 
            timer1.Interval = 200;
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // SDOGraphic
            // 
            AutoScaleDimensions = new SizeF(6, 13);
            Controls.Add(label1);
            Controls.Add(checkBox1);
            Name = "SDOGraphic";
            Size = new Size(184, 164);
            Paint += new PaintEventHandler(SDOChart_Paint);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private void timer1_Tick(object sender, EventArgs e)
        {
            UpdateResult result = updateValue();
            // Clearing the checkbox stops polling through checkBox1_CheckedChanged, so one failed
            // read ends automatic updates until the user checks Update again.
            if (result != UpdateResult.Sucsess)
            {
                setState(result);
                checkBox1.Checked = false;
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            timer1.Enabled = checkBox1.Checked;
        }


        private void SDOChart_Paint(object sender, PaintEventArgs e)
        {
            // A disabled control keeps only its background.
            if (!Enabled) return;
            Color fillColor = color;
            Color fillColor2;
            // The gradient starts black for negative values and white otherwise, and always ends
            // in the fill color.
            if (showValue < 0)
                fillColor2 = Color.Black;
            else
                fillColor2 = Color.White;
            int w = Width;
            int h;
            // With the text label shown, the drawing stops 5 pixels above it so the two do not
            // overlap.
            if (showText == true)
                h = label1.Top - 5;
            else
                h = Height;
            if (pie)
            {
                // The pie uses a square of side min(width, height). It starts at -90 degrees
                // (twelve o'clock) and sweeps showValue × 360, so 0.25 fills the quarter up to
                // three o'clock.
                if (w > h)
                    w = h;
                using (LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(w, w), fillColor2, fillColor))
                    e.Graphics.FillPie(brush, new System.Drawing.Rectangle(0, 0, w, w), -90, (float)showValue * 360);
            }
            else
            {
                // Signed values grow from a centre line. With w=184 and showValue -0.5, the bar
                // starts at (1-0.5)×184/2 = 46 and is 46 wide, ending at the centre, 92.
                if (getReadType() == ReadTypeEnum.Signed)
                {
                    if (showValue != 0)
                    {
                        if (showValue < 0)
                        {
                            using (LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(0, h), fillColor2, fillColor))
                                e.Graphics.FillRectangle(brush, new System.Drawing.Rectangle((int)((1 + showValue) * w / 2), 0, (int)(-showValue / 2 * w), h));
                        }
                        else
                        {
                            using (LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(0, h), fillColor2, fillColor))
                                e.Graphics.FillRectangle(brush, new System.Drawing.Rectangle((int)(w / 2), 0, (int)(showValue / 2 * w), h));
                        }
                    }
                    e.Graphics.DrawLine(Pens.Black, (w - 1) / 2, 0, (w - 1) / 2, h - 1);
                }
                else
                {
                    // Unsigned bars grow from the left edge, with width showValue × w.
                    using (LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(0, h), fillColor2, fillColor))
                        e.Graphics.FillRectangle(brush, new System.Drawing.Rectangle(0, 0, (int)(showValue * w), h));
                }
            }
        }



        /// <summary>
        /// A new SDO object is made on the node's board for each poll. On a failed resolution read
        /// the base update is skipped, so the shown value stays unchanged. A timeout maps to
        /// Timeout and any other SDOException maps to Failed.
        /// </summary>
        public override UpdateResult updateValue()
        {
            if (stIndex != -1 && stSubIndex != -1)
            {
                SDO sdo = new SDO(node.board);
                try
                {
                    dynamicStResolution = sdo.getData(node.id, stIndex, stSubIndex).getInt();
                }
                catch (SDOException e)
                {
                    if (e.IsTimeout)
                        return UpdateResult.Timeout;
                    return UpdateResult.Failed;
                }

            }
            return base.updateValue();
        }

        /// <summary>
        /// Persistent indication changes the fill color used by the Paint handler. Temporary
        /// indication only changes the background.
        /// </summary>
        public override void setPersistentIndicationColor(Color color)
        {
            this.color = color;
            this.Invalidate();
        }

        public override void restorePersistentIndicationColor()
        {
            this.color = Color.DarkBlue;
            this.Invalidate();
        }

        public override void setTemporaryIndicationColor(Color color)
        {
            this.BackColor = color;
        }

        public override void restoreTemporaryIndicationColor()
        {
            this.BackColor = SystemColors.Control;
        }

        /// <summary>
        /// Returns a new, empty SDOData regardless of what is shown.
        /// </summary>
        public override SDOData getUserEnteredData()
        {
            return new SDOData();
        }

        /// <summary>
        /// Null data is ignored. The read type decides whether the value is decoded as signed or
        /// unsigned.
        /// </summary>
        public override void setUserEnteredData(SDOData data)
        {
            if (data != null)
            {
                long l;
                if (getReadType() == ReadTypeEnum.Signed)
                    l = data.getSInt();
                else
                    l = data.getInt();
                // Example with fixedStResolution 4096 and l = 10000: ST = 1808 and MT = 2. With no
                // MT maximum, showValue is 1808/4096 ≈ 0.44. With a maximum of 16 it is 2/16 =
                // 0.125. In C# a negative l gives a negative remainder, so the result draws in
                // reverse.
                if (stIndex == -1 && stSubIndex == -1)
                {
                    if (multiTurnMaxValue == 0)
                    {//Assume ST only!
                        long st = l % fixedStResolution;
                        long mt = l / fixedStResolution;
                        showValue = (double)st / (double)fixedStResolution;
                        // Only this branch resets the fill to Blue. The other branches keep the
                        // current color.
                        color = Color.Blue;
                        Invalidate();
                        label1.Text = "ST: " + st + "\r\nMT: " + mt;
                    }
                    else
                    {//Assume full word!
                        long st = l % fixedStResolution;
                        long mt = l / fixedStResolution;
                        showValue = (double)mt / (double)multiTurnMaxValue;
                        Invalidate();
                        label1.Text = "ST: " + st + "\r\nMT: " + mt;
                    }
                }
                else
                {
                    // While the resolution read from the device is zero, the value is ignored and
                    // the previous drawing and text stay as they were.
                    if (dynamicStResolution != 0)
                    {
                        if (multiTurnMaxValue == 0)
                        {//Assume ST only!
                            long st = l % dynamicStResolution;
                            long mt = l / dynamicStResolution;
                            showValue = (double)st / (double)dynamicStResolution;
                            Invalidate();
                            label1.Text = "ST: " + st + "\r\nMT: " + mt;
                        }
                        else
                        {//Assume full word!
                            long st = l % dynamicStResolution;
                            long mt = l / dynamicStResolution;
                            showValue = (double)mt / (double)multiTurnMaxValue;
                            Invalidate();
                            label1.Text = "ST: " + st + "\r\nMT: " + mt;
                        }
                    }
                }
            }
        }




        public bool isPieType()
        {
            return pie;
        }

        public void setPieType(bool type)
        {
            // Repaints at once. The ST, MT and index setters below only take effect on the next
            // value or update.
            pie = type;
            Invalidate();
        }

        public uint getFixedST()
        {
            return fixedStResolution;
        }

        public void setFixedST(uint value)
        {
            fixedStResolution = value;
        }

        public int getSTIndex()
        {
            return stIndex;
        }

        public void setSTIndex(int index)
        {
            stIndex = index;
        }

        public int getSTSubIndex()
        {
            return stSubIndex;
        }

        public void setSTSubIndex(int subIndex)
        {
            stSubIndex = subIndex;
        }

        public uint getMaxMT()
        {
            return multiTurnMaxValue;
        }

        public void setMaxMt(uint value)
        {
            multiTurnMaxValue = value;
        }

        public bool isShowValueAsText()
        {
            return showText;
        }

        public void setShowValueAsText(bool value)
        {
            // Hiding the label makes the next paint use the full control height for the drawing.
            showText = value;
            label1.Visible = value;
        }
    }

    /// <summary>
    /// This class creates instances of <c>SDOGraphic</c>.
    /// </summary>
    public class SDOGraphicFactory : AbstractObjectFactory
    {
        public override string getXmlNodeName()
        {
            return "SDOGraphic";
        }

        public override string getDescription()
        {
            return "Shows A Value As A Pie Or A Bar";
        }

        public override string getTitle()
        {
            return "Graphical Representation";
        }

        public override string getGroupName()
        {
            return "SDO";
        }

        public override Control createObject(Node node, ObjectDirectory od)
        {
            return new SDOGraphic(node, od);
        }

        public override bool isMyType(Control control)
        {
            // Also claims subclasses of SDOGraphic, unlike the exact type check in
            // PDOListenerFactory.
            return (typeof(SDOGraphic).IsAssignableFrom(control.GetType()));
        }
    }
}
