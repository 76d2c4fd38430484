using System;
using System.IO;
using Xunit;

namespace ywsynch.Tests
{
  public class FormOptionsTests
  {
    private static void choose(FormOptions form)
    {
      form.textRemoteRoot.Text = "/tmp/new root";
      form.comboFormat.SelectedItem = "odt";
      form.textSwriter.Text = "/opt/new/swriter";
      form.checkPdfNotes.Checked = true;
      form.checkSynchExport.Checked = true;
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
      Assert.Equal("/tmp/old root", Settings.RemoteRoot);
      Assert.Equal("docx", Settings.RemoteFormat);
      Assert.Equal("/opt/old/swriter", Settings.SwriterPath);
      Assert.False(Settings.PdfNotes);
      Assert.False(Settings.SynchExport);
      using (var form = new FormOptions())
      {
        form.Show();
        choose(form);
        form.buttonOK.PerformClick();
      }
      Assert.Equal("/tmp/new root", Settings.RemoteRoot);
      Assert.Equal("odt", Settings.RemoteFormat);
      Assert.Equal("/opt/new/swriter", Settings.SwriterPath);
      Assert.True(Settings.PdfNotes);
      Assert.True(Settings.SynchExport);
    }

    [Fact]
    public void FindPutsTheWriterProgramInTheBox()
    {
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
