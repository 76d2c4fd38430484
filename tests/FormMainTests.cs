using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// Settings and the working folder are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ywsynch.Tests
{
  public class FormMainTests
  {
    /// <summary>
    /// Copies the test project to a new temporary folder, points the remote root at another, and
    /// returns the project file's path.
    /// </summary>
    internal static string NewProject(string format)
    {
      string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      copyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), Path.Combine(root, "local"));
      Settings.RemoteRoot = Path.Combine(root, "remote");
      Settings.RemoteFormat = format;
      Settings.PdfNotes = false;
      Settings.SynchExport = false;
      return Path.Combine(root, "local", "Test Novel", "Test Novel.yw5");
    }

    private static void copyFolder(string from, string to)
    {
      Directory.CreateDirectory(to);
      foreach (string f in Directory.GetFiles(from))
        File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
      foreach (string d in Directory.GetDirectories(from))
        copyFolder(d, Path.Combine(to, Path.GetFileName(d)));
    }

    private static string[] column(FormMain form, int index)
    {
      return form.gridScenes.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[index].Value).ToArray();
    }

    [Fact]
    public void OpenListsNewScenesAndRemembersTheProject()
    {
      string path = NewProject("rtf");
      using (var form = new FormMain())
      {
        form.OpenProject(path);
        Assert.Equal(new[] { "01 Chapter One", "01 Chapter One", "02 Chapter Two" }, column(form, 0));
        Assert.Equal(new[] { "01 Arrival", "02 The Inn", "01 Departure" }, column(form, 1));
        Assert.All(column(form, 2), s => Assert.Equal("AtProjectOnly", s));
        Assert.All(column(form, 3), s => Assert.Equal("CopyToRemote", s));
        Assert.Equal(path, Settings.MruList[0]);
      }
    }

    [Fact]
    public void StartOpensTheLastProject()
    {
      Settings.LastProject = NewProject("rtf");
      using (var form = new FormMain())
      {
        form.Show();
        Assert.Equal("ywSynch - Test Novel", form.Text);
        Assert.Equal(3, form.gridScenes.Rows.Count);
      }
    }
  }
}
