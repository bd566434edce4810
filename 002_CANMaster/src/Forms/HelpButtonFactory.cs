/*
 * Describes the HelpButton control to the form builder: its XML node name, title, description and
 * "Extras" group, and builds one HelpButton for a node and object directory.
 */
using System;
using System.Windows.Forms;
using CAN.Tools;
using CAN.CANOpen;

namespace CANMaster.Forms
{
    public class HelpButtonFactory : AbstractObjectFactory
    {
        public override string getXmlNodeName()
        {
            return "HelpButton";
        }

        public override string getDescription()
        {
            return "Generates a HelpButton";
        }

        public override string getTitle()
        {
            return "HelpButton";
        }

        public override string getGroupName()
        {
            return "Extras";
        }

        public override Control createObject(Node node, ObjectDirectory od)
        {
            return new HelpButton(node,od);
        }

        public override bool isMyType(Control control)
        {
            // Only an exact type match counts, so subclasses of HelpButton are not claimed by this
            // factory.
            return typeof(HelpButton).Equals(control.GetType());
        }
    }
}
