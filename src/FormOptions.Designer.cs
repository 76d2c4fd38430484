namespace ywsynch
{
  partial class FormOptions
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
      this.labelRemoteRoot = new System.Windows.Forms.Label();
      this.textRemoteRoot = new System.Windows.Forms.TextBox();
      this.buttonBrowseRoot = new System.Windows.Forms.Button();
      this.labelFormat = new System.Windows.Forms.Label();
      this.comboFormat = new System.Windows.Forms.ComboBox();
      this.labelSwriter = new System.Windows.Forms.Label();
      this.textSwriter = new System.Windows.Forms.TextBox();
      this.buttonBrowseSwriter = new System.Windows.Forms.Button();
      this.buttonFind = new System.Windows.Forms.Button();
      this.checkPdfNotes = new System.Windows.Forms.CheckBox();
      this.checkSynchExport = new System.Windows.Forms.CheckBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.SuspendLayout();
      // 
      // labelRemoteRoot
      // 
      this.labelRemoteRoot.AutoSize = true;
      this.labelRemoteRoot.Location = new System.Drawing.Point(12, 15);
      this.labelRemoteRoot.Name = "labelRemoteRoot";
      this.labelRemoteRoot.Text = "Remote root folder:";
      // 
      // textRemoteRoot
      // 
      this.textRemoteRoot.Location = new System.Drawing.Point(130, 12);
      this.textRemoteRoot.Name = "textRemoteRoot";
      this.textRemoteRoot.Size = new System.Drawing.Size(300, 20);
      this.textRemoteRoot.TabIndex = 0;
      // 
      // buttonBrowseRoot
      // 
      this.buttonBrowseRoot.Location = new System.Drawing.Point(440, 10);
      this.buttonBrowseRoot.Name = "buttonBrowseRoot";
      this.buttonBrowseRoot.Size = new System.Drawing.Size(75, 23);
      this.buttonBrowseRoot.TabIndex = 1;
      this.buttonBrowseRoot.Text = "Browse...";
      this.buttonBrowseRoot.Click += new System.EventHandler(this.buttonBrowseRoot_Click);
      // 
      // labelFormat
      // 
      this.labelFormat.AutoSize = true;
      this.labelFormat.Location = new System.Drawing.Point(12, 44);
      this.labelFormat.Name = "labelFormat";
      this.labelFormat.Text = "Remote format:";
      // 
      // comboFormat
      // 
      this.comboFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboFormat.Items.AddRange(new object[] {
        "doc",
        "docx",
        "odt",
        "rtf"});
      this.comboFormat.Location = new System.Drawing.Point(130, 41);
      this.comboFormat.Name = "comboFormat";
      this.comboFormat.Size = new System.Drawing.Size(80, 21);
      this.comboFormat.TabIndex = 2;
      // 
      // labelSwriter
      // 
      this.labelSwriter.AutoSize = true;
      this.labelSwriter.Location = new System.Drawing.Point(12, 73);
      this.labelSwriter.Name = "labelSwriter";
      this.labelSwriter.Text = "LibreOffice Writer:";
      // 
      // textSwriter
      // 
      this.textSwriter.Location = new System.Drawing.Point(130, 70);
      this.textSwriter.Name = "textSwriter";
      this.textSwriter.Size = new System.Drawing.Size(300, 20);
      this.textSwriter.TabIndex = 3;
      // 
      // buttonBrowseSwriter
      // 
      this.buttonBrowseSwriter.Location = new System.Drawing.Point(440, 68);
      this.buttonBrowseSwriter.Name = "buttonBrowseSwriter";
      this.buttonBrowseSwriter.Size = new System.Drawing.Size(75, 23);
      this.buttonBrowseSwriter.TabIndex = 4;
      this.buttonBrowseSwriter.Text = "Browse...";
      this.buttonBrowseSwriter.Click += new System.EventHandler(this.buttonBrowseSwriter_Click);
      // 
      // buttonFind
      // 
      this.buttonFind.Location = new System.Drawing.Point(521, 68);
      this.buttonFind.Name = "buttonFind";
      this.buttonFind.Size = new System.Drawing.Size(75, 23);
      this.buttonFind.TabIndex = 5;
      this.buttonFind.Text = "Find";
      this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
      // 
      // checkPdfNotes
      // 
      this.checkPdfNotes.AutoSize = true;
      this.checkPdfNotes.Location = new System.Drawing.Point(130, 100);
      this.checkPdfNotes.Name = "checkPdfNotes";
      this.checkPdfNotes.TabIndex = 6;
      this.checkPdfNotes.Text = "Notes as PDF";
      // 
      // checkSynchExport
      // 
      this.checkSynchExport.AutoSize = true;
      this.checkSynchExport.Location = new System.Drawing.Point(130, 125);
      this.checkSynchExport.Name = "checkSynchExport";
      this.checkSynchExport.TabIndex = 7;
      this.checkSynchExport.Text = "Synchronise the Export folder";
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(440, 160);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 23);
      this.buttonOK.TabIndex = 8;
      this.buttonOK.Text = "OK";
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(521, 160);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 23);
      this.buttonCancel.TabIndex = 9;
      this.buttonCancel.Text = "Cancel";
      // 
      // openFileDialog
      // 
      this.openFileDialog.Filter = "Programs (*.exe)|*.exe|All files (*.*)|*.*";
      this.openFileDialog.Title = "LibreOffice Writer";
      // 
      // FormOptions
      // 
      this.AcceptButton = this.buttonOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(608, 195);
      this.Controls.Add(this.labelRemoteRoot);
      this.Controls.Add(this.textRemoteRoot);
      this.Controls.Add(this.buttonBrowseRoot);
      this.Controls.Add(this.labelFormat);
      this.Controls.Add(this.comboFormat);
      this.Controls.Add(this.labelSwriter);
      this.Controls.Add(this.textSwriter);
      this.Controls.Add(this.buttonBrowseSwriter);
      this.Controls.Add(this.buttonFind);
      this.Controls.Add(this.checkPdfNotes);
      this.Controls.Add(this.checkSynchExport);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormOptions";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Options";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label labelRemoteRoot;
    internal System.Windows.Forms.TextBox textRemoteRoot;
    private System.Windows.Forms.Button buttonBrowseRoot;
    private System.Windows.Forms.Label labelFormat;
    internal System.Windows.Forms.ComboBox comboFormat;
    private System.Windows.Forms.Label labelSwriter;
    internal System.Windows.Forms.TextBox textSwriter;
    private System.Windows.Forms.Button buttonBrowseSwriter;
    internal System.Windows.Forms.Button buttonFind;
    internal System.Windows.Forms.CheckBox checkPdfNotes;
    internal System.Windows.Forms.CheckBox checkSynchExport;
    internal System.Windows.Forms.Button buttonOK;
    internal System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
    private System.Windows.Forms.OpenFileDialog openFileDialog;
  }
}
