/*
 * Keeps process-wide string settings in an XML file in the working directory, loaded once when
 * inst() is first called. Each setting is a child element of the root, named by its key. get
 * checks the document first, then registered defaults, and throws NotSupportedException if neither
 * has the key. set only changes memory; save, restoreDefault and the finalizer write the file.
 * Typed overloads convert through Convert.ChangeType.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace CAN
{
  public class Preferences
  {
    private static Preferences singleton;
    private XmlDocument doc;
    private XmlNode root;
    private String pathToPrefs = WorkingDir.Path + "preferences.xml";

    Dictionary<string, string> defaultValues = new Dictionary<string, string>();

    public void registerDefaultValue(string key, string value)
    {
      // Registering the same key twice throws ArgumentException from Dictionary.Add.
      defaultValues.Add(key, value);
    }

    private Preferences()
    {
      doc = new XmlDocument();
      // Without a file, an empty document gets a new "preferences" root, so get falls back to
      // defaults.
      if (File.Exists(pathToPrefs))
      {
        doc.Load(pathToPrefs);
      }
      root = doc.DocumentElement;
      if (root == null)
      {
        root = doc.CreateElement("preferences");
        doc.AppendChild(root);
      }
    }

    /// <summary>
    /// Finalization writes any unsaved in-memory changes.
    /// </summary>
    ~Preferences()
    {
      save();
    }

    /// <summary>
    /// Created on the first call and reused afterwards.
    /// </summary>
    public static Preferences inst()
    {
      if (singleton == null)
      {
        singleton = new Preferences();
      }
      return singleton;
    }

    public int getInt(string key)
    {
      string value = get(key);
      // Only a lowercase "0x" prefix means hex: "0x1F4" gives 500 and "250" gives 250.
      if (value.StartsWith("0x"))
      {
        return Convert.ToInt32(value.Substring(2), 16);
      }
      else
      {
        return Convert.ToInt32(value);
      }
    }

    public string get(string key)
    {
      // Element names are compared case-sensitively, and the first match wins over any later
      // duplicate.
      foreach (XmlNode node in root.ChildNodes)
      {
        if (node.NodeType == XmlNodeType.Element && node.Name == key)
        {
          return node.InnerText;
        }
      }

      if (defaultValues.ContainsKey(key))
      {
        return defaultValues[key];
      }
      else
      {
        throw new NotSupportedException("The preference " + key + " is not implemented");
      }
    }

    public T get<T>(string key)
    {
      return (T)Convert.ChangeType(this.get(key), typeof(T));
    }

    public void set<T>(string key, T value)
    {
      this.set(key, (string)Convert.ChangeType(value, typeof(string)));
    }

    public void registerDefaultValue<T>(string key, T value)
    {
      registerDefaultValue(key, (string)Convert.ChangeType(value, typeof(string)));
    }

    /// <summary>
    /// The key becomes an XML element name, so it must be a valid name or CreateElement throws.
    /// </summary>
    public void set(string key, string value)
    {
      foreach (XmlNode node in root.ChildNodes)
      {
        if (node.NodeType == XmlNodeType.Element && node.Name == key)
        {
          node.InnerText = value;
          return; //finnish
        }
      }

      //not exist yet => create:
      XmlElement ele = doc.CreateElement(key);
      ele.InnerText = value;
      root.AppendChild(ele);
    }

    /// <summary>
    /// ["a","b"] is stored as "a,b"; an empty list is stored as "".
    /// </summary>
    public void setKeyAsCSV(string key, List<string> values)
    {
      string newValue = "";
      foreach (string item in values)
      {
        newValue += item + ",";
      }

      if (newValue.Length > 0)
      {
        newValue = newValue.Substring(0, newValue.Length - 1);
      }
      set(key, newValue);
    }

    public List<string> getValuesFromCSVKey(string key)
    {
      string raw = get(key);
      List<string> items = new List<string>();
      // Empty items are dropped, so "" gives an empty list and "a,,b" gives ["a","b"].
      foreach (string item in raw.Split(','))
      {
        if (item.Length > 0)
        {
          items.Add(item);
        }
      }
      return items;
    }

    public void save()
    {
      save(pathToPrefs);
    }

    public void save(string filename)
    {
      try
      {
        // Failures deleting the old file are ignored; Save then writes the file.
        System.IO.File.Delete(filename);
      }
      catch (Exception)
      {
      }
      doc.Save(filename);
    }

    /// <summary>
    /// Only keys with registered defaults are overwritten; other stored keys remain, and the result
    /// is saved right away.
    /// </summary>
    public void restoreDefault()
    {
      foreach (KeyValuePair<string, string> pair in defaultValues)
      {
        this.set(pair.Key, pair.Value);
      }
      save();
    }
  }
}
