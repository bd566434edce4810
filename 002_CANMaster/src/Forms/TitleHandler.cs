/*
 * Moves a control's title between its ITitle configuration, XML and a TextEditor panel that is
 * single- or multi-line according to the configuration. Loading accepts a Title element or,
 * failing that, a Text element, while saving always writes Title.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using CAN.Tools;
using CAN.CANOpen;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
	public class TitleHandler : AbstractConfigurationHandler
	{

		public override string getName()
		{
			return "Title";
		}


		public override Type getConfigurationType()
		{
			return typeof(ITitle);
		}


		/// <summary>
		/// If neither Title nor Text exists, both exceptions are swallowed and the title is left
		/// unchanged.
		/// </summary>
		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			try
			{
				((ITitle)configuration).setTitle(xmlNode.GetElementsByTagName("Title")[0].InnerText);
			}
			catch(Exception)
			{
				try
				{
					((ITitle)configuration).setTitle(xmlNode.GetElementsByTagName("Text")[0].InnerText);
				}
				catch(Exception)
				{
				}
			}
		}


		public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			XmlElement titleElement = xmlNode.OwnerDocument.CreateElement("Title");
			titleElement.InnerText = ((ITitle)configuration).getTitle();
			// A file read through the Text fallback is therefore written back with a Title
			// element.
			xmlNode.AppendChild(titleElement);
		}


		public override UserControl createEditorPanel(IConfiguration configuration)
		{
			return new TextEditor("Title:", ((ITitle)configuration).getTitle(), ((ITitle)configuration).isMultiline());
		}


		public override Type getEditorPanelType()
		{
			return typeof(TextEditor);
		}


		public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
		{
			((ITitle)configuration).setTitle(((TextEditor)panel).Text);
		}


		public override void copyProperties(IConfiguration source, IConfiguration target)
		{
			((ITitle)target).setTitle(((ITitle)source).getTitle());
		}


		/// <summary>
		/// Any text is accepted.
		/// </summary>
		public override bool isPanelValid(UserControl panel)
		{
			return true;
		}
	}
}
