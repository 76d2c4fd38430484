/*
 * Reads text from XML settings elements and turns titles into usable file names. Missing elements
 * give empty strings rather than null, so callers need no null checks.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using System.IO;


namespace ywsynch {
  public static class Utils {
    public static string GetDesc(XElement parent) {
      return GetDesc(parent, "Desc");
    }
    public static string GetDesc(XElement parent, string eltName) {

      XElement desc = parent.Element(eltName);
      if (desc == null) {
        return "";
      }
      // Only a CDATA child counts, so plain text such as <Desc>abc</Desc> yields an empty string.
      XCData CData = (from n in desc.Nodes()
                      where n is XCData
                      select (XCData)n)
                      .FirstOrDefault<XCData>();
      if (CData == null) {
        return "";
      }

      return CData.Value;
    }

    public static string CleanupName(string name) {
      // Replace characters not allowed in file names
      StringBuilder sb = new StringBuilder(name);
      // On Windows, for example, "Part 1: Intro?" becomes "Part 1_ Intro_".
      char[] invalidChars = Path.GetInvalidFileNameChars();
      foreach (char x in invalidChars) {
        sb.Replace(x, '_');
      }
      return sb.ToString();
    }
  }

  public static class XmlExtensions {
    public static string ElementValue(this XElement parent, XName name) {
      if (parent.Element(name) == null) {
        return "";
      } else {
        return parent.Element(name).Value;
      }
    }
  }
}
