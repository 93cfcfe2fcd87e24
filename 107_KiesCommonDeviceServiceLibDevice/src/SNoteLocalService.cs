/*
 * Loads and saves note collections in .ssn and .sn3 files on the same generic base service, but
 * synchronously: RequestSaveData runs the whole save on the caller's thread, and LoadFileThread
 * runs the load on whichever thread calls it. loadOriginalData streams the decoded XML node by
 * node, creating a note at each SNoteItem or SNoteStoreItem start tag and writing its base64
 * content in chunks to a file under the temp folder. The version reported for the header depends
 * on the folder passed to the four-argument constructor. Failures set State to Failed, fill
 * _eventArgs and raise static flags shared by all instances.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Security.AccessControl;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
namespace Kies.Common.DeviceServiceLib.DeviceDataService {
    public class SNoteLocalService : PimsLocalServiceBase<SNoteItems> {
        /// <summary>
        /// Static and only ever set to true in this class, so they record whether any instance has
        /// failed.
        /// </summary>
        public static bool IsSnoteComputerErrorLoad = false;
        public static bool IsSnoteComputerErrorSave = false;
        public static bool IsSnoteComputerErrorUnknown = false;

        /// <summary>
        /// Returns _version, which starts as 1.00 and can be changed only by the four-argument
        /// constructor.
        /// </summary>
        public override string _currentDBVersion {
            get { return _version; }
        } 

        public override string _superKey {
            get { return "KiesWin"; }
        }

        public override ZipType FileZipType {
            get { return ZipType.GZip; }
        }

        private string _defaultFolder = string.Empty;
        private string _version = "Version:1.00;";

        /// <summary>
        /// The password goes into both the header and InputPassword. _data starts as an empty
        /// collection because loadOriginalData adds notes to _data.Items without creating it.
        /// </summary>
        public SNoteLocalService(string filePath, OnStateChanged stateChanged, string password)
            : base(filePath, "", stateChanged) {

            _header.password = password;

            InputPassword = password;

            IsDevice = false;

            _data = new SNoteItems();
        }

        /// <summary>
        /// A defaultFolder of exactly /SMemo selects version 2.00 and exactly /TMemo selects 3.00;
        /// any other value keeps 1.00. Any non-empty value is still used to rename the first folder
        /// in the temp-path mapping.
        /// </summary>
        public SNoteLocalService(string filePath, OnStateChanged stateChanged, string password, string defaultFolder)
            : base(filePath, "", stateChanged) {

            _header.password = password;

            InputPassword = password;

            IsDevice = false;

            _data = new SNoteItems();

            _defaultFolder = defaultFolder;
            if (_defaultFolder == @"/SMemo") {
                _version = "Version:2.00;";
            }
            else if (_defaultFolder == @"/TMemo"){
                _version = "Version:3.00;";
            }
        }

        ~SNoteLocalService() {

            _header.password = null;

            InputPassword = null;

            _data = null;
        }

        #region Public Methods.
        /// <summary>
        /// Applies the same permission rules as the memo service, then saves synchronously through
        /// SaveFileThread. It returns Success whenever the checks pass, even if the save itself
        /// fails; that outcome appears only in State and _eventArgs.
        /// </summary>
        public override SaveFailReason RequestSaveData(object obj) {
            DirectoryInfo dirInfo = new DirectoryInfo(this._filePath);

            if (File.Exists(this._filePath) || Directory.Exists(this._filePath)) {
                DirectorySecurity dsecurity = dirInfo.GetAccessControl();

                if (dsecurity.AreAccessRulesProtected)
                    return SaveFailReason.NoPermissionFolder;

                FileInfo fileInfo = new FileInfo(this._filePath);

                if (fileInfo.IsReadOnly)
                    return SaveFailReason.Impossible;
            }
            else {
                FileInfo fileInfo = new FileInfo(this._filePath);

                if (fileInfo.Attributes == FileAttributes.Directory)
                {
                    return SaveFailReason.Impossible;
                }

                dirInfo = new DirectoryInfo(fileInfo.Directory.FullName);

                DirectorySecurity security = dirInfo.GetAccessControl();

                if (security.AreAccessRulesProtected)
                    return SaveFailReason.NoPermissionFolder;
            }

            _data = obj as SNoteItems;

            SaveFileThread();

            return SaveFailReason.Success;
        }
        #endregion.

        #region Private Methods.

        /// <summary>
        /// After a successful save, each note's FileContent is set to an empty string to drop the
        /// base64 bodies, and then a full garbage collection is forced. A null _data skips the
        /// clearing.
        /// </summary>
        private void SaveFileThread() {
            FileInfo info = new FileInfo(this._filePath);
            // Captured before writing so a failed save can delete a file that it created.
            bool existedBeforeSave = info.Exists;

            try {
                SaveSSNFile();
                this.State = ServiceState.Saved;

                if (_data != null && _data.Items.Count > 0) {
                    foreach (SNoteItem snoteItem in _data.Items) {
                        snoteItem.FileContent = "";
                    }
                }

                System.GC.Collect();
            }
            catch (Exception ex) {
                ServiceEventArgs _args = new ServiceEventArgs();
                _args.errExcetion = ex;
                // An IOException is treated as a full disk, and a partial output file that did
                // not exist before this save is deleted.
                if (ex is IOException) {
                    //디스크가 full임.
                    if (!existedBeforeSave) {
                        try {
                            File.Delete(this.FilePath);
                        }
                        catch (Exception) {
                        }
                    }

                    _args.err = SerivceErrorReason.MemoryFull;
                    Log(string.Format("{0} : 저장용량초과로 인한 저장 실패", FileName));
                }
                else {
                    IsSnoteComputerErrorSave = true;
                }
                _eventArgs = _args;
                _args.PrevState = State;
                State = ServiceState.Failed;
            }
        }

        /// <summary>
        /// Accepts only .ssn or .sn3, in any case; any other extension throws InvalidDataException
        /// and ends as Failed with the load flag set. A None result from the load counts as Loaded.
        /// </summary>
        public void LoadFileThread() {
            FileInfo info = new FileInfo(this._filePath);

            ServiceState retState = ServiceState.None;
            try {
                if (info.Extension.ToLowerInvariant() == ".ssn" || info.Extension.ToLowerInvariant() == ".sn3") {
                    retState = LoadSSNThread();
                }
                else {
                    throw new InvalidDataException();
                }

                if (retState != ServiceState.None) {
                    State = retState;
                }
                else {
                    State = ServiceState.Loaded;
                }
            }
            catch (Exception ex) {
                ServiceEventArgs _args = new ServiceEventArgs();
                _args.errExcetion = ex;
                _eventArgs = _args;
                _args.PrevState = State;
                Log(string.Format("{0}", ex));
                State = ServiceState.Failed;
                IsSnoteComputerErrorLoad = true;
            }
        }

               /// <summary>
               /// Delegates to the base zip-and-decrypt load helper and raises the note load flag
               /// when that helper reports Failed.
               /// </summary>
               private ServiceState LoadSSNThread() {
                   string decodedfilePath = string.Empty;

                   ServiceState retState = LoadZipAndEncryptFile(ref decodedfilePath) ;
                   if (retState == ServiceState.Failed) {
                       IsSnoteComputerErrorLoad = true;
                   }
                   return retState;
               }

               /// <summary>
               /// Reads the XML as a stream instead of deserializing it. prevName holds the last
               /// element name and decides what each text node means. A note is added to
               /// _data.Items at the end tag matching its start tag. Any exception marks the load
               /// Failed but keeps the notes already added and the files already written.
               /// </summary>
               public override ServiceState loadOriginalData(HeaderData headerData, Stream dataStream) {
                   ServiceState retState = ServiceState.None;


                   XmlReader reader = new XmlTextReader(dataStream) { XmlResolver = null };

                   try {
                       SNoteItem snoteObj = null;

                       // One buffer is reused for every decoded chunk of every note's content.
                       byte[] buffer = new byte[13824];
                       string prevName = "";
                       string filePath = "";
                       int readContent = 0;

                       while (reader.Read()) {
                           switch (reader.NodeType) {
                               case XmlNodeType.Element:

                                   // filePath is cleared so a new note's content is never written
                                   // to the previous note's file.
                                   if (reader.Name == "SNoteItem" || reader.Name == "SNoteStoreItem") {
                                       snoteObj = null;
                                       snoteObj = new SNoteItem();
                                       filePath = "";
                                   }
                                   prevName = reader.Name;
                                   break;
                               case XmlNodeType.Text:
                                   // Both spellings of the element name are accepted. Text seen
                                   // before any item start tag leaves snoteObj null, so the load
                                   // fails.
                                   if (prevName == "DeivceFilePath" || prevName == "DeviceFilePath") {
                                       snoteObj.DeivceFilePath = reader.ReadString();
                                       if (headerData.version.Contains("Kies3") || headerData.version.Contains("Kies4")) {
                                           // For the two marked header versions, a leading storage
                                           // prefix is removed. The backslash search starts at
                                           // index 8, the marker's length, so INTERNAL\Notes\a.snb
                                           // becomes Notes\a.snb. If there is no backslash,
                                           // IndexOf gives -1 and the path is kept whole.
                                           if (snoteObj.DeivceFilePath.IndexOf("INTERNAL") >= 0) {
                                               snoteObj.DeivceFilePath = snoteObj.DeivceFilePath.Substring(snoteObj.DeivceFilePath.IndexOf(@"\", "INTERNAL".Length) + 1, snoteObj.DeivceFilePath.Length - snoteObj.DeivceFilePath.IndexOf(@"\", "INTERNAL".Length) - 1);
                                           }
                                           else if (snoteObj.DeivceFilePath.IndexOf("EXTERNAL") >= 0) {
                                               snoteObj.DeivceFilePath = snoteObj.DeivceFilePath.Substring(snoteObj.DeivceFilePath.IndexOf(@"\", "EXTERNAL".Length) + 1, snoteObj.DeivceFilePath.Length - snoteObj.DeivceFilePath.IndexOf(@"\", "EXTERNAL".Length) - 1);
                                           }

                                       }
                                   }
                                   else if (prevName == "PcFilePath") {
                                       // The element's own text is not used. The PC path is the
                                       // device path from its first backslash onward, appended to
                                       // the temp folder, so Notes\sub\a.snb maps to
                                       // PimsTempFileFolder\sub\a.snb. A device path without a
                                       // backslash, or a null one, throws and the load fails.
                                       string originalFilePath = snoteObj.DeivceFilePath;
                                       char popElement = '\\';
                                       int lastIndex = originalFilePath.IndexOf(popElement);
                                       string originalFileName = originalFilePath.Substring(lastIndex, snoteObj.DeivceFilePath.Length - lastIndex);

                                       string pcFilePath = this.PimsTempFileFolder + originalFileName;
                                       if (!IsInsideFolder(this.PimsTempFileFolder, pcFilePath)) {
                                           throw new InvalidDataException();
                                       }

                                       snoteObj.PcFilePath = pcFilePath;
                                       // Only this path, not FileTempName, decides where
                                       // FileContent is written.
                                       filePath = snoteObj.PcFilePath;
                                   }
                                   else if (prevName == "FileTempName") {
                                       // Sets PcFilePath only; a later FileContent write resets
                                       // PcFilePath to the path derived from the device path.
                                       string tempNamePath = this.PimsTempFileFolder + @"\" + reader.ReadString();
                                       if (!IsInsideFolder(this.PimsTempFileFolder, tempNamePath)) {
                                           throw new InvalidDataException();
                                       }
                                       snoteObj.PcFilePath = tempNamePath;
                                   }
                                   else if (prevName == "FileContent" && !string.IsNullOrEmpty(filePath)) {
                                       // Content is written to the path from this item's
                                       // PcFilePath, and an item with no such path skips its
                                       // content. An existing file is overwritten from empty.
                                       Stream fowStream = File.Create(filePath);

                                       try {
                                           // ReadContentAsBase64 decodes the text in chunks until
                                           // it returns 0, so the whole body is never held as one
                                           // string.
                                           while ((readContent = reader.ReadContentAsBase64(buffer, 0, buffer.Length)) != 0) {
                                               fowStream.Write(buffer, 0, readContent);
                                           }
                                       }
                                       finally {
                                           if (fowStream != null)
                                               ((IDisposable)fowStream).Dispose();
                                       }

                                       snoteObj.PcFilePath = filePath;
                                       // The body now exists only in the file.
                                       snoteObj.FileContent = null;
                                   }

                                   break;
                               case XmlNodeType.EndElement:

                                   // A self-closing item element produces no end-tag node, so such
                                   // an item is never added.
                                   if (reader.Name == "SNoteItem" || reader.Name == "SNoteStoreItem") {
                                       _data.Items.Add(snoteObj);
                                   }
                                   break;
                               case XmlNodeType.Attribute:
                                   break;
                               default:
                                   break;
                           }
                       }

                    retState = ServiceState.Loaded;
                } catch (Exception ex) {
                   // Every exception from the parse lands here, including path, base64 and file
                   // errors. LoadingFailed is recorded, and Failed is returned after the reader is
                   // closed.
                   ServiceEventArgs _args = new ServiceEventArgs();
                   _args.err = SerivceErrorReason.LoadingFailed;
                   _args.errExcetion = ex;
                   _eventArgs = _args;
                   Log(string.Format("{0} : 정상적으로 파일이 PC에 저장되지 않음", FileName));
                    _args.PrevState = State;
                    retState = ServiceState.Failed;
                   IsSnoteComputerErrorLoad = true;
               }

                   reader.Close();
                   reader = null;
                   System.GC.Collect();

                   return retState;
               }

               /// <summary>
               /// Maps a PC path into PimsTempFileFolder\SNote. It keeps the part starting at the
               /// first of S Note, SMemo, TMemo or SnoteData, tried in that order. When
               /// _defaultFolder is set, it renames that part's first folder to _defaultFolder
               /// without the leading slash, then creates the target's folder. For example, C:\x\S
               /// Note\sub\a.snb with /SMemo gives ...\SNote\SMemo\sub\a.snb. Returns an empty
               /// string if no marker is found or the result falls outside the SNote folder.
               /// </summary>
               private string GetTargetpath(string pcFilePath) {
                   string tempFolderFilePath = this.PimsTempFileFolder + @"\SNote";

                   if (!Directory.Exists(tempFolderFilePath)) {
                       Directory.CreateDirectory(tempFolderFilePath);
                   }

                   int indexOfSnote = pcFilePath.IndexOf("S Note");
                   if (indexOfSnote < 0) {
                       indexOfSnote = pcFilePath.IndexOf("SMemo");
                       if (indexOfSnote < 0) {
                           indexOfSnote = pcFilePath.IndexOf("TMemo");
                           if (indexOfSnote < 0) {
                               indexOfSnote = pcFilePath.IndexOf("SnoteData");

                               if (indexOfSnote < 0) {
                                   return string.Empty;
                               }
                           }
                       }
                   }

                   string curpath = pcFilePath.Substring(indexOfSnote);
                   if (!string.IsNullOrEmpty(_defaultFolder)) {
                       int index = curpath.IndexOf("\\");
                       if (index >= 0) {
                           string newfoldername = _defaultFolder;
                           if (_defaultFolder.StartsWith("/")) {
                               newfoldername = _defaultFolder.Substring(1);
                           }
                           curpath = newfoldername + curpath.Substring(index);
                       }
                   }
                   string targetpath = tempFolderFilePath + "\\" + curpath;

                   if (!IsInsideFolder(tempFolderFilePath, targetpath)) {
                       return string.Empty;
                   }

                   string dirPath = Path.GetDirectoryName(targetpath);

                   if (!Directory.Exists(dirPath)) {
                       Directory.CreateDirectory(dirPath);
                   }

                   return targetpath;
               }

               /// <summary>
               /// Uses the same mapping as GetTargetpath but without the SnoteData marker. It then
               /// decodes FileContent into the mapped file, overwriting it, and points PcFilePath
               /// there. A FileContent emptied by a successful save decodes to zero bytes and gives
               /// an empty file, while a null FileContent throws. Returns an empty string for a
               /// null note, a missing marker, or a path outside the SNote folder.
               /// </summary>
               public string SaveSNoteFilesIntoTempFolder(SNoteItem snote) {
            if (snote != null) {
                string tempFolderFilePath = this.PimsTempFileFolder + @"\SNote";

                //if temp folder is not exist
                //create a folder for SNote
                if (!Directory.Exists(tempFolderFilePath)) {
                    Directory.CreateDirectory(tempFolderFilePath);
                }

                int indexOfSnote = snote.PcFilePath.IndexOf("S Note");
                if (indexOfSnote < 0) {
                    indexOfSnote = snote.PcFilePath.IndexOf("SMemo");
                    if (indexOfSnote < 0) {
                        indexOfSnote = snote.PcFilePath.IndexOf("TMemo");
                        if (indexOfSnote < 0) {
                            return string.Empty;
                        }
                    }
                }

                string curpath = snote.PcFilePath.Substring(indexOfSnote);
                if (!string.IsNullOrEmpty(_defaultFolder)) {
                    int index = curpath.IndexOf("\\");
                    if (index >= 0) {
                        string newfoldername = _defaultFolder;
                        if (_defaultFolder.StartsWith("/")) {
                            newfoldername = _defaultFolder.Substring(1);
                        }
                        curpath = newfoldername + curpath.Substring(index);
                    }
                }
                string targetpath = tempFolderFilePath + "\\" + curpath;

                string dirPath = Path.GetDirectoryName(targetpath);

                if (!Directory.Exists(dirPath)) {
                    Directory.CreateDirectory(dirPath);
                }

                if (!IsInsideFolder(tempFolderFilePath, targetpath)) {
                    return string.Empty;
                }

                FileStream file = File.Create(targetpath);
                byte[] snoteContents = Convert.FromBase64String(snote.FileContent);
                file.Write(snoteContents, 0, snoteContents.Length);
                snote.PcFilePath = targetpath;
                file.Close();

                return targetpath;
            }
                   return "";
               }

               /// <summary>
               /// Same containment test as the memo service: the trailing separator stops
               /// prefix-only matches, .. segments are resolved, and case is ignored.
               /// </summary>
               private static bool IsInsideFolder(string folder, string path) {
                   string root = Path.GetFullPath(folder + @"\");
                   return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
               }

               /// <summary>
               /// The SNOTE argument is passed unchanged to the base save helper, and the helper's
               /// error flag is copied into the note save flag.
               /// </summary>
               private void SaveSSNFile() {
                   SaveZipAndEncryptFile("SNOTE");
                   if (IsZipEncryptFileComputerErrorSave)
                   {
                       IsSnoteComputerErrorSave = true;
                   }
               }

               /// <summary>
               /// Writes the XML next to the first note's file. The device path's part after its
               /// first backslash is the name to replace, so Notes\a.snb with a PC path of
               /// ...\a.snb gives ...\snote_body.xml. An empty list throws on Items[0]. Replace
               /// swaps every occurrence of that name, any existing snote_body.xml is overwritten,
               /// and the stream is returned still open.
               /// </summary>
               public override Stream MakeOriginalDataTempFile() {
                   char popElement = '\\';
                   string originalFilePath = _data.Items[0].DeivceFilePath;
                   int lastIndex = originalFilePath.IndexOf(popElement);
                   string originalFileName = originalFilePath.Substring(lastIndex + 1, originalFilePath.Length - lastIndex - 1);

                   FileStream fileStream = null;

                   string xmlFullPath = _data.Items[0].PcFilePath.Replace(originalFileName, "snote_body.xml");

                   try {
                       XmlSerializer xmlSerializer = new XmlSerializer(typeof(SNoteItems));
                       fileStream = new FileStream(xmlFullPath, FileMode.Create);
                       XmlWriterSettings xws = new XmlWriterSettings();
                       // With CheckCharacters false, characters that are not valid in XML are
                       // written instead of causing an exception.
                       xws.CheckCharacters = false;

                       XmlWriter xw = XmlWriter.Create(fileStream, xws);
                       xmlSerializer.Serialize(xw, _data);
                   }
                   catch (Exception ex) {
                       IsSnoteComputerErrorUnknown = true;
                       this.Log(string.Format("xmlSerialize 중 예외발생 : {0}", ex.ToString()));
                       throw;
                   }

                   return fileStream;
               }
               #endregion.
           }
}
