/*
 * Loads and saves memo collections in .ssm files on top of a generic base service that holds the
 * current items, the header, the service state and the compressed, encrypted container helpers.
 * Loading and saving run in background work handlers, and State serves both as a guard against a
 * second request while one runs and as the reported outcome. loadOriginalData takes a header and a
 * decoded XML stream, rebuilds the items, and writes each memo body and attachment from base64
 * into a SMemo folder under the temp folder. MakeOriginalDataTempFile goes the other way: it reads
 * attachments back from disk into base64 and serializes the items to a temporary XML file.
 * Failures set State to Failed, fill _eventArgs and raise static error flags shared by every
 * instance.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Security.AccessControl;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using System.Diagnostics;
namespace Kies.Common.DeviceServiceLib.DeviceDataService {
    /// <summary>
    /// State, _data, _header, _filePath, _autoResetEvent, _eventArgs, Log and the zip-and-encrypt
    /// load and save helpers are inherited; this class adds the memo-specific XML conversion and
    /// temp-file handling.
    /// </summary>
    public class SMemoLocalService : PimsLocalServiceBase<SMemoItems> {
        /// <summary>
        /// Static, so a failure in any instance stays visible to all, and this class only ever sets
        /// these flags to true. Load is set on a failed load, Save on a save failure other than an
        /// IOException, and Unknown on errors while building the XML.
        /// </summary>
        public static bool IsSmemoComputerErrorLoad = false;
        public static bool IsSmemoComputerErrorSave = false;
        public static bool IsSmemoComputerErrorUnknown = false;

        public override string _currentDBVersion {
            get { return "Version:1.00;"; }
        }

        public override string _superKey {
            get { return "KiesWin"; }
        }

        public override ZipType FileZipType {
                   get { return ZipType.GZip; } 

               }

        /// <summary>
        /// The password goes both into the header and into InputPassword. _data starts as an empty
        /// collection so GetItems and a node-by-node load have a collection to work with before
        /// anything is loaded.
        /// </summary>
        public SMemoLocalService(string filePath, OnStateChanged stateChanged, string password)
               : base(filePath, "", stateChanged) {

                _header.password = password;

                InputPassword = password;

                IsDevice = false;

                _data = new SMemoItems();

               }

               ~SMemoLocalService() {

                   _header.password = null;

                   InputPassword = null;

                   _data = null;
               }

        #region Public Methods.
        /// <summary>
        /// Each call resets MaxItemCount to 100 and then returns the _data object itself. The
        /// result is null only when _data is null, for example after RequestSaveData received an
        /// object that is not SMemoItems.
        /// </summary>
        public override object GetItems()
        {
            if (_data != null)
            {
                SetProfileInfo();
            }

            return _data;
        }

        /// <summary>
        /// With State at Loading or Saving, this raises a trace assertion and returns false instead
        /// of starting a second load.
        /// </summary>
        public override bool RequestLoadData()
        {
            if (State == ServiceState.Loading || State == ServiceState.Saving)
            {
                Trace.Assert(false, "Exceptional case");
                return false;
            }

            return base.RequestLoadData();
        }

        /// <summary>
        /// Permission checks run on the caller's thread before the base save is requested. While a
        /// load or save is running, it asserts and returns SaveFailReason.None without saving
        /// anything.
        /// </summary>
        public override SaveFailReason RequestSaveData(object obj)
        {
            if (State == ServiceState.Loading || State == ServiceState.Saving)
            {
                Trace.Assert(false, "Exceptional case");

                return SaveFailReason.None;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(this._filePath);

            if (File.Exists(this._filePath) || Directory.Exists(this._filePath))
            {
                DirectorySecurity dsecurity = dirInfo.GetAccessControl();

                // Protected rules mean inherited permissions are blocked; any such target is
                // reported as NoPermissionFolder without checking individual rights.
                if (dsecurity.AreAccessRulesProtected)
                    return SaveFailReason.NoPermissionFolder;

                FileInfo fileInfo = new FileInfo(this._filePath);

                // A read-only existing file cannot be overwritten, so the save is refused as
                // Impossible.
                if (fileInfo.IsReadOnly)
                    return SaveFailReason.Impossible;
            }
            else
            {
                FileInfo fileInfo = new FileInfo(this._filePath);

                // This is an equality test, so it matches only when Directory is the only
                // attribute bit set.
                if (fileInfo.Attributes == FileAttributes.Directory)
                {
                    return SaveFailReason.Impossible;
                }

                // A new file is created in its parent folder, so that folder's access rules decide
                // the outcome.
                dirInfo = new DirectoryInfo(fileInfo.Directory.FullName);

                DirectorySecurity security = dirInfo.GetAccessControl();

                if (security.AreAccessRulesProtected)
                    return SaveFailReason.NoPermissionFolder;
            }

            // The items to save replace _data; any object that is not SMemoItems sets _data to
            // null.
            _data = obj as SMemoItems;

            return base.RequestSaveData(obj);
        }
        #endregion.

        #region Private Methods.
        private void SetProfileInfo()
               {
                   _data.MaxItemCount = 100;
               }

        /// <summary>
        /// BackgroundWorker handler for saving. If State has not yet become Saving, it waits up to
        /// 10 seconds on _autoResetEvent and then continues whether or not the event was signalled.
        /// Only a path whose extension is .ssm, in any letter case, is written; for any other
        /// extension the method returns with State unchanged.
        /// </summary>
        protected override void DoSavingWork(object sender, System.ComponentModel.DoWorkEventArgs ev)
        {
            if (State != ServiceState.Saving)
            {
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
            }

            FileInfo info = new FileInfo(this._filePath);
            // Recorded before writing so the error path knows whether this save created the file.
            bool existedBeforeSave = info.Exists;

            try
            {
                if (info.Extension.ToLower() == ".ssm")
                {
                    SaveSSMFile();
                    this.State = ServiceState.Saved;
                }
            }
            catch (Exception ex)
            {
                ServiceEventArgs _args = new ServiceEventArgs();
                _args.errExcetion = ex;
                // An IOException is treated as a full disk, and a partial file that did not exist
                // before this save is deleted so a truncated backup is not left behind. Any other
                // exception only sets the static save-error flag.
                if (ex is IOException)
                {
                    //디스크가 full임.
                    if (!existedBeforeSave)
                    {
                        try
                        {
                            File.Delete(this.FilePath);
                        }
                        catch (Exception deleteEx)
                        {
                            Log(deleteEx.ToString());
                        }
                    }

                    _args.err = SerivceErrorReason.MemoryFull;
                    Log(string.Format("{0} : 저장용량초과로 인한 저장 실패", FileName));
                }
                else
                {
                    IsSmemoComputerErrorSave = true;
                }
                // _eventArgs is assigned and PrevState is read while State still holds the
                // in-progress value. As a result, once State is Failed, the error and the state it
                // came from are already recorded.
                _eventArgs = _args;
                _args.PrevState = State;
                State = ServiceState.Failed;

            }
        }

        /// <summary>
        /// BackgroundWorker handler for loading, with the same bounded 10-second wait. Any
        /// extension other than .ssm throws InvalidDataException, which the catch below turns into
        /// Failed with the load flag set.
        /// </summary>
        protected override void DoLoadingWork(object sender, System.ComponentModel.DoWorkEventArgs ev)
        {
            if (State != ServiceState.Loading)
            {
                _autoResetEvent.WaitOne(new TimeSpan(0, 0, 10));
            }

            FileInfo info = new FileInfo(this._filePath);
            ServiceState retState = ServiceState.None;
            try
            {
                if (info.Extension.ToLower() == ".ssm")
                {

                    retState = LoadSSMThread();
                }
                else
                {
                    throw new InvalidDataException();
                }
                // A None result is promoted to Loaded; Failed or any other state is kept as
                // returned.
                if (retState != ServiceState.None) {
                   State = retState;
               }
               else {
                   State = ServiceState.Loaded;
               }

            }
            catch (Exception ex)
            {
                ServiceEventArgs _args = new ServiceEventArgs();
                _args.errExcetion = ex;
                _eventArgs = _args;
                _args.PrevState = State;
                Log(string.Format("{0}", ex));
                State = ServiceState.Failed;
                IsSmemoComputerErrorLoad = true;
            }
        }

               /// <summary>
               /// Delegates to the base zip-and-decrypt load helper and raises the memo load flag
               /// when that helper reports Failed.
               /// </summary>
               private ServiceState LoadSSMThread() {

                   string decodedfilePath = string.Empty;

                   ServiceState retState = LoadZipAndEncryptFile(ref decodedfilePath) ;
                   if (retState == ServiceState.Failed) {
                       IsSmemoComputerErrorLoad = true;
                   }
                   return retState;
               }

               /// <summary>
               /// Headers whose version contains either of the two tested markers are parsed node
               /// by node, and their items are appended to the current _data. All other headers are
               /// deserialized whole with XmlSerializer, which replaces _data. XmlSerializer
               /// reports malformed input as InvalidOperationException, and only that exception
               /// becomes Failed here. Other exceptions leave this method: a FormatException from a
               /// bad RecordID or from bad base64, or an InvalidDataException from an attachment
               /// name.
               /// </summary>
               public override ServiceState loadOriginalData(HeaderData headerData, Stream dataStream) {
                   ServiceState retState = ServiceState.None;

                   try {
                       // With XmlResolver set to null, the reader does not fetch external
                       // resources referenced by the document.
                       XmlReader reader = new XmlTextReader(dataStream) { XmlResolver = null };

                       int itemCount = 0;
                       XmlSerializer xmlSerializer = new XmlSerializer(typeof(SMemoItems));
                       if (headerData.version.Contains("Kies3") || headerData.version.Contains("Kies4")) {
                           if (_data == null) {
                               _data = new SMemoItems();
                           }

                           bool noMoveNext = false;
                           // Scans forward to each non-empty SMemoItems element, and
                           // InsertSMemoItems consumes it up to its end tag; an empty SMemoItems
                           // element adds nothing.
                           while (!reader.EOF) {
                               if (!noMoveNext) {
                                   reader.Read();
                               }
                               else {
                                   noMoveNext = false;
                               }

                               switch (reader.NodeType) {
                                   case XmlNodeType.Element:
                                       if(reader.Name == "SMemoItems" && !reader.IsEmptyElement)
                                       {
                                           InsertSMemoItems(reader, _data);
                                       }
                                       break;
                                   default:
                                       break;
                               }
                           }
                       }
                       else {
                           _data = (SMemoItems)xmlSerializer.Deserialize(reader);
                       }
                       // itemCount starts at the full count and drops by one for each removed
                       // item, so the log shows the kept count. For example, 5 items of which 2
                       // lack LocationDecode log 3.
                       itemCount = _data.Items.Count;
                       // Walks backwards so that RemoveAt(i) only shifts items that have already
                       // been visited.
                       for (int i = _data.Items.Count - 1; i >= 0; --i) {
                           // Location is replaced by the temp file path. A null result means the
                           // memo had no encoded body, so it is dropped and its attachments are
                           // never written.
                           _data.Items[i].Location = SaveSMemoFilesIntoTempFolder(_data.Items[i]);
                           if (_data.Items[i].Location == null) {
                               _data.Items.RemoveAt(i);
                               --itemCount;
                           }
                           else {
                               SaveSMemoAttachedFilesIntoTempFolder(_data.Items[i]);
                           }

                       }
                       this.Log("Smemo1_Data Count From SSM File : " + itemCount);

                    retState = ServiceState.Loaded;
                } catch (InvalidOperationException ex) {
                               // Records LoadingFailed and the exception for the caller and
                               // returns Failed directly, skipping the final return.
                               ServiceEventArgs _args = new ServiceEventArgs();
                               _args.err = SerivceErrorReason.LoadingFailed;
                               _args.errExcetion = ex;
                               _eventArgs = _args;
                               Log(string.Format("{0} : SPB형식이 파일이 아닌 Fake파일", FileName) );
                _args.PrevState = State;
                return ServiceState.Failed;
            }
                   return retState;
               }
               /// <summary>
               /// Consumes one SMemoItems element. It finds the Items child and, for each non-empty
               /// SMemoItem inside it, builds an item by calling FillSMemoItem repeatedly until the
               /// reader reaches the SMemoItem end tag, then appends the item. It returns once the
               /// reader sits on the SMemoItems end tag, or at end of input.
               /// </summary>
               private void InsertSMemoItems(XmlReader reader, SMemoItems items)
               {
                   bool noMoveNext = false;
                   
                   while (!reader.EOF)
                   {
                       // Checked before reading, so the reader is left on the closing tag and the
                       // caller's next Read moves past it.
                       if (reader.Name == "SMemoItems" && reader.NodeType == XmlNodeType.EndElement)
                       {
                           return;
                       }

                       if (!noMoveNext)
                       {
                           reader.Read();
                       }
                       else
                       {
                           noMoveNext = false;
                       }

                       switch (reader.NodeType)
                       {
                           case XmlNodeType.Element:
                               if (reader.Name == "Items" && !reader.IsEmptyElement)
                               {
                                   while (reader.Read())
                                   {
                                       SMemoItem smemo = null;

                                       if (reader.Name == "Items" && reader.NodeType == XmlNodeType.EndElement)
                                       {
                                           break;
                                       }

                                       switch (reader.NodeType)
                                       {
                                           case XmlNodeType.Element:
                                               if (reader.Name == "SMemoItem" && !reader.IsEmptyElement)
                                               {
                                                   smemo = new SMemoItem();

                                                   string prevName = string.Empty;
                                                   while (!reader.EOF)
                                                   {
                                                       // FillSMemoItem can leave the reader where it was,
                                                       // for example on the SMemoItem start tag itself,
                                                       // which matches no field. If the name is unchanged
                                                       // afterwards, one Read forces progress so the loop
                                                       // cannot spin on the same node.
                                                       prevName = reader.Name;

                                                       smemo = FillSMemoItem(reader, smemo);

                                                       if (reader.Name == "SMemoItem" && reader.NodeType == XmlNodeType.EndElement)
                                                       {
                                                           break;
                                                       }

                                                       if (prevName == reader.Name)
                                                       {
                                                           reader.Read();
                                                       }
                                                   }

                                                     // The item is added even when end of input came
                                                     // before its closing tag.
                                                     items.Items.Add(smemo);                                                    

                                               }
                                               break;

                                           default:
                                               break;
                                       }
                                   }
                               }

                               break;
                           default:
                               break;
                       }
                   }
               }

               /// <summary>
               /// Reads at most one field per call. It first skips to the next element or the
               /// SMemoItem end tag. It then stores the value of a non-empty element whose name
               /// matches a known field, ignoring case; FILEPATH collects every SMemolink child
               /// into item.FilePath. Finally it advances to the next element or SMemoItem end tag,
               /// so the next call starts on a field. It returns the same item it was given.
               /// </summary>
               private SMemoItem FillSMemoItem(XmlReader reader, SMemoItem item)
               {
                   while (!(((reader.NodeType == XmlNodeType.Element) && (reader.Name == "SMemoItem")) ||
                                  ((reader.NodeType == XmlNodeType.EndElement) && (reader.Name == "SMemoItem")) || reader.NodeType == XmlNodeType.Element) && reader.Read()) { }

                   if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
                   {
                       if (reader.Name.ToUpper() == "RECORDID")
                       {
                           // ReadElementContentAs reads the text and leaves the reader past the
                           // end tag. A blank RecordID keeps the default value; a non-numeric one
                           // makes int.Parse throw FormatException, which loadOriginalData does
                           // not catch.
                           string temp = (string)reader.ReadElementContentAs(typeof(string), null);
                           if (!string.IsNullOrEmpty(temp))
                           {
                               item.RecordID = int.Parse(temp);
                           }
                       }
                       else if (reader.Name.ToUpper() == "CREATEDATE")
                       {
                           item.CreateDate =
                               (string)reader.ReadElementContentAs(typeof(string), null);
                       }
                       else if (reader.Name.ToUpper() == "MODIFIEDDATE")
                       {
                           item.ModifiedDate = (string)reader.ReadElementContentAs(typeof(string), null);
                       }

                       else if (reader.Name.ToUpper() == "LOCATION")
                       {
                           item.Location = (string)reader.ReadElementContentAs(typeof(string), null);
                       }
                       else if (reader.Name.ToUpper() == "LOCATIONDECODE")
                       {
                           item.LocationDecode = (string)reader.ReadElementContentAs(typeof(string), null);
                       }
                       else if (reader.Name.ToUpper() == "FILEPATH")
                       {
                           // Walks the children of FilePath until its end tag. Each named node
                           // starts one SMemolink, and nameless nodes such as whitespace are
                           // skipped.
                           while (reader.Read())
                           {
                               if (reader.Name.ToUpper() == "FILEPATH" && reader.NodeType == XmlNodeType.EndElement)
                               {
                                   break;
                               }

                               if (!string.IsNullOrEmpty(reader.Name))
                               {
                                   SMemolink link = null;
                                   // When a field's next node is not text, such as the end tag of
                                   // an empty PCLocalPath pair, noMoveNext makes the next pass
                                   // examine that node instead of reading past it.
                                   bool noMoveNext = false;

                                   while (!reader.EOF)
                                   {
                                       if (reader.Name.ToUpper() == "SMEMOLINK" && reader.NodeType == XmlNodeType.EndElement)
                                       {
                                           break;
                                       }

                                       if (!noMoveNext)
                                       {
                                           reader.Read();
                                       }
                                       else
                                       {
                                           noMoveNext = false;
                                       }

                                       // The link is created at the first element reached inside
                                       // it, so a SMemolink with no child elements leaves link
                                       // null and adds nothing.
                                       if (reader.NodeType == XmlNodeType.Element && link == null)
                                       {
                                           link = new SMemolink();
                                       }

                                       switch (reader.NodeType)
                                       {
                                           case XmlNodeType.Element:
                                               if (reader.Name.ToUpper() == "PCLOCALPATH" && !reader.IsEmptyElement)
                                               {
                                                   reader.Read();

                                                   if (reader.NodeType == XmlNodeType.Text)
                                                   {
                                                       link.PCLocalPath = reader.Value;
                                                   }
                                                   else
                                                   {
                                                       noMoveNext = true;
                                                       continue;
                                                   }
                                               }
                                               else if (reader.Name.ToUpper() == "DEVICELOCALPATH" && !reader.IsEmptyElement)
                                               {
                                                   reader.Read();

                                                   if (reader.NodeType == XmlNodeType.Text)
                                                   {
                                                       link.DeviceLocalPath = reader.Value;
                                                   }
                                                   else
                                                   {
                                                       noMoveNext = true;
                                                       continue;
                                                   }
                                               }
                                               else if (reader.Name.ToUpper() == "FILEDECODE" && !reader.IsEmptyElement)
                                               {
                                                   reader.Read();

                                                   if (reader.NodeType == XmlNodeType.Text)
                                                   {
                                                       link.FileDecode = reader.Value;
                                                   }
                                                   else
                                                   {
                                                       noMoveNext = true;
                                                       continue;
                                                   }
                                               }
                                               break;
                                           default:
                                               break;
                                       }

                                       if (reader.Name.ToUpper() == "SMEMOLINK" && reader.NodeType == XmlNodeType.EndElement)
                                       {
                                           break;
                                       }
                                   }

                                   // FilePath is created lazily, so an item without any links
                                   // keeps it null.
                                   if (link != null)
                                   {
                                       if (item.FilePath == null)
                                       {
                                           item.FilePath = new List<SMemolink>();
                                       }
                                       item.FilePath.Add(link);
                                   }
                               }
                           }
                       }
                   }

                   // Unless the reader is already on an element or the SMemoItem end tag, it
                   // advances to the next of those, so the caller sees either the closing tag or
                   // the next field.
                   if (!((reader.Name == "SMemoItem") && (reader.NodeType == XmlNodeType.EndElement)))
                   {
                       if (reader.NodeType != XmlNodeType.Element)
                       {
                           while (reader.Read())
                           {
                               if ((reader.Name == "SMemoItem" && reader.NodeType == XmlNodeType.EndElement) ||
                                   reader.NodeType == XmlNodeType.Element)
                               {
                                   break;
                               }
                           }
                       }
                   }

                   return item;
               }

               /// <summary>
               /// Decodes LocationDecode from base64 into PimsTempFileFolder\SMemo\RecordID.dat,
               /// overwriting any existing file, and points Location at it. RecordID 7 gives
               /// ...\SMemo\7.dat, so two memos with the same RecordID share one file. Returns null
               /// when LocationDecode is null or empty and an empty string for a null item; the
               /// caller drops the memo only on null. Invalid base64 throws FormatException after
               /// the file has been created.
               /// </summary>
               public string SaveSMemoFilesIntoTempFolder(SMemoItem smemoItem) {
            if (smemoItem != null) {
                string tempFolderFilePath = this.PimsTempFileFolder + @"\SMemo";

                //if temp folder is not exist
                //create a folder for SMemo
                if (!Directory.Exists(tempFolderFilePath)) {
                    Directory.CreateDirectory(tempFolderFilePath);
                }

                if (String.IsNullOrEmpty(smemoItem.LocationDecode)) {
                    return null;
                }

                tempFolderFilePath = String.Concat(tempFolderFilePath, "\\", smemoItem.RecordID, ".dat");

                FileStream file = File.Create(tempFolderFilePath);
                byte[] smemoContents = Convert.FromBase64String(smemoItem.LocationDecode);
                file.Write(smemoContents, 0, smemoContents.Length);
                smemoItem.Location = tempFolderFilePath;
                file.Close();

                return tempFolderFilePath;
            }
            return "";
        }

               /// <summary>
               /// Rewrites each attachment's PCLocalPath to point into the SMemo temp folder and
               /// decodes its content there. A null FilePath means no attachments.
               /// </summary>
               public bool SaveSMemoAttachedFilesIntoTempFolder(SMemoItem smemoItem) {
            if (smemoItem != null) {
                 string tempFolderFilePath = this.PimsTempFileFolder + @"\SMemo";
                 string linkFilePath = "";

                //if temp folder is not exist
                //create a folder for SMemo
                if (!Directory.Exists(tempFolderFilePath)) {
                    Directory.CreateDirectory(tempFolderFilePath);
                }

                // Because of the null check in the loop condition, an item with no attachments
                // falls straight through and returns true.
                for (int i = 0; smemoItem.FilePath != null && i < smemoItem.FilePath.Count; i++) {
                    if (smemoItem.FilePath[i].PCLocalPath != null) {
                        string originalFilePath = smemoItem.FilePath[i].PCLocalPath;
                        // LastIndexOf keeps the leading backslash in the name, so C:\docs\pic.jpg
                        // gives \pic.jpg and then ...\SMemo\pic.jpg. A path with no backslash
                        // gives -1, and Substring(-1) throws ArgumentOutOfRangeException.
                        int lastIndex = originalFilePath.LastIndexOf('\\');
                        string originalFileName = originalFilePath.Substring(lastIndex);
                        linkFilePath = tempFolderFilePath + originalFileName;

                        // The check uses the resolved path. A stored name of \.. resolves to the
                        // temp folder itself, which lies outside the SMemo folder, so it throws
                        // InvalidDataException; loadOriginalData does not catch that exception.
                        if (!IsInsideFolder(tempFolderFilePath, linkFilePath)) {
                            throw new InvalidDataException();
                        }

                        smemoItem.FilePath[i].PCLocalPath = linkFilePath;

                        // An existing file is not rewritten, so attachments with the same name
                        // from different memos all point at the first file written. A link with no
                        // FileDecode only has its path rewritten.
                        if (!File.Exists(linkFilePath) && !string.IsNullOrEmpty(smemoItem.FilePath[i].FileDecode)) {
                            FileStream fs = File.Create(linkFilePath);
                            byte[] linkStreamObj = Convert.FromBase64String(smemoItem.FilePath[i].FileDecode);
                            fs.Write(linkStreamObj, 0, linkStreamObj.Length);

                            fs.Close();

                            Log("Smemo1_Create Link File in tempfolder : " + linkFilePath);
                        }
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Adding a trailing separator before comparing stops a sibling that merely shares the
        /// prefix, such as ...\SMemoX\a, from counting as inside ...\SMemo. GetFullPath resolves ..
        /// segments in both paths first, and the comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path) {
            string root = Path.GetFullPath(folder + @"\");
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Exceptions from the base helper reach DoSavingWork's catch. The helper's own error flag
        /// is copied into the memo save flag.
        /// </summary>
        private void SaveSSMFile() {
            SaveZipAndEncryptFile();
            if (IsZipEncryptFileComputerErrorSave)
            {
                IsSmemoComputerErrorSave = true;
            }
        }

               /// <summary>
               /// Each attachment file is read back from disk into FileDecode as base64, so the
               /// attachments travel inside the XML. A path already handled is skipped, which
               /// leaves that later link's FileDecode unchanged, and a missing file is logged and
               /// skipped. _data is then serialized to a new temp file, and the open stream is
               /// returned for the caller to close.
               /// </summary>
               public override Stream MakeOriginalDataTempFile() {
                   List<string> list = new List<string>();

                   foreach (SMemoItem smemo in _data.Items)
                   {
                       foreach (SMemolink smemolink in smemo.FilePath)
                       {
                           if (smemolink.PCLocalPath != null && !list.Contains(smemolink.PCLocalPath))
                           {
                               if (!File.Exists(smemolink.PCLocalPath))
                               {
                                   this.Log("[SMEMO]SaveSMMFile File not exist "+smemolink.PCLocalPath);
                                   continue;
                               }
                               FileStream file = File.OpenRead(smemolink.PCLocalPath);
                               byte[] smemolinkContents = new byte[file.Length];
                               file.Read(smemolinkContents, 0, smemolinkContents.Length);
                               try
                               {
                                   smemolink.FileDecode = Convert.ToBase64String(smemolinkContents);
                                   file.Close();
                                   list.Add(smemolink.PCLocalPath);
                               }
                               catch (Exception ex)
                               {
                                   IsSmemoComputerErrorUnknown = true;
                                   this.Log(ex.ToString());
                               }
                           }
                       }
                   }

                   FileStream fileStream = null;
                   // GetTempFileName creates a unique empty file; FileMode.Create below opens it
                   // and truncates it.
                   string xmlFullPath = Path.GetTempFileName();

                   try
                   {
                       XmlSerializer xmlSerializer = new XmlSerializer(typeof(SMemoItems));
                       fileStream = new FileStream(xmlFullPath, FileMode.Create);
                       XmlWriterSettings xws = new XmlWriterSettings();
                       // With CheckCharacters false, characters that are not valid in XML are
                       // written instead of causing an exception.
                       xws.CheckCharacters = false;

                       XmlWriter xw = XmlWriter.Create(fileStream, xws);
                       xmlSerializer.Serialize(xw, _data);
                   }
                   catch (Exception ex)
                   {
                       IsSmemoComputerErrorUnknown = true;
                       this.Log(string.Format("xmlSerialize 중 예외발생 : {0}", ex.ToString()));
                       throw;
                   }
                   return fileStream;
               }

               #endregion.
           }


}
