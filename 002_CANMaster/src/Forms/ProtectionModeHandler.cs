/*
 * Moves the read-only flag between an IProtectionMode control, its XML element and a
 * ProtectionModeEditor: load and save handle the attribute, while createEditorPanel and
 * savePropertiesFromPanel copy the flag into the editor and back through copyProperties.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
	/// <summary>
	/// Stores the read-only flag in a "ReadOnly" attribute and edits it through the
	/// ProtectionModeEditor.
	/// </summary>
	public class ProtectionModeHandler : AbstractConfigurationHandler
	{

		public override string getName()
		{
			return "Protection";
		}


		public override Type getConfigurationType()
		{
			return typeof(IProtectionMode);
		}


		/// <summary>
		/// Only the exact text "true" counts; "True" or "1" load as writable.
		/// </summary>
		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			// A missing attribute loads as writable.
			((IProtectionMode)configuration).setReadOnly(xmlNode.GetAttribute("ReadOnly") == "true");
		}


		/// <summary>
		/// The attribute is written in both states, so every saved control carries it explicitly.
		/// </summary>
		public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			if (((IProtectionMode)configuration).isReadOnly())
			{
				xmlNode.SetAttribute("ReadOnly", "true");
			}
			else
			{
				xmlNode.SetAttribute("ReadOnly", "false");
			}
		}


		public override UserControl createEditorPanel(IConfiguration configuration)
		{
			ProtectionModeEditor editor = new ProtectionModeEditor();
			copyProperties(configuration, editor);
			return editor;
		}


		public override Type getEditorPanelType()
		{
			return typeof(ProtectionModeEditor);
		}


		public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
		{
			// The panel is cast to IConfiguration and then, in copyProperties, to IProtectionMode,
			// so it must implement that interface.
			copyProperties((IConfiguration)panel, configuration);
		}


		public override bool isPanelValid(UserControl panel)
		{
			return true;
		}


		public override void copyProperties(IConfiguration source, IConfiguration target)
		{
			((IProtectionMode)target).setReadOnly(((IProtectionMode)source).isReadOnly());
		}
	}
}
