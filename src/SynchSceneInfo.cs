/*
 * Decides, for one scene, how its project rtf document and its remote copy compare since the last
 * synchronisation, and carries out the chosen copy. The constructor classifies the pair into a
 * state from existence and write times against the project's LastSynch, then sets a default action
 * and the actions allowed for that state. Action stays settable, so the choice can be changed
 * before Synchronise runs it. Copies that cross formats go through Convert, which runs the program
 * at Settings.SwriterPath headless into the temp folder and hands back the expected output file
 * for the caller to check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace ywsynch
{
  internal class SynchSceneInfo
  {
    public enum States { AtProjectOnly, AtRemoteOnly, AtBoth, NewerAtProject, NewerAtRemote, Conflicted, Missing }
    public enum Actions { DoNothing, CopyToRemote, CopyToProject, CopyRemoteToProblems }

    public YwScene Scene { get; private set; }
    public States State { get; private set; }
    public Actions Action { get; set; }
    public Actions[] PermittedActions { get; private set; }

    /// <summary>
    /// A write time equal to LastSynch counts as unchanged. Example: with LastSynch 10:00, project
    /// 10:30 and remote 9:00 give NewerAtProject, and both later than 10:00 give Conflicted. A
    /// missing remote is null, while a missing project file is a FileInfo whose Exists is false.
    /// </summary>
    public SynchSceneInfo(YwScene scene)
    {
      this.Scene = scene;
      FileInfo proj = scene.ProjectDoc;
      FileInfo remote = scene.RemoteDoc;
      DateTime last = scene.Project.LastSynch;
      if (!proj.Exists && remote == null)
        this.State = States.Missing;
      else if (!proj.Exists) // remote only
        this.State = States.AtRemoteOnly;
      else if (remote == null) // project only
        this.State = States.AtProjectOnly;
      else if (proj.LastWriteTime <= last && remote.LastWriteTime <= last)
        this.State = States.AtBoth;
      else if (proj.LastWriteTime > last && remote.LastWriteTime > last)
        this.State = States.Conflicted;
      else if (proj.LastWriteTime > last)
        this.State = States.NewerAtProject;
      else
        this.State = States.NewerAtRemote;
      // DoNothing is always permitted. Missing allows nothing else, and a one-sided scene allows
      // only the copy from the side that has it.
      List<Actions> actions = new List<Actions>();
      actions.Add(Actions.DoNothing);
      switch (State)
      {
        case States.AtBoth:
          this.Action = Actions.DoNothing;
          actions.AddRange(new[] { Actions.CopyToRemote, Actions.CopyToProject });
          break;
        case States.Missing:
          this.Action = Actions.DoNothing;
          break;
        case States.AtProjectOnly:
          this.Action = Actions.CopyToRemote;
          actions.Add(Actions.CopyToRemote);
          break;
        case States.NewerAtProject:
          this.Action = Actions.CopyToRemote;
          actions.AddRange(new[] { Actions.CopyToRemote, Actions.CopyToProject });
          break;
        case States.AtRemoteOnly:
          this.Action = Actions.CopyToProject;
          actions.Add(Actions.CopyToProject);
          break;
        case States.NewerAtRemote:
          this.Action = Actions.CopyToProject;
          actions.AddRange(new[] { Actions.CopyToRemote, Actions.CopyToProject });
          break;
        // Both sides changed, so by default the remote version is set aside in Problems and the
        // project copy is left as it is.
        case States.Conflicted:
          this.Action = Actions.CopyRemoteToProblems;
          actions.AddRange(new[] { Actions.CopyToRemote, Actions.CopyToProject, Actions.CopyRemoteToProblems });
          break;
      }
      this.PermittedActions = actions.ToArray();

    }

    /// <summary>
    /// After a copy to the remote, the scene reloads its remote info from the new file.
    /// </summary>
    public void Synchronise()
    {
      switch (Action)
      {
        case Actions.DoNothing:
          break;
        case Actions.CopyToRemote:
          FileInfo remote = copyToRemote();
          this.Scene.LoadRemoteInfo(remote);
          break;
        case Actions.CopyToProject:
          this.copyToProject();
          break;
        case Actions.CopyRemoteToProblems:
          this.copyRemoteToProblems();
          break;
      }
    }

    /// <summary>
    /// Returns the path the output should have, whether or not it was written, and callers treat a
    /// missing file as ConvertFailedException. An old output of the same name is deleted first so a
    /// leftover is never mistaken for this run's result. Example: s1.rtf with format docx gives
    /// s1.docx in the temp folder.
    /// </summary>
    public static FileInfo Convert(string name, string format)
    {
      var prev = Environment.CurrentDirectory;
      try
      {
        Environment.CurrentDirectory = Path.GetTempPath();
        // The converter writes its output into the working directory, which is why the expected
        // result path is built under the temp folder.
        string args = String.Format(
          @"--convert-to {0} -headless ""{1}""",
          format, name
        );
        string temp = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(name) + "." + format);
        if (File.Exists(temp))
        {
          File.Delete(temp);
        }
        var p = new Process();
        p.StartInfo.FileName = Settings.SwriterPath;
        p.StartInfo.Arguments = args;
        p.StartInfo.CreateNoWindow = true;
        p.StartInfo.UseShellExecute = false;
        p.Start();
        p.WaitForExit(); // lose this and never know when process has finished
        p.Dispose();
        return new FileInfo(temp);

      }
      finally
      {
        // Restores the previous working directory even when the launch throws.
        Environment.CurrentDirectory = prev;
      }
    }

    /// <summary>
    /// Writes to the chapter's remote folder under the scene's remote name, overwriting any file
    /// there. The temp conversion output is removed once it has been copied.
    /// </summary>
    private FileInfo copyToRemote()
    {
      string remote = Path.Combine(this.Scene.Chapter.RemotePath, this.Scene.RemoteName);
      if (Settings.RemoteFormat == "rtf")
      {
        File.Copy(this.Scene.RtfPath, remote, true);
      }
      else
      {
        FileInfo temp = Convert(this.Scene.RtfPath, Settings.RemoteFormat);
        if (!temp.Exists)
        {
          throw new ConvertFailedException();
        }
        temp.CopyTo(remote, true);
        temp.Delete();
      }
      return new FileInfo(remote);
    }

    /// <summary>
    /// Overwrites the project rtf from the remote document, converting to rtf when the remote
    /// format differs.
    /// </summary>
    private void copyToProject()
    {
      if (Settings.RemoteFormat == "rtf")
      {
        this.Scene.RemoteDoc.CopyTo(this.Scene.RtfPath, true);
      }
      else
      {
        FileInfo temp = Convert(this.Scene.RemoteDoc.FullName, "rtf");
        if (!temp.Exists)
        {
          throw new ConvertFailedException();
        }
        temp.CopyTo(this.Scene.RtfPath, true);
        temp.Delete();
      }
    }

    /// <summary>
    /// Keeps the remote version without touching the project copy. Existing files are never
    /// overwritten: if s1.rtf exists in Problems, s1(1).rtf is tried, then s1(2).rtf, and so on.
    /// </summary>
    private void copyRemoteToProblems()
    {
      string dir = Path.Combine(this.Scene.Project.ProjRootPath, "Problems");
      if (!Directory.Exists(dir))
      {
        Directory.CreateDirectory(dir);
      }
      string target = Path.Combine(dir, Path.GetFileNameWithoutExtension(this.Scene.RemoteDoc.Name) + ".rtf");
      int count = 0;
      while (File.Exists(target))
      {
        target = Path.Combine(dir, String.Format("{0}({1}).rtf", Path.GetFileNameWithoutExtension(this.Scene.RemoteDoc.Name), ++count));
      }
      if (Settings.RemoteFormat == "rtf")
      {
        this.Scene.RemoteDoc.CopyTo(target, true);
      }
      else
      {
        FileInfo temp = Convert(this.Scene.RemoteDoc.FullName, "rtf");
        if (!temp.Exists)
        {
          throw new ConvertFailedException();
        }
        temp.CopyTo(target, true);
        temp.Delete();
      }    
    }
  }
  
  /// <summary>
  /// Thrown when an expected converted file is not found after the converter runs. Callers catch it
  /// to show a message and stop.
  /// </summary>
  public class ConvertFailedException : ApplicationException
  { }
}
