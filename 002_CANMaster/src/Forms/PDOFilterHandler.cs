/*
 * Configuration handler for IPDOFilter objects. It copies the PDO number and direction between
 * them, reads and writes them as PDONr and FromDevice XML elements, and edits them in a
 * PDOFilterEditor panel. The editor is filled and saved back through copyProperties, so the panel
 * must implement IPDOFilter for those casts to succeed.
 */
using System;
using System.Xml;

namespace CANMaster.Forms
{
    public class PDOFilterHandler:AbstractConfigurationHandler {

		public override void copyProperties(IConfiguration sourceTypeLess, IConfiguration targetTypeLess) {
			IPDOFilter target = (IPDOFilter)targetTypeLess;
			IPDOFilter source = (IPDOFilter)sourceTypeLess;
			target.setPDONr(source.getPDONr());
			target.setTXPDO(source.isTXPDO());
		}
		public override String getName() {
			return "PDO Filter";
		}

		public override Type getConfigurationType() {
			return typeof(IPDOFilter);
		}

		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder) {
			IPDOFilter filter = (IPDOFilter)configuration;
			// A missing PDONr element, or text that is not a byte, falls back to PDO 1.
			try {
				filter.setPDONr(Convert.ToByte(xmlNode.GetElementsByTagName("PDONr")[0].InnerText));
			} catch (Exception) {
				filter.setPDONr(1);
			}
			try {
				// Only the exact text "true" selects from-device. A missing element defaults to
				// true.
				filter.setTXPDO(xmlNode.GetElementsByTagName("FromDevice")[0].InnerText == "true");
			} catch (Exception) {
				filter.setTXPDO(true);
			}

		}

		public override void saveProperties(IConfiguration configuration, XmlElement node, string xmlDocumentFolder) {
			IPDOFilter filter = (IPDOFilter)configuration;
			XmlElement pdoNrNode = node.OwnerDocument.CreateElement("PDONr");
			pdoNrNode.InnerText = filter.getPDONr() + "";

			XmlElement txPDONode = node.OwnerDocument.CreateElement("FromDevice");
			if (filter.isTXPDO()) {
				txPDONode.InnerText = "true";
			} else {
				txPDONode.InnerText = "false";
			}
			node.AppendChild(pdoNrNode);
			node.AppendChild(txPDONode);
		}

		public override System.Windows.Forms.UserControl createEditorPanel(IConfiguration configuration) {
			global::CANMaster.Forms.Editors.PDOFilterEditor panel = new global::CANMaster.Forms.Editors.PDOFilterEditor();
					copyProperties(configuration, panel);
			return panel;
		}

		public override Type getEditorPanelType() {
			return typeof(global::CANMaster.Forms.Editors.PDOFilterEditor);
		}

		public override void savePropertiesFromPanel(IConfiguration configuration, System.Windows.Forms.UserControl panel) {
			copyProperties((global::CANMaster.Forms.Editors.PDOFilterEditor)panel, configuration);
		}

		/// <summary>
		/// No checks are made: every panel state is accepted.
		/// </summary>
		public override bool isPanelValid(System.Windows.Forms.UserControl panel) {
			return true;
		}
	}
}
