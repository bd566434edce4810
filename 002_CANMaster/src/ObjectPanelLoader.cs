/*
 * Builds object panels from XML files and writes them back, using a static registry of control
 * factories and configuration handlers. Each element under a panel file's objects element is
 * matched to a factory by node name, the factory creates the control, and every handler whose
 * configuration interface the control implements reads its part of the element. Saving runs the
 * reverse path: each control finds its factory by type and every applicable handler appends its
 * XML. The static constructor registers built-in entries, then types from assemblies in the
 * UserComponents folder, and registration order decides which factory wins.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;

using CAN;
using CAN.CANOpen;
using CAN.Tools;
using CANMaster.Forms;

namespace CANMaster
{
	/// <summary>
	/// Loads XML
	/// </summary>
	public static class ObjectPanelLoader
	{
		/// <summary>
		/// Loading and saving take the first matching factory, so built-ins win over
		/// assembly-loaded factories that claim the same node name or control.
		/// </summary>
		private static List<AbstractObjectFactory> factories;
		/// <summary>
		/// Every handler whose configuration type a control implements applies to it, in this
		/// list's order.
		/// </summary>
		private static List<AbstractConfigurationHandler> handlers;
		
		static ObjectPanelLoader()
		{
			factories = new List<AbstractObjectFactory>();
			handlers = new List<AbstractConfigurationHandler>();
			
			// Register Default Generators
			registerObjectFactory(new Forms.TextBoxFactory());
			registerObjectFactory(new Forms.CommandFactory());
			registerObjectFactory(new Forms.BitFieldFactrory());
			registerObjectFactory(new Forms.SDODropDownListFactory());
			registerObjectFactory(new Forms.SDOGraphicFactory());
			registerObjectFactory(new Forms.UnitLabelFactory());
			registerObjectFactory(new Forms.LabelFactory());
			registerObjectFactory(new Forms.BorderFactory());
			registerObjectFactory(new Forms.ImageFactory());
			registerObjectFactory(new Forms.PDOListenerFactory());
			registerObjectFactory(new Forms.FrameListenerFactory());
			registerObjectFactory(new Forms.ScripterFactory());
			registerObjectFactory(new Forms.SyncFactory());
			registerObjectFactory(new Forms.AnySDOFactory());
			registerObjectFactory(new Forms.FrameSenderFactory());
			registerObjectFactory(new Forms.SRDOVisualizerFactory());
			registerObjectFactory(new Forms.TRBTableFactory());
			registerObjectFactory(new Forms.J1939ReadFieldFactory());
			registerObjectFactory(new Forms.J1939WriteFieldFactory());
			registerObjectFactory(new Forms.J1939WriteButtonFactory());
			registerObjectFactory(new Forms.HelpButtonFactory());
			
			// Register Default Handlers
			registerObjectHandler(new SDOHandler());
			registerObjectHandler(new TitleHandler());
			registerObjectHandler(new DescriptionHandler());
			registerObjectHandler(new J1939ReadSetupHandler());
			registerObjectHandler(new J1939WriteSetupHandler());
			registerObjectHandler(new BitFieldHandler());
			registerObjectHandler(new ObjectLabelHandler());
			registerObjectHandler(new CommandMasksHandler());
			registerObjectHandler(new ValueAssignementHandler());
			registerObjectHandler(new FileHandler());
			registerObjectHandler(new GraphicalPositionHandler());
			registerObjectHandler(new CobIdFilterHandler());
			registerObjectHandler(new PDOFilterHandler());
			registerObjectHandler(new ProtectionModeHandler());
			registerObjectHandler(new FontHandler());
			registerObjectHandler(new PDOMappingHandler());
			registerObjectHandler(new CyclicHandler());
			registerObjectHandler(new SafetyHandler());
			registerObjectHandler(new PositionHandler());

			try
			{
				// The folder name is appended directly to WorkingDir.Path; if the folder does not
				// exist, the DirectoryNotFoundException below is swallowed and only the built-in
				// entries are used.
				string[] files = Directory.GetFiles(WorkingDir.Path+"UserComponents", "*.dll");
				foreach (string file in files)
				{
					// A failure loading one file or creating one of its types is written to the
					// console and scanning moves to the next file; entries already registered from
					// that file stay registered.
					try
					{
						Assembly assembly = Assembly.LoadFile(file);
						
						foreach (Type type in assembly.GetTypes())
						{
							if (typeof(AbstractObjectFactory).IsAssignableFrom(type))
							{
								System.Reflection.ConstructorInfo ctor = type.GetConstructor(new Type[0]);
								// A type without a public parameterless constructor is skipped;
								// the rest of the assembly's types are still scanned.
								if (ctor == null) continue;
								object instance = ctor.Invoke(new object[0]);
								registerObjectFactory((AbstractObjectFactory)instance);
							}
							
							if (typeof(AbstractConfigurationHandler).IsAssignableFrom(type))
							{
								System.Reflection.ConstructorInfo ctor = type.GetConstructor(new Type[0]);
								if (ctor == null) continue;
								object instance = ctor.Invoke(new object[0]);
								registerObjectHandler((AbstractConfigurationHandler)instance);
							}
						}
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex);
					}
				}
			}
			catch (DirectoryNotFoundException)
			{
			}
		}


		public static List<AbstractConfigurationHandler> getHandlers(object control)
		{
			List<AbstractConfigurationHandler> result = new List<AbstractConfigurationHandler>();
			foreach (AbstractConfigurationHandler handler in handlers)
			{
				// Matching uses the control's runtime type, so a control implementing several
				// configuration interfaces gets one handler for each, e.g. one implementing ITitle
				// and IPosition gets TitleHandler and PositionHandler.
				if (handler.getConfigurationType().IsAssignableFrom(control.GetType()))
					result.Add(handler);
			}

			return result;
		}


		public static AbstractConfigurationHandler getHandler(UserControl panel)
		{
			foreach (AbstractConfigurationHandler handler in handlers)
			{
				// Exact type equality: a subclass of an editor panel type does not match, and
				// handlers returning null for their panel type never match.
				if (panel.GetType() == handler.getEditorPanelType())
					return handler;
			}

			return null;
		}


		/// <summary>
		/// Returns the registered Factories
		/// </summary>
		/// <returns>A list with the registered Factories.</returns>
		public static List<AbstractObjectFactory> getRegisteredFactories()
		{
			// A copy is returned so callers cannot change the registry by editing the list.
			return new List<AbstractObjectFactory>(factories);
		}


		/// <summary>
		/// Registers a Factory instance identified by the XmlNodeName
		/// </summary>
		/// <param name="factory"></param>
		public static void registerObjectFactory(AbstractObjectFactory factory)
		{
			factories.Add(factory);
		}


		public static void registerObjectHandler(AbstractConfigurationHandler factory)
		{
			handlers.Add(factory);
		}


		/// <summary>
		/// Loads an XML defined object panel and loads it to this instance.
		/// The XML-Definition can be found
		/// </summary>
		/// <param name="file">XML Definition File</param>
		public static void loadObjectPanel(ObjectPanel panel, Node canNode, String file)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(file);
			panel.setSourceFile(file);
			panel.ToolTipText = file;

			try
			{
				// The edsFile text is resolved against the panel file's directory and made
				// absolute; if the element is missing, the exception is swallowed and no EDS file
				// is set.
				panel.setESDFile(Path.GetFullPath(Path.GetDirectoryName(file)+Path.DirectorySeparatorChar+xmlDocument.DocumentElement.GetElementsByTagName("edsFile").Item(0).InnerText));
			}
			catch(Exception) {}

			try
			{
				panel.Text = xmlDocument.DocumentElement.GetElementsByTagName("title").Item(0).InnerText;
			}
			catch(Exception)
			{
				// "-" marks a missing title; savePanel omits the title element for this value, so
				// it round-trips.
				panel.Text = "-";
			}

			// Layout is suspended and scrolling turned off while controls are added, then both are
			// restored at the end.
			panel.AutoScroll = false;
			panel.SuspendLayout();
			// Only the first objects element is read and it must exist; non-element children such
			// as comments or whitespace are skipped, as are elements that no factory claims.
			foreach(XmlNode node in xmlDocument.DocumentElement.GetElementsByTagName("objects")[0].ChildNodes)
			{
				if(typeof(XmlElement).IsAssignableFrom(node.GetType()))
				{
					XmlElement objectNode = (XmlElement)node;
					foreach(AbstractObjectFactory factory in ObjectPanelLoader.factories)
					{
						if(factory.getXmlNodeName() == objectNode.Name)
						{
							Control control = factory.createObject(canNode, panel.getOD());
							foreach(AbstractConfigurationHandler handler in getHandlers(control))
							{
								// Handlers receive the folder of the XML file, not the file path.
								handler.loadProperties((IConfiguration)control, objectNode, Path.GetDirectoryName(file));
							}
							panel.Controls.Add(control);
							break;
						}
					}
				}
			}
			panel.ResumeLayout();
			panel.AutoScroll = true;
		}


		/// <summary>
		/// Saves an XML defined object panel to this file
		/// </summary>
		public static void savePanel(ObjectPanel panel, string file)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.AppendChild(xmlDocument.CreateElement("form"));
			XmlElement node;

			node = xmlDocument.CreateElement("svnVersion");
			node.InnerText = "$Rev: $ $Date: $ $Author: $";
			xmlDocument.DocumentElement.AppendChild(node);

			if(panel.getEDSFileName() != null)
			{
				node = xmlDocument.CreateElement("edsFile");
				// The EDS path is converted by FileName against the target file, and the element
				// is left out when the panel has no EDS file.
				node.InnerText = new FileName(panel.getEDSFileName()).ToString(file);
				xmlDocument.DocumentElement.AppendChild(node);
			}
			if(panel.Text != "-")
			{
				node = xmlDocument.CreateElement("title");
				node.InnerText = panel.Text;
				xmlDocument.DocumentElement.AppendChild(node);
			}

			XmlElement objects = xmlDocument.CreateElement("objects");
			xmlDocument.DocumentElement.AppendChild(objects);

			// Controls that no registered factory claims are not written.
			foreach(Control control in panel.Controls)
			{
				foreach(AbstractObjectFactory factory in ObjectPanelLoader.factories)
				{
					if(factory.isMyType(control))
					{
						XmlElement newNode = xmlDocument.CreateElement(factory.getXmlNodeName());
						objects.AppendChild(newNode);
						foreach(AbstractConfigurationHandler handler in getHandlers(control))
						{
							handler.saveProperties((IConfiguration)control, newNode, Path.GetDirectoryName(file));
						}
						break;
					}
				}
			}

			xmlDocument.Save(file);
			panel.setSourceFile(file);
		}


		/// <summary>
		/// Returns the first factory claiming the control, or null; a non-Control argument makes
		/// each cast throw, and those and any isMyType exceptions are swallowed, so it then returns
		/// null.
		/// </summary>
		public static AbstractObjectFactory getFactory(object c)
		{
			foreach(AbstractObjectFactory factory in factories)
			{
				try
				{
					if(factory.isMyType((Control)c))
					{
						return factory;
					}
				}
				catch(Exception)
				{
				}
			}
			return null;
		}
	}
}
