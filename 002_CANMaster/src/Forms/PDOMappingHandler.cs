/*
 * Persists, copies and edits the PDO mapping held by any configuration implementing IPDOMapping. A
 * mapping with pdoNr 0 stands for no mapping. saveProperties writes nothing for it, and
 * loadProperties produces it whenever the PDOMapping element is absent or a required child is
 * missing or unreadable. Numbers are stored as hex text under a PDOMapping element and read back
 * through the same conversion helper, while the RTR setting is stored by name.
 */
namespace CANMaster.Forms
{
    using global::CANMaster.Forms.Editors;
    using System;
    using System.Windows.Forms;
    using System.Xml;

    public class PDOMappingHandler : AbstractConfigurationHandler
    {
        public override UserControl createEditorPanel(IConfiguration configuration)
        {
            PDOMappingEditor target = new PDOMappingEditor();
            this.copyProperties(configuration, target);
            return target;
        }

        public override void copyProperties(IConfiguration sourceTypeLess, IConfiguration targetTypeLess)
        {
            IPDOMapping target = (IPDOMapping) targetTypeLess;
            IPDOMapping source = (IPDOMapping) sourceTypeLess;
            target.setPDOMapping(source.getPDOMapping());
        }

        public override Type getConfigurationType()
        {
            return typeof(IPDOMapping);
        }

        public override Type getEditorPanelType()
        {
            return typeof(PDOMappingEditor);
        }

        public override string getName()
        {
            return "PDO Mapping";
        }

        public override bool isPanelValid(UserControl panel)
        {
            return true;
        }

        public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
        {
            PDOMapping mapping2;
            try
            {
                PDOMapping mapping = new PDOMapping();
                // GetElementsByTagName searches all descendants. Indexing past the end of the
                // result gives null rather than throwing, which is the case the else branch
                // handles.
                XmlElement element = (XmlElement) xmlNode.GetElementsByTagName("PDOMapping")[0];
                if (element != null)
                {
                    // Nr, StartBit, BitCount and FromDevice are required. If any is missing, its
                    // InnerText access throws and the outer catch replaces the whole mapping with
                    // an empty one.
                    mapping.pdoNr = MyConvert.ToInt(element.GetElementsByTagName("Nr")[0].InnerText);
                    mapping.startBit = MyConvert.ToInt(element.GetElementsByTagName("StartBit")[0].InnerText);
                    mapping.bitCount = MyConvert.ToInt(element.GetElementsByTagName("BitCount")[0].InnerText);
                    // FromDevice is true only for the exact text "true".
                    mapping.fromDevice = element.GetElementsByTagName("FromDevice")[0].InnerText == "true";
                    // Default used when ExamineRTR is absent; an unrecognised name also falls to
                    // RTRClear.
                    mapping.examineRTR = PDOMapping.ExamineRTR.RTRClear;
                    try
                    {
                        string innerText = element.GetElementsByTagName("ExamineRTR")[0].InnerText;
                        if (innerText == "No")
                        {
                            mapping.examineRTR = PDOMapping.ExamineRTR.No;
                        }
                        else if (innerText == "RTRSet")
                        {
                            mapping.examineRTR = PDOMapping.ExamineRTR.RTRSet;
                        }
                        else
                        {
                            mapping.examineRTR = PDOMapping.ExamineRTR.RTRClear;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    ((IPDOMapping) configuration).setPDOMapping(mapping);
                }
                else
                {
                    // Reached when no PDOMapping element exists; pdoNr 0 marks the mapping as
                    // unused.
                    mapping2 = new PDOMapping();
                    mapping2.pdoNr = 0;
                    ((IPDOMapping) configuration).setPDOMapping(mapping2);
                }
            }
            catch (Exception)
            {
                mapping2 = new PDOMapping();
                mapping2.pdoNr = 0;
                ((IPDOMapping) configuration).setPDOMapping(mapping2);
            }
        }

        public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
        {
            // The cast fails unless the panel is a PDOMappingEditor, the type createEditorPanel
            // returns.
            this.copyProperties((PDOMappingEditor) panel, configuration);
        }

        public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
        {
            IPDOMapping pdoConfiguration = (IPDOMapping) configuration;
            PDOMapping pDOMapping = pdoConfiguration.getPDOMapping();
            // pdoNr 0 writes no element, matching how loadProperties reads an absent element back
            // as pdoNr 0.
            if (pDOMapping.pdoNr != 0)
            {
                XmlElement newChild = xmlNode.OwnerDocument.CreateElement("PDOMapping");
                xmlNode.AppendChild(newChild);
                XmlElement element2 = xmlNode.OwnerDocument.CreateElement("Nr");
                element2.InnerText = MyConvert.ToHex(pDOMapping.pdoNr);
                newChild.AppendChild(element2);
                element2 = xmlNode.OwnerDocument.CreateElement("StartBit");
                element2.InnerText = MyConvert.ToHex(pDOMapping.startBit);
                newChild.AppendChild(element2);
                element2 = xmlNode.OwnerDocument.CreateElement("BitCount");
                element2.InnerText = MyConvert.ToHex(pDOMapping.bitCount);
                newChild.AppendChild(element2);
                element2 = xmlNode.OwnerDocument.CreateElement("FromDevice");
                // Written as literal true or false, so the exact-match read in loadProperties gets
                // the same value back.
                if (pDOMapping.fromDevice)
                {
                    element2.InnerText = "true";
                }
                else
                {
                    element2.InnerText = "false";
                }
                newChild.AppendChild(element2);
                element2 = xmlNode.OwnerDocument.CreateElement("ExamineRTR");
                // These names match the ones loadProperties recognises; any other enum value is
                // written as RTRClear.
                switch (pDOMapping.examineRTR)
                {
                    case PDOMapping.ExamineRTR.No:
                        element2.InnerText = "No";
                        break;

                    case PDOMapping.ExamineRTR.RTRSet:
                        element2.InnerText = "RTRSet";
                        break;

                    default:
                        element2.InnerText = "RTRClear";
                        break;
                }
                newChild.AppendChild(element2);
            }
        }
    }
}
