/*
 * Keeps a per-project .yws XML record of the chapters and scenes as last written to the remote
 * folder, holding each one's id, sequence number and title, along with the last synch time. The
 * private queries compare that record with the current project to find chapters and scenes whose
 * remote name changed or which disappeared. CleanupRemote then renames, moves or deletes the
 * remote folders and files to match, and rewrites the record. Each change is saved at once through
 * save(). The queries need a RemoteFiles element, so their public callers check for it first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace ywsynch {
  #region YwProjectSynch

  public class YwProjectSynchSettings {
    public YwProjectSynchSettings(YwProject project) {
      _project = project;
      // The record sits in the remote project folder, named after the cleaned title; "A/B" gives
      // "A_B.yws".
      _filename = Path.Combine(_project.RemoteProjFolder, Utils.CleanupName(_project.Title) + ".yws");

      if (File.Exists(_filename)) {
        using (StreamReader sr = new StreamReader(_filename)) {
          _document = XDocument.Parse(sr.ReadToEnd());
        }
      }
      else {
        // With no existing file, an empty SynchSettings root is built in memory, and nothing is
        // written until a setter or save runs.
        _document = new XDocument(new XElement("SynchSettings"));
      }
      _settings = _document.Root;
    }

    public DateTime LastSynch {
      get {
        if (_settings.Attribute("LastSynch") != null) {
          return Convert.ToDateTime(_settings.Attribute("LastSynch").Value);
        } else {
          // A missing attribute reads as DateTime.MinValue, and the setter turns MinValue back
          // into removing the attribute, so the two round-trip.
          return DateTime.MinValue;
        }
      }
      set {
        if (value == DateTime.MinValue) {
          _settings.SetAttributeValue("LastSynch", null);
        } else {
          // Stored to whole seconds, so fractions of a second are lost.
          _settings.SetAttributeValue("LastSynch", value.ToString("yyyy-MM-dd HH:mm:ss"));
        }
        save();
      }
    }

    public void SaveRemoteFileDetails() {

      // The whole list is replaced rather than merged, so entries for chapters and scenes no
      // longer in the project drop out.
      var existingFileSetList = _settings.Element("RemoteFiles");
      if (existingFileSetList != null) {
        existingFileSetList.Remove();
      }

      var fileSetList = new XElement("RemoteFiles");
      _settings.Add(fileSetList);
      foreach (var chapter in _project.Chapters) {
        XElement chapterFiles = new XElement("Chapter",
          new XAttribute("Id", chapter.Id),
          new XAttribute("SeqNbr", chapter.SeqNbr),
          new XAttribute("Title", chapter.Title));
        foreach (var scene in chapter.Scenes) {
          XElement sceneFile = new XElement("Scene",
            new XAttribute("Id", scene.Id),
            new XAttribute("SeqNbr", scene.SeqNbr),
            new XAttribute("Title", scene.Title));
          chapterFiles.Add(sceneFile);
        }
        fileSetList.Add(chapterFiles);
      }
      save();
    }

    /// <summary>
    /// The inner join on Id keeps only chapters present in both the project and the record. A
    /// change in SeqNbr or Title changes the remote folder name, which is "{SeqNbr:00} {Title}" in
    /// the record's terms. The record's elements are returned so CleanupRemote can update them in
    /// place.
    /// </summary>
    private IEnumerable<XElement> renamedChapters {
      get {
        return (from pc in _project.Chapters
                join rc in _settings.Element("RemoteFiles").Elements("Chapter") on pc.Id equals rc.Attribute("Id").Value
                select new { pc, rc })
                .Where(c => c.pc.SeqNbr != (int)c.rc.Attribute("SeqNbr") || c.pc.Title != c.rc.Attribute("Title").Value)
                .Select(c => c.rc);
      }
    }

    /// <summary>
    /// A scene also counts as renamed when it has moved to another chapter, which shows up as its
    /// recorded parent chapter Id differing from its current chapter's.
    /// </summary>
    private IEnumerable<XElement> renamedScenes {
      get {
        return (from ps in _project.GetAllScenes()
                join rs in _settings.Element("RemoteFiles").Elements("Chapter").Elements("Scene") on ps.Id equals rs.Attribute("Id").Value
                select new { ps, rs })
                .Where(c => c.ps.SeqNbr != (int)c.rs.Attribute("SeqNbr")
                  || c.ps.Title != c.rs.Attribute("Title").Value
                  || c.ps.Chapter.Id != c.rs.Parent.Attribute("Id").Value)
                .Select(c => c.rs);
      }
    }

    /// <summary>
    /// The left outer join yields recorded chapters whose Id matches no project chapter.
    /// </summary>
    private IEnumerable<XElement> deletedChapters {
      get {
        return (from rc in _settings.Element("RemoteFiles").Elements("Chapter")
                join pc in _project.Chapters on rc.Attribute("Id").Value equals pc.Id into chaps
                from c in chaps.DefaultIfEmpty()
                select new { rc, c })
                .Where(c => c.c == null)
                .Select(c => c.rc);
      }
    }

    /// <summary>
    /// A scene moved between chapters keeps its Id, so it lands in renamedScenes, not here.
    /// </summary>
    private IEnumerable<XElement> deletedScenes {
      get {
        return (from rs in _settings.Element("RemoteFiles").Elements("Chapter").Elements("Scene")
                join ps in _project.GetAllScenes() on rs.Attribute("Id").Value equals ps.Id into scns
                from c in scns.DefaultIfEmpty()
                select new { rs, c })
                .Where(c => c.c == null)
                .Select(c => c.rs);
      }
    }

    public bool RemoteMatchesProject {
      get {
        // Has the remote project list files been created?
        if (_settings.Element("RemoteFiles") == null) {
          // With no record yet, nothing has been written remotely to reconcile, so the remote
          // counts as matching.
          return true;
        }

        // Check for any outstanding changes
        if (renamedChapters.Any()) return false;
        if (renamedScenes.Any()) return false;
        if (deletedChapters.Any()) return false;
        if (deletedScenes.Any()) return false;

        // No changes needed
        return true;
      }
    }

    public void CleanupRemote() {

      // We CAN'T cleanup the remote files if we don't know what we did last time!
      if (_settings.Element("RemoteFiles") == null) {
        return;
      }

      // Temporary names used for swapped targets
      List<string> tempNames = new List<string>();

      // Rename chapter folders
      foreach (var rc in renamedChapters) {
        // First() cannot come up empty here, because renamedChapters only returns records joined
        // to a project chapter.
        YwChapter pc = _project.Chapters.Where(c => c.Id == rc.Attribute("Id").Value).First();
        // The old folder name is rebuilt from the record, so SeqNbr 3 with title "Intro" gives "03
        // Intro".
        string oldName = Path.Combine(_project.RemoteProjFolder, String.Format("{0:00} {1}", (int)rc.Attribute("SeqNbr"), Utils.CleanupName(rc.Attribute("Title").Value)));
        string newName = Path.Combine(_project.RemoteProjFolder, pc.RemoteName);
        string tempName = newName;
        // If the target folder already exists, as when two chapters swap numbers, the folder goes
        // to "<new>.Temp" first to avoid a collision. The second stage finishes the move.
        if (Directory.Exists(oldName) && Directory.Exists(newName)) {
          tempName += ".Temp";
          tempNames.Add(tempName);
        }
        if (Directory.Exists(oldName)) {
          Directory.Move(oldName, tempName);
        }
        // The record is updated in place, so scene paths built later from rs.Parent point at the
        // chapter's new folder, where its scene files now live.
        rc.SetAttributeValue("SeqNbr", pc.SeqNbr);
        rc.SetAttributeValue("Title", pc.Title);
      }

      // Do second stage renaming
      foreach (var name in tempNames) {
        // Strips the five characters of ".Temp" to reach the final name. Every renamed chapter has
        // left its old folder by now, so one still standing there is a deleted chapter's.
        string finalName = name.Substring(0, name.Length - 5);
        if (Directory.Exists(finalName)) {
          Directory.Delete(finalName, true);
        }
        Directory.Move(name, finalName);
      }

      // Rename scene files
      tempNames = new List<string>();
      // This is evaluated after the chapter records are updated, so a scene whose only change was
      // its chapter's rename no longer appears here. Its file already moved with the folder.
      foreach (var rs in renamedScenes) {
        XElement rc = rs.Parent;
        YwScene ps = _project.GetAllScenes().Where(s => s.Id == rs.Attribute("Id").Value).First();
        // The old path is the recorded chapter folder plus "{SeqNbr:00} {Title}.{RemoteFormat}",
        // for example "03 Intro/02 Arrival" with that extension.
        string oldName = Path.Combine(_project.RemoteProjFolder, Path.Combine(String.Format("{0:00} {1}", (int)rc.Attribute("SeqNbr"), Utils.CleanupName(rc.Attribute("Title").Value)), String.Format("{0:00} {1}.{2}", (int)rs.Attribute("SeqNbr"), Utils.CleanupName(rs.Attribute("Title").Value), Settings.RemoteFormat)));
        string newPath = Path.Combine(_project.RemoteProjFolder, ps.Chapter.RemoteName);
        string newName = Path.Combine(_project.RemoteProjFolder, Path.Combine(ps.Chapter.RemoteName, ps.RemoteName));
        string tempName = newName;

        // Ensure target directory exists
        if (!Directory.Exists(newPath)) {
          Directory.CreateDirectory(newPath);
        }

        // Use temporary names for direct file swaps
        if (File.Exists(oldName) && File.Exists(newName)) {
          tempName += ".Temp";
          tempNames.Add(tempName);
        }
        if (File.Exists(oldName)) {
          File.Move(oldName, tempName);
        }
      }

      // Deleted chapters are removed after renames, so scenes moved out of them are kept; a folder
      // that a renamed chapter has taken over is left alone.
      foreach (var rc in deletedChapters) {
        string oldName = Path.Combine(_project.RemoteProjFolder, String.Format("{0:00} {1}", (int)rc.Attribute("SeqNbr"), Utils.CleanupName(rc.Attribute("Title").Value)));
        if (Directory.Exists(oldName) && !_project.Chapters.Any(c => c.RemoteName == Path.GetFileName(oldName))) {
          // Missing chapter => erase remote chapter directory and all files
          Directory.Delete(oldName, true);
        }
      }

      // Delete scene files
      foreach (var rs in deletedScenes) {
        XElement rc = rs.Parent;
        // Scenes of a deleted chapter usually fail the File.Exists check, since their folder was
        // removed just above.
        string oldName = Path.Combine(_project.RemoteProjFolder, Path.Combine(String.Format("{0:00} {1}", (int)rc.Attribute("SeqNbr"), Utils.CleanupName(rc.Attribute("Title").Value)), String.Format("{0:00} {1}.{2}", (int)rs.Attribute("SeqNbr"), Utils.CleanupName(rs.Attribute("Title").Value), Settings.RemoteFormat)));
        if (File.Exists(oldName)) {
          // Missing scene => get rid of remote scene file
          File.Delete(oldName);
        }
      }
      // Clean up entries of deleted scenes
      deletedScenes.Remove();

      // Do second stage renaming
      foreach (var name in tempNames) {
        File.Move(name, name.Substring(0, name.Length - 5));
      }

      // Refresh list of current remote files
      SaveRemoteFileDetails();
    }

    private void save() {
      // When the remote folder is missing, nothing is written and changes stay in memory only.
      if (Directory.Exists(Path.GetDirectoryName(_filename))) {
        _settings.Document.Save(_filename);
      }
    }

    private YwProject _project;
    private XDocument _document;
    /// <summary>
    /// The root SynchSettings element of _document, which all reads and edits go through.
    /// </summary>
    private XElement _settings;
    private string _filename;
  }
  #endregion

}
