using System;
using System.Windows.Forms;
using CAN.CANOpen;

namespace CANMaster.Forms
{
    /// <summary>
    /// Factory for J1939WriteField, listed under the Listeners group. The node's board sends the
    /// frames; the object directory is not used.
    /// </summary>
    public class J1939WriteFieldFactory : AbstractObjectFactory
    {
        #region AbstractObjectFactory Members

        public override string getXmlNodeName()
        {
            return "J1939WriteField";
        }

        public override string getDescription()
        {
            return "Generates a J1939WriteField";
        }

        public override string getTitle()
        {
            return "J1939WriteField";
        }

        public override string getGroupName()
        {
            return "Listeners";
        }

        public override Control createObject(Node node, ObjectDirectory od)
        {
            return new J1939WriteField(node.board);
        }

        public override bool isMyType(Control control)
        {
            // Exact type match, so subclasses are not claimed by this factory.
            return typeof(J1939WriteField).Equals( control.GetType());
        }

        #endregion
    }
}
