/*
 * Lets the user edit the program's settings in a modal dialog. The constructor copies each setting
 * into its control, and the OK handler copies the controls back, so nothing is written when the
 * dialog is cancelled or closed in any other way. The two browse buttons and Find only fill text
 * boxes, and their values reach the settings only through OK.
 */
using System;
using System.Windows.Forms;

namespace ywsynch
{
  /// <summary>
  /// Shows the settings; OK writes them back, Cancel leaves them as they were.
  /// </summary>
  public partial class FormOptions : Form
  {
    public FormOptions()
    {
      InitializeComponent();
      textRemoteRoot.Text = Settings.RemoteRoot;
      // With the DropDownList style, a stored format that is not one of the four listed items
      // leaves no item selected.
      comboFormat.SelectedItem = Settings.RemoteFormat;
      textSwriter.Text = Settings.SwriterPath;
      checkPdfNotes.Checked = Settings.PdfNotes;
      checkSynchExport.Checked = Settings.SynchExport;
    }

    /// <summary>
    /// This runs before the dialog closes, because the OK button's DialogResult only ends the modal
    /// loop after Click. The main window reads the open project again once ShowDialog returns OK.
    /// </summary>
    private void buttonOK_Click(object sender, EventArgs e)
    {
      Settings.RemoteRoot = textRemoteRoot.Text;
      Settings.RemoteFormat = (string)comboFormat.SelectedItem;
      Settings.SwriterPath = textSwriter.Text;
      Settings.PdfNotes = checkPdfNotes.Checked;
      Settings.SynchExport = checkSynchExport.Checked;
    }

    private void buttonBrowseRoot_Click(object sender, EventArgs e)
    {
      // Seeding the dialog with the typed path makes it start in the current remote root.
      folderBrowserDialog.SelectedPath = textRemoteRoot.Text;
      if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
        textRemoteRoot.Text = folderBrowserDialog.SelectedPath;
    }

    private void buttonBrowseSwriter_Click(object sender, EventArgs e)
    {
      if (openFileDialog.ShowDialog(this) == DialogResult.OK)
        textSwriter.Text = openFileDialog.FileName;
    }

    private void buttonFind_Click(object sender, EventArgs e)
    {
      string path = Settings.FindSwriter();
      if (path == null)
        MessageBox.Show("LibreOffice Writer was not found.", "Find", MessageBoxButtons.OK, MessageBoxIcon.Information);
      else
        textSwriter.Text = path;
    }
  }
}
