/*
 * A label bound to one object through its base class, which supplies the node, the index and
 * sub-index, the object name and address, and the formatter `getFormatedTextFromSDOData`. Values
 * reach the label from an SDO read in `updateValue` or from a plain number in
 * `updateValueOffline`, and both pass through the same formatter. The indication overrides put
 * persistent colors on the text and temporary ones on the background, so both can show at once.
 * `UnitLabelFactory` registers it under the "UnitLabel" node name in the SDO group.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster.Forms
{
    /// <summary>
    /// Shows the value of its object as a label. Read All reads it from the node; a DCF import
    /// sets it offline through updateValueOffline. It takes no user input, so it never writes.
    /// </summary>
    public class UnitLabel : AbstractSDO, IObjectFunctionality, IConfiguration
    {
        private Label lbValue;
        private ToolTip objectinfo = new ToolTip();

        public UnitLabel(Node node, ObjectDirectory od) : base(node, od)
        {
            InitializeComponent();
            // `updateLabels` runs after `InitializeComponent` because it attaches the tooltip to
            // `lbValue`, which exists only from then on.
            updateLabels();
        }

        private void InitializeComponent()
        {
            this.lbValue = new Label();
            this.SuspendLayout();
            // 
            // lbValue
            // 
            this.lbValue.Dock = DockStyle.Fill;
            this.lbValue.Name = "lbValue";
            this.lbValue.Text = "-";
            this.lbValue.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // UnitLabel
            // 
            this.Controls.Add(this.lbValue);
            this.Name = "UnitLabel";
            this.Size = new Size(100, 20);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The tooltip names the object and its address.
        /// </summary>
        protected override void updateLabels()
        {
            ToolTip tooltip = objectinfo;
            tooltip.SetToolTip(this.lbValue, getObjectName() + "\r\n" + getObjectAddress());
        }

        /// <summary>
        /// Shows a value that did not come from the node, formatted by the read type.
        /// </summary>
        public void updateValueOffline(uint value)
        {
            lbValue.Text = getFormatedTextFromSDOData(new SDOData(value));
        }

        public UpdateResult updateValue()
        {
            SDO sdo = new SDO(node.board);
            try
            {
                lbValue.Text = getFormatedTextFromSDOData(sdo.getData(node.id, getIndex(), getSubIndex()));
                return UpdateResult.Done;
            }
            catch (SDOException ex)
            {
                // On any SDO error the label falls back to "-", its initial text, so no stale
                // value stays visible. The returned result still tells a timeout apart from other
                // failures.
                lbValue.Text = "-";
                if (ex.IsTimeout)
                {
                    return UpdateResult.Timeout;
                }
                else
                {
                    return UpdateResult.Failed;
                }
            }
        }

        public UpdateResult writeValue()
        {
            return UpdateResult.Nothing;
        }

        public override void setPersistentIndicationColor(Color color)
        {
            lbValue.ForeColor = color;
        }

        public override void restorePersistentIndicationColor()
        {
            // This restores the system default text color, not a color saved before the
            // indication.
            lbValue.ForeColor = SystemColors.ControlText;
        }

        public override void setTemporaryIndicationColor(Color color)
        {
            lbValue.BackColor = color;
        }

        public override void restoreTemporaryIndicationColor()
        {
            // As with the text color, the background goes back to the system default rather than
            // an earlier value.
            lbValue.BackColor = SystemColors.Control;
        }
    }

    public class UnitLabelFactory : AbstractObjectFactory
    {
        public override string getXmlNodeName()
        {
            return "UnitLabel";
        }

        public override string getDescription()
        {
            return "Shows The Value Of An Object";
        }

        public override string getTitle()
        {
            return "Unit Label";
        }

        public override string getGroupName()
        {
            return "SDO";
        }

        public override Control createObject(Node node, ObjectDirectory od)
        {
            return new UnitLabel(node, od);
        }

        public override bool isMyType(Control control)
        {
            // The comparison is on the exact type, so subclasses are not matched.
            return typeof(UnitLabel).Equals(control.GetType());
        }
    }
}
