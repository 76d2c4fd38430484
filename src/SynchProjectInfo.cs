using System;
using System.IO;
using System.Linq;

namespace ywsynch
{
  class SynchProjectInfo
  {
    public event EventHandler<ProgressEventArgs> Progress;
    public class ProgressEventArgs : EventArgs
    {
      public int Total { get; private set; }
      public int Current { get; private set; }

      public ProgressEventArgs(int total, int current)
      { this.Total = total; this.Current = current; }
    }


    YwProject _project;
    public SynchSceneInfo[] Scenes { get; private set; }

    public SynchProjectInfo(YwProject project)
    {
      _project = project;
      this.Scenes = _project.GetAllScenes().Select(s => new SynchSceneInfo(s)).ToArray();
    }

    public void Synchronise()
    {
      // Writer is needed whenever a scene must be converted or notes become PDFs; with plain rtf
      // and no PDF notes it is never started.
      if (Settings.RemoteFormat != "rtf" || Settings.PdfNotes)
      {
        if (!File.Exists(Settings.SwriterPath))
        {
          System.Windows.Forms.MessageBox.Show("The LibreOffice Writer application cannot be found.\r\nPlease check Project/Options.", "Conversion Failure",
            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
          return;
        }
      }
      // Folders are created outermost first so each chapter folder has an existing parent.
      if (!Directory.Exists(Settings.RemoteRoot))
      {
        Directory.CreateDirectory(Settings.RemoteRoot);
      }
      if (!Directory.Exists(_project.RemoteProjFolder))
      {
        Directory.CreateDirectory(_project.RemoteProjFolder);
      }
      foreach (var chapter in _project.Chapters)
      {
        if (!Directory.Exists(chapter.RemotePath))
        {
          Directory.CreateDirectory(chapter.RemotePath);
        }
      }
      int prog = 0;


      foreach (var scene in this.Scenes)
      {
        if (scene.Action == SynchSceneInfo.Actions.CopyToProject)
        {
          // Set before copying so the flag is recorded even if a later scene aborts the run.
          scene.Scene.CopiedToProject = true;
        }
        try
        {
         scene.Synchronise();
        }
        catch (ConvertFailedException)
        {
          System.Windows.Forms.MessageBox.Show("An attempt to convert a document file has failed.\r\n\r\nPlease ensure that you do not have an\r\ninstance of LibreOffice Writer already running.", "Conversion Failure",
            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
          return;
        }
        if (Progress != null)
        {
          // Reports one step per scene, so Current runs from 1 to the scene count.
          Progress(this, new ProgressEventArgs(this.Scenes.Count(), ++prog));
        }
      }
      new OutlineFile(_project).Update();
      // The next scene comparison treats a file as changed only when it is newer than this value.
      // Adding one second keeps the files just written or copied from reading as newer and being
      // flagged again.
      _project.ProjectSettings.LastSynch = this.lastFileTime.AddSeconds(1);
      _project.ProjectSettings.SaveRemoteFileDetails();
    }

    public bool HasRemoteChanges
    { get {
        // True when any scene holds remote content that a default run would bring in or set aside.
        return this.Scenes.Where(s => s.State == SynchSceneInfo.States.AtRemoteOnly || s.State == SynchSceneInfo.States.NewerAtRemote || s.State == SynchSceneInfo.States.Conflicted).Count() > 0;
    } }

    // make sure that the last write time recorded is not in the future. if the project has scenes that don't exist,
    // e.g. if scene locations in the project have been haphazardly changed then the max value of contingent dates
    // becomes DateTime.MaxValue which is a big problem later! this method avoids that.
    DateTime lastFileTime
    { get {
      // A missing document counts as MinValue, so it never becomes the newest time; if no document
      // exists at all, or the project has no scenes, the result is MinValue.
      DateTime val = this.Scenes.Select(s => new { s, pd = s.Scene.ProjectDoc.Exists ? s.Scene.ProjectDoc.LastWriteTime : DateTime.MinValue })
        .Select(c => new { c, rd = c.s.Scene.RemoteDoc != null ? c.s.Scene.RemoteDoc.LastWriteTime : DateTime.MinValue })
        .Select(c => c.c.pd > c.rd ? c.c.pd : c.rd).DefaultIfEmpty(DateTime.MinValue).Max();
      // Clamped to now so a file stamped in the future cannot push LastSynch ahead and hide later
      // edits.
      return val > DateTime.Now ? DateTime.Now : val;
    } }
  }
}
