/*
 * Mirrors an Export folder tree between the project and remote locations, and writes the project's
 * notes as HTML pages that an external Writer process turns into PDFs. ExportHandler walks both
 * trees folder by folder. It copies a file in whichever direction has no counterpart or a newer
 * write time, converting between rtf and the remote format when a name needs it, and reports a
 * running count through its Progress event. OutlineFile rebuilds the notes pages for the project,
 * characters, items, locations and each chapter, and stops at the first conversion that yields no
 * PDF, reporting it in a message box.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace ywsynch
{
  class ExportHandler
  {
    /// <summary>
    /// Wraps one file seen on either side. IsProjectFile sets the direction: a project file
    /// converts to the remote format and a remote file converts to rtf.
    /// </summary>
    private class SynchFile{
      public SynchFile(FileInfo info, bool isProjectFile)
      { this.Info = info; this.IsProjectFile = isProjectFile; }
      public FileInfo Info { get; private set; }
      public bool IsProjectFile { get; private set; }
      /// <summary>
      /// Name the file takes on the remote side. With RemoteFormat "docx", project file a.rtf maps
      /// to a.docx, while a file that needs no conversion keeps its own name.
      /// </summary>
      public string RemoteName
      { get {
        if (!needsConversion)
        {
          return this.Info.Name;
        }
        return Path.GetFileNameWithoutExtension(this.Info.Name) + "." + Settings.RemoteFormat;
      } }
      /// <summary>
      /// Name the file takes in the project, so remote b.docx maps to b.rtf. synchFolders matches
      /// remote files to project files by this name.
      /// </summary>
      public string LocalName
      { get {
        if (!needsConversion)
        {
          return this.Info.Name;
        }
        return Path.GetFileNameWithoutExtension(this.Info.Name) + ".rtf";     
      } }
      /// <summary>
      /// True only when the remote format is not rtf and the extension is the one this side
      /// converts from: .rtf for project files, or the remote format for remote files. Any other
      /// file is copied under its own name.
      /// </summary>
      private bool needsConversion
      {
        get
        {
          if (Settings.RemoteFormat == "rtf")
          {
            return false;
          }
          if (IsProjectFile && Info.Extension.ToLower() != ".rtf")
          {
            return false;
          }
          if (!IsProjectFile && Info.Extension.ToLower() != "." + Settings.RemoteFormat)
          {
            return false;
          }
          return true;
        }
      }
      /// <summary>
      /// Copies into destFolder, overwriting any file there and converting first when needed. A
      /// converted result that does not exist raises ConvertFailedException.
      /// </summary>
      public void Copy(string destFolder)
      {
        FileInfo target;
        if (!this.needsConversion)
        {
          target = Info.CopyTo(Path.Combine(destFolder, this.Info.Name), true);
        }
        else
        {
          string outputFormat = this.IsProjectFile ? Settings.RemoteFormat : "rtf";
          // Convert puts its output in the temp folder and returns it whether or not it was
          // written, hence the Exists check.
          var temp = SynchSceneInfo.Convert(this.Info.FullName, outputFormat);
          if (!temp.Exists)
          {
            throw new ConvertFailedException();
          }
          target = temp.CopyTo(Path.Combine(destFolder, this.IsProjectFile ? RemoteName : LocalName), true);
        }
        // Stamping the copy with the source's write time makes the pair compare equal, so the
        // strict < checks in synchFolders do not copy it again.
        target.LastWriteTimeUtc = this.Info.LastWriteTimeUtc; 
      }
    }


    public event EventHandler<SynchProjectInfo.ProgressEventArgs> Progress;

    private string _remoteExportFolder;
    private string _projectExportFolder;
    /// <summary>
    /// Progress total, first set to the number of project-side files. raiseProgress lifts it to
    /// _count whenever the count overtakes it.
    /// </summary>
    private int _fileCount;
    private int _count;

    /// <summary>
    /// Both sides sync their Export subfolder, not the roots passed in.
    /// </summary>
    public ExportHandler(string projectFolder, string remoteFolder)
    {
      _remoteExportFolder = Path.Combine(remoteFolder, "Export");
      _projectExportFolder = Path.Combine(projectFolder, "Export");
    }

    public void Export()
    {
      if (!Directory.Exists(_projectExportFolder) && !Directory.Exists(_remoteExportFolder))
      { // nothing to do
        return;
      }
      // Only project-side files are counted, so remote-only files push the running count past this
      // total, and raiseProgress then grows it.
      _fileCount = Directory.Exists(_projectExportFolder) ? Directory.GetFiles(_projectExportFolder, "*.*", SearchOption.AllDirectories).Count() : 0;
      synchFolders(_projectExportFolder, _remoteExportFolder);
    }

    /// <summary>
    /// Runs two passes per folder. Project files go out where the remote copy is missing or older,
    /// then remote files come in where the project copy is missing or older; equal write times copy
    /// nothing. Both file lists are captured before either pass, so files copied in the first pass
    /// are not seen by the second.
    /// </summary>
    private void synchFolders(string projectFolder, string remoteFolder)
    {
      // Missing folders on either side are created so that each recursion can list both.
      if (!Directory.Exists(projectFolder))
      {
        Directory.CreateDirectory(projectFolder);
      }
      if (!Directory.Exists(remoteFolder))
      {
        Directory.CreateDirectory(remoteFolder);
      }
      List<SynchFile> pFiles = Directory.GetFiles(projectFolder).Select(f => new SynchFile(new FileInfo(f), true)).ToList();
      List<SynchFile> rFiles = Directory.GetFiles(remoteFolder).Select(f => new SynchFile(new FileInfo(f), false)).ToList();
      foreach (SynchFile pFile in pFiles)
      {
        // Matches by the remote file's project-side name, ignoring case. Two remote files that map
        // to the same name make SingleOrDefault throw.
        SynchFile dupe = rFiles.SingleOrDefault(rf => rf.LocalName.ToLower() == pFile.Info.Name.ToLower());
        if (dupe == null || dupe.Info.LastWriteTimeUtc < pFile.Info.LastWriteTimeUtc)
        {
          pFile.Copy(remoteFolder);
        }
        raiseProgress();
      }
      foreach (SynchFile rFile in rFiles)
      {
        SynchFile dupe = pFiles.SingleOrDefault(pf => pf.RemoteName.ToLower() == rFile.Info.Name.ToLower());
        if (dupe == null || dupe.Info.LastWriteTimeUtc < rFile.Info.LastWriteTimeUtc)
        {
          rFile.Copy(projectFolder);
        }
        raiseProgress();
      }
      // Subfolders are recursed from each side, so a folder present on both is walked twice. Files
      // synced on the first walk carry equal write times and are not copied on the second, though
      // progress is raised again for them.
      Directory.GetDirectories(projectFolder).Select(pf => new DirectoryInfo(pf)).ToList()
        .ForEach(pf => synchFolders(pf.FullName, Path.Combine(remoteFolder, pf.Name)));
      Directory.GetDirectories(remoteFolder).Select(rf => new DirectoryInfo(rf)).ToList()
        .ForEach(rf => synchFolders(Path.Combine(projectFolder, rf.Name), rf.FullName));
    }

    /// <summary>
    /// Each processed file counts once, whether copied or not. Example: 3 project files and 2
    /// remote files give counts 1 to 5, with the total lifted from 3 to 4 and then to 5.
    /// </summary>
    private void raiseProgress()
    {
      if (++_count > _fileCount)
      {
        _fileCount = _count;
      }
      if (Progress != null)
      {
        Progress(this, new SynchProjectInfo.ProgressEventArgs(_fileCount, _count));
      }
    }
  }


  /// <summary>
  /// Writes the project's notes pages into the remote folders, deleting each page's old HTML first.
  /// </summary>
  class OutlineFile
  {
    YwProject _project;

    public OutlineFile(YwProject project)
    { _project = project; }

    /// <summary>
    /// Pages are written in order. A ConvertFailedException skips every page still to come,
    /// including any remaining chapters, and shows a single message.
    /// </summary>
    public void Update()
    {
      try // in case LibreOffice is still running and conversion isn't possible?
      {
        writeProjectNotes();
        writeCharacterNotes();
        writeItemsLocations("Items", _project.Items);
        writeItemsLocations("Locations", _project.Locations);
        foreach (var chapter in _project.Chapters)
        {
          writeChapterNotes(chapter);
        }
      }
      catch (ConvertFailedException)
      {
        System.Windows.Forms.MessageBox.Show("An attempt to convert a notes file to pdf has failed.\r\n\r\nPlease ensure that you do not have an\r\ninstance of LibreOffice Writer already running.", "Conversion Failure",
          System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// A chapter page is written even when the chapter has no scenes. Sequence numbers pad to two
    /// digits, so chapter 3, scene 7 heads as "03 Title - 07 Title".
    /// </summary>
    private void writeChapterNotes(YwChapter chapter)
    {
      string htmlName = Path.Combine(chapter.RemotePath, "Notes.html");
      if (File.Exists(htmlName))
      {
        File.Delete(htmlName);
      }
      using (var sw = new StreamWriter(htmlName))
      {
        startHtml(sw);
        sw.WriteLine("<h1>{0:00} {1}</h1><p>{2}</p>", chapter.SeqNbr, prepare(chapter.Title), prepare(chapter.Desc));
        foreach (var scene in chapter.Scenes)
        {
          sw.WriteLine("<h2>{0:00} {1} - {2:00} {3}</h2>", scene.Chapter.SeqNbr, prepare(scene.Chapter.Title), scene.SeqNbr, prepare(scene.Title));
          if (scene.Desc != "")
          {
            sw.WriteLine("<p>{0}</p>", prepare(scene.Desc));
          }
          if (scene.Notes != "")
          {
            sw.WriteLine("<p>{0}</p>", prepare(scene.Notes));
          }
          var chars = scene.Characters;
          if (chars.Length > 0)
          {
            sw.WriteLine("<p>");
            foreach (var character in chars)
            {
              // The first character is shown in bold and each later one starts a new line within
              // the same paragraph.
              if (character == chars[0])
              {
                sw.Write("<strong>{0}</strong>", prepare(character.Title));
              }
              else
              {
                sw.Write("<br>{0}", prepare(character.Title));
              }
            }
            sw.WriteLine("</p>");
          }
        }
        endHtml(sw);
      }
      convert(htmlName);
    }

    private void writeProjectNotes()
    {
      string htmlName = Path.Combine(_project.RemoteProjFolder, "Notes.html");
      if (File.Exists(htmlName))
      {
        File.Delete(htmlName);
      }
      // Returns after deleting the old page, so an empty notes list leaves no HTML page.
      if (_project.Notes.Length == 0)
      {
        return;
      }
      using (var sw = new StreamWriter(htmlName))
      {
        startHtml(sw);
        sw.WriteLine("<h1>{0}</h1>", prepare(_project.Title));
        foreach (var note in _project.Notes)
        {
          sw.WriteLine("<h2>{0}</h2><p>{1}</p>", prepare(note.Title), prepare(note.Desc));
        }
        endHtml(sw);
      }
      convert(htmlName);
    }

    private void writeCharacterNotes()
    {
      string htmlName = Path.Combine(_project.RemoteProjFolder, "Characters.html");
      if (File.Exists(htmlName))
      {
        File.Delete(htmlName);
      }
      if (_project.Characters.Length == 0)
      {
        return;
      }
      using (var sw = new StreamWriter(htmlName))
      {
        startHtml(sw);
        foreach (var character in _project.Characters)
        {
          // Major characters get an h1 heading and the rest get h2.
          sw.WriteLine("<h{1}>{0}</h{1}>", prepare(character.Title), character.Major ? "1" : "2");
          if (character.FullName != "")
          {
            sw.WriteLine("<p>{0}</p>", prepare(character.FullName));
          }
          if (character.Major)
          {
            sw.WriteLine("<p><strong>Major Character</strong></p>");
          }
          if (character.Bio != "")
          {
            sw.WriteLine("<p>{0}</p>", prepare(character.Bio));
          }
          if (character.Goals != "")
          {
            sw.WriteLine("<p>{0}</p>", prepare(character.Goals));
          }           
          if (character.Desc != "")
          {
            sw.WriteLine("<p>{0}</p>", prepare(character.Desc));
          }
          if (character.Notes != "")
          {
            sw.WriteLine("<p>{0}</p>", prepare(character.Notes));
          }
        }
        endHtml(sw);
      }
      convert(htmlName);
    }

    /// <summary>
    /// Encodes markup characters first, then turns each newline into a line break, so a&lt;b
    /// followed by a newline and c becomes a&amp;lt;b&lt;br&gt;c.
    /// </summary>
    private string prepare(string s)
    {
      return HttpUtility.HtmlEncode(s).Replace("\n", "<br>");
    }

    private void startHtml(StreamWriter s)
    {
      s.WriteLine("<html><body>");
    }

    private void endHtml(StreamWriter s)
    {
      s.WriteLine("</body></html>");
    }

    /// <summary>
    /// Shared by Items and Locations; name picks the page, for example Items.html.
    /// </summary>
    private void writeItemsLocations(string name, YwProject.ItemLocation[] items)
    {
      string htmlName = Path.Combine(_project.RemoteProjFolder, name + ".html");
      if (File.Exists(htmlName))
      {
        File.Delete(htmlName);
      }
      if (items.Length == 0)
      {
        return;
      }
      using (var sw = new StreamWriter(htmlName))
      {
        startHtml(sw);
        foreach (var item in items)
        {
          sw.WriteLine("<h1>{0}</h1>", prepare(item.Title));
          if (item.Aka != "")
          {
            sw.WriteLine("<p>{0}</p>", prepare(item.Aka));
          }
          if (item.Desc != "")
          {
            sw.WriteLine("<p>{0}</p>", prepare(item.Desc));
          }
        }
        endHtml(sw);
      }
      convert(htmlName);
    }

    /// <summary>
    /// Turns name.html into name.pdf in the same folder. When PDF notes are off or the converter is
    /// missing, the HTML stays as the page. After a successful run the HTML is deleted, so only the
    /// PDF remains.
    /// </summary>
    private void convert(string htmlName)
    {
      string dir = Path.GetDirectoryName(htmlName);
      string docName = Path.Combine(dir, Path.GetFileNameWithoutExtension(htmlName) + ".pdf");
      // Removing the old PDF up front means a disabled conversion leaves no stale PDF, and any PDF
      // found after the run is this run's output.
      if (File.Exists(docName))
      {
        File.Delete(docName);
      }
      if (!Settings.PdfNotes || !File.Exists(Settings.SwriterPath))
      {
        return;
      }
      // -outdir points the output at the HTML's own folder, which is where docName expects it.
      string args = String.Format(
        @"-convert-to {0} -headless -outdir ""{1}"" ""{2}""", "pdf", dir, htmlName
      );
      var p = new Process();
      p.StartInfo.FileName = Settings.SwriterPath;
      p.StartInfo.Arguments = args;
      p.StartInfo.CreateNoWindow = true;
      p.StartInfo.UseShellExecute = false;
      p.Start();
      p.WaitForExit(); // lose this and never know when process has finished
      p.Dispose();
      if (!File.Exists(docName))
      {
        throw new ConvertFailedException();
      }
      File.Delete(htmlName);

    }
  }
}
