/*
 * Tests an options form against the static Settings it reads and writes. One test seeds Settings,
 * edits every control, and checks that Cancel leaves Settings unchanged while OK stores the edits.
 * The other points the ProgramFiles variable at a stub folder and checks what Find puts in the
 * writer box.
 */
using System;
using System.IO;
using Xunit;

namespace ywsynch.Tests
{
  public class FormOptionsTests
  {
    private static void choose(FormOptions form)
    {
      // Each value differs from the seeded one, so any value stored on Cancel shows up in the
      // joined string.
      form.textRemoteRoot.Text = "/tmp/new root";
      form.comboFormat.SelectedItem = "odt";
      form.textSwriter.Text = "/opt/new/swriter";
      form.checkPdfNotes.Checked = true;
      form.checkSynchExport.Checked = true;
    }

    private static string settings()
    {
      // Joining all five with "|" lets one assertion check them together, with booleans shown as
      // True or False.
      return string.Join("|", Settings.RemoteRoot, Settings.RemoteFormat, Settings.SwriterPath, Settings.PdfNotes, Settings.SynchExport);
    }

    [Fact]
    public void OkKeepsTheChoicesAndCancelLeavesThem()
    {
      Settings.RemoteRoot = "/tmp/old root";
      Settings.RemoteFormat = "docx";
      Settings.SwriterPath = "/opt/old/swriter";
      Settings.PdfNotes = false;
      Settings.SynchExport = false;
      using (var form = new FormOptions())
      {
        form.Show();
        Assert.Equal("docx", form.comboFormat.SelectedItem);
        Assert.Equal("/opt/old/swriter", form.textSwriter.Text);
        choose(form);
        form.buttonCancel.PerformClick();
      }
      Assert.Equal("/tmp/old root|docx|/opt/old/swriter|False|False", settings());
      using (var form = new FormOptions())
      {
        form.Show();
        choose(form);
        form.buttonOK.PerformClick();
      }
      Assert.Equal("/tmp/new root|odt|/opt/new/swriter|True|True", settings());
    }

    [Fact]
    public void FindPutsTheWriterProgramInTheBox()
    {
      // Goes four folders up from the test output folder to reach the stubs/ProgramFiles tree.
      string programFiles = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "ProgramFiles"));
      Environment.SetEnvironmentVariable("ProgramFiles", programFiles);
      using (var form = new FormOptions())
      {
        form.Show();
        form.buttonFind.PerformClick();
        Assert.Equal(Path.Combine(programFiles, "LibreOffice", "program", "swriter.exe"), form.textSwriter.Text);
      }
    }
  }
}
