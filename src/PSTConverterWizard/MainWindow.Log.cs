/*
 * Appends one line of text to Debuging_Log.txt inside the folder held by FolderName, creating the
 * folder and the file first when they do not yet exist. Any exception raised while logging is
 * caught and dropped, so the caller never sees a logging failure.
 */
using System.Linq;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Mapi;
using System.IO;
using System.Net.NetworkInformation;

namespace PSTConverterWizard
{
    public partial class MainWindow : Form
    {
        void ActivateDebugging(string strError)
        {
            try
            {
                FileStream objFileStream = null;
                StreamWriter objStreamWriter;
                string FilePath = Path.Combine(FolderName, "Debuging_Log.txt");
                // Directory.CreateDirectory does nothing if the folder already exists, so it is
                // safe to run on every call.
                Directory.CreateDirectory(FolderName);
                FileInfo objFileInfo = new FileInfo(FilePath);

                if (!objFileInfo.Exists)
                {
                    objFileStream = objFileInfo.Create();
                }
                else
                {
                    // FileMode.Append starts writing at the end, so earlier log lines are kept.
                    objFileStream = new FileStream(FilePath, FileMode.Append);
                }
                // Disposing the StreamWriter also closes the FileStream it wraps.
                using (objStreamWriter = new StreamWriter(objFileStream))
                {
                    objStreamWriter.WriteLine(strError);
                }
            }
            catch
            {
            }
        }
    }
}
