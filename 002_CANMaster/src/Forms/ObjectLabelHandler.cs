/*
 * Configuration handler for IObjectLabel. It stores whether the top label is shown and the left
 * label width as the XML attributes Labeled and LeftLabel, and edits them through an
 * SDOBaseLabeledEditor panel. Editing works by copying: createEditorPanel copies the settings into
 * a fresh panel, and savePropertiesFromPanel copies them back.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
    class ObjectLabelHandler : AbstractConfigurationHandler
    {
        public override Type getConfigurationType()
        {
            return typeof(IObjectLabel);
        }

        public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, String xmlDocumentFolder)
        {
            IObjectLabel labeled = (IObjectLabel)configuration;

            // Defaults to top-labeled. A missing Labeled attribute throws inside the try and keeps
            // that default; only a present value other than "true" turns it off.
            labeled.setTopLabeled(true);
            try
            {
                if (xmlNode.Attributes["Labeled"].Value != "true")
                {
                    labeled.setTopLabeled(false);
                }
            }
            catch (Exception){ }



            try
            {
                // A missing or unparsable LeftLabel attribute gives a left label width of 0.
                labeled.setLeftLabel(MyConvert.ToInt(xmlNode.Attributes["LeftLabel"].Value));
            }
            catch (Exception)
            {
                labeled.setLeftLabel(0);
            }
        }

        public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, String xmlDocumentFolder)
        {
            IObjectLabel sdo = (IObjectLabel)configuration;
            if (sdo.isTopLabeled())
            {
                xmlNode.SetAttribute("Labeled", "true");
            }
            else
            {
                xmlNode.SetAttribute("Labeled", "false");
            }
            xmlNode.SetAttribute("LeftLabel", sdo.getLeftLabel().ToString());
        }

        public override Type getEditorPanelType()
        {
            return typeof(SDOBaseLabeledEditor);
        }

        public override UserControl createEditorPanel(IConfiguration configuration)
        {
            SDOBaseLabeledEditor panel = new SDOBaseLabeledEditor();

            copyProperties(configuration, panel);

            return panel;
        }

        public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel) 
        {
            // The cast requires the panel built by createEditorPanel; copyProperties then reads it
            // as an IObjectLabel.
            copyProperties((SDOBaseLabeledEditor)panel, configuration);
        }

        #region IConfigurationHandler Members


        public override void copyProperties(IConfiguration sourceTypeLess, IConfiguration targetTypeLess)
        {
            IObjectLabel target = (IObjectLabel)targetTypeLess;
            IObjectLabel source = (IObjectLabel)sourceTypeLess;

            // The left width goes first, so a target whose setTopLabeled lays out from the left
            // label width, as J1939ReadField does, uses the new width.
            target.setLeftLabel(source.getLeftLabel());
            target.setTopLabeled(source.isTopLabeled());

        }

        public override bool isPanelValid(UserControl panel)
        {
            return true;
        }

        #endregion

        #region IConfigurationHandler Members


        public override string getName()
        {
            return "Label";
        }

        #endregion
    }
}
