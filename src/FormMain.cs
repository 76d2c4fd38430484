using System;
using System.Linq;
using System.Windows.Forms;

namespace ywsynch
{
  /// <summary>
  /// Lists the open project's scenes with their state and the action to take for each.
  /// </summary>
  public partial class FormMain : Form
  {
    private YwProject _project;
    private SynchProjectInfo _synch;
    private DateTime _projectRead;

    public FormMain()
    {
      InitializeComponent();
    }

    internal void OpenProject(string path)
    {
      Settings.LastProject = path;
      _project = new YwProject(path);
      _projectRead = _project.LastWriteTime;
      // Renames and deletions are replayed on the remote folder before any scene state is read.
      if (!_project.ProjectSettings.RemoteMatchesProject)
        _project.ProjectSettings.CleanupRemote();
      _project.LoadRemoteInfo();
      _synch = new SynchProjectInfo(_project);
      Text = "ywSynch - " + _project.Title;
      gridScenes.Rows.Clear();
      foreach (var info in _synch.Scenes)
      {
        var row = new DataGridViewRow();
        row.CreateCells(gridScenes,
          string.Format("{0:00} {1}", info.Scene.Chapter.SeqNbr, info.Scene.Chapter.Title),
          string.Format("{0:00} {1}", info.Scene.SeqNbr, info.Scene.Title),
          info.State.ToString(), info.Action.ToString());
        row.Tag = info;
        // The choices are given once the row is in the grid; Mono's grid drops those given before.
        int index = gridScenes.Rows.Add(row);
        ((DataGridViewComboBoxCell)gridScenes.Rows[index].Cells[columnAction.Index]).Items.AddRange(info.PermittedActions.Select(a => a.ToString()).ToArray());
      }
      labelRemote.Text = _synch.HasRemoteChanges ? "The remote folder holds changes." : "No changes in the remote folder.";
      buttonSynchronise.Enabled = true;
      fillRecent();
    }

    /// <summary>
    /// Runs the chosen actions, then the Export folder when that is on, and shows the new states.
    /// </summary>
    internal void Synchronise()
    {
      _synch.Progress += showProgress;
      _synch.Synchronise();
      if (Settings.SynchExport)
      {
        var export = new ExportHandler(_project.ProjRootPath, _project.RemoteProjFolder);
        export.Progress += showProgress;
        export.Export();
      }
      labelCopied.Text = string.Format("{0} scene(s) copied into the project.", _synch.Scenes.Count(s => s.Scene.CopiedToProject));
      OpenProject(_project.ProjFilename);
    }

    private void showProgress(object sender, SynchProjectInfo.ProgressEventArgs e)
    {
      progressBar.Maximum = e.Total;
      progressBar.Value = e.Current;
      statusStrip.Update();
    }

    private void buttonSynchronise_Click(object sender, EventArgs e)
    {
      Synchronise();
    }

    /// <summary>
    /// Puts one item per recent project between Open... and the separator that follows them.
    /// </summary>
    private void fillRecent()
    {
      while (menuProject.DropDownItems[1] != separatorRecent)
        menuProject.DropDownItems.RemoveAt(1);
      foreach (string path in Settings.MruList)
        menuProject.DropDownItems.Insert(menuProject.DropDownItems.IndexOf(separatorRecent),
          new ToolStripMenuItem(path, null, (sender, e) => OpenProject(path)));
    }

    private void FormMain_Load(object sender, EventArgs e)
    {
      if (Settings.LastProject != null)
        OpenProject(Settings.LastProject);
    }

    private void FormMain_Activated(object sender, EventArgs e)
    {
      // The project file changed while this window was in the background.
      if (_project != null && _project.LastWriteTime > _projectRead)
        OpenProject(_project.ProjFilename);
    }

    private void menuOpen_Click(object sender, EventArgs e)
    {
      if (openFileDialog.ShowDialog(this) == DialogResult.OK)
        OpenProject(openFileDialog.FileName);
    }

    private void menuOptions_Click(object sender, EventArgs e)
    {
      // The remote root and the format change the remote names.
      using (var options = new FormOptions())
      {
        if (options.ShowDialog(this) == DialogResult.OK && _project != null)
          OpenProject(_project.ProjFilename);
      }
    }

    private void menuExit_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void gridScenes_CurrentCellDirtyStateChanged(object sender, EventArgs e)
    {
      // Commits a choice in the drop-down at once rather than when the cell is left.
      if (gridScenes.IsCurrentCellDirty)
        gridScenes.CommitEdit(DataGridViewDataErrorContexts.Commit);
    }

    private void gridScenes_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex >= 0 && e.ColumnIndex == columnAction.Index)
      {
        var row = gridScenes.Rows[e.RowIndex];
        ((SynchSceneInfo)row.Tag).Action = (SynchSceneInfo.Actions)Enum.Parse(typeof(SynchSceneInfo.Actions), (string)row.Cells[e.ColumnIndex].Value);
      }
    }
  }
}
