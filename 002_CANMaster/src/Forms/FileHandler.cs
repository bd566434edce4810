using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CAN.Tools;
using CANMaster.Forms.Editors;

namespace CANMaster.Forms
{
	/// <summary>
	/// Stores the file of a control in a "File" element, relative to the folder of the view file,
	/// and edits it through a file picker that uses the control's file filter.
	/// </summary>
	public class FileHandler : AbstractConfigurationHandler
	{

		public override string getName()
		{
			return "File";
		}


		public override Type getConfigurationType()
		{
			return typeof(IFile);
		}


		public override void loadProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			// A missing element leaves the file unset; a file that cannot be opened is logged.
			try
			{
				string file = xmlNode.GetElementsByTagName("File")[0].InnerText;
				((IFile)configuration).setFile(Path.GetFullPath(Path.Combine(xmlDocumentFolder, file)));
			}
			catch(Exception)
			{
				Console.Error.WriteLine("Error Reading File Properties");
			}
		}


		public override void saveProperties(IConfiguration configuration, XmlElement xmlNode, string xmlDocumentFolder)
		{
			// A control without a file gets no element.
			string file = ((IFile)configuration).getFile();
			if (file == null || file == "")
			{
				return;
			}
			XmlElement element = xmlNode.OwnerDocument.CreateElement("File");
			element.InnerText = FileName.relativePath(file, xmlDocumentFolder);
			xmlNode.AppendChild(element);
		}


		public override UserControl createEditorPanel(IConfiguration configuration)
		{
			FileEditor editor = new FileEditor(((IFile)configuration).getFileFilter());
			copyProperties(configuration, editor);
			return editor;
		}


		public override Type getEditorPanelType()
		{
			return typeof(FileEditor);
		}


		public override void savePropertiesFromPanel(IConfiguration configuration, UserControl panel)
		{
			copyProperties((IConfiguration)panel, configuration);
		}


		/// <summary>
		/// Only an existing file is taken from the panel.
		/// </summary>
		public override bool isPanelValid(UserControl panel)
		{
			return File.Exists(((FileEditor)panel).getFile());
		}


		/// <summary>
		/// A source without a file leaves the target unchanged.
		/// </summary>
		public override void copyProperties(IConfiguration source, IConfiguration target)
		{
			if (((IFile)source).getFile() != null)
			{
				((IFile)target).setFile(((IFile)source).getFile());
			}
		}
	}
}
