/*
 * Describes the Border element to the form builder: its XML node name, title, group and
 * description. It builds a fresh Border for each request and claims only controls that are exactly
 * a Border.
 */
using System;
using System.Windows.Forms;

namespace CANMaster.Forms
{
    public class BorderFactory : AbstractObjectFactory
    {
        #region IControlCreator Members

        public override string getXmlNodeName()
        {
            return "Border";
        }

        public override string getTitle()
        {
            return "Border";
        }
        public override string getGroupName()
        {
            return "Formation";
        }

        public override string getDescription()
        {
            return "A Border";
        }
        /// <summary>
        /// The node and object directory are ignored, because a Border carries no data of its own.
        /// </summary>
        public override Control createObject(Node node, CAN.CANOpen.ObjectDirectory od)
        {
            return new Border();
        }
        /// <summary>
        /// Compares exact runtime types, so a subclass of Border is not claimed here.
        /// </summary>
        public override bool isMyType(Control control)
        {
            return control.GetType().Equals(typeof(Border));
        }
        #endregion
    }
}
