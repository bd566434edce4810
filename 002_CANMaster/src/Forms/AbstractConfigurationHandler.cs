/*
 * Two abstract bases for configurable controls. AbstractObjectFactory gives a control kind an XML
 * node name, title, description and group; it builds an instance for a Node and ObjectDirectory
 * and recognizes its own instances. AbstractConfigurationHandler covers one configuration
 * interface. It loads and saves that interface's settings to an XmlElement, builds an editor panel
 * for them, writes the panel's values back, copies settings between two configurations and checks
 * a panel.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using CAN.CANOpen;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
    public abstract class AbstractObjectFactory
    {
        public abstract String getXmlNodeName();

        public abstract String getDescription();

        public abstract String getTitle();

        public abstract String getGroupName();
        
        public abstract Control createObject(Node node, ObjectDirectory od);

        /// <summary>
        /// Lets a caller find which factory created an existing control, for example before saving
        /// it back to XML.
        /// </summary>
        public abstract bool isMyType(Control control);
    }

    public abstract class AbstractConfigurationHandler
    {
        public abstract String getName();

        public abstract Type getConfigurationType();

        public abstract void loadProperties(IConfiguration configuration, XmlElement xmlNode, String xmlDocumentFolder);

        public abstract void saveProperties(IConfiguration configuration, XmlElement xmlNode, String xmlDocumentFolder);

        public abstract UserControl createEditorPanel(IConfiguration configuration);

        public abstract Type getEditorPanelType();

        /// <summary>
        /// Counterpart of createEditorPanel: takes the panel that method built and writes its
        /// values into the configuration.
        /// </summary>
        public abstract void savePropertiesFromPanel(IConfiguration configuration, UserControl panel);

        public abstract void copyProperties(IConfiguration source, IConfiguration target);

        public abstract bool isPanelValid(UserControl panel);
    }

}
