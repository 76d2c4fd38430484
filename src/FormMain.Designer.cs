namespace ywsynch
{
  partial class FormMain
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.menuStrip = new System.Windows.Forms.MenuStrip();
      this.menuProject = new System.Windows.Forms.ToolStripMenuItem();
      this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
      this.separatorRecent = new System.Windows.Forms.ToolStripSeparator();
      this.menuOptions = new System.Windows.Forms.ToolStripMenuItem();
      this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
      this.gridScenes = new System.Windows.Forms.DataGridView();
      this.columnChapter = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.columnScene = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.columnState = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.columnAction = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.labelRemote = new System.Windows.Forms.ToolStripStatusLabel();
      this.labelCopied = new System.Windows.Forms.ToolStripStatusLabel();
      this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
      this.panelBottom = new System.Windows.Forms.Panel();
      this.buttonSynchronise = new System.Windows.Forms.Button();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.menuStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridScenes)).BeginInit();
      this.statusStrip.SuspendLayout();
      this.panelBottom.SuspendLayout();
      this.SuspendLayout();
      // 
      // menuStrip
      // 
      this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.menuProject});
      this.menuStrip.Location = new System.Drawing.Point(0, 0);
      this.menuStrip.Name = "menuStrip";
      this.menuStrip.Size = new System.Drawing.Size(640, 24);
      this.menuStrip.TabIndex = 0;
      // 
      // menuProject
      // 
      this.menuProject.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.menuOpen,
        this.separatorRecent,
        this.menuOptions,
        this.menuExit});
      this.menuProject.Name = "menuProject";
      this.menuProject.Text = "&Project";
      // 
      // menuOpen
      // 
      this.menuOpen.Name = "menuOpen";
      this.menuOpen.Text = "&Open...";
      this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
      // 
      // separatorRecent
      // 
      this.separatorRecent.Name = "separatorRecent";
      // 
      // menuOptions
      // 
      this.menuOptions.Name = "menuOptions";
      this.menuOptions.Text = "O&ptions...";
      this.menuOptions.Click += new System.EventHandler(this.menuOptions_Click);
      // 
      // menuExit
      // 
      this.menuExit.Name = "menuExit";
      this.menuExit.Text = "E&xit";
      this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
      // 
      // gridScenes
      // 
      this.gridScenes.AllowUserToAddRows = false;
      this.gridScenes.AllowUserToDeleteRows = false;
      this.gridScenes.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      this.gridScenes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.columnChapter,
        this.columnScene,
        this.columnState,
        this.columnAction});
      this.gridScenes.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridScenes.Location = new System.Drawing.Point(0, 24);
      this.gridScenes.Name = "gridScenes";
      this.gridScenes.RowHeadersVisible = false;
      this.gridScenes.Size = new System.Drawing.Size(640, 299);
      this.gridScenes.TabIndex = 1;
      this.gridScenes.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridScenes_CellValueChanged);
      this.gridScenes.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridScenes_CurrentCellDirtyStateChanged);
      // 
      // columnChapter
      // 
      this.columnChapter.HeaderText = "Chapter";
      this.columnChapter.Name = "columnChapter";
      this.columnChapter.ReadOnly = true;
      // 
      // columnScene
      // 
      this.columnScene.HeaderText = "Scene";
      this.columnScene.Name = "columnScene";
      this.columnScene.ReadOnly = true;
      // 
      // columnState
      // 
      this.columnState.HeaderText = "State";
      this.columnState.Name = "columnState";
      this.columnState.ReadOnly = true;
      // 
      // columnAction
      // 
      this.columnAction.HeaderText = "Action";
      this.columnAction.Name = "columnAction";
      // 
      // statusStrip
      // 
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.labelRemote,
        this.labelCopied,
        this.progressBar});
      this.statusStrip.Location = new System.Drawing.Point(0, 358);
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.Size = new System.Drawing.Size(640, 22);
      this.statusStrip.TabIndex = 2;
      // 
      // labelRemote
      // 
      this.labelRemote.Name = "labelRemote";
      this.labelRemote.Text = "No project open.";
      // 
      // labelCopied
      // 
      this.labelCopied.Name = "labelCopied";
      this.labelCopied.Spring = true;
      // 
      // progressBar
      // 
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(150, 16);
      // 
      // panelBottom
      // 
      this.panelBottom.Controls.Add(this.buttonSynchronise);
      this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelBottom.Location = new System.Drawing.Point(0, 323);
      this.panelBottom.Name = "panelBottom";
      this.panelBottom.Size = new System.Drawing.Size(640, 35);
      this.panelBottom.TabIndex = 3;
      // 
      // buttonSynchronise
      // 
      this.buttonSynchronise.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonSynchronise.Enabled = false;
      this.buttonSynchronise.Location = new System.Drawing.Point(540, 6);
      this.buttonSynchronise.Name = "buttonSynchronise";
      this.buttonSynchronise.Size = new System.Drawing.Size(90, 23);
      this.buttonSynchronise.TabIndex = 0;
      this.buttonSynchronise.Text = "&Synchronise";
      this.buttonSynchronise.Click += new System.EventHandler(this.buttonSynchronise_Click);
      // 
      // openFileDialog
      // 
      this.openFileDialog.Filter = "yWriter projects (*.yw5;*.yw6)|*.yw5;*.yw6|All files (*.*)|*.*";
      this.openFileDialog.Title = "Open a yWriter project";
      // 
      // FormMain
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(640, 380);
      this.Controls.Add(this.gridScenes);
      this.Controls.Add(this.panelBottom);
      this.Controls.Add(this.statusStrip);
      this.Controls.Add(this.menuStrip);
      this.MainMenuStrip = this.menuStrip;
      this.Name = "FormMain";
      this.Text = "ywSynch";
      this.Activated += new System.EventHandler(this.FormMain_Activated);
      this.Load += new System.EventHandler(this.FormMain_Load);
      this.menuStrip.ResumeLayout(false);
      this.menuStrip.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridScenes)).EndInit();
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.panelBottom.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.MenuStrip menuStrip;
    private System.Windows.Forms.ToolStripMenuItem menuProject;
    private System.Windows.Forms.ToolStripMenuItem menuOpen;
    private System.Windows.Forms.ToolStripSeparator separatorRecent;
    private System.Windows.Forms.ToolStripMenuItem menuOptions;
    private System.Windows.Forms.ToolStripMenuItem menuExit;
    internal System.Windows.Forms.DataGridView gridScenes;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnChapter;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnScene;
    private System.Windows.Forms.DataGridViewTextBoxColumn columnState;
    private System.Windows.Forms.DataGridViewComboBoxColumn columnAction;
    private System.Windows.Forms.StatusStrip statusStrip;
    internal System.Windows.Forms.ToolStripStatusLabel labelRemote;
    internal System.Windows.Forms.ToolStripStatusLabel labelCopied;
    private System.Windows.Forms.ToolStripProgressBar progressBar;
    private System.Windows.Forms.Panel panelBottom;
    private System.Windows.Forms.Button buttonSynchronise;
    private System.Windows.Forms.OpenFileDialog openFileDialog;
  }
}
