/*
 * Drives a four-step wizard form. The constructor fills the welcome text from StringStore and
 * calls ShowStep with initialStep (1). It also adds three columns to the mapping grid.
 * LoadRegistrySettings builds a registry key path under HKEY_CURRENT_USER from two StringStore
 * entries, one of them passed through the XOR routine GetBytes. It reads an installation path and
 * a default folder from that key, and a third value decides the branding and window title.
 * ShowStep shows or hides controls and sets captions for steps 1 to 4. When it is called off the
 * UI thread, it re-invokes itself through a delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using Aspose.Email.Clients.Exchange.WebService;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        private int processedCount;
        private Aspose.Email.PersonalInfo.Contact[] contacts;
        private Aspose.Email.Clients.Imap.ImapClient imapClient;
        private TreeNode selectedNode;
        private int folderCount;
        private Aspose.Email.Storage.Pst.FolderInfo folderInfo_Write;
        private bool bKillSignalFromUser;
        private string sourceFilePath;
        private string destinationPath;
        private string strCommonExportPath;
        private string logFilePath;
        private string currentSubject;
        private string currentSender;
        private string currentDate;
        private Aspose.Email.Clients.Exchange.ExchangeMailboxInfo sourceMailboxInfo;
        private Aspose.Email.Clients.Exchange.ExchangeMailboxInfo targetMailboxInfo;
        private Aspose.Email.Clients.Exchange.ExchangeFolderInfo exchangeFolderInfo;
        /// <summary>
        /// Public and not initialized here, so it stays null until some caller assigns it.
        /// </summary>
        public List<string> ListSelectedPath;
        private int totalItemCount;
        private int exportType;
        public string strSourceDirectory;
        private bool isProcessing;
        private Thread exportThread;
        private string currentFolderPath;
        private Thread loadThread;
        private TreeNode rootNode;
        private bool useDefaultBranding;
        private TabControl tabControlMain;
        private TabPage tabPageMain;
        private Button buttonBack;
        private ImageList imageListTree;
        private ImageList imageListIcons;
        private RichTextBox richTextBoxWelcome;
        private Button buttonNext;
        private Panel panelHeader;
        private Label labelHeader;
        private Panel panelStep1;
        private Panel panelStep2;
        private Label labelStep2;
        private Panel panelStep3;
        private Label labelStep3;
        private Panel panelStep4;
        private Label labelStep4;
        private Button buttonExport;
        private Label labelStep1;
        private Panel panelFooter;
        private ToolStripMenuItem menuItemOpen;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem menuItemSelectAll;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem menuItemDeselectAll;
        private ToolStripMenuItem menuItemExpandAll;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem menuItemCollapseAll;
        private ToolStripMenuItem menuItemRefresh;
        private ContextMenuStrip contextMenuTree;
        private TabPage tabPageAbout;
        private Label labelSupport;
        private LinkLabel linkLabelSupport;
        private Label labelWebsite;
        private LinkLabel linkLabelWebsite;
        private Label labelVersion;
        private Label labelProductName;
        private Label labelCopyright;
        private Label labelPurchase;
        private LinkLabel linkLabelPurchase;
        private FolderBrowserDialog folderBrowserDialog;
        private SaveFileDialog saveFileDialog;
        private OpenFileDialog openFileDialog;
        private BackgroundWorker backgroundWorkerExport;
        private Panel panelMessageSettings;
        private ComboBox comboBoxFileNaming;
        private Label labelFileNaming;
        private Label labelDestination;
        private TextBox textBoxDestination;
        private Label labelPrefix;
        private TextBox textBoxPrefix;
        private Button buttonBrowseDestination;
        private Label labelSaveAs;
        private Label labelFormat;
        private ComboBox comboBoxFormat;
        private TextBox textBoxSplitSize;
        private Label labelSplitSize;
        private ProgressBar progressBarExport;
        private Panel panelProgress;
        private Panel panelSource;
        private TextBox textBoxSourcePath;
        private TreeView treeViewFolders;
        private Label labelSourceInfo;
        private Label labelStatus;
        private Label labelItemCount;
        private CheckBox checkBoxSelectAll;
        private Button buttonBuyNow;
        private Button buttonActivate;
        private Button buttonBrowseFile;
        private BackgroundWorker backgroundWorkerLoad;
        private Button buttonBrowseFolder;
        private ImageList imageListStatus;
        private OpenFileDialog openFileDialogMbox;
        private Label labelOr;
        private GroupBox groupBoxFilter;
        private Button buttonApplyFilter;
        private Label labelProgress;
        private ProgressBar progressBarFolder;
        private CheckBox checkBoxIncludeSubfolders;
        private CheckBox checkBoxDateFilter;
        private ComboBox comboBoxEncoding;
        private CheckBox checkBoxSkipEmptyFolders;
        private CheckBox checkBoxSplit;
        private Label labelSplit;
        private TextBox textBoxUserName;
        private Label labelUserName;
        private TextBox textBoxPassword;
        private Label labelPassword;
        private CheckBox checkBoxSaveAttachments;
        private CheckBox checkBoxLabelFolders;
        private Label labelOptions;
        private RadioButton radioButtonSingleFile;
        private RadioButton radioButtonSeparateFiles;
        private Label labelOutputMode;
        private CheckBox checkBoxCopy;
        private ComboBox comboBoxTarget;
        private CheckBox checkBoxRemoveDuplicates;
        private TabPage tabPageMapping;
        private DataGridViewTextBoxColumn columnSource;
        private DataGridViewTextBoxColumn columnDestination;
        private DataGridViewButtonColumn columnBrowse;
        private ContextMenuStrip contextMenuGrid;
        private Panel panelMapping;
        private Panel panelMappingButtons;
        private Button buttonAddMapping;
        private Button buttonRemoveMapping;
        private GroupBox groupBoxMapping;
        private DataGridView dataGridViewMapping;
        private Label labelMapping;
        private BackgroundWorker backgroundWorkerCopy;
        private PictureBox pictureBoxLogo;
        private CheckBox checkBoxSkipDeleted;
        private CheckBox checkBoxSkipDrafts;
        private RadioButton radioButtonExtractAttachments;
        private RadioButton radioButtonRemoveAttachments;
        private CheckBox checkBoxOpenFolder;
        private RadioButton radioButtonRemoveCustomHeaders;
        private Label labelElapsed;
        private Label labelRemaining;
        private Label labelCurrentItem;
        private IEWSClient ewsClient;
        /// <summary>
        /// Static, so one value is shared by every MainWindow instance.
        /// </summary>
        private static System.Net.Security.RemoteCertificateValidationCallback certificateValidationCallback;
        private string lastError = string.Empty;
        private int errorCount = 0;
        private string defaultFolderPath = string.Empty;
        private bool isFirstRun = true;
        /// <summary>
        /// Stays -1 until the first ShowStep call stores the step actually shown.
        /// </summary>
        private int currentStep = -1;
        private TreeNode lastCheckedNode = null;
        private List<TreeNode> checkedNodes = new List<TreeNode>();
        private Aspose.Email.Storage.Mbox.MboxrdStorageWriter mboxStorageWriter = null;
        private List<string> exportedFiles = new List<string>();
        private List<string> failedFiles = new List<string>();
        private bool isStopped = false;
        private bool isPaused = false;
        private string currentFileName = string.Empty;
        private int fileCounter = 0;
        private Random random = new Random();
        private bool isExchangeSource = false;
        public string strInstallationPath = string.Empty;
        private string imapHost = string.Empty;
        private string imapUserName = string.Empty;
        /// <summary>
        /// 993 is the standard port for IMAP over implicit TLS.
        /// </summary>
        private int imapPort = 993;
        private string imapPassword = string.Empty;
        private string exchangeUrl = string.Empty;
        private string exchangeUserName = string.Empty;
        private string exchangePassword = string.Empty;
        private string exchangeDomain = string.Empty;
        private string selectedFolderId = null;
        private string mailboxAddress = string.Empty;
        private List<FolderInfoClass> folderInfoList = new List<FolderInfoClass>();
        private bool hasSelection = false;
        private int selectedFolderCount = 0;
        private Aspose.Email.Storage.Pst.PersonalStorage personalStorage = null;
        private string pstFilePath = string.Empty;
        /// <summary>
        /// A non-generic ArrayList, so its items come back as object and must be cast by whoever
        /// reads them.
        /// </summary>
        public ArrayList srcMboxFiles = new ArrayList();
        private bool isMboxSource = false;
        private string outputFolderName = string.Empty;
        private string dateFormat = string.Empty;
        private string fromDate = string.Empty;
        private string toDate = string.Empty;
        private bool isCompleted = false;
        private string productUrl = string.Empty;
        private string registryKeyPath = string.Empty;
        private string productName = string.Empty;
        /// <summary>
        /// The constructor passes this to ShowStep, so the wizard opens on step 1 unless this value
        /// is changed.
        /// </summary>
        private int initialStep = 1;
        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        private IContainer components = null;

        /// <summary>
        /// ShowStep wraps itself in this delegate so it can re-run on the UI thread through
        /// Control.Invoke.
        /// </summary>
        delegate void ShowStepCallback(int step);

        /// <summary>
        /// Initialize instance of MainWindow component.
        /// </summary>
        public MainWindow()
        {
            // The statements below dereference control fields such as richTextBoxWelcome and the
            // grid columns, so they depend on this call having assigned them first.
            InitializeComponent();
            // The welcome text is RTF markup fetched by numeric id from the shared StringStore
            // instance.
            richTextBoxWelcome.Rtf = StringStore.Instance.Get(30119);
            // Step 1 shows only the welcome text, hides the Back button and the source and
            // settings controls, and removes the mapping tab.
            ShowStep(initialStep);
            // Columns appear in the order given here: source, destination, then the browse button
            // column.
            this.dataGridViewMapping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnSource,
            this.columnDestination,
            this.columnBrowse});
            
        }
        /// <summary>
        /// Creates or gets the current client object.
        /// </summary>
        public Aspose.Email.Clients.Exchange.WebService.IEWSClient Client
        {
            // The property is a plain pass-through to ewsClient with no checks, so the getter
            // returns null until a client has been assigned.
            get { return ewsClient; }
            set { ewsClient = value; }
        }

        /// <summary>
        /// Reads the installation settings from the registry and sets the window title.
        /// </summary>       
        private bool LoadRegistrySettings()
        {
            // Branding starts as the default and is switched off only when the third registry
            // value below is present and non-empty.
            useDefaultBranding = true;
            string value = StringStore.Instance.Get(1);
            // The stored string is turned into UTF-8 bytes, and GetBytes XORs each byte with 10.
            // The result is decoded back to text to form the tail of the key path.
            byte[] bytesData = System.Text.Encoding.UTF8.GetBytes(value);

            int iValue = 10;//XOR value
            byte[] bytesRet = GetBytes(bytesData, iValue);//get returned Value for  XOR operation
            registryKeyPath = System.Text.Encoding.UTF8.GetString(bytesRet);

            // Another StringStore entry is put in front, giving the full subkey path relative to
            // HKEY_CURRENT_USER.
            registryKeyPath = StringStore.Instance.Get(30) + registryKeyPath;

            try
            {
                // OpenSubKey opens the key read-only and returns null if it does not exist. In
                // that case every value is skipped, the paths keep their previous contents and
                // default branding stays on.
                Microsoft.Win32.RegistryKey objReg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryKeyPath);
                if (objReg != null)
                {
                    object oValue;

                    // Each of the first three reads has its own try block, so a failure in one
                    // does not stop the ones after it.
                    try
                    {
                        oValue = objReg.GetValue(StringStore.Instance.Get(49));
                        if (oValue != null && oValue.ToString() != "")
                        {
                            strInstallationPath = oValue.ToString();
                        }
                    }
                    catch { }

                    try
                    {
                        oValue = objReg.GetValue(StringStore.Instance.Get(66));
                        if (oValue != null && oValue.ToString() != "")
                        {
                            defaultFolderPath = oValue.ToString();
                            // When the stored default folder does not exist, it is created,
                            // including any missing parent folders. If creation throws, the catch
                            // below swallows it, but defaultFolderPath has already been set.
                            if (!System.IO.Directory.Exists(defaultFolderPath))
                            {
                                System.IO.DirectoryInfo diDestination = System.IO.Directory.CreateDirectory(defaultFolderPath);
                            }
                        }
                    }
                    catch { }

                    try
                    {
                        // This falls back to the installation path when no default folder was
                        // read. If neither value was present, defaultFolderPath stays empty.
                        if (defaultFolderPath.Length == 0)
                        {
                            defaultFolderPath = strInstallationPath;
                        }
                    }
                    catch { }

                    // This read is not inside its own try block. An exception here jumps to the
                    // outer catch, leaving useDefaultBranding true, while the paths read above are
                    // kept.
                    oValue = objReg.GetValue(StringStore.Instance.Get(81));
                    if (oValue != null && oValue.ToString() != "")
                    {
                        useDefaultBranding = false;
                    }
                }
            }
            catch (Exception)
            { }

            // Both branches use string id 108 for the product name; only the URL id differs. The
            // non-default branch also hides the Buy Now and Activate buttons.
            if (useDefaultBranding)
            {
                productName = StringStore.Instance.Get(108);
                productUrl = StringStore.Instance.Get(171);
            }
            else
            {
                productName = StringStore.Instance.Get(108);
                productUrl = StringStore.Instance.Get(260);

                buttonBuyNow.Visible = false;
                buttonActivate.Visible = false;
            }

            // The window title is set to productUrl, not productName.
            this.Text = productUrl;
            // This is the only return, and it yields true. Registry errors are swallowed above, so
            // callers cannot tell from the result whether any value was read.
            return true;
        }

        /// <summary>
        /// Create XOR value for the value
        /// </summary>
        public byte[] GetBytes(byte[] szData, int iValue)
        {
            // The output has the same length as the input, so an empty input gives an empty array.
            byte[] bData = new byte[szData.Length];

            for (int i = 0; i < szData.Length; i++)
            {
                // Each input byte is 0 to 255. With iValue 10 only the low four bits change, so
                // the result stays in range: 0x41 ^ 0x0A = 0x4B, and XOR with 10 again gives 0x41
                // back. An iValue with bits above 255 would make Convert.ToByte throw
                // OverflowException.
                bData[i] = Convert.ToByte(szData[i] ^ iValue);
            }

            return bData;
        }


        /// <summary>
        /// Shows the controls that belong to the given wizard step (1 to 4).
        /// </summary>
        /// <param name="step"></param>
        private void ShowStep(Int32 step)
        {
            try
            {
                // InvokeRequired is true when the caller is not on the thread that created
                // tabControlMain. That case goes to the else branch below.
                if (!tabControlMain.InvokeRequired)
                {

                    // The step is stored before the branches run. A value outside 1 to 4 is still
                    // recorded, but no control changes.
                    currentStep = step;

                    if (step == 1)
                    {
                        tabControlMain.TabPages[0].Text = StringStore.Instance.Get(375);
                        // Steps 1, 2 and 3 remove the mapping tab. Step 4 neither removes it nor
                        // adds it back.
                        tabControlMain.TabPages.Remove(tabPageMapping);

                        richTextBoxWelcome.Visible = true;
                        buttonBack.Visible = false;
                        labelSourceInfo.Visible = false;
                        textBoxSourcePath.Visible = false;
                        buttonBrowseFile.Visible = false;
                        buttonBrowseFolder.Visible = false;
                        labelOr.Visible = false;
                        panelSource.Visible = false;
                        treeViewFolders.Visible = false;
                        panelMessageSettings.Visible = false;
                        groupBoxFilter.Visible = false;
                        buttonApplyFilter.Visible = false;
                    }
                    else if (step == 2)
                    {
                        // The first tab page is retitled for each step, using a different
                        // StringStore id per step.
                        tabControlMain.TabPages[0].Text = StringStore.Instance.Get(390);
                        tabControlMain.TabPages.Remove(tabPageMapping);

                        buttonBack.Visible = true;
                        panelSource.Visible = true;
                        textBoxSourcePath.Visible = true;
                        buttonBrowseFile.Visible = true;
                        buttonBrowseFolder.Visible = true;
                        labelOr.Visible = true;
                        labelSourceInfo.Visible = true;

                        richTextBoxWelcome.Visible = false;
                        treeViewFolders.Visible = false;
                        panelMessageSettings.Visible = false;
                        groupBoxFilter.Visible = false;
                        buttonApplyFilter.Visible = false;

                        // Steps 2, 3 and 4 all reset the Export button caption to string 419
                        // before any step-specific change.
                        buttonExport.Text = StringStore.Instance.Get(419);

                    }
                    else if (step == 3)
                    {
                        // Step 3 does not change groupBoxFilter or buttonApplyFilter, so they keep
                        // whatever visibility the previous step left.
                        tabControlMain.TabPages[0].Text = StringStore.Instance.Get(434);
                        tabControlMain.TabPages.Remove(tabPageMapping);

                        treeViewFolders.Visible = true;
                        buttonBack.Visible = true;
                        panelSource.Visible = true;
                        textBoxSourcePath.Visible = false;
                        buttonBrowseFile.Visible = false;
                        buttonBrowseFolder.Visible = false;
                        labelOr.Visible = false;

                        richTextBoxWelcome.Visible = false;
                        labelSourceInfo.Visible = false;
                        panelMessageSettings.Visible = false;

                        buttonExport.Text = StringStore.Instance.Get(419);
                    }
                    else if (step == 4)
                    {
                        // Step 4 sets only the settings panel and the tree. Every other control,
                        // including the Back button and the source panel, keeps its state from the
                        // step shown before.
                        tabControlMain.TabPages[0].Text = StringStore.Instance.Get(463);

                        panelMessageSettings.Visible = true;
                        treeViewFolders.Visible = false;

                        buttonExport.Text = StringStore.Instance.Get(419);

                        // Only export types 24, 25 and 26, together with a checked Copy box,
                        // replace the caption with string 492. Every other case keeps string 419.
                        if (exportType == 24 || exportType == 25 || exportType == 26)
                        {
                            if (checkBoxCopy.Checked)
                            {
                                buttonExport.Text = StringStore.Instance.Get(492);
                            }
                        }

                        // RefreshMessageSettings runs before the two lines below. Any visibility
                        // it gives the split checkbox and label is then overridden to hidden.
                        RefreshMessageSettings();

                        checkBoxSplit.Visible = false;
                        labelSplit.Visible = false;
                    }
                }
                else
                {
                    MainWindow.ShowStepCallback callback = new MainWindow.ShowStepCallback(ShowStep);
                    // Invoke blocks the calling thread until the UI thread has run ShowStep with
                    // the same step. On the UI thread, InvokeRequired is false, so the first
                    // branch runs.
                    this.Invoke(callback, step);
                }
            }
            catch
            { }
        }
    }

    /// <summary>
    /// A folder of the source (kept for the folder list).
    /// </summary>
    public class FolderInfoClass
    {
    }
}
