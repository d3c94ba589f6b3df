using System;
using System.IO;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;

namespace PSTConverterWizard
{
    public enum SaveType { OPIM, MBOX, MBOXRD, OFFICE365, PST, MSG, TGZ }

    public enum OPIMType { MBox }

    /// <summary>
    /// A message box in front of every window.
    /// </summary>
    public static class TopMostMessageBox
    {
        public static DialogResult Show(string text, string caption)
        {
            using (Form topMostForm = new Form())
            {
                // The hidden form is made TopMost and owns the box, so the box opens above other
                // windows; using disposes the form once the box is closed.
                topMostForm.TopMost = true;
                return MessageBox.Show(topMostForm, text, caption);
            }
        }
    }

    /// <summary>
    /// Writes the OPIM output (no option of this program chooses it).
    /// </summary>
    public static class OPIMWriter
    {
        public static void WriteOPIM(string strPath, OPIMType type)
        {
            File.WriteAllText(strPath, type.ToString());
        }
    }

    public partial class MainWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// The short name of the MBOX file being read.
        /// </summary>
        private string strBase = string.Empty;

        /// <summary>
        /// Shows the count of messages done; -1 clears it.
        /// </summary>
        private void UpdateProgress(int count)
        {
            // Labels may only be changed on the UI thread, so a call from another thread is
            // re-sent there; Invoke waits until it has run.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<int>(UpdateProgress), count);
                return;
            }
            // Passing -1 empties the label; any other count, 0 included, is shown after strBase.
            labelItemCount.Text = count == -1 ? string.Empty : strBase + ": " + count.ToString() + " messages";
        }

        /// <summary>
        /// Shows the status line, cut to fit, and writes it to the log.
        /// </summary>
        private void CutCurrentFolder(string strText)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(CutCurrentFolder), strText);
                return;
            }
            // Over 90 characters, only the last 87 are kept behind "...", so 90 show: a
            // 120-character path shows "..." and its final 87.
            labelStatus.Text = strText.Length > 90 ? "..." + strText.Substring(strText.Length - 87) : strText;
            // The log gets the full text, not the cut one.
            ActivateDebugging(strText);
        }

        /// <summary>
        /// Shows a running bar while a damaged file is read line by line.
        /// </summary>
        private void ForceStream(bool bForce)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(ForceStream), bForce);
                return;
            }
            progressBarFolder.Visible = bForce;
        }

        /// <summary>
        /// Characters that a file name may not hold become '_'.
        /// </summary>
        private void GetValidFolderName(ref string strName)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                strName = strName.Replace(c, '_');
            }
            // This applies only to names made of dots alone, so ".." becomes "__" while "a.b"
            // keeps its dot. An empty name stays empty.
            if (strName.Trim('.').Length == 0)
                strName = strName.Replace('.', '_'); // "." and ".." would leave the folder
        }

        /// <summary>
        /// Splits the PST output by size (no option of this program writes a PST).
        /// </summary>
        private void CheckPstSize(ref FolderInfo folderInfo, string strTreePath, string strCurrentFolder)
        {
        }

        /// <summary>
        /// A name for a message saved as its own file.
        /// </summary>
        private string GetUniqueID(MapiMessage mapiMessage, MailMessage mailMessage, int messageCount)
        {
            // The name comes from the count alone; neither message is read.
            return messageCount.ToString();
        }
    }
}
