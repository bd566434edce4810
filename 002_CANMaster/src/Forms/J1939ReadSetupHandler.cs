/*
 * Persists and edits the read setup of a J1939 field: description, start byte, byte count, read
 * type and a 64-bit byte mask. All five are kept as attributes of one PGN element, and the
 * J1939ReadEditor panel is filled field by field but read back by treating it as an
 * IJ1939ReadSetup and copying all five values through copyProperties.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using CAN.Tools;
using CAN.CANOpen;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
	public class J1939ReadSetupHandler : AbstractConfigurationHandler
	{

		public override string getName()
		{
			return "J1939ReadSetup";
		}


		public override Type getConfigurationType()
		{
			return typeof(IJ1939ReadSetup);
		}


		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			IJ1939ReadSetup setup = (IJ1939ReadSetup)configuration;

			// The setters run in order, so if an attribute is missing or does not parse, the
			// values before it are already applied and the rest keep their old values; only a line
			// on standard error reports it.
			try
			{
				XmlNode pgnNode = xmlNode.GetElementsByTagName("PGN")[0];
				setup.setDescription(pgnNode.Attributes["Description"].Value);
				setup.setStartByte(MyConvert.ToInt(pgnNode.Attributes["StartByte"].Value));
				setup.setCountByte(MyConvert.ToInt(pgnNode.Attributes["CountBytes"].Value));
				setup.setReadType(MyConvert.ToInt(pgnNode.Attributes["ReadType"].Value));
				// Convert.ToUInt64 needs the attribute to hold a decimal number that fits in an
				// unsigned 64-bit value.
				setup.setByteMask(Convert.ToUInt64(pgnNode.Attributes["ByteMask"].Value));
			}
			catch (Exception)
			{
				Console.Error.WriteLine("Error Reading Bound Properties");
			}
		}


		public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			IJ1939ReadSetup setup = (IJ1939ReadSetup)configuration;

			XmlElement pgnNode = xmlNode.OwnerDocument.CreateElement("PGN");
			xmlNode.AppendChild(pgnNode);
			pgnNode.SetAttribute("Description", setup.getDescription());
			pgnNode.SetAttribute("StartByte", setup.getStartByte().ToString());
			// The attribute is named CountBytes here and in loadProperties; both must change
			// together.
			pgnNode.SetAttribute("CountBytes", setup.getCountByte().ToString());
			pgnNode.SetAttribute("ReadType", setup.getReadType().ToString());
			pgnNode.SetAttribute("ByteMask", setup.getByteMask().ToString());
		}


		public override UserControl createEditorPanel(IConfiguration configuration)
		{
			J1939ReadEditor editor = new J1939ReadEditor();
			editor.setDescription(((IJ1939ReadSetup)configuration).getDescription());
			editor.setStartByte(((IJ1939ReadSetup)configuration).getStartByte());
			editor.setCountByte(((IJ1939ReadSetup)configuration).getCountByte());
			editor.setReadType(((IJ1939ReadSetup)configuration).getReadType());
			editor.setByteMask(((IJ1939ReadSetup)configuration).getByteMask());
			return editor;
		}


		public override Type getEditorPanelType()
		{
			return typeof(J1939ReadEditor);
		}


		/// <summary>
		/// This cast, and the one inside copyProperties, need the panel to implement
		/// IJ1939ReadSetup.
		/// </summary>
		public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
		{
			copyProperties((IConfiguration)panel, configuration);
		}


		public override void copyProperties(IConfiguration source, IConfiguration target)
		{
			((IJ1939ReadSetup)target).setDescription(((IJ1939ReadSetup)source).getDescription());
			((IJ1939ReadSetup)target).setStartByte(((IJ1939ReadSetup)source).getStartByte());
			((IJ1939ReadSetup)target).setCountByte(((IJ1939ReadSetup)source).getCountByte());
			((IJ1939ReadSetup)target).setReadType(((IJ1939ReadSetup)source).getReadType());
			((IJ1939ReadSetup)target).setByteMask(((IJ1939ReadSetup)source).getByteMask());
		}


		public override bool isPanelValid(UserControl panel)
		{
			return true;
		}
	}
}
