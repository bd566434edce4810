/*
 * Stores a control's font settings in a child "Font" element and reads them back. It also moves
 * those settings between a configuration and a FontEditor panel. Size is saved as text; alignment
 * is limited to MiddleLeft, MiddleCenter and MiddleRight, with MiddleLeft as the fallback both
 * ways. Bold is stored as the presence of a "bold" attribute. For editing, createEditorPanel fills
 * a new FontEditor from the configuration, and savePropertiesFromPanel copies it back. That
 * requires the panel to be such an editor, which implements the configuration interfaces.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
    public class FontHandler : AbstractConfigurationHandler
    {
        #region IConfigurationType Members

        public override string getName()
        {
            return "Font";
        }

        public override Type getConfigurationType()
        {
            return typeof(IFont);
        }

        public override void loadProperties(IConfiguration configuration, System.Xml.XmlElement xmlNode, string xmlDocumentFolder)
        {
            IFont conf = (IFont)configuration;

            try
            {
                // GetElementsByTagName searches all descendants, so the first "Font" element
                // anywhere below the node is used. If there is none, the indexer yields null and
                // the next line throws into the catch below.
                XmlNode fontNode = xmlNode.GetElementsByTagName("Font")[0];

                conf.setSize(MyConvert.ToInt(fontNode.Attributes["Size"].Value));
                // A missing Alignment attribute throws, but unknown text such as "TopLeft" falls
                // to MiddleLeft.
                switch (fontNode.Attributes["Alignment"].Value)
                {                    
                    case "MiddleRight":
                        conf.setAlignment(ContentAlignment.MiddleRight);
                        break;

                    case "MiddleCenter":
                        conf.setAlignment(ContentAlignment.MiddleCenter);
                        break;

                    default:
                        conf.setAlignment(ContentAlignment.MiddleLeft);
                        break;
                }

                //handle bold old version
                conf.setBold(fontNode.Attributes["bold"] != null);
            }
            catch (Exception)
            {

                // Settings already applied stay in place. For example, if Alignment is missing,
                // the size is kept but bold is never set.
                Console.Error.WriteLine("Error Reading Bound Properties");
            }
        }

        public override void saveProperties(IConfiguration configuration, System.Xml.XmlElement xmlNode, string xmlDocumentFolder)
        {
            IFont conf = (IFont)configuration;
            XmlElement node = xmlNode.OwnerDocument.CreateElement("Font");

            xmlNode.AppendChild(node);
            node.SetAttribute("Size", conf.getSize().ToString());

            switch (conf.getAlignment())
            {
                case ContentAlignment.MiddleCenter:
                    node.SetAttribute("Alignment", "MiddleCenter");
                    break;
                case ContentAlignment.MiddleRight:
                    node.SetAttribute("Alignment", "MiddleRight");
                    break;
                default:
                    node.SetAttribute("Alignment", "MiddleLeft");
                    break;
            }

            // Only bold fonts get the attribute, because the loader treats its mere presence as
            // bold, whatever its value.
            if (conf.isBold())
            {
                node.SetAttribute("bold", "bold");
            }            
        }

        public override UserControl createEditorPanel(IConfiguration configuration)
        {
            FontEditor editor = new FontEditor();
            copyProperties(configuration, editor);
            return editor;
        }

        public override Type getEditorPanelType()
        {
            return typeof(FontEditor);
        }

        public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
        {
            // The panel is cast to IConfiguration, so only an editor created by createEditorPanel
            // may be passed here.
            copyProperties((IConfiguration)panel, configuration);            
        }

        public override void copyProperties(IConfiguration source, IConfiguration target)
        {
            ((IFont)target).setAlignment(((IFont)source).getAlignment());
            ((IFont)target).setSize(((IFont)source).getSize());
            ((IFont)target).setBold(((IFont)source).isBold());
        }

        public override bool isPanelValid(UserControl panel)
        {
            return true;
        }

        #endregion
    }
}
