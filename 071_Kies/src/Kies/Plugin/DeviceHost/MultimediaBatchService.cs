/*
 * Copies one media kind between the phone, the PC and another phone, one file per transfer. Export
 * and ExportToOtherDevice both go through CopyListedFiles, which first has ListContents fill the
 * shared _multimediaItems container by kind and volume, then reads this kind back with
 * GetListedFiles and copies each path. Import copies every file under the backup folder into the
 * folder that GetTargetFolder picks. Every path ends the item once: an early failure through
 * EndItem, or the count of copied files through CopyResult. Voice memos are outside ListedKinds,
 * so every lookup in ListedKinds sits behind a VoiceMemo check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Locale.Resources;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Base of the services that copy the phone's media files (music, photos, videos, e-books,
    /// voice memos and other files) as they are. The first multimedia item of a run
    /// (MultimediaListing) lists the phone for every checked media kind into the container the
    /// bundle shares (SetListContainer), so the later items only copy what was listed for their
    /// kind. Backup copies into the folder FolderPath\FileName, restore copies that folder back
    /// into the phone's folder for the kind, and a transfer copies to another phone.
    /// </summary>
    public class MultimediaBatchService : CommonBnRService
    {
        /// <summary>
        /// The media kinds that the phone lists by content type, in listing order, each with the
        /// content type it is listed by and the media type of its default folder.
        /// </summary>
        private static readonly Dictionary<BatchServiceType, KeyValuePair<EContentsType, EMediaType>> ListedKinds = new Dictionary<BatchServiceType, KeyValuePair<EContentsType, EMediaType>>
        {
            { BatchServiceType.Music, new KeyValuePair<EContentsType, EMediaType>(EContentsType.Music, EMediaType.MT_AUDIO) },
            { BatchServiceType.Photo, new KeyValuePair<EContentsType, EMediaType>(EContentsType.Photo, EMediaType.MT_PHOTO) },
            { BatchServiceType.Video, new KeyValuePair<EContentsType, EMediaType>(EContentsType.Video, EMediaType.MT_VIDEO) },
            { BatchServiceType.EBook, new KeyValuePair<EContentsType, EMediaType>(EContentsType.Ebook, EMediaType.MT_EBOOK) },
            { BatchServiceType.Others, new KeyValuePair<EContentsType, EMediaType>(EContentsType.Others, EMediaType.MT_UNKNOWN) },
        };

        /// <summary>
        /// When false, ListContents lists only this item's kind, and only if the container has no
        /// entry for it yet.
        /// </summary>
        public bool MultimediaListing { get; set; }

        protected MultimediaBatchService(IDeviceHost deviceHost, BatchServiceType type)
        {
            // The kind's enum name is passed as the third argument.
            InitContentService(deviceHost, type, type.ToString());
        }

        public override void Export()
        {
            // The item is begun before the device check, so the failure below ends an item that
            // has already begun.
            BeginItem(string.Format(Res.MSG_BackupProgress, ItemType));
            if (DeviceHelper == null || DeviceHelper.Device == null)
            {
                EndItem(BatchServiceResultState.Fail, BatchServiceSaveFailReason.DeviceError);
                return;
            }

            // The backup folder is read once here and used by every per-file transfer below.
            string localFolder = LocalSavedFolder;
            CopyListedFiles(delegate(string path, IDeviceConnectionInfo connection, ExecCallback callback)
            {
                // Each listed file is sent to the PC in its own call, with toasts disabled.
                DeviceHelper.TransferToPC(connection, new string[] { path }, 0, localFolder, callback, TransferPCFlag.Default | TransferPCFlag.Toast_Disable);
            });
        }

        public override void Import()
        {
            BeginItem(string.Format(Res.MSG_RestoringContent, ItemType));
            // FilePath is the backup folder for this kind; if it is missing, the restore fails
            // with FileNotExist before the phone is touched.
            if (!Directory.Exists(FilePath))
            {
                EndItem(BatchServiceResultState.Fail, BatchServiceSaveFailReason.FileNotExist);
                return;
            }

            IDeviceConnectionInfo target;
            string targetFolder;
            // Finds the volume and folder on this phone to restore into.
            if (!GetTargetFolder(DeviceHelper, out target, out targetFolder))
            {
                EndItem(BatchServiceResultState.Fail, BatchServiceSaveFailReason.DeviceError);
                return;
            }

            // The search is recursive, so files in subfolders of the backup are restored too, each
            // into the same phone folder.
            string[] files = Directory.GetFiles(FilePath, "*", SearchOption.AllDirectories);
            if (files.Length == 0)
            {
                EndItem(BatchServiceResultState.Fail, BatchServiceSaveFailReason.NoDataToSave);
                return;
            }
            // Each file is sent on its own, with the backup-and-restore sync flag; the second
            // delegate gets the number of files copied.
            TransferEach(files, delegate(string path, ExecCallback callback)
            {
                DeviceHelper.TransferToDevice(target, new string[] { path }, targetFolder, string.Empty, callback, TransferDeviceSyncFlag.IS_BnR);
            }, delegate(int copied)
            {
                ImportingItemsCount = copied;
                // The size reported is that of the whole backup folder, whether or not every file
                // was copied.
                ImportingFileSize = BatchServiceBundleManagerHelper.GetDirectorySize(FilePath);
                BatchServiceSaveFailReason reason;
                // CopyResult weighs the copied count against the file count, for example 7 of 10
                // files copied, to give the result and its reason.
                BatchServiceResultState result = CopyResult(copied, files.Length, out reason);
                EndItem(result, reason);
            });
        }

        public override void ExportToOtherDevice(IDeviceHelper deviceHelper)
        {
            BeginItem(string.Format(Res.MSG_BackupProgress, ItemType));
            IDeviceConnectionInfo target;
            string targetFolder;
            // DeviceHelper is the source phone and deviceHelper the other phone; both must be
            // present, and the other phone must have a volume to receive into.
            if (DeviceHelper == null || DeviceHelper.Device == null || !GetTargetFolder(deviceHelper, out target, out targetFolder))
            {
                EndItem(BatchServiceResultState.Fail, BatchServiceSaveFailReason.DeviceError);
                return;
            }

            CopyListedFiles(delegate(string path, IDeviceConnectionInfo connection, ExecCallback callback)
            {
                // Each file is copied from the volume it was listed on straight to the other
                // phone's volume.
                DeviceHelper.TransferDeviceToDevice(connection, new string[] { path }, target, callback, false, false);
            });
        }

        /// <summary>
        /// Lists the kind (ListContents), then copies each listed file with copy(path, its volume,
        /// callback). FileSize is the size listed, ItemsCount the files copied; nothing listed
        /// ends the item as "nothing to save".
        /// </summary>
        private void CopyListedFiles(Action<string, IDeviceConnectionInfo, ExecCallback> copy)
        {
            ListContents(delegate
            {
                List<string> paths;
                Dictionary<string, IDeviceConnectionInfo> connections;
                // FileSize is set to the listed size before any copy starts.
                FileSize = (long)GetListedFiles(out paths, out connections);
                if (paths.Count == 0)
                {
                    // Nothing listed for this kind, for example no browsable volume or an empty
                    // phone, ends the item here.
                    EndBackupItem(BatchServiceResultState.Fail, BatchServiceSaveFailReason.NoDataToSave);
                    return;
                }
                // Every path has exactly one volume in connections, because GetListedFiles keeps
                // each path once.
                TransferEach(paths, (path, callback) => copy(path, connections[path], callback), delegate(int copied)
                {
                    ItemsCount = copied;
                    BatchServiceSaveFailReason reason;
                    BatchServiceResultState result = CopyResult(copied, paths.Count, out reason);
                    // Backup and transfer end through EndBackupItem, while Import ends through
                    // EndItem.
                    EndBackupItem(result, reason);
                });
            });
        }

        /// <summary>
        /// Fills the shared container, then runs done. The listing item lists its own kind and
        /// every other listed kind whose bit is checked in the run; a later item lists only when
        /// nothing was listed for its kind.
        /// </summary>
        private void ListContents(Action done)
        {
            // The container is created on first use and then kept, so later items of the run find
            // what the listing item put in it.
            if (_multimediaItems == null)
            {
                _multimediaItems = new Dictionary<BatchServiceType, Dictionary<IDeviceConnectionInfo, MultimediaTransferItem>>();
            }

            List<BatchServiceType> types = new List<BatchServiceType>();
            if (MultimediaListing)
            {
                // A kind is listed ahead of time only if it maps to a backup item other than NONE
                // and that item is checked. For example, a Music listing item with Photo and Video
                // checked lists all three kinds.
                foreach (BatchServiceType type in ListedKinds.Keys)
                {
                    BackupRestoreItem item = ConvertBatchServiceTypetoBnRItem(type);
                    if (type != Type && item != BackupRestoreItem.NONE && IsCheckedItem(item, CheckedItems))
                        types.Add(type);
                }
                // The item's own kind is always listed when it is the listing item, even if it is
                // not checked.
                types.Add(Type);
            }
            else if (!_multimediaItems.ContainsKey(Type))
            {
                // A later item lists only when its kind has no entry, so kinds listed ahead are
                // not read again; a kind with an entry but no files is not read again either.
                types.Add(Type);
            }

            List<Action<ExecCallback>> listings = new List<Action<ExecCallback>>();
            foreach (BatchServiceType type in types)
            {
                Dictionary<IDeviceConnectionInfo, MultimediaTransferItem> listed = new Dictionary<IDeviceConnectionInfo, MultimediaTransferItem>();
                // A new dictionary replaces any earlier one for the kind, so listing a kind again
                // drops what was listed for it before.
                _multimediaItems[type] = listed;
                AddListings(type, listed, listings);
            }
            _taskProvider.Title = Res.MSG_ReadyToGetDeviceFileList;
            // The per-file delegate does nothing because the listings fill the container
            // themselves; done runs after the listings.
            ListEach(listings, delegate(FileInfo_ file) { }, done);
        }

        /// <summary>
        /// One listing a phone volume for the kind; voice memos are listed in the phone's voice
        /// memo folder, keeping only the recording formats the phone names.
        /// </summary>
        private void AddListings(BatchServiceType type, Dictionary<IDeviceConnectionInfo, MultimediaTransferItem> listed, List<Action<ExecCallback>> listings)
        {
            // Voice memos take this branch because they have no entry in ListedKinds.
            if (type == BatchServiceType.VoiceMemo)
            {
                IDeviceConnectionInfo vmemoConnection = null;
                string vmemoFolder = null;
                List<string> vmemoFormats = new List<string>();
                DeviceHost.GetVMemoInformation(ref vmemoConnection, ref vmemoFolder, ref vmemoFormats);
                // Without a voice memo volume or folder no listing is added, so the kind lists
                // nothing and the item ends as "nothing to save".
                if (vmemoConnection == null || string.IsNullOrEmpty(vmemoFolder))
                    return;
                listings.Add(callback => DeviceHelper.ListAllFiles(vmemoConnection, vmemoFolder, delegate(CallbackInfo info)
                {
                    if (info.FileInfo != null && !info.FileInfo.IsDirectory && !string.IsNullOrEmpty(info.FileInfo.Path)
                        && (vmemoFormats.Count == 0 || vmemoFormats.Exists(format => info.FileInfo.Path.EndsWith(format.TrimStart('*'), StringComparison.OrdinalIgnoreCase))))
                    {
                        AddListedFile(listed, vmemoConnection, info.FileInfo);
                    }
                    // Every callback is passed on, including skipped entries and directories, so
                    // the listing goes on through the folder.
                    return callback(info);
                }));
                return;
            }

            foreach (IDeviceConnectionInfo connection in DeviceHelper.Device.DeviceConnectionList)
            {
                // Volumes that cannot be browsed are not listed.
                if (!connection.CanBeBrowsed)
                    continue;
                // Each lambda keeps its own copy of the volume, so each listing and its files stay
                // tied to the volume it was made for.
                IDeviceConnectionInfo listedConnection = connection;
                listings.Add(callback => DeviceHelper.ListAllFiles(listedConnection, ListedKinds[type].Key, delegate(CallbackInfo info)
                {
                    if (info.FileInfo != null && !info.FileInfo.IsDirectory && !string.IsNullOrEmpty(info.FileInfo.Path))
                    {
                        AddListedFile(listed, listedConnection, info.FileInfo);
                    }
                    return callback(info);
                }));
            }
        }

        private static void AddListedFile(Dictionary<IDeviceConnectionInfo, MultimediaTransferItem> listed, IDeviceConnectionInfo connection, FileInfo_ file)
        {
            // A file that reports its own volume is filed under that volume, otherwise under the
            // volume being listed.
            IDeviceConnectionInfo owner = file.ConInfo ?? connection;
            // Adds are made under a lock on the dictionary, and GetListedFiles reads it under the
            // same lock.
            lock (listed)
            {
                MultimediaTransferItem item;
                if (!listed.TryGetValue(owner, out item))
                {
                    item = new MultimediaTransferItem();
                    item.conInfo = owner;
                    listed.Add(owner, item);
                }
                // Files are grouped per volume, and the item's size grows by each file's size.
                item.filePathList.Add(file.Path);
                item.totalFileSize += file.Size;
            }
        }

        /// <summary>
        /// The paths listed for this item's kind, each with the volume it is on; returns their
        /// total size.
        /// </summary>
        private ulong GetListedFiles(out List<string> paths, out Dictionary<string, IDeviceConnectionInfo> connections)
        {
            paths = new List<string>();
            connections = new Dictionary<string, IDeviceConnectionInfo>();
            ulong totalSize = 0;
            Dictionary<IDeviceConnectionInfo, MultimediaTransferItem> listed;
            // A kind with no entry gives no paths and a size of 0, which CopyListedFiles ends as
            // "nothing to save".
            if (_multimediaItems.TryGetValue(Type, out listed))
            {
                lock (listed)
                {
                    foreach (MultimediaTransferItem item in listed.Values)
                    {
                        foreach (string path in item.filePathList)
                        {
                            // A path listed more than once, even under two volumes, is kept once,
                            // with the first volume it was found on.
                            if (connections.ContainsKey(path))
                                continue;
                            paths.Add(path);
                            connections.Add(path, item.conInfo);
                        }
                        totalSize += item.totalFileSize;
                    }
                }
            }
            return totalSize;
        }

        /// <summary>
        /// The phone folder the kind is copied into: the voice memo folder, or the host's default
        /// folder for the kind on the phone's first browsable volume.
        /// </summary>
        private bool GetTargetFolder(IDeviceHelper deviceHelper, out IDeviceConnectionInfo target, out string targetFolder)
        {
            target = null;
            targetFolder = null;
            if (deviceHelper == null || deviceHelper.Device == null)
                return false;

            // Voice memos return before the ListedKinds lookup below, where their kind has no
            // entry.
            if (Type == BatchServiceType.VoiceMemo)
            {
                List<string> vmemoFormats = new List<string>();
                DeviceHost.GetVMemoInformation(ref target, ref targetFolder, ref vmemoFormats);
                // Success here needs only a voice memo volume; the folder is whatever the host
                // gave back.
                return target != null;
            }

            foreach (IDeviceConnectionInfo connection in deviceHelper.Device.DeviceConnectionList)
            {
                if (connection.CanBeBrowsed)
                {
                    target = connection;
                    // The first browsable volume in the list is always the target; later volumes
                    // are never used.
                    targetFolder = DeviceHost.GetDefaultFolder(connection, ListedKinds[Type].Value, true);
                    return true;
                }
            }
            // A phone with no browsable volume gives no target.
            return false;
        }
    }

    /// <summary>
    /// Each class below sets only the kind its base constructor gets; VoiceMemoService is the one
    /// whose kind is handled by the VoiceMemo branches.
    /// </summary>
    public class MusicBatchService : MultimediaBatchService
    {
        public MusicBatchService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.Music)
        {
        }
    }

    public class PhotoBatchService : MultimediaBatchService
    {
        public PhotoBatchService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.Photo)
        {
        }
    }

    public class VideoBatchService : MultimediaBatchService
    {
        public VideoBatchService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.Video)
        {
        }
    }

    public class EBookService : MultimediaBatchService
    {
        public EBookService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.EBook)
        {
        }
    }

    public class OthersService : MultimediaBatchService
    {
        public OthersService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.Others)
        {
        }
    }

    public class VoiceMemoService : MultimediaBatchService
    {
        public VoiceMemoService(IDeviceHost deviceHost)
            : base(deviceHost, BatchServiceType.VoiceMemo)
        {
        }
    }
}
