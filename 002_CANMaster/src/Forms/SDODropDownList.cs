/*
 * Lets the user pick a value by its text: setDictionary fills the combo box and a parallel list of
 * raw values, and the selected index links the two. A committed choice calls writeValue and
 * Ctrl+Enter calls updateValue, each passing the result to setState for colouring.
 * getUserEnteredData and setUserEnteredData translate between the selection and SDOData. The
 * factory at the end creates the control for a node and its object directory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster.Forms
{
    /// <summary>
    /// Shows the value of its object as the text the value table gives it. Choosing a text writes
    /// its value; Ctrl+Enter reads the value from the node.
    /// </summary>
    public class SDODropDownList : AbstractLabeledSDO, IValueAssignement, IConfiguration
    {
        private ComboBox cbValues;
        /// <summary>
        /// Held as passed to setDictionary, so later edits to that dictionary change what
        /// getDictionary returns but not the items shown.
        /// </summary>
        private Dictionary<uint, string> dictionary = new Dictionary<uint, string>();
        /// <summary>
        /// The values in the order of the combo box items.
        /// </summary>
        private List<uint> values = new List<uint>();

        public SDODropDownList(Node node, ObjectDirectory od) : base(node, od, true)
        {
            InitializeComponent();
            updateLabels();
        }

        private void InitializeComponent()
        {
            this.cbValues = new ComboBox();
            this.content.SuspendLayout();
            this.SuspendLayout();
            // 
            // content
            // 
            this.content.Controls.Add(this.cbValues);
            this.content.Location = new Point(150, 51);
            this.content.Size = new Size(185, 21);
            // 
            // cbValues
            // 
            this.cbValues.Dock = DockStyle.Fill;
            this.cbValues.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbValues.Name = "cbValues";
            this.cbValues.TabIndex = 0;
            this.cbValues.SelectionChangeCommitted += new EventHandler(this.cbValues_SelectionChangeCommitted);
            this.cbValues.KeyDown += new KeyEventHandler(this.cbValues_KeyDown);
            // 
            // SDODropDownList
            // 
            this.Name = "SDODropDownList";
            this.Size = new Size(335, 72);
            this.content.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void cbValues_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectionChangeCommitted fires only for a choice made by the user, so setting
            // SelectedIndex in code never triggers a write.
            this.setState(this.writeValue());
        }

        private void cbValues_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData must be exactly Ctrl+Enter; Enter alone does nothing here.
            if (e.KeyData == (Keys.Enter | Keys.Control))
            {
                this.setState(this.updateValue());
            }
        }

        /// <summary>
        /// Selects the text of the value; a value missing from the table, or null, clears the
        /// selection.
        /// </summary>
        public override void setUserEnteredData(SDOData data)
        {
            if (data == null)
            {
                cbValues.SelectedIndex = -1;
                return;
            }
            // IndexOf returns -1 for a value not in the list, and index -1 is what clears the
            // selection.
            cbValues.SelectedIndex = values.IndexOf(data.getInt());
        }

        /// <summary>
        /// The value of the chosen text in the write length; empty when nothing is chosen.
        /// </summary>
        public override SDOData getUserEnteredData()
        {
            if (cbValues.SelectedIndex < 0)
            {
                return new SDOData();
            }
            // The raw value goes through its decimal text; a choice whose value is 5 passes "5" to
            // getSDODataFromText.
            return getSDODataFromText(values[cbValues.SelectedIndex].ToString());
        }

        public Dictionary<uint, string> getDictionary()
        {
            return dictionary;
        }

        public void setDictionary(Dictionary<uint, string> dictionary)
        {
            this.dictionary = dictionary;
            // Both lists are cleared and refilled in one loop in the dictionary's enumeration
            // order, so position i of values always belongs to item i.
            values.Clear();
            cbValues.Items.Clear();
            foreach (KeyValuePair<uint, string> pair in dictionary)
            {
                values.Add(pair.Key);
                cbValues.Items.Add(pair.Value);
            }
        }

        /// <summary>
        /// Persistent indication colours the text and temporary indication the background, so both
        /// can show at once.
        /// </summary>
        public override void setPersistentIndicationColor(Color color)
        {
            cbValues.ForeColor = color;
        }

        public override void restorePersistentIndicationColor()
        {
            cbValues.ForeColor = SystemColors.ControlText;
        }

        public override void setTemporaryIndicationColor(Color color)
        {
            cbValues.BackColor = color;
        }

        public override void restoreTemporaryIndicationColor()
        {
            cbValues.BackColor = Color.White;
        }
    }

    /// <summary>
    /// Factory for SDODropDownList controls, listed under the SDO group.
    /// </summary>
    public class SDODropDownListFactory : AbstractObjectFactory
    {
        public override string getXmlNodeName()
        {
            return "SDODropDownList";
        }

        public override string getDescription()
        {
            return "Sets Or Gets A Value From A List";
        }

        public override string getTitle()
        {
            return "SDO Drop Down List";
        }

        public override string getGroupName()
        {
            return "SDO";
        }

        public override Control createObject(Node node, ObjectDirectory od)
        {
            return new SDODropDownList(node, od);
        }

        public override bool isMyType(Control control)
        {
            return typeof(SDODropDownList).Equals(control.GetType());
        }
    }
}
