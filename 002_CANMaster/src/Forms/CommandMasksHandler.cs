/*
 * Loads, saves and edits the four command masks of any ICommandMasks configuration. Saving appends
 * a Masks element under the given node, with the masks as hex attributes. Loading reads the first
 * Masks element below that node and parses the attributes back. Editing works through
 * CommandMasksEditor, which itself implements ICommandMasks, so copyProperties moves masks between
 * a configuration and its editor in either direction.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
	/// <summary>
	/// Stores the four command masks as hex attributes of one "Masks" element.
	/// </summary>
	public class CommandMasksHandler : AbstractConfigurationHandler
	{

		public override string getName()
		{
			return "Masks";
		}


		public override Type getConfigurationType()
		{
			return typeof(ICommandMasks);
		}


		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			ICommandMasks masks = (ICommandMasks)configuration;

			// Attributes are applied in order, so a missing one leaves it and the later ones
			// unchanged.
			try
			{
				// Takes the first Masks element anywhere below the node. When there is none, the
				// node is null and the next line throws into the catch.
				XmlNode masksNode = xmlNode.GetElementsByTagName("Masks")[0];
				masks.setPressedSetMask(MyConvert.ToUInt(masksNode.Attributes["PressedSet"].Value));
				masks.setPressedClearMask(MyConvert.ToUInt(masksNode.Attributes["PressedClear"].Value));
				masks.setReleasedSetMask(MyConvert.ToUInt(masksNode.Attributes["ReleasedSet"].Value));
				masks.setReleasedClearMask(MyConvert.ToUInt(masksNode.Attributes["ReleasedClear"].Value));
			}
			catch(Exception)
			{
				// The error is written and swallowed, so this method returns normally.
				Console.Error.WriteLine("Error Reading Mask Properties");
			}
		}


		public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			ICommandMasks masks = (ICommandMasks)configuration;

			XmlElement masksNode = xmlNode.OwnerDocument.CreateElement("Masks");
			xmlNode.AppendChild(masksNode);
			masksNode.SetAttribute("PressedSet", MyConvert.ToHex(masks.getPressedSetMask()));
			masksNode.SetAttribute("PressedClear", MyConvert.ToHex(masks.getPressedClearMask()));
			masksNode.SetAttribute("ReleasedSet", MyConvert.ToHex(masks.getReleasedSetMask()));
			masksNode.SetAttribute("ReleasedClear", MyConvert.ToHex(masks.getReleasedClearMask()));
		}


		public override UserControl createEditorPanel(IConfiguration configuration)
		{
			CommandMasksEditor editor = new CommandMasksEditor();
			copyProperties(configuration, editor);
			return editor;
		}


		public override Type getEditorPanelType()
		{
			return typeof(CommandMasksEditor);
		}


		public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
		{
			// A CommandMasksEditor panel passes both casts in copyProperties, since it implements
			// IConfiguration and ICommandMasks.
			copyProperties((IConfiguration)panel, configuration);
		}


		/// <summary>
		/// Every mask box must hold a decimal or 0x hex number.
		/// </summary>
		public override bool isPanelValid(UserControl panel)
		{
			return ((CommandMasksEditor)panel).isValid();
		}


		public override void copyProperties(IConfiguration sourceTypeLess, IConfiguration targetTypeLess)
		{
			ICommandMasks target = (ICommandMasks)targetTypeLess;
			ICommandMasks source = (ICommandMasks)sourceTypeLess;
			// The setters run one by one. When an editor is the source, a box that does not parse
			// throws here and leaves the earlier masks already copied.
			target.setPressedSetMask(source.getPressedSetMask());
			target.setPressedClearMask(source.getPressedClearMask());
			target.setReleasedSetMask(source.getReleasedSetMask());
			target.setReleasedClearMask(source.getReleasedClearMask());
		}
	}
}
