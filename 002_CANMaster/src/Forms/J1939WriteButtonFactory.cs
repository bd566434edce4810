/*
 * Factory that registers J1939WriteButton under the XML node name and title J1939WriteButton in
 * the Listeners group. It creates each button on the node's CAN board.
 */
using System;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster.Forms
{
    public class J1939WriteButtonFactory : AbstractObjectFactory
    {
        public override string getXmlNodeName()
        {
            return "J1939WriteButton";
        }

        public override string getDescription()
        {
            return "Generates a J1939WriteButton";
        }

        public override string getTitle()
        {
            return "J1939WriteButton";
        }

        public override string getGroupName()
        {
            return "Listeners";
        }

        public override Control createObject(Node node, ObjectDirectory od)
        {
            return new J1939WriteButton(node.board);
        }

        /// <summary>
        /// Compares exact runtime types, so subclasses do not match, and a null control throws on
        /// GetType.
        /// </summary>
        public override bool isMyType(Control control)
        {
            return typeof(J1939WriteButton).Equals(control.GetType());
        }

    }
}
