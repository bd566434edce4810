/*
 * Saves an SDO object reference as attributes directly on the given node and restores it from
 * them. The reference holds the index, subindex, write length and read type. It also copies these
 * between a configuration and an SDOBaseEditor panel. Loading works in three separate steps, each
 * with its own fallback, so one bad attribute does not reset the others. Numbers are written with
 * MyConvert.ToHex and read with MyConvert.ToInt, so those two must agree on format.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
    public class SDOHandler : AbstractConfigurationHandler
    {
        public override Type getConfigurationType()
        {
            return typeof(ISDOConfiguration);
        }
        public override void loadProperties(IConfiguration configuration, XmlElement node, string xmlDocumentFolder)
        {
            ISDOConfiguration config = (ISDOConfiguration)configuration;
            try
            {
                // A missing attribute makes .Value throw on null, and a bad number also throws.
                // Either way the write length falls back to 32.
                config.setWriteLength(MyConvert.ToInt(node.Attributes["WriteLength"].Value));
            }
            catch (Exception)
            {
                config.setWriteLength(32);
            }
            try
            {
                // The two fallbacks differ. A missing ReadType gives Hex, while unknown text such
                // as "Float" gives String.
                switch (node.Attributes["ReadType"].Value)
                {
                    case "Unsigned":
                        config.setReadType(ReadTypeEnum.Unsigned);
                        break;
                    case "Signed":
                        config.setReadType(ReadTypeEnum.Signed);
                        break;
                    case "Hex":
                        config.setReadType(ReadTypeEnum.Hex);
                        break;
                    case "Single Float":
                        config.setReadType(ReadTypeEnum.SingleFloat);
                        break;
                    case "Double Float":
                        config.setReadType(ReadTypeEnum.DoubleFloat);
                        break;
                    default:
                        config.setReadType(ReadTypeEnum.String);
                        break;
                }
            }
            catch (Exception)
            {
                config.setReadType(ReadTypeEnum.Hex);
            }
            try
            {
                // Index and SubIndex share one try. If SubIndex is bad, both become 0, even when
                // Index parsed.
                config.setIndex(MyConvert.ToInt(node.Attributes["Index"].Value));
                config.setSubIndex(MyConvert.ToInt(node.Attributes["SubIndex"].Value));
            }
            catch (Exception)
            {
                config.setIndex(0);
                config.setSubIndex(0);
            }
        }
        public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
        {
            ISDOConfiguration config = (ISDOConfiguration)configuration;
            // The attribute names and ReadType spellings, such as "Single Float" with a space,
            // must match the strings loadProperties expects.
            xmlNode.SetAttribute("Index", MyConvert.ToHex(config.getIndex()));
            xmlNode.SetAttribute("SubIndex", MyConvert.ToHex(config.getSubIndex()));
            xmlNode.SetAttribute("WriteLength", MyConvert.ToHex(config.getWriteLenght()));
            switch (config.getReadType())
            {
                case ReadTypeEnum.Unsigned:
                    xmlNode.SetAttribute("ReadType", "Unsigned");
                    break;
                case ReadTypeEnum.Signed:
                    xmlNode.SetAttribute("ReadType", "Signed");
                    break;
                case ReadTypeEnum.Hex:
                    xmlNode.SetAttribute("ReadType", "Hex");
                    break;
                case ReadTypeEnum.SingleFloat:
                    xmlNode.SetAttribute("ReadType", "Single Float");
                    break;
                case ReadTypeEnum.DoubleFloat:
                    xmlNode.SetAttribute("ReadType", "Double Float");
                    break;
                default:
                    xmlNode.SetAttribute("ReadType", "String");
                    break;
            }
        }
        public override Type getEditorPanelType()
        {
            return typeof(SDOBaseEditor);
        }
        public override UserControl createEditorPanel(IConfiguration configuration)
        {
            SDOBaseEditor editor = new SDOBaseEditor();
            copyProperties(configuration, editor);
            return editor;
        }
        public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
        {
            copyProperties((IConfiguration)panel, configuration);
        }
        /// <summary>
        /// Serves both directions, from configuration to editor and from editor back to
        /// configuration.
        /// </summary>
        public override void copyProperties(IConfiguration sourceTypeLess, IConfiguration targetTypeLess)
        {
            ISDOConfiguration target = (ISDOConfiguration)targetTypeLess;
            ISDOConfiguration source = (ISDOConfiguration)sourceTypeLess;
            target.setIndex(source.getIndex());
            target.setSubIndex(source.getSubIndex());
            target.setReadType(source.getReadType());
            target.setWriteLength(source.getWriteLenght());

            //always update od in target
            target.refreshOd(source.getUsedOd());
            
        }
        /// <summary>
        /// Every panel counts as valid, but the cast throws if the panel is not an SDOBaseEditor.
        /// </summary>
        public override bool isPanelValid(UserControl panel)
        {
            SDOBaseEditor editor = (SDOBaseEditor)panel;
            return true;
        }
        /// <summary>
        /// This name is what the handler reports, not "SDO".
        /// </summary>
        public override String getName()
        {
            return "Object";
        }
    }
}
