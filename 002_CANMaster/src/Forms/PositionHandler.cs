/*
 * Stores a control's bounds rectangle and anchor flags in XML, with no editor panel of its own.
 * Bounds go to a Bounds element with Left, Top, Width and Height attributes; anchors go to an
 * Anchors element holding one empty child element per set flag, so loading tests for the presence
 * of each child. Copying moves both values directly between configurations.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using CAN.Tools;
using CANMaster.Forms.Editors;
using CAN.CANOpen;

namespace CANMaster.Forms
{
	public class PositionHandler : AbstractConfigurationHandler
	{

		public override Type getConfigurationType()
		{
			return typeof(IPosition);
		}


		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			IPosition position = (IPosition)configuration;

			// The rectangle is built locally and handed to setBounds only after all four
			// attributes parse, so a partial failure leaves the old bounds intact.
			Rectangle rectangle = new Rectangle();
			try
			{
				XmlNode boundsNode = xmlNode.GetElementsByTagName("Bounds")[0];
				rectangle.Y = MyConvert.ToInt(boundsNode.Attributes["Top"].Value);
				rectangle.Width = MyConvert.ToInt(boundsNode.Attributes["Width"].Value);
				rectangle.Height = MyConvert.ToInt(boundsNode.Attributes["Height"].Value);
				rectangle.X = MyConvert.ToInt(boundsNode.Attributes["Left"].Value);
				position.setBounds(rectangle);
			}
			catch(Exception)
			{
				Console.Error.WriteLine("Error Reading Bound Properties");
			}

			// An Anchors element with no children yields AnchorStyles.None, while a missing
			// Anchors element makes the lookup throw and falls back to Top plus Left. Example:
			// children Top and Right give Top | Right.
			AnchorStyles anchors;
			try
			{
				anchors = AnchorStyles.None;
				XmlElement anchorsElement = (XmlElement)xmlNode.GetElementsByTagName("Anchors")[0];
				if(anchorsElement.GetElementsByTagName("Top").Count > 0)
				{
					anchors |= AnchorStyles.Top;
				}
				if(anchorsElement.GetElementsByTagName("Right").Count > 0)
				{
					anchors |= AnchorStyles.Right;
				}
				if(anchorsElement.GetElementsByTagName("Bottom").Count > 0)
				{
					anchors |= AnchorStyles.Bottom;
				}
				if(anchorsElement.GetElementsByTagName("Left").Count > 0)
				{
					anchors |= AnchorStyles.Left;
				}
			}
			catch(Exception)
			{
				anchors = AnchorStyles.Top | AnchorStyles.Left;
				Console.Error.WriteLine("Error Reading Anchor Properties");
			}

			position.setAnchors(anchors);
		}


		public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			IPosition position = (IPosition)configuration;

			XmlElement boundElement = xmlNode.OwnerDocument.CreateElement("Bounds");
			xmlNode.AppendChild(boundElement);
			boundElement.SetAttribute("Left", position.getBounds().Left.ToString());
			boundElement.SetAttribute("Top", position.getBounds().Top.ToString());
			boundElement.SetAttribute("Width", position.getBounds().Width.ToString());
			boundElement.SetAttribute("Height", position.getBounds().Height.ToString());

			XmlNode anchorsElement = xmlNode.OwnerDocument.CreateElement("Anchors");
			xmlNode.AppendChild(anchorsElement);
			// Each flag is tested by masking, so a combined value such as Top | Left writes both a
			// Top and a Left child.
			if((position.getAnchors() & AnchorStyles.Top) == AnchorStyles.Top)
			{
				anchorsElement.AppendChild(xmlNode.OwnerDocument.CreateElement("Top"));
			}
			if((position.getAnchors() & AnchorStyles.Right) == AnchorStyles.Right)
			{
				anchorsElement.AppendChild(xmlNode.OwnerDocument.CreateElement("Right"));
			}
			if((position.getAnchors() & AnchorStyles.Bottom) == AnchorStyles.Bottom)
			{
				anchorsElement.AppendChild(xmlNode.OwnerDocument.CreateElement("Bottom"));
			}
			if((position.getAnchors() & AnchorStyles.Left) == AnchorStyles.Left)
			{
				anchorsElement.AppendChild(xmlNode.OwnerDocument.CreateElement("Left"));
			}
		}


		/// <summary>
		/// Returning null means ObjectPanelLoader.getHandler, which compares a panel's exact type
		/// with this value, never selects this handler.
		/// </summary>
		public override Type getEditorPanelType()
		{
			return null;
		}


		public override UserControl createEditorPanel(IConfiguration configuration)
		{
			// No editor exists, so callers receive null instead of a panel.
			return null;
		}


		/// <summary>
		/// Nothing to read, since no panel is ever created for positions.
		/// </summary>
		public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
		{
		}


		public override void copyProperties(IConfiguration source, IConfiguration target)
		{
			IPosition positionSource = (IPosition)source;
			IPosition positionTarget = (IPosition)target;

			positionTarget.setBounds(positionSource.getBounds());
			positionTarget.setAnchors(positionSource.getAnchors());
		}


		public override bool isPanelValid(UserControl panel)
		{
			return true;
		}


		public override string getName()
		{
			return "Position";
		}
	}
}
