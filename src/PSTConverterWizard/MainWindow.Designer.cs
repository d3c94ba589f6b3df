namespace PSTConverterWizard
{
    partial class MainWindow
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageMain = new System.Windows.Forms.TabPage();
            this.richTextBoxWelcome = new System.Windows.Forms.RichTextBox();
            this.panelSource = new System.Windows.Forms.Panel();
            this.labelSourceInfo = new System.Windows.Forms.Label();
            this.textBoxSourcePath = new System.Windows.Forms.TextBox();
            this.buttonBrowseFile = new System.Windows.Forms.Button();
            this.labelOr = new System.Windows.Forms.Label();
            this.buttonBrowseFolder = new System.Windows.Forms.Button();
            this.treeViewFolders = new System.Windows.Forms.TreeView();
            this.labelProgress = new System.Windows.Forms.Label();
            this.progressBarFolder = new System.Windows.Forms.ProgressBar();
            this.panelMessageSettings = new System.Windows.Forms.Panel();
            this.labelOptions = new System.Windows.Forms.Label();
            this.radioButtonExtractAttachments = new System.Windows.Forms.RadioButton();
            this.radioButtonRemoveAttachments = new System.Windows.Forms.RadioButton();
            this.radioButtonRemoveCustomHeaders = new System.Windows.Forms.RadioButton();
            this.checkBoxLabelFolders = new System.Windows.Forms.CheckBox();
            this.labelDestination = new System.Windows.Forms.Label();
            this.textBoxDestination = new System.Windows.Forms.TextBox();
            this.buttonBrowseDestination = new System.Windows.Forms.Button();
            this.progressBarExport = new System.Windows.Forms.ProgressBar();
            this.labelItemCount = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.tabPageMapping = new System.Windows.Forms.TabPage();
            this.dataGridViewMapping = new System.Windows.Forms.DataGridView();
            this.columnSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnDestination = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnBrowse = new System.Windows.Forms.DataGridViewButtonColumn();
            this.groupBoxFilter = new System.Windows.Forms.GroupBox();
            this.buttonApplyFilter = new System.Windows.Forms.Button();
            this.checkBoxCopy = new System.Windows.Forms.CheckBox();
            this.checkBoxSplit = new System.Windows.Forms.CheckBox();
            this.labelSplit = new System.Windows.Forms.Label();
            this.radioButtonSeparateFiles = new System.Windows.Forms.RadioButton();
            this.buttonBuyNow = new System.Windows.Forms.Button();
            this.buttonActivate = new System.Windows.Forms.Button();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.backgroundWorkerLoad = new System.ComponentModel.BackgroundWorker();
            this.openFileDialogMbox = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.tabControlMain.SuspendLayout();
            this.tabPageMain.SuspendLayout();
            this.panelSource.SuspendLayout();
            this.panelMessageSettings.SuspendLayout();
            this.tabPageMapping.SuspendLayout();
            this.SuspendLayout();
            //
            // tabControlMain
            //
            this.tabControlMain.Controls.Add(this.tabPageMain);
            this.tabControlMain.Controls.Add(this.tabPageMapping);
            this.tabControlMain.Location = new System.Drawing.Point(12, 12);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(616, 410);
            //
            // tabPageMain
            //
            this.tabPageMain.Controls.Add(this.panelMessageSettings);
            this.tabPageMain.Controls.Add(this.panelSource);
            this.tabPageMain.Controls.Add(this.richTextBoxWelcome);
            this.tabPageMain.Name = "tabPageMain";
            this.tabPageMain.Padding = new System.Windows.Forms.Padding(3);
            //
            // richTextBoxWelcome
            //
            this.richTextBoxWelcome.Location = new System.Drawing.Point(6, 6);
            this.richTextBoxWelcome.Name = "richTextBoxWelcome";
            this.richTextBoxWelcome.ReadOnly = true;
            this.richTextBoxWelcome.Size = new System.Drawing.Size(596, 372);
            //
            // panelSource
            //
            this.panelSource.Controls.Add(this.labelSourceInfo);
            this.panelSource.Controls.Add(this.textBoxSourcePath);
            this.panelSource.Controls.Add(this.buttonBrowseFile);
            this.panelSource.Controls.Add(this.labelOr);
            this.panelSource.Controls.Add(this.buttonBrowseFolder);
            this.panelSource.Controls.Add(this.treeViewFolders);
            this.panelSource.Controls.Add(this.labelProgress);
            this.panelSource.Controls.Add(this.progressBarFolder);
            this.panelSource.Location = new System.Drawing.Point(6, 6);
            this.panelSource.Name = "panelSource";
            this.panelSource.Size = new System.Drawing.Size(596, 372);
            //
            // labelSourceInfo
            //
            this.labelSourceInfo.AutoSize = true;
            this.labelSourceInfo.Location = new System.Drawing.Point(10, 15);
            this.labelSourceInfo.Name = "labelSourceInfo";
            this.labelSourceInfo.Text = "Choose the MBOX file, or the folder that holds your MBOX files:";
            //
            // textBoxSourcePath
            //
            this.textBoxSourcePath.Location = new System.Drawing.Point(10, 45);
            this.textBoxSourcePath.Name = "textBoxSourcePath";
            this.textBoxSourcePath.Size = new System.Drawing.Size(576, 20);
            //
            // buttonBrowseFile
            //
            this.buttonBrowseFile.Location = new System.Drawing.Point(10, 80);
            this.buttonBrowseFile.Name = "buttonBrowseFile";
            this.buttonBrowseFile.Size = new System.Drawing.Size(130, 28);
            this.buttonBrowseFile.Text = "Browse File...";
            this.buttonBrowseFile.Click += new System.EventHandler(this.buttonBrowseFile_Click);
            //
            // labelOr
            //
            this.labelOr.AutoSize = true;
            this.labelOr.Location = new System.Drawing.Point(152, 87);
            this.labelOr.Name = "labelOr";
            this.labelOr.Text = "or";
            //
            // buttonBrowseFolder
            //
            this.buttonBrowseFolder.Location = new System.Drawing.Point(180, 80);
            this.buttonBrowseFolder.Name = "buttonBrowseFolder";
            this.buttonBrowseFolder.Size = new System.Drawing.Size(130, 28);
            this.buttonBrowseFolder.Text = "Browse Folder...";
            this.buttonBrowseFolder.Click += new System.EventHandler(this.buttonBrowseFolder_Click);
            //
            // treeViewFolders
            //
            this.treeViewFolders.CheckBoxes = true;
            this.treeViewFolders.Location = new System.Drawing.Point(10, 10);
            this.treeViewFolders.Name = "treeViewFolders";
            this.treeViewFolders.PathSeparator = System.IO.Path.DirectorySeparatorChar.ToString();
            this.treeViewFolders.Size = new System.Drawing.Size(576, 310);
            this.treeViewFolders.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeViewFolders_BeforeExpand);
            //
            // labelProgress
            //
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(10, 333);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Text = "Loading folders...";
            this.labelProgress.Visible = false;
            //
            // progressBarFolder
            //
            this.progressBarFolder.Location = new System.Drawing.Point(150, 330);
            this.progressBarFolder.Name = "progressBarFolder";
            this.progressBarFolder.Size = new System.Drawing.Size(436, 20);
            this.progressBarFolder.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarFolder.Visible = false;
            //
            // panelMessageSettings
            //
            this.panelMessageSettings.Controls.Add(this.labelOptions);
            this.panelMessageSettings.Controls.Add(this.radioButtonExtractAttachments);
            this.panelMessageSettings.Controls.Add(this.radioButtonRemoveAttachments);
            this.panelMessageSettings.Controls.Add(this.radioButtonRemoveCustomHeaders);
            this.panelMessageSettings.Controls.Add(this.checkBoxLabelFolders);
            this.panelMessageSettings.Controls.Add(this.labelDestination);
            this.panelMessageSettings.Controls.Add(this.textBoxDestination);
            this.panelMessageSettings.Controls.Add(this.buttonBrowseDestination);
            this.panelMessageSettings.Controls.Add(this.progressBarExport);
            this.panelMessageSettings.Controls.Add(this.labelItemCount);
            this.panelMessageSettings.Controls.Add(this.labelStatus);
            this.panelMessageSettings.Location = new System.Drawing.Point(6, 6);
            this.panelMessageSettings.Name = "panelMessageSettings";
            this.panelMessageSettings.Size = new System.Drawing.Size(596, 372);
            //
            // labelOptions
            //
            this.labelOptions.AutoSize = true;
            this.labelOptions.Location = new System.Drawing.Point(10, 15);
            this.labelOptions.Name = "labelOptions";
            this.labelOptions.Text = "Choose what to do with the selected MBOX files:";
            //
            // radioButtonExtractAttachments
            //
            this.radioButtonExtractAttachments.Checked = true;
            this.radioButtonExtractAttachments.Location = new System.Drawing.Point(20, 40);
            this.radioButtonExtractAttachments.Name = "radioButtonExtractAttachments";
            this.radioButtonExtractAttachments.Size = new System.Drawing.Size(560, 24);
            this.radioButtonExtractAttachments.Text = "Extract attachments into a folder and remove them";
            //
            // radioButtonRemoveAttachments
            //
            this.radioButtonRemoveAttachments.Location = new System.Drawing.Point(20, 68);
            this.radioButtonRemoveAttachments.Name = "radioButtonRemoveAttachments";
            this.radioButtonRemoveAttachments.Size = new System.Drawing.Size(560, 24);
            this.radioButtonRemoveAttachments.Text = "Remove attachments";
            //
            // radioButtonRemoveCustomHeaders
            //
            this.radioButtonRemoveCustomHeaders.Location = new System.Drawing.Point(20, 96);
            this.radioButtonRemoveCustomHeaders.Name = "radioButtonRemoveCustomHeaders";
            this.radioButtonRemoveCustomHeaders.Size = new System.Drawing.Size(560, 24);
            this.radioButtonRemoveCustomHeaders.Text = "Remove custom (X-) headers";
            //
            // checkBoxLabelFolders
            //
            this.checkBoxLabelFolders.Checked = true;
            this.checkBoxLabelFolders.Location = new System.Drawing.Point(20, 135);
            this.checkBoxLabelFolders.Name = "checkBoxLabelFolders";
            this.checkBoxLabelFolders.Size = new System.Drawing.Size(560, 24);
            this.checkBoxLabelFolders.Text = "Create a folder for each label (X-Keywords)";
            //
            // labelDestination
            //
            this.labelDestination.AutoSize = true;
            this.labelDestination.Location = new System.Drawing.Point(10, 175);
            this.labelDestination.Name = "labelDestination";
            this.labelDestination.Text = "Destination folder:";
            //
            // textBoxDestination
            //
            this.textBoxDestination.Location = new System.Drawing.Point(10, 198);
            this.textBoxDestination.Name = "textBoxDestination";
            this.textBoxDestination.Size = new System.Drawing.Size(470, 20);
            //
            // buttonBrowseDestination
            //
            this.buttonBrowseDestination.Location = new System.Drawing.Point(490, 195);
            this.buttonBrowseDestination.Name = "buttonBrowseDestination";
            this.buttonBrowseDestination.Size = new System.Drawing.Size(96, 26);
            this.buttonBrowseDestination.Text = "Browse...";
            this.buttonBrowseDestination.Click += new System.EventHandler(this.buttonBrowseDestination_Click);
            //
            // progressBarExport
            //
            this.progressBarExport.Location = new System.Drawing.Point(10, 260);
            this.progressBarExport.Name = "progressBarExport";
            this.progressBarExport.Size = new System.Drawing.Size(576, 20);
            //
            // labelItemCount
            //
            this.labelItemCount.AutoSize = true;
            this.labelItemCount.Location = new System.Drawing.Point(10, 290);
            this.labelItemCount.Name = "labelItemCount";
            //
            // labelStatus
            //
            this.labelStatus.Location = new System.Drawing.Point(10, 315);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(576, 40);
            //
            // tabPageMapping
            //
            this.tabPageMapping.Controls.Add(this.dataGridViewMapping);
            this.tabPageMapping.Name = "tabPageMapping";
            //
            // dataGridViewMapping
            //
            this.dataGridViewMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewMapping.Name = "dataGridViewMapping";
            //
            // columnSource
            //
            this.columnSource.HeaderText = "Source";
            this.columnSource.Name = "columnSource";
            //
            // columnDestination
            //
            this.columnDestination.HeaderText = "Destination";
            this.columnDestination.Name = "columnDestination";
            //
            // columnBrowse
            //
            this.columnBrowse.HeaderText = "";
            this.columnBrowse.Name = "columnBrowse";
            //
            // buttonBuyNow
            //
            this.buttonBuyNow.Location = new System.Drawing.Point(12, 436);
            this.buttonBuyNow.Name = "buttonBuyNow";
            this.buttonBuyNow.Size = new System.Drawing.Size(90, 30);
            this.buttonBuyNow.Text = "Buy Now";
            this.buttonBuyNow.Click += new System.EventHandler(this.OpenLink_Click);
            //
            // buttonActivate
            //
            this.buttonActivate.Location = new System.Drawing.Point(108, 436);
            this.buttonActivate.Name = "buttonActivate";
            this.buttonActivate.Size = new System.Drawing.Size(90, 30);
            this.buttonActivate.Text = "Activate";
            this.buttonActivate.Click += new System.EventHandler(this.OpenLink_Click);
            //
            // buttonBack
            //
            this.buttonBack.Location = new System.Drawing.Point(440, 436);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(90, 30);
            this.buttonBack.Text = "<< Back";
            this.buttonBack.Click += new System.EventHandler(this.btnBack_Click);
            //
            // buttonExport
            //
            this.buttonExport.Location = new System.Drawing.Point(538, 436);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(90, 30);
            this.buttonExport.Text = "Next >>";
            this.buttonExport.Click += new System.EventHandler(this.btnNext_Click);
            //
            // backgroundWorkerLoad
            //
            this.backgroundWorkerLoad.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerLoad_DoWork);
            //
            // openFileDialogMbox
            //
            this.openFileDialogMbox.Filter = "MBOX files (*.mbox;*.mbx)|*.mbox;*.mbx|All files (*.*)|*.*";
            //
            // MainWindow
            //
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.buttonBuyNow);
            this.Controls.Add(this.buttonActivate);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonExport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.tabControlMain.ResumeLayout(false);
            this.tabPageMain.ResumeLayout(false);
            this.panelSource.ResumeLayout(false);
            this.panelSource.PerformLayout();
            this.panelMessageSettings.ResumeLayout(false);
            this.panelMessageSettings.PerformLayout();
            this.tabPageMapping.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
