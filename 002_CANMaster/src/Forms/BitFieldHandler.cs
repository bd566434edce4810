/*
 * Moves a bit-field control's list of bit strings between its configuration, an XML object element
 * and a BitFieldEditor panel. The XML form is a Bitfields element holding one Field element per
 * string, in list order, so saving and then loading keeps the order of the bits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using CAN.Tools;
using CAN.CANOpen;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
	public class BitFieldHandler : AbstractConfigurationHandler
	{

		public override string getName()
		{
			return "Bitfield";
		}


		public override Type getConfigurationType()
		{
			return typeof(IBitField);
		}


		/// <summary>
		/// Reads every Field below the first Bitfields element. If that element is absent or any
		/// step throws, the exception is swallowed and the configuration keeps its previous bits.
		/// </summary>
		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			try
			{
				List<String> bits = new List<String>();
				foreach(XmlElement field in ((XmlElement)xmlNode.GetElementsByTagName("Bitfields")[0]).GetElementsByTagName("Field"))
				{
					bits.Add(field.InnerText);
				}
				((IBitField)configuration).setBits(bits.ToArray());
			}
			catch(Exception) {}
		}


		/// <summary>
		/// Example: bits {"Run", "Fault"} become one Bitfields element with two Field children, Run
		/// then Fault.
		/// </summary>
		public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			XmlElement bitfield = xmlNode.OwnerDocument.CreateElement("Bitfields");
			XmlElement field;

			foreach(String bitstring in ((IBitField)configuration).getBits())
			{
				field = xmlNode.OwnerDocument.CreateElement("Field");
				field.InnerText = bitstring;
				bitfield.AppendChild(field);
			}

			xmlNode.AppendChild(bitfield);
		}


		public override UserControl createEditorPanel(IConfiguration configuration)
		{
			BitFieldEditor control = new BitFieldEditor();
			control.setBits(((IBitField)configuration).getBits());
			return control;
		}


		public override Type getEditorPanelType()
		{
			return typeof(BitFieldEditor);
		}


		public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
		{
			((IBitField)configuration).setBits(((BitFieldEditor)panel).getBits());
		}


		public override void copyProperties(IConfiguration source, IConfiguration target)
		{
			((IBitField)target).setBits(((IBitField)source).getBits());
		}


		public override bool isPanelValid(UserControl panel)
		{
			return true;
		}
	}
}
