using System;
using System.Windows.Forms;
using System.Xml;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
	/// <summary>
	/// Stores the cycle time in ms in a "CycleTime" element; 0 means not cyclic. It is registered
	/// after the title and description handlers, whose setters may reset the cycle time.
	/// </summary>
	public class CyclicHandler : AbstractConfigurationHandler
	{

		public override string getName()
		{
			return "Cycle";
		}


		public override Type getConfigurationType()
		{
			return typeof(ICyclic);
		}


		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			try
			{
				((ICyclic)configuration).setCycleTime(MyConvert.ToInt(xmlNode.GetElementsByTagName("CycleTime")[0].InnerText));
			}
			catch(Exception)
			{
				// A missing or unparsable element loads as not cyclic.
				((ICyclic)configuration).setCycleTime(0);
			}
		}


		public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			XmlElement element = xmlNode.OwnerDocument.CreateElement("CycleTime");
			element.InnerText = ((ICyclic)configuration).getCycleTime().ToString();
			xmlNode.AppendChild(element);
		}


		public override UserControl createEditorPanel(IConfiguration configuration)
		{
			CyclicEditor editor = new CyclicEditor();
			copyProperties(configuration, editor);
			return editor;
		}


		public override Type getEditorPanelType()
		{
			return typeof(CyclicEditor);
		}


		public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
		{
			copyProperties((IConfiguration)panel, configuration);
		}


		/// <summary>
		/// The cycle time must be a number of at least 0.
		/// </summary>
		public override bool isPanelValid(UserControl panel)
		{
			return ((CyclicEditor)panel).getCycleTime() >= 0;
		}


		public override void copyProperties(IConfiguration source, IConfiguration target)
		{
			((ICyclic)target).setCycleTime(((ICyclic)source).getCycleTime());
		}
	}
}
