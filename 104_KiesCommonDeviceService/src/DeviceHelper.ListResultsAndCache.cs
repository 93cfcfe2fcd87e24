/*
 * Turns the results of device file jobs (listing, metadata and delete) into caller callbacks and
 * keeps per-connection in-memory lists of device media files up to date. It also builds an import
 * package: a copy of a file, encrypted when the device asks for it, plus an XML manifest, both
 * zipped. Each async operation creates a job through FileService, stores the caller's callback and
 * optional provider in the job's TemporaryDic, subscribes handlers and only then calls Begin. The
 * handlers read those entries back, report per-item and final results, and add items to or remove
 * them from the caches. The caches are dictionaries keyed by connection, each holding a list of
 * FileInfo_; code locks the dictionary to find or create a list, then locks the list to change it.
 * MakeImportManifestfile must run before MakeImportZIPfile, because the zip step collects the .xml
 * and .bin files that the manifest step leaves in the work folder, then deletes that folder and
 * the source file.
 */
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Kies.Common.Util;

namespace Kies.Common.DeviceService
{
    public partial class DeviceHelper : IDeviceHelper
    {
        /// <summary>
        /// Runs once per listed item of a list job. It chooses which connection owns the item,
        /// reports the item to the stored callback, and for list-all devices appends it to the
        /// matching media cache.
        /// </summary>
        private void ListFile_Listed(object sender, Kies.Common.DeviceServiceLib.Interface.FileService.FileEventArgs e)
        {
            Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_ fileJob = sender as Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_;
            Kies.Interface.Device.IDeviceConnectionInfo deviceConnectionInfo = fileJob.SrcConnection;
            // Any job error other than Success becomes Unknown. Status None marks a per-item
            // report; List_JobEnd sends the final Success or Failed.
            Kies.Interface.Device.CallError error = e.JobInfo.Error == Kies.Interface.Device.DeviceJobError.Success ? Kies.Interface.Device.CallError.None : Kies.Interface.Device.CallError.Unknown;
            Kies.Interface.Device.CallStatus status = Kies.Interface.Device.CallStatus.None;
            // In PCSync mode, a path under "\External Memory" is reassigned to the sibling
            // connection whose VolumeInfo is ExternalSDcard. If no sibling has that volume, the
            // job's source connection is kept.
            if((fileJob.SrcConnection as Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection).Parent.DeviceConnectionMode == Kies.Interface.Device.DeviceConnectMode.PCSync &&
               e.File.FullName.StartsWith("\\External Memory"))
            {
                // Locks the parent's connection list so that code locking the same object cannot
                // change it while it is enumerated.
                lock ((fileJob.SrcConnection as Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection).Parent.DeviceConnectionList)
                {
                    foreach (Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection connection in (fileJob.SrcConnection as Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection).Parent.DeviceConnectionList)
                    {
                        if (connection.VolumeInfo == VolumeInfo.ExternalSDcard)
                        {
                            deviceConnectionInfo = connection;
                            break;
                        }
                    }
                }
            }
            // The FileInfo_ is bound to the connection chosen above. The callback and the cache
            // key then both name the SD card connection when the item was reassigned.
            FileInfo_ fileInfo = new FileInfo_(deviceConnectionInfo, e.File.FullName, e.File.PUOID, e.File.ObjectID, e.File.Size, e.File.CreatedTime, e.File.ModifiedTime, e.File.IsDirectory);
            if(e.File.MetaDataInfo != null)
                fileInfo.MetaDataInfo = e.File.MetaDataInfo;

            //List item 받는 도중 일 경우
            if (fileJob.TemporaryDic.ContainsKey("callback"))
            {
                // The starter of the job stores the callback under "callback". An entry of another
                // type gives null and is skipped.
                ExecCallback callback = fileJob.TemporaryDic["callback"] as ExecCallback;
                if (callback != null)
                {
                    // Each item is reported with zero progress counters and the item itself as
                    // payload.
                    callback.Invoke(new CallbackInfo(error, status, e.JobInfo.ErrorMessage, 0, 0, fileInfo));
                }
            }

            //MP 영상, 음악, 사진은 리스트가 저장된다. 
            if (IsMobilePhoneForListAllFiles(deviceConnectionInfo, EContentsType._NONE))
            {
                // SelectCurrentCache picks the dictionary for the item's path. A null result, or a
                // directory item, means nothing is cached.
                Dictionary<IDeviceConnectionInfo, List<FileInfo_>> currentDic = SelectCurrentCache(fileInfo.Path,EMediaType._NONE);
                if (currentDic != null && !fileInfo.IsDirectory)
                {
                    lock (currentDic)
                    {
                        // Checking and adding under the dictionary lock means concurrent items for
                        // one connection cannot both create a list for it.
                        if (!currentDic.ContainsKey(deviceConnectionInfo))
                        {
                            currentDic.Add(deviceConnectionInfo, new List<FileInfo_>());
                        }
                        List<FileInfo_> arrFileList = currentDic[deviceConnectionInfo];
                        // Only files for which CheckNameException returns false are cached; the
                        // test uses the file name without its extension.
                        if (!FileManager.CheckNameException(Path.GetFileNameWithoutExtension(fileInfo.Path)))
                        {
                            // The list also gets its own lock, because AddCacheFile,
                            // CheckExistCache and DeleteFileInCache lock only the list, not the
                            // dictionary.
                            lock (arrFileList)
                            {
                                arrFileList.Add(fileInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ends list jobs and also the metadata job from GetMetaDataForMTP. It sends one final
        /// result to the stored callback, then clears the job's stored entries and unsubscribes the
        /// handlers.
        /// </summary>
        private void List_JobEnd(object sender, Kies.Interface.Device.JobEventArgs e)
        {
            Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_ fileJob = sender as Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_;
            Kies.Interface.Device.CallError error = e.JobInfo.Error == Kies.Interface.Device.DeviceJobError.Success ? Kies.Interface.Device.CallError.None : Kies.Interface.Device.CallError.Unknown;


            // A call-mode CRM error on a PCSync connection shows a notice on the UI thread and
            // turns the reported error into Disconnected. BeginInvoke queues the message box, so
            // this handler does not wait for the user.
            if (e.JobInfo.CRMError == (uint)(ECrmErrors.ECRMERROR_CALL_MODE))
            {
                if (fileJob.SrcConnection != null && 
                    (fileJob.SrcConnection as Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection).Parent.DeviceConnectionMode == Kies.Interface.Device.DeviceConnectMode.PCSync)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        KiesMessageBox.Show(Res.MSG_IncommingCalled1 + "\r\n" + Res.MSG_FWU_Complete_Desc4, Res.MNU_Notice);
                    })
                        );
                    error = Kies.Interface.Device.CallError.Disconnected;
                }
            }
            if (fileJob.TemporaryDic.ContainsKey("callback"))
            {
                ExecCallback callback = fileJob.TemporaryDic["callback"] as ExecCallback;
                if (callback != null)
                {
                    // The status depends only on the job state: Finished maps to Success and every
                    // other state maps to Failed, whatever the error value says.
                    Kies.Interface.Device.CallStatus status = Kies.Interface.Device.CallStatus.Failed;
                    if (e.JobInfo.State == Kies.Interface.Device.DeviceJobState.Finished)
                    {
                        status = Kies.Interface.Device.CallStatus.Success;
                    }
                    else
                    {
                        status = Kies.Interface.Device.CallStatus.Failed;
                    }
                    // Passes null when the job has no "provider" entry or the entry is not a
                    // FileTaskProvider. GetMetaDataForMTP stores no provider.
                    FileTaskProvider provider = null;
                    if (fileJob.TemporaryDic.ContainsKey("provider"))
                    {
                        provider = fileJob.TemporaryDic["provider"] as FileTaskProvider;
                    }
                    // An empty FileInfo_ that carries only the source connection, so the receiver
                    // can tell which device the job ran on.
                    FileInfo_ fileInfo = new FileInfo_(fileJob.SrcConnection, string.Empty, string.Empty, string.Empty, 0, DateTime.Now, DateTime.Now, false);
                    callback(new CallbackInfo(error, status, e.JobInfo.ErrorMessage, 0, 0, fileInfo, provider));    
                }
            }
            // Clearing the dictionary drops the references to the callback and provider. Removing
            // the handlers stops them from running again if this job object raises more events.
            // Removal must use the same method groups that were added.
            fileJob.TemporaryDic.Clear();
            fileJob.Listed -= ListFile_Listed;
            fileJob.JobEnd -= List_JobEnd;
            // Turns the battery-level checker off for the source connection whenever a job ends
            // here, whether it succeeded or failed.
            SetOperationBatteryLevelChecker(false, fileJob.SrcConnection);
            fileJob = null;
        }

        /// <summary>
        /// Starts an async metadata read. Results arrive through MetaData_Called and the final
        /// status through List_JobEnd. When FileService is null nothing starts and the callback is
        /// never called. Handlers are attached before Begin so that no event is missed.
        /// </summary>
        public void GetMetaDataForMTP(IDeviceConnectionInfo conInfo, string fullPath, ExecCallback callback)
        {
            Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection fileDevice = conInfo as Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection;
            if (FileService != null)
            {
                Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_ listFilJob = new Kies.Common.DeviceServiceLib.FileService.FileJob_();
                FileService.GetMetaDataForMTP(fileDevice, fullPath, ref listFilJob);
                listFilJob.TemporaryDic.Add("callback", callback);
                listFilJob.MetaData += MetaData_Called;
                listFilJob.JobEnd += List_JobEnd;
                listFilJob.Begin();
            }
        }

        /// <summary>
        /// Synchronous form of the metadata read. It returns null when FileService is null;
        /// otherwise it returns whatever the service returns.
        /// </summary>
        public IMetaDataInfo_ GetMetaDataForMTP2(IDeviceConnectionInfo conInfo, string srcPath)
        {
            Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection fileDevice = conInfo as Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection;
            if (FileService != null)
            {
                return FileService.GetMetaDataForMTP2(fileDevice, srcPath);
            }
            return null;
        }
        /// <summary>
        /// Starts an async delete of one device path. A conInfo that is not an IDeviceConnection
        /// returns at once without calling the callback.
        /// </summary>
        public void Delete(Kies.Interface.Device.IDeviceConnectionInfo conInfo, string devFilePath, Kies.Interface.MainUI.ITaskProvider provider, ExecCallback callback)
        {
            Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection fileDevice = conInfo as Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection;
            if (fileDevice == null)
                return;
            
            //2012-08-30 C2 external SD card has 2 drives 
            //if delete file in SD card so it should compare between 3 cases Kies, Storage, Extension
            if
                (fileDevice.ConnectionMode == Kies.Interface.Device.ConnectionMode.MassStorage ||
                fileDevice.ConnectionMode == Kies.Interface.Device.ConnectionMode.External)
            {    
                // For mass-storage and external connections, a rooted path must be on the
                // connection's own drive. For example, a root of E:\ that differs from
                // fileDevice.Drive fails with IllegalParameter and 100/100 progress. A relative
                // path has an empty root and passes; so does a root of "\".
                string checkTempDrive = System.IO.Path.GetPathRoot(devFilePath);
                if (!string.IsNullOrEmpty(checkTempDrive) && checkTempDrive != @"\" && checkTempDrive != fileDevice.Drive)
                {
                    if (callback != null)
                    {
                        callback(new CallbackInfo(Kies.Interface.Device.CallError.IllegalParameter, Kies.Interface.Device.CallStatus.Failed, "Drive not match", 100, 100, null, provider));
                    }
                    return;
                }
            }

            // With no FileService the method returns silently, and the callback is not called.
            if (FileService != null)
            {
                Kies.Common.DeviceServiceLib.Interface.FileService.IFile_ deviceFile = FileService.GetDeviceFile(fileDevice, devFilePath);
                
                Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_ deleteFileJob = new Kies.Common.DeviceServiceLib.FileService.FileJob_();
                //file manage caching에서 진행 여부를 판단해야 하므로 provider 정보를 추가한다.
                FileService.Delete(deviceFile, ref deleteFileJob);
                // fileJob_Deleted and Delete_JobEnd read these entries back. Both may be null;
                // GetCacheList passes null for both when it removes subtitle files.
                deleteFileJob.TemporaryDic.Add("callback", callback);
                deleteFileJob.TemporaryDic.Add("provider", provider);
                deleteFileJob.Deleted += fileJob_Deleted;
                deleteFileJob.JobEnd += Delete_JobEnd;
                deleteFileJob.Begin();
            }
        }
       

        /// <summary>
        /// Key derivation: the ASCII bytes of EncryptKey are hashed with SHA-256, and the first 16
        /// of the 32 hash bytes form the AES-128 key. Non-ASCII characters encode as '?'. The
        /// cipher runs in CBC mode with PKCS7 padding, and the IV comes from a fresh
        /// RijndaelManaged GenerateIV call. Exceptions propagate; otherwise the method returns
        /// true.
        /// </summary>
        public bool Encrypt(byte[] tempbyte, string outputfilePath, string EncryptKey)
        {
            byte[] initVector = new byte[16];
            System.Security.Cryptography.RijndaelManaged rijndaelCipher = new System.Security.Cryptography.RijndaelManaged();
            rijndaelCipher.GenerateIV();

            System.Security.Cryptography.AesCryptoServiceProvider AESProvider = new System.Security.Cryptography.AesCryptoServiceProvider();
            AESProvider.KeySize = 128;
            AESProvider.Mode = System.Security.Cryptography.CipherMode.CBC;
            AESProvider.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

            byte[] tempkey;
            tempkey = new System.Text.ASCIIEncoding().GetBytes(EncryptKey);

            byte[] data;
            System.Security.Cryptography.SHA256 sha;
            sha = System.Security.Cryptography.SHA256.Create();

            data = sha.ComputeHash(tempkey);

            byte[] finalKey = new byte[16];
            int s = 0;
            // Copies hash bytes 0 to 15 into the key. The 16 remaining hash bytes are not used.
            for (s = 0; s < 16; s++)
            {
                finalKey[s] = data[s];
            }

            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.Security.Cryptography.CryptoStream encryptCryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, AESProvider.CreateEncryptor(finalKey, rijndaelCipher.IV), System.Security.Cryptography.CryptoStreamMode.Write);
            // Sixteen zero bytes are encrypted ahead of the data. In CBC decryption only the first
            // block depends on the IV, so the bytes after this prefix decrypt the same whatever IV
            // the reader uses. Size example: 100 input bytes become 116 plaintext bytes, which
            // PKCS7 pads to 128 bytes of output.
            encryptCryptoStream.Write(initVector, 0, 16);
            encryptCryptoStream.Write(tempbyte, 0, tempbyte.Length);
            // FlushFinalBlock writes the padded last block. Without it the output would be short
            // by up to one block.
            encryptCryptoStream.FlushFinalBlock();
            // ToArray still returns the buffer after a MemoryStream is closed, so closing it
            // before the read below keeps the data.
            memoryStream.Close();
            encryptCryptoStream.Close();

            // FileMode.Create truncates an existing output file, so the encrypted copy always
            // replaces any earlier one.
            System.IO.FileStream outfile = System.IO.File.Open(outputfilePath, System.IO.FileMode.Create);

            outfile.Write(memoryStream.ToArray(), 0, memoryStream.ToArray().Length);
            outfile.Close();

            return true;
        }

        /// <summary>
        /// Paths are joined with a backslash, so path and folder must not end with one. The whole
        /// input file is read into memory; its length is cast to int. The folder is created first
        /// because both the copy and the manifest are written into it.
        /// </summary>
        public bool MakeImportManifestfile(string path, string filename, string folder, string EncryptKey)
        {
            OBRARENLogger.Log("[AsyncImport] MakeImportManifestfile");
            string outputfilePath = path + "\\" + folder + @"\manifest.xml";
            Directory.CreateDirectory(path + "\\" + folder + @"\");

            string inputfile = path + "\\" + filename;

            FileStream fstream = File.OpenRead(inputfile);
            byte[] tempbyte = new byte[fstream.Length];
            fstream.Read(tempbyte, 0, (int)(fstream.Length));
            fstream.Close();

            // Encryption is chosen only when the device reports "encryption" in any letter case. A
            // null value or any other value copies the file unchanged. File.Copy without overwrite
            // throws if the copy already exists, whereas Encrypt overwrites.
            String encryptionSupport = Device.GetAsyncPimsSupport();
            if (encryptionSupport != null && encryptionSupport.ToLower() == "encryption")
            {

                OBRARENLogger.Log("[AsyncImport] MakeImportManifestfile encryption");
                Encrypt(tempbyte, path + "\\" + folder + @"\" + filename, EncryptKey);
            }
            else
            {
                OBRARENLogger.Log("[AsyncImport] MakeImportManifestfile Unencryption");
                File.Copy(path + "\\" + filename, path + "\\" + folder + @"\" + filename);

            }

            // The size written to the manifest is that of the file in the work folder. When
            // encryption is used, that is the encrypted size, not the source size.
            FileStream fstreamBK = File.OpenRead(path + "\\" + folder + @"\" + filename);
            string fileSize = fstreamBK.Length.ToString();
            fstreamBK.Close();


            // FileMode.Create replaces any earlier manifest.
            StreamWriter s_manifest = new StreamWriter(new FileStream(outputfilePath, FileMode.Create));

            // WriteLine adds its own line break after the embedded "\n", so a blank line follows
            // the XML declaration.
            s_manifest.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n");
            s_manifest.WriteLine("<QuavilorBnR_Manifest>");
            s_manifest.WriteLine("<Creation_Info>");
            s_manifest.WriteLine("<xml_VER>1.0</xml_VER>");
            // DateTime.Now.ToString() uses the current culture, so the date format depends on the
            // machine's settings.
            s_manifest.WriteLine("<date>{0}</date>", DateTime.Now.ToString());
            s_manifest.WriteLine("<size>{0}</size>", fileSize);
            s_manifest.WriteLine("</Creation_Info>");
            s_manifest.WriteLine("<Device_Info>");
            s_manifest.WriteLine("<name>{0}</name>", "kies");
            s_manifest.WriteLine("<platform_VER> </platform_VER>");
            s_manifest.WriteLine("<build_VER> </build_VER>");
            s_manifest.WriteLine("</Device_Info>");
            s_manifest.WriteLine("<Enc_Info>");

            // Tested again with the same condition as above, so the hashed-key element appears
            // exactly when the file was encrypted.
            if (encryptionSupport != null && encryptionSupport.ToLower() == "encryption")
            {
                OBRARENLogger.Log("[AsyncImport] MakeImportManifestfile MakeHK");
                s_manifest.WriteLine("<hk>{0}</hk>", Device.MakeHashedKey(EncryptKey));
            }
            s_manifest.WriteLine("<target>{0}</target>", filename);
            s_manifest.WriteLine("</Enc_Info>");
            s_manifest.WriteLine("</QuavilorBnR_Manifest>");

            // Close flushes the writer. Without it the manifest could be written short or left
            // empty.
            s_manifest.Close();
            
            return true;
        }



        /// <summary>
        /// Deletes Folder+Filename, then returns the full paths of the .xml and .bin files in
        /// Folder. Folder must end with a separator because it is joined directly to Filename. The
        /// array has one slot per file in the folder, so unmatched slots stay null and callers must
        /// skip them. For example, a folder holding manifest.xml, data.bin and note.txt gives
        /// [..\manifest.xml, ..\data.bin, null].
        /// </summary>
        public string[] GetFileNames(string Filename, string Folder)
        {
            File.Delete(Folder + Filename);
            string[] temp = Directory.GetFiles(Folder);
            string[] files = new string[temp.Length];
            int i = 0;
            foreach (string s in temp)
            {
                if (s != Folder + Filename)
                {
                    // The extension test ignores letter case, so .XML and .Bin files are included
                    // too.
                    if (Path.GetExtension(s).ToLower() == ".xml" || Path.GetExtension(s).ToLower() == ".bin")
                    {
                        files[i++] = s;
                    }

                }
            }

            return files;
        }

        /// <summary>
        /// Packs the work folder's .xml and .bin files into path\ZipFilename and then removes the
        /// working material. Any earlier zip is deleted first. GetFileNames also deletes a file
        /// named ZipFilename inside the work folder.
        /// </summary>
        public bool MakeImportZIPfile(string path, string filename, string folder, string ZipFilename)
        {
            OBRARENLogger.Log("[AsyncImport] MakeImportZIPfile");
            File.Delete(path + "\\" + ZipFilename);

            KiesLogger.Log("GetFileNames s");
            string[] fileNames = GetFileNames(ZipFilename, path + "\\" + folder + @"\");
            KiesLogger.Log("GetFileNames e");
            try
            {
                string outputZipPath = path + "\\" + ZipFilename;

                ZipStore.ZipStorer zip = ZipStore.ZipStorer.Create(outputZipPath, string.Empty);
                // Entry names are stored as UTF-8, so non-ASCII file names keep their characters.
                zip.EncodeUTF8 = true;

                foreach (string s in fileNames)
                {
                    if (s != null)
                    {
                        // Each entry is stored under its bare file name, so the archive is flat,
                        // and the source file is deleted right after it is added.
                        zip.AddFile(ZipStore.ZipStorer.Compression.Deflate,
                                        s,
                                        System.IO.Path.GetFileName(s),
                                        "");
                        File.Delete(s);
                    }
                }

                zip.Close();
            }
            catch (Exception e)
            {
                // Zip errors are only logged. The cleanup below still runs, and the method still
                // returns true.
                KiesLogger.Log("MakeImportZIPfile error: " + e.Message);
            }

            // Runs after the try block, so the source file and the whole work folder are removed
            // even when zipping failed.
            File.Delete(path + "\\" + filename);

            DirectoryInfo dir = new DirectoryInfo(path + "\\" + folder + "\\");
            if (dir.Exists)
                dir.Delete(true);
            return true;
        }


        /// <summary>
        /// Finds a cached subtitle with the same directory and base name as filePath and the .smi
        /// extension, comparing without regard to case. For example, \Video\clip.mp4 looks for
        /// \Video\clip.smi. The result is empty for a null connection or parent, for platforms
        /// other than the two named, or when there is no list or no match.
        /// </summary>
        private string ExistSMICache(IDeviceConnectionInfo connInfo, List<Kies.Interface.Device.FileInfo_> list, string filePath)
        {
            if (connInfo == null || connInfo.Parent == null)
                return string.Empty;

            string smiFilePath = string.Empty;
            if (connInfo.Parent.Platform.ToLowerInvariant() == "bada" ||
                connInfo.Parent.Platform.ToLowerInvariant() == "android")
            {
                string path = System.IO.Path.GetDirectoryName(filePath);
                string fName = System.IO.Path.GetFileNameWithoutExtension(filePath);
                if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(fName))
                    return string.Empty;
                // TrimEnd prevents a doubled separator when the directory is a root. For \clip.mp4
                // the directory "\" trims to "", which gives \clip.smi.
                string fullPath = string.Format("{0}\\{1}.smi", path.TrimEnd(new char[] { '\\' }), fName);
                if (list != null)
                {
                    lock (list)
                    {
                        foreach (FileInfo_ fileInfo in list)
                        {
                            if (fileInfo.Path.ToLowerInvariant() == fullPath.ToLowerInvariant())
                            {
                                // MTP entries are returned with the "[PUOID]" prefix and their
                                // PUOID ahead of the path; entries from other modes return the
                                // plain path.
                                if (fileInfo.ConInfo.ConnectionMode == Kies.Interface.Device.ConnectionMode.MTP)
                                {
                                    smiFilePath = string.Format(@"[PUOID]{0}{1}", fileInfo.PUOID, fileInfo.Path);
                                    break;
                                }
                                smiFilePath = fileInfo.Path;
                                break;
                            }
                        }
                    }
                }
            }
            return smiFilePath;
        }
        /// <summary>
        /// Returns the cache list that would hold fileInfo. When mediaType is _NONE, the type comes
        /// from Path or SourcePath, following compareCache. As a side effect, when IsDelSMIFile is
        /// set, a matching .smi is deleted from the device for videos.
        /// </summary>
        private List<FileInfo_> GetCacheList(FileInfo_ fileInfo, CompareDuplicateCache compareCache, EMediaType mediaType, bool IsDelSMIFile)
        {
            List<FileInfo_> arrList = null;
            if (fileInfo != null && fileInfo.ConInfo != null)
            {
                EMediaType type = EMediaType._NONE;
                // Only _NONE derives the type from a path. A compareCache of Path uses Path; any
                // other value, including PUOID, uses SourcePath.
                if (mediaType == EMediaType._NONE)
                {
                    string tempPath = string.Empty;
                    if (compareCache == CompareDuplicateCache.Path)
                    {
                        tempPath = fileInfo.Path;
                    }
                    else
                    {
                        tempPath = fileInfo.SourcePath;
                    }
                    type = RetrieveFileMediaType(tempPath);
                }
                else
                {
                    type = mediaType;
                }


               
                // Devices outside list-all mode test the type flags in a fixed order (Music,
                // Video, Photo, ePub), and the first match wins. A type with both the Music and
                // Video bits therefore resolves to the music cache. This branch never creates a
                // list, so a connection with no list gives null.
                if(!IsMobilePhoneForListAllFiles(fileInfo.ConInfo, EContentsType._NONE))
                {
                    if ((type & EMediaType.Music) == EMediaType.Music)
                    {
                        lock (_dicDeviceMusicCache)
                        {
                            if (_dicDeviceMusicCache.ContainsKey(fileInfo.ConInfo))
                            {
                                arrList = _dicDeviceMusicCache[fileInfo.ConInfo];
                            }
                        }
                    }
                    else if ((type & EMediaType.Video) == EMediaType.Video)
                    {
                        lock (_dicDeviceVideoCache)
                        {
                            if (_dicDeviceVideoCache.ContainsKey(fileInfo.ConInfo))
                            {
                                arrList = _dicDeviceVideoCache[fileInfo.ConInfo];
                            }
                        }
                        // On this branch the .smi search uses the video list itself. Only a
                        // lookup with IsDelSMIFile set deletes a matching subtitle from the device.
                        if (IsDelSMIFile)
                        {
                            string tempSMIPath = ExistSMICache(fileInfo.ConInfo, arrList, fileInfo.Path);
                            if (tempSMIPath!=string.Empty)
                            {
                                Delete(fileInfo.ConInfo, tempSMIPath, null, null);
                            }
                        }
                    }
                    else if ((type & EMediaType.Photo) == EMediaType.Photo)
                    {
                        lock (_dicDevicePhotoCache)
                        {
                            if (_dicDevicePhotoCache.ContainsKey(fileInfo.ConInfo))
                            {
                                arrList = _dicDevicePhotoCache[fileInfo.ConInfo];
                            }
                        }
                    }
                    else if ((type & EMediaType.ePub) == EMediaType.ePub)
                    {
                        lock (_dicDeviceEbookCache)
                        {
                            if (_dicDeviceEbookCache.ContainsKey(fileInfo.ConInfo))
                            {
                                arrList = _dicDeviceEbookCache[fileInfo.ConInfo];
                            }
                        }
                    }
                }
                else
                {
                    // SelectCurrentCache gets the mediaType argument, not the derived type. With
                    // _NONE it chooses from fileInfo.Path itself.
                    Dictionary<IDeviceConnectionInfo, List<FileInfo_>> currentDic = SelectCurrentCache(fileInfo.Path,mediaType);
                    if (currentDic != null)
                    {
                        lock (currentDic)
                        {
                            if (currentDic.ContainsKey(fileInfo.ConInfo))
                            {
                                arrList = currentDic[fileInfo.ConInfo];
                            }
                        }
                        // Dictionary does not override Equals, so this is a reference check for
                        // whether the chosen cache is the video cache.
                        if (currentDic.Equals(_dicDeviceVideoCache))
                        {
                            if (IsDelSMIFile)
                            {
                                // In list-all mode, subtitles live in their own cache. A deleting
                                // lookup of a video removes its matching .smi file from the device
                                // through Delete.
                                if (_dicDeviceSMICache.ContainsKey(fileInfo.ConInfo))
                                {
                                    List<FileInfo_> smiArrList = _dicDeviceSMICache[fileInfo.ConInfo];
                                    string tempSMIPath = ExistSMICache(fileInfo.ConInfo, smiArrList, fileInfo.Path);
                                    if (tempSMIPath != string.Empty)
                                    {
                                        Delete(fileInfo.ConInfo, tempSMIPath, null, null);
                                    }
                                }
                            }
                            else
                            {
                                // A lookup that does not delete creates an empty subtitle list for
                                // the connection, so that later lookups find a list to search.
                                if (!_dicDeviceSMICache.ContainsKey(fileInfo.ConInfo))
                                {
                                    _dicDeviceSMICache.Add(fileInfo.ConInfo, new List<FileInfo_>());
                                }
                            }
                        }
                    }
                }


            }
            return arrList;
        }
        /// <summary>
        /// Adds a file to its cache, replacing any entry with the same path, ignoring case. Adding
        /// \A\x.MP3 when \a\X.mp3 is cached leaves only the new entry. Nothing is cached when no
        /// list exists for the connection and type. Entries with empty paths are appended without
        /// replacement.
        /// </summary>
        public void AddCacheFile(FileInfo_ fileInfo)
        {
            List<FileInfo_> arrList = GetCacheList(fileInfo, CompareDuplicateCache.Path, EMediaType._NONE, false);
            if (arrList != null)
            {
                FileInfo_ preFile = null;
                lock (arrList)
                {
                    foreach (FileInfo_ file in arrList)
                    {
                        if (!string.IsNullOrEmpty(file.Path) && !string.IsNullOrEmpty(fileInfo.Path) && file.Path.ToLowerInvariant() == fileInfo.Path.ToLowerInvariant())
                        {
                            preFile = file;
                            break;
                        }
                    }
                    if (preFile != null)
                    {
                        arrList.Remove(preFile);
                    }
                    arrList.Add(fileInfo);
                }
            }
        }
        /// <summary>
        /// Tells whether the file's cache list holds an entry with the same path, ignoring case. It
        /// returns false when no list exists.
        /// </summary>
        public bool CheckExistCache(FileInfo_ fileInfo)
        {
            List<FileInfo_> arrList = GetCacheList(fileInfo, CompareDuplicateCache.Path, EMediaType._NONE, false);
            if (arrList != null)
            {
                lock (arrList)
                {
                    foreach (FileInfo_ file in arrList)
                    {
                        if (file.Path.ToLowerInvariant() == fileInfo.Path.ToLowerInvariant())
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Removes one entry from the file's cache, matching on the key that compareCache selects.
        /// A non-_NONE asfType overrides the type taken from the path. Passing true to GetCacheList
        /// means that removing a video also deletes its matching subtitle file from the device.
        /// </summary>
        public void DeleteCacheFile(FileInfo_ fileInfo, EMediaType asfType, CompareDuplicateCache compareCache)
        {
            List<FileInfo_> arrList = GetCacheList(fileInfo, compareCache, asfType, true);
            if (arrList != null)
            {
                string filePath = string.Empty;
                if (compareCache == CompareDuplicateCache.PUOID)
                {
                    filePath = fileInfo.PUOID;
                }
                else if (compareCache == CompareDuplicateCache.Path)
                {
                    filePath = fileInfo.Path;
                }
                else
                {
                    filePath = fileInfo.SourcePath;
                }
                DeleteFileInCache(arrList, filePath, compareCache);
            }
        }

        /// <summary>
        /// Per-file delete event. The caller gets a Progress callback. Only on success are the
        /// caches updated and the FileEvent listeners told.
        /// </summary>
        private void fileJob_Deleted(object sender, Kies.Common.DeviceServiceLib.Interface.FileService.FileEventArgs e)
        {
            Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_ fileJob = sender as Kies.Common.DeviceServiceLib.Interface.FileService.IFileJob_;
            FileInfo_ fileInfo = new FileInfo_(fileJob.SrcConnection, e.File.FullName, e.File.PUOID, e.File.ObjectID, e.File.Size, e.File.CreatedTime, e.File.ModifiedTime, e.File.IsDirectory);
            if (fileJob.TemporaryDic.ContainsKey("callback"))
            {
                ExecCallback callback = fileJob.TemporaryDic["callback"] as ExecCallback;
                if (callback != null)
                {
                    Kies.Interface.Device.CallError error = e.JobInfo.Error == Kies.Interface.Device.DeviceJobError.Success ? Kies.Interface.Device.CallError.None : Kies.Interface.Device.CallError.Unknown;
                    Kies.Interface.Device.CallStatus status = Kies.Interface.Device.CallStatus.Progress;
                    ITaskProvider provider = null;
                    if (fileJob.TemporaryDic.ContainsKey("provider"))
                    {
                        provider = fileJob.TemporaryDic["provider"] as ITaskProvider;
                    }
                    callback(new CallbackInfo(error, status, e.JobInfo.ErrorMessage, 0, 0, fileInfo, provider));    
                }
            }
            // The cache and the listeners are touched only when the device reported success. A
            // failed delete is reported only through the Progress callback.
            if (e.JobInfo.Error == Kies.Interface.Device.DeviceJobError.Success)
            {
                //asf files may be cached as music or as video, so both caches are cleaned.
                if (Path.GetExtension(fileInfo.Path).ToLower().Equals(".asf"))
                {
                    DeleteCacheFile(fileInfo, EMediaType.Music, CompareDuplicateCache.Path);
                    DeleteCacheFile(fileInfo, EMediaType.Video, CompareDuplicateCache.Path);
                } else
                    DeleteCacheFile(fileInfo, EMediaType._NONE, CompareDuplicateCache.Path);

                // Listeners get the FileInfo_ built from the event, bound to the job's source
                // connection.
                if (FileEvent != null)
                {
                    FileEvent(this, new FileServiceEventArgs(EventMode.EVENTMODE_DELETE, fileInfo));
                }
            }
        }
        /// <summary>
        /// Removes the first entry whose chosen key equals filePath, ignoring case. SourcePath and
        /// Path select those fields; any other compareCache compares PUOID. Only one entry is
        /// removed per call.
        /// </summary>
        private void DeleteFileInCache(List<FileInfo_> list, string filePath, CompareDuplicateCache compareCache)
        {
            string tempPath = string.Empty;
            lock (list)
            {
                foreach (FileInfo_ file in list)
                {
                    if (compareCache == CompareDuplicateCache.SourcePath)
                    {
                        tempPath = file.SourcePath;
                    }
                    else if (compareCache == CompareDuplicateCache.Path)
                    {
                        tempPath = file.Path;
                    }
                    else
                    {
                        tempPath = file.PUOID;
                    }
                    if (tempPath.ToLowerInvariant() == filePath.ToLowerInvariant())
                    {
                        list.Remove(file);
                        // Breaking right after Remove is required, because continuing a foreach
                        // over a list changed during the loop throws on the next step.
                        break;
                    }
                }
            }
        }

    }
}
