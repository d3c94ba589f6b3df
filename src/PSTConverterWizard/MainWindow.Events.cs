/*
 * Runs the wizard's main window: on load it prepares a fresh temporary export folder, loads saved
 * settings and installs a certificate validation callback. The Next and Back handlers move between
 * numbered steps. Entering step 3 clears the folder tree and starts backgroundWorkerLoad. Leaving
 * step 4 turns the checked tree nodes into two deduplicated lists: source file paths
 * (srcMboxFiles) and their file names (exportedFiles). The last step starts, or offers to cancel,
 * an export thread chosen by the selected radio button, and Back is refused once that thread has
 * been created.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        #region "Dispose"
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed on an explicit Dispose call; it is null when the
            // designer created no components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region "New functions"
        public static void BypassCertificateError()
        {
            // The existing callback is captured first so the new one is appended to it rather than
            // replacing it.
            var defaultValidation = System.Net.ServicePointManager.ServerCertificateValidationCallback;
            // The static callback field is filled lazily, so repeated calls reuse the same
            // delegate. Each call still appends it to the global callback list again.
            if (certificateValidationCallback == null)
            {
                certificateValidationCallback = ValidateServerCertificate;
            }
            // When a combined delegate with a bool return is invoked, only the last delegate's
            // result is returned, so ValidateServerCertificate decides the outcome.
            System.Net.ServicePointManager.ServerCertificateValidationCallback = 
                (RemoteCertificateValidationCallback)Delegate.Combine(defaultValidation, certificateValidationCallback);
        }

        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a certificate only when the TLS stack reported no policy errors at all; any
            // name mismatch or chain error yields false.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private void MainWindow_Load(object sender, EventArgs e)
        {
            // Starts from the system temp folder, so strCommonExportPath still has a usable value
            // if the timestamp formatting below throws.
            strCommonExportPath = Path.GetTempPath();
            try
            {
                String timeStamp;
                // The StringStore entry is used as a DateTime format string, so each run gets a
                // time-stamped folder name.
                timeStamp = DateTime.Now.ToString(StringStore.Instance.Get(1046));
                strCommonExportPath = strCommonExportPath + StringStore.Instance.Get(1927) + StringStore.Instance.Get(1956) + timeStamp;
                try
                {
                    if(!Directory.Exists(strCommonExportPath))
                    {
                        Directory.CreateDirectory(strCommonExportPath);
                    }
                    else
                    {
                        // An existing folder with the same name is deleted with its contents and
                        // recreated, so the export folder always starts empty.
                        Directory.Delete(strCommonExportPath,true);
                        Directory.CreateDirectory(strCommonExportPath);
                    }
                }
                catch { }
                // The trailing separator is only added when the outer try completes; other code
                // can then append file names directly.
                strCommonExportPath += Path.DirectorySeparatorChar;
            }
            catch { }
            // Registry settings load before RefreshMessageSettings and before the certificate
            // callback is installed; the bool result is not used here.
            bool initialized = LoadRegistrySettings();
            RefreshMessageSettings();
            BypassCertificateError();
        }


        private void Control_Click(object sender, EventArgs e)
        {
        }

        private void PopulateSourceTree()
        {
            // The root node's text is the machine name. GetCheckedFiles depends on this, because
            // every node's FullPath then starts with the machine name and the tree separator.
            rootNode = new TreeNode(System.Environment.MachineName, 0, 0);
            TreeNode folderNode = new TreeNode(textBoxSourcePath.Text, 2, 2);
            folderNode.Tag = textBoxSourcePath.Text;
            folderNode.Text = textBoxSourcePath.Text;
            // The source folder node gets one child whose text comes from StringStore, before any
            // real contents are added.
            folderNode.Nodes.Add(StringStore.Instance.Get(1917));
            rootNode.Nodes.Add(folderNode);
            // Invoke runs ShowSourceTree on the thread that owns the window and waits for it, so
            // this method can be called from a background thread.
            this.Invoke(new MethodInvoker(ShowSourceTree));
        }

        /// <summary>
        /// Walks the tree depth-first and returns the path of every checked node that is not an
        /// existing directory, in tree order. A null collection returns an empty list.
        /// </summary>
        private List<String> GetCheckedFiles(TreeNodeCollection nodes)
        {
            List<String> files = new List<String>();
            if (nodes != null)
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.Checked)
                    {
                        // attributes stays 0 unless the path is an existing directory, so files
                        // and paths that do not exist on disk are all treated as non-directories.
                        FileAttributes attributes = 0;
                        if(Directory.Exists(node.FullPath))
                        {
                            attributes = File.GetAttributes(node.FullPath);
                        }
                        if ((attributes & FileAttributes.Directory) != FileAttributes.Directory)
                        {
                            // Removes the machine-name root from the tree path. For example, with
                            // machine HOST and separator "\", "HOST\C:\mail\a.mbox" becomes
                            // "C:\mail\a.mbox".
                            string machinePrefix = Environment.MachineName + treeViewFolders.PathSeparator;
                            string filePath = node.FullPath.Replace(machinePrefix, "");
                            files.Add(filePath);
                        }
                    }
                    // Children are searched whether or not their parent is checked, so checked
                    // nodes under an unchecked parent are still found.
                    files.AddRange(GetCheckedFiles(node.Nodes));
                }
            }
            return files;
        }
        #endregion

        #region "Events"

        private void btnNext_Click(object sender, EventArgs e)
        {
            string message;
            MessageBoxButtons buttons;
            // currentStep + 1 is the step being entered. Step 3 needs a source path, and it also
            // needs the loader to be idle.
            if(currentStep + 1 == 3 && textBoxSourcePath.Text.Length == 0)
            {
                tabControlMain.SelectedTab.Text = StringStore.Instance.Get(390);
                message = StringStore.Instance.Get(509);
                buttons = MessageBoxButtons.OK;
                MessageBox.Show(message, productName, buttons, MessageBoxIcon.Exclamation);
            }
            else if(currentStep + 1 == 3 && backgroundWorkerLoad.IsBusy)
            {
                MessageBox.Show(StringStore.Instance.Get(586), productName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                // Leaving step 4: the checked nodes are collected and resolved before the step
                // advances below.
                if(currentStep + 1 == 4)
                {
                    try
                    {
                        if(backgroundWorkerLoad != null && backgroundWorkerLoad.IsBusy)
                        {
                            message = StringStore.Instance.Get(586);
                            buttons = MessageBoxButtons.OK;
                            MessageBox.Show(message, productName, buttons, MessageBoxIcon.Hand);
                            return;
                        }
                    }
                    catch { }
                    List<String> selectedFiles = GetCheckedFiles(treeViewFolders.Nodes);
                    if (selectedFiles.Count == 0)
                    {
                        message = StringStore.Instance.Get(746);
                        buttons = MessageBoxButtons.OK;
                        MessageBox.Show(message, productName, buttons, MessageBoxIcon.Exclamation);
                        return;
                    }
                    // Both lists are rebuilt from scratch on each pass, so going back and forward
                    // again does not keep stale selections.
                    srcMboxFiles.Clear();
                    exportedFiles.Clear();
                    strSourceDirectory = textBoxSourcePath.Text;
                    ListSelectedPath = selectedFiles;
                    // A checked entry may be a path below a file. Trailing components are trimmed
                    // until an existing file is found. For example, "C:\d\a.pst\Inbox\Sub" tries
                    // "...\Sub", then "...\Inbox", then finds "C:\d\a.pst".
                    for (int i = 0; i < ListSelectedPath.Count; i++)
                    {
                        string path = ListSelectedPath[i];
                        bool searching = true;
                        bool found = false;
                        while(searching)
                        {
                            if(File.Exists(path))
                            {
                                found = true;
                                break;
                            }
                            else
                            {
                                int separatorIndex = path.LastIndexOf(Path.DirectorySeparatorChar);
                                // With no separator left, nothing on the path is a file, so the
                                // entry is skipped.
                                if(separatorIndex == -1)
                                {
                                    searching = false;
                                    break;
                                }
                                path = path.Substring(0, separatorIndex);
                            }
                        }
                        if(found)
                        {
                            bool exists = false;
                            for (int j = 0; j < srcMboxFiles.Count; j++)
                            {
                                // Source paths are deduplicated by exact, case-sensitive string
                                // comparison, so several checked nodes under one file add it only
                                // once.
                                if(path == srcMboxFiles[j].ToString())
                                {
                                    exists = true;
                                    break;
                                }

                            }
                            if(!exists)
                                srcMboxFiles.Add(path);
                            try
                                {
                                    string fileName = string.Empty;
                                    // Only the last path component is stored. Two different files
                                    // with the same name count as one export name, because names
                                    // are compared ignoring case.
                                    int separatorIndex = path.LastIndexOf(Path.DirectorySeparatorChar);
                                    if(separatorIndex != -1)
                                    {
                                        fileName = path.Substring(separatorIndex + 1);
                                        exists = false;
                                        for (int l = 0; l < exportedFiles.Count; l++)
                                            try
                                            {
                                                if(string.Equals(fileName, exportedFiles[l], StringComparison.OrdinalIgnoreCase))
                                                {
                                                    exists = true;
                                                    break;
                                                }
                                            }
                                            catch { }
                                        if(!exists)
                                        {
                                            exportedFiles.Add(fileName);
                                        }
                                    }
                                }
                                catch { }
                        }
                    }
                }
                else
                {
                    // From step 5 on, Next never advances the step; it either cancels a running
                    // export or starts one, and then returns.
                    if(currentStep + 1 >= 5)
                    {
                        try
                        {
                            // The button shows this text only after an export thread has been
                            // created (set below), so here Next acts as a cancel prompt.
                            if(buttonExport.Text == StringStore.Instance.Get(906))
                            {
                                // The export thread is paused while the Yes/No question is open
                                // and resumed afterwards; bKillSignalFromUser holds the answer.
                                if(exportThread != null && exportThread.IsAlive)
                                    exportThread.Suspend();
                                message = StringStore.Instance.Get(915);
                                buttons = MessageBoxButtons.YesNo;
                                DialogResult answer = MessageBox.Show(message, productName, buttons, MessageBoxIcon.Question);
                                if(answer == DialogResult.Yes)
                                    bKillSignalFromUser = true;
                                else
                                    bKillSignalFromUser = false;
                                if(exportThread != null && exportThread.IsAlive)
                                    exportThread.Resume();
                            }
                            else
                            {
                                sourceFilePath = strSourceDirectory;
                                // The progress bar's maximum is the number of distinct source
                                // files, so it counts files rather than messages.
                                progressBarExport.Maximum = srcMboxFiles.Count;
                                if(srcMboxFiles.Count == 0)
                                {
                                    message = StringStore.Instance.Get(978);
                                    buttons = MessageBoxButtons.OK;
                                    MessageBox.Show(message, productName, buttons, MessageBoxIcon.Exclamation);
                                    return;
                                }
                                try
                                {
                                    String logFile = Path.Combine(FolderName, StringStore.Instance.Get(1017));
                                    // When the log file already exists, ActivateDebugging is
                                    // called twice with empty text before the new header is
                                    // written.
                                    if (File.Exists(logFile))
                                    {
                                        ActivateDebugging("");
                                        ActivateDebugging("");
                                    }
                                    DateTime now = DateTime.Now;
                                    string timeText = now.ToString(StringStore.Instance.Get(1046));
                                    string header = StringStore.Instance.Get(1079) + timeText;
                                    // The header is the stored prefix plus the current time,
                                    // written between two lines of the same stored text, followed
                                    // by the chosen mode.
                                    ActivateDebugging(StringStore.Instance.Get(1120));
                                    ActivateDebugging(header);
                                    ActivateDebugging(StringStore.Instance.Get(1120));
                                    if (radioButtonExtractAttachments.Checked)
                                        ActivateDebugging(StringStore.Instance.Get(1278));
                                    else if (radioButtonRemoveAttachments.Checked)
                                        ActivateDebugging(StringStore.Instance.Get(1349));
                                    else if (radioButtonRemoveCustomHeaders.Checked)
                                        ActivateDebugging(StringStore.Instance.Get(1424));
                                }
                                catch { }
                                UpdateProgress(-1);
                                // An empty or whitespace-only destination shows a message and
                                // opens the folder browser instead of exporting.
                                if(textBoxDestination.Text.Trim() != string.Empty)
                                {
                                    // An export only starts when strSaveTarget matches this stored
                                    // string; otherwise control reaches the return below with
                                    // nothing started.
                                    if(strSaveTarget == StringStore.Instance.Get(1495))
                                    {
                                        // The destination folder is created when missing, except
                                        // when exportType is 20.
                                        if(!Directory.Exists(textBoxDestination.Text) && exportType != 20)
                                        {
                                            Directory.CreateDirectory(textBoxDestination.Text);
                                        }
                                        if (radioButtonExtractAttachments.Checked)
                                            exportThread = new Thread(ExtractAttachmentsThread);
                                        else if (radioButtonRemoveAttachments.Checked)
                                            exportThread = new Thread(RemoveAttachmentsThread);
                                        else if (radioButtonRemoveCustomHeaders.Checked)
                                            exportThread = new Thread(RemoveCustomHeadersThread);
                                        // While the export thread exists, the controls that would
                                        // change its settings are disabled and the button becomes
                                        // the cancel control.
                                        if(exportThread != null)
                                        {
                                            buttonExport.Text = StringStore.Instance.Get(906);
                                            buttonBack.Enabled = false;
                                            buttonBrowseDestination.Enabled = false;
                                            checkBoxLabelFolders.Enabled = false;
                                            radioButtonRemoveCustomHeaders.Enabled = false;
                                            radioButtonRemoveAttachments.Enabled = false;
                                            radioButtonExtractAttachments.Enabled = false;
                                        }
                                        exportThread.Start();
                                        return;
                                    }
                                }
                                else
                                {
                                    message = StringStore.Instance.Get(1512);
                                    buttons = MessageBoxButtons.OK;
                                    MessageBox.Show(message, productName, buttons, MessageBoxIcon.Exclamation);
                                    this.BrowseDestinationFolder();
                                    return;
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            // Any exception while preparing or starting the export is shown in
                            // full in a message box, and the step does not change.
                            MessageBox.Show(exp.ToString());
                        }
                        return;
                    }
                }
                currentStep++;
                ShowStep(currentStep);
                // Entering step 3 resets the completion flag and the tree, then reloads it on
                // backgroundWorkerLoad. The Next checks above refuse to advance while that worker
                // is busy.
                if(currentStep == 3)
                {
                    isCompleted = false;
                    if(rootNode != null)
                        rootNode.Nodes.Clear();
                    if(treeViewFolders != null)
                        treeViewFolders.Nodes.Clear();
                    exportedFiles.Clear();
                    labelProgress.Visible = true;
                    progressBarFolder.Visible = true;
                    this.backgroundWorkerLoad.RunWorkerAsync();

                }



            }

        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            string message;
            MessageBoxButtons buttons;
            // Once an export thread has been created, Back only shows a message and never changes
            // the step. A running thread is paused while the message is open.
            if(exportThread != null)
            {
                if (exportThread != null && exportThread.IsAlive)
                    exportThread.Suspend();
                message = StringStore.Instance.Get(1565);
                buttons = MessageBoxButtons.OK;
                MessageBox.Show(message, productName, buttons, MessageBoxIcon.Exclamation);
                if (exportThread != null && exportThread.IsAlive)
                    exportThread.Resume();
            }
            else
            {
                message = StringStore.Instance.Get(1739);
                buttons = MessageBoxButtons.YesNo;
                DialogResult result = MessageBox.Show(message, productName, buttons, MessageBoxIcon.Question);
                // Without an export thread, the user must confirm before moving back one step.
                if(result == DialogResult.Yes)
                {
                    currentStep--;
                    ShowStep(currentStep);
                }
            }
        }

        private void OpenLink_Click(object sender, EventArgs e)
        {
            // The target to open is taken from StringStore; elsewhere Process.Start passes it to
            // the operating system as given.
            ProcessStartInfo startInfo = new ProcessStartInfo(StringStore.Instance.Get(1834));
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                startInfo = new ProcessStartInfo("xdg-open", startInfo.FileName); // Mono on Linux opens no address itself
            Process.Start(startInfo);
        }
        #endregion
    }
}
