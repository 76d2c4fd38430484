/*
 * Drives the main window end to end against a copy of a sample project. Each test builds a fresh
 * project with newProject, opens it through OpenProject, runs Synchronise, and then checks the
 * grid columns, the status labels and the files on both sides. newProject must come first in each
 * test, because it sets the remote root and the switches in the shared Settings that the window
 * and the remote helper read. Tests that convert to doc or to PDF need the Writer program at the
 * path held in soffice.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

// Settings and the working folder are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ywsynch.Tests
{
  public class FormMainTests
  {
    /// <summary>
    /// The Writer program that Debian's libreoffice-writer-nogui installs.
    /// </summary>
    private const string soffice = "/usr/lib/libreoffice/program/soffice";

    /// <summary>
    /// Copies the test project to a new temporary folder, points the remote root at another, and
    /// returns the project file's path.
    /// </summary>
    private static string newProject(string format)
    {
      // A random folder name under the temp path gives each test its own local and remote folders,
      // so runs never see each other's files.
      string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      copyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), Path.Combine(root, "local"));
      Settings.RemoteRoot = Path.Combine(root, "remote");
      Settings.RemoteFormat = format;
      // Settings outlive a test, so these switches are reset here; otherwise a test that turned
      // PdfNotes on would change the results of the next one.
      Settings.PdfNotes = false;
      Settings.SynchExport = false;
      return Path.Combine(root, "local", "Test Novel", "Test Novel.yw5");
    }

    private static void copyFolder(string from, string to)
    {
      // File.Copy without overwrite is enough because the target tree is always new.
      Directory.CreateDirectory(to);
      foreach (string f in Directory.GetFiles(from))
        File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
      foreach (string d in Directory.GetDirectories(from))
        copyFolder(d, Path.Combine(to, Path.GetFileName(d)));
    }

    private static string remote(params string[] names)
    {
      // The remote project folder is named after the project title. With no names, Path.Combine of
      // an empty array gives an empty string, so remote() yields RemoteRoot/Test Novel itself.
      return Path.Combine(Settings.RemoteRoot, "Test Novel", Path.Combine(names));
    }

    private static string[] fileNames(string folder)
    {
      // File names are sorted so that the asserts do not depend on the order in which the file
      // system lists them.
      return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
    }

    /// <summary>
    /// Writes a file as an edit made after the last run.
    /// </summary>
    private static void edit(string path, string text)
    {
      File.WriteAllText(path, text);
      // Stamping the file a minute ahead makes it newer than the copy on the other side, even when
      // both writes fall within the same clock tick.
      File.SetLastWriteTime(path, DateTime.Now.AddMinutes(1));
    }

    private static string[] column(FormMain form, int index)
    {
      // The index follows the designer's column order: 0 Chapter, 1 Scene, 2 State, 3 Action.
      return form.gridScenes.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[index].Value).ToArray();
    }

    [Fact]
    public void OpenListsNewScenesAndRemembersTheProject()
    {
      string path = newProject("rtf");
      using (var form = new FormMain())
      {
        form.OpenProject(path);
        Assert.Equal(new[] { "01 Chapter One", "01 Chapter One", "02 Chapter Two" }, column(form, 0));
        Assert.Equal(new[] { "01 Arrival", "02 The Inn", "01 Departure" }, column(form, 1));
        Assert.All(column(form, 2), s => Assert.Equal("AtProjectOnly", s));
        Assert.All(column(form, 3), s => Assert.Equal("CopyToRemote", s));
        // Opening a project puts its path first in the recent list.
        Assert.Equal(path, Settings.MruList[0]);
      }
    }

    [Fact]
    public void StartOpensTheLastProject()
    {
      Settings.LastProject = newProject("rtf");
      using (var form = new FormMain())
      {
        // Show raises Load, which opens Settings.LastProject; the sample has three scenes, so the
        // grid gets three rows.
        form.Show();
        Assert.Equal("ywSynch - Test Novel", form.Text);
        Assert.Equal(3, form.gridScenes.Rows.Count);
      }
    }

    [Fact]
    public void ProjectChangedElsewhereIsReadAgainOnActivation()
    {
      string path = newProject("rtf");
      using (var form = new FormMain())
      {
        form.OpenProject(path);
        var project = XDocument.Load(path);
        project.Root.Element("SCENES").Element("SCENE").Element("Title").Value = "Landfall";
        project.Save(path);
        // The future time makes LastWriteTime later than the time stored at open, which is the
        // condition the Activated handler checks.
        File.SetLastWriteTime(path, DateTime.Now.AddMinutes(1));
        // Without a window manager, as under Xvfb, Mono raises no Activated event of its own.
        typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
        Assert.Equal("01 Landfall", column(form, 1)[0]);
      }
    }

    [Fact]
    public void SynchroniseCopiesScenesAndWritesNotesPages()
    {
      string path = newProject("rtf");
      using (var form = new FormMain())
      {
        form.OpenProject(path);
        form.Synchronise();
        // In rtf format the remote scene is a plain copy, so its text equals the project's first
        // scene file.
        Assert.Equal(File.ReadAllText(Path.Combine(Path.GetDirectoryName(path), "RTF5", "RTF_00001.rtf")),
          File.ReadAllText(remote("01 Chapter One", "01 Arrival.rtf")));
        Assert.Equal(new[] { "01 Arrival.rtf", "02 The Inn.rtf", "Notes.html" }, fileNames(remote("01 Chapter One")));
        Assert.Equal(new[] { "01 Departure.rtf", "Notes.html" }, fileNames(remote("02 Chapter Two")));
        Assert.Equal(new[] { "Characters.html", "Items.html", "Locations.html", "Notes.html", "Test Novel.yws" }, fileNames(remote()));
        Assert.Contains("A northern town.", File.ReadAllText(remote("Notes.html")));
        Assert.Contains("Anna Berg", File.ReadAllText(remote("Characters.html")));
        Assert.Contains("An old brass lantern.", File.ReadAllText(remote("Items.html")));
        Assert.Contains("The Port", File.ReadAllText(remote("Locations.html")));
        Assert.Contains("Rain all day.", File.ReadAllText(remote("01 Chapter One", "Notes.html")));
        Assert.Contains("The end.", File.ReadAllText(remote("02 Chapter Two", "Notes.html")));
        Assert.All(column(form, 2), s => Assert.Equal("AtBoth", s));
        // Synchronise ends by reopening the project, so these states and this label come from a
        // fresh read.
        Assert.Equal("No changes in the remote folder.", form.labelRemote.Text);
      }
    }

    [Fact]
    public void ProjectWithoutScenesIsSynchronised()
    {
      string path = newProject("rtf");
      var project = XDocument.Load(path);
      // Dropping every chapter's Scenes element leaves chapters with no scenes; the run must still
      // write the .yws file.
      project.Root.Element("CHAPTERS").Elements("CHAPTER").Elements("Scenes").Remove();
      project.Save(path);
      using (var form = new FormMain())
      {
        form.OpenProject(path);
        form.Synchronise();
        Assert.True(File.Exists(remote("Test Novel.yws")));
      }
    }

    [Fact]
    public void ChosenActionIsTheOneTaken()
    {
      string path = newProject("rtf");
      using (var form = new FormMain())
      {
        form.OpenProject(path);
        // Assigning the cell raises CellValueChanged, which parses the text into the Action of the
        // row's SynchSceneInfo; row 0 is Arrival.
        form.gridScenes.Rows[0].Cells[3].Value = "DoNothing";
        form.Synchronise();
        Assert.False(File.Exists(remote("01 Chapter One", "01 Arrival.rtf")));
        Assert.Equal(new[] { "AtProjectOnly", "AtBoth", "AtBoth" }, column(form, 2));
      }
    }

    [Fact]
    public void RemoteEditsComeBackAndConflictsGoToProblems()
    {
      string path = newProject("rtf");
      string rtf = Path.Combine(Path.GetDirectoryName(path), "RTF5");
      using (var form = new FormMain())
      {
        form.OpenProject(path);
        form.Synchronise();
        // Arrival changes only remotely, so it becomes NewerAtRemote. The Inn changes on both
        // sides (RTF_00002 is its project file), so it becomes Conflicted. Departure is untouched
        // and stays AtBoth.
        edit(remote("01 Chapter One", "01 Arrival.rtf"), "{\\rtf1 Edited remotely.\\par}");
        edit(remote("01 Chapter One", "02 The Inn.rtf"), "{\\rtf1 Edited on both sides.\\par}");
        edit(Path.Combine(rtf, "RTF_00002.rtf"), "{\\rtf1 Edited in the project.\\par}");
        form.OpenProject(path);
        Assert.Equal(new[] { "NewerAtRemote", "Conflicted", "AtBoth" }, column(form, 2));
        Assert.Equal(new[] { "CopyToProject", "CopyRemoteToProblems", "DoNothing" }, column(form, 3));
        Assert.Equal("The remote folder holds changes.", form.labelRemote.Text);
        form.Synchronise();
        Assert.Equal("{\\rtf1 Edited remotely.\\par}", File.ReadAllText(Path.Combine(rtf, "RTF_00001.rtf")));
        Assert.Equal("{\\rtf1 Edited in the project.\\par}", File.ReadAllText(Path.Combine(rtf, "RTF_00002.rtf")));
        // The conflicting remote copy goes under its remote file name into a Problems folder
        // beside the project file, and the project copy stays as it was.
        Assert.Equal("{\\rtf1 Edited on both sides.\\par}",
          File.ReadAllText(Path.Combine(Path.GetDirectoryName(path), "Problems", "02 The Inn.rtf")));
        // Only Arrival was copied back, because the conflict went to Problems instead.
        Assert.Equal("1 scene(s) copied into the project.", form.labelCopied.Text);
      }
    }

    [Fact]
    public void DocScenesAreConvertedBothWays()
    {
      string path = newProject("doc");
      Settings.SwriterPath = soffice;
      using (var form = new FormMain())
      {
        form.OpenProject(path);
        form.Synchronise();
        Assert.Equal(new[] { "01 Arrival.doc", "02 The Inn.doc", "Notes.html" }, fileNames(remote("01 Chapter One")));
        string edited = Path.Combine(Path.GetDirectoryName(path), "Edited.rtf");
        File.WriteAllText(edited, "{\\rtf1 Rewritten in Writer.\\par}");
        // A real doc made from RTF stands in for a remote edit, so the run has to convert it back.
        var doc = SynchSceneInfo.Convert(edited, "doc");
        doc.CopyTo(remote("01 Chapter One", "01 Arrival.doc"), true);
        File.SetLastWriteTime(remote("01 Chapter One", "01 Arrival.doc"), DateTime.Now.AddMinutes(1));
        form.OpenProject(path);
        form.Synchronise();
        string back = File.ReadAllText(Path.Combine(Path.GetDirectoryName(path), "RTF5", "RTF_00001.rtf"));
        Assert.StartsWith("{\\rtf1", back);
        Assert.Contains("Rewritten in Writer.", back);
      }
    }

    [Fact]
    public void RenamesAndDeletionsAreReplayedRemotely()
    {
      string path = newProject("rtf");
      using (var form = new FormMain())
      {
        form.OpenProject(path);
        form.Synchronise();
        var project = XDocument.Load(path);
        // The second chapter takes the folder name of the deleted first one.
        project.Root.Element("SCENES").Elements("SCENE").Last().Element("Title").Value = "Landfall";
        // The first chapter and its scenes go; Departure, now Landfall, stays with the remaining
        // chapter.
        project.Root.Element("CHAPTERS").Elements("CHAPTER").First().Remove();
        project.Root.Element("CHAPTERS").Element("CHAPTER").Element("Title").Value = "Chapter One";
        project.Save(path);
        // Opening alone replays the rename and the deletion on the remote folder; no Synchronise
        // is run before the asserts.
        form.OpenProject(path);
        Assert.Equal(new[] { "01 Landfall.rtf", "Notes.html" }, fileNames(remote("01 Chapter One")));
        Assert.False(Directory.Exists(remote("02 Chapter Two")));
        Assert.Equal(new[] { "AtBoth" }, column(form, 2));
      }
    }

    [Fact]
    public void ExportFolderIsKeptInStep()
    {
      string path = newProject("doc");
      Settings.SwriterPath = soffice;
      Settings.SynchExport = true;
      string export = Path.Combine(Path.GetDirectoryName(path), "Export");
      Directory.CreateDirectory(Path.Combine(export, "Drafts"));
      File.WriteAllText(Path.Combine(export, "Book.txt"), "From the project.");
      File.WriteAllText(Path.Combine(export, "Drafts", "Draft.rtf"), "{\\rtf1 Draft.\\par}");
      using (var form = new FormMain())
      {
        form.OpenProject(path);
        form.Synchronise();
        Assert.Equal("From the project.", File.ReadAllText(remote("Export", "Book.txt")));
        // The RTF under Export reaches the remote side as a doc, while the project side keeps only
        // its RTF.
        Assert.Equal(new[] { "Draft.doc" }, fileNames(remote("Export", "Drafts")));
        Assert.Equal(new[] { "Draft.rtf" }, fileNames(Path.Combine(export, "Drafts")));
        File.WriteAllText(remote("Export", "Review.txt"), "From the remote side.");
        form.Synchronise();
        // A file that is new on the remote side comes back into the project's Export folder on the
        // next run.
        Assert.Equal("From the remote side.", File.ReadAllText(Path.Combine(export, "Review.txt")));
      }
    }

    [Fact]
    public void NotesAsPdfLeaveNoHtmlPages()
    {
      string path = newProject("rtf");
      Settings.PdfNotes = true;
      Settings.SwriterPath = soffice;
      using (var form = new FormMain())
      {
        form.OpenProject(path);
        form.Synchronise();
        // With PdfNotes set, every notes page is written as a PDF and no HTML page is left.
        Assert.Equal(new[] { "Characters.pdf", "Items.pdf", "Locations.pdf", "Notes.pdf", "Test Novel.yws" }, fileNames(remote()));
        Assert.Equal(new[] { "01 Arrival.rtf", "02 The Inn.rtf", "Notes.pdf" }, fileNames(remote("01 Chapter One")));
        Assert.Equal(new[] { "01 Departure.rtf", "Notes.pdf" }, fileNames(remote("02 Chapter Two")));
      }
    }

    /// <summary>
    /// Runs the main window's Synchronise and closes the message box that it shows; returns the
    /// box's caption, or null when none was shown.
    /// </summary>
    private static string synchroniseClosingMessage(FormMain form)
    {
      string caption = null;
      // This is a WinForms timer, so its Tick runs on the UI thread from the message loop that the
      // modal box pumps. That lets it close the box while Synchronise is still waiting in
      // ShowDialog.
      using (var timer = new Timer { Interval = 100 })
      {
        timer.Tick += (sender, e) =>
        {
          // The open forms are copied first because closing a form changes Application.OpenForms.
          // If several boxes appear, the caption of the last one closed is kept.
          foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
          {
            caption = box.Text;
            box.Close();
          }
        };
        timer.Start();
        form.Synchronise();
      }
      return caption;
    }

    [Fact]
    public void MissingWriterAndFailedConversionStopTheRun()
    {
      string path = newProject("doc");
      using (var form = new FormMain())
      {
        form.OpenProject(path);
        // A Writer path that does not exist stops the run before the remote project folder is
        // created.
        Settings.SwriterPath = Path.Combine(Path.GetDirectoryName(path), "no swriter.exe");
        Assert.Equal("Conversion Failure", synchroniseClosingMessage(form));
        Assert.False(Directory.Exists(remote()));
        // A program that exits without producing output also counts as a failed conversion, which
        // leaves the chapter folder empty.
        Settings.SwriterPath = "/bin/true";
        Assert.Equal("Conversion Failure", synchroniseClosingMessage(form));
        Assert.Empty(Directory.GetFiles(remote("01 Chapter One")));
        // Nothing was copied, so every scene is still only in the project.
        Assert.All(column(form, 2), s => Assert.Equal("AtProjectOnly", s));
      }
    }
  }
}
