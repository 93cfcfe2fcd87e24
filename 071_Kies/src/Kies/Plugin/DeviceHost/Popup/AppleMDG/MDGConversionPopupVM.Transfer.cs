using System;
using System.Collections.Generic;
using System.Windows;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Interface.Device;
using Kies.Interface.Util;
using Kies.MVVM;
using Kies.Plugin.MDGLib.CommonForMDG;
using TaskResult = Kies.Plugin.DeviceHost.PimsWorkspaceViewModel.PimsTaskManager.TaskResult;

namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
    // The conversion popup's write step: the exported kinds are read as
    // device data and written onto the device one kind after the other.
    public partial class MDGConversionPopupVM : ViewModelBase
    {
        /// <summary>The converted kinds still to be written to the device, in the list's order.</summary>
        private Queue<SBUFileContent> _pendingContents = new Queue<SBUFileContent>();

        /// <summary>
        /// Reads what the export left with the reader (the same native data set the SBU lists read)
        /// and turns each kind into the device data its workspace writes; a kind with no items, or
        /// a read that fails, has no entry.
        /// </summary>
        private Dictionary<BackupRestoreContent, object> ReadConvertedData()
        {
            Dictionary<BackupRestoreContent, object> converted = new Dictionary<BackupRestoreContent, object>();
            try
            {
                SBUManagerMDG sbuManager = new SBUManagerMDG(_backupType);
                sbuManager.SetContainer();

                if (sbuManager.ContactList.Count > 0)
                {
                    PhoneBookData phonebookData = new PhoneBookData();
                    GroupMatchItems matchItems = new GroupMatchItems();
                    foreach (SBUContGroup sbuGroup in sbuManager.ContGroupList)
                    {
                        PhoneBookGroupItem groupItem = new PhoneBookGroupItem();
                        SBUItemConverter.SBUToPhonebookGroupItem(sbuGroup, ref groupItem, ref matchItems);
                        phonebookData.groupList.Add(groupItem);
                    }
                    phonebookData.matchList = matchItems;
                    // The Apple backup's bookmarked contacts (their ABUid) come over as favorites.
                    List<int> bookMarks = (_backupType == BackupType.Apple) ? GetApplePhonebookBookMark() : new List<int>();
                    foreach (SBUContact sbuContact in sbuManager.ContactList)
                    {
                        PhonebookItem item = SBUItemConverter.SBUToPhonebookItem(sbuContact);
                        if (bookMarks.Contains(item.RecordID))
                            item.Favorite = true;
                        phonebookData.dataList.Add(item);
                    }
                    converted[BackupRestoreContent.Phonebook] = phonebookData;
                }

                if (sbuManager.CalendarList.Count > 0)
                {
                    CalendarItems calendarItems = new CalendarItems();
                    foreach (SBUCalendar sbuCalendar in sbuManager.CalendarList)
                        calendarItems.AddItem(SBUItemConverter.SBUToCalendarItem(sbuCalendar));
                    converted[BackupRestoreContent.Calendar] = calendarItems;
                }

                if (sbuManager.SMSList.Count > 0 || sbuManager.MMSList.Count > 0)
                {
                    EntrySaveData messageData = new EntrySaveData();
                    foreach (SBUSMS sbuSMS in sbuManager.SMSList)
                        messageData.SMSList.Add(SBUItemConverter.SBUToSMSItem(sbuSMS).GetSaveData());
                    foreach (SBUMMS sbuMMS in sbuManager.MMSList)
                        messageData.MMSList.Add(SBUItemConverter.SBUToMMSItem(sbuMMS).GetSaveData());
                    converted[BackupRestoreContent.Message] = messageData;
                }

                if (sbuManager.MemoList.Count > 0)
                {
                    MemoItems memoItems = new MemoItems();
                    foreach (SBUMemo sbuMemo in sbuManager.MemoList)
                        memoItems.Items.Add(SBUItemConverter.SBUToMemoItem(sbuMemo));
                    converted[BackupRestoreContent.Memo] = memoItems;
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log("[MDGConversionPopupVM]ReadConvertedData : " + e.Message);
            }
            return converted;
        }

        /// <summary>
        /// The workspace that writes a kind's converted data onto the device (its device service
        /// merges the data and saves it); null for a kind without data or without a workspace.
        /// </summary>
        private IPimsWorkSpaceVMForMDG CreateWorkSpaceVM(SBUFileContent content)
        {
            if (content.Data == null)
                return null;
            OnNotify notifyHandler = new OnNotify(WorkSpaceVM_OnNotify);
            switch (content.ContentType)
            {
                case BackupRestoreContent.Phonebook:
                    return new PhonebookWorkspaceVMForMDG(_deviceHost, content.Data, notifyHandler, IsAsyncobexSupport);
                case BackupRestoreContent.Calendar:
                    return new CalendarWorkspaceVMForMDG(_deviceHost, content.Data, notifyHandler);
                case BackupRestoreContent.Message:
                    return new MessageWorkspaceVMForMDG(_deviceHost, content.Data, notifyHandler);
                case BackupRestoreContent.Memo:
                    return new MemoWorkspaceVMForMDG(_deviceHost, content.Data, notifyHandler);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes the next kind: its workspace imports the converted data and the end of its tasks
        /// completes it. After a cancel, and for a kind that can't be written, the kind ends at
        /// once (cancelled or failed) and the one after it follows.
        /// </summary>
        private void WriteNextContent()
        {
            if (_pendingContents.Count == 0)
                return;

            SBUFileContent content = _pendingContents.Dequeue();
            _currentContent = content;
            if (IsCanceled)
            {
                content.State = RestoreState.Cancel;
                OnCompleted(content);
                return;
            }

            content.WorkSpaceVM = CreateWorkSpaceVM(content);
            PimsWorkspaceViewModel workspace = content.WorkSpaceVM as PimsWorkspaceViewModel;
            if (workspace != null)
            {
                workspace.TaskManager.EndAllTasksEvent += TaskManager_EndAllTasksEvent;
                workspace.TaskManager.EndAllTasksEvent += TaskManager_EndAllTasksSucceeded;
                content.State = RestoreState.Restoring;
                foreach (TransferItem item in _TransferItems)
                {
                    if (item.ContentType == content.ContentType)
                        item.SetStatus(ServiceState.DEVICEDATASERVICE_STATE_RESTORE);
                }
                if (content.WorkSpaceVM.Import())
                    return;
            }

            KiesLogger.Log("[MDGConversionPopupVM]WriteNextContent not written : " + content.ContentType);
            content.State = RestoreState.Failed;
            OnCompleted(content);
        }

        /// <summary>
        /// The end of a kind's tasks that TaskManager_EndAllTasksEvent leaves (it takes the failed
        /// ones): the kind was written.
        /// </summary>
        void TaskManager_EndAllTasksSucceeded(object sender, EventArgs e)
        {
            TaskResult tr = sender as TaskResult;

            if (tr != null && tr.IsSuccess && _currentContent != null)
            {
                _currentContent.State = RestoreState.Success;
                OnCompleted(_currentContent);
            }
        }

        /// <summary>
        /// The device service's progress on the kind being written: the percent done, the row's
        /// counts and, for the phonebook, its progress text.
        /// </summary>
        private void WorkSpaceVM_OnNotify(IService service, ServiceEventArgs e)
        {
            if (_currentContent == null || e == null || e.totalActionCount <= 0)
                return;

            int transCount = e.totalActionCount - e.remainedActionCount;
            ProgressValue = transCount * 100 / e.totalActionCount;
            foreach (TransferItem item in _TransferItems)
            {
                if (item.ContentType == _currentContent.ContentType)
                {
                    item.TotalCount = e.totalActionCount;
                    item.TransCount = transCount;
                }
            }
            if (_currentContent.ContentType == BackupRestoreContent.Phonebook)
                SetTransPhoneBookItem(transCount, e.totalActionCount, true);
        }
    }
}
