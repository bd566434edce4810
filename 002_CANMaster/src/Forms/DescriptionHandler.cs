/*
 * Carries a control's free-text description between its IDescription configuration, a Description
 * XML element and a DescriptionEditor panel labelled "Description:". Load reads the element's
 * inner text, save appends a new element holding the current text, and saving from the panel takes
 * the editor's Text property.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using CAN.Tools;
using CAN.CANOpen;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
	public class DescriptionHandler : AbstractConfigurationHandler
	{

		public override string getName()
		{
			return "Description";
		}


		public override Type getConfigurationType()
		{
			return typeof(IDescription);
		}


		/// <summary>
		/// Only the first Description element below xmlNode is read; if none exists or any step
		/// throws, the exception is swallowed and the current description stays unchanged.
		/// </summary>
		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			try
			{
				((IDescription)configuration).setDescription(xmlNode.GetElementsByTagName("Description")[0].InnerText);
			}
			catch(Exception)
			{
				try
				{
					((IDescription)configuration).setDescription(xmlNode.GetElementsByTagName("Description")[0].InnerText);
				}
				catch(Exception)
				{
				}
			}
		}


		public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			XmlElement descriptionElement = xmlNode.OwnerDocument.CreateElement("Description");
			descriptionElement.InnerText = ((IDescription)configuration).getDescription();
			xmlNode.AppendChild(descriptionElement);
		}


		public override UserControl createEditorPanel(IConfiguration configuration)
		{
			return new DescriptionEditor("Description:", ((IDescription)configuration).getDescription());
		}


		public override Type getEditorPanelType()
		{
			return typeof(DescriptionEditor);
		}


		public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
		{
			((IDescription)configuration).setDescription(((DescriptionEditor)panel).Text);
		}


		public override void copyProperties(IConfiguration source, IConfiguration target)
		{
			((IDescription)target).setDescription(((IDescription)source).getDescription());
		}


		/// <summary>
		/// No check is made, so any text the editor holds is accepted.
		/// </summary>
		public override bool isPanelValid(UserControl panel)
		{
			return true;
		}
	}
}
