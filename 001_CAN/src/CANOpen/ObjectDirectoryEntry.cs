/*
 * Holds the attributes of one object-directory entry as parsed from key=value lines of a DCF file.
 * set maps known keys case-insensitively onto fields; it derives the byte length from the data
 * type code and the read and write flags from the access type, and ignores unknown keys. Parents
 * keep a list of sub-entries, and each sub-entry links back to its parent and shares its index.
 * Numeric values are read as hex with a "0x" prefix, as negative decimal with a leading "-", and
 * otherwise as decimal, and are stored as uint.
 */
using System;
using System.Collections.Generic;

namespace CAN.CANOpen
{
  public abstract class ObjectDirectoryEntry
  {
    public uint objectType;
    public string name = "";
    public int compactSubObj;
    public uint dataType;
    /// <summary>
    /// Stays 1 until a DataType key is read.
    /// </summary>
    public int dataLenght = 1;
    public bool readable;
    public bool writeable;
    public bool pdoMapping;
    public uint parameterValue;
    /// <summary>
    /// Set together with parameterValue, and read by updateDcfParameterValues to decide which
    /// entries to write back.
    /// </summary>
    public bool activeParameterValue;
    public uint defaultValue;
    public int index;
    public int subIndex;


    /// <summary>
    /// Maps data type codes 2 to 9 to CLR types. Any other code throws NotSupportedException,
    /// including 0, which is what an entry holds when no DataType key was read.
    /// </summary>
    public Type DataType
    {
      get
      {
        switch (this.dataType)
        {
          case 0x02:
            return typeof(sbyte);
          case 0x03:
            return typeof(short);
          case 0x04:
            return typeof(int);
          case 0x05:
            return typeof(byte);
          case 0x06:
            return typeof(ushort);
          case 0x07:
            return typeof(uint);
          case 0x08:
            return typeof(float);
          case 0x09:
            return typeof(string);

          default:
            throw new NotSupportedException();
        }
      }
    }

    public bool IsArray
    {
      get
      {
        // An object type code of 8 marks an array.
        return this.objectType == 8;
      }
    }
    public int ArraySize
    {
      get
      {
        // Comes from CompactSubObj and is 0 when that key is absent.
        return this.compactSubObj;
      }
    }

    public override string ToString()
    {
      return "0x" + index.ToString("X") + "-" + subIndex.ToString("X") + " " + name;
    }

    /// <summary>
    /// Keys are compared after lowercasing both sides, but they are not trimmed, so "DataType "
    /// with a trailing space matches nothing.
    /// </summary>
    internal void set(string key, string value)
    {
      if (key.ToLower() == "ParameterName".ToLower())
      {
        name = value;
        return;
      }

      if (key.ToLower() == "ObjectType".ToLower())
      {
        objectType = this.getInt(value);
        return;
      }

      if (key.ToLower() == "CompactSubObj".ToLower())
      {
        compactSubObj = (int)this.getInt(value);
        return;
      }

      if (key.ToLower() == "DataType".ToLower())
      {
        dataType = this.getInt(value);
        // Byte length derived from data type: codes 3 and 6 give 2, codes 4, 7 and 8 give 4,
        // everything else 1.
        switch (this.dataType)
        {
          case 0x03:
          case 0x06:
            dataLenght = 2;
            break;
          case 0x04:
          case 0x07:
          case 0x08:
            dataLenght = 4;
            break;
          default:
            dataLenght = 1;
            break;
        }

        return;
      }

      if (key.ToLower() == "AccessType".ToLower())
      {
        // "const" is treated like "ro". Any unknown access type clears both flags.
        switch (value.ToLower())
        {
          case "ro":
            readable = true;
            writeable = false;
            break;
          case "const":
            readable = true;
            writeable = false;
            break;
          case "wo":
            readable = false;
            writeable = true;
            break;
          case "rw":
            readable = true;
            writeable = true;
            break;
          default:
            readable = false;
            writeable = false;
            break;
        }
        return;
      }

      if (key.ToLower() == "PDOMapping".ToLower())
      {
        // Only the exact text "0" yields false.
        pdoMapping = (value != "0");
        return;
      }

      if (key.ToLower() == "DefaultValue".ToLower())
      {
        defaultValue = this.getInt(value);
        return;
      }

      if (key.ToLower() == "ParameterValue".ToLower())
      {
        parameterValue = this.getInt(value);
        activeParameterValue = true;
        return;
      }
    }

    /// <summary>
    /// "0x1A" gives 26, "12" gives 12, and "-5" gives -5 cast to uint, which is 4294967291. Text
    /// that is not numeric throws FormatException, which buildTreeItem catches and drops.
    /// </summary>
    private uint getInt(string s)
    {
      if (s.ToLower().StartsWith("0x"))
      {
        return Convert.ToUInt32(s.Substring(2), 16);
      }
      else if (s.StartsWith("-"))
      {
        string newString = s.TrimStart(new char[] { '-' });
        int signedInt = -1 * Convert.ToInt32(newString);
        return (uint)signedInt;
      }
      return Convert.ToUInt32(s, 10);
    }
  }


  public class ObjectDirectoryParentEntry : ObjectDirectoryEntry
  {
    public LinkedList<ObjectDirectorySubEntry> subObjects = new LinkedList<ObjectDirectorySubEntry>();

    /// <summary>
    /// Returns 0 when there are no sub-entries.
    /// </summary>
    public uint getMaxSubindex()
    {
      int size = 0;
      foreach (ObjectDirectorySubEntry sub in subObjects)
      {
        if (sub.subIndex > size)
        {
          size = sub.subIndex;
        }
      }
      return (uint)size;
    }

    public ObjectDirectorySubEntry getSubObject(int subIndex)
    {
      return getSubObject(subIndex, false);
    }

    /// <summary>
    /// Searches linearly. When a new entry is created, it copies the parent's index, links back,
    /// and goes to the front of the list.
    /// </summary>
    internal ObjectDirectorySubEntry getSubObject(int subIndex, bool autoCreate)
    {
      foreach (ObjectDirectorySubEntry sub in subObjects)
      {
        if (sub.subIndex == subIndex)
        {
          return sub;
        }
      }
      if (!autoCreate)
      {
        return null;
      }
      ObjectDirectorySubEntry item = new ObjectDirectorySubEntry();
      item.parent = this;
      item.index = index;
      item.subIndex = subIndex;
      subObjects.AddFirst(item);

      return item;
    }
  }

  public class ObjectDirectorySubEntry : ObjectDirectoryEntry
  {
    public ObjectDirectoryParentEntry parent;
    public override string ToString()
    {
      // For example, index 0x1018 with sub-index 2 gives "0x1018-2 " followed by the parent's
      // name, " - ", and the entry's own name.
      return "0x" + index.ToString("X") + "-" + subIndex.ToString("X") + " " + parent.name + " - " + name;
    }
  }

}
