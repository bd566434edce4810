/*
 * Factory that registers J1939ReadField under the XML node name and title J1939ReadField in the
 * Listeners group. It builds each instance on the node's CAN board.
 */
using System;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster.Forms
{
    public class J1939ReadFieldFactory : AbstractObjectFactory
    {
        #region AbstractObjectFactory Members

        public override string getXmlNodeName()
        {
            return "J1939ReadField";
        }

        public override string getDescription()
        {
            return "Generates a J1939ReadField";
        }

        public override string getTitle()
        {
            return "J1939ReadField";
        }

        public override string getGroupName()
        {
            return "Listeners";
        }

        /// <summary>
        /// Only the node's board is needed, since the field receives its frames directly from it.
        /// </summary>
        public override Control createObject(Node node, ObjectDirectory od)
        {
            return new J1939ReadField(node.board);
        }

        public override bool isMyType(Control control)
        {
            // Exact type comparison, so a subclass of J1939ReadField is not recognized as this
            // factory's.
            return typeof(J1939ReadField).Equals( control.GetType());
        }

        #endregion
    }
}
