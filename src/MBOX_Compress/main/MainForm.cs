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
            if (disposing && (c83326fe2b573e85a7405dfc948b81acf != null))
            {
                c83326fe2b573e85a7405dfc948b81acf.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region "New functions"
        public static void BypassCertificateError()
        {
            var defaultValidation = System.Net.ServicePointManager.ServerCertificateValidationCallback;
            if (c722a403b676a006afa0d17a5ccb7dfa9 == null)
            {
                c722a403b676a006afa0d17a5ccb7dfa9 = ValidateServerCertificate;
            }
            System.Net.ServicePointManager.ServerCertificateValidationCallback = 
                (RemoteCertificateValidationCallback)Delegate.Combine(defaultValidation, c722a403b676a006afa0d17a5ccb7dfa9);
        }

        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private void MainWindow_Load(object sender, EventArgs e)
        {
            c7a2cfa411a66bd96aa66613e5ea604b0 = Path.GetTempPath();
            try
            {
                String timeStamp;
                timeStamp = DateTime.Now.ToString(A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1046));
                c7a2cfa411a66bd96aa66613e5ea604b0 = c7a2cfa411a66bd96aa66613e5ea604b0 + A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1927) + A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1956) + timeStamp;
                try
                {
                    if(!Directory.Exists(c7a2cfa411a66bd96aa66613e5ea604b0))
                    {
                        DirectoryInfo createdDirectory = Directory.CreateDirectory(c7a2cfa411a66bd96aa66613e5ea604b0);
                    }
                    else
                    {
                        Directory.Delete(c7a2cfa411a66bd96aa66613e5ea604b0,true);
                        DirectoryInfo recreatedDirectory = Directory.CreateDirectory(c7a2cfa411a66bd96aa66613e5ea604b0);
                    }
                }
                catch { }
                c7a2cfa411a66bd96aa66613e5ea604b0 += A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1924);
            }
            catch { }
            bool initialized = ce9b10b3c0219fc9b5ec57a12b1930398();
            c830ef790a4e6529bb3b59a0376fb4867();
            BypassCertificateError();
        }


        private void Control_Click(object sender, EventArgs e)
        {
        }

        private void PopulateSourceTree()
        {
            c5672cf87c8c6116519abad8eb3d70b53 = new TreeNode(System.Environment.MachineName, 0, 0);
            TreeNode folderNode = new TreeNode(cded50bc9ca291d476ea9c21c6dc76fa4.Text, 2, 2);
            folderNode.Tag = cded50bc9ca291d476ea9c21c6dc76fa4.Text;
            folderNode.Text = cded50bc9ca291d476ea9c21c6dc76fa4.Text;
            TreeNode childNode = folderNode.Nodes.Add(A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1917));
            int nodeIndex = c5672cf87c8c6116519abad8eb3d70b53.Nodes.Add(folderNode);
            object invokeResult = this.Invoke(new MethodInvoker(c03202f44d441bf97b9eca422fae1dd58));
        }

        private List<String> GetCheckedFiles(TreeNodeCollection nodes)
        {
            List<String> files = new List<String>();
            if (nodes != null)
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.Checked)
                    {
                        FileAttributes attributes = 0;
                        if(Directory.Exists(node.FullPath))
                        {
                            attributes = File.GetAttributes(node.FullPath);
                        }
                        if ((attributes & FileAttributes.Directory) != FileAttributes.Directory)
                        {
                            string machinePrefix = Environment.MachineName + A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1924);
                            string filePath = node.FullPath.Replace(machinePrefix, "");
                            files.Add(filePath);
                        }
                    }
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
            if(c185528dc7728736adce5fc53eb9f4856 + 1 == 3 && cded50bc9ca291d476ea9c21c6dc76fa4.Text.Length == 0)
            {
                cac08db653f8207d7a7c1e2686875ecbc.SelectedTab.Text = A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(390);
                message = A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(509);
                buttons = MessageBoxButtons.OK;
                DialogResult result = MessageBox.Show(message, ca0cd2344d8aa6ed23cfc63b698ca75af, buttons, MessageBoxIcon.Exclamation);
            }
            else
            {
                if(c185528dc7728736adce5fc53eb9f4856 + 1 == 4)
                {
                    try
                    {
                        if(cfe8f53784bc11d4cf661c0f9da34e932 != null && cfe8f53784bc11d4cf661c0f9da34e932.IsBusy)
                        {
                            message = A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(586);
                            buttons = MessageBoxButtons.OK;
                            DialogResult result = MessageBox.Show(message, ca0cd2344d8aa6ed23cfc63b698ca75af, buttons, MessageBoxIcon.Hand);
                            return;
                        }
                    }
                    catch { }
                    List<String> selectedFiles = GetCheckedFiles(c1760dead116c1c66b50c67e03e6b3a1d.Nodes);
                    if (selectedFiles.Count == 0)
                    {
                        message = A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(746);
                        buttons = MessageBoxButtons.OK;
                        MessageBox.Show(message, ca0cd2344d8aa6ed23cfc63b698ca75af, buttons, MessageBoxIcon.Exclamation);
                        return;
                    }
                    srcMboxFiles.Clear();
                    c4c165d8ff3faf2c1c8291af11dcb1f46.Clear();
                    strSourceDirectory = cded50bc9ca291d476ea9c21c6dc76fa4.Text;
                    ListSelectedPath = selectedFiles;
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
                                int separatorIndex = path.LastIndexOf('\\');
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
                                    int separatorIndex = path.LastIndexOf('\\');
                                    if(separatorIndex != -1)
                                    {
                                        fileName = path.Substring(separatorIndex + 1);
                                        exists = false;
                                        for (int l = 0; l < c4c165d8ff3faf2c1c8291af11dcb1f46.Count; l++)
                                            try
                                            {
                                                if(fileName.IndexOf(c4c165d8ff3faf2c1c8291af11dcb1f46[l], 0, fileName.Length, StringComparison.OrdinalIgnoreCase) == 0)
                                                {
                                                    exists = true;
                                                    break;
                                                }
                                            }
                                            catch { }
                                        if(!exists)
                                        {
                                            c4c165d8ff3faf2c1c8291af11dcb1f46.Add(fileName);
                                        }
                                    }
                                }
                                catch { }
                        }
                    }
                }
                else
                {
                    if(c185528dc7728736adce5fc53eb9f4856 + 1 >= 5)
                    {
                        try
                        {
                            if(cee1555459da89911f9517b8449be7bce.Text == A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(906))
                            {
                                if(c7cc5cbd5a61ad7b4b30a9cb160bbfa28 != null)
                                    c7cc5cbd5a61ad7b4b30a9cb160bbfa28.Suspend();
                                message = A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(915);
                                buttons = MessageBoxButtons.YesNo;
                                DialogResult answer = MessageBox.Show(message, ca0cd2344d8aa6ed23cfc63b698ca75af, buttons, MessageBoxIcon.Question);
                                if(answer == DialogResult.Yes)
                                    cb98da83d136a99128e96f3bb57576f42 = true;
                                else
                                    cb98da83d136a99128e96f3bb57576f42 = false;
                                if(c7cc5cbd5a61ad7b4b30a9cb160bbfa28 != null)
                                    c7cc5cbd5a61ad7b4b30a9cb160bbfa28.Resume();
                            }
                            else
                            {
                                c9ad2525c161806386b6cffcd3cda24ec = strSourceDirectory;
                                ce28288f4deee0262518b63f35f34328a.Maximum = srcMboxFiles.Count;
                                if(srcMboxFiles.Count == 0)
                                {
                                    message = A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(978);
                                    buttons = MessageBoxButtons.OK;
                                    MessageBox.Show(message, ca0cd2344d8aa6ed23cfc63b698ca75af, buttons, MessageBoxIcon.Exclamation);
                                    return;
                                }
                                try
                                {
                                    String logFile = cbb31bcac9c5f9833691e84220183ecfd + A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1017);
                                    if (File.Exists(logFile))
                                    {
                                        c5264aade9a206ecd3be00587b6aa8074("");
                                        c5264aade9a206ecd3be00587b6aa8074("");
                                    }
                                    DateTime now = DateTime.Now;
                                    string timeText = now.ToString(A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1046));
                                    string header = A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1079) + timeText;
                                    c5264aade9a206ecd3be00587b6aa8074(A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1120));
                                    c5264aade9a206ecd3be00587b6aa8074(header);
                                    c5264aade9a206ecd3be00587b6aa8074(A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1120));
                                    if (c03077b9e94e2e3acaeeef9904f6d21d8.Checked)
                                        c5264aade9a206ecd3be00587b6aa8074(A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1278));
                                    else if (ceee8e8b8f4919a8a2695b8f6a45d8b0c.Checked)
                                        c5264aade9a206ecd3be00587b6aa8074(A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1349));
                                    else if (c0db232c4234346617e8db7c22f2f5404.Checked)
                                        c5264aade9a206ecd3be00587b6aa8074(A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1424));
                                }
                                catch { }
                                cce5d34fd433da73b5b307ebc66fcee05(-1);
                                if(ce5e6a19a3b3211bbfbcb09fe8b05471c.Text.Trim() != string.Empty)
                                {
                                    if(c01d8a99d3cc21a9b715f38584f17a638 == A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1495))
                                    {
                                        if(!Directory.Exists(ce5e6a19a3b3211bbfbcb09fe8b05471c.Text) && cdc57b1ff2338bf58dab5fd60b872f796 != 20)
                                        {
                                            DirectoryInfo createdDirectory = Directory.CreateDirectory(ce5e6a19a3b3211bbfbcb09fe8b05471c.Text);
                                        }
                                        if (c03077b9e94e2e3acaeeef9904f6d21d8.Checked)
                                            c7cc5cbd5a61ad7b4b30a9cb160bbfa28 = new Thread(c788857062822cb5a7876c5da3cfde451);
                                        else if (ceee8e8b8f4919a8a2695b8f6a45d8b0c.Checked)
                                            c7cc5cbd5a61ad7b4b30a9cb160bbfa28 = new Thread(c481f6ae609b025c44261a8a762cc51ab);
                                        else if (c0db232c4234346617e8db7c22f2f5404.Checked)
                                            c7cc5cbd5a61ad7b4b30a9cb160bbfa28 = new Thread(cab64dbe39ccb71cb6f403f038fdba373);
                                        if(c7cc5cbd5a61ad7b4b30a9cb160bbfa28 != null)
                                        {
                                            cee1555459da89911f9517b8449be7bce.Text = A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(906);
                                            cb97c6157292439dfffd01b426ba92b71.Enabled = false;
                                            c0e34601465ca712973718116aa45f222.Enabled = false;
                                            c2108adc258e654827c8588606dd20005.Enabled = false;
                                            c0db232c4234346617e8db7c22f2f5404.Enabled = false;
                                            ceee8e8b8f4919a8a2695b8f6a45d8b0c.Enabled = false;
                                            c03077b9e94e2e3acaeeef9904f6d21d8.Enabled = false;
                                        }
                                        c7cc5cbd5a61ad7b4b30a9cb160bbfa28.Start();
                                        return;
                                    }
                                }
                                else
                                {
                                    message = A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1512);
                                    buttons = MessageBoxButtons.OK;
                                    MessageBox.Show(message, ca0cd2344d8aa6ed23cfc63b698ca75af, buttons, MessageBoxIcon.Exclamation);
                                    this.c5f7c4d11920fac6cb9d81fcd3b38ed21();
                                    return;
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            DialogResult errorResult = MessageBox.Show(exp.ToString());
                        }
                        return;
                    }
                }
                c185528dc7728736adce5fc53eb9f4856++;
                c7ca7a200d7727b35e86d76a1bd425929(c185528dc7728736adce5fc53eb9f4856);
                if(c185528dc7728736adce5fc53eb9f4856 == 3)
                {
                    c57d4c3831839731aea0d3c10c6226b62 = false;
                    if(c5672cf87c8c6116519abad8eb3d70b53 != null)
                        c5672cf87c8c6116519abad8eb3d70b53.Nodes.Clear();
                    if(c1760dead116c1c66b50c67e03e6b3a1d != null)
                        c1760dead116c1c66b50c67e03e6b3a1d.Nodes.Clear();
                    c4c165d8ff3faf2c1c8291af11dcb1f46.Clear();
                    ca8505864b8951d081e9110e3959f5a75.Visible = true;
                    ca86dc825c988a3ea05c6204a9d64cf08.Visible = true;
                    this.c1a516332c8bb1017820370c3b66fc0bc.RunWorkerAsync();

                }



            }

        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            string message;
            MessageBoxButtons buttons;
            if(c7cc5cbd5a61ad7b4b30a9cb160bbfa28 != null)
            {
                if (c7cc5cbd5a61ad7b4b30a9cb160bbfa28 != null && c7cc5cbd5a61ad7b4b30a9cb160bbfa28.IsAlive)
                    c7cc5cbd5a61ad7b4b30a9cb160bbfa28.Suspend();
                message = A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1565);
                buttons = MessageBoxButtons.OK;
                DialogResult result = MessageBox.Show(message, ca0cd2344d8aa6ed23cfc63b698ca75af, buttons, MessageBoxIcon.Exclamation);
                if (c7cc5cbd5a61ad7b4b30a9cb160bbfa28 != null && c7cc5cbd5a61ad7b4b30a9cb160bbfa28.IsAlive)
                    c7cc5cbd5a61ad7b4b30a9cb160bbfa28.Resume();
            }
            else
            {
                message = A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1739);
                buttons = MessageBoxButtons.YesNo;
                DialogResult result = MessageBox.Show(message, ca0cd2344d8aa6ed23cfc63b698ca75af, buttons, MessageBoxIcon.Question);
                if(result == DialogResult.Yes)
                {
                    c185528dc7728736adce5fc53eb9f4856--;
                    c7ca7a200d7727b35e86d76a1bd425929(c185528dc7728736adce5fc53eb9f4856);
                }
            }
        }

        private void OpenLink_Click(object sender, EventArgs e)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(A.c63ae73d825635ed44ef8030e22588f68.c33e9a65e31f1e278b4061cb6e9f388a9(1834));
            Process process = Process.Start(startInfo);
        }
        #endregion
    }
}
