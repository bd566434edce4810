/*
 * Persists, copies and edits a table that assigns display text to unsigned values, for
 * configurations implementing IValueAssignement, with a DropDownListEditor as the editing panel.
 * In XML the table is a Values element holding one Value element per entry. Each entry has the
 * number as a hex Value attribute and the text as element content.
 */
namespace CANMaster.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml;

    public class ValueAssignementHandler : AbstractConfigurationHandler
    {
        public override UserControl createEditorPanel(IConfiguration configuration)
        {
            DropDownListEditor target = new DropDownListEditor();
            this.copyProperties(configuration, target);
            return target;
        }

        public override void copyProperties(IConfiguration sourceTypeLess, IConfiguration targetTypeLess)
        {
            IValueAssignement target = (IValueAssignement) targetTypeLess;
            IValueAssignement source = (IValueAssignement) sourceTypeLess;
            target.setDictionary(source.getDictionary());
        }

        public override Type getConfigurationType()
        {
            return typeof(IValueAssignement);
        }

        public override Type getEditorPanelType()
        {
            return typeof(DropDownListEditor);
        }

        public override string getName()
        {
            return "Value Assignement";
        }

        public override bool isPanelValid(UserControl panel)
        {
            return true;
        }

        public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
        {
            IValueAssignement assignement = (IValueAssignement) configuration;
            try
            {
                Dictionary<uint, string> dictionary = new Dictionary<uint, string>();
                // Several failures land in the catch below: Values missing, a Value without its
                // attribute, a number that does not convert, or two entries sharing a number
                // (Dictionary.Add throws on duplicates). setDictionary is then skipped and the
                // configuration keeps its previous table.
                foreach (XmlNode node in ((XmlElement) xmlNode.GetElementsByTagName("Values")[0]).GetElementsByTagName("Value"))
                {
                    dictionary.Add(MyConvert.ToUInt(node.Attributes["Value"].Value), node.InnerText);
                }
                assignement.setDictionary(dictionary);
            }
            catch (Exception)
            {
            }
        }

        public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
        {
            // The panel must be the DropDownListEditor that createEditorPanel produced.
            this.copyProperties((DropDownListEditor) panel, configuration);
        }

        public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
        {
            IValueAssignement assignement = (IValueAssignement) configuration;
            // Values is written even for an empty table, which loads back as an empty dictionary.
            XmlElement newChild = xmlNode.OwnerDocument.CreateElement("Values");
            foreach (KeyValuePair<uint, string> pair in assignement.getDictionary())
            {
                XmlElement node = xmlNode.OwnerDocument.CreateElement("Value");
                // Keys go out as hex through the same helper loadProperties uses to read them
                // back.
                node.SetAttribute("Value", MyConvert.ToHex(pair.Key));
                node.InnerText = pair.Value;
                newChild.AppendChild(node);
            }
            xmlNode.AppendChild(newChild);
        }
    }
}
