using System;
using System.Windows.Forms;
using System.Xml;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
	/// <summary>
	/// Stores the SRDO setup in a "Safety" element: service and validation time in ms as
	/// attributes, and the plain and the inverted half each as a child element with COB-ID,
	/// start bit and bit count.
	/// </summary>
	public class SafetyHandler : AbstractConfigurationHandler
	{

		public override string getName()
		{
			return "Safety";
		}


		public override Type getConfigurationType()
		{
			return typeof(ISafety);
		}


		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			ISafety safety = (ISafety)configuration;

			// Values are applied in order, so a missing one leaves it and the later ones
			// unchanged.
			try
			{
				XmlElement safetyNode = (XmlElement)xmlNode.GetElementsByTagName("Safety")[0];
				safety.setServiceTime(MyConvert.ToInt(safetyNode.Attributes["ServiceTime"].Value));
				safety.setValidationTime(MyConvert.ToInt(safetyNode.Attributes["ValidationTime"].Value));
				safety.setNonInvertedConfiguration(loadConfiguration(safetyNode.GetElementsByTagName("NonInverted")[0]));
				safety.setInvertedConfiguration(loadConfiguration(safetyNode.GetElementsByTagName("Inverted")[0]));
			}
			catch(Exception)
			{
				Console.Error.WriteLine("Error Reading Safety Properties");
			}
		}


		private SafetyCofiguration loadConfiguration(XmlNode node)
		{
			SafetyCofiguration configuration = new SafetyCofiguration();
			configuration.cobId = MyConvert.ToInt(node.Attributes["COBID"].Value);
			configuration.startBit = MyConvert.ToInt(node.Attributes["StartBit"].Value);
			configuration.bitCount = MyConvert.ToInt(node.Attributes["BitCount"].Value);
			return configuration;
		}


		public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			ISafety safety = (ISafety)configuration;

			XmlElement safetyNode = xmlNode.OwnerDocument.CreateElement("Safety");
			xmlNode.AppendChild(safetyNode);
			safetyNode.SetAttribute("ServiceTime", safety.getServiceTime().ToString());
			safetyNode.SetAttribute("ValidationTime", safety.getValidationTime().ToString());
			saveConfiguration(safety.getNonInvertedConfiguration(), safetyNode, "NonInverted");
			saveConfiguration(safety.getInvertedConfiguration(), safetyNode, "Inverted");
		}


		private void saveConfiguration(SafetyCofiguration configuration, XmlElement safetyNode, string name)
		{
			XmlElement node = safetyNode.OwnerDocument.CreateElement(name);
			safetyNode.AppendChild(node);
			node.SetAttribute("COBID", MyConvert.ToHex(configuration.cobId));
			node.SetAttribute("StartBit", configuration.startBit.ToString());
			node.SetAttribute("BitCount", configuration.bitCount.ToString());
		}


		public override UserControl createEditorPanel(IConfiguration configuration)
		{
			SafetyEditor editor = new SafetyEditor();
			copyProperties(configuration, editor);
			return editor;
		}


		public override Type getEditorPanelType()
		{
			return typeof(SafetyEditor);
		}


		public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
		{
			copyProperties((IConfiguration)panel, configuration);
		}


		/// <summary>
		/// Every box must hold a decimal or 0x hex number.
		/// </summary>
		public override bool isPanelValid(UserControl panel)
		{
			return ((SafetyEditor)panel).isValid();
		}


		/// <summary>
		/// The two halves are copied into new objects, so source and target never share one.
		/// </summary>
		public override void copyProperties(IConfiguration sourceTypeLess, IConfiguration targetTypeLess)
		{
			ISafety target = (ISafety)targetTypeLess;
			ISafety source = (ISafety)sourceTypeLess;
			target.setNonInvertedConfiguration(copyConfiguration(source.getNonInvertedConfiguration()));
			target.setInvertedConfiguration(copyConfiguration(source.getInvertedConfiguration()));
			target.setServiceTime(source.getServiceTime());
			target.setValidationTime(source.getValidationTime());
		}


		private SafetyCofiguration copyConfiguration(SafetyCofiguration source)
		{
			SafetyCofiguration configuration = new SafetyCofiguration();
			configuration.cobId = source.cobId;
			configuration.startBit = source.startBit;
			configuration.bitCount = source.bitCount;
			return configuration;
		}
	}
}
