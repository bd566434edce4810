/*
 * Bundles the four files a controller update needs into one XML package, and unpacks such a
 * package again. ExportToFile reads each path in the struct as text and stores it as the inner
 * text of a named element under one root, with the bare file name and, for the bootloader, its
 * version as attributes. ExtractAndImport loads that XML, writes each element's text into a target
 * folder under its stored name, and points the struct's fields at the new files. The two methods
 * share only the element and attribute names, so renaming one side breaks the other.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace FirmwareMaster
{
    /// <summary>
    /// Holds a collection of file paths that constitute the necessary package of updatable files for a particular controller type
    /// </summary>
    public struct BinaryFileCollection
    {
        /// <summary>
        /// Path to the firmware file
        /// </summary>
        public string FirmwareFile;
        /// <summary>
        /// Path to the bootloader file
        /// </summary>
        public string BootloaderFile;
        /// <summary>
        /// Version of the bootloader file, as a numeric value.
        /// </summary>
        public int BootloaderVersion;
        /// <summary>
        /// Path to the updateloader file
        /// </summary>
        public string UpdateLoaderFile;
        /// <summary>
        /// Path to the file that converts firmware files back to "plain" format
        /// </summary>
        public string ConverterFile;
        /// <summary>
        /// If true, block transfer will be used (should give faster firmware downloads)
        /// </summary>
        public bool BlockTransferSupport;

        /// <summary>
        /// Each file is read whole with File.ReadAllText, so contents travel as text, and only the
        /// file name, not its folder, is kept. Save runs last, so if any of the four reads throws,
        /// target is not written.
        /// </summary>
        public void ExportToFile(string target)
        {
            System.Xml.XmlDocument d = new System.Xml.XmlDocument();
            
           
            System.Xml.XmlElement root = d.CreateElement("FirmwareMasterCollection");
            d.AppendChild(root);
            // bool.ToString gives "True" or "False", which Convert.ToBoolean reads back on import.
            root.SetAttribute("BlockTransferSupport", this.BlockTransferSupport.ToString());

            System.Xml.XmlElement FirmwareEl = d.CreateElement("Firmware");
            FirmwareEl.SetAttribute("Filename",Path.GetFileName(this.FirmwareFile));
            FirmwareEl.InnerText = File.ReadAllText(this.FirmwareFile);
            root.AppendChild(FirmwareEl);

            System.Xml.XmlElement BootloaderEl = d.CreateElement("Bootloader");
            BootloaderEl.SetAttribute("Filename",Path.GetFileName(this.BootloaderFile));
            BootloaderEl.SetAttribute("Version",this.BootloaderVersion.ToString());
            BootloaderEl.InnerText = File.ReadAllText(this.BootloaderFile);
            root.AppendChild(BootloaderEl);

            System.Xml.XmlElement UpdateLoaderEl = d.CreateElement("UpdateLoader");
            UpdateLoaderEl.SetAttribute("Filename",Path.GetFileName(this.UpdateLoaderFile));
            UpdateLoaderEl.InnerText = File.ReadAllText(this.UpdateLoaderFile);
            root.AppendChild(UpdateLoaderEl);

            System.Xml.XmlElement ConverterEl = d.CreateElement("Converter");
            ConverterEl.SetAttribute("Filename",Path.GetFileName(this.ConverterFile));
            ConverterEl.InnerText = File.ReadAllText(this.ConverterFile);
            root.AppendChild(ConverterEl);

            d.Save(target);

        }

        /// <summary>
        /// Accepts a package name only if it is non-empty, has no directory part (GetFileName
        /// returns it unchanged) and is not "." or "..". For example, "fw.hex" with folder "C:\out"
        /// gives "C:\out\fw.hex", while "sub\fw.hex" throws, so every written file lands directly
        /// in targetFolder.
        /// </summary>
        private static string PackageTargetPath(string targetFolder, string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || fileName != Path.GetFileName(fileName) || fileName == "." || fileName == "..")
                throw new InvalidDataException("Invalid file name in package: " + fileName);
            return targetFolder + Path.DirectorySeparatorChar + fileName;
        }

        /// <summary>
        /// Because this is a struct, the loaded paths are stored in the instance this is called on;
        /// calling it on a copy leaves the original unchanged.
        /// </summary>
        public void ExtractAndImport(string source, string targetFolder)
        {
            System.Xml.XmlDocument d = new System.Xml.XmlDocument();
            // With no resolver, loading does not fetch external resources such as DTDs that the
            // package refers to.
            d.XmlResolver = null;
            d.Load(source);
            System.Xml.XmlElement root = d.DocumentElement;

            // If the root lacks this attribute, the indexer yields null and reading Value throws
            // before any file is written.
            this.BlockTransferSupport = Convert.ToBoolean(root.Attributes["BlockTransferSupport"].Value);

            // Each element kind gets its own pass over the children, in the order Firmware,
            // Bootloader, UpdateLoader, Converter. Text nodes and comments fail the XmlElement
            // check and are skipped. A kind that is absent leaves its field unchanged. A kind that
            // appears twice writes both files, and the field ends up holding the later one.
            foreach (System.Xml.XmlNode child in root.ChildNodes)
            {
                if (typeof(System.Xml.XmlElement).IsAssignableFrom(child.GetType()))
                {
                    System.Xml.XmlElement casted = (System.Xml.XmlElement)child;
                    if (casted.Name == "Firmware")
                    {
                        string target=PackageTargetPath(targetFolder, casted.Attributes["Filename"].Value);
                        File.WriteAllText(target,casted.InnerText);
                        this.FirmwareFile = target;
                    }
                }

            }

            foreach (System.Xml.XmlNode child in root.ChildNodes)
            {
                if (typeof(System.Xml.XmlElement).IsAssignableFrom(child.GetType()))
                {
                    System.Xml.XmlElement casted = (System.Xml.XmlElement)child;
                    if (casted.Name == "Bootloader")
                    {
                        string target = PackageTargetPath(targetFolder, casted.Attributes["Filename"].Value);
                        File.WriteAllText(target, casted.InnerText);
                        this.BootloaderFile = target;
                        // A non-numeric Version throws here, after the bootloader file has already
                        // been written and its path stored.
                        this.BootloaderVersion = Convert.ToInt32(casted.Attributes["Version"].Value);                        
                    }
                }

            }

            foreach (System.Xml.XmlNode child in root.ChildNodes)
            {
                if (typeof(System.Xml.XmlElement).IsAssignableFrom(child.GetType()))
                {
                    System.Xml.XmlElement casted = (System.Xml.XmlElement)child;
                    if (casted.Name == "UpdateLoader")
                    {
                        string target = PackageTargetPath(targetFolder, casted.Attributes["Filename"].Value);
                        File.WriteAllText(target, casted.InnerText);
                        this.UpdateLoaderFile = target;
                    }
                }

            }

            foreach (System.Xml.XmlNode child in root.ChildNodes)
            {
                if (typeof(System.Xml.XmlElement).IsAssignableFrom(child.GetType()))
                {
                    System.Xml.XmlElement casted = (System.Xml.XmlElement)child;
                    if (casted.Name == "Converter")
                    {
                        string target = PackageTargetPath(targetFolder, casted.Attributes["Filename"].Value);
                        File.WriteAllText(target, casted.InnerText);
                        this.ConverterFile = target;
                    }
                }

            }


        }
   
        
    }
}
