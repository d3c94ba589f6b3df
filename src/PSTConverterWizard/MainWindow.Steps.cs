/*
 * Runs the wizard's second step. It fills in the output folder, runs the chosen option over each
 * selected MBOX file, and restores the controls when the run ends. ConvertSourceFiles makes every
 * control change through Invoke, so it is meant to run off the UI thread. The source tree loads
 * lazily: each folder node keeps its path in Tag and holds one placeholder child until it is first
 * expanded.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Where the output is saved: this computer's disk.
        /// </summary>
        private string strSaveTarget = StringStore.Instance.Get(1495);

        /// <summary>
        /// The destination folder; the log is written there too.
        /// </summary>
        private string FolderName
        {
            get { return textBoxDestination.Text; }
        }

        /// <summary>
        /// Fills in the default output folder while no destination is given.
        /// </summary>
        private void RefreshMessageSettings()
        {
            // Only an empty box gets the default, so a path the user typed or browsed is kept.
            if (textBoxDestination.Text.Length == 0)
            {
                textBoxDestination.Text = defaultFolderPath;
            }
        }

        /// <summary>
        /// Shows the loaded source tree (on the UI thread).
        /// </summary>
        private void ShowSourceTree()
        {
            // Expanding raises BeforeExpand, so a root that still holds only the placeholder child
            // gets its folders listed here.
            treeViewFolders.Nodes.Add(rootNode);
            rootNode.Expand();
            labelProgress.Visible = false;
            progressBarFolder.Visible = false;
        }

        /// <summary>
        /// Each option maps to one SaveType: extract goes to MBOX, remove attachments to MBOXRD,
        /// and remove headers to OFFICE365.
        /// </summary>
        private void ExtractAttachmentsThread()
        {
            ConvertSourceFiles(SaveType.MBOX);
        }

        private void RemoveAttachmentsThread()
        {
            ConvertSourceFiles(SaveType.MBOXRD);
        }

        private void RemoveCustomHeadersThread()
        {
            ConvertSourceFiles(SaveType.OFFICE365);
        }

        /// <summary>
        /// Runs the chosen option over every selected MBOX file, then ends the run on the UI thread.
        /// </summary>
        private void ConvertSourceFiles(SaveType saveType)
        {
            // Resetting the flag keeps a stop from an earlier run from ending this one at once.
            // The loop checks it before each file, so a stop takes effect between files, not
            // inside one.
            bKillSignalFromUser = false;
            this.Invoke(new MethodInvoker(delegate { progressBarExport.Value = 0; }));
            for (int i = 0; i < srcMboxFiles.Count && !bKillSignalFromUser; i++)
            {
                string strFile = srcMboxFiles[i].ToString();
                // The option is passed as the int value of its SaveType, along with the
                // destination box's text and the file's name without its folder.
                ReadFolderStructure((int)saveType, null, textBoxDestination.Text, strFile, Path.GetFileName(strFile), null);
                // The bar counts files done, not messages: after the third file (i = 2) it reads
                // 3.
                int nDone = i + 1;
                this.Invoke(new MethodInvoker(delegate { progressBarExport.Value = nDone; }));
            }
            // This runs after a stop too, so the controls are enabled again and the closing
            // message is shown either way.
            this.Invoke(new MethodInvoker(ConversionFinished));
        }

        private void ConversionFinished()
        {
            buttonExport.Text = StringStore.Instance.Get(419);
            buttonBack.Enabled = true;
            buttonBrowseDestination.Enabled = true;
            checkBoxLabelFolders.Enabled = true;
            radioButtonRemoveCustomHeaders.Enabled = true;
            radioButtonRemoveAttachments.Enabled = true;
            radioButtonExtractAttachments.Enabled = true;
            exportThread = null;
            MessageBox.Show("The process is complete. The output is in " + textBoxDestination.Text, productName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void BrowseDestinationFolder()
        {
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                textBoxDestination.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void buttonBrowseDestination_Click(object sender, EventArgs e)
        {
            BrowseDestinationFolder();
        }

        private void buttonBrowseFile_Click(object sender, EventArgs e)
        {
            if (openFileDialogMbox.ShowDialog(this) == DialogResult.OK)
            {
                textBoxSourcePath.Text = openFileDialogMbox.FileName;
            }
        }

        private void buttonBrowseFolder_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                textBoxSourcePath.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void backgroundWorkerLoad_DoWork(object sender, DoWorkEventArgs e)
        {
            PopulateSourceTree();
        }

        /// <summary>
        /// Replaces the placeholder child of a folder with its subfolders and files.
        /// </summary>
        private void treeViewFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeNode node = e.Node;
            // Only a node with a path in Tag and just the placeholder child is filled, so a second
            // expand doesn't list the folder again. File nodes have no children and are left
            // alone.
            if (node.Tag == null || node.Nodes.Count != 1 || node.Nodes[0].Text != StringStore.Instance.Get(1917))
                return;
            node.Nodes.Clear();
            // If listing fails, for example when access is denied, the error is swallowed and the
            // node keeps whatever children were added before it.
            try
            {
                string strPath = node.Tag.ToString();
                // Subfolders come first, then files, each sorted by path. Each subfolder gets a
                // placeholder so it shows an expand sign before it is read.
                foreach (string strFolder in Directory.GetDirectories(strPath).OrderBy(s => s))
                {
                    TreeNode folderNode = node.Nodes.Add(Path.GetFileName(strFolder));
                    folderNode.Tag = strFolder;
                    folderNode.Nodes.Add(StringStore.Instance.Get(1917));
                }
                foreach (string strFile in Directory.GetFiles(strPath).OrderBy(s => s))
                {
                    node.Nodes.Add(Path.GetFileName(strFile)).Tag = strFile;
                }
            }
            catch { }
        }
    }
}
