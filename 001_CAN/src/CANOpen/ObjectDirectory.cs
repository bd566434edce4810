/*
 * Parses an INI-style DCF text file (read as windows-1250) into a table of parent entries indexed
 * by their 16-bit object index, creating parents and sub-entries on demand as key=value lines
 * arrive. Headers such as "[1018sub2]" address a sub-entry and plain hex headers address a parent,
 * while other sections are ignored. The traversal methods hand entries to a callback: one visits
 * leaf entries (each sub-entry, or a parent that has none) and the other visits parents only.
 * updateDcfParameterValues reads the file text again, rewrites or appends ParameterValue lines for
 * every entry flagged as having one, refreshes the [FileInfo] section, and writes the result to a
 * second file.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CAN.CANOpen
{
  public class ObjectDirectory
  {
    /// <summary>
    /// Both traversals ignore the callback's return value, so returning true does not stop a walk.
    /// </summary>
    public delegate bool objectTraversal(ObjectDirectoryEntry part);

    /// <summary>
    /// Slots are addressed directly by object index 0..0xFFFF; a null slot means no object has that
    /// index.
    /// </summary>
    private ObjectDirectoryParentEntry[] lookup = new ObjectDirectoryParentEntry[0x10000];

    public ObjectDirectory(string file)
    {
      buildTree(file);
    }

    /// <summary>
    /// Counts readable leaf entries when rwSelect is 0 and writable ones when it is 1; any other
    /// value returns 0. Leaves are counted as traversObjectDirecory yields them, so a parent with
    /// sub-entries is not counted itself.
    /// </summary>
    public uint countObjects(int rwSelect)
    {

      ObjectDirectory.objectTraversal read = null;
      ObjectDirectory.objectTraversal write = null;



      uint size = 0;

      //get readable objects
      if (rwSelect == 0)
      {
        if (read == null)
        {
          // The anonymous method captures size, so each increment made during the traversal
          // changes the local that is returned.
          read = delegate(ObjectDirectoryEntry entry)
          {
            if (entry.readable){ size++; }
            return false;
          };
        }
        this.traversObjectDirecory(read);
      }
      else if (rwSelect == 1)
      {
        if (write == null) 
        {
          write = delegate(ObjectDirectoryEntry entry) { if (entry.writeable){ size++; } return false; };
        }
        this.traversObjectDirecory(write);
      }



      return size;
    }

    public void traversObjectDirecory(objectTraversal function)
    {
      // Indexes are scanned in ascending order, so callbacks see objects sorted by index;
      // sub-entries come in list order, which is the reverse of their creation order.
      for (int i = 0; i < 0x10000; i++)
      {
        if (lookup[i] != null)
        {
          ObjectDirectoryParentEntry root = lookup[i];
          // A parent with sub-entries is never passed itself; only its sub-entries are.
          if (root.subObjects.Count == 0)
          {
            function(root);
          }
          else
          {
            foreach (ObjectDirectorySubEntry obj in root.subObjects)
            {
              function(obj);
            }
          }
        }
      }
    }

    public void traversObjectDirecoryObjectOnly(objectTraversal function)
    {
      for (int i = 0; i < 0x10000; i++)
      {
        if (lookup[i] != null)
        {
          ObjectDirectoryParentEntry root = lookup[i];
          function(root);
        }
      }
    }

    /// <summary>
    /// Returns true only when every entry edit and the final write succeed; a failing entry sets
    /// false but the remaining entries are still processed and the file is still written.
    /// </summary>
    public bool updateDcfParameterValues(string inputFile, string outputFile)
    {

      // START: update dcf file with actual values
      bool error = true;
      string fileContent;
      // Input and output both use windows-1250, the same encoding buildTree parses with.
      StreamReader sr = new StreamReader(inputFile, Encoding.GetEncoding("windows-1250"));
      fileContent = sr.ReadToEnd();
      sr.Close();

      this.traversObjectDirecory(delegate(ObjectDirectoryEntry entry) {                
        if(entry.activeParameterValue){
          //edit the dcf object
          try{
            // Formats are uppercase hex without padding: index 0x1018 with sub-index 2 gives
            // "1018" and "2", matched against headers such as "[1018sub2]".
            string index = entry.index.ToString("X");
            string sub = entry.subIndex.ToString("X");
            
            // An empty result (no matching header) makes fileContent.Replace throw on an empty
            // search string, which the catch below turns into a false result.
            String objSec = this.getObjectSection(fileContent, index, sub);
            // The whole section text is later swapped within fileContent, so any identical copy of
            // that text elsewhere in the file changes too.
            String modObjSec = objSec;
            if (objSec.Contains("ParameterValue"))
            {
                    Regex e = new Regex("ParameterValue=.*\\r\\n", RegexOptions.Singleline);
                    // Only the pattern text reaches the static Replace, so Singleline is not
                    // applied: ".*" stops before "\n", and the match covers exactly the old
                    // ParameterValue line with its CRLF. The value is written in decimal, so a
                    // value read as "0x10" is written back as "16".
                    modObjSec = Regex.Replace(modObjSec, e.ToString(), "ParameterValue=" + entry.parameterValue + "\r\n");
            }
            else
            {
                    // Without an existing key, the new line goes after the last line of the
                    // section.
                    modObjSec = modObjSec + "ParameterValue=" + entry.parameterValue + "\r\n"; 
            }

            //update parameter
            fileContent = fileContent.Replace(objSec, modObjSec);
          
          }catch{
            error = false;
          }
        }
                
        return false;
        });

      // FileInfo is rewritten after all parameter edits, working on the already edited text.
      fileContent = this.editFileInfo(fileContent, inputFile, outputFile);

      // write back to file:
      try
      {
        // append is false, so an existing output file is overwritten.
        StreamWriter sw = new StreamWriter(outputFile, false, Encoding.GetEncoding("windows-1250"));
        sw.Write(fileContent);
        sw.Close();
      }
      catch (Exception ee)
      {
        MessageBox.Show("Error while writing to DCF File.\r\nNo Destination File selected?\r\n\r\n" + ee.Message, "File write Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        error = false;
      }
      // END: update dcf file with actual values
      return error;

    }

    /// <summary>
    /// Finds the [FileInfo] section text, sets the known keys it contains to the current Windows
    /// user, current time and date, output file name, version 1 and revision 1, sets or appends
    /// LastEDS, and substitutes the edited block back. Without a [FileInfo] section the content
    /// comes back unchanged.
    /// </summary>
    private string editFileInfo(string fileContent, string inputFile, string outputFile)
    {
      string line;
      string fileInfoSection = "";


      // extract fileInfo
      StringReader reader = new StringReader(fileContent);
      // The outer loop keeps reading after a section is found, so if several lines start with
      // "[FileInfo]", the last one wins.
      while ((line = reader.ReadLine()) != null)
      {
        if (line.StartsWith("[FileInfo]"))
        {

          fileInfoSection = line + "\r\n";
          while ((line = reader.ReadLine()) != null)
          {
            // The section ends at a blank line or at any line containing "[", even a value line
            // that happens to contain one.
            if (line.Contains("[") || line=="")
            {
              break;
            }
            fileInfoSection = fileInfoSection + line + "\r\n";
          }
        }
      }





      //remove empty lines
      fileInfoSection = Regex.Replace(fileInfoSection, "\\r\\n\\r\\n", "\r\n", RegexOptions.Singleline);

      // edit fileInfo
      string modFileInfoSection = fileInfoSection;

      //CreatedBy
      System.Text.RegularExpressions.Regex testExpr = new System.Text.RegularExpressions.Regex("CreatedBy=.*", RegexOptions.Singleline);
      // As with ParameterValue, only the pattern string is used, so ".*" consumes the value and
      // its "\r" but not "\n"; each replacement ends in "\r" to restore it. A key missing from the
      // section is not added.
      modFileInfoSection = System.Text.RegularExpressions.Regex.Replace(modFileInfoSection, testExpr.ToString(),
                                                             "CreatedBy=" + System.Security.Principal.WindowsIdentity.GetCurrent().Name + "\r");

      //ModifiedBy
      testExpr = new System.Text.RegularExpressions.Regex("ModifiedBy=.*", RegexOptions.Singleline);
      modFileInfoSection = System.Text.RegularExpressions.Regex.Replace(modFileInfoSection, testExpr.ToString(),
                                                             "ModifiedBy=" + System.Security.Principal.WindowsIdentity.GetCurrent().Name + "\r");

      //CreationTime
      testExpr = new System.Text.RegularExpressions.Regex("CreationTime=.*", RegexOptions.Singleline);
      // Time uses a 12-hour clock with an invariant AM/PM suffix, so 14:05 becomes "02:05PM".
      // Dates use two-digit month and day with literal hyphens.
      modFileInfoSection = System.Text.RegularExpressions.Regex.Replace(modFileInfoSection, testExpr.ToString(),
                                                             "CreationTime=" + DateTime.Now.ToString("hh:mmtt", CultureInfo.InvariantCulture) + "\r");


      //CreationDate
      testExpr = new System.Text.RegularExpressions.Regex("CreationDate=.*", RegexOptions.Singleline);
      modFileInfoSection = System.Text.RegularExpressions.Regex.Replace(modFileInfoSection, testExpr.ToString(),
                                                             "CreationDate=" + DateTime.Now.ToString("MM-dd-yyyy") + "\r");



      //ModificationTime
      testExpr = new System.Text.RegularExpressions.Regex("ModificationTime=.*", RegexOptions.Singleline);
      modFileInfoSection = System.Text.RegularExpressions.Regex.Replace(modFileInfoSection, testExpr.ToString(),
                                                             "ModificationTime=" + DateTime.Now.ToString("hh:mmtt", CultureInfo.InvariantCulture) + "\r");

      //ModificationDate
      testExpr = new System.Text.RegularExpressions.Regex("ModificationDate=.*", RegexOptions.Singleline);
      modFileInfoSection = System.Text.RegularExpressions.Regex.Replace(modFileInfoSection, testExpr.ToString(),
                                                             "ModificationDate=" + DateTime.Now.ToString("MM-dd-yyyy") + "\r");


      //FileName
      testExpr = new System.Text.RegularExpressions.Regex("FileName=.*", RegexOptions.Singleline);
      modFileInfoSection = System.Text.RegularExpressions.Regex.Replace(modFileInfoSection, testExpr.ToString(),
                                                             "FileName=" + Path.GetFileName(outputFile) + "\r");

      //FileVersion:
      testExpr = new System.Text.RegularExpressions.Regex("FileVersion=.*", RegexOptions.Singleline);
      // Version and revision are set to 1 whatever the input held.
      modFileInfoSection = System.Text.RegularExpressions.Regex.Replace(modFileInfoSection, testExpr.ToString(),
                                                             "FileVersion=" + 1 + "\r");

      //FileRevision
      testExpr = new System.Text.RegularExpressions.Regex("FileRevision=.*", RegexOptions.Singleline);
      modFileInfoSection = System.Text.RegularExpressions.Regex.Replace(modFileInfoSection, testExpr.ToString(),
                                                             "FileRevision=" + 1 + "\r");

      //Last EDS
            if (modFileInfoSection.Contains("LastEDS="))
            {
                testExpr = new System.Text.RegularExpressions.Regex("LastEDS=.*", RegexOptions.Singleline);
                modFileInfoSection = System.Text.RegularExpressions.Regex.Replace(modFileInfoSection, testExpr.ToString(),
                                                                       "LastEDS=" + Path.GetFileName(inputFile) + "\r");
            }
            else
            {
                // LastEDS is the only key that is added when missing, appended with a full CRLF.
                modFileInfoSection = modFileInfoSection + "LastEDS=" + Path.GetFileName(inputFile) + "\r\n"; 
            }
      //update parameter
      if (fileInfoSection != "")
      {
        // The check avoids Replace with an empty search string, which would throw.
        fileContent = fileContent.Replace(fileInfoSection, modFileInfoSection);
      }

      return fileContent;
    }

    /// <summary>
    /// Returns the header line plus the following lines, each ended with CRLF, stopping at a blank
    /// line, a line containing "[", or a line starting with ";". The "[indexsubN]" form is used
    /// when that text occurs anywhere in the file; otherwise it falls back to "[index]". The result
    /// is "" when no header matches, and matching is case-sensitive.
    /// </summary>
    public String getObjectSection(string fileContent, String index, String subindex)
    {
            String obj;
            String line; 

            if (fileContent.Contains(index + "sub" + subindex))
            {
                obj = "";
                StringReader reader2 = new StringReader(fileContent);
                while ((line = reader2.ReadLine()) != null)
                {
                    if (line.Contains("[" + index + "sub" + subindex + "]"))
                    {
                        obj = line + "\r\n";
                        while ((line = reader2.ReadLine()) != null)
                        {
                            if (line.Contains("[") || line.StartsWith(";"))
                            {
                                break;
                            }
                            if (line == "")
                            {
                                break;
                            }
                            obj = obj + line + "\r\n";
                        }
                        // Only the first matching header is used.
                        break;
                    }
                }
            }
            else
            {
                obj = "";
                StringReader reader2 = new StringReader(fileContent);
                while ((line = reader2.ReadLine()) != null)
                {
                    if (line.Contains("[" + index + "]"))
                    {
                        obj = line + "\r\n";
                        while ((line = reader2.ReadLine()) != null)
                        {
                            if (line.Contains("[") || line.StartsWith(";"))
                            {
                                break;
                            }
                            if (line == "")
                            {
                                break;
                            }
                            obj = obj + line + "\r\n";
                        }
                        break;
                    }
                }
            }
            return obj;
    }

    /// <summary>
    /// Never creates an entry; returns null for an unused index. Indexes outside 0..0xFFFF throw
    /// IndexOutOfRangeException.
    /// </summary>
    public ObjectDirectoryParentEntry getObject(int index)
    {
      return getObject(index, false);
    }

    /// <summary>
    /// Splitting on '[', ']' and '=' gives one part for a header and two for a setting:
    /// "[1018sub2]" yields "1018sub2", and "DataType=0x0007" yields "DataType" and "0x0007". Lines
    /// with three or more parts, such as a value containing '=', are skipped.
    /// </summary>
    private void buildTree(string path)
    {
      StreamReader reader = new StreamReader(path, Encoding.GetEncoding("windows-1250"));
      string section = null;
      string line;

      while ((line = reader.ReadLine()) != null)
      {
        if (!line.Trim().StartsWith(";"))
        { //no comment...
          string[] parts = line.Trim().Split(new char[] { '[', ']', '=' }, StringSplitOptions.RemoveEmptyEntries);
          // A key with an empty value, e.g. "DefaultValue=", also splits into one part but is no
          // header.
          if (parts.Length == 1 && line.Trim().StartsWith("["))
          {
            //section
            section = parts[0];
          }

          // Settings that appear before the first header are dropped.
          if (parts.Length == 2 && section != null)
          {
            this.buildTreeItem(section, parts[0], parts[1]);
          }
        }
      }

      reader.Close();
    }

    /// <summary>
    /// A section name is tested for "sub" case-insensitively: "1018sub2" splits into "1018" and
    /// "2", giving sub-entry 2 of parent 0x1018, both created if absent. Names that fail to parse
    /// as hex are ignored: the sub form drops them through the caught FormatException, and other
    /// headers such as "FileInfo" through TryParse.
    /// </summary>
    private void buildTreeItem(string section, string key, string value)
    {
      try
      {

        if (section.ToLower().Contains("sub"))
        {
          string[] parts = section.ToLower().Split(new string[] { "sub" }, StringSplitOptions.RemoveEmptyEntries);
          // Forms such as "1018sub" give a single part and are ignored.
          if (parts.Length != 2)
          {
            return;
          }

          int mainSection = Convert.ToInt32(parts[0], 16);
          int subSection = Convert.ToInt32(parts[1], 16);

          ObjectDirectoryParentEntry parent = this.getObject(mainSection, true);



          ObjectDirectorySubEntry item = parent.getSubObject(subSection, true);
          item.set(key, value);
        }
        else
        { //only EmergencyObject or ObjectDirecotry Header => ignore
          int index;
          if (int.TryParse(section, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out index))
          {
            ObjectDirectoryParentEntry item = this.getObject(index, true);
            item.set(key, value);
          }
        }
      }
      catch (FormatException)
      {
      }
    }

    /// <summary>
    /// With autobuild set, a missing slot is filled with a new parent that carries its index, so
    /// later calls for the same index return that same instance.
    /// </summary>
    private ObjectDirectoryParentEntry getObject(int index, bool autobuild)
    {
      if (lookup[index] != null)
      {
        return lookup[index];
      }
      else if (autobuild)
      {
        ObjectDirectoryParentEntry entry = new ObjectDirectoryParentEntry();
        entry.index = index;
        lookup[index] = entry;
        return entry;
      }
      else
      {
        return null;
      }
    }
  }
}
