using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using System.Text.RegularExpressions;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Clients.Exchange;
using Aspose.Email;
using System.IO;
using PSTConverterWizard;
namespace PSTConverterWizard
{
    /// <summary>
    /// Main Window class
    /// </summary>
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region MBOX File Related
        /// <summary>
        /// Read the Mbox file and save messages to output format
        /// </summary>
        public void ReadFolderStructure(int iSavingType, FolderInfo folderInfo_Write, String folderPath, String strTreePath, String strCurrentFolder, ExchangeFolderInfo parentOffice365Folder)
        {
            // fileStream and br cover the source file. After each ReadNextMessage the code takes
            // fileStream.Position as the end of that message's bytes and slices the raw bytes out
            // with br. Both are declared outside the try so that finally can close them.
            FileStream fileStream = null;
            BinaryReader br = null;
            // The reader is replaced several times in fallback mode by readers over temp chunk
            // files. finally disposes whichever reader is current at exit.
            MboxrdStorageReader mboxStorageReader = null;
            // outputStream is the stream of the per-label mbox file currently open. It is kept
            // separate from the mboxStorageWriter field, which wraps it once a label switch
            // happens.
            FileStream outputStream = null;
            // sr is set only in line-by-line fallback mode. It stays open across loop iterations
            // so that reading resumes right after the last chunk boundary.
            StreamReader sr = null;
            try
            {
                // aCounter counts attachments saved (MBOX) or stripped (MBOXRD). With
                // useDefaultBranding, reaching 20 stops both the message loop and the label loop.
                // It is also the "Total Messages" figure reported for MBOX and MBOXRD at the end.
                int aCounter = 0;
                // The field copy lets each label pass restore the local folderInfo_Write from it
                // at the start of that pass.
                this.folderInfo_Write = folderInfo_Write;
                // folderPath is extended as label subfolders are created. This untouched copy lets
                // every label start again from the base output folder.
                String folderPath_Copy = folderPath;

                // mm holds the MAPI form of the current message. It is used to add messages to the
                // PST, to build MSG names, and to export attachments for MBOX.
                MapiMessage mm = null;
                ////////////////////////////////////////////////////////
                ///
                /// Read Mbox formatted encoded file with MboxStorageReader
                /// 

                try
                {
                    // If the source can't be opened, the kill signal is set so the caller stops,
                    // the error is shown, and the method returns. finally still runs, but
                    // mboxStorageReader is null, so its close block is skipped.
                    fileStream = new FileStream(strTreePath, FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fileStream);
                    // The reader is built on the same fileStream, so the code reads
                    // fileStream.Position after each message as the boundary used for raw-byte
                    // slicing.
                    mboxStorageReader = new MboxrdStorageReader(fileStream, false);

                }

                catch (Exception ex)
                {
                    this.bKillSignalFromUser = true;
                    TopMostMessageBox.Show(ex.Message, productName);
                    return;
                }

                //////////////////////////////////////////////////////////
                ///

                String strConvertedMboxPath = string.Empty;
                // strTmpFileLine holds the last line read in fallback continuation. Its null value
                // at end of file decides how the final chunk is handled.
                String strTmpFileLine = string.Empty;
                String strCurrentFolder_Copy = strCurrentFolder;
                string strTemp = string.Empty;
                // strBase gets a shortened display name: the text after the last directory
                // separator. If no separator is present, strBase is left unchanged.
                int nindex = strTreePath.LastIndexOf(Path.DirectorySeparatorChar);
                if (nindex != -1)
                {
                    String strFileName = strTreePath.Substring(nindex + 1);
                    String strShortName = strFileName;
                    // Names over 40 characters keep only their last 40 characters behind "...".
                    // For example, a 50-character name becomes "..." plus its final 40 characters,
                    // 43 in all.
                    if (strShortName.Length > 40)
                    {
                        strShortName = strShortName.Remove(0, strShortName.Length - 40);
                        strShortName = "..." + strShortName;
                    }
                    strBase = strShortName;

                }

                MailMessage mailMessage = null;
                int nTotalItemCount = 0;
                // Failures while counting or reading the first message are swallowed. They leave
                // nTotalItemCount at 0 or mailMessage null, and both route into the fallback
                // below.
                try
                {
                    nTotalItemCount = mboxStorageReader.GetTotalItemsCount();
                    mailMessage = mboxStorageReader.ReadNextMessage();
                }
                catch
                {

                }
                int messageCount = 0;
                String tempBody = string.Empty; String tempMsgItemBody = string.Empty;
                // strTmpOutputPath is the temp chunk file "reportMbox" plus messageCount under
                // strCommonExportPath. It is deleted once a repaired message has been processed.
                String strTmpOutputPath = strCommonExportPath;
                // isMessageRepaired records that the current message came from a temp chunk rather
                // than the main reader. This selects how the loop fetches the next message at its
                // end.
                bool isMessageRepaired = false;
                FileStream temOutFileStream = null;

                // Fallback applies when the count is 0 or 1 or no first message was read, so a
                // file the reader sees as a single item is re-split by hand. Because fileStream is
                // then null, the raw-byte slice inside the loop throws and is caught.
                // tempMsgItemaByte stays null, so fallback messages skip label folders and
                // attachment rework.
                if (nTotalItemCount <= 1 || mailMessage == null)
                {
                    nTotalItemCount = 0;
                    try
                    {
                        mboxStorageReader.Dispose();
                        br.Close();
                        fileStream.Close();
                        fileStream = null;
                    }
                    catch
                    {

                    }
                    // The source is reopened as text. sr stays open after the first chunk so that
                    // later chunks continue from the same position.
                    sr = new StreamReader(strTreePath);
                    if (sr != null)
                    {
                        tempBody = string.Empty; tempMsgItemBody = string.Empty;
                        strTmpOutputPath = strCommonExportPath;
                        strTmpOutputPath = strTmpOutputPath + "\\reportMbox" + messageCount.ToString();
                        // Lines accumulate in tempMsgItemBody until a "From - " or "\"From - "
                        // line appears after some content. That line starts the second message, so
                        // the first chunk is written out and parsed. The separator line that
                        // opened the file is kept in the first chunk.
                        while ((tempBody = sr.ReadLine()) != null)
                        {
                            if (tempBody.IndexOf("From - ") == 0 || tempBody.IndexOf("\"From - ") == 0)
                            {
                                if (tempMsgItemBody.Length > 0)
                                {
                                    try
                                    {
                                        // At this point messageCount is 0, so the first chunk is
                                        // written to "reportMbox0".
                                        File.WriteAllBytes(strTmpOutputPath, System.Text.Encoding.UTF8.GetBytes(tempMsgItemBody));
                                        // The separator line seeds the next chunk. The break below
                                        // leaves sr positioned after it, ready for the
                                        // continuation loop.
                                        tempMsgItemBody = tempBody + "\r\n";
                                        temOutFileStream = new FileStream(strTmpOutputPath, FileMode.Open, FileAccess.Read);
                                        // The chunk is parsed as mbox first. If that yields
                                        // nothing, it is loaded as a single message file. Either
                                        // success marks the message as repaired.
                                        mboxStorageReader = new MboxrdStorageReader(temOutFileStream, false);
                                        mailMessage = mboxStorageReader.ReadNextMessage();
                                        if (mailMessage != null)
                                        {
                                            isMessageRepaired = true;
                                        }
                                        else
                                        {
                                            mailMessage = MailMessage.Load(strTmpOutputPath);
                                            if (mailMessage != null)
                                            {
                                                isMessageRepaired = true;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // On failure the temp stream is closed and mailMessage
                                        // keeps whatever value it already had.
                                        if (temOutFileStream != null)
                                            temOutFileStream.Close();
                                    }
                                    // The loop stops at the first boundary whether or not the
                                    // chunk parsed, so only one chunk is taken here.
                                    break;
                                }
                            }
                            tempMsgItemBody = tempMsgItemBody + tempBody + "\r\n";
                        }
                        // If end of file is reached with no second separator, the whole file
                        // becomes one chunk and is parsed the same way. Exceptions here are not
                        // caught locally and reach the outer catch, which shows the path and the
                        // error.
                        if (tempMsgItemBody.Length > 0 && !isMessageRepaired)
                        {
                            strTmpOutputPath = strCommonExportPath;
                            strTmpOutputPath = strTmpOutputPath + "\\reportMbox" + messageCount.ToString();
                            File.WriteAllBytes(strTmpOutputPath, System.Text.Encoding.UTF8.GetBytes(tempMsgItemBody));
                            temOutFileStream = new FileStream(strTmpOutputPath, FileMode.Open, FileAccess.Read);
                            mboxStorageReader = new MboxrdStorageReader(temOutFileStream, false);
                            mailMessage = mboxStorageReader.ReadNextMessage();
                            if (mailMessage != null)
                            {
                                isMessageRepaired = true;
                            }
                            else
                            {
                                mailMessage = MailMessage.Load(strTmpOutputPath);
                                if (mailMessage != null)
                                {
                                    isMessageRepaired = true;
                                }
                            }
                        }
                    }
                }

                // Because && binds tighter than ||, OPIM qualifies regardless of mailMessage,
                // while MBOX, MBOXRD and OFFICE365 also need a message to have been read.
                if (iSavingType == (int)SaveType.OPIM || iSavingType == (int)SaveType.MBOX && mailMessage != null || iSavingType == (int)SaveType.MBOXRD && mailMessage != null || iSavingType == (int)SaveType.OFFICE365 && mailMessage != null)
                {
                    strTemp = string.Empty;
                    // strTemp becomes the last segment of folderPath after a backslash. The OPIM
                    // tag is written at folderPath\segment.
                    int nIndex = folderPath.LastIndexOf("\\");
                    if (nIndex != -1)
                    {
                        strTemp = folderPath.Substring(nIndex + 1);
                    }
                    if (iSavingType == (int)SaveType.OPIM)
                    {
                        OPIMWriter.WriteOPIM(folderPath + "\\" + strTemp, OPIMType.MBox);
                    }
                    else
                    {
                        DateTime dt = DateTime.Now;
                        // The time is formatted as year, month, day, hours-minutes-seconds and
                        // seven fractional-second digits, giving an output name of the form
                        // "Converted_<stamp>.mbox".
                        String strCurrenttime = dt.ToString("yyyy_MM_dd_HHmmss_fffffff");

                        strTemp = "Converted_" + strCurrenttime + ".mbox";
                        String strOutputMboxPath = Path.Combine(folderPath, strTemp);
                        // The path is remembered so that messages without labels can be sent back
                        // to this file after a label switch has opened another mbox.
                        strConvertedMboxPath = strOutputMboxPath;
                        // This writer is opened by path and outputStream stays null, so the first
                        // label switch only disposes the writer.
                        mboxStorageWriter = new MboxrdStorageWriter(strOutputMboxPath, false);
                    }
                }
                // strTempFilePath names the temp EML used by the "From" body rewrite. It is
                // deleted after each save if present.
                string strTempFilePath = strCommonExportPath;
                // currentPos is the source offset where the previous message ended. Each message's
                // raw bytes are the span from it to the reader's current Position.
                long currentPos = 0;
                List<string> listPath = new List<string>();
                int nExported = 0;
                // The PST size check runs when messageCount reaches 100, then 200, 300 and so on;
                // the limit rises by 100 after each check.
                int nMessageLimit = 100;

                bool isTagFolder = false;
                bool isFlaggedMessage = false;
                bool isFolderCreated = false;

                // One iteration per message. The loop ends when mailMessage becomes null, the user
                // stops the run, or a branding limit is reached.
                while (mailMessage != null)
                {
                    try
                    {
                        if (bKillSignalFromUser)
                            break;
                        // With useDefaultBranding, OFFICE365 output stops after 25 messages, and
                        // every type stops once aCounter reaches 20.
                        if (useDefaultBranding && messageCount >= 25 && iSavingType == (int)SaveType.OFFICE365)
                            break;
                        if (useDefaultBranding && aCounter >= 20)
                            break;
                        // Per-message flags are reset. isFolderCreated defaults to true so that
                        // messages without labels are saved. The label-matching code sets it false
                        // until a selected folder matches.
                        isFlaggedMessage = false;
                        isFolderCreated = true;
                        isTagFolder = false;
                        if (listPath.Count > 0 && listPath != null)
                            listPath.Clear();
                        // Only the presence of an X-Keywords header is checked here. Errors
                        // reading individual keys are swallowed so the scan continues.
                        Aspose.Email.Mime.HeaderCollection headerColletion = mailMessage.Headers;
                        int intIndexInd = 0;
                        for (; intIndexInd < headerColletion.Count; intIndexInd++)
                        {
                            try
                            {
                                string headerKey = headerColletion.GetKey(intIndexInd);
                                {
                                    if (headerKey == "X-Keywords")
                                    {
                                        isTagFolder = true;
                                        break;
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                        // When the label-folders checkbox is visible but unchecked, labels are
                        // ignored and the message goes to the base folder.
                        if (checkBoxLabelFolders.Visible && !checkBoxLabelFolders.Checked)
                        {
                            isTagFolder = false;
                        }
                        try
                        {
                            if (isTagFolder)
                            {
                                // Each X-Keywords value loses CR, tab, '[', ']' and '<', is
                                // trimmed, and is passed through RepairEncodedText.
                                string[] stringValues = headerColletion.GetValues("X-Keywords");
                                int nindValue = 0;
                                for (; nindValue < stringValues.Length; nindValue++)
                                {
                                    try
                                    {
                                        String tempValue = stringValues[nindValue];
                                        tempValue = tempValue.Replace("\r", "");
                                        tempValue = tempValue.Replace("\t", "");
                                        // A '[' or ']' anywhere in a value flags the message. For
                                        // PST output this sets MSGFLAG_NRN_PENDING on it.
                                        if (tempValue.IndexOf("[", 0) != -1)
                                            isFlaggedMessage = true;
                                        tempValue = tempValue.Replace("[", "");
                                        if (tempValue.IndexOf("]", 0) != -1)
                                            isFlaggedMessage = true;
                                        tempValue = tempValue.Replace("]", "");
                                        tempValue = tempValue.Replace("<", "");
                                        tempValue = tempValue.Trim();
                                        RepairEncodedText(ref tempValue);
                                        while (true)
                                        {


                                            // The cleaned value is split on commas, with '/'
                                            // turned into '\'. For example, "Work/Projects, Inbox"
                                            // yields "Work\Projects" and " Inbox"; pieces after a
                                            // comma keep their leading space.
                                            int index = tempValue.IndexOf(',', 0);
                                            if (index != -1)
                                            {
                                                String tempData = tempValue.Substring(0, index);
                                                tempValue = tempValue.Remove(0, index + 1);
                                                tempData = tempData.Replace("/", "\\");
                                                listPath.Add(tempData);
                                            }
                                            else
                                            {
                                                tempValue = tempValue.Replace("/", "\\");
                                                listPath.Add(tempValue);
                                                break;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            else
                            {
                                // Without labels, one empty entry keeps the per-label loop running
                                // exactly once.
                                isTagFolder = false;
                                listPath.Add("");
                            }
                        }
                        catch
                        {
                            // Any parsing failure falls back to the same single empty entry as an
                            // unlabelled message.
                            if (listPath != null)
                                listPath.Clear();
                            isTagFolder = false;
                            listPath.Add("");
                        }
                        /////
                        String TempMsgItemInd = string.Empty;
                        byte[] tempMsgItemaByte = null;
                        String strMsgItemBody = string.Empty;
                        mm = null;
                        try
                        {
                            // The raw bytes span from the previous end to the current Position.
                            // For example, with currentPos 0 and Position 5120, bytes 0 to 5119
                            // are read and currentPos becomes 5120. In fallback mode fileStream is
                            // null, the step throws, and tempMsgItemaByte stays null.
                            long lastPos = fileStream.Position;
                            fileStream.Seek(currentPos, SeekOrigin.Begin);
                            tempMsgItemaByte = br.ReadBytes((int)(lastPos - currentPos));
                            currentPos = lastPos;
                        }
                        catch
                        {

                        }
                        try
                        {
                            // The raw bytes are decoded as UTF-8. If they contain a CR,
                            // isTagFolder is set true again; the checkbox rule below can still
                            // turn it off.
                            strMsgItemBody = System.Text.Encoding.UTF8.GetString(tempMsgItemaByte);
                            if (strMsgItemBody.IndexOf("\r", 0) != -1)
                            {
                                isTagFolder = true;
                                // When the raw text has an "X-UIDL: " header but the parsed body
                                // is empty, the header is renamed "UIDL: ". The text is then
                                // reparsed from "reportMbox<n>.eml", replacing mailMessage; that
                                // file is deleted after saving.
                                if (strMsgItemBody.IndexOf("X-UIDL: ") != -1 && mailMessage.Body == "")
                                {
                                    try
                                    {
                                        strMsgItemBody = strMsgItemBody.Replace("X-UIDL: ", "UIDL: ");
                                        TempMsgItemInd = strCommonExportPath;
                                        TempMsgItemInd = TempMsgItemInd + "\\reportMbox" + messageCount.ToString() + ".eml";
                                        if (File.Exists(TempMsgItemInd))
                                        {
                                            File.Delete(TempMsgItemInd);
                                        }
                                        File.WriteAllBytes(TempMsgItemInd, System.Text.Encoding.UTF8.GetBytes(strMsgItemBody));
                                        mailMessage = MailMessage.Load(TempMsgItemInd);
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                        if (checkBoxLabelFolders.Visible && !checkBoxLabelFolders.Checked)
                        {
                            isTagFolder = false;
                        }
                        /////

                        for (int indexInd = 0; indexInd < listPath.Count; indexInd++)
                        {
                            if (useDefaultBranding && aCounter >= 20)
                                break;
                            // These locals are reset for each label so that every label's folder
                            // chain is built from the base folder and the original status text.
                            folderInfo_Write = this.folderInfo_Write;
                            folderPath = folderPath_Copy;
                            strCurrentFolder = strCurrentFolder_Copy;
                            string strTmpFolderPath = listPath[indexInd];

                            // With labels off the path is empty, so the message skips folder
                            // matching and may be sent back to the Converted_ file instead.
                            if (!isTagFolder)
                                strTmpFolderPath = string.Empty;

                            // Label folders and attachment rework need the raw bytes. Messages
                            // without them are saved as parsed, with isFolderCreated still true.
                            if (tempMsgItemaByte != null)
                            {

                                try
                                {
                                    // A labelled message is saved only when some entry in
                                    // ListSelectedPath matches its label. Until then
                                    // isFolderCreated stays false and nothing is written for this
                                    // label.
                                    if (strTmpFolderPath.Length > 0)
                                    {
                                        isFolderCreated = false;
                                        bool isFolderFound = false;
                                        int vcount = 0;
                                        for (; vcount < ListSelectedPath.Count; vcount++)
                                        {
                                            // A selection is a candidate when it contains the
                                            // source path, ignoring case.
                                            isFolderFound = ListSelectedPath[vcount].ToLower().Contains(strTreePath.ToLower());
                                            if (isFolderFound)
                                            {
                                                String strTempSelectedFolderPath = ListSelectedPath[vcount];
                                                // The source path and one leading backslash are
                                                // removed from the selection; an empty remainder
                                                // counts as the label itself. For example, source
                                                // "C:\Mail\a.mbox" and selection
                                                // "C:\Mail\a.mbox\Work" leave "Work", which matches
                                                // the label "Work".
                                                strTempSelectedFolderPath = strTempSelectedFolderPath.Replace(strTreePath, "");
                                                if (strTempSelectedFolderPath.Length > 0)
                                                {
                                                    String tempindValue = strTempSelectedFolderPath.Substring(0, 1);
                                                    if (tempindValue == "\\")
                                                        strTempSelectedFolderPath = strTempSelectedFolderPath.Remove(0, 1);
                                                }
                                                String folderPathstr2 = strTempSelectedFolderPath;
                                                if (folderPathstr2.Length == 0)
                                                {
                                                    folderPathstr2 = strTmpFolderPath;
                                                    strTempSelectedFolderPath = strTmpFolderPath;
                                                }
                                                if (folderPathstr2 == strTmpFolderPath)
                                                {
                                                    isFolderCreated = true;
                                                    // In separate-files mode a match only allows saving.
                                                    // No folders are made, no mbox switch happens, and
                                                    // output stays in folderPath.
                                                    if (radioButtonSeparateFiles.Checked)
                                                    {
                                                        break;
                                                    }
                                                    #region Create the Folders

                                                    // After the Replace, the selection remainder is
                                                    // split on backslashes. Each piece is cleaned by
                                                    // GetValidFolderName and appended to folderPath,
                                                    // creating any directory that is missing. For
                                                    // example, "Work\Projects" gives
                                                    // folderPath\Work\Projects.
                                                    String tempFolderName = strTempSelectedFolderPath.Replace("\x00000\x0000\x0002\x0002\x0002\x0003\x0003", "\\");
                                                    int indexCount = 1;
                                                    while (true)
                                                    {
                                                        indexCount = tempFolderName.IndexOf('\\');
                                                        {
                                                            if (indexCount != -1)
                                                            {
                                                                String tempNewFolderName = tempFolderName.Substring(0, indexCount);
                                                                GetValidFolderName(ref tempNewFolderName);
                                                                if (!Directory.Exists(folderPath + Path.DirectorySeparatorChar + tempNewFolderName))
                                                                {
                                                                    #region Creating Folder
                                                                    folderPath = folderPath + Path.DirectorySeparatorChar + tempNewFolderName;
                                                                    Directory.CreateDirectory(folderPath);
                                                                    #endregion
                                                                }
                                                                else
                                                                {
                                                                    folderPath = folderPath + Path.DirectorySeparatorChar + tempNewFolderName;
                                                                }
                                                                // The consumed segment and its backslash are
                                                                // dropped, and the loop continues with the rest of
                                                                // the path.
                                                                tempFolderName = tempFolderName.Remove(0, indexCount + 1);
                                                            }
                                                            else
                                                            {
                                                                // The last segment ends the chain, so folderPath now
                                                                // points at the leaf folder for this label.
                                                                String tempNewFolderName = tempFolderName;
                                                                GetValidFolderName(ref tempNewFolderName);
                                                                if (!Directory.Exists(folderPath + Path.DirectorySeparatorChar + tempNewFolderName))
                                                                {
                                                                    #region Creating Folder
                                                                    folderPath = folderPath + Path.DirectorySeparatorChar + tempNewFolderName;
                                                                    Directory.CreateDirectory(folderPath);
                                                                    #endregion
                                                                }
                                                                else
                                                                {
                                                                    folderPath = folderPath + Path.DirectorySeparatorChar + tempNewFolderName;
                                                                }

                                                                break;
                                                            }
                                                        }
                                                    }
                                                    #endregion

                                                    #region Create the Tag for OPIM Format

                                                    // The leaf folder name decides the output. OPIM
                                                    // writes a tag there; otherwise the target is
                                                    // "<leaf>.mbox" inside the leaf folder, for example
                                                    // ...\Work\Projects\Projects.mbox.
                                                    if (iSavingType == (int)SaveType.OPIM || iSavingType == (int)SaveType.MBOX && mailMessage != null || iSavingType == (int)SaveType.MBOXRD && mailMessage != null || iSavingType == (int)SaveType.OFFICE365 && mailMessage != null)
                                                    {
                                                        strTemp = string.Empty;
                                                        int nIndex = folderPath.LastIndexOf(Path.DirectorySeparatorChar);
                                                        if (nIndex != -1)
                                                        {
                                                            strTemp = folderPath.Substring(nIndex + 1);
                                                        }
                                                        if (iSavingType == (int)SaveType.OPIM)
                                                        {
                                                            OPIMWriter.WriteOPIM(folderPath + "\\" + strTemp, OPIMType.MBox);
                                                        }
                                                        else
                                                        {
                                                            strTemp += ".mbox";
                                                            String strOutputMboxPath = Path.Combine(folderPath, strTemp);
                                                            // An existing label mbox is appended to and a new
                                                            // one is created. In both cases the previous stream
                                                            // and writer are closed first, so only one output
                                                            // mbox is open at a time.
                                                            if (File.Exists(strOutputMboxPath))
                                                            {
                                                                try
                                                                {
                                                                    if (outputStream != null)
                                                                    {
                                                                        outputStream.Close();
                                                                        outputStream = null;
                                                                    }
                                                                    if (mboxStorageWriter != null)
                                                                    {
                                                                        mboxStorageWriter.Dispose();
                                                                        mboxStorageWriter = null;
                                                                    }
                                                                }
                                                                catch
                                                                {

                                                                }
                                                                outputStream = new FileStream(strOutputMboxPath, FileMode.Append, FileAccess.Write);
                                                                // The writer wraps outputStream, so the next switch
                                                                // must close the stream and dispose the writer.
                                                                mboxStorageWriter = new MboxrdStorageWriter(outputStream, false);
                                                            }
                                                            else
                                                            {
                                                                try
                                                                {
                                                                    if (outputStream != null)
                                                                    {
                                                                        outputStream.Close();
                                                                        outputStream = null;
                                                                    }
                                                                    if (mboxStorageWriter != null)
                                                                    {
                                                                        mboxStorageWriter.Dispose();
                                                                        mboxStorageWriter = null;
                                                                    }
                                                                }
                                                                catch
                                                                {

                                                                }
                                                                outputStream = new FileStream(strOutputMboxPath, FileMode.Create, FileAccess.Write);
                                                                mboxStorageWriter = new MboxrdStorageWriter(outputStream, false);
                                                            }

                                                        }
                                                    }
                                                    #endregion
                                                    // Only the first matching selection is used for this
                                                    // label.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else if (outputStream != null && strConvertedMboxPath.Length > 0)
                                    {
                                        // a message without labels goes back to the Converted_ file
                                        outputStream.Close();
                                        // This runs only after a label switch has opened
                                        // outputStream. The Converted_ file is reopened in append
                                        // mode so that later messages follow those already
                                        // written. For OPIM strConvertedMboxPath is empty and this
                                        // branch is skipped.
                                        mboxStorageWriter.Dispose();
                                        outputStream = new FileStream(strConvertedMboxPath, FileMode.Append, FileAccess.Write);
                                        mboxStorageWriter = new MboxrdStorageWriter(outputStream, false);
                                    }
                                    // Attachment rework runs only for messages being saved whose
                                    // raw text mentions Content-Type, Attachment or "Filename: ".
                                    if (isFolderCreated)
                                    {
                                        if (strMsgItemBody.IndexOf("Content-Type: ", 0) != -1 || strMsgItemBody.IndexOf("Attachment", 0) != -1 || strMsgItemBody.IndexOf("Filename: ", 0) != -1)
                                        {
                                            // The regex hex escapes collapse doubled characters in
                                            // the raw text: "[[", "]]" and "))" become a space,
                                            // and "((" and "//" are removed, before any reparse.
                                            strMsgItemBody = System.Text.RegularExpressions.Regex.Replace(strMsgItemBody, "\\x5B\\x5B", " ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                            strMsgItemBody = System.Text.RegularExpressions.Regex.Replace(strMsgItemBody, "\\x5D\\x5D", " ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                            strMsgItemBody = System.Text.RegularExpressions.Regex.Replace(strMsgItemBody, "\\x29\\x29", " ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                            strMsgItemBody = System.Text.RegularExpressions.Regex.Replace(strMsgItemBody, "\\x28\\x28", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                            strMsgItemBody = System.Text.RegularExpressions.Regex.Replace(strMsgItemBody, "\\x2F\\x2F", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                            TempMsgItemInd = strCommonExportPath;
                                            TempMsgItemInd = TempMsgItemInd + "\\reportMbox" + messageCount.ToString() + ".eml";
                                            List<string> listPaths = new List<string>();
                                            // For each "Attachment" marker, the text between the
                                            // next two double quotes is taken as a file path. The
                                            // marker-to-closing-quote span is then cut out and the
                                            // search restarts from 0. The loop ends when no marker
                                            // or no quote pair remains.
                                            if (strMsgItemBody.IndexOf("Attachment", 0) != -1)
                                            {
                                                int index = 0;
                                                while (true)
                                                {
                                                    int nAttachmentFound = strMsgItemBody.IndexOf("Attachment", index);
                                                    {
                                                        if (nAttachmentFound == -1)
                                                            break;
                                                        string attachmentFlePathToAdd = string.Empty;
                                                        string strAttachFilePathToAdd = string.Empty;
                                                        int nIndexStart_Quts = strMsgItemBody.IndexOf("\"", nAttachmentFound);
                                                        int nLastIndex_Quts = strMsgItemBody.IndexOf("\"", nIndexStart_Quts + 1);
                                                        if (nIndexStart_Quts != -1 && nLastIndex_Quts != -1)
                                                        {
                                                            // For Attachment "C:\x\y.pdf" the path is C:\x\y.pdf
                                                            // and the bare name after the last backslash is
                                                            // y.pdf.
                                                            attachmentFlePathToAdd = strMsgItemBody.Substring(0, nLastIndex_Quts);
                                                            attachmentFlePathToAdd = attachmentFlePathToAdd.Remove(0, nIndexStart_Quts + 1);
                                                            int nIndexLastIndex = attachmentFlePathToAdd.LastIndexOf('\\');
                                                            strAttachFilePathToAdd = attachmentFlePathToAdd;
                                                            if (nIndexLastIndex != -1)
                                                            {
                                                                strAttachFilePathToAdd = strAttachFilePathToAdd.Remove(0, nIndexLastIndex + 1);
                                                            }
                                                            // When the quoted path is not a file, the bare name
                                                            // is looked for in an "Attachments" folder near the
                                                            // source.
                                                            if (!File.Exists(attachmentFlePathToAdd))
                                                            {
                                                                #region Reduce path

                                                                string strTempOPIMData = strTreePath;
                                                                string newpath = strTreePath;
                                                                FileAttributes attr = File.GetAttributes(newpath);
                                                                if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                                                                {
                                                                    int attachmentRedPath = strTempOPIMData.IndexOf('\\', newpath.Length + 1);
                                                                    if (attachmentRedPath == -1)
                                                                    {
                                                                        attachmentRedPath = strTempOPIMData.IndexOf('\\', newpath.Length);
                                                                    }
                                                                    if (attachmentRedPath != -1)
                                                                    {
                                                                        strTempOPIMData = strTempOPIMData.Substring(0, attachmentRedPath);
                                                                        String strNewFilePathUpper = strTempOPIMData + "\\Attachments\\";
                                                                        strNewFilePathUpper += strAttachFilePathToAdd;
                                                                        if (File.Exists(strNewFilePathUpper))
                                                                        {
                                                                            attachmentFlePathToAdd = strNewFilePathUpper;
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // For a source file, the first try is its parent
                                                                    // folder plus "\Attachments\" plus the name; for
                                                                    // example, C:\Mail\a.mbox gives
                                                                    // C:\Mail\Attachments\y.pdf. If that file is absent
                                                                    // and the parent path contains the host name below,
                                                                    // the path up to that name plus
                                                                    // "\mboxes\Attachments\" is tried.
                                                                    int attachmentRedPath = strTempOPIMData.LastIndexOf('\\');
                                                                    if (attachmentRedPath != -1)
                                                                    {
                                                                        strTempOPIMData = strTempOPIMData.Substring(0, attachmentRedPath);
                                                                        String strNewFilePathUpper = strTempOPIMData + "\\Attachments\\";
                                                                        strNewFilePathUpper += strAttachFilePathToAdd;
                                                                        if (File.Exists(strNewFilePathUpper))
                                                                        {
                                                                            attachmentFlePathToAdd = strNewFilePathUpper;
                                                                        }
                                                                        else
                                                                        {
                                                                            attachmentRedPath = strTempOPIMData.IndexOf("groups.yahoo.com");
                                                                            if (attachmentRedPath != -1)
                                                                            {
                                                                                strTempOPIMData = strTempOPIMData.Substring(0, attachmentRedPath);
                                                                                String strNewFilePathUpper1 = strTempOPIMData + "\\mboxes\\Attachments\\";
                                                                                strNewFilePathUpper1 += strAttachFilePathToAdd;
                                                                                if (File.Exists(strNewFilePathUpper1))
                                                                                {
                                                                                    attachmentFlePathToAdd = strNewFilePathUpper1;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                #endregion
                                                            }
                                                            // The path is kept even when no file was found. The
                                                            // reparse below needs at least one kept path to
                                                            // exist.
                                                            listPaths.Add(attachmentFlePathToAdd);
                                                            strMsgItemBody = strMsgItemBody.Remove(nAttachmentFound, nLastIndex_Quts - nAttachmentFound + 1);
                                                        }
                                                        else
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    // Because the matched text was removed, searching
                                                    // again from 0 finds the next remaining marker.
                                                    index = 0;
                                                }
                                            }

                                            if (strMsgItemBody.IndexOf("Filename: ", 0) != -1)
                                            {
                                                int index = 0;
                                                while (true)
                                                {
                                                    int nAttachmentFound = strMsgItemBody.IndexOf("Filename: ", index);
                                                    {
                                                        if (nAttachmentFound == -1)
                                                            break;
                                                        string attachmentFlePathToAdd = string.Empty;
                                                        string strAttachFilePathToAdd = string.Empty;
                                                        // Each "Filename: " entry starts 17 characters past
                                                        // the marker. The name runs from the character after
                                                        // that to the next ':'. If the start is past the end
                                                        // of the text, the entry index is -1 and the loop
                                                        // ends.
                                                        int nIndexStart_Quts = nAttachmentFound + 17;
                                                        int nLastIndex_Quts = nIndexStart_Quts < strMsgItemBody.Length ? strMsgItemBody.IndexOf(":", nIndexStart_Quts + 1) : -1;
                                                        if (nIndexStart_Quts != -1 && nLastIndex_Quts != -1)
                                                        {
                                                            // The name is resolved like the Attachment case but
                                                            // against a "Uuencode" folder, and only found files
                                                            // are added to listPaths.
                                                            attachmentFlePathToAdd = strMsgItemBody.Substring(0, nLastIndex_Quts);
                                                            attachmentFlePathToAdd = attachmentFlePathToAdd.Remove(0, nIndexStart_Quts + 1);

                                                            #region Reduce path

                                                            string strTempOPIMData = strTreePath;
                                                            string newpath = strTreePath;
                                                            FileAttributes attr = File.GetAttributes(newpath);
                                                            if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                                                            {
                                                                int attachmentRedPath = strTempOPIMData.IndexOf('\\', newpath.Length + 1);
                                                                if (attachmentRedPath == -1)
                                                                {
                                                                    attachmentRedPath = strTempOPIMData.IndexOf('\\', newpath.Length);
                                                                }
                                                                if (attachmentRedPath != -1)
                                                                {
                                                                    strTempOPIMData = strTempOPIMData.Substring(0, attachmentRedPath);
                                                                    String strNewFilePathUpper = strTempOPIMData + "\\Uuencode\\";
                                                                    strNewFilePathUpper += attachmentFlePathToAdd;
                                                                    if (File.Exists(strNewFilePathUpper))
                                                                    {
                                                                        attachmentFlePathToAdd = strNewFilePathUpper;
                                                                        listPaths.Add(attachmentFlePathToAdd);
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                int attachmentRedPath = strTempOPIMData.LastIndexOf('\\');
                                                                if (attachmentRedPath != -1)
                                                                {
                                                                    strTempOPIMData = strTempOPIMData.Substring(0, attachmentRedPath);
                                                                    String strNewFilePathUpper = strTempOPIMData + "\\Uuencode\\";
                                                                    strNewFilePathUpper += attachmentFlePathToAdd;
                                                                    if (File.Exists(strNewFilePathUpper))
                                                                    {
                                                                        attachmentFlePathToAdd = strNewFilePathUpper;
                                                                        listPaths.Add(attachmentFlePathToAdd);
                                                                    }
                                                                    else
                                                                    {
                                                                        attachmentRedPath = strTempOPIMData.IndexOf("groups.yahoo.com");
                                                                        if (attachmentRedPath != -1)
                                                                        {
                                                                            strTempOPIMData = strTempOPIMData.Substring(0, attachmentRedPath);
                                                                            String strNewFilePathUpper1 = strTempOPIMData + "\\mboxes\\Uuencode\\";
                                                                            strNewFilePathUpper1 += attachmentFlePathToAdd;
                                                                            if (File.Exists(strNewFilePathUpper1))
                                                                            {
                                                                                attachmentFlePathToAdd = strNewFilePathUpper1;
                                                                                listPaths.Add(attachmentFlePathToAdd);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            #endregion
                                                            // The cut runs from the marker through the colon
                                                            // plus 36 more characters, capped at the end of the
                                                            // text. For example, marker at 100 and colon at 130
                                                            // removes 67 characters when the text is long
                                                            // enough.
                                                            strMsgItemBody = strMsgItemBody.Remove(nAttachmentFound, Math.Min(nLastIndex_Quts - nAttachmentFound + 1 + 36, strMsgItemBody.Length - nAttachmentFound));
                                                        }
                                                        else
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    index = 0;
                                                }
                                            }

                                            // The rewritten raw text is reparsed only when at
                                            // least one resolved path exists. It is saved to
                                            // "reportMbox<n>.eml", loaded, and every path that
                                            // exists is added as an attachment.
                                            if (strMsgItemBody.Length > 0 && listPaths.Exists(File.Exists))
                                            {

                                                try
                                                {
                                                    File.WriteAllBytes(TempMsgItemInd, System.Text.Encoding.UTF8.GetBytes(strMsgItemBody));
                                                    mailMessage = MailMessage.Load(TempMsgItemInd);
                                                    #region Save attachment as we cannot save nested resouces
                                                    for (int lCount = 0; lCount < listPaths.Count; lCount++)
                                                    {
                                                        if (File.Exists(listPaths[lCount]))
                                                        {
                                                            Aspose.Email.Attachment attachment = new Aspose.Email.Attachment(listPaths[lCount]);
                                                            mailMessage.Attachments.Add(attachment);
                                                        }
                                                    }
                                                    #endregion
                                                }
                                                catch
                                                {

                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                            // Saving happens once per matching label, so a message with two
                            // matched labels is written twice, once per folder. messageCount rises
                            // with each save and drives progress and temp names.
                            if (isFolderCreated)
                            {
                                #region Save the outputs to the selected format
                                messageCount++;
                                UpdateProgress(messageCount);
                                try
                                {
                                    mailMessage.BodyEncoding = System.Text.Encoding.UTF8;
                                }
                                catch
                                {

                                }
                                // The MAPI copy uses Unicode format. tempOldMessage is the
                                // MailMessage used for MSG, MBOX, MBOXRD and OFFICE365 output.
                                mm = MapiMessage.FromMailMessage(mailMessage, MapiConversionOptions.UnicodeFormat);
                                MailMessage tempOldMessage = mailMessage;
                                try
                                {
                                    // If the first five characters of the MAPI body, trimmed,
                                    // contain "From", the message is round-tripped through an EML.
                                    // Bodies shorter than five characters throw here and the
                                    // rewrite is skipped.
                                    String strBodyData = mm.Body.Substring(0, 5);
                                    strBodyData = strBodyData.Trim();
                                    bool bCheckFromTag = strBodyData.Contains("From");
                                    if (bCheckFromTag)
                                    {
                                        try
                                        {

                                            strTempFilePath = strCommonExportPath;
                                            // The temp name is strCommonExportPath with the count
                                            // and ".eml" appended directly.
                                            strTempFilePath = strTempFilePath + messageCount.ToString() + ".eml";
                                            if (File.Exists(strTempFilePath))
                                                File.Delete(strTempFilePath);
                                            tempOldMessage.Save(strTempFilePath, SaveOptions.DefaultEml);


                                            if (File.Exists(strTempFilePath))
                                            {
                                                byte[] byteArr = File.ReadAllBytes(strTempFilePath);
                                                String str1 = System.Text.Encoding.UTF8.GetString(byteArr);
                                                // One Content-Type line carrying an extra parameter
                                                // is replaced by the plain text/plain form. The file
                                                // is then reloaded and converted again, this time
                                                // without the Unicode option.
                                                str1 = str1.Replace("Content-Type: text/plain; charset=\"us-ascii\"; X-Hermes: message/draft", "Content-Type: text/plain; charset=\"us-ascii\"");
                                                File.WriteAllBytes(strTempFilePath, System.Text.Encoding.UTF8.GetBytes(str1));
                                                tempOldMessage = MailMessage.Load(strTempFilePath);
                                                mm = MapiMessage.FromMailMessage(tempOldMessage);
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }
                                catch
                                {

                                }

                                if (iSavingType == (int)SaveType.PST)
                                {
                                    try
                                    {
                                        // With splitting enabled, CheckPstSize receives the folder
                                        // by ref each time messageCount reaches the current limit.
                                        // For example, it is called at 100 and then next at 200.
                                        if (checkBoxSplit.Checked && messageCount >= nMessageLimit)
                                        {
                                            CheckPstSize(ref folderInfo_Write, strTreePath, strCurrentFolder);
                                            nMessageLimit = nMessageLimit + 100;
                                        }
                                        #region Add Messages to PST
                                        if (isFlaggedMessage)
                                            mm.SetMessageFlags(MapiMessageFlags.MSGFLAG_NRN_PENDING);
                                        folderInfo_Write.AddMessage(mm);
                                        nExported++;
                                        #endregion
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (iSavingType == (int)SaveType.MSG)
                                {
                                    String strUniqueID = string.Empty;
                                    String strOutputFilePath = string.Empty;
                                    // The MSG name comes from GetUniqueID. A clash adds "
                                    // <count>", so "abc.msg" becomes "abc 7.msg" for message 7.
                                    strUniqueID = GetUniqueID(mm, tempOldMessage, messageCount);
                                    strOutputFilePath = folderPath + '\\' + strUniqueID + ".msg";
                                    if (File.Exists(strOutputFilePath))
                                    {
                                        strOutputFilePath = string.Empty;
                                        strOutputFilePath = folderPath + '\\' + strUniqueID + " " + messageCount + ".msg";
                                    }
                                    #region Save the Messages to single model format
                                    try
                                    {
                                        // The name is probed by creating and then deleting the
                                        // file. If no file exists after the probe, the name is
                                        // replaced by "<count>.msg".
                                        using (FileStream createmsg = File.Create(strOutputFilePath))
                                        {
                                            File.Create(strOutputFilePath).Close();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    if (File.Exists(strOutputFilePath))
                                    {
                                        File.Delete(strOutputFilePath);
                                    }
                                    else
                                    {
                                        strOutputFilePath = folderPath + '\\' + messageCount + ".msg";
                                    }
                                    // Saved as Unicode MSG with the original dates kept.
                                    MsgSaveOptions msgOptions = new MsgSaveOptions(MailMessageSaveType.OutlookMessageFormatUnicode);
                                    msgOptions.PreserveOriginalDates = true;

                                    tempOldMessage.Save(strOutputFilePath, msgOptions);
                                    nExported++;
                                    #endregion
                                }
                                else if (iSavingType == (int)SaveType.MBOX)
                                {
                                    // For MBOX, each attachment of the MAPI copy is saved to
                                    // folderPath\Attachments under its LongFileName, DisplayName
                                    // or FileName, taken in that order and reduced to the
                                    // file-name part.
                                    foreach (MapiAttachment attachment in mm.Attachments)
                                    {
                                        #region read the attachment and export needed attachment
                                        try
                                        {
                                            String strAttachmentFileName = string.Empty;
                                            if (attachment.LongFileName != null)
                                                strAttachmentFileName = attachment.LongFileName;
                                            else if (attachment.DisplayName != null)
                                                strAttachmentFileName = attachment.DisplayName;
                                            else if (attachment.FileName != null)
                                                strAttachmentFileName = attachment.FileName;
                                            strAttachmentFileName = Path.GetFileName(strAttachmentFileName);
                                            String strTmpExportPath = Path.Combine(folderPath, "Attachments");
                                            if (!Directory.Exists(strTmpExportPath))
                                            {
                                                Directory.CreateDirectory(strTmpExportPath);
                                            }
                                            try
                                            {
                                                String tmpFileName = strTmpExportPath + Path.DirectorySeparatorChar + strAttachmentFileName;
                                                if (File.Exists(tmpFileName))
                                                {
                                                    // A taken name is retried as "1_name", "2_name" and
                                                    // so on up to 1999. If every candidate exists, the
                                                    // attachment is not saved.
                                                    for (int altNumInvCount = 1; altNumInvCount < 2000; altNumInvCount++)
                                                    {
                                                        tmpFileName = strTmpExportPath + Path.DirectorySeparatorChar + altNumInvCount.ToString() + "_" + strAttachmentFileName;
                                                        if (!File.Exists(tmpFileName))
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                                // Each saved attachment raises aCounter. With
                                                // branding on, reaching 20 stops exporting this
                                                // message's attachments.
                                                if (!File.Exists(tmpFileName))
                                                {
                                                    attachment.Save(tmpFileName);
                                                    aCounter++;
                                                    if (useDefaultBranding && aCounter >= 20)
                                                        break;
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }
                                        catch
                                        {

                                        }
                                        #endregion
                                    }

                                    #region write mbox
                                    try
                                    {
                                        // Attachments are cleared before writing, so the mbox
                                        // holds the messages while their files sit in the
                                        // Attachments folder.
                                        if (tempOldMessage.Attachments != null && tempOldMessage.Attachments.Count > 0)
                                            tempOldMessage.Attachments.Clear();
                                    }
                                    catch
                                    {

                                    }
                                    mboxStorageWriter.WriteMessage(tempOldMessage);
                                    nExported++;
                                    #endregion
                                }
                                else if (iSavingType == (int)SaveType.MBOXRD)
                                {
                                    try
                                    {
                                        if (tempOldMessage.Attachments != null && tempOldMessage.Attachments.Count > 0)
                                        {
                                            // For MBOXRD, attachments are counted into aCounter
                                            // and dropped, not saved.
                                            aCounter = aCounter + tempOldMessage.Attachments.Count;
                                            tempOldMessage.Attachments.Clear();
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    mboxStorageWriter.WriteMessage(tempOldMessage);
                                    nExported++;
                                }
                                else if (iSavingType == (int)SaveType.OFFICE365)
                                {
                                    //Save as eml, to Office 365
                                    string updated = strCommonExportPath + messageCount.ToString() + ".eml";
                                    // For OFFICE365 the message goes through an EML that MailBee
                                    // loads, strips of custom headers and saves. The reloaded
                                    // message is then written to the mbox. If no EML is produced,
                                    // nothing is written or counted.
                                    tempOldMessage.Save(updated, SaveOptions.DefaultEml);
                                    if (File.Exists(updated))
                                    {
                                        MailBee.Mime.MailMessage mailBeeMsg = new MailBee.Mime.MailMessage();
                                        mailBeeMsg.LoadMessage(updated);
                                        mailBeeMsg.Headers.RemoveCustomHeaders();
                                        mailBeeMsg.SaveMessage(updated);
                                        tempOldMessage = MailMessage.Load(updated);
                                        mboxStorageWriter.WriteMessage(tempOldMessage);
                                        nExported++;
                                    }
                                    if (File.Exists(updated))
                                        File.Delete(updated);
                                }

                                // The per-message temp files are removed after each save.
                                if (File.Exists(strTempFilePath))
                                    File.Delete(strTempFilePath);
                                if (File.Exists(TempMsgItemInd))
                                    File.Delete(TempMsgItemInd);
                                #endregion
                            }
                        }
                    }
                    catch
                    {
                    }

                    // In fallback mode the chunk reader and message are disposed, and the next
                    // chunk is built from the remaining lines of sr.
                    if (isMessageRepaired)
                    {
                        isMessageRepaired = false;
                        #region Read more messages
                        try
                        {
                            // The temp chunk is closed and deleted before the next chunk is
                            // written under a name using the updated messageCount.
                            if (temOutFileStream != null)
                            {
                                temOutFileStream.Close();
                                File.Delete(strTmpOutputPath);
                            }
                            mboxStorageReader.Dispose();
                            mboxStorageReader = null;

                            mailMessage.Dispose();
                            mailMessage = null;
                        }
                        catch
                        {

                        }

                        bool bBreakAttempt = false;
                        int nBreakCounter = 0;
                        strTmpOutputPath = strCommonExportPath;
                        strTmpOutputPath = strTmpOutputPath + "\\reportMbox" + messageCount.ToString();
                        // Each line is appended to the temp file; the first write also carries the
                        // seeded separator. A later separator line, with the file already
                        // non-empty, ends the chunk, which is then parsed. On success the
                        // separator stays in tempMsgItemBody to seed the next chunk.
                        while ((strTmpFileLine = sr.ReadLine()) != null)
                        {
                            if (bKillSignalFromUser)
                                break;

                            // After 10,000 lines in one pass, ForceStream(true) is called once.
                            // ForceStream(false) follows when the pass ends.
                            nBreakCounter++;
                            if (nBreakCounter > 10000 && !bBreakAttempt)
                            {
                                bBreakAttempt = true;
                                ForceStream(true);

                            }
                            if (strTmpFileLine.IndexOf("From - ") == 0 || strTmpFileLine.IndexOf("\"From - ") == 0)
                            {
                                long outFileLength = 0;

                                try
                                {
                                    outFileLength = new FileInfo(strTmpOutputPath).Length;
                                }
                                catch
                                {

                                }
                                if (outFileLength > 0)
                                {
                                    try
                                    {
                                        System.IO.StreamWriter file = System.IO.File.AppendText(strTmpOutputPath);
                                        file.WriteLine(tempMsgItemBody);
                                        // Close the stream:
                                        file.Close();
                                        tempMsgItemBody = strTmpFileLine;
                                        tempMsgItemBody += "\r\n";
                                        // The finished chunk is parsed as mbox, falling back to a
                                        // single-message load. On success the loop exits with the
                                        // message ready.
                                        temOutFileStream = new FileStream(strTmpOutputPath, FileMode.Open, FileAccess.Read);
                                        mboxStorageReader = new MboxrdStorageReader(temOutFileStream, false);
                                        mailMessage = mboxStorageReader.ReadNextMessage();
                                        if (mailMessage != null)
                                        {
                                            isMessageRepaired = true;
                                            break;
                                        }
                                        else
                                        {
                                            mailMessage = MailMessage.Load(strTmpOutputPath);
                                            if (mailMessage != null)
                                            {
                                                isMessageRepaired = true;
                                                break;
                                            }
                                        }
                                        // A chunk that parses to nothing is closed and deleted,
                                        // and reading continues.
                                        if (temOutFileStream != null)
                                        {
                                            temOutFileStream.Close();
                                            File.Delete(strTmpOutputPath);
                                        }
                                    }
                                    catch
                                    {
                                        if (temOutFileStream != null)
                                            temOutFileStream.Close();
                                    }
                                }
                            }
                            // Ordinary lines are written one per WriteLine, and the buffer is
                            // cleared after each write.
                            tempMsgItemBody += strTmpFileLine;
                            System.IO.StreamWriter file1 = System.IO.File.AppendText(strTmpOutputPath);
                            file1.WriteLine(tempMsgItemBody);
                            // Close the stream:
                            file1.Close();
                            tempMsgItemBody = "";
                        }

                        ForceStream(false);
                        long longLength = 0;

                        try
                        {
                            longLength = new FileInfo(strTmpOutputPath).Length;
                        }
                        catch
                        {

                        }

                        // At end of file, a non-empty unparsed temp file is parsed as the last
                        // message. Errors here are not caught locally and reach the outer catch.
                        if (strTmpFileLine == null && longLength > 0 && !isMessageRepaired)
                        {
                            tempMsgItemBody = string.Empty;
                            temOutFileStream = new FileStream(strTmpOutputPath, FileMode.Open, FileAccess.Read);
                            mboxStorageReader = new MboxrdStorageReader(temOutFileStream, false);
                            mailMessage = mboxStorageReader.ReadNextMessage();
                            if (mailMessage != null)
                            {
                                isMessageRepaired = true;
                            }
                            else
                            {
                                mailMessage = MailMessage.Load(strTmpOutputPath);
                                if (mailMessage != null)
                                {
                                    isMessageRepaired = true;
                                }
                            }
                        }

                        else if (strTmpFileLine == null && tempMsgItemBody.Length == 0)
                        {
                            // With nothing left, mailMessage stays null and sr is closed, which
                            // ends the main loop.
                            mailMessage = null;
                            sr.Close();
                            sr = null;
                        }
                        #endregion
                    }
                    else
                    {
                        // In normal mode the next message comes from the main reader. A failed
                        // read is retried once, and a second failure reaches the outer catch.
                        try
                        {


                            mailMessage = mboxStorageReader.ReadNextMessage();
                        }
                        catch
                        {
                            mailMessage = mboxStorageReader.ReadNextMessage();
                        }
                    }
                }
                try
                {
                    // The path line is shown first. For MBOX and MBOXRD the second line reports
                    // aCounter, and for OFFICE365 it reports nExported; for other types the path
                    // line is shown twice.
                    strCurrentFolder = "Path of Folder: " + strTreePath;
                    CutCurrentFolder(strCurrentFolder);
                    if (iSavingType == (int)SaveType.MBOX)
                        strCurrentFolder = "Processed Folder: " + " and Total Messages: " + aCounter.ToString();
                    else if (iSavingType == (int)SaveType.MBOXRD)
                        strCurrentFolder = "Processed Folder: " + " and Total Messages: " + aCounter.ToString();
                    else if (iSavingType == (int)SaveType.OFFICE365)
                        strCurrentFolder = "Processed Folder: " + " and Total Messages: " + nExported.ToString();
                    CutCurrentFolder(strCurrentFolder);
                }
                catch
                {

                }
            }
            catch (Exception ex)
            {
                // Any unhandled error is shown with the source path. finally still releases the
                // readers and writers.
                TopMostMessageBox.Show(strTreePath + ": " + ex.Message, productName);
            }
            finally
            {
                try
                {
                    // The reader, br and fileStream are closed together inside one try, and any
                    // failure there is swallowed.
                    if (mboxStorageReader != null)
                    {
                        mboxStorageReader.Dispose();
                        br.Close();
                        fileStream.Close();
                        fileStream = null;
                    }
                }
                catch
                {

                }

                try
                {
                    // sr is closed here when the loop ended early, by a stop request or an
                    // exception, before reaching end of file.
                    if (sr != null)
                    {
                        sr.Close();
                        sr = null;
                    }
                }
                catch
                {

                }

                // For MBOX, MBOXRD and OFFICE365 the open label stream and the writer field are
                // closed and nulled, ending the current output mbox. The next call then starts
                // with no writer. PST, MSG and OPIM outputs are not closed here.
                if (iSavingType == (int)SaveType.MBOX && mboxStorageWriter != null || iSavingType == (int)SaveType.MBOXRD && mboxStorageWriter != null || iSavingType == (int)SaveType.OFFICE365 && mboxStorageWriter != null)
                {
                    try
                    {
                        if (outputStream != null)
                        {
                            outputStream.Close();
                            outputStream = null;
                        }
                        if (mboxStorageWriter != null)
                        {
                            mboxStorageWriter.Dispose();
                            mboxStorageWriter = null;
                        }
                    }
                    catch
                    {

                    }
                }
                else
                    if (iSavingType == (int)SaveType.TGZ && mboxStorageWriter != null)
                    {
                        // The TGZ branch has no try, so a failure while closing propagates out of
                        // the method.
                        if (outputStream != null)
                        {
                            outputStream.Close();
                            outputStream = null;
                        }
                        if (mboxStorageWriter != null)
                        {
                            mboxStorageWriter.Dispose();
                            mboxStorageWriter = null;
                        }
                    }
            }


        }
        #endregion
    }
}
