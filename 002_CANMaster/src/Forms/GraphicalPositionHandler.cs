/*
 * Reads, writes, copies and edits the position-display settings of any configuration implementing
 * IGraphicalPosition. These are a fixed step count or an object index/subindex to read it from, a
 * maximum multi-turn value, and pie and show-text flags. Loading treats each setting separately
 * and falls back to a default when its element or attribute is missing or malformed. Saving writes
 * either the index pair or the step count, never both. So after a round trip with an index pair,
 * the step count loads back as its default of 1.
 */
namespace CANMaster.Forms
{
    using global::CANMaster.Forms.Editors;
    using System;
    using System.Windows.Forms;
    using System.Xml;

    public class GraphicalPositionHandler : AbstractConfigurationHandler
    {
        public override string getName()
        {
            return "Position Options";
        }

        public override Type getConfigurationType()
        {
            return typeof(IGraphicalPosition);
        }

        public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
        {
            bool pie;
            bool showValueAsText;
            IGraphicalPosition position = (IGraphicalPosition) configuration;
            try
            {
                // A missing STSteps element makes the list indexer return null, and the InnerText
                // access then throws, which lands in the default of 1.
                position.setFixedST(MyConvert.ToUInt(xmlNode.GetElementsByTagName("STSteps")[0].InnerText));
            }
            catch (Exception)
            {
                position.setFixedST(1);
            }
            try
            {
                // Both values share one try, so if the index parses but the subindex does not,
                // both end up -1.
                position.setSTIndex(MyConvert.ToInt(xmlNode.GetElementsByTagName("STObjectIndex")[0].InnerText));
                position.setSTSubIndex(MyConvert.ToInt(xmlNode.GetElementsByTagName("STObjectSubIndex")[0].InnerText));
            }
            catch (Exception)
            {
                position.setSTIndex(-1);
                position.setSTSubIndex(-1);
            }
            try
            {
                position.setMaxMt(MyConvert.ToUInt(xmlNode.GetElementsByTagName("MaxMultiTurnValue")[0].InnerText));
            }
            catch (Exception)
            {
                position.setMaxMt(0);
            }
            pie = false;
            try
            {
                // Only the exact text "true" counts; a missing attribute throws inside the try and
                // leaves the flag false.
                if (xmlNode.Attributes["Pie"].Value == "true")
                {
                    pie = true;
                }
            }
            catch (Exception)
            {
            }
            position.setPieType(pie);
            showValueAsText = false;
            try
            {
                if (xmlNode.Attributes["ShowText"].Value == "true")
                {
                    showValueAsText = true;
                }
            }
            catch (Exception)
            {
            }
            position.setShowValueAsText(showValueAsText);
        }

        public override void saveProperties(IConfiguration configuration, XmlElement node, string xmlDocumentFolder)
        {
            IGraphicalPosition position = (IGraphicalPosition) configuration;
            // A -1 in either part means no object is used, which is also what loadProperties sets
            // on failure.
            if ((position.getSTIndex() != -1) && (position.getSTSubIndex() != -1))
            {
                XmlElement newChild = node.OwnerDocument.CreateElement("STObjectIndex");
                newChild.InnerText = MyConvert.ToHex(position.getSTIndex());
                node.AppendChild(newChild);
                newChild = node.OwnerDocument.CreateElement("STObjectSubIndex");
                newChild.InnerText = MyConvert.ToHex(position.getSTSubIndex());
                node.AppendChild(newChild);
            }
            else
            {
                XmlElement element2 = node.OwnerDocument.CreateElement("STSteps");
                element2.InnerText = MyConvert.ToHex(position.getFixedST());
                node.AppendChild(element2);
            }
            // A zero maximum is omitted, and loadProperties turns its absence back into 0.
            if (position.getMaxMT() != 0)
            {
                XmlElement element3 = node.OwnerDocument.CreateElement("MaxMultiTurnValue");
                element3.InnerText = MyConvert.ToHex(position.getMaxMT());
                node.AppendChild(element3);
            }
            // Both flags are always written as attributes, as true or false.
            if (position.isPieType())
            {
                node.SetAttribute("Pie", "true");
            }
            else
            {
                node.SetAttribute("Pie", "false");
            }
            if (position.isShowValueAsText())
            {
                node.SetAttribute("ShowText", "true");
            }
            else
            {
                node.SetAttribute("ShowText", "false");
            }
        }

        public override void copyProperties(IConfiguration sourceTypeLess, IConfiguration targetTypeLess)
        {
            IGraphicalPosition target = (IGraphicalPosition) targetTypeLess;
            IGraphicalPosition position2 = (IGraphicalPosition) sourceTypeLess;
            target.setFixedST(position2.getFixedST());
            target.setSTIndex(position2.getSTIndex());
            target.setSTSubIndex(position2.getSTSubIndex());
            target.setMaxMt(position2.getMaxMT());
            target.setPieType(position2.isPieType());
            target.setShowValueAsText(position2.isShowValueAsText());
        }

        public override UserControl createEditorPanel(IConfiguration configuration)
        {
            // The editor is built around the configuration and then receives a copy of all six
            // values; savePropertiesFromPanel copies them back the other way.
            GraphicalPositionEditor target = new GraphicalPositionEditor((IGraphicalPosition) configuration);
            copyProperties(configuration, target);
            return target;
        }

        public override Type getEditorPanelType()
        {
            return typeof(GraphicalPositionEditor);
        }

        public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
        {
            // The panel is cast to IGraphicalPosition, so it must be the editor createEditorPanel
            // returned or another implementer.
            copyProperties((IGraphicalPosition) panel, configuration);
        }

        public override bool isPanelValid(UserControl panel)
        {
            return true;
        }
    }
}
