using System;
using System.Collections.Generic;
using System.Windows;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// What the content services built on CommonBnRService (the phone's backup files and the
    /// multimedia files) share while one item runs: a task titled with the item's name, listings
    /// and copies run one after another through the device helper, and an end that is reported
    /// once only.
    /// </summary>
    public partial class CommonBnRService
    {
        /// <summary>
        /// Set once the item has ended, by any path (a device failure ends it through
        /// EndBatchService directly); device callbacks that come later do nothing.
        /// </summary>
        protected volatile bool _itemEnded;

        /// <summary>
        /// Type names the content; its localized name (ItemType) titles the task, and the
        /// content's name when the profile gives none.
        /// </summary>
        protected void InitContentService(IDeviceHost deviceHost, BatchServiceType type, string fileName)
        {
            DeviceHost = deviceHost;
            Type = type;
            FileName = fileName;
            ItemType = ConvertString(ConvertBatchServiceTypetoBnRItem(type));
            if (string.IsNullOrEmpty(ItemType))
                ItemType = type.ToString();
        }

        /// <summary>
        /// Starts one run of the item with a fresh task under the given title.
        /// </summary>
        protected void BeginItem(string title)
        {
            _itemEnded = false;
            BatchItemImportExport_Finished -= MarkItemEnded;
            BatchItemImportExport_Finished += MarkItemEnded;
            InitTaskProvider();
            _taskProvider.Title = title;
        }

        private void MarkItemEnded(BatchServiceResultState resultState, BatchServiceSaveFailReason saveFailReason)
        {
            _itemEnded = true;
        }

        /// <summary>
        /// Ends the item once. Success and "nothing to save" complete the task, a cancel or a
        /// failure aborts it.
        /// </summary>
        protected void EndItem(BatchServiceResultState result, BatchServiceSaveFailReason reason)
        {
            if (_itemEnded)
                return;
            _itemEnded = true;

            TaskStatus status = TaskStatus.FAIL;
            if (result == BatchServiceResultState.Successed || reason == BatchServiceSaveFailReason.NoDataToSave)
                status = TaskStatus.COMPLETE;
            else if (result == BatchServiceResultState.Cancel)
                status = TaskStatus.CANCEL;
            SetEndWorkingStatus(_taskProvider == null ? string.Empty : _taskProvider.Title, status, result, reason);
        }

        /// <summary>
        /// Ends a backup item; the last BnR item of the run (LastBnRType) also closes the phone's
        /// backup session.
        /// </summary>
        protected void EndBackupItem(BatchServiceResultState result, BatchServiceSaveFailReason reason)
        {
            if (Type == LastBnRType)
            {
                BackupFinish();
            }
            EndItem(result, reason);
        }

        /// <summary>
        /// All copied is a success, some a partial one, none a device failure.
        /// </summary>
        protected static BatchServiceResultState CopyResult(int copied, int total, out BatchServiceSaveFailReason reason)
        {
            if (copied == total)
            {
                reason = BatchServiceSaveFailReason.Success;
                return BatchServiceResultState.Successed;
            }
            if (copied > 0)
            {
                reason = BatchServiceSaveFailReason.PartialSuccess;
                return BatchServiceResultState.PartialSuccess;
            }
            reason = BatchServiceSaveFailReason.DeviceError;
            return BatchServiceResultState.Fail;
        }

        /// <summary>
        /// Runs the listings one after another; each listed file (not folder) goes to found, on
        /// the device's thread. done runs on the UI thread after the last listing has ended,
        /// whether it ended well or not.
        /// </summary>
        protected void ListEach(List<Action<ExecCallback>> listings, Action<FileInfo_> found, Action done)
        {
            RunEach(listings.Count, (index, callback) => listings[index](callback), delegate(CallbackInfo info)
            {
                if (IsEndStatus(info.Status) || IsFailStatus(info.Status))
                    return true;
                if (info.FileInfo != null && !info.FileInfo.IsDirectory && !string.IsNullOrEmpty(info.FileInfo.Path))
                    found(info.FileInfo);
                return false;
            }, done);
        }

        /// <summary>
        /// Copies the files one at a time: start begins the copy of one path and reports to the
        /// callback it is given. A user cancel on the device ends the item; otherwise done gets
        /// the number of files that were copied, on the UI thread.
        /// </summary>
        protected void TransferEach(IList<string> paths, Action<string, ExecCallback> start, Action<int> done)
        {
            int copied = 0;
            RunEach(paths.Count, delegate(int index, ExecCallback callback)
            {
                if (_taskProvider != null)
                    _taskProvider.Current = index * 100 / paths.Count;
                start(paths[index], callback);
            }, delegate(CallbackInfo info)
            {
                if (info.Status == CallStatus.Cancel)
                {
                    RunOnUI(Cancel);
                    return true;
                }
                bool failed = IsFailStatus(info.Status);
                if (!failed && !IsEndStatus(info.Status))
                    return false;
                if (!failed && info.Error == CallError.None)
                    copied++;
                return true;
            }, () => done(copied));
        }

        /// <summary>
        /// Runs count device jobs one after another: start(index, callback) begins one, which is
        /// over at the first report for which ended is true; later reports of it are ignored.
        /// done runs on the UI thread after the last job; nothing more runs once the item has
        /// ended.
        /// </summary>
        private void RunEach(int count, Action<int, ExecCallback> start, Func<CallbackInfo, bool> ended, Action done)
        {
            int index = 0;
            Action next = null;
            next = delegate
            {
                if (_itemEnded)
                    return;
                if (index >= count)
                {
                    done();
                    return;
                }
                bool jobEnded = false;
                start(index++, delegate(CallbackInfo info)
                {
                    if (jobEnded || _itemEnded)
                        return false;
                    if (!ended(info))
                        return true;
                    jobEnded = true;
                    RunOnUI(next);
                    return true;
                });
            };
            next();
        }

        private static bool IsEndStatus(CallStatus status)
        {
            return status == CallStatus.End || status == CallStatus.Success;
        }

        private static bool IsFailStatus(CallStatus status)
        {
            return status == CallStatus.Error || status == CallStatus.FailToListPlaylist;
        }

        /// <summary>
        /// Device callbacks come on the device's threads; the item's state lives on the UI
        /// thread.
        /// </summary>
        protected static void RunOnUI(Action action)
        {
            Application app = Application.Current;
            if (app != null)
                app.Dispatcher.BeginInvoke(action);
            else
                action();
        }

        /// <summary>
        /// "system:\BR\a.bk" gives "\BR\a.bk"; a path with no drive is kept whole.
        /// </summary>
        protected static string StripDrive(string path)
        {
            return path.Substring(path.IndexOf(':') + 1);
        }

        public override void Cancel()
        {
            EndItem(BatchServiceResultState.Cancel, BatchServiceSaveFailReason.UserCancel);
        }
    }
}
