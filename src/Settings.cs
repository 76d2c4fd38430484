/*
 * Keeps user settings in an XML file under the roaming application-data folder, loaded once into
 * one in-memory root element when the class is first used. Getters read an attribute or child
 * element of that root and return a default when it is absent. Setters change the tree and write
 * the whole file back at once. Recently opened projects are kept as Project elements with an
 * Opened time, and a helper searches the program folders for swriter.exe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;

namespace ywsynch
{
  static class Settings
  {
    private static XElement _settings;
    private static string _name;

    /// <summary>
    /// Creates the folder chain, and a file holding an empty Settings root if none exists, so the
    /// parse below always has a document to read.
    /// </summary>
    static Settings()
    {
      string p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fenralix");
      if (!Directory.Exists(p))
        Directory.CreateDirectory(p);
      p = Path.Combine(p, "ywSynch");
      if (!Directory.Exists(p))
        Directory.CreateDirectory(p);
      _name = Path.Combine(p, "ywSynch.xml");

      if (!File.Exists(_name))
      {
        using (StreamWriter sw = new StreamWriter(_name))
        {
          sw.WriteLine("<Settings/>");
        }
      }

      using (StreamReader sr = new StreamReader(_name))
      {
        _settings = XDocument.Parse(sr.ReadToEnd()).Root;
      }
    }

    private static void save()
    {
      _settings.Save(_name);
    }

    public static string RemoteRoot
    { 
      get 
      { 
        return (_settings.Attribute("RemoteRoot") ?? new XAttribute("RemoteRoot", "")).Value; 
      }
      set
      {
        _settings.SetAttributeValue("RemoteRoot", value);
        save();
      }
    }

    public static string SwriterPath
    {
      get
      {
        // With no Swriter element yet, reads return an empty string, and the setter creates the
        // element on its first write.
        if (_settings.Element("Swriter") == null)
          return "";
        return (_settings.Element("Swriter").Attribute("Path") ?? new XAttribute("Path", "")).Value;
      }
      set
      {
        if (_settings.Element("Swriter") == null)
          _settings.Add(new XElement("Swriter", new XAttribute("Path", value)));
        else
          _settings.Element("Swriter").SetAttributeValue("Path", value);
        save();
      }
    }

    public static string RemoteFormat
    {
      get
      {
        return (_settings.Attribute("RemoteFormat") ?? new XAttribute("RemoteFormat", "doc")).Value;
      }
      set
      {
        _settings.SetAttributeValue("RemoteFormat", value);
        save();
      }
    }

    public static string LastProject
    {
      // The first MruList entry, which is the newest by Opened time, or null when no listed file
      // still exists.
      get
      {
        string[] last = MruList;
        if (last.Length > 0)
          return last[0];
        else
          return null;
      }
      set
      {
        if (_settings.Element("MRU") == null)
          _settings.Add(new XElement("MRU"));
        // Names are matched ignoring case, so reopening a known project only refreshes its Opened
        // time.
        var p = _settings.Element("MRU").Elements("Project").Where(e => e.Value.ToLower() == value.ToLower()).SingleOrDefault();
        if (p == null)
        {
          p = new XElement("Project", value);
          _settings.Element("MRU").Add(p);
        }
        p.SetAttributeValue("Opened", DateTime.Now);
        save();
      }
    }

    public static string[] MruList
    {
      get
      {
        // An older single LastProject element is moved into the MRU list, stamped with the current
        // time, before the list is read.
        if (_settings.Element("LastProject") != null)
        {
          var lp = _settings.Element("LastProject").Value;
          _settings.Add(new XElement("MRU", new XElement("Project", new XAttribute("Opened", DateTime.Now), lp)));
          _settings.Element("LastProject").Remove();
        }
        if (_settings.Element("MRU") == null)
          return new string[0];
        // Entries whose file is missing are left out of the result but stay in the XML.
        return _settings.Element("MRU").Elements("Project")
          .Where(p => File.Exists(p.Value))
          .Select(p => new { p, Opened = Convert.ToDateTime(p.Attribute("Opened").Value) })
          .OrderByDescending(c => c.Opened).Select(c => c.p.Value).ToArray();
      }
    }

    public static bool PdfNotes
    {
      get
      {
        // Stored as Y or N, and any other value reads as false.
        return (_settings.Attribute("NotesAsPdf") ?? new XAttribute("NotesAsPdf", "N")).Value == "Y";
      }
      set
      {
        _settings.SetAttributeValue("NotesAsPdf", value ? "Y" : "N");
        save();
      }
    }

    /// <summary>
    /// The 32-bit Program Files folder is searched only if the first search finds nothing and that
    /// variable is set.
    /// </summary>
    public static string FindSwriter()
    {
      string pf = Environment.GetEnvironmentVariable("ProgramFiles");
      string path = findFile(new DirectoryInfo(pf), "swriter.exe");
      if (path != null)
        return path;
      pf = Environment.GetEnvironmentVariable("ProgramFiles(x86)");
      if (pf != null)
        path = findFile(new DirectoryInfo(pf), "swriter.exe");
      return path;
    }

    /// <summary>
    /// Checks this folder's files before its subfolders. Any exception gives null for that subtree,
    /// so an unreadable folder is skipped and the search continues with its siblings.
    /// </summary>
    private static string findFile(DirectoryInfo folder, string name)
    {
      try
      {
        var files = folder.GetFiles();
        var f = files.Where(file => file.Name.ToLower() == name.ToLower()).SingleOrDefault();
        if (f != null)
          return f.FullName;
        foreach (var subfolder in folder.GetDirectories())
        {
          var p = findFile(subfolder, name);
          if (p != null)
            return p;
        }
        return null;
      }
      catch
      {
        return null;
      }
    }

    public static bool SynchExport
    {
      get
      {
        return (_settings.Attribute("SynchExport") ?? new XAttribute("SynchExport", "N")).Value == "Y";
      }
      set
      {
        _settings.SetAttributeValue("SynchExport", value ? "Y" : "N");
        save();
      }
    }
  }
}
