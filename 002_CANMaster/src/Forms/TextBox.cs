using System;
using System.Drawing;
using CAN.Tools;
using System.Windows.Forms;
using CAN.CANOpen;
using System.Drawing.Drawing2D;

namespace CANMaster.Forms
{
    /// <summary>
    /// Textbox
    /// </summary>
    public class TextBox : AbstractLabeledSDO, IProtectionMode, IConfiguration
    {
        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.content.SuspendLayout();
            this.SuspendLayout();
            // 
            // content
            // 
            this.content.Controls.Add(this.textBox1);
            this.content.Location = new System.Drawing.Point(150, 51);
            this.content.Size = new System.Drawing.Size(185, 20);
            // 
            // textBox1
            // 
            this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Margin = new System.Windows.Forms.Padding(18, 10, 18, 10);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(185, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // this
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Margin = new System.Windows.Forms.Padding(24, 127, 24, 127);
            this.Name = "TextBox";
            this.Size = new System.Drawing.Size(335, 71);
            this.content.ResumeLayout(false);
            this.content.PerformLayout();
            this.ResumeLayout(false);
            
        }

        private bool readOnly;
        /// <summary>
        /// Textbox 1
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;
        /// <summary>
        /// Create TextBox
        /// </summary>
        public TextBox(Node node, ObjectDirectory od) : base(node, od, true)
        {

            InitializeComponent();
            updateLabels();

            // Hovering over or focusing the field clears the persistent indication color that was
            // set by setPersistentIndicationColor, so the indication lasts only until the user
            // next touches the field.
            this.textBox1.MouseEnter += new System.EventHandler(this.restoreEvent);
            this.textBox1.GotFocus += new System.EventHandler(this.restoreEvent);
        }
        /// <summary>
        /// Handles when to restore the persistent indication color.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event data.</param>
        private void restoreEvent(Object sender,EventArgs e)
        {
            this.restorePersistentIndicationColor();
        }
        /// <summary>
        /// Updates the label description with the current object and node data
        /// </summary>
        protected override void updateLabels()
        {
            base.updateLabels();
            // A new ToolTip is created each time the labels are updated, and it shows the object
            // address for the field.
            ToolTip labaddrtip = new ToolTip();
            labaddrtip.Active = false;
            labaddrtip.SetToolTip(this.textBox1, this.getObjectAddress());
            labaddrtip.Active = true;
        }
        /// <summary>
        /// Handles the keyboard on the textbox
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Enter reads the value from the device, Enter alone writes it, and only when the
            // field is not read-only. The two tests compare the whole KeyData, so each key
            // combination matches exactly one branch.
            if(e.KeyData == (Keys.Enter | Keys.Control))
            {
                this.setState(this.updateValue());
                textBox1.SelectAll();
            }
            if (e.KeyData == Keys.Enter && isReadOnly()==false)
            {
                // setState receives the outcome of the write. SelectAll lets the next typed value
                // replace the old text without clearing it first.
                this.setState(this.writeValue());
                textBox1.SelectAll();
            }
        }
        /// <summary>
        /// Sets the general textmessage.
        /// </summary>
        /// <param name="data">The data.</param>
        public override void setUserEnteredData(SDOData data)
        {
            textBox1.Text =  getFormatedTextFromSDOData(data);
            
        }

        /// <summary>
        /// Gets an interpreted value
        /// </summary>
        /// <returns>The general unformated text</returns>
        public override SDOData getUserEnteredData()
        {

            // Commas are rewritten as points before parsing, so "1,5" and "1.5" give the same
            // value. The rewritten text also stays visible in the field.
            textBox1.Text = textBox1.Text.Replace(",", ".");
            return getSDODataFromText(textBox1.Text);
        }

        /// <summary>
        /// Sets the persistent indication color.
        /// </summary>
        /// <param name="color">The color.</param>
        public override void setPersistentIndicationColor(Color color)
        {
            textBox1.ForeColor = color;
        }

        /// <summary>
        /// Restores the persistent indication color.
        /// </summary>
        public override void restorePersistentIndicationColor()
        {
            textBox1.ForeColor = SystemColors.ControlText;
        }

        /// <summary>
        /// Sets the temporary indication color.
        /// </summary>
        /// <param name="color">The color.</param>
        public override void setTemporaryIndicationColor(Color color)
        {
            this.textBox1.BackColor = color;
        }

        /// <summary>
        /// Restores the temporary indication color.
        /// </summary>
        public override void restoreTemporaryIndicationColor()
        {
            // The back color also shows whether the field is editable: white when it is, the
            // control default when it is read-only. setReadOnly calls this so the color follows
            // the flag.
            if (isReadOnly() == false)
            {
                textBox1.BackColor = Color.White;
            }
            else
            {
                textBox1.BackColor = Control.DefaultBackColor;
            }
            
        }

        public bool isReadOnly()
        {
            return readOnly;
        }

        public void setReadOnly(bool readOnly)
        {
            // Setting the flag alone does not change what Enter does; textBox1_KeyDown checks
            // isReadOnly on every key press.
            this.readOnly = readOnly;
            restoreTemporaryIndicationColor();
        }
    }

    //------------------------------Factory-----------------------

    /// <summary>
    /// Textbox Factory
    /// </summary>
    public class TextBoxFactory : AbstractObjectFactory
    {
        /// <summary>
        /// Gets the XML name.
        /// </summary>
        /// <returns>XML name</returns>
        public override string getXmlNodeName()
        {

            // This name is the XML node name under which the factory is found, so changing it
            // affects stored panels that use the old name.
            return "SDOTextBox";
        }
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <returns>Description text</returns>
        public override string getDescription()
        {
            return "Sets Or Gets A Value";
        }
        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns>Title text</returns>
        public override string getTitle()
        {
            return "Simple SDO Field";
        }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        /// <returns>Name of the group</returns>
        public override string getGroupName()
        {
            return "SDO";
        }
        /// <summary>
        /// Creates a object
        /// </summary>
        /// <returns>A canopen object</returns>
        public override Control createObject(Node node, ObjectDirectory od)
        {
            global::CANMaster.Forms.TextBox textbox = new TextBox(node, od);
            
            return textbox;
        }
        /// <summary>
        /// Check if the specified type is this type
        /// </summary>
        /// <param name="control">The control to check</param>
        /// <returns>True if that is my type</returns>
        public override bool isMyType(Control control)
        {
            // IsAssignableFrom means subclasses of TextBox are also claimed by this factory.
            return typeof(global::CANMaster.Forms.TextBox).IsAssignableFrom(control.GetType());
        }

    }
}
