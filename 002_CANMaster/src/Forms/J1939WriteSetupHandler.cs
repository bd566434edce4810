/*
 * Persists and edits the write setup of a J1939 field, a description plus a 64-bit set mask,
 * stored as attributes of one PGN element. The J1939WriteEditor panel is filled with both values
 * and the configuration's help text, and is read back by casting it to a configuration and copying
 * through copyProperties.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using CAN.Tools;
using CAN.CANOpen;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
	public class J1939WriteSetupHandler : AbstractConfigurationHandler
	{

		public override string getName()
		{
			return "J1939WriteSetup";
		}


		public override Type getConfigurationType()
		{
			return typeof(IJ1939WriteSetup);
		}


		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			IJ1939WriteSetup setup = (IJ1939WriteSetup)configuration;

			// A missing PGN element or attribute, or a SetMask that Convert.ToUInt64 cannot parse,
			// is only reported on standard error; if Description was read first it stays applied.
			try
			{
				XmlNode pgnNode = xmlNode.GetElementsByTagName("PGN")[0];
				setup.setDescription(pgnNode.Attributes["Description"].Value);
				setup.setSetMask(Convert.ToUInt64(pgnNode.Attributes["SetMask"].Value));
			}
			catch (Exception)
			{
				Console.Error.WriteLine("Error Reading Bound Properties");
			}
		}


		public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			IJ1939WriteSetup setup = (IJ1939WriteSetup)configuration;

			XmlElement pgnNode = xmlNode.OwnerDocument.CreateElement("PGN");
			xmlNode.AppendChild(pgnNode);
			pgnNode.SetAttribute("Description", setup.getDescription());
			pgnNode.SetAttribute("SetMask", setup.getSetMask().ToString());
		}


		public override UserControl createEditorPanel(IConfiguration configuration)
		{
			J1939WriteEditor editor = new J1939WriteEditor();
			editor.setDescription(((IJ1939WriteSetup)configuration).getDescription());
			editor.setSetMask(((IJ1939WriteSetup)configuration).getSetMask());
			editor.setHelpText(((IJ1939WriteSetup)configuration).getHelpText());
			return editor;
		}


		public override Type getEditorPanelType()
		{
			return typeof(J1939WriteEditor);
		}


		public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
		{
			copyProperties((IConfiguration)panel, configuration);
		}


		/// <summary>
		/// Copies description and set mask only; help text is not transferred, so saving from the
		/// panel never changes it.
		/// </summary>
		public override void copyProperties(IConfiguration source, IConfiguration target)
		{
			((IJ1939WriteSetup)target).setDescription(((IJ1939WriteSetup)source).getDescription());
			((IJ1939WriteSetup)target).setSetMask(((IJ1939WriteSetup)source).getSetMask());
		}


		public override bool isPanelValid(UserControl panel)
		{
			return true;
		}
	}
}
