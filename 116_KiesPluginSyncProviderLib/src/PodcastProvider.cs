/*
 * Syncs podcast episodes between the PC and a connected device in one of three modes: device-bound
 * one-way, PC-bound one-way, or two-way. FileSyncCheck loads channel data, fills
 * m_FileSyncTransferData.DELETE and UPDATE by comparing the device list, the PC list and the saved
 * metadata lists, and then adds channel XML files to those lists. The EnQueue overrides turn the
 * two lists into jobs, and UpdateSyncCallback with CallBackCreate fills in each transferred entry
 * in turn through the shared UpdateFileCount index. MetaDataSerialize then writes the merged
 * metadata files. Episodes on the two sides are paired by the episode URL read from channel data,
 * and the pairing is kept in each FileObject's Tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Sync;
using Kies.Locale.Resources;
using Microsoft.Win32;

namespace Kies.Plugin.SyncProviderLib {
    public class PodcastProvider : PCFileProvider {
        /// <summary>
        /// Upper limit on PodcastTitle in every PostItemInfo built here. A title longer than 50
        /// characters keeps only its first 50, so a 62-character channel title is cut to characters
        /// 0 to 49.
        /// </summary>
        public const int MaxPathNameLength = 50;

        //fields
        private List<FileObject> _PodCastChannelList = new List<FileObject>();
        /// <summary>
        /// Chooses the branch taken in almost every method. It stays TwoWaySync unless the second
        /// constructor sets another value.
        /// </summary>
        public PodcastSyncType _PodCastSyncType = PodcastSyncType.TwoWaySync;

        /// <summary>
        /// Channel XML FileObjects found by GetChannelFileList or GetChannelFileList_PC. The field
        /// stays null when no channel file was found, and MetaDataSerialize treats null as the case
        /// where there are no channel files to strip from UPDATE.
        /// </summary>
        private List<FileObject> m_PodcastFileList;
        /// <summary>
        /// Channel list returned by m_DeviceHelper.GetPodcastChannelData. FileSyncCheck loads it in
        /// every mode. Channels in it are found by comparing ConvertAvailableFileName(Title) with a
        /// folder-derived channel title.
        /// </summary>
        private List<ChannelObject> m_ChannelData;
        /// <summary>
        /// Channels parsed from the .xml files in the device listing. FileSyncCheck fills this only
        /// in OneWaySync_PC and TwoWaySync, so it stays null in OneWaySync_Device.
        /// </summary>
        private List<ChannelObject> m_ChannelData_Device;

        /// <summary>
        /// Paths whose PodcastDB.AddItem call returned false in CallBackCreate.
        /// CollectSerializeData leaves UPDATE entries with one of these FilePath values out of the
        /// two-way metadata.
        /// </summary>
        private List<string> _failedToRegisterDBList = new List<string>();
        /// <summary>
        /// Per-device folder holding cached copies of channel XML files. GetDeviceChannelXml reads
        /// a cached copy before it asks the device, and the finalizer deletes the folder.
        /// </summary>
        private string _localPathInDeviceXml = string.Empty;
        /// <summary>
        /// Files found on both sides by a matching episode URL. Each one's Tag is set to that URL,
        /// and the merge steps use the Tag to copy the other side's fields onto the partner entry.
        /// </summary>
        private List<FileObject> _fileObjectDuplicate = new List<FileObject>();
        /// <summary>
        /// Channel titles appended by CheckAvailableMemory, one for each update item it checks. It
        /// is cleared at the start of SetUpdateListForCheckAvailableMemory.
        /// </summary>
        private List<string> _addChannelData = new List<string>();
        /// <summary>
        /// Entries whose channel could not be resolved. FileObjectListToChannelList_PC clears it
        /// and fills it, and DeviceFileListMerge adds to it without clearing. Removal happens after
        /// the loops because a List cannot change while it is being enumerated.
        /// </summary>
        private List<FileObject> _excludeItem = new List<FileObject>();
        /// <summary>
        /// When true, the external volume is the listing and transfer target and the internal
        /// volume is the fallback. It is public and independent of the constructor's
        /// _isPathExternal argument, which only picks the metadata file name.
        /// </summary>
        public bool _isTargetPathExternal = false;

        //constructor
        public PodcastProvider(IDeviceHelper device, IPluginHost pluginhost, Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo> connInfo, SyncJob job, int deviceID)
            : base(device, pluginhost, connInfo, deviceID) {
            // LogType is assigned first because the DebugPrint call on the next line passes it as
            // the log category.
            LogType = SYNC_TYPE.Multimedia_PodCast;

            SyncHelper.DebugPrint(" =====> Sync Start", LogType);
            CurrentMediaType = EMediaType.kEMediaType_Podcast;
            // The job and its provider are kept in m_SyncInfo. Every FileSyncProvider_Aborted call
            // in this class passes m_SyncInfo.TaskProvider.
            m_SyncInfo.SyncJob = job;
            m_SyncInfo.TaskProvider = job.provider;

            // Cache folder under the roaming application-data folder, named from the model name
            // and device ID. For example, model "X1" with ID 3 ends in "Podcast\X1_3".
            // Directory.CreateDirectory does nothing when the folder already exists.
            _localPathInDeviceXml = string.Format(@"{0}\Quavilor\Kies\TempFiles\Podcast\{1}_{2}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), device.Device.ModelName, deviceID.ToString());
            Directory.CreateDirectory(_localPathInDeviceXml);
        }
        public PodcastProvider(IDeviceHelper device, IPluginHost pluginhost, Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo> connInfo, SyncJob job, int deviceID, PodcastSyncType podcastSyncType, bool _isPathExternal)
            : this(device, pluginhost, connInfo, job, deviceID) {
            // The external flag only selects the device-side metadata file, Podcast_External.xml
            // or Podcast.xml. The PC-side file is always Podcast_PC.xml in the same folder.
            _PodCastSyncType = podcastSyncType;
            if (_isPathExternal)
                m_SyncInfo.MetaDataPath = m_MetaDataPath + "Podcast_External.xml";
            else
                m_SyncInfo.MetaDataPath = m_MetaDataPath + "Podcast.xml";

            m_SyncInfo.MetaDataPath_PC = m_MetaDataPath + "Podcast_PC.xml";
        }
        /// <summary>
        /// Removes the channel XML cache folder when the object is finalized. The exception is
        /// caught and logged because an exception that escapes a .NET finalizer ends the process.
        /// </summary>
        ~PodcastProvider() {
            try {
                if (Directory.Exists(_localPathInDeviceXml)) {
                    Directory.Delete(_localPathInDeviceXml, true);
                }
            }
            catch (Exception e) {
                Log("~PodcastProvider error: " + e.Message);
            }
        }

        /// <summary>
        /// Supplies the base class with the podcast filter, the content type, the per-connection
        /// device default folders and the PC default podcast folder.
        /// </summary>
        protected override PCFileBaseInfo.FileSyncBaseInfo SetFileSyncInfo() {
            return new PCFileBaseInfo.FileSyncBaseInfo {
                Filter = PCFileFilter.Podcast,
                ContentsType = EContentsType.kEContentsType_PodCast,
                DefaultPath = GetDeviceDefualtPath(),
                LocalDefaultPath = m_PluginHost.EnvironVar.DefaultPodcastFolder
            };
        }

        /// <summary>
        /// Builds one normalized default folder per connection. For example, "/Podcast" becomes
        /// "/Podcast\" and then "\Podcast\". "Podcast\" becomes "Podcast\\" and is collapsed back
        /// to "Podcast\". The result always ends in exactly one backslash.
        /// </summary>
        protected override Dictionary<FileSyncConnectionOrder, string> GetDeviceDefualtPath() {
            Dictionary<FileSyncConnectionOrder, string> devicePath = new Dictionary<FileSyncConnectionOrder, string>();
            foreach (KeyValuePair<FileSyncConnectionOrder, IDeviceConnectionInfo> iter in m_ConnInfoDict) {
                string defaultPath = m_DeviceHelper.GetDefaultFolderFromMediaType(m_ConnInfoDict[iter.Key], EMediaType.kEMediaType_Podcast, m_ConnInfoDict[iter.Key].VolumeInfo);
                Log(string.Format("key: {0}, value: {1}, default: {2}", iter.Key.ToString(), iter.Value.VolumeInfo.ToString(), defaultPath));
                // A connection whose default folder comes back empty is left out of the dictionary
                // entirely.
                if (!string.IsNullOrEmpty(defaultPath))
                    devicePath.Add(iter.Key, (defaultPath + "\\").Replace('/', '\\').Replace(@"\\", @"\"));
            }
            return devicePath;
        }

        /// <summary>
        /// Maps a progress stage to a localized message that contains the device name. Any flag
        /// without a case returns an empty string.
        /// </summary>
        protected override string GetProgressMessage(FileSyncProgressMessage flag) {
            switch (flag) {
                case FileSyncProgressMessage.Ready:
                    return string.Format(Res.MSG_SyncReady, m_DeviceHelper.DeviceName, "Podcast");
                case FileSyncProgressMessage.Syncing:
                    return string.Format(Res.MSG_SyncPodcastDevice, m_DeviceHelper.DeviceName);
                case FileSyncProgressMessage.Complete:
                    return string.Format(Res.MSG_CompleteSyncPodcastDevice, m_DeviceHelper.DeviceName);
                case FileSyncProgressMessage.Canceled:
                    return string.Format(Res.MSG_CancelSyncPodcastDevice, m_DeviceHelper.DeviceName);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns true when there is no connection dictionary or the First connection is not
        /// external. Callers pair it with _isTargetPathExternal: the First connection is used when
        /// its volume type matches the target, otherwise the Second. For example, an external
        /// target with an internal First connection selects Second.
        /// </summary>
        private bool IsFirstConnInternal() {
            if (m_ConnInfoDict == null)
                return true;

            if (m_ConnInfoDict[FileSyncConnectionOrder.First].VolumeInfo == VolumeInfo.kExternal)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Lists files only on the connection whose volume matches the target. The internal volume
        /// is listed when _isTargetPathExternal is false, the external one when it is true. Each
        /// listing reports back through DeviceFileListCallback.
        /// </summary>
        protected override void GetDeviceFileList() {
            SyncHelper.DebugPrint(" =====> Device ListAllFiles_GetDeviceFileList", LogType);
            foreach (KeyValuePair<FileSyncConnectionOrder, IDeviceConnectionInfo> iter in m_ConnInfoDict) {
                if ((_isTargetPathExternal && iter.Value.VolumeInfo == VolumeInfo.kExternal) || (!_isTargetPathExternal && iter.Value.VolumeInfo == VolumeInfo.kInternal)) {
                    m_DeviceHelper.ListAllFiles(iter.Value, m_SyncInfo.DefaultPath[iter.Key], ListingOption.kGetOption_MultimediaPodcastHasPostData, DeviceFileListCallback);
                }
            }
        }

        /// <summary>
        /// Channel data must be loaded before FileSyncCheck_List runs, because URL matching in the
        /// update checks reads m_ChannelData. FileSyncCheck_Channel must run after it, because it
        /// reads the DELETE and UPDATE lists that FileSyncCheck_List builds.
        /// </summary>
        protected override void FileSyncCheck() {
            Log("GetPodcastChannelData s");
            if (_PodCastSyncType == PodcastSyncType.OneWaySync_Device) {
                m_ChannelData = m_DeviceHelper.GetPodcastChannelData();
            }
            else if (_PodCastSyncType == PodcastSyncType.OneWaySync_PC) {
                Log("1. GetPodcastChannelData");
                m_ChannelData = m_DeviceHelper.GetPodcastChannelData();
                Log("2. GetDevicePodcastChannelData");
                m_ChannelData_Device = GetDevicePodcastChannelData();
            }
            else {
                Log("1. MetaDataDeserialize");
                // Only the two-way mode reads the PC-side metadata file. CheckUpdateList_TwoWay
                // and CollectSerializeData use MetaFileList_PC.
                m_FileSyncBaseData.MetaFileList_PC = MetaDataDeserialize(m_SyncInfo.MetaDataPath_PC);
                Log("2. GetPodcastChannelData");
                m_ChannelData = m_DeviceHelper.GetPodcastChannelData();
                Log("3. GetDevicePodcastChannelData");
                m_ChannelData_Device = GetDevicePodcastChannelData();
            }
            Log("GetPodcastChannelData e");

            // Failure and channel lists from a previous run are reset so that they cannot leak
            // into this run's results.
            _failedToRegisterDBList.Clear();
            _PodCastChannelList.Clear();
            FileSyncCheck_List();
            FileSyncCheck_Channel();
        }

        /// <summary>
        /// Turns every device entry whose extension is .xml (compared case-insensitively) into a
        /// ChannelObject. When the channel XML cannot be found, an empty ChannelObject is still
        /// added.
        /// </summary>
        private List<ChannelObject> GetDevicePodcastChannelData() {
            List<ChannelObject> retvals = new List<ChannelObject>();

            foreach (FileObject dev in m_FileSyncBaseData.DeviceFileList) {
                if (Path.GetExtension(dev.FileName).ToLowerInvariant() == ".xml") {
                    Log("xml fileName: " + dev.FileName);
                    retvals.Add(GetChannelObjectforDevicePodcast(dev));
                }
            }

            return retvals;
        }

        /// <summary>
        /// Builds the device-bound update list. The first sync is handled separately, and the
        /// remaining cases are split by device platform.
        /// </summary>
        protected override List<FileObject> CheckUpdateList() {
            SyncHelper.DebugPrint(" =====> ChkUpdLst", LogType);
            List<FileObject> updateObjList = new List<FileObject>();
            // This is the progress denominator shared by both loops of the helper, computed as PC
            // files plus metadata entries.
            int updateTotal = m_FileSyncBaseData.LocalFileList.Count + m_FileSyncBaseData.MetaFileList.Count;

            // An empty metadata list means no earlier sync record exists. Every PC file is then
            // paired with the device by URL instead of by the metadata comparers.
            if (m_FileSyncBaseData.MetaFileList.Count == 0) {
                return AddUpdateFromLocal();
            }

            // The platform string is lowercased and its spaces become underscores before it is
            // compared with the windows_mobile enum name. For example, "Windows Mobile" becomes
            // "windows_mobile".
            if (m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace(" ", "_") == PCFileBaseInfo.FileSyncDevicePlatform.windows_mobile.ToString())
                updateObjList = AddUpdateFromLocalWM(updateTotal);
            else
                updateObjList = AddUpdateFromLocalExceptMeta(updateTotal);

            return updateObjList;
        }

        /// <summary>
        /// Two passes share one counter for progress between 30 and 50. In the first pass, PC files
        /// not in metadata are queued unless a device file carries the same episode URL. In the
        /// second pass, metadata entries that are gone from the device, are not pending delete and
        /// are still on the PC are queued again.
        /// </summary>
        private List<FileObject> AddUpdateFromLocalExceptMeta(int updateTotal) {
            PCFileBaseInfo.DeviceFileComparer deviceFileComparer = new PCFileBaseInfo.DeviceFileComparer();
            PCFileBaseInfo.PCFileComparer pcFileComparer = new PCFileBaseInfo.PCFileComparer();

            List<FileObject> updateObjList = new List<FileObject>();
            int nCount = 0;

            foreach (FileObject local in m_FileSyncBaseData.LocalFileList) {
                if (!m_FileSyncBaseData.MetaFileList.Contains(local, pcFileComparer)) {
                    //device에 설치되어있지 않은 local file
                    string url = GetUrlforPCDatas(local);

                    FileObject findDeviceObj = null;
                    foreach (FileObject dev in m_FileSyncBaseData.DeviceFileList) {
                        // The URL match stops at the first device file that matches. An empty URL
                        // on both sides also counts as a match.
                        if (url == GetUrlforDevicePodcast(dev)) {
                            findDeviceObj = dev;
                            findDeviceObj.Tag = url;
                            break;
                        }
                    }

                    if (findDeviceObj == null) {
                        updateObjList.Add(local);
                    }
                    else {
                        // A device file that already holds this episode is not transferred. It is
                        // kept as a duplicate, with Tag set to the URL, so that MetaDataMerge can
                        // link it to the PC file.
                        _fileObjectDuplicate.Add(findDeviceObj);
                    }
                }

                // Progress example: with updateTotal 10 and nCount 5, the value is 30 + (int)(0.5
                // * 20) = 40. When PreProgress returns false, the partial list is returned at
                // once.
                if (!PreProgress(30 + (int)((double)((double)nCount++ / (double)updateTotal) * 20))) {
                    return updateObjList;
                }
            }

            foreach (FileObject meta in m_FileSyncBaseData.MetaFileList) {
                if (!m_FileSyncBaseData.DeviceFileList.Contains(meta, deviceFileComparer) &&
                    !m_FileSyncTransferData.DELETE.Contains(meta, pcFileComparer) &&
                    m_FileSyncBaseData.LocalFileList.Contains(meta, pcFileComparer)) {
                    //local에 있는데 device에 없고, meta에는 있고, local에 있는 것
                    updateObjList.Add(meta);
                }
                if (!PreProgress(30 + (int)((double)((double)nCount++ / (double)updateTotal) * 20))) {
                    return updateObjList;
                }
            }

            return updateObjList;
        }

        /// <summary>
        /// Same two passes as AddUpdateFromLocalExceptMeta, but using the _VM comparers and with no
        /// URL matching. Every PC file missing from metadata is queued, so no duplicates are
        /// recorded here.
        /// </summary>
        private List<FileObject> AddUpdateFromLocalWM(int updateTotal) {
            int nCount = 0;

            PCFileBaseInfo.DeviceFileComparer_VM deviceFileComparer = new PCFileBaseInfo.DeviceFileComparer_VM();
            PCFileBaseInfo.PCFileComparer_VM pcFileComparer = new PCFileBaseInfo.PCFileComparer_VM();

            List<FileObject> updateObjList = new List<FileObject>();

            foreach (FileObject local in m_FileSyncBaseData.LocalFileList) {
                if (!m_FileSyncBaseData.MetaFileList.Contains(local, pcFileComparer)) {
                    //device에 설치되어있지 않은 local file
                    updateObjList.Add(local);
                }
                if (!PreProgress(30 + (int)((double)((double)nCount++ / (double)updateTotal) * 20))) {
                    return updateObjList;
                }
            }

            foreach (FileObject meta in m_FileSyncBaseData.MetaFileList) {
                if (!m_FileSyncBaseData.DeviceFileList.Contains(meta, deviceFileComparer) &&
                    !m_FileSyncTransferData.DELETE.Contains(meta, pcFileComparer) &&
                    m_FileSyncBaseData.LocalFileList.Contains(meta, pcFileComparer)) {
                    //local에 있는데 device에 없고, meta에는 있고, local에 있는 것
                    updateObjList.Add(meta);
                }
                if (!PreProgress(30 + (int)((double)((double)nCount++ / (double)updateTotal) * 20))) {
                    return updateObjList;
                }
            }

            return updateObjList;
        }

        /// <summary>
        /// First-sync path. Each PC file is either queued or recorded as a duplicate by episode
        /// URL. This path reports no progress.
        /// </summary>
        private List<FileObject> AddUpdateFromLocal() {
            List<FileObject> updateObjList = new List<FileObject>();

            foreach (FileObject local in m_FileSyncBaseData.LocalFileList) {
                //device에 설치되어있지 않은 local file
                string url = GetUrlforPCDatas(local);

                FileObject findDeviceObj = null;
                foreach (FileObject dev in m_FileSyncBaseData.DeviceFileList) {
                    if (url == GetUrlforDevicePodcast(dev)) {
                        findDeviceObj = dev;
                        findDeviceObj.Tag = url;
                        break;
                    }
                }

                if (findDeviceObj == null) {
                    updateObjList.Add(local);
                }
                else {
                    _fileObjectDuplicate.Add(findDeviceObj);
                }
            }

            return updateObjList;
        }

        /// <summary>
        /// After the base merge, each PC file whose URL matches a duplicate's Tag takes that
        /// duplicate's device-side name, path, size, volume and PUOID. The metadata then records
        /// the pair as already synced.
        /// </summary>
        protected override void MetaDataMerge() {
            base.MetaDataMerge();

            try {
                if (_fileObjectDuplicate != null && _fileObjectDuplicate.Count > 0) {
                    foreach (FileObject local in m_FileSyncBaseData.LocalFileList) {
                        // GetUrlforPCDatas is evaluated again for each duplicate being compared,
                        // so the match uses the same URL rule that created the duplicate.
                        FileObject dup = _fileObjectDuplicate.Find(p => p.Tag == GetUrlforPCDatas(local));
                        if (!ReferenceEquals(dup, null)) {
                            local.DeviceFileInfo = dup.DeviceFileInfo;
                            local.DeviceFilePath = dup.DeviceFilePath;
                            local.DeviceFileName = dup.DeviceFileName;
                            local.DeviceFileSize = dup.DeviceFileSize;
                            local.DevicePUOID = dup.DevicePUOID;

                            // For every content type other than MyDocument, Tag is rewritten to
                            // the PC file's episode URL so that it keeps the value used for
                            // pairing.
                            if (m_SyncInfo.ContentsType != EContentsType.kEContentsType_MyDocument) {
                                local.Tag = GetUrlforPCDatas(local);
                            }
                        }
                    }
                }
            }
            catch (Exception e) {
                Log("MetaDataMerge error: " + e.Message);
                // A merge failure aborts the whole task instead of writing partly merged metadata.
                FileSyncProvider_Aborted(m_SyncInfo.TaskProvider);
            }
        }

        /// <summary>
        /// The channel title is the converted name of the folder that holds DeviceFilePath, and the
        /// full path is used if that name is empty. Tag is the default URL. When a channel with
        /// that converted title exists, the post is looked up by file name without extension. A
        /// failed lookup yields an empty URL even if Tag had a value.
        /// </summary>
        private string GetUrlforPCDatas(FileObject item) {
            string channelTitle = ConvertAvailableFileName(Path.GetFileName(Path.GetDirectoryName(item.DeviceFilePath)));
            if (string.IsNullOrEmpty(channelTitle)) {
                channelTitle = ConvertAvailableFileName(item.DeviceFilePath);
            }

            string url = item.Tag;
            if (m_ChannelData.Find(p => ConvertAvailableFileName(p.Title) == channelTitle) != null) {
                url = FindChannelObjectType(m_ChannelData, item, channelTitle, ChannelObjectFindType.Url);
            }

            return url;
        }

        /// <summary>
        /// Loads the channel XML for the file's folder and returns the Url child of the first Post
        /// whose FilePath child equals DeviceFileName. The result is empty when the XML is missing
        /// or no Post matches.
        /// </summary>
        private string GetUrlforDevicePodcast(FileObject devFile) {
            string strUrl = string.Empty;

            XmlElement deviceChannel = GetDeviceChannelXml(devFile.DeviceFilePath);
            if (deviceChannel == null) {
                Log("deviceChannel is null: " + devFile.DeviceFilePath);
                return strUrl;
            }

            foreach (XmlNode post in deviceChannel.ChildNodes) {
                if (post.Name == "Post" && post["FilePath"] != null && post["FilePath"].InnerText == devFile.DeviceFileName) {
                    XmlNode url = post["Url"];
                    if (!ReferenceEquals(url, null)) {
                        strUrl = url.InnerText;
                        break;
                    }
                }
            }

            return strUrl;
        }

        /// <summary>
        /// Parses the channel XML that belongs to a device file's folder into a ChannelObject. A
        /// missing XML file yields an empty object.
        /// </summary>
        private ChannelObject GetChannelObjectforDevicePodcast(FileObject devFile) {
            Log("GetDeviceChannelXml s");
            XmlElement deviceChannel = GetDeviceChannelXml(devFile.DeviceFilePath);
            Log(string.Format("GetDeviceChannelXml e_channel Path: {0}, localPath: {1}", devFile.DeviceFilePath, devFile.LocalFilePath));
            return GetChannelObjFromDeviceChanndel(deviceChannel);
        }

        /// <summary>
        /// The channel XML is named after the folder of path plus ".xml". A cached copy is used
        /// first. Otherwise the file is looked up on the connection matching the target volume,
        /// copied into the cache and loaded. The method returns the root "channel" element, or null
        /// when the lookup finds nothing.
        /// </summary>
        private XmlElement GetDeviceChannelXml(string path) {
            XmlDocument document = new XmlDocument();
            string str_External = @"\External Memory";

            #region modify as volumeInfo
            // For MTP and UMS connections, the "\External Memory" prefix is added when the First
            // connection is external and the path lacks it. It is removed otherwise. For example,
            // "\Podcast\Show\ep.mp3" becomes "\External Memory\Podcast\Show\ep.mp3".
            if (m_DeviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.kMTP ||
                m_DeviceHelper.Device.DeviceConnectionMode == DeviceConnectMode.kUMS) {
                int nPost = path.IndexOf(str_External);
                if (m_ConnInfoDict[FileSyncConnectionOrder.First].VolumeInfo == VolumeInfo.kExternal) {
                    if (nPost < 0)
                        path = str_External + path;
                }
                else {
                    if (nPost > -1)
                        path = path.Replace(str_External, "");
                }
            }
            #endregion

            // Example: the path "\Podcast\Show\ep.mp3" gives the folder name "Show" and the XML
            // name "Show.xml".
            string strfileName = System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(path)) + ".xml";
            string findChannelXml = string.Empty;
            string LocalPathChannelXML = _localPathInDeviceXml + "\\" + strfileName;

            if (File.Exists(LocalPathChannelXML)) {
                findChannelXml = LocalPathChannelXML;
            }
            else {
                // The two conditions are complementary. First is queried when the target volume
                // type equals First's volume type, and Second otherwise.
                if ((!_isTargetPathExternal && IsFirstConnInternal()) || (_isTargetPathExternal && !IsFirstConnInternal()))
                    findChannelXml = m_DeviceHelper.IsExistFileInDevice(m_ConnInfoDict[FileSyncConnectionOrder.First], Path.GetDirectoryName(path), strfileName, true, true);
                else if ((_isTargetPathExternal && IsFirstConnInternal()) || (!_isTargetPathExternal && !IsFirstConnInternal()))
                    findChannelXml = m_DeviceHelper.IsExistFileInDevice(m_ConnInfoDict[FileSyncConnectionOrder.Second], Path.GetDirectoryName(path), strfileName, true, true);

                if (string.IsNullOrEmpty(findChannelXml)) {
                    Log("IsExistFileInDevice return null_s");

                    Log("path: " + path);
                    Log("sourcePath: " + Path.GetDirectoryName(path));
                    Log("_fileName: " + System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(path)) + ".xml");

                    Log("IsExistFileInDevice return null_e");
                    return null;
                }

                // The copy into the cache lets later lookups for the same channel skip the device
                // query. A failed copy is only logged, and the document is still loaded from
                // findChannelXml.
                if (File.Exists(findChannelXml)) {
                    try {
                        if (!Directory.Exists(_localPathInDeviceXml)) {
                            Directory.CreateDirectory(_localPathInDeviceXml);
                        }
                        File.Copy(findChannelXml, string.Format(@"{0}\{1}", _localPathInDeviceXml, Path.GetFileName(findChannelXml)), true);
                    }
                    catch (Exception e) {
                        Log("file copy error: " + e.Message);
                    }
                }
                else {
                    Log("File not exists in device: " + findChannelXml);
                }
            }

            // The document is loaded from the cache path or from the path the device helper
            // returned. Its root must be named "channel", or the method returns null.
            document.Load(findChannelXml);
            XmlElement channel = document["channel"];

            return channel;
        }

        /// <summary>
        /// Maps known child element names to ChannelObject fields and ignores unknown ones. On a
        /// parse error, the object built so far is returned.
        /// </summary>
        private ChannelObject GetChannelObjFromDeviceChanndel(XmlElement channel) {
            Log("GetChannelObjFromDeviceChanndel s");

            ChannelObject retval = new ChannelObject();

            if (channel == null) {
                Log("channel is null");
                return retval;
            }
            if (channel.ChildNodes == null) {
                Log("channel ChildNodes is null");
                return retval;
            }

            try {
                foreach (XmlNode node in channel.ChildNodes) {
                    switch (node.Name) {
                        // Each Post node is converted twice, once for the null test and once for
                        // the add. A Post with a missing required element returns null and is
                        // skipped.
                        case "Post":
                            if (ConvertNodeDataToPostOjbect(node, retval.ChannelURL) != null)
                                retval.Post.Add(ConvertNodeDataToPostOjbect(node, retval.ChannelURL));
                            break;
                        // Posts read before the ChannelURL element receive a PostGuid without the
                        // channel URL prefix, because retval.ChannelURL is still null at that
                        // point.
                        case "ChannelURL":
                            retval.ChannelURL = node.InnerText;
                            break;
                        case "Title":
                            retval.Title = node.InnerText;
                            break;
                        case "SubTitle":
                            retval.SubTitle = node.InnerText;
                            break;
                        case "Description":
                            retval.Description = node.InnerText;
                            break;
                        case "Author":
                            retval.Author = node.InnerText;
                            break;
                        case "Summary":
                            retval.Summary = node.InnerText;
                            break;
                        case "Link":
                            retval.Link = node.InnerText;
                            break;
                        case "Guid":
                            retval.Guid = node.InnerText;
                            break;
                        case "LastBuildDate":
                            retval.LastBuildDate = node.InnerText;
                            break;
                        case "LastUpdateDate":
                            retval.LastUpdateDate = node.InnerText;
                            break;
                        case "WebMaster":
                            retval.WebMaster = node.InnerText;
                            break;
                        case "ImageURL":
                            retval.ImageURL = node.InnerText;
                            break;
                        case "Category":
                            retval.Category = node.InnerText;
                            break;
                    }
                }
            }
            catch (Exception e) {
                Log("GetChannelObjFromDeviceChanndel error: " + e.Message);
            }

            Log("GetChannelObjFromDeviceChanndel e");
            return retval;
        }

        /// <summary>
        /// Every listed child element except DownloadDate is required. A missing one throws a
        /// NullReferenceException that is caught and logged, and the method then returns null.
        /// </summary>
        private PostObject ConvertNodeDataToPostOjbect(XmlNode node, string channelURL) {
            PostObject post = new PostObject();
            try {
                post.Title = node["Title"].InnerText;
                post.SubTitle = node["SubTitle"].InnerText;
                post.Description = node["Description"].InnerText;
                post.Author = node["Author"].InnerText;
                post.Summary = node["Summary"].InnerText;
                post.Link = node["Link"].InnerText;
                post.Guid = node["Guid"].InnerText;
                post.PublishDate = node["PublishDate"].InnerText;

                if (node["DownloadDate"] != null)
                    post.DownloadDate = node["DownloadDate"].InnerText;

                post.Rating = node["Rating"].InnerText;
                post.Duration = node["Duration"].InnerText;
                post.Url = node["Url"].InnerText;
                post.Length = node["Length"].InnerText;
                post.FilePath = node["FilePath"].InnerText;
                post.DetailMediaTypeString = node["DetailMediaTypeString"].InnerText;
                post.DRMProperty = node["DRMProperty"].InnerText;
                post.BitRate = node["BitRate"].InnerText;
                post.SamplingRate = node["SamplingRate"].InnerText;
                post.AudioCodec = node["AudioCodec"].InnerText;
                post.VideoCodec = node["VideoCodec"].InnerText;

                // PostGuid is the channel URL followed by the first non-empty identifier: Guid if
                // it is present, otherwise Url, otherwise Link. For example, channel "feedA" with
                // Guid "g1" gives "feedAg1".
                string guid = string.Empty;
                if (channelURL != null) {
                    guid = guid + channelURL;
                }
                if (!string.IsNullOrEmpty(post.Guid)) {
                    guid = guid + post.Guid;
                }
                else if (post.Url != null) {
                    guid = guid + post.Url;
                }
                else if (post.Link != null) {
                    guid = guid + post.Link;
                }

                post.PostGuid = guid;
            }
            catch (Exception e) {
                Log("ConvertNodeDataToPostOjbect Error: " + e.Message);
                post = null;
            }

            return post;
        }

        /// <summary>
        /// Runs the channel-file step for the sync direction. Two-way runs both steps, device side
        /// first.
        /// </summary>
        private void FileSyncCheck_Channel() {
            if (_PodCastSyncType == PodcastSyncType.OneWaySync_Device) {
                GetChannelFileList();
            }
            else if (_PodCastSyncType == PodcastSyncType.OneWaySync_PC) {
                GetChannelFileList_PC();
            }
            else {
                GetChannelFileList();
                GetChannelFileList_PC();
            }
        }

        private void InitPostInfo() {
            PCFileBaseInfo.DeviceFileComparer deviceFileComparer = new PCFileBaseInfo.DeviceFileComparer();
            XmlDocument document = new XmlDocument();

            Dictionary<string, XmlNode> devicePostList = new Dictionary<string, XmlNode>();
            // Only device entries with a .xml name are read. Each one is fetched through the First
            // connection whatever its volume.
            List<FileObject> newDeviceFileList = new List<FileObject>(m_FileSyncBaseData.DeviceFileList.FindAll(p => Path.GetExtension(p.DeviceFileName.ToLowerInvariant()) == ".xml"));
            foreach (FileObject fileobj in newDeviceFileList) {
                string findChannelXml = m_DeviceHelper.IsExistFileInDevice(m_ConnInfoDict[FileSyncConnectionOrder.First], System.IO.Path.GetDirectoryName(fileobj.DeviceFilePath), fileobj.DeviceFileName, true, true);
                document.Load(findChannelXml);
                XmlElement deviceChannel = document["channel"];

                foreach (XmlNode node in deviceChannel.ChildNodes) {
                    if (node.Name == "Post") {
                        XmlNode subscribedFrom = node["subscribedFrom"];
                        // A post is recorded only once per key, and its channel XML key is added
                        // the first time a handset post is found in that file.
                        if (!ReferenceEquals(subscribedFrom, null) && !devicePostList.Keys.Contains(System.IO.Path.GetDirectoryName(fileobj.DeviceFilePath) + @"\" + node["FilePath"].InnerText) && subscribedFrom.InnerText.ToLowerInvariant().Equals("handset") == true) {
                            if (!devicePostList.Keys.Contains(System.IO.Path.GetDirectoryName(fileobj.DeviceFilePath) + @"\" + System.IO.Path.GetFileName(fileobj.DeviceFilePath))) {
                                devicePostList.Add(System.IO.Path.GetDirectoryName(fileobj.DeviceFilePath) + @"\" + System.IO.Path.GetFileName(fileobj.DeviceFilePath), deviceChannel);
                            }
                            devicePostList.Add(System.IO.Path.GetDirectoryName(fileobj.DeviceFilePath) + @"\" + node["FilePath"].InnerText, node);
                            // Handset posts are matched in UPDATE by file name and by the channel
                            // Title element stored in DeviceFilePath.
                            m_FileSyncTransferData.UPDATE.RemoveAll(p => p.FileName == node["FilePath"].InnerText && p.DeviceFilePath == deviceChannel["Title"].InnerText);
                        }
                    }
                    else if (node.Name == "subscribedFrom") {
                        if (!devicePostList.Keys.Contains(System.IO.Path.GetDirectoryName(fileobj.DeviceFilePath) + @"\" + System.IO.Path.GetFileName(fileobj.DeviceFilePath)) && node.InnerText.ToLowerInvariant().Equals("handset") == true)
                            devicePostList.Add(System.IO.Path.GetDirectoryName(fileobj.DeviceFilePath) + @"\" + System.IO.Path.GetFileName(fileobj.DeviceFilePath), deviceChannel);
                    }
                }

                SyncHelper.DebugPrint(string.Format("HandSet Posts and xml Count is {0}", devicePostList.Count), LogType);
            }

            // Only entries whose path contains "\podcast\" (compared case-insensitively) and that
            // are missing from metadata become delete candidates.
            foreach (FileObject devFile in m_FileSyncBaseData.DeviceFileList.FindAll(p => p.DeviceFilePath.ToLowerInvariant().Contains(@"\podcast\"))) {
                if (!m_FileSyncBaseData.MetaFileList.Contains(devFile, deviceFileComparer)) {
                    if (Path.GetExtension(devFile.DeviceFileName).ToLowerInvariant() == ".xml") {
                        if (SyncChannelIsCheck(devFile)) {
                            continue;
                        }
                    }
                    else if (devFile.DeviceFileInfo != m_ConnInfoDict[FileSyncConnectionOrder.First].VolumeInfo) {
                        continue;
                    }
                    // FilePath is set to the channel folder name because the delete step derives
                    // the device path from it.
                    devFile.FilePath = Path.GetFileName(Path.GetDirectoryName(devFile.DeviceFilePath));
                    m_FileSyncTransferData.DELETE.Add(devFile);
                }
            }

            // Any delete candidate whose "<folder>\<name>" key belongs to a handset entry is
            // dropped again.
            m_FileSyncTransferData.DELETE.RemoveAll(p => devicePostList.Keys.Contains(Path.GetDirectoryName(p.DeviceFilePath) + @"\" + p.DeviceFileName));
            SyncHelper.DebugPrint(string.Format("Delete File Count is {0}", m_FileSyncTransferData.DELETE.Count), LogType);
        }

        /// <summary>
        /// Returns true when a channel XML should be kept. With a metadata entry for its channel
        /// folder on the same volume, it returns true if that volume is First's and false
        /// otherwise. Without such an entry, it returns true if the XML is on a volume other than
        /// First's and false otherwise.
        /// </summary>
        private bool SyncChannelIsCheck(FileObject fileInfo) {
            FileObject metaObj = m_FileSyncBaseData.MetaFileList.Find(p => Path.GetFileName(Path.GetDirectoryName(p.DeviceFilePath)) == Path.GetFileNameWithoutExtension(fileInfo.DeviceFileName) && p.DeviceFileInfo == fileInfo.DeviceFileInfo);

            if (!ReferenceEquals(metaObj, null)) {
                if (metaObj.DeviceFileInfo != m_ConnInfoDict[FileSyncConnectionOrder.First].VolumeInfo) {
                    return false;
                }
                else {
                    return true;
                }
            }
            else {
                if (fileInfo.DeviceFileInfo != m_ConnInfoDict[FileSyncConnectionOrder.First].VolumeInfo) {
                    return true;
                }
                else {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns true when the XML at FilePath\FileName has a "channel" root with at least one
        /// Post child. It returns false on a missing root, no posts or any load error.
        /// </summary>
        private bool NothingPostCheck(FileObject fileInfo) {
            try {
                XmlDocument document = new XmlDocument();
                document.Load(fileInfo.FilePath + @"\" + fileInfo.FileName);
                XmlElement channel = document["channel"];

                if (channel == null)
                    return false;

                foreach (XmlNode node in channel.ChildNodes) {
                    if (node.Name == "Post") {
                        return true;
                    }
                }
            }
            catch (Exception e) {
                SyncHelper.DebugPrint("====> NotingPostCheck Error error Info " + e.Message, LogType);
            }

            return false;
        }

        /// <summary>
        /// Asks the device helper to rebuild channel XML files from this run's delete and update
        /// posts, grouped by channel. It then puts every returned channel file in DELETE. Files
        /// that still hold posts also go into UPDATE, so that they are removed and sent again.
        /// </summary>
        private void GetChannelFileList() {
            List<FileObject> channelFileList = new List<FileObject>();

            Dictionary<string, List<PostItemInfo>> mergedataList = FileObjectListToChannelList();
            // When no post changes were gathered, no channel file is touched.
            if (mergedataList.Count == 0)
                return;

            List<string> devicePodcastChannelList = new List<string>();
            SyncHelper.DebugPrint(" =====> Before GetPodcastXmlFileList", LogType);
            // The two conditions are complementary, so exactly one GetPodcastXmlFileList call
            // runs, on the connection that matches the target volume.
            if ((!_isTargetPathExternal && IsFirstConnInternal()) || (_isTargetPathExternal && !IsFirstConnInternal()))
                devicePodcastChannelList = m_DeviceHelper.GetPodcastXmlFileList(m_ConnInfoDict[FileSyncConnectionOrder.First], mergedataList, false);

            if ((_isTargetPathExternal && IsFirstConnInternal()) || (!_isTargetPathExternal && !IsFirstConnInternal()))
                devicePodcastChannelList = m_DeviceHelper.GetPodcastXmlFileList(m_ConnInfoDict[FileSyncConnectionOrder.Second], mergedataList, false);

            SyncHelper.DebugPrint(" =====> After GetPodcastXmlFileList", LogType);
            foreach (string xmlPath in devicePodcastChannelList) {
                FileObject fileObject = null;

                if ((!_isTargetPathExternal && IsFirstConnInternal()) || (_isTargetPathExternal && !IsFirstConnInternal()))
                    fileObject = FileToFileObject(xmlPath, FileSyncConnectionOrder.First);
                else if ((_isTargetPathExternal && IsFirstConnInternal()) || (!_isTargetPathExternal && !IsFirstConnInternal()))
                    fileObject = FileToFileObject(xmlPath, FileSyncConnectionOrder.Second);

                if (!ReferenceEquals(fileObject, null))
                    channelFileList.Add(fileObject);

                // When DELETE holds a file on the Second volume in a folder named after this XML,
                // that volume's copy of the channel file is also added, so that it is rewritten
                // too.
                if (m_ConnInfoDict.ContainsKey(FileSyncConnectionOrder.Second) && m_ConnInfoDict[FileSyncConnectionOrder.Second] != null) {
                    if (m_FileSyncTransferData.DELETE.Find(p => p.DeviceFileInfo == m_ConnInfoDict[FileSyncConnectionOrder.Second].VolumeInfo && Path.GetFileName(Path.GetDirectoryName(p.DeviceFilePath)) == Path.GetFileNameWithoutExtension(xmlPath)) != null) {
                        fileObject = FileToFileObject(xmlPath, FileSyncConnectionOrder.Second);
                        if (!ReferenceEquals(fileObject, null))
                            channelFileList.Add(fileObject);
                    }
                }
            }

            if (channelFileList.Count > 0) {
                m_PodcastFileList = channelFileList;
                // Adding the channel files to DELETE before the post check is what lets
                // DeviceDelete keep a channel folder that is also in UPDATE.
                m_FileSyncTransferData.DELETE.AddRange(m_PodcastFileList);
                foreach (FileObject fileInfo in m_PodcastFileList) {
                    // Channel files with posts are queued for upload. A clone is kept for
                    // SetUpdateListForCheckAvailableMemory.
                    if (NothingPostCheck(fileInfo)) {
                        m_FileSyncTransferData.UPDATE.Add(fileInfo);
                        FileObject newFileInfo = (FileObject)fileInfo.Clone();
                        _PodCastChannelList.Add(newFileInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Groups post changes by converted channel title for the device helper. Non-XML device
        /// entries in DELETE become Delete items, and device-bound UPDATE entries become Update
        /// items. Each item carries a PostGuid and a media URL.
        /// </summary>
        private Dictionary<string, List<PostItemInfo>> FileObjectListToChannelList() {
            Dictionary<string, List<PostItemInfo>> mergeDataList = new Dictionary<string, List<PostItemInfo>>();
            PostItemComparer postItemComparer = new PostItemComparer();
            PCFileBaseInfo.DeviceFileComparer deviceFileComparer = new PCFileBaseInfo.DeviceFileComparer();

            if (m_FileSyncTransferData.DELETE.Count != 0) {
                foreach (FileObject item in m_FileSyncTransferData.DELETE) {
                    // Only device-side, non-XML delete entries are included. Channel XML files
                    // themselves are not posts.
                    if (Path.GetExtension(item.DeviceFileName).ToLowerInvariant() != ".xml" && !item.IsLocalFile) {
                        string channelTitle = ConvertAvailableFileName(Path.GetFileName(Path.GetDirectoryName(item.DeviceFilePath)));
                        if (string.IsNullOrEmpty(channelTitle)) {
                            channelTitle = ConvertAvailableFileName(item.DeviceFilePath);
                        }

                        String strPostGuid = string.Empty;
                        String strMediaURL = string.Empty;
                        // A file known to metadata reuses the metadata Tag as its media URL. The
                        // channel data lookup is used only when that Tag is empty.
                        if (m_FileSyncBaseData.MetaFileList.Contains(item, deviceFileComparer)) {
                            strMediaURL = m_FileSyncBaseData.MetaFileList.Find(p => p.FileName == item.FileName).Tag;
                            if (string.IsNullOrEmpty(strMediaURL)) {
                                try {
                                    strPostGuid = FindChannelObjectType(m_ChannelData, item, channelTitle, ChannelObjectFindType.PostGuid);
                                    strMediaURL = FindChannelObjectType(m_ChannelData, item, channelTitle, ChannelObjectFindType.Url);
                                }
                                catch (Exception e1) {
                                    Log(string.Format("m_ChannelData Error: {0}_{1}_{2}", e1.Message, item.FilePath, item.FileName));
                                    try {
                                        strPostGuid = FindChannelObjectType(m_ChannelData_Device, item, channelTitle, ChannelObjectFindType.PostGuid);
                                        strMediaURL = FindChannelObjectType(m_ChannelData_Device, item, channelTitle, ChannelObjectFindType.Url);
                                    }
                                    catch (Exception) {
                                        Log(string.Format("m_ChannelData_Device Error: {0}_{1}_{2}", e1.Message, item.FilePath, item.FileName));
                                        continue;
                                    }
                                }
                            }
                        }
                        else {
                            try {
                                strPostGuid = FindChannelObjectType(m_ChannelData, item, channelTitle, ChannelObjectFindType.PostGuid);
                                strMediaURL = FindChannelObjectType(m_ChannelData, item, channelTitle, ChannelObjectFindType.Url);
                            }
                            catch (Exception e) {
                                Log("m_ChannelData Error: " + e.Message + item.FilePath + item.FileName);
                                continue;
                            }
                        }

                        // Each channel title gets its own list, and posts within it are
                        // deduplicated by PostItemComparer (same Flag and same media URL, ignoring
                        // case).
                        if (!mergeDataList.Keys.Contains(channelTitle)) {
                            mergeDataList.Add(channelTitle, new List<PostItemInfo>());
                        }

                        // The title kept in the item is cut to MaxPathNameLength characters. For
                        // example, a 60-character title keeps 50.
                        PostItemInfo podinfo = new PostItemInfo { Flag = MergeFlag.Delete, PostGuid = strPostGuid, PodcastTitle = ((channelTitle.Length > MaxPathNameLength) ? channelTitle.Substring(0, PodcastProvider.MaxPathNameLength) : channelTitle), MediaURL = strMediaURL };
                        if (!mergeDataList[channelTitle].Contains(podinfo, postItemComparer)) {
                            mergeDataList[channelTitle].Add(podinfo);
                        }
                    }
                }
            }

            if (m_FileSyncTransferData.UPDATE.Count != 0) {
                foreach (FileObject item in m_FileSyncTransferData.UPDATE) {
                    // Entries with IsLocalFile set are PC-bound and are skipped here.
                    if (!item.IsLocalFile) {	//Local-> Device(Update 파일목록)
                        string channelTitle = ConvertAvailableFileName(Path.GetFileName(Path.GetDirectoryName(item.DeviceFilePath)));
                        if (string.IsNullOrEmpty(channelTitle)) {
                            channelTitle = ConvertAvailableFileName(item.DeviceFilePath);
                        }

                        String strPostGuid = string.Empty;
                        String strMediaURL = item.Tag;
                        // When no channel has exactly this converted title, channels whose
                        // converted title contains it are searched for a post whose Url equals the
                        // item's Tag, and the first such channel's title is used instead. The
                        // PostGuid then stays empty.
                        if (m_ChannelData.Find(p => ConvertAvailableFileName(p.Title) == channelTitle) != null) {
                            strPostGuid = FindChannelObjectType(m_ChannelData, item, channelTitle, ChannelObjectFindType.PostGuid);
                            strMediaURL = FindChannelObjectType(m_ChannelData, item, channelTitle, ChannelObjectFindType.Url);
                        }
                        else {
                            List<ChannelObject> list = m_ChannelData.FindAll(p => ConvertAvailableFileName(p.Title).Contains(channelTitle));
                            foreach (ChannelObject obj in list) {
                                List<PostObject> post = obj.Post;
                                if (post.Find(p => p.Url == item.Tag) != null) {
                                    channelTitle = ConvertAvailableFileName(obj.Title);
                                    break;
                                }
                            }
                        }

                        if (!mergeDataList.Keys.Contains(channelTitle)) {
                            mergeDataList.Add(channelTitle, new List<PostItemInfo>());
                        }

                        PostItemInfo podinfo = new PostItemInfo { Flag = MergeFlag.Update, PostGuid = strPostGuid, PodcastTitle = ((channelTitle.Length > MaxPathNameLength) ? channelTitle.Substring(0, PodcastProvider.MaxPathNameLength) : channelTitle), MediaURL = strMediaURL };
                        if (!mergeDataList[channelTitle].Contains(podinfo, postItemComparer)) {
                            mergeDataList[channelTitle].Add(podinfo);
                        }

                        // The resolved URL is written back to Tag, which the later merge steps use
                        // to pair files.
                        item.Tag = strMediaURL;
                    }
                }
            }

            return mergeDataList;
        }

        private string FindChannelObjectType(List<ChannelObject> list, FileObject item, string channelTitle, ChannelObjectFindType type) {
            return FindChannelObjectType(list, item.FileName, channelTitle, type);
        }

        /// <summary>
        /// Finds the channel whose converted Title equals channelTitle, then the post whose
        /// FilePath matches fileName without extension, so "ep1.mp3" also matches "ep1.m4a". Any
        /// failure, such as no channel or no post, is logged and returns an empty string.
        /// </summary>
        private string FindChannelObjectType(List<ChannelObject> list, string fileName, string channelTitle, ChannelObjectFindType type) {
            string retval = string.Empty;
            try {
                if (type == ChannelObjectFindType.PostGuid) {
                    retval = list.Find(p => ConvertAvailableFileName(p.Title) == channelTitle).Post.Find(p => Path.GetFileNameWithoutExtension(p.FilePath) == Path.GetFileNameWithoutExtension(fileName)).PostGuid;
                }
                else if (type == ChannelObjectFindType.Url) {
                    retval = list.Find(p => ConvertAvailableFileName(p.Title) == channelTitle).Post.Find(p => Path.GetFileNameWithoutExtension(p.FilePath) == Path.GetFileNameWithoutExtension(fileName)).Url;
                }
                else if (type == ChannelObjectFindType.Duration) {
                    retval = list.Find(p => ConvertAvailableFileName(p.Title) == channelTitle).Post.Find(p => Path.GetFileNameWithoutExtension(p.FilePath) == Path.GetFileNameWithoutExtension(fileName)).Duration;
                }
            }
            catch (Exception e) {
                Log("FindChannelObjectType error s_error: " + e.Message);
                Log("fileName: " + fileName);
                Log("channelTitle: " + channelTitle);
                Log("type: " + type.ToString());
                Log("FindChannelObjectType error e");
            }

            return retval;
        }

        /// <summary>
        /// Queries channel data from the device helper on each call and returns the NID of the
        /// first post whose FilePath equals path exactly, or an empty string.
        /// </summary>
        private string MediaPathToPostNID(String path) {
            List<ChannelObject> channelList = m_DeviceHelper.GetPodcastChannelData();
            List<ChannelObject>.Enumerator iter = channelList.GetEnumerator();

            while (iter.MoveNext()) {
                ChannelObject channelInfo = iter.Current;

                List<PostObject> postList = channelInfo.Post;
                PostObject postInfo = postList.Find(p => p.FilePath == path);
                if (!ReferenceEquals(postInfo, null)) {
                    return postInfo.NID;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Channels left without local episodes are removed first, using DELETE. The merged file
        /// list is then written in the form each mode needs: PC files for device-bound sync, device
        /// files for PC-bound sync, and the collected two-way list for two-way sync.
        /// </summary>
        protected override void MetaDataSerialize() {
            Log("MetaDataSerialize s");
            RemoveChannelNotIncludeEpisode();

            if (_PodCastSyncType == PodcastSyncType.OneWaySync_Device) {
                #region PC Podcast Sync
                // With no channel files, a run with nothing to delete or update ends quietly and
                // any other run aborts. In both cases nothing more is written unless duplicates
                // were found.
                if (m_PodcastFileList == null) {
                    Log("m_PodcastFileList is Null ");
                    if ((m_FileSyncTransferData.DELETE.Count == 0 && m_FileSyncTransferData.UPDATE.Count == 0) && CallBackFlag) {
                        Log("Delete & Update count is 0");
                    }
                    else {
                        FileSyncProvider_Aborted(m_SyncInfo.TaskProvider);
                    }

                    if (_fileObjectDuplicate == null || _fileObjectDuplicate.Count == 0) {
                        return;
                    }
                }
                else {
                    // Channel XML entries that were queued as updates are removed from UPDATE by
                    // file name so that they are not recorded as episodes.
                    foreach (FileObject podcastFile in m_PodcastFileList) {
                        FileObject updateFile = m_FileSyncTransferData.UPDATE.Find(p => p.FileName == podcastFile.FileName);
                        if (!ReferenceEquals(updateFile, null)) {
                            m_FileSyncTransferData.UPDATE.Remove(updateFile);
                        }
                    }
                }

                try {
                    MetaDataMerge();
                    // In device-bound sync, the PC list after merging is written to both metadata
                    // files.
                    FileListToXML(m_FileSyncBaseData.LocalFileList);
                }
                catch (Exception e) {
                    Log("MetaDataSerialize error: " + e.Message);
                    FileSyncProvider_Aborted(m_SyncInfo.TaskProvider);
                }

                #endregion
            }
            else if (_PodCastSyncType == PodcastSyncType.OneWaySync_PC) {
                try {
                    #region Device -> PC Podcast Sync
                    if (m_PodcastFileList == null) {
                        OBRARENLogger.Log("m_PodcastFileList is Null ");
                        if ((m_FileSyncTransferData.DELETE.Count == 0 && m_FileSyncTransferData.UPDATE.Count == 0) && CallBackFlag) {
                            Log("Delete & Update count is 0");
                        }
                        else {
                            FileSyncProvider_Aborted(m_SyncInfo.TaskProvider);
                        }

                        if (_fileObjectDuplicate == null || _fileObjectDuplicate.Count == 0) {
                            return;
                        }
                    }
                    else {
                        foreach (FileObject podcastFile in m_PodcastFileList) {
                            FileObject updateFile = m_FileSyncTransferData.UPDATE.Find(p => p.FileName == podcastFile.FileName);
                            if (!ReferenceEquals(updateFile, null)) {
                                m_FileSyncTransferData.UPDATE.Remove(updateFile);
                            }
                        }
                    }

                    // Device entries take their PC-side fields from UPDATE, metadata and
                    // duplicates. The merge must run before DeviceFileListMerge drops entries and
                    // before the device list is written.
                    MetaDataMerge_PC();

                    if (ReferenceEquals(m_FileSyncBaseData.DeviceFileList, null)) {
                        Log("DeviceFileList is null");
                        return;
                    }

                    DeviceFileListMerge();
                    FileListToXML(m_FileSyncBaseData.DeviceFileList);
                    #endregion
                }
                catch (Exception ex) {
                    Log(ex.Message);
                    FileSyncProvider_Aborted(m_SyncInfo.TaskProvider);
                }
            }
            else {
                #region Two Way Podcast Sync
                // The merge refreshes DELETE entries and deduplicates MetaFileList, and
                // CollectSerializeData reads both.
                MetaDataMerge_TwoWay();
                List<FileObject> serializeData = CollectSerializeData();

                // Nothing is written unless both metadata paths are set.
                if (string.IsNullOrEmpty(m_SyncInfo.MetaDataPath)) {
                    return;
                }

                if (string.IsNullOrEmpty(m_SyncInfo.MetaDataPath_PC)) {
                    return;
                }

                if (!Directory.Exists(Path.GetDirectoryName(m_SyncInfo.MetaDataPath))) {
                    Directory.CreateDirectory(Path.GetDirectoryName(m_SyncInfo.MetaDataPath));
                }

                try {
                    // Registry.GetValue returns the -1 default when the value is missing and null
                    // when the key is missing. A null makes ToString throw, and the catch logs it.
                    // Only a LogLevel of 0 keeps "_pre" copies of the previous metadata.
                    object logLevel = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\", "LogLevel", -1);
                    if (int.Parse(logLevel.ToString()) == 0) {
                        File.Copy(m_SyncInfo.MetaDataPath, Path.GetDirectoryName(m_SyncInfo.MetaDataPath) + @"\Podcast_pre.xml", true);
                        File.Copy(m_SyncInfo.MetaDataPath_PC, Path.GetDirectoryName(m_SyncInfo.MetaDataPath_PC) + @"\Podcast_PC_pre.xml", true);
                    }
                }
                catch (Exception e) {
                    Log(string.Format("backup metadata error: {0}/{1}", e.Source, e.Message));
                }

                // The same list is written twice with IsLocalFile flipped: true in the device-side
                // file and false in the PC-side file. The second pass leaves every entry with
                // IsLocalFile false.
                foreach (FileObject item in serializeData) {
                    item.IsLocalFile = true;
                }
                XmlSerializer serializer = new XmlSerializer(typeof(List<FileObject>));
                using (StreamWriter textWriter = new StreamWriter(m_SyncInfo.MetaDataPath)) {
                    serializer.Serialize(textWriter, serializeData);
                    textWriter.Close();
                }

                foreach (FileObject item in serializeData) {
                    item.IsLocalFile = false;
                }
                using (StreamWriter textWriter = new StreamWriter(m_SyncInfo.MetaDataPath_PC)) {
                    serializer.Serialize(textWriter, serializeData);
                    textWriter.Close();
                }
                #endregion
            }
            Log("MetaDataSerialize e");
        }

        /// <summary>
        /// For every delete entry with a FilePath, the channel is taken from the name of that
        /// path's parent folder. When the PC database counts zero existing episodes for it, the
        /// channel is removed by its ChannelURL. A missing dictionary key or an unknown channel is
        /// caught and logged.
        /// </summary>
        private void RemoveChannelNotIncludeEpisode() {
            Dictionary<string, int> dicPcpodcastdata = GetPodcastDBdata();
            bool res;
            foreach (FileObject item in m_FileSyncTransferData.DELETE) {
                if (!string.IsNullOrEmpty(item.FilePath)) {
                    string channelTitle = Path.GetFileName(Path.GetDirectoryName(item.FilePath));
                    try {
                        // The dictionary is keyed by the raw channel Title, so this lookup only
                        // succeeds when the folder name equals that title exactly.
                        if (dicPcpodcastdata[channelTitle] == 0) {
                            res = m_PluginHost.PodcastDB.RemoveChannel(m_ChannelData.Find(p => ConvertAvailableFileName(p.Title) == channelTitle).ChannelURL);
                            Log(string.Format("RemoveChannel result: {0}, channel: {1}", res, channelTitle));
                        }
                    }
                    catch (Exception e) {
                        Log(string.Format("RemoveChannelNotIncludeEpisode Error: {0}, channel: {1}", e.Message, channelTitle));
                    }
                }
            }
        }

        /// <summary>
        /// Counts, per channel title, the posts with a media file on disk. Only posts whose Status
        /// is not NotDownloaded are considered, newest PublishDate first, and only the newest media
        /// row with a non-null FilePath is checked for each post. Channels with the same title add
        /// their counts together.
        /// </summary>
        private Dictionary<string, int> GetPodcastDBdata() {
            Dictionary<string, int> dicPcpodcastdata = new Dictionary<string, int>();
            foreach (System.Data.DataRow channel in m_PluginHost.PodcastDB.ChannelsTable.Select()) {
                int existcount = 0;
                DateTime publishDate = new DateTime();

                // Posts with an unparsable PublishDate sort as DateTime's default value, which is
                // the minimum, so they come last in descending order.
                DateTime Predicate(System.Data.DataRow p) {
                    if (!DateTime.TryParse(System.Data.DataRowExtensions.Field<string>(p, "PublishDate"), out publishDate))
                        return new DateTime();

                    return publishDate;
                }

                // Single quotes in the channel URL are doubled for the DataTable filter
                // expression. For example, "Bob's" becomes "Bob''s".
                foreach (System.Data.DataRow post in m_PluginHost.PodcastDB.PostsTable.Select("ChannelURL = '" + channel["ChannelURL"].ToString().Replace("'", "''") + "' and Status <> 'NotDownloaded'").OrderByDescending(new Func<System.Data.DataRow, DateTime>(Predicate))) {
                    System.Data.DataRow[] media = m_PluginHost.PodcastDB.MediasTable.Select("PostNID = " + post["NID"].ToString() + " AND FilePath is not null", "NID DESC");

                    if (media.Length == 0)
                        continue;

                    // GetLocalFileInfo returns null when the file is missing, so only files still
                    // on disk are counted.
                    FileObject localItem = GetLocalFileInfo(media[0]["FilePath"].ToString(), EContentsType.kEContentsType_PodCast);

                    if (!ReferenceEquals(localItem, null)) {
                        localItem.DeviceFilePath = ConvertAvailableFileName(channel["Title"].ToString());
                        existcount++;
                    }
                }

                String channelTitle = channel["Title"].ToString();
                if (!string.IsNullOrEmpty(channelTitle))
                    dicPcpodcastdata[channelTitle] = (dicPcpodcastdata.ContainsKey(channelTitle) ? dicPcpodcastdata[channelTitle] : 0) + existcount;
            }
            return dicPcpodcastdata;
        }

        /// <summary>
        /// Describes an existing PC file from FileInfo: its folder, last-write time, name, byte
        /// length and content type. It returns null when the file does not exist.
        /// </summary>
        private FileObject GetLocalFileInfo(string localPath, EContentsType type) {
            if (!File.Exists(localPath))
                return null;

            FileObject localFile = new FileObject();
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(localPath);

            localFile.FilePath = fileInfo.Directory.ToString();
            localFile.FileDate = fileInfo.LastWriteTime.ToString();
            localFile.FileName = fileInfo.Name;
            localFile.FileSize = fileInfo.Length.ToString();
            localFile.FileType = type;

            return localFile;
        }

        /// <summary>
        /// Builds the two-way metadata list. It contains non-XML, non-JPG update entries whose
        /// database registration did not fail, plus either all duplicates or the still-valid
        /// metadata entries with the duplicates that are new.
        /// </summary>
        private List<FileObject> CollectSerializeData() {
            List<FileObject> serializeData = new List<FileObject>();
            foreach (FileObject fileInfo in m_FileSyncTransferData.UPDATE) {
                // Channel XML and artwork JPG files are never stored in metadata.
                if (Path.GetExtension(fileInfo.FileName).ToLowerInvariant() != ".xml" && Path.GetExtension(fileInfo.FileName).ToLowerInvariant() != ".jpg") {
                    if (_failedToRegisterDBList.Contains(fileInfo.FilePath)) {
                        Log("item to add serializeData ignores: " + fileInfo.FilePath);
                        continue;
                    }
                    else {
                        serializeData.Add(fileInfo);
                    }
                }
            }

            // If either metadata list is empty, the previous record is incomplete, so every
            // duplicate pair is recorded as already synced.
            if (m_FileSyncBaseData.MetaFileList.Count == 0 || m_FileSyncBaseData.MetaFileList_PC.Count == 0) {
                serializeData.AddRange(_fileObjectDuplicate);
            }
            else {
                // Metadata entries pending deletion, and entries without both a path and a name,
                // are dropped.
                foreach (FileObject insertObj in m_FileSyncBaseData.MetaFileList) {
                    PCFileBaseInfo.PCFileComparer_PC pcFileComparer = new PCFileBaseInfo.PCFileComparer_PC();
                    if (m_FileSyncTransferData.DELETE.Contains(insertObj, pcFileComparer)) {
                        Log(string.Format("ignore add delObj: {0}", insertObj.FileName));
                        continue;
                    }

                    if (!string.IsNullOrEmpty(insertObj.FilePath) && !string.IsNullOrEmpty(insertObj.FileName))
                        serializeData.Add(insertObj);
                }

                // A duplicate is added only if it is on the PC, is on the device and is not
                // already in metadata, which avoids recording it twice.
                foreach (FileObject insertObj in _fileObjectDuplicate) {
                    PCFileBaseInfo.PCFileComparer_PC pcFileComparer = new PCFileBaseInfo.PCFileComparer_PC();
                    if (m_FileSyncBaseData.LocalFileList.Contains(insertObj, pcFileComparer) &&
                        m_FileSyncBaseData.DeviceFileList.Contains(insertObj, pcFileComparer) &&
                        !m_FileSyncBaseData.MetaFileList.Contains(insertObj, pcFileComparer)) {
                        serializeData.Add(insertObj);
                    }
                }
            }
            return serializeData;
        }

        /// <summary>
        /// Before the PC-bound metadata is written, XML and JPG entries are removed from the device
        /// list, and so are entries whose channel is not in the device channel data. _excludeItem
        /// is not cleared here, so entries FileObjectListToChannelList_PC put in it earlier are
        /// removed from DeviceFileList as well.
        /// </summary>
        private void DeviceFileListMerge() {
            Log("ExtensionWithXml before DeviceFileList count: " + m_FileSyncBaseData.DeviceFileList.Count);
            m_FileSyncBaseData.DeviceFileList.RemoveAll(ExtensionWithXml);
            Log("ExtensionWithXml after DeviceFileList count: " + m_FileSyncBaseData.DeviceFileList.Count);

            foreach (FileObject dev in m_FileSyncBaseData.DeviceFileList) {
                string channelTitle = string.Empty;
                // When FilePath has no extension it is taken to be the channel folder itself.
                // Otherwise the name of the file's parent folder is the channel title.
                if (string.IsNullOrEmpty(System.IO.Path.GetExtension(dev.FilePath))) {
                    channelTitle = ConvertAvailableFileName(Path.GetFileName(dev.FilePath));
                }
                else {
                    channelTitle = ConvertAvailableFileName(Path.GetFileName(Path.GetDirectoryName(dev.FilePath)));
                }
                String strPostGuid = string.Empty;
                String strMediaURL = string.Empty;

                if (m_ChannelData_Device.Find(p => ConvertAvailableFileName(p.Title) == channelTitle) != null) {
                    try {
                        strPostGuid = FindChannelObjectType(m_ChannelData_Device, dev, channelTitle, ChannelObjectFindType.PostGuid);
                        strMediaURL = FindChannelObjectType(m_ChannelData_Device, dev, channelTitle, ChannelObjectFindType.Url);
                    }
                    catch (Exception e) {
                        Log(string.Format("device channelData error: {0}, _excludeItem.Add path: {1}", e.Message, dev.FilePath));
                        _excludeItem.Add(dev);
                    }
                }
                else {
                    Log("_excludeItem.Add: " + dev.FilePath);
                    _excludeItem.Add(dev);
                }

            }

            Log("channel not include before updatelist Count: " + m_FileSyncBaseData.DeviceFileList.Count.ToString());
            // The removal happens after the loop, because removing from DeviceFileList inside its
            // own foreach would throw.
            foreach (FileObject item in _excludeItem) {
                bool bRet = m_FileSyncBaseData.DeviceFileList.Remove(item);
                Log(string.Format("remove in updatelist: {0}, bRet: {1}", item.FilePath, bRet.ToString()));
            }

            Log("channel not include after updatelist Count: " + m_FileSyncBaseData.DeviceFileList.Count.ToString());
        }

        /// <summary>
        /// Writes the same file list to both the device-side and the PC-side metadata files. When
        /// the LogLevel registry value is 0, it first keeps "_pre" copies of both. A null list or
        /// an empty path writes nothing.
        /// </summary>
        private void FileListToXML(List<FileObject> fileList) {
            if (ReferenceEquals(fileList, null)) {
                Log("filelist is null");
                return;
            }

            if (string.IsNullOrEmpty(m_SyncInfo.MetaDataPath)) {
                Log("MetaDataPath is null");
                return;
            }

            if (!Directory.Exists(Path.GetDirectoryName(m_SyncInfo.MetaDataPath))) {
                Directory.CreateDirectory(Path.GetDirectoryName(m_SyncInfo.MetaDataPath));
            }

            try {
                object logLevel = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\", "LogLevel", -1);
                if (int.Parse(logLevel.ToString()) == 0) {
                    File.Copy(m_SyncInfo.MetaDataPath, Path.GetDirectoryName(m_SyncInfo.MetaDataPath) + @"\Podcast_pre.xml", true);
                    File.Copy(m_SyncInfo.MetaDataPath_PC, Path.GetDirectoryName(m_SyncInfo.MetaDataPath_PC) + @"\Podcast_PC_pre.xml", true);
                }
            }
            catch (Exception e) {
                Log(e.Message);
            }

            // StreamWriter overwrites each file, so each metadata file holds only this run's list.
            XmlSerializer serializer = new XmlSerializer(typeof(List<FileObject>));
            using (StreamWriter textWriter = new StreamWriter(m_SyncInfo.MetaDataPath)) {
                serializer.Serialize(textWriter, fileList);
                textWriter.Close();
            }
            using (StreamWriter textWriter = new StreamWriter(m_SyncInfo.MetaDataPath_PC)) {
                serializer.Serialize(textWriter, fileList);
                textWriter.Close();
            }
        }

        /// <summary>
        /// Predicate for List.RemoveAll that selects .xml and .jpg names (compared
        /// case-insensitively) and logs each one.
        /// </summary>
        private Boolean ExtensionWithXml(FileObject f) {
            if (Path.GetExtension(f.FileName).ToLowerInvariant() == ".xml" || Path.GetExtension(f.FileName).ToLowerInvariant() == ".jpg") {
                Log("remove file: " + f.FileName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills in the PC-side fields of device entries in three passes: from pending updates
        /// matched by file name and device name, from metadata matched by name, size and volume,
        /// and from duplicates matched by episode URL. A failure in either try block aborts the
        /// task.
        /// </summary>
        private void MetaDataMerge_PC() {
            try {
                if (m_FileSyncTransferData.UPDATE.Count > 0) {
                    foreach (FileObject updateFile in m_FileSyncTransferData.UPDATE) {
                        FileObject deviceFile = m_FileSyncBaseData.DeviceFileList.Find(p => p.FileName == updateFile.FileName && p.DeviceFileName == updateFile.DeviceFileName);
                        if (!ReferenceEquals(deviceFile, null)) {
                            deviceFile.LocalFileInfo = updateFile.DeviceFileInfo;
                            deviceFile.LocalFileName = updateFile.DeviceFileName;
                            deviceFile.LocalFileSize = updateFile.DeviceFileSize;
                            deviceFile.Tag = updateFile.Tag;
                            deviceFile.LocalPUOID = updateFile.DevicePUOID;

                            // An empty PC-side PUOID falls back to the device PUOID, and an empty
                            // FileSize falls back to the PC-side size, so no written field is left
                            // blank.
                            if (string.IsNullOrEmpty(deviceFile.LocalPUOID)) {
                                deviceFile.LocalPUOID = deviceFile.DevicePUOID;
                            }
                            if (string.IsNullOrEmpty(deviceFile.FileSize)) {
                                deviceFile.FileSize = deviceFile.LocalFileSize;
                            }
                        }
                    }
                }

                // Metadata matches need the same file name, the same device size and the same
                // volume, so a re-encoded file with a different size is not linked.
                foreach (FileObject metaFile in m_FileSyncBaseData.MetaFileList) {
                    FileObject deviceFile = m_FileSyncBaseData.DeviceFileList.Find(p => p.FileName == metaFile.FileName && p.DeviceFileSize == metaFile.FileSize && p.DeviceFileInfo == metaFile.DeviceFileInfo);
                    if (!ReferenceEquals(deviceFile, null)) {
                        deviceFile.LocalFileInfo = metaFile.DeviceFileInfo;
                        deviceFile.Tag = metaFile.Tag;
                        deviceFile.LocalFileName = metaFile.DeviceFileName;
                        deviceFile.LocalFilePath = metaFile.LocalFilePath;
                        deviceFile.LocalFileSize = metaFile.DeviceFileSize;

                        if (string.IsNullOrEmpty(deviceFile.LocalFilePath)) {
                            deviceFile.LocalFilePath = metaFile.FilePath;
                        }
                        // FilePath is pointed at the PC copy because the PC-bound metadata records
                        // where the episode lives on the PC.
                        deviceFile.FilePath = deviceFile.LocalFilePath;
                        if (string.IsNullOrEmpty(deviceFile.FileSize)) {
                            deviceFile.FileSize = metaFile.DeviceFileSize;
                        }
                        if (!string.IsNullOrEmpty(metaFile.DevicePUOID)) {
                            deviceFile.LocalPUOID = metaFile.DevicePUOID;
                        }
                        if (string.IsNullOrEmpty(deviceFile.LocalPUOID)) {
                            deviceFile.LocalPUOID = deviceFile.DevicePUOID;
                        }
                    }
                }
            }
            catch (Exception e) {
                Log("MetaDataMerge_PC DeviceFile update error: " + e.Message);
                FileSyncProvider_Aborted(m_SyncInfo.TaskProvider);
            }

            try {
                // A device file's URL is read from its channel XML and compared with each
                // duplicate's Tag. The first duplicate with that Tag gives its path, name, size
                // and PUOID to the device entry.
                if (_fileObjectDuplicate != null && _fileObjectDuplicate.Count > 0) {
                    foreach (FileObject dev in m_FileSyncBaseData.DeviceFileList) {
                        string strUrl = GetUrlforDevicePodcast(dev);

                        FileObject dup = _fileObjectDuplicate.Find(p => p.Tag == strUrl);
                        if (!ReferenceEquals(dup, null)) {
                            dev.LocalFileInfo = dup.DeviceFileInfo;
                            dev.LocalFilePath = dup.FilePath;
                            dev.LocalFileName = dup.DeviceFileName;
                            dev.LocalFileSize = dup.DeviceFileSize;
                            dev.LocalPUOID = dup.DevicePUOID;

                            dev.Tag = GetUrlforDevicePodcast(dev);
                            dev.FilePath = dev.LocalFilePath;
                            if (string.IsNullOrEmpty(dev.LocalFileSize)) {
                                dev.LocalFileSize = dup.FileSize;
                            }
                            if (string.IsNullOrEmpty(dev.LocalFileName)) {
                                dev.LocalFileName = dup.FileName;
                            }
                            if (string.IsNullOrEmpty(dev.FileSize)) {
                                dev.FileSize = dup.FileSize;
                            }
                            if (string.IsNullOrEmpty(dev.LocalPUOID)) {
                                dev.LocalPUOID = dev.DevicePUOID;
                            }
                        }
                    }
                }
            }
            catch (Exception e) {
                Log("MetaDataMerge_PC exception: " + e.Message);
                FileSyncProvider_Aborted(m_SyncInfo.TaskProvider);
            }
        }

        /// <summary>
        /// Restores device-side fields on delete entries from metadata, matched by name, size,
        /// volume and type, so that the device delete jobs have paths. It also refreshes metadata
        /// Tags from device files with the same name and size, and removes duplicate metadata
        /// entries. Any failure aborts the task.
        /// </summary>
        private void MetaDataMerge_TwoWay() {
            try {
                foreach (FileObject delObj in m_FileSyncTransferData.DELETE) {
                    FileObject metaObj = m_FileSyncBaseData.MetaFileList.Find(p => p.FileName == delObj.FileName && p.FileSize == delObj.FileSize && p.DeviceFileInfo == delObj.DeviceFileInfo && p.FileType == delObj.FileType);

                    if (!ReferenceEquals(metaObj, null)) {
                        delObj.DeviceFileDate = metaObj.DeviceFileDate;
                        delObj.DeviceFileInfo = metaObj.DeviceFileInfo;
                        delObj.DeviceFileName = metaObj.DeviceFileName;
                        delObj.DeviceFilePath = metaObj.DeviceFilePath;
                        delObj.DeviceFileSize = metaObj.DeviceFileSize;
                        delObj.DevicePUOID = metaObj.DevicePUOID;
                        delObj.Tag = metaObj.Tag;
                        delObj.LocalFilePath = metaObj.LocalFilePath;
                    }
                }

                foreach (FileObject metaObj in m_FileSyncBaseData.MetaFileList) {
                    FileObject deviceFileInfo = m_FileSyncBaseData.DeviceFileList.Find(p => p.FileName == metaObj.FileName && p.FileSize == metaObj.FileSize);
                    if (!ReferenceEquals(deviceFileInfo, null)) {
                        metaObj.Tag = deviceFileInfo.Tag;
                    }
                }

                Log("checkDuplication before MetaFileList: " + m_FileSyncBaseData.MetaFileList.Count);
                PCFileBaseInfo.PCFileComparer_PC pCFileComparer = new PCFileBaseInfo.PCFileComparer_PC();
                // Only one entry is kept for each group that PCFileComparer_PC considers equal.
                // The order of the new list follows HashSet enumeration.
                m_FileSyncBaseData.MetaFileList = new List<FileObject>(new HashSet<FileObject>(m_FileSyncBaseData.MetaFileList, pCFileComparer));
                Log("checkDuplication after MetaFileList: " + m_FileSyncBaseData.MetaFileList.Count);
            }
            catch (Exception e) {
                Log("MetaDataMerge_TwoWay error: " + e.Message);
                FileSyncProvider_Aborted(m_SyncInfo.TaskProvider);
            }
        }

        /// <summary>
        /// Turns each DELETE entry into a job for the side it lives on: device deletes in
        /// device-bound mode, PC deletes in PC-bound mode, and per entry by IsLocalFile in two-way
        /// mode.
        /// </summary>
        protected override void DeleteSyncEnQueue() {
            if (_PodCastSyncType == PodcastSyncType.OneWaySync_Device) {
                foreach (FileObject f in m_FileSyncTransferData.DELETE) {
                    if (string.IsNullOrEmpty(f.DeviceFilePath)) {
                        // Channel XML and JPG entries without a path use their file name as the
                        // path, and DeviceDelete rebuilds the real location from that name. Other
                        // device-bound entries without a path are skipped.
                        if (Path.GetExtension(f.FileName).ToLowerInvariant() == ".xml" || Path.GetExtension(f.FileName).ToLowerInvariant() == ".jpg") {
                            f.DeviceFilePath = f.FileName;
                        }
                        else {
                            SyncHelper.DebugPrint(" =====> DELETE Path !!IsNullOrEmpty!! " + f.DeviceFileName + " [" + f.DeviceFilePath + "]", LogType);
                            continue;
                        }
                    }
                    FileSyncJob delJob = new FileSyncJob();
                    delJob.Func = DeviceDelete;
                    delJob.FileInfo = f;
                    FileSyncQueue.Enqueue(delJob);
                }
            }
            else if (_PodCastSyncType == PodcastSyncType.OneWaySync_PC) {
                foreach (FileObject f in m_FileSyncTransferData.DELETE) {
                    // PC entries without a path get FilePath\FileName as their PC path.
                    if (string.IsNullOrEmpty(f.LocalFilePath)) {
                        if (Path.GetExtension(f.FileName).ToLowerInvariant() == ".xml" || Path.GetExtension(f.FileName).ToLowerInvariant() == ".jpg") {
                            f.LocalFilePath = f.FileName;
                        }
                        else {
                            SyncHelper.DebugPrint(" =====> DELETE Path !!IsNullOrEmpty!! " + f.LocalFilePath + " [" + f.LocalFilePath + "]", LogType);
                            f.LocalFilePath = f.FilePath + @"\" + f.FileName;
                            Log("set New LocalFilePath: " + f.LocalFilePath);
                            if (string.IsNullOrEmpty(f.LocalFilePath))
                                continue;
                        }
                    }
                    FileSyncJob delJob = new FileSyncJob();
                    delJob.Func = LocalDelete;
                    delJob.FileInfo = f;
                    FileSyncQueue.Enqueue(delJob);
                }
            }
            else {
                foreach (FileObject f in m_FileSyncTransferData.DELETE) {
                    // IsLocalFile selects the side. True means the PC copy is deleted through
                    // LocalDelete, and false means the device copy is deleted through
                    // DeviceDelete.
                    if (f.IsLocalFile) {
                        if (string.IsNullOrEmpty(f.LocalFilePath)) {
                            if (Path.GetExtension(f.FileName).ToLowerInvariant() == ".xml" || Path.GetExtension(f.FileName).ToLowerInvariant() == ".jpg") {
                                f.LocalFilePath = f.FileName;
                            }
                            else {
                                SyncHelper.DebugPrint(" =====> DELETE LocalPath !!IsNullOrEmpty!! " + f.LocalFilePath + " [" + f.LocalFilePath + "]", LogType);
                                f.LocalFilePath = f.FilePath + @"\" + f.FileName;
                                Log("set New LocalFilePath: " + f.LocalFilePath);
                                if (string.IsNullOrEmpty(f.LocalFilePath)) {
                                    Log("LocalFilePath is null_" + f.FilePath);
                                    continue;
                                }
                            }
                        }
                        FileSyncJob delJob = new FileSyncJob();
                        delJob.Func = LocalDelete;
                        delJob.FileInfo = f;
                        FileSyncQueue.Enqueue(delJob);
                    }
                    else {
                        if (string.IsNullOrEmpty(f.DeviceFilePath)) {
                            if (Path.GetExtension(f.FileName).ToLowerInvariant() == ".xml" || Path.GetExtension(f.FileName).ToLowerInvariant() == ".jpg") {
                                f.DeviceFilePath = f.FileName;
                            }
                            else {
                                SyncHelper.DebugPrint(" =====> DELETE DevicePath !!IsNullOrEmpty!! " + f.DeviceFileName + " [" + f.DeviceFilePath + "]", LogType);
                                f.DeviceFilePath = f.FilePath + @"\" + f.FileName;
                                Log("set New DeviceFilePath: " + f.DeviceFilePath);
                                if (string.IsNullOrEmpty(f.DeviceFilePath)) {
                                    Log("DeviceFilePath is null_" + f.FilePath);
                                    continue;
                                }
                            }
                        }
                        FileSyncJob delJob = new FileSyncJob();
                        delJob.Func = DeviceDelete;
                        delJob.FileInfo = f;
                        FileSyncQueue.Enqueue(delJob);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the episode from the PodcastDB by PostGuid. Device channel data is searched
        /// first and PC channel data second, or the other way round when the device data has no
        /// matching channel. Progress 100 and the end callback are always reported, so each queued
        /// job finishes whether or not the lookup succeeds.
        /// </summary>
        protected void LocalDelete(FileObject fileInfo) {
            try {
                List<ChannelObject> channelDataList = m_ChannelData_Device;
                List<ChannelObject> channelDataList_pc = m_ChannelData;

                string channelTitle = string.Empty;
                // A FilePath without an extension is treated as the channel folder itself. With an
                // extension, the parent folder names the channel, and the whole path is the
                // fallback when that name is empty.
                if (string.IsNullOrEmpty(System.IO.Path.GetExtension(fileInfo.FilePath))) {
                    channelTitle = ConvertAvailableFileName(Path.GetFileName(fileInfo.FilePath));
                }
                else {
                    channelTitle = ConvertAvailableFileName(Path.GetFileName(Path.GetDirectoryName(fileInfo.FilePath)));
                }
                if (string.IsNullOrEmpty(channelTitle)) {
                    channelTitle = ConvertAvailableFileName(fileInfo.FilePath);
                }

                string strPostGuid = string.Empty;
                if (channelDataList.Find(p => ConvertAvailableFileName(p.Title) == channelTitle) != null) {
                    try {
                        strPostGuid = FindChannelObjectType(channelDataList, fileInfo, channelTitle, ChannelObjectFindType.PostGuid);
                    }
                    catch (Exception e) {
                        Log("device channelData error: " + e.Message);
                    }

                    if (string.IsNullOrEmpty(strPostGuid)) {
                        try {
                            strPostGuid = FindChannelObjectType(channelDataList_pc, fileInfo, channelTitle, ChannelObjectFindType.PostGuid);
                        }
                        catch (Exception e) {
                            Log("PC channelData error: " + e.Message);
                        }
                    }

                    // RemoveEpisode is called even when no PostGuid was found, in which case it
                    // receives an empty string.
                    bool bRemoveResult = m_PluginHost.PodcastDB.RemoveEpisode(strPostGuid);
                    Log(string.Format("removeEpisode result: {0}, postguid: {1}", bRemoveResult.ToString(), strPostGuid));
                }
                else {
                    Log(string.Format("Error: do not find this episode from channelData channelTitle: {0}, path: {1}, name: {2}", channelTitle, fileInfo.FilePath, fileInfo.FileName));

                    if (channelDataList_pc.Find(p => ConvertAvailableFileName(p.Title) == channelTitle) != null) {
                        try {
                            strPostGuid = FindChannelObjectType(channelDataList_pc, fileInfo, channelTitle, ChannelObjectFindType.PostGuid);
                        }
                        catch (Exception e) {
                            Log("device channelData error: " + e.Message);
                        }

                        if (string.IsNullOrEmpty(strPostGuid)) {
                            try {
                                strPostGuid = FindChannelObjectType(channelDataList, fileInfo, channelTitle, ChannelObjectFindType.PostGuid);
                            }
                            catch (Exception e) {
                                Log("PC channelData error: " + e.Message);
                            }
                        }

                        bool bRemoveResult = m_PluginHost.PodcastDB.RemoveEpisode(strPostGuid);
                        Log(string.Format("removeEpisode result: {0}, postguid: {1}", bRemoveResult.ToString(), strPostGuid));
                    }
                    else {
                        Log(string.Format("Error: do not find this episode from channelData_PC, channelTitle: {0}, path: {1}, name: {2}", channelTitle, fileInfo.FilePath, fileInfo.FileName));
                    }
                }
            }
            catch (IOException ioe) {
                Log(string.Format("Error path: {0}, name: {1}, msg: {2}", fileInfo.FilePath, fileInfo.FileName, ioe.Message));
            }
            catch (Exception e) {
                Log(string.Format("Error path: {0}, name: {1}, msg: {2}", fileInfo.FilePath, fileInfo.FileName, e.Message));
            }

            CallBackProgress(100);
            CallBackEnd(null);
        }

        /// <summary>
        /// Returns the first connection whose volume equals vInfo, paired with its default path, or
        /// null when no connection is on that volume.
        /// </summary>
        private FileSyncConnInfo GetConnInfo(VolumeInfo vInfo) {
            bool bFoundVinfo = false;
            FileSyncConnInfo retVal = new FileSyncConnInfo();
            foreach (KeyValuePair<FileSyncConnectionOrder, IDeviceConnectionInfo> iter in m_ConnInfoDict) {
                FileSyncConnInfo connInfo = new FileSyncConnInfo();
                connInfo.ConnInfo = iter.Value;
                connInfo.DefaultPath = m_SyncInfo.DefaultPath[iter.Key];
                if (connInfo.ConnInfo.VolumeInfo == vInfo) {
                    bFoundVinfo = true;
                    retVal = connInfo;
                    break;
                }
            }
            if (!bFoundVinfo) {
                Log("vInfo not found. return null");
                return null;
            }

            return retVal;
        }

        /// <summary>
        /// Fills the connection queue with the target volume first and the other volume second,
        /// then takes the target as TransferConnInfo. The one left in the queue is the fallback
        /// that UpdateSyncCallback switches to on NotEnoughMemory. Queue.Dequeue throws when the
        /// queue is empty, so at least one matching connection must exist.
        /// </summary>
        protected override void DeviceConnInfoEnQueue() {
            Log("DeviceConnInfoEnQueue s_TargetPathExternal is: " + _isTargetPathExternal.ToString());
            if (CallBackFlag == false) {
                return;
            }

            //Target Path가 외장메모리인지 여부
            if(_isTargetPathExternal)
            {                
                // In the external branch, null results are enqueued as they are, so a missing
                // volume becomes a null entry in the queue.
                FileSyncConnInfoQueue.Enqueue(GetConnInfo(VolumeInfo.kExternal));
                FileSyncConnInfoQueue.Enqueue(GetConnInfo(VolumeInfo.kInternal));
                TransferConnInfo = FileSyncConnInfoQueue.Dequeue();    //target is external memory
            }
            else
            {
                // In the internal branch, only connections that were found are enqueued.
                FileSyncConnInfo connInfo = GetConnInfo(VolumeInfo.kInternal);
                if (connInfo != null)
                    FileSyncConnInfoQueue.Enqueue(connInfo);
                connInfo = GetConnInfo(VolumeInfo.kExternal);
                if (connInfo != null)
                    FileSyncConnInfoQueue.Enqueue(connInfo);
                TransferConnInfo = FileSyncConnInfoQueue.Dequeue();        //target is internal memory
            }
        }

        /// <summary>
        /// Connections are queued first because the memory check and every transfer use
        /// TransferConnInfo. Each UPDATE entry then becomes a job whose direction depends on the
        /// sync mode and, in two-way mode, on IsLocalFile.
        /// </summary>
        protected override void UpdateSyncEnQueue() {
            #region Sync Transfer Code Start
            Log("UpdateSyncEnQueue s");
            DeviceConnInfoEnQueue();
            if (CallBackFlag == false) {
                return;
            }

            // Only modes that send files to the device check free space. PC-bound transfers skip
            // the check.
            if (_PodCastSyncType == PodcastSyncType.TwoWaySync || _PodCastSyncType == PodcastSyncType.OneWaySync_Device)
                SetUpdateListForCheckAvailableMemory();

            int nCount = 0;

            foreach (FileObject f in m_FileSyncTransferData.UPDATE) {
                FileSyncJob updateJob = new FileSyncJob();

                switch (_PodCastSyncType) {
                    case PodcastSyncType.OneWaySync_Device:
                        updateJob.Func = DeviceUpdate;
                        break;
                    case PodcastSyncType.OneWaySync_PC:
                        updateJob.Func = LocalUpdate;
                        break;
                    case PodcastSyncType.TwoWaySync:
                        if (f.IsLocalFile == false) {
                            updateJob.Func = DeviceUpdate;
                        }
                        else {
                            updateJob.Func = LocalUpdate;
                        }
                        break;
                }
                updateJob.FileInfo = f;
                FileSyncQueue.Enqueue(updateJob);

                // Progress runs from 70 to 100. For example, with 4 updates, the third job (nCount
                // 2) reports 70 + (int)(0.5 * 30) = 85.
                if (!PreProgress(70 + (int)(((double)nCount++ / (double)m_FileSyncTransferData.UPDATE.Count) * 30))) {
                    return;
                }
            }
            Log("UpdateSyncEnQueue e");
            #endregion
        }

        /// <summary>
        /// Walks UPDATE while adding up file sizes. At the first device-bound entry where the
        /// running total plus a 1 MB margin reaches the free space, the saved channel XML clones
        /// are inserted before that entry, so that channel files are sent while space remains.
        /// SyncTotalCount is then recalculated.
        /// </summary>
        private void SetUpdateListForCheckAvailableMemory() {
            long nFileSize = 0;
            long nFreeSize = 0;
            long nTotalSize = 0;

            bool bIsAddChannelData = false;
            int nInsertIndex = 0;

            _addChannelData.Clear();
            foreach (FileObject f in m_FileSyncTransferData.UPDATE) {
                // CheckAvailableMemory is called first, so every entry up to the stop point,
                // PC-bound ones included, adds to the running total. Only device-bound entries can
                // stop the walk.
                if (!CheckAvailableMemory(f, ref nFileSize, ref nFreeSize, ref nTotalSize) && !f.IsLocalFile) {
                    nInsertIndex = m_FileSyncTransferData.UPDATE.IndexOf(f);
                    bIsAddChannelData = true;
                    break;
                }
            }

            Log(string.Format("IsAddChannelData: {0}_fileSize: {1}, freeSize: {2}, totalSize: {3}", bIsAddChannelData.ToString(), nFileSize.ToString(), nFreeSize.ToString(), nTotalSize.ToString()));
            if (bIsAddChannelData) {
                Log("IsAddChannelData is true_Count: " + m_FileSyncTransferData.UPDATE.Count.ToString());
                // Channel XML clones are inserted at the index of the entry that will not fit,
                // which moves that entry and the ones after it back.
                m_FileSyncTransferData.UPDATE.InsertRange(nInsertIndex, _PodCastChannelList);
                Log("after InsertRange count: " + m_FileSyncTransferData.UPDATE.Count.ToString());
                Log("SyncTotalCount before count: " + SyncTotalCount.ToString());
                SyncTotalCount = m_FileSyncTransferData.DELETE.Count + m_FileSyncTransferData.UPDATE.Count;
                Log("SyncTotalCount after count: " + SyncTotalCount.ToString());
            }
        }

        /// <summary>
        /// Adds this file's size to the running transferSize and returns false once free space is
        /// no more than transferSize plus 1,048,576 bytes. For example, with 10,000,000 bytes free
        /// and a total of 9,000,000, the limit of 10,048,576 is reached and the method returns
        /// false.
        /// </summary>
        private bool CheckAvailableMemory(FileObject fileInfo, ref long transferSize, ref long freeSize, ref long totalSize) {
            long free = 0;
            long total = 0;
            // Device memory is queried on every call, through the current transfer connection.
            m_DeviceHelper.GetMemorySize(TransferConnInfo.ConnInfo, ref free, ref total);

            long fileSize = 0;
            // The size is taken from FileSize, then LocalFileSize, then DeviceFileSize, and counts
            // as 0 when all three are empty. A non-numeric size makes long.Parse throw.
            if (string.IsNullOrEmpty(fileInfo.FileSize)) {
                if (string.IsNullOrEmpty(fileInfo.LocalFileSize)) {
                    if (string.IsNullOrEmpty(fileInfo.DeviceFileSize)) {
                        Log("FileSize is 0_" + fileInfo.FileName);
                    }
                    else {
                        fileSize = long.Parse(fileInfo.DeviceFileSize);
                    }
                }
                else {
                    fileSize = long.Parse(fileInfo.LocalFileSize);
                }
            }
            else {
                fileSize = long.Parse(fileInfo.FileSize);
            }

            string channelTitle = ConvertAvailableFileName(Path.GetFileName(Path.GetDirectoryName(fileInfo.DeviceFilePath)));
            if (string.IsNullOrEmpty(channelTitle)) {
                channelTitle = ConvertAvailableFileName(fileInfo.DeviceFilePath);
            }

            _addChannelData.Add(channelTitle);

            transferSize += fileSize;
            freeSize = free;
            totalSize = total;
            if (freeSize <= transferSize + 1048576L) {
                return false;
            }
            else {
                return true;
            }
        }

        /// <summary>
        /// Copies one device file into a channel folder under the PC default podcast folder,
        /// creating that folder if needed. The transfer reports through UpdateSyncCallback. If the
        /// call throws, progress 100 and the end callback are reported so that the job still ends.
        /// </summary>
        protected void LocalUpdate(FileObject fileInfo) {
            string direcotryName = string.Empty;

            if (Path.GetExtension(fileInfo.FileName).ToLowerInvariant() == ".xml" ||
                Path.GetExtension(fileInfo.FileName).ToLowerInvariant() == ".jpg") {
                // Channel XML and JPG files go to a folder named after the file. For example,
                // "Show.xml" goes to "Show".
                direcotryName = Path.GetFileNameWithoutExtension(fileInfo.FileName);
            }
            else {
                if (string.IsNullOrEmpty(Path.GetExtension(fileInfo.FilePath))) {
                    direcotryName = Path.GetFileName(fileInfo.FilePath);
                }
                else {
                    // The folder name is the parent path with its own parent removed. For example,
                    // "D:\A\Show\ep.mp3" gives "D:\A\Show" minus "D:\A", which is "\Show".
                    string parentPath = Path.GetDirectoryName(fileInfo.FilePath);
                    direcotryName = parentPath.Replace(Path.GetDirectoryName(parentPath), "");
                }
            }

            string devicePath = fileInfo.DeviceFilePath.Replace(@"\\", @"\");
            // The doubled backslash from the prefix is collapsed. For example, "P:\Pods" + "\" +
            // "\Show" gives "P:\Pods\Show".
            string localPath = (m_SyncInfo.LocalDefaultPath + "\\" + direcotryName).Replace(@"\\", @"\");

            if (!Directory.Exists(localPath)) {
                Log("create directory: " + localPath);
                Directory.CreateDirectory(localPath);
            }

            try {
                Log(string.Format("Transfer To PC _ device path: {0}, local path: {1}", devicePath, localPath));
                // DeviceFileSize must be numeric, because ulong.Parse throws otherwise and the
                // catch below ends the job.
                m_DeviceHelper.TransferToPC(TransferConnInfo.ConnInfo, new string[] { devicePath }, ulong.Parse(fileInfo.DeviceFileSize), localPath, UpdateSyncCallback, TransferPCFlag.TransferPC_Podcast);
            }
            catch (Exception e) {
                Log("LocalUpdate error: " + e.Message);
                CallBackProgress(100);
                CallBackEnd(null);
            }

            SyncHelper.DebugPrint(" =====> After TransferPC", LogType);
            SyncHelper.DebugPrint(" =====> UPDATE [" + TransferConnInfo.ConnInfo.VolumeInfo.ToString() + "][" + devicePath + "] Local Path: " + localPath, LogType);
            return;
        }

        /// <summary>
        /// Handles error codes before status. A codec error aborts the task. A failure drops the
        /// file from the lists. A memory shortage moves to the next queued connection, or reports
        /// the shortage when none is left. An existing file is recorded as already present. The
        /// return value is always CallBackFlag.
        /// </summary>
        protected override Boolean UpdateSyncCallback(CallbackInfo callInfo) {
            if (CallBackFlag == false) {
                SyncHelper.DebugPrint(" =====> TransferCallback - NULL", LogType);
                return CallBackFlag;
            }

            switch (callInfo.Error) {
                case CallError.CodecError:
                    SyncHelper.DebugPrint(" =====> TransferCallback - CallError.NotInstallCodec ", LogType);
                    FileSyncProvider_Aborted(m_SyncInfo.TaskProvider);
                    return CallBackFlag;

                case CallError.Fail:
                    SyncHelper.DebugPrint(" =====> TransferCallback -  CallError.Fail ", LogType);
                    if (ReferenceEquals(m_FileSyncBaseData.LocalFileList, null)) {
                        SyncHelper.DebugPrint(" =====> TransferCallback -  CallError.Fail(LocalFileList=NULL)", LogType);
                        return CallBackFlag;
                    }

                    if (ReferenceEquals(callInfo.FileInfo, null)) {
                        SyncHelper.DebugPrint(" =====> TransferCallback -  CallError.Fail(FileInfo=NULL)", LogType);
                    }
                    else {
                        Log("Fail- fileinfo: " + callInfo.FileInfo.Path + ", " + callInfo.ErrorMessage.ToString());
                        // Removing the failed file from the lists keeps it out of the metadata
                        // written later.
                        RemoveFailList(callInfo.FileInfo.Path);
                    }
                    // A failed transfer ends its job only on the End status, so a failure reported
                    // mid-transfer does not end it twice.
                    if (callInfo.Status == CallStatus.End && CallBackFlag == true) {
                        CallBackProgress(100);
                        CallBackEnd(callInfo);
                    }
                    return CallBackFlag;

                case CallError.NotEnoughMemory:
                    SyncHelper.DebugPrint(" =====> TransferCallback -  CallError.NotEnoughMemory", LogType);
                    if (!ReferenceEquals(callInfo.FileInfo, null)) {
                        Log("NotEnoughMemory- fileinfo: " + callInfo.FileInfo.Path + ", " + callInfo.ErrorMessage.ToString());
                    }

                    string strlogFile = "Queue Count: {0}, CurrentConn: {1}";
                    int count = FileSyncConnInfoQueue.Count;
                    Log(string.Format(strlogFile, count.ToString(), this.TransferConnInfo.ConnInfo.DisplayVolumeName));

                    // The job in TransferJob is run again, unchanged, against the next volume in
                    // the queue. An empty queue means every volume is full.
                    if (FileSyncConnInfoQueue.Count > 0) {
                        this.TransferConnInfo = FileSyncConnInfoQueue.Dequeue();
                        Log(string.Format("change CurrentConn: {0}", this.TransferConnInfo.ConnInfo.DisplayVolumeName));
                        this.TransferJob.Func(this.TransferJob.FileInfo);
                    }
                    else
                        SyncNotEnoughMemory();

                    return CallBackFlag;

                case CallError.RespFileExists:
                    SyncHelper.DebugPrint(" =====> TransferCallback - Duplicate", LogType);
                    if (!ReferenceEquals(callInfo.FileInfo, null)) {
                        Log("Duplicate- fileinfo: " + callInfo.FileInfo.Path + ", " + callInfo.ErrorMessage.ToString());
                    }
                    // The existing file's details are copied onto the current UPDATE slot by
                    // lowercase file name, and that slot's index is advanced.
                    UpdateDuplicateList(this.TransferJob.FileInfo.FileName.ToLowerInvariant());

                    if (CallBackFlag == true) {
                        CallBackProgress(100);
                        CallBackEnd(callInfo);
                    }

                    return CallBackFlag;
            }

            switch (callInfo.Status) {
                case CallStatus.Start:
                    if (callInfo.FileInfo.IsDirectory) {
                        SyncHelper.DebugPrint(" =====> TransferCallback - CR Dir", LogType);
                        return CallBackFlag;
                    }
                    else {
                        SyncHelper.DebugPrint(" =====> TransferCallback - CR Fil", LogType);
                        CallBackCreate(callInfo);
                    }
                    return CallBackFlag;

                case CallStatus.Transferring:
                    // Transfer progress is logged only at 0 and 100, but it is reported to the
                    // base class on every tick.
                    if (callInfo.Current == 0 || callInfo.Current == 100) {
                        SyncHelper.DebugPrint(" =====> TransferCallback - PRGS(" + callInfo.Current + ")", LogType);
                    }
                    CallBackProgress((int)callInfo.Current);
                    return CallBackFlag;

                case CallStatus.End:
                    SyncHelper.DebugPrint(" =====> TransferCallback - ED", LogType);
                    CallBackEnd(callInfo);
                    return CallBackFlag;

                case CallStatus.Cancel:
                    SyncHelper.DebugPrint(" =====> TransferCallback - CNC", LogType);
                    return CallBackFlag;
            }
            return CallBackFlag;
        }

        /// <summary>
        /// Removes a failed file, matched by the file name of the failed path, from the source list
        /// and from UPDATE. In two-way mode the device list is searched first and the PC list only
        /// when the device list has no match.
        /// </summary>
        private void RemoveFailList(string path) {
            if (_PodCastSyncType == PodcastSyncType.OneWaySync_Device) {
                FileObject obj = m_FileSyncBaseData.LocalFileList.Find(p => p.FileName == Path.GetFileName(path));
                if (!ReferenceEquals(obj, null)) {
                    m_FileSyncBaseData.LocalFileList.Remove(obj);
                    m_FileSyncTransferData.UPDATE.Remove(obj);
                }
            }
            else if (_PodCastSyncType == PodcastSyncType.OneWaySync_PC) {
                FileObject obj = m_FileSyncBaseData.DeviceFileList.Find(p => p.FileName == Path.GetFileName(path));
                if (!ReferenceEquals(obj, null)) {
                    m_FileSyncBaseData.DeviceFileList.Remove(obj);
                    m_FileSyncTransferData.UPDATE.Remove(obj);
                }
            }
            else {
                FileObject obj = m_FileSyncBaseData.DeviceFileList.Find(p => p.FileName == Path.GetFileName(path));
                if (ReferenceEquals(obj, null)) {
                    obj = m_FileSyncBaseData.LocalFileList.Find(p => p.FileName == Path.GetFileName(path));
                    if (!ReferenceEquals(obj, null)) {
                        m_FileSyncBaseData.LocalFileList.Remove(obj);
                        m_FileSyncTransferData.UPDATE.Remove(obj);
                    }
                }
                else {
                    m_FileSyncBaseData.DeviceFileList.Remove(obj);
                    m_FileSyncTransferData.UPDATE.Remove(obj);
                }
            }
        }

        /// <summary>
        /// Fills the current UPDATE slot, UpdateFileCount, from the copy already on the
        /// destination, then advances the index. This keeps the index in step with CallBackCreate,
        /// which also uses one slot per job. In one-way modes a missing match makes obj null.
        /// </summary>
        private void UpdateDuplicateList(string fileName) {
            if (_PodCastSyncType == PodcastSyncType.OneWaySync_Device) {
                FileObject obj = m_FileSyncBaseData.DeviceFileList.Find(p => p.DeviceFileName.ToLowerInvariant() == fileName);
                // The device path is stored as folder plus name because obj.DeviceFilePath holds
                // the folder here.
                m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileName = obj.DeviceFileName;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFilePath = obj.DeviceFilePath + @"\" + obj.DeviceFileName;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileInfo = obj.DeviceFileInfo;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileSize = obj.DeviceFileSize;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileDate = obj.DeviceFileDate;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].DevicePUOID = obj.DevicePUOID;
                UpdateFileCount++;
            }
            else if (_PodCastSyncType == PodcastSyncType.OneWaySync_PC) {
                FileObject obj = m_FileSyncBaseData.LocalFileList.Find(p => p.LocalFileName.ToLowerInvariant() == fileName);
                m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFileName = obj.LocalFileName;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFilePath = obj.LocalFilePath + @"\" + obj.DeviceFileName;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFileInfo = obj.LocalFileInfo;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFileSize = obj.LocalFileSize;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFileDate = obj.LocalFileDate;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalPUOID = obj.LocalPUOID;
                UpdateFileCount++;
            }
            else {
                FileObject obj = m_FileSyncBaseData.LocalFileList.Find(p => p.LocalFileName.ToLowerInvariant() == fileName);
                if (!ReferenceEquals(obj, null)) {
                    obj = m_FileSyncBaseData.DeviceFileList.Find(p => p.DeviceFileName.ToLowerInvariant() == fileName);
                    m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileName = obj.DeviceFileName;
                    m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFilePath = obj.DeviceFilePath + @"\" + obj.DeviceFileName;
                    m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileInfo = obj.DeviceFileInfo;
                    m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileSize = obj.DeviceFileSize;
                    m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileDate = obj.DeviceFileDate;
                    m_FileSyncTransferData.UPDATE[UpdateFileCount].DevicePUOID = obj.DevicePUOID;
                }
                else {
                    obj = m_FileSyncBaseData.DeviceFileList.Find(p => p.DeviceFileName.ToLowerInvariant() == fileName);
                    if (!ReferenceEquals(obj, null)) {
                        m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFileName = obj.LocalFileName;
                        m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFilePath = obj.LocalFilePath + @"\" + obj.DeviceFileName;
                        m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFileInfo = obj.LocalFileInfo;
                        m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFileSize = obj.LocalFileSize;
                        m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFileDate = obj.LocalFileDate;
                        m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalPUOID = obj.LocalPUOID;
                    }
                }
                UpdateFileCount++;
            }
        }

        /// <summary>
        /// Records where the file that has just started transferring came from and where it goes,
        /// in UPDATE[UpdateFileCount], then advances the index. Files that arrive on the PC are
        /// also registered in PodcastDB. Jobs and slots stay paired only while UPDATE's order
        /// matches the order in which jobs start.
        /// </summary>
        protected override void CallBackCreate(CallbackInfo callInfo) {
            if (UpdateFileCount < 0) {
                SyncHelper.DebugPrint(" =====> UpdateFileCount < 0", LogType);
                UpdateFileCount = 0;
            }

            // When the index is past the end of UPDATE, the method returns without changing
            // anything or advancing.
            if (m_FileSyncTransferData.UPDATE.Count <= UpdateFileCount) {
                SyncHelper.DebugPrint(" =====> UPDATE.Count <= UpdateFileCount", LogType);
                return;
            }

            bool bDeviceConn = false;
            // A non-null connection means the destination is the device, so Path is the device
            // path and SourcePath is on the PC. Without one, the roles are swapped.
            if (!ReferenceEquals(callInfo.FileInfo.ConInfo, null)) {
                bDeviceConn = true;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileInfo = callInfo.FileInfo.ConInfo.VolumeInfo;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileDate = callInfo.FileInfo.ConInfo.HardwareIndex.ToString();
            }
            if (bDeviceConn) {
                m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileName = m_FileSyncTransferData.UPDATE[UpdateFileCount].FileName = Path.GetFileName(callInfo.FileInfo.Path);
                m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFilePath = m_FileSyncTransferData.UPDATE[UpdateFileCount].FilePath = callInfo.FileInfo.Path;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFileName = Path.GetFileName(callInfo.FileInfo.SourcePath);
                m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFilePath = callInfo.FileInfo.SourcePath;
            }
            else {
                m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileName = Path.GetFileName(callInfo.FileInfo.SourcePath);
                m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFilePath = callInfo.FileInfo.SourcePath;
                m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFileName = m_FileSyncTransferData.UPDATE[UpdateFileCount].FileName = Path.GetFileName(callInfo.FileInfo.Path);
                m_FileSyncTransferData.UPDATE[UpdateFileCount].LocalFilePath = m_FileSyncTransferData.UPDATE[UpdateFileCount].FilePath = callInfo.FileInfo.Path;
            }
            m_FileSyncTransferData.UPDATE[UpdateFileCount].DeviceFileSize = callInfo.FileInfo.Size.ToString();
            m_FileSyncTransferData.UPDATE[UpdateFileCount].DevicePUOID = callInfo.FileInfo.PUOID.ToString();

            // Registration runs for files written to the PC, and for every transfer in PC-bound
            // mode. Channel URL, episode URL and duration come from device channel data matched by
            // the destination folder name.
            if (_PodCastSyncType == PodcastSyncType.OneWaySync_PC || !bDeviceConn) {
                VideoInfo info = new VideoInfo(string.Empty);
                try {
                    string channelTitle = ConvertAvailableFileName(Path.GetFileName(Path.GetDirectoryName(callInfo.FileInfo.Path)));
                    info.ChannelURL = m_ChannelData_Device.Find(p => ConvertAvailableFileName(p.Title) == channelTitle).ChannelURL;

                    info.FilePath = callInfo.FileInfo.Path;
                    info.EpisodeURL = FindChannelObjectType(m_ChannelData_Device, Path.GetFileName(callInfo.FileInfo.Path), channelTitle, ChannelObjectFindType.Url);
                    // An empty Duration makes Convert.ToInt64 throw a FormatException. The catch
                    // logs the partial info, and AddItem still runs with what was filled in.
                    info.PlayLength = System.Convert.ToInt64(FindChannelObjectType(m_ChannelData_Device, Path.GetFileName(callInfo.FileInfo.Path), channelTitle, ChannelObjectFindType.Duration));
                }
                catch (Exception e) {
                    Log("ChannelURL: " + info.ChannelURL);
                    Log("EpisodeURL: " + info.EpisodeURL);
                    Log("PlayLength: " + info.PlayLength.ToString());
                    Log(string.Format("error path: {0}, msg: {1}", callInfo.FileInfo.Path, e.Message));
                }

                // A false result puts the path in _failedToRegisterDBList, so that
                // CollectSerializeData leaves it out of the metadata.
                bool bRet = m_PluginHost.PodcastDB.AddItem(callInfo.FileInfo.Path, info);
                if (!bRet) {
                    Log(string.Format("podcastdb additem result: {0}, path: {1}", bRet.ToString(), callInfo.FileInfo.Path));
                    _failedToRegisterDBList.Add(callInfo.FileInfo.Path);
                }
            }

            UpdateFileCount++;
        }

        /// <summary>
        /// Sends one PC file into a channel folder under the target connection's default device
        /// path, keeping the year and album tags. The folder is derived from the file name for XML
        /// and JPG files and from FilePath otherwise.
        /// </summary>
        protected override void DeviceUpdate(FileObject fileInfo) {
            string direcotryName = string.Empty;
            string sourcePath;

            sourcePath = sourcePath = fileInfo.FilePath + @"\" + fileInfo.FileName;
            if (Path.GetExtension(fileInfo.FileName).ToLowerInvariant() == ".xml" ||
                Path.GetExtension(fileInfo.FileName).ToLowerInvariant() == ".jpg") {
                direcotryName = Path.GetFileNameWithoutExtension(fileInfo.FileName);
                // One trailing dot is removed. For example, "Show..xml" gives "Show." and then
                // "Show".
                if (direcotryName[direcotryName.Length - 1] == '.') {
                    direcotryName = direcotryName.Remove(direcotryName.Length - 1);
                }
            }
            else {
                // When FilePath includes the file name, the parent folder names the channel and
                // LocalFilePath is preferred as the source. Otherwise FilePath is the folder
                // itself.
                if (!string.IsNullOrEmpty(Path.GetExtension(fileInfo.FilePath))) {
                    direcotryName = Path.GetFileName(Path.GetDirectoryName(fileInfo.FilePath));
                    if (!string.IsNullOrEmpty(fileInfo.LocalFilePath))
                        sourcePath = fileInfo.LocalFilePath;
                }
                else {
                    direcotryName = Path.GetFileName(fileInfo.FilePath);
                }
            }

            Log("TransferToDevice s_direcotryName: " + direcotryName);
            m_DeviceHelper.TransferToDevice(TransferConnInfo.ConnInfo,
                                            new string[] { sourcePath },
                                            TransferConnInfo.DefaultPath + direcotryName,
                                            string.Empty,
                                            UpdateSyncCallback,
                                            TransferDeviceSyncFlag.transferdevice_keepyear | TransferDeviceSyncFlag.transferdevice_keepalbum);
            SyncHelper.DebugPrint("TransferToDevice e_UPDATE [" + TransferConnInfo.ConnInfo.VolumeInfo.ToString() + "][" + TransferConnInfo.DefaultPath + direcotryName + "] Local Path: " + fileInfo.FilePath, LogType);
        }

        /// <summary>
        /// Deletes a channel folder file on the volume stored in DeviceFileInfo. The windows_mobile
        /// platform is handed to DeviceDelete_VM. When neither connection is on that volume,
        /// nothing is deleted.
        /// </summary>
        protected override void DeviceDelete(FileObject fileInfo) {
            if (m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace(" ", "_") == PCFileBaseInfo.FileSyncDevicePlatform.windows_mobile.ToString()) {
                DeviceDelete_VM(fileInfo);
            }
            else {
                string devicePath = string.Empty;
                string deleteFolder = string.Empty;
                // XML and JPG entries live in a folder named after the file, for example
                // "Show\Show.xml".
                if (Path.GetExtension(fileInfo.FileName).ToLowerInvariant() == ".xml" || Path.GetExtension(fileInfo.FileName).ToLowerInvariant() == ".jpg") {
                    devicePath = Path.GetFileNameWithoutExtension(fileInfo.FileName) + @"\" + fileInfo.FileName;
                    // A channel XML that is not also being sent again means the channel is gone,
                    // so its whole folder is deleted as well.
                    if (Path.GetExtension(fileInfo.FileName).ToLowerInvariant() == ".xml" && !m_FileSyncTransferData.UPDATE.Contains(fileInfo)) {
                        deleteFolder = Path.GetFileNameWithoutExtension(fileInfo.FileName);
                        SyncHelper.DebugPrint(" =====> Delete Folder Exist", LogType);
                    }
                }
                else if (string.IsNullOrEmpty(Path.GetExtension(fileInfo.FilePath))) {
                    devicePath = Path.GetFileName(fileInfo.FilePath) + @"\" + fileInfo.DeviceFileName;
                }
                else {
                    Log("fileInfo.FilePath: " + fileInfo.FilePath);
                    devicePath = Path.GetFileName(Path.GetDirectoryName(fileInfo.FilePath)) + @"\" + fileInfo.DeviceFileName;
                }

                Log("devicePath: " + devicePath);
                // The file delete reports through DeleteSyncCallback. The folder delete passes no
                // callback, so each job reports only once through DeleteSyncCallback.
                if (m_ConnInfoDict[FileSyncConnectionOrder.First].VolumeInfo == fileInfo.DeviceFileInfo) {
                    m_DeviceHelper.Delete(m_ConnInfoDict[FileSyncConnectionOrder.First], m_SyncInfo.DefaultPath[FileSyncConnectionOrder.First] + devicePath, null, DeleteSyncCallback);
                    if (!string.IsNullOrEmpty(deleteFolder)) {
                        m_DeviceHelper.Delete(m_ConnInfoDict[FileSyncConnectionOrder.First], m_SyncInfo.DefaultPath[FileSyncConnectionOrder.First] + deleteFolder, null, null);
                    }
                }
                else if (m_ConnInfoDict.ContainsKey(FileSyncConnectionOrder.Second) && m_ConnInfoDict[FileSyncConnectionOrder.Second].VolumeInfo == fileInfo.DeviceFileInfo) {
                    m_DeviceHelper.Delete(m_ConnInfoDict[FileSyncConnectionOrder.Second], m_SyncInfo.DefaultPath[FileSyncConnectionOrder.Second] + devicePath, null, DeleteSyncCallback);
                    if (!string.IsNullOrEmpty(deleteFolder)) {
                        m_DeviceHelper.Delete(m_ConnInfoDict[FileSyncConnectionOrder.Second], m_SyncInfo.DefaultPath[FileSyncConnectionOrder.Second] + deleteFolder, null, null);
                    }
                }
            }

            SyncHelper.DebugPrint(" =====> DELETE [" + fileInfo.DeviceFileInfo.ToString() + "] Device Path: " + fileInfo.DeviceFilePath, LogType);
        }

        /// <summary>
        /// Builds DELETE before UPDATE because the update checks look at pending deletes. Progress
        /// checkpoints are 30 after DELETE and 50 after UPDATE. When the LogLevel registry value is
        /// 0, all input lists are dumped to the log first.
        /// </summary>
        protected void FileSyncCheck_List() {
            Log("FileSyncCheckForKiescast s");

            PodcastSyncType eSyncType = _PodCastSyncType;

            Log(eSyncType.ToString());

            if (CallBackFlag == false) {
                return;
            }

            try {
                object logLevel = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Quavilor\Kies2.0\", "LogLevel", -1);
                if (int.Parse(logLevel.ToString()) == 0) {
                    LogListForDebug();
                }
            }
            catch (Exception e) {
                Log("LogListForDebug error: " + e.Message);
            }

            if (eSyncType == PodcastSyncType.OneWaySync_Device) {
                // In device-bound mode, delete entries are converted to device-side objects and
                // update entries are renamed to avoid name clashes on the device.
                m_FileSyncTransferData.DELETE = LocalToDeviceObject(CheckDeleteList());
                if (!PreProgress(30)) {
                    return;
                }
                m_FileSyncTransferData.UPDATE = RenamingDuplicatedObject(CheckUpdateList());
                if (!PreProgress(50)) {
                    return;
                }
            }
            else if (eSyncType == PodcastSyncType.OneWaySync_PC) {
                m_FileSyncTransferData.DELETE = DeviceToPCObject(CheckDeleteList_PC());
                if (!PreProgress(30)) {
                    return;
                }
                m_FileSyncTransferData.UPDATE = RenamingDuplicatedObject_PC(CheckUpdateList_PC());
                if (!PreProgress(50)) {
                    return;
                }
            }
            else {
                m_FileSyncTransferData.DELETE = CheckDeleteList_TwoWay();
                if (!PreProgress(30)) {
                    return;
                }
                m_FileSyncTransferData.UPDATE = CheckUpdateList_TwoWay();
                if (!PreProgress(50)) {
                    return;
                }
            }

            if (m_FileSyncTransferData.UPDATE.Count > 0) {
                // Entries that need no conversion sort ahead of those that do. Within each group
                // the smaller file goes first. An empty FileSize counts as 0; a non-numeric size
                // throws from ulong.Parse here.
                m_FileSyncTransferData.UPDATE.Sort(delegate(FileObject n1, FileObject n2) {
                    int nCompare = n1.NeedConvert.CompareTo(n2.NeedConvert);
                    if (nCompare != 0) {
                        return nCompare;
                    }
                    ulong r1 = string.IsNullOrEmpty(n1.FileSize) ? 0 : ulong.Parse(n1.FileSize);
                    ulong r2 = string.IsNullOrEmpty(n2.FileSize) ? 0 : ulong.Parse(n2.FileSize);
                    return r1.CompareTo(r2);
                });
            }
            Log("FileSyncCheckForKiescast e");
        }

        /// <summary>
        /// Logs every device, PC and metadata entry. FileSyncCheck_List calls it only when LogLevel
        /// is 0.
        /// </summary>
        private void LogListForDebug() {
            Log("DeviceFileList: " + m_FileSyncBaseData.DeviceFileList.Count.ToString());
            foreach (FileObject f in m_FileSyncBaseData.DeviceFileList) {
                Log(string.Format("path: {0}, name: {1}, info: {2}", f.FilePath, f.FileName, f.DeviceFileInfo.ToString()));
            }
            Log("LocalFileList: " + m_FileSyncBaseData.LocalFileList.Count.ToString());
            foreach (FileObject f in m_FileSyncBaseData.LocalFileList) {
                Log(string.Format("path: {0}, name: {1}", f.FilePath, f.FileName));
            }
            Log("MetaFileList: " + m_FileSyncBaseData.MetaFileList.Count.ToString());
            foreach (FileObject f in m_FileSyncBaseData.MetaFileList) {
                Log(string.Format("path: {0}, name: {1}", f.FilePath, f.FileName));
            }
        }

        /// <summary>
        /// Converts each entry to its PC-side form and drops entries that have no metadata match.
        /// </summary>
        protected List<FileObject> DeviceToPCObject(List<FileObject> fileList) {
            List<FileObject> pcFileList = new List<FileObject>();
            foreach (FileObject deviceObject in fileList) {
                FileObject delete = DeviceToPCObject(deviceObject);
                if (!ReferenceEquals(delete, null)) {
                    pcFileList.Add(delete);
                }
            }
            return pcFileList;
        }

        /// <summary>
        /// Finds the metadata entry with the same name, size and path, and returns a new object
        /// holding only its PC-side fields with IsLocalFile set to true. It returns null when there
        /// is no match.
        /// </summary>
        protected FileObject DeviceToPCObject(FileObject deviceObject) {
            FileObject localObject = m_FileSyncBaseData.MetaFileList.Find(p => p.FileName == deviceObject.FileName && p.FileSize == deviceObject.FileSize && p.FilePath == deviceObject.FilePath);
            if (!ReferenceEquals(localObject, null)) {
                FileObject pc = new FileObject();
                pc.FileDate = localObject.FileDate;
                pc.FileName = localObject.FileName;
                pc.FilePath = localObject.FilePath;
                pc.FileSize = localObject.FileSize;
                pc.FileType = localObject.FileType;

                pc.LocalFileInfo = localObject.LocalFileInfo;
                pc.LocalFilePath = localObject.LocalFilePath;
                pc.LocalFileName = localObject.LocalFileName;
                pc.LocalFileSize = localObject.LocalFileSize;
                pc.LocalFileDate = localObject.LocalFileDate;
                pc.LocalPUOID = localObject.LocalPUOID;
                pc.IsLocalFile = true;
                return pc;
            }
            return null;
        }

        /// <summary>
        /// Finds PC copies to delete because their episode is gone from the device: metadata
        /// entries missing from the device but still on the PC. Progress runs from 20 to 30.
        /// </summary>
        protected List<FileObject> CheckDeleteList_PC() {
            Log("CheckDeleteList_PC s");
            List<FileObject> deleteList = new List<FileObject>();
            int deleteTotal = m_FileSyncBaseData.MetaFileList.Count;
            int nCount = 0;

            // With no PC files, there is nothing to delete.
            if (m_FileSyncBaseData.LocalFileList.Count == 0)
                return deleteList;

            // An empty device list means every episode was removed there, so each metadata entry
            // still on the PC is deleted. This case reports no progress.
            if (m_FileSyncBaseData.DeviceFileList.Count == 0) {
                if (m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace(" ", "_") == PCFileBaseInfo.FileSyncDevicePlatform.windows_mobile.ToString()) {
                    PCFileBaseInfo.PCFileComparer_VM pcFileComparer = new PCFileBaseInfo.PCFileComparer_VM();
                    foreach (FileObject meta in m_FileSyncBaseData.MetaFileList) {
                        if (m_FileSyncBaseData.LocalFileList.Contains(meta, pcFileComparer)) {
                            deleteList.Add(meta);
                        }
                    }
                }
                else {
                    PCFileBaseInfo.PCFileComparer_PC pcFileComparer = new PCFileBaseInfo.PCFileComparer_PC();
                    foreach (FileObject meta in m_FileSyncBaseData.MetaFileList) {
                        if (m_FileSyncBaseData.LocalFileList.Contains(meta, pcFileComparer)) {
                            deleteList.Add(meta);
                        }
                    }
                }
                return deleteList;
            }

            if (m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace(" ", "_") == PCFileBaseInfo.FileSyncDevicePlatform.windows_mobile.ToString()) {
                PCFileBaseInfo.DeviceFileComparer_VM deviceFileComparer = new PCFileBaseInfo.DeviceFileComparer_VM();
                PCFileBaseInfo.PCFileComparer_VM pcFileComparer = new PCFileBaseInfo.PCFileComparer_VM();

                foreach (FileObject meta in m_FileSyncBaseData.MetaFileList) {
                    if (!m_FileSyncBaseData.DeviceFileList.Contains(meta, deviceFileComparer) &&
                        m_FileSyncBaseData.LocalFileList.Contains(meta, pcFileComparer)) {
                        deleteList.Add(meta);
                    }

                    if (!PreProgress(20 + (int)((double)((double)nCount++ / (double)deleteTotal) * 10))) {
                        return deleteList;
                    }
                }
            }
            else {
                PCFileBaseInfo.DeviceFileComparer deviceFileComparer = new PCFileBaseInfo.DeviceFileComparer();
                PCFileBaseInfo.PCFileComparer_PC pcFileComparer = new PCFileBaseInfo.PCFileComparer_PC();

                foreach (FileObject meta in m_FileSyncBaseData.MetaFileList) {
                    if (!m_FileSyncBaseData.DeviceFileList.Contains(meta, deviceFileComparer) &&
                        m_FileSyncBaseData.LocalFileList.Contains(meta, pcFileComparer)) {
                        deleteList.Add(meta);
                    }

                    if (!PreProgress(20 + (int)((double)((double)nCount++ / (double)deleteTotal) * 10))) {
                        return deleteList;
                    }
                }
            }

            Log("CheckDeleteList_PC e");
            return deleteList;
        }

        /// <summary>
        /// For each metadata entry: on the device but gone from the PC, the device copy is deleted.
        /// Gone from the device but still on the PC, the PC copy is deleted. Gone from both,
        /// nothing happens. Progress runs from 20 to 30.
        /// </summary>
        protected List<FileObject> CheckDeleteList_TwoWay() {
            Log("CheckDeleteList_TwoWay s");
            List<FileObject> list = new List<FileObject>();

            List<FileObject> deviceList = m_FileSyncBaseData.DeviceFileList;
            List<FileObject> pcList = m_FileSyncBaseData.LocalFileList;
            List<FileObject> metaList = m_FileSyncBaseData.MetaFileList;

            int index = 0;
            int total = metaList.Count;

            if (m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace(" ", "_") == PCFileBaseInfo.FileSyncDevicePlatform.windows_mobile.ToString()) {
                PCFileBaseInfo.DeviceFileComparer_VM deviceFileComparer = new PCFileBaseInfo.DeviceFileComparer_VM();
                PCFileBaseInfo.PCFileComparer_VM pcFileComparer = new PCFileBaseInfo.PCFileComparer_VM();

                foreach (FileObject metaObj in metaList) {
                    if (deviceList.Contains(metaObj, deviceFileComparer)) {
                        if (!pcList.Contains(metaObj, pcFileComparer)) {
                            Log("delete device file: " + metaObj.FileName);
                            list.Add(LocalToDeviceObject(metaObj));
                        }
                    }
                    else {
                        if (pcList.Contains(metaObj, pcFileComparer)) {
                            Log("delete local file: " + metaObj.FileName);
                            // metaObj comes from MetaFileList, so DeviceToPCObject always finds at
                            // least metaObj itself and the result is not null.
                            list.Add(DeviceToPCObject(metaObj));
                        }
                    }
                    if (!PreProgress(20 + (int)((double)((double)index++ / (double)total) * 10))) {
                        return list;
                    }
                }
            }
            else {
                PCFileBaseInfo.DeviceFileComparer deviceFileComparer = new PCFileBaseInfo.DeviceFileComparer();
                PCFileBaseInfo.PCFileComparer_PC pcFileComparer = new PCFileBaseInfo.PCFileComparer_PC();

                foreach (FileObject metaObj in metaList) {
                    if (deviceList.Contains(metaObj, deviceFileComparer)) {
                        if (!pcList.Contains(metaObj, pcFileComparer)) {
                            Log("delete device file: " + metaObj.FileName);
                            list.Add(LocalToDeviceObject(metaObj));
                        }
                    }
                    else {
                        if (pcList.Contains(metaObj, pcFileComparer)) {
                            Log("delete local file: " + metaObj.FileName);
                            list.Add(DeviceToPCObject(metaObj));
                        }
                    }
                    if (!PreProgress(20 + (int)((double)((double)index++ / (double)total) * 10))) {
                        return list;
                    }
                }
            }

            Log("CheckDeleteList_TwoWay e_delete count: " + list.Count.ToString());
            return list;
        }

        /// <summary>
        /// Finds device files to copy to the PC. Files already on the PC under the same episode URL
        /// are recorded as duplicates with their Tag set to that URL. Progress runs from 30 to 50.
        /// </summary>
        protected List<FileObject> CheckUpdateList_PC() {
            Log("CheckUpdateList_PC s");
            List<FileObject> updateObjList = new List<FileObject>();

            int nCount = 0;
            int updateTotal = m_FileSyncBaseData.DeviceFileList.Count + m_FileSyncBaseData.MetaFileList.Count;

            // First sync: every device file, XML and JPG included, is matched against every PC
            // file by URL.
            if (m_FileSyncBaseData.MetaFileList.Count == 0) {//삭제된 파일이 없을 때
                foreach (FileObject deviceItem in m_FileSyncBaseData.DeviceFileList) {
                    string strUrl = GetUrlforDevicePodcast(deviceItem);

                    FileObject findPCObj = null;
                    foreach (FileObject pcObj in m_FileSyncBaseData.LocalFileList) {
                        if (strUrl == GetUrlforPCDatas(pcObj)) {
                            findPCObj = pcObj;
                            findPCObj.Tag = strUrl; //For Merge PC and Device Podcast.xml
                            break;
                        }
                    }

                    if (findPCObj == null) {
                        //pc에 설치되어 있지 않을 때
                        updateObjList.Add(deviceItem);
                    }
                    else {
                        _fileObjectDuplicate.Add(findPCObj);
                    }
                }
                return updateObjList;
            }

            // On the windows_mobile platform there is no URL matching. Device files missing from
            // metadata are queued, and so are metadata entries missing from the PC that are still
            // on the device and not pending delete.
            if (m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace(" ", "_") == PCFileBaseInfo.FileSyncDevicePlatform.windows_mobile.ToString()) {
                PCFileBaseInfo.DeviceFileComparer_VM deviceFileComparer = new PCFileBaseInfo.DeviceFileComparer_VM();
                PCFileBaseInfo.PCFileComparer_VM pcFileComparer = new PCFileBaseInfo.PCFileComparer_VM();

                foreach (FileObject device in m_FileSyncBaseData.DeviceFileList) {
                    if (!m_FileSyncBaseData.MetaFileList.Contains(device, deviceFileComparer)) {
                        updateObjList.Add(device);
                    }

                    if (!PreProgress(30 + (int)((double)((double)nCount++ / (double)updateTotal) * 20))) {
                        return updateObjList;
                    }
                }

                foreach (FileObject meta in m_FileSyncBaseData.MetaFileList) {
                    if (!m_FileSyncBaseData.LocalFileList.Contains(meta, pcFileComparer) &&
                        !m_FileSyncTransferData.DELETE.Contains(meta, deviceFileComparer) &&
                        m_FileSyncBaseData.DeviceFileList.Contains(meta, deviceFileComparer)) {
                        updateObjList.Add(meta);
                    }

                    if (!PreProgress(30 + (int)((double)((double)nCount++ / (double)updateTotal) * 20))) {
                        return updateObjList;
                    }
                }
            }
            else {
                PCFileBaseInfo.DeviceFileComparer deviceFileComparer = new PCFileBaseInfo.DeviceFileComparer();
                string url;
                foreach (FileObject deviceItem in m_FileSyncBaseData.DeviceFileList) {
                    // Channel XML and JPG files are skipped, because channel files are handled by
                    // GetChannelFileList_PC.
                    if (Path.GetExtension(deviceItem.FileName).ToLowerInvariant() == ".xml" || Path.GetExtension(deviceItem.FileName).ToLowerInvariant() == ".jpg") {
                        continue;  //include in meta file
                    }

                    if (!m_FileSyncBaseData.MetaFileList.Contains(deviceItem, deviceFileComparer)) {
                        //meta에는 없고(meta TAG 값에도 자신의 URL은 없음 ), xml은 제외
                        url = GetUrlforDevicePodcast(deviceItem);
                        // A device file without an episode URL is skipped, because it could not be
                        // linked to a channel later.
                        if (string.IsNullOrEmpty(url)) //이후 PC로의 Update 항목에서 에러 발생가능.
                        {
                            Log("deviceitem url is null_" + deviceItem.FilePath);
                            continue;
                        }

                        FileObject findPCObj = null;
                        foreach (FileObject pcObj in m_FileSyncBaseData.LocalFileList) {
                            if (url == GetUrlforPCDatas(pcObj)) {
                                // A URL match on a different volume ends the search without a
                                // partner, so the device file is still queued.
                                if (deviceItem.DeviceFileInfo != pcObj.DeviceFileInfo) {
                                    break;
                                }
                                findPCObj = pcObj;
                                findPCObj.Tag = url; //For Merge PC and Device Podcast.xml
                                break;
                            }
                        }

                        if (findPCObj == null) {
                            //pc에 설치되어 있지 않을 때
                            updateObjList.Add(deviceItem);
                        }
                        else {
                            _fileObjectDuplicate.Add(findPCObj);
                        }
                    }

                    if (!PreProgress(30 + (int)((double)((double)nCount++ / (double)updateTotal) * 20))) {
                        return updateObjList;
                    }
                }

                foreach (FileObject meta in m_FileSyncBaseData.MetaFileList) {
                    PCFileBaseInfo.PCFileComparer_PC pcFileComparer = new PCFileBaseInfo.PCFileComparer_PC();
                    if (!m_FileSyncBaseData.LocalFileList.Contains(meta, pcFileComparer) &&
                        !m_FileSyncTransferData.DELETE.Contains(meta, deviceFileComparer) &&
                        m_FileSyncBaseData.DeviceFileList.Contains(meta, deviceFileComparer)) {
                        updateObjList.Add(meta);
                    }

                    if (!PreProgress(30 + (int)((double)((double)nCount++ / (double)updateTotal) * 20))) {
                        return updateObjList;
                    }
                }
            }

            Log("CheckUpdateList_PC e");
            return updateObjList;
        }

        /// <summary>
        /// Builds both directions and renames each one separately. PC files with no device match by
        /// URL go to the device, device files with no PC match go to the PC, and matches become
        /// duplicates. With metadata present, files already recorded in metadata, or (except on
        /// windows_mobile) pending deletion, are not copied again.
        /// </summary>
        protected List<FileObject> CheckUpdateList_TwoWay() {
            Log("CheckUpdateList_TwoWay s");
            List<FileObject> updateList = new List<FileObject>();

            List<FileObject> toDevice = new List<FileObject>();
            List<FileObject> toPC = new List<FileObject>();
            List<FileObject> deviceList = m_FileSyncBaseData.DeviceFileList;
            List<FileObject> pcList = m_FileSyncBaseData.LocalFileList;
            List<FileObject> metaList = m_FileSyncBaseData.MetaFileList;
            List<FileObject> meta_PCList = m_FileSyncBaseData.MetaFileList_PC;

            int index = 0;
            int total = metaList.Count + deviceList.Count + pcList.Count;

            if (m_DeviceHelper.Device.Platform.ToLowerInvariant().Replace(" ", "_") == PCFileBaseInfo.FileSyncDevicePlatform.windows_mobile.ToString()) {
                PCFileBaseInfo.DeviceFileComparer_VM deviceFileComparer = new PCFileBaseInfo.DeviceFileComparer_VM();
                PCFileBaseInfo.PCFileComparer_VM pcFileComparer = new PCFileBaseInfo.PCFileComparer_VM();

                // First sync on windows_mobile: both directions use URL matching only and report
                // no progress.
                if (metaList.Count == 0) {
                    foreach (FileObject pcObj in pcList) {
                        string strUrl = GetUrlforPCDatas(pcObj);
                        FileObject findDeviceObj = null;
                        foreach (FileObject device in deviceList) {
                            if (strUrl == GetUrlforDevicePodcast(device)) {
                                findDeviceObj = device;
                                findDeviceObj.Tag = strUrl; //For Merge PC and Device Podcast.xml
                                break;
                            }
                        }


                        if (findDeviceObj == null) {
                            Log("update local->device file: " + pcObj.FileName);
                            toDevice.Add(pcObj);
                        }
                        else {
                            // A duplicate is added only once, as judged by the comparer, because
                            // both direction loops can find the same pair.
                            if (!_fileObjectDuplicate.Contains(findDeviceObj, pcFileComparer)) {
                                Log("duplicate file: " + findDeviceObj.FileName);
                                _fileObjectDuplicate.Add(findDeviceObj);
                            }
                        }
                    }

                    foreach (FileObject device in deviceList) {
                        string strUrl = GetUrlforDevicePodcast(device);
                        FileObject findPCObj = null;
                        foreach (FileObject pcObj in pcList) {
                            if (strUrl == GetUrlforPCDatas(pcObj)) {
                                findPCObj = pcObj;
                                findPCObj.Tag = strUrl; //For Merge PC and Device Podcast.xml
                                break;
                            }
                        }

                        if (findPCObj == null) {
                            Log("update device->local file: " + device.FileName);
                            toPC.Add(device);
                        }
                        else {
                            if (!_fileObjectDuplicate.Contains(findPCObj, pcFileComparer)) {
                                Log("duplicate file: " + findPCObj.FileName);
                                _fileObjectDuplicate.Add(findPCObj);
                            }
                        }
                    }
                }
                else {
                    foreach (FileObject pcObj in pcList) {
                        string strUrl = GetUrlforPCDatas(pcObj);
                        FileObject findPCObj = null;
                        foreach (FileObject device in deviceList) {
                            if (strUrl == GetUrlforDevicePodcast(device)) {
                                findPCObj = device;
                                findPCObj.Tag = strUrl; //For Merge PC and Device Podcast.xml
                                break;
                            }
                        }


                        // When there is no device match, the PC file is queued only if metadata
                        // does not already record it. A recorded file was deleted on the device
                        // and is handled by the delete list.
                        if (findPCObj == null) {
                            if (!metaList.Contains(pcObj, pcFileComparer)) {
                                Log("update local->device file: " + pcObj.FileName);
                                toDevice.Add(pcObj);
                            }
                        }
                        else {
                            if (!_fileObjectDuplicate.Contains(findPCObj, pcFileComparer)) {
                                Log("duplicate file: " + findPCObj.FileName);
                                _fileObjectDuplicate.Add(findPCObj);
                            }
                        }

                        if (!PreProgress(30 + (int)((double)((double)index++ / (double)total) * 20))) {
                            return updateList;
                        }
                    }

                    // Channel XML and JPG files on the device are not copied to the PC here.
                    foreach (FileObject device in deviceList) {
                        if (Path.GetExtension(device.FileName).ToLowerInvariant() == ".xml" ||
                            Path.GetExtension(device.FileName).ToLowerInvariant() == ".jpg") {
                            continue;  //include in meta file
                        }

                        string strUrl = GetUrlforDevicePodcast(device);
                        FileObject findPCObj = null;
                        foreach (FileObject pcObj in pcList) {
                            if (strUrl == GetUrlforPCDatas(pcObj)) {
                                findPCObj = pcObj;
                                findPCObj.Tag = strUrl; //For Merge PC and Device Podcast.xml
                                break;
                            }
                        }


                        if (findPCObj == null) {
                            // Device files are checked against the PC-side metadata list, which
                            // records what was already copied to the PC.
                            if (!meta_PCList.Contains(device, deviceFileComparer)) {
                                Log("update device->local file: " + device.FileName);
                                toPC.Add(device);
                            }
                        }
                        else {
                            if (!_fileObjectDuplicate.Contains(findPCObj, pcFileComparer)) {
                                Log("duplicate file: " + findPCObj.FileName);
                                _fileObjectDuplicate.Add(findPCObj);
                            }
                        }

                        if (!PreProgress(30 + (int)((double)((double)index++ / (double)total) * 20))) {
                            return updateList;
                        }
                    }
                }
            }
            else {
                PCFileBaseInfo.DeviceFileComparer deviceFileComparer = new PCFileBaseInfo.DeviceFileComparer();
                PCFileBaseInfo.PCFileComparer metaFileComparer = new PCFileBaseInfo.PCFileComparer();
                PCFileBaseInfo.PCFileComparer_PC pcFileComparer = new PCFileBaseInfo.PCFileComparer_PC();

                if (metaList.Count == 0) {
                    foreach (FileObject pcObj in pcList) {
                        string strUrl = GetUrlforPCDatas(pcObj);
                        FileObject findDeviceObj = null;
                        foreach (FileObject device in deviceList) {
                            if (strUrl == GetUrlforDevicePodcast(device)) {
                                findDeviceObj = device;
                                findDeviceObj.Tag = strUrl; //For Merge PC and Device Podcast.xml
                                break;
                            }
                        }


                        if (findDeviceObj == null) {
                            Log("update local->device file: " + pcObj.FileName);
                            toDevice.Add(pcObj);
                        }
                        else {
                            if (!_fileObjectDuplicate.Contains(findDeviceObj, pcFileComparer)) {
                                Log("duplicate file: " + findDeviceObj.FileName);
                                _fileObjectDuplicate.Add(findDeviceObj);
                            }
                        }
                    }

                    foreach (FileObject device in deviceList) {
                        string strUrl = GetUrlforDevicePodcast(device);
                        FileObject findPCObj = null;
                        foreach (FileObject pcObj in pcList) {
                            if (strUrl == GetUrlforPCDatas(pcObj)) {
                                findPCObj = pcObj;
                                findPCObj.Tag = strUrl; //For Merge PC and Device Podcast.xml
                                break;
                            }
                        }

                        if (findPCObj == null) {
                            Log("update device->local file: " + device.FileName);
                            toPC.Add(device);
                        }
                        else {
                            if (!_fileObjectDuplicate.Contains(findPCObj, pcFileComparer)) {
                                Log("duplicate file: " + findPCObj.FileName);
                                _fileObjectDuplicate.Add(findPCObj);
                            }
                        }
                    }
                }
                else {
                    foreach (FileObject pcObj in pcList) {
                        string strUrl = GetUrlforPCDatas(pcObj);
                        FileObject findPCObj = null;
                        foreach (FileObject device in deviceList) {
                            if (strUrl == GetUrlforDevicePodcast(device)) {
                                findPCObj = device;
                                findPCObj.Tag = strUrl; //For Merge PC and Device Podcast.xml
                                break;
                            }
                        }


                        if (findPCObj == null) {
                            // Outside windows_mobile, a PC file that is pending deletion is not
                            // queued for copying.
                            if (!metaList.Contains(pcObj, metaFileComparer) &&
                                !m_FileSyncTransferData.DELETE.Contains(pcObj, pcFileComparer))
                            {
                                Log("update local->device file: " + pcObj.FileName);
                                toDevice.Add(pcObj);
                            }
                        }
                        else {
                            if (!_fileObjectDuplicate.Contains(findPCObj, pcFileComparer)) {
                                Log("duplicate file: " + findPCObj.FileName);
                                _fileObjectDuplicate.Add(findPCObj);
                            }
                        }

                        if (!PreProgress(30 + (int)((double)((double)index++ / (double)total) * 20))) {
                            return updateList;
                        }
                    }

                    foreach (FileObject device in deviceList) {
                        if (Path.GetExtension(device.FileName).ToLowerInvariant() == ".xml" ||
                            Path.GetExtension(device.FileName).ToLowerInvariant() == ".jpg") {
                            continue;  //include in meta file
                        }

                        string strUrl = GetUrlforDevicePodcast(device);
                        FileObject findPCObj = null;
                        foreach (FileObject pcObj in pcList) {
                            if (strUrl == GetUrlforPCDatas(pcObj)) {
                                findPCObj = pcObj;
                                findPCObj.Tag = strUrl; //For Merge PC and Device Podcast.xml
                                break;
                            }
                        }


                        if (findPCObj == null) {
                            if (!meta_PCList.Contains(device, deviceFileComparer) &&
                                !m_FileSyncTransferData.DELETE.Contains(device, deviceFileComparer))
                            {
                                Log("update device->local file: " + device.FileName);
                                toPC.Add(device);
                            }
                        }
                        else {
                            if (!_fileObjectDuplicate.Contains(findPCObj, pcFileComparer)) {
                                Log("duplicate file: " + findPCObj.FileName);
                                _fileObjectDuplicate.Add(findPCObj);
                            }
                        }

                        if (!PreProgress(30 + (int)((double)((double)index++ / (double)total) * 20))) {
                            return updateList;
                        }
                    }
                }
            }

            // Device-bound and PC-bound entries are renamed separately. Device-bound entries come
            // first in UPDATE, until FileSyncCheck_List sorts the list.
            updateList.AddRange(RenamingDuplicatedObject(toDevice));
            updateList.AddRange(RenamingDuplicatedObject_PC(toPC));
            Log("CheckUpdateList_TwoWay e_ to device:" + toDevice.Count.ToString() + ", to pc:" + toPC.Count.ToString());
            return updateList;
        }

        /// <summary>
        /// Prepares PC-bound entries. Every entry is marked IsLocalFile, and XML and JPG entries
        /// are left out. A file that is already on the PC with the same size keeps its name. A name
        /// that clashes with another PC file or with an entry already accepted gets the first free
        /// suffix in LocalFileName.
        /// </summary>
        protected List<FileObject> RenamingDuplicatedObject_PC(List<FileObject> fileList) {
            List<FileObject> list = new List<FileObject>();
            foreach (FileObject objectItem in fileList) {
                // IsLocalFile is set before the XML and JPG filter, so skipped entries are marked
                // as well.
                objectItem.IsLocalFile = true;
                if (Path.GetExtension(objectItem.DeviceFileName).ToLowerInvariant() == ".xml" ||
                    Path.GetExtension(objectItem.DeviceFileName).ToLowerInvariant() == ".jpg") {
                    continue; //include in meta file
                }

                // Names are compared case-insensitively, and the PC entry's DeviceFileSize is
                // compared with this file's size. An exact match needs no rename.
                FileObject findLocalFile = m_FileSyncBaseData.LocalFileList.Find(p => p.FileName.ToLowerInvariant() == objectItem.FileName.ToLowerInvariant() && p.DeviceFileSize == objectItem.FileSize);
                if (!ReferenceEquals(findLocalFile, null)) {
                    objectItem.LocalFileName = string.Empty;
                    list.Add(objectItem);
                    continue;
                }

                FileObject deviceFile = m_FileSyncBaseData.LocalFileList.Find(p => p.FileName.ToLowerInvariant() == objectItem.FileName.ToLowerInvariant());
                if (ReferenceEquals(deviceFile, null))
                    deviceFile = list.Find(p => p.FileName.ToLowerInvariant() == objectItem.FileName.ToLowerInvariant() || p.LocalFileName.ToLowerInvariant() == objectItem.FileName.ToLowerInvariant());

                if (!ReferenceEquals(deviceFile, null)) {
                    string strNewLocalFileName = string.Empty;
                    string strCount;
                    int count;
                    // Suffixes are "_001" to "_999", then unpadded from "_1000". For example, with
                    // "ep.mp3" and "ep_001.mp3" taken, the new name is "ep_002.mp3".
                    for (count = 1; count < int.MaxValue - 1; count++) {
                        if (count <= 999) {
                            strCount = string.Format("_{0:D3}", count);
                        }
                        else {
                            strCount = string.Format("_{0}", count);
                        }
                        strNewLocalFileName = Path.GetFileNameWithoutExtension(objectItem.FileName) + strCount + Path.GetExtension(objectItem.FileName);
                        deviceFile = list.Find(p => p.FileName.ToLowerInvariant() == strNewLocalFileName.ToLowerInvariant() || p.LocalFileName.ToLowerInvariant() == strNewLocalFileName.ToLowerInvariant());

                        if (ReferenceEquals(deviceFile, null)) {
                            deviceFile = m_FileSyncBaseData.LocalFileList.Find(p => p.FileName.ToLowerInvariant() == strNewLocalFileName.ToLowerInvariant());

                            if (ReferenceEquals(deviceFile, null)) {
                                objectItem.LocalFileName = strNewLocalFileName;
                                list.Add(objectItem);
                                break;
                            }
                        }
                    }

                    // The loop ends without a name only after every suffix up to int.MaxValue - 2
                    // is taken. That case is only logged, and the entry is not added.
                    if (count == int.MaxValue - 1) {
                        SyncHelper.DebugPrint(" No more name for renaming is available.", LogType);
                    }
                }
                else {
                    objectItem.LocalFileName = string.Empty;
                    list.Add(objectItem);
                }
            }

            return list;
        }

        /// <summary>
        /// Builds channel change data for PC-bound sync and gets rebuilt channel XML paths from the
        /// First connection only. The Second volume's copy is added when that volume has a pending
        /// delete in the same channel folder. m_PodcastFileList is set only when a file was found.
        /// </summary>
        private void GetChannelFileList_PC() {
            List<FileObject> channelFileList = new List<FileObject>();

            Dictionary<string, List<PostItemInfo>> mergedataList = FileObjectListToChannelList_PC();
            if (mergedataList.Count == 0) {
                Log("mergedataList count is 0");
                return;
            }

            List<string> devicePodcastChannelList = new List<string>();
            Log("GetPodcastXmlFileList s");
            devicePodcastChannelList = m_DeviceHelper.GetPodcastXmlFileList(m_ConnInfoDict[FileSyncConnectionOrder.First], mergedataList, false);
            Log("GetPodcastXmlFileList e_xmlList count: " + devicePodcastChannelList.Count.ToString());

            foreach (string xmlPath in devicePodcastChannelList) {
                FileObject fileObject = FileToFileObject(xmlPath, FileSyncConnectionOrder.First);

                if (!ReferenceEquals(fileObject, null))
                    channelFileList.Add(fileObject);

                try {
                    if (m_ConnInfoDict.ContainsKey(FileSyncConnectionOrder.Second) && m_ConnInfoDict[FileSyncConnectionOrder.Second] != null) {
                        // The folder is taken from DeviceFilePath, or from FilePath when
                        // DeviceFilePath is empty, because PC-side delete objects may only carry
                        // FilePath.
                        if (m_FileSyncTransferData.DELETE.Find(p => p.DeviceFileInfo == m_ConnInfoDict[FileSyncConnectionOrder.Second].VolumeInfo && Path.GetFileName(Path.GetDirectoryName((string.IsNullOrEmpty(p.DeviceFilePath)) ? p.FilePath : p.DeviceFilePath)) == Path.GetFileNameWithoutExtension(xmlPath)) != null) {
                            fileObject = FileToFileObject(xmlPath, FileSyncConnectionOrder.Second);
                            if (!ReferenceEquals(fileObject, null))
                                channelFileList.Add(fileObject);
                        }
                    }
                }
                catch (Exception e) {
                    Log(string.Format("FileToFileObject error: {0}/{1}", e.Source, e.Message));
                    continue;
                }
            }

            if (channelFileList.Count > 0) {
                m_PodcastFileList = channelFileList;
            }
        }

        /// <summary>
        /// Groups PC-bound changes by channel. PC copies being deleted and device files being
        /// copied to the PC both become Update items with a PostGuid and a media URL. Update
        /// entries whose channel lookup throws are removed from UPDATE.
        /// </summary>
        private Dictionary<string, List<PostItemInfo>> FileObjectListToChannelList_PC() {
            Dictionary<string, List<PostItemInfo>> mergeDataList = new Dictionary<string, List<PostItemInfo>>();
            PostItemComparer postItemComparer = new PostItemComparer();
            PCFileBaseInfo.PCFileComparer deviceFileComparer = new PCFileBaseInfo.PCFileComparer();
            List<ChannelObject> channelDataList = m_ChannelData_Device;
            List<ChannelObject> channelDataList_pc = m_ChannelData;

            // _excludeItem is cleared here, and DeviceFileListMerge later adds to it without
            // clearing.
            _excludeItem.Clear();
            if (m_FileSyncTransferData.DELETE.Count > 0) {
                foreach (FileObject item in m_FileSyncTransferData.DELETE) {
                    // Only PC-side delete entries are included. The channel title comes from the
                    // parent folder of FilePath, then from its file name, then from the whole
                    // path.
                    if (item.IsLocalFile) {
                        String strPostGuid = string.Empty;
                        String strMediaURL = item.Tag;
                        string channelTitle = ConvertAvailableFileName(Path.GetFileName(Path.GetDirectoryName(item.FilePath)));

                        if (string.IsNullOrEmpty(channelTitle)) {
                            channelTitle = ConvertAvailableFileName(Path.GetFileName(item.FilePath));
                            if (string.IsNullOrEmpty(channelTitle)) {
                                channelTitle = ConvertAvailableFileName(item.FilePath);
                            }
                        }

                        if (channelDataList.Find(p => ConvertAvailableFileName(p.Title) == channelTitle) != null) {
                            bool isError = false;
                            try {
                                strPostGuid = FindChannelObjectType(channelDataList, item, channelTitle, ChannelObjectFindType.PostGuid);
                                strMediaURL = FindChannelObjectType(channelDataList, item, channelTitle, ChannelObjectFindType.Url);
                            }
                            catch (Exception e) {
                                Log("device channelData error: " + e.Message);
                                isError = true;
                            }

                            if (isError) {
                                try {
                                    strPostGuid = FindChannelObjectType(channelDataList_pc, item, channelTitle, ChannelObjectFindType.PostGuid);
                                    strMediaURL = FindChannelObjectType(channelDataList_pc, item, channelTitle, ChannelObjectFindType.Url);
                                }
                                catch (Exception e) {
                                    Log("PC channelData error: " + e.Message);
                                }
                            }
                        }
                        else {
                            // With no exact title match, a channel whose converted title contains
                            // this one is adopted when it has a post whose Url equals the item's
                            // Tag.
                            List<ChannelObject> list = channelDataList.FindAll(p => ConvertAvailableFileName(p.Title).Contains(channelTitle));
                            foreach (ChannelObject obj in list) {
                                List<PostObject> post = obj.Post;
                                if (post.Find(p => p.Url == item.Tag) != null) {
                                    channelTitle = ConvertAvailableFileName(obj.Title);
                                    break;
                                }
                            }
                        }
                        if (!mergeDataList.Keys.Contains(channelTitle)) {
                            mergeDataList.Add(channelTitle, new List<PostItemInfo>());
                        }

                        PostItemInfo podinfo = new PostItemInfo { Flag = MergeFlag.Update, PostGuid = strPostGuid, PodcastTitle = ((channelTitle.Length > MaxPathNameLength) ? channelTitle.Substring(0, PodcastProvider.MaxPathNameLength) : channelTitle), MediaURL = strMediaURL };
                        if (!mergeDataList[channelTitle].Contains(podinfo, postItemComparer)) {
                            mergeDataList[channelTitle].Add(podinfo);
                        }

                        item.Tag = strMediaURL;
                    }
                }
            }

            if (m_FileSyncTransferData.UPDATE.Count > 0) {
                foreach (FileObject updateObj in m_FileSyncTransferData.UPDATE) {
                    // Only PC-bound, non-XML, non-JPG entries that have a device path are
                    // included.
                    if (updateObj.IsLocalFile && Path.GetExtension(updateObj.DeviceFileName).ToLowerInvariant() != ".xml" &&
                        Path.GetExtension(updateObj.DeviceFileName).ToLowerInvariant() != ".jpg" && !string.IsNullOrEmpty(updateObj.DeviceFilePath)) { //Device -> PC(Update File List)
                        String strPostGuid = string.Empty;
                        String strMediaURL = string.Empty;

                        string channelTitle = ConvertAvailableFileName(Path.GetFileName(Path.GetDirectoryName(updateObj.DeviceFilePath)));
                        if (string.IsNullOrEmpty(channelTitle)) {
                            channelTitle = ConvertAvailableFileName(updateObj.DeviceFilePath);
                        }

                        // Files known to metadata take their media URL from the metadata Tag, and
                        // their PostGuid stays empty.
                        if (m_FileSyncBaseData.MetaFileList.Contains(updateObj, deviceFileComparer)) {
                            strMediaURL = m_FileSyncBaseData.MetaFileList.Find(p => p.FileName == updateObj.FileName).Tag;
                        }
                        else {
                            try {
                                strPostGuid = FindChannelObjectType(channelDataList, updateObj, channelTitle, ChannelObjectFindType.PostGuid);
                                strMediaURL = FindChannelObjectType(channelDataList, updateObj, channelTitle, ChannelObjectFindType.Url);
                            }
                            catch (Exception e) {
                                Log(string.Format("channelData not found_name: {0}, Error: {1}", updateObj.FilePath, e.Message));
                                _excludeItem.Add(updateObj);
                                continue;
                            }
                        }

                        if (!mergeDataList.Keys.Contains(channelTitle)) {
                            mergeDataList.Add(channelTitle, new List<PostItemInfo>());
                        }

                        PostItemInfo podinfo = new PostItemInfo { Flag = MergeFlag.Update, PostGuid = strPostGuid, PodcastTitle = ((channelTitle.Length > MaxPathNameLength) ? channelTitle.Substring(0, PodcastProvider.MaxPathNameLength) : channelTitle), MediaURL = strMediaURL };
                        if (!mergeDataList[channelTitle].Contains(podinfo, postItemComparer)) {
                            mergeDataList[channelTitle].Add(podinfo);
                        }
                    }
                }

                Log("channel not include before updatelist Count: " + m_FileSyncTransferData.UPDATE.Count.ToString());
                // Excluded entries are removed only after the loop, because UPDATE cannot change
                // while it is being enumerated.
                foreach (FileObject item in _excludeItem) {
                    bool bRet = m_FileSyncTransferData.UPDATE.Remove(item);
                    Log(string.Format("remove in updatelist: {0}, bRet: {1}", item.FilePath, bRet.ToString()));
                }
                Log("channel not include after updatelist Count: " + m_FileSyncTransferData.UPDATE.Count.ToString());
            }

            return mergeDataList;
        }

        /// <summary>
        /// Treats two post items as equal when they have the same Flag and the same media URL,
        /// ignoring case. Enumerable.Contains on a List calls only Equals, so the PostGuid-based
        /// hash code is not used by the Contains calls in this class.
        /// </summary>
        private class PostItemComparer : IEqualityComparer<PostItemInfo> {
            public bool Equals(PostItemInfo x, PostItemInfo y) {
                if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                    return false;

                return x.Flag == y.Flag && x.MediaURL.ToLowerInvariant() == y.MediaURL.ToLowerInvariant();
            }

            public int GetHashCode(PostItemInfo obj) {
                return obj.PostGuid.GetHashCode();
            }
        }
    }//end PodcastProvider Class
}
