/*
 * Loads, saves, edits and copies the single COB-ID of a filter configuration, stored as the text
 * of a COBID element. The editor panel is itself treated as an ICobIdFilter, so filling the panel
 * and reading it back both go through copyProperties, only in opposite directions.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using CAN.Tools;
using CAN.CANOpen;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
	public class CobIdFilterHandler : AbstractConfigurationHandler
	{

		public override string getName()
		{
			return "COB-ID";
		}


		public override Type getConfigurationType()
		{
			return typeof(ICobIdFilter);
		}


		/// <summary>
		/// A missing COBID element, or text that MyConvert.ToInt cannot parse, sets the COB-ID to
		/// -1 instead of leaving the old value.
		/// </summary>
		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			ICobIdFilter node = (ICobIdFilter)configuration;

			try
			{
				node.setCobId(MyConvert.ToInt(xmlNode.GetElementsByTagName("COBID")[0].InnerText));
			}
			catch(Exception)
			{
				node.setCobId(-1);
			}
		}


		public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			ICobIdFilter node = (ICobIdFilter)configuration;
			XmlElement element = xmlNode.OwnerDocument.CreateElement("COBID");
			// Written with ToString, so loading relies on MyConvert.ToInt reading this text back.
			element.InnerText = node.getCobId().ToString();
			xmlNode.AppendChild(element);
		}


		public override UserControl createEditorPanel(IConfiguration configuration)
		{
			CobIdFilterEditor editor = new CobIdFilterEditor();
			copyProperties(configuration, editor);
			return editor;
		}


		public override Type getEditorPanelType()
		{
			return typeof(CobIdFilterEditor);
		}


		public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
		{
			copyProperties((IConfiguration)panel, configuration);
		}


		public override bool isPanelValid(UserControl panel)
		{
			return true;
		}


		public override void copyProperties(IConfiguration sourceTypeLess, IConfiguration targetTypeLess)
		{
			ICobIdFilter target = (ICobIdFilter)targetTypeLess;
			ICobIdFilter source = (ICobIdFilter)sourceTypeLess;
			target.setCobId(source.getCobId());
		}
	}
}
