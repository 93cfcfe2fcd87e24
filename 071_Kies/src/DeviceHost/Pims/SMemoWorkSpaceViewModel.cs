/*
 * Provides the S Memo workspace: it chooses where device memos are saved, merges memo lists before
 * they are sent, and points CurrentService at the matching device service before import or export.
 * CreateLocalService picks a path, checks free PC space and builds the file service through
 * GetLocalServiceByExtension. Merge sends older MemoItems data to MergeMemoItems and
 * AnnexMemoData, which can ask the user about duplicates. SMemoItems go through AnnexSMemoData,
 * which drops duplicates without asking. Both annex methods empty the source list they are given
 * and add to the destination list, and the SMemo path tracks its progress in ImportingItemCount
 * and areThereDatasToMerge.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DeviceHost.Popup;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.Plugin.DeviceHost;
using Kies.Plugin.DeviceHost.Popup;
using Kies.UI.Dialogs;

namespace DeviceHost.Pims
{
    /// <summary>
    /// Workspace view model for the S Memo profile category; it handles both SMemoItems and
    /// MemoItems, and picks between them by runtime type checks.
    /// </summary>
    public class SMemoWorkspaceViewModel : PimsWorkspaceViewModel
    {
        #region Constructor
        public SMemoWorkspaceViewModel()
        {
        }

        /// <summary>
        /// Passes the S Memo category, the S Memo menu label and the device name to the base class,
        /// so every instance is bound to that category.
        /// </summary>
        public SMemoWorkspaceViewModel(IDeviceHost devicehost)
            : base(devicehost, devicehost.DeviceHelper, PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_SMEMO, Res.MNU_SMemo, devicehost.DeviceHelper.DeviceName)
        {
        }
        /// <summary>
        /// Saves the wifi auto backup file using a unique name.
        /// </summary>
        public SMemoWorkspaceViewModel(IDeviceHost devicehost, bool isWifiAutoBackup)
            : base(devicehost, devicehost.DeviceHelper, PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_SMEMO, Res.MNU_SMemo, devicehost.DeviceHelper.DeviceName, isWifiAutoBackup)
        {
        }

        /// <summary>
        /// With isBatchImportExportMode set, CreateLocalService takes its path from
        /// BatchImportExportFilePath and never shows a dialog.
        /// </summary>
        public SMemoWorkspaceViewModel(IDeviceHost devicehost, bool isWifiAutoBackup, bool isBatchImportExportMode)
            : base(devicehost, devicehost.DeviceHelper, PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_SMEMO, Res.MNU_SMemo, devicehost.DeviceHelper.DeviceName, isWifiAutoBackup, isBatchImportExportMode)
        {
        }

        ~SMemoWorkspaceViewModel()
        {
        }
        #endregion

        private bool OnAfterStateChanged()
        {

            return true;
        }

        /// <summary>
        /// Returns null when the user cancels or PC space is short, so callers must handle null.
        /// The path comes from one of three sources: the save dialog when neither flag is set, the
        /// batch path when batch mode is on (even if the wifi flag is also set), and otherwise a
        /// unique dated auto-backup name.
        /// </summary>
        public override IService CreateLocalService(ref object sourceData)
        {
            string password = "";
            string path = "";
            if (!IsWifiAutoBackup && !IsBatchImportExportMode)
            {
                // Only the interactive mode yields a password; the other modes pass an empty one.
                PimsSaveFileDialog saveFileDlg = new PimsSaveFileDialog();
                saveFileDlg.Filter = GetFilter(PimsTask.DataProcessFlowEnum.Save);
                saveFileDlg.InitialDirectory = DefaultPIMSFolderPath;
                saveFileDlg.FileName = GetDefaultFileNameOfCurrentService(DefaultPIMSFolderPath);
                saveFileDlg.DefaultExt = "ssm";
                if (saveFileDlg.ShowDialog() == DialogResult.Cancel)
                    return null;

                // The last location is saved before the space check, so it is remembered even when
                // the check then fails.
                SaveLastLocation(saveFileDlg.FileName);
                if (!CheckPCMemory(typeof(MemoItems), GetDriveName(saveFileDlg.FileName), sourceData))
                    return null;

                path = saveFileDlg.FileName;
                password = saveFileDlg.Password;
            }
            else if (IsBatchImportExportMode)
            {
                path = this.BatchImportExportFilePath;
            }
            else
            {
                path = GetDefaultFileNameForWifiAutoBackup();
            }
            // need to confirm pc memory size before saving the file
            if (!CheckPCMemory(typeof(MemoItems), GetDriveName(path), sourceData))
                return null;

            IService result = GetLocalServiceByExtension(_deviceProfileCategory, path, password);
            return result;
        }

        /// <summary>
        /// Builds a name from the menu label and a three-digit counter, counting up until no
        /// matching .ssm file exists in folderPath. For example, if files ending 001 and 002 exist,
        /// the name ends 003. It returns the bare name, without folder or extension.
        /// </summary>
        private string GetDefaultFileNameOfCurrentService(string folderPath)
        {
            string folderFullName = "";
            string itemNoTime = Res.MNU_SMemo;
            // Line breaks are stripped because the label becomes part of a file name.
            itemNoTime = itemNoTime.Replace("\r\n", "");
            int i = 1;

            folderFullName = string.Format("{0}{1:d3}", itemNoTime, i);
            while (System.IO.File.Exists(folderPath + "\\" + folderFullName + ".ssm"))
            {
                i++;
                folderFullName = string.Format("{0}{1:d3}", itemNoTime, i);
            }

            return folderFullName;
        }

        /// <summary>
        /// wifi auto backup는 기본 경로를 찾고 그곳에 파일을 저장하기 때문에 name conflict가 생기지 않기 위해 unique한 file name을 찾아준다.
        /// </summary>
        private string GetDefaultFileNameForWifiAutoBackup()
        {
            string folderFullName = "";
            string folderPath = this.DefaultPIMSFolderPath;
            string itemNoTime = Res.MNU_SMemo;
            itemNoTime = itemNoTime.Replace("\r\n", "");
            int i = 1;

            // The name is the label, an underscore, the year, the month and day padded to two
            // digits, an underscore and a three-digit counter; for example, month 3 and counter 1
            // give "03" and "_001". Unlike the dialog variant, this method returns the full path
            // with the .ssm extension.
            folderFullName = string.Format("{0}_{1}{2:d2}{3:d2}_{4:d3}", itemNoTime, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, i);
            while (System.IO.File.Exists(folderPath + "\\" + folderFullName + ".ssm"))
            {
                i++;
                folderFullName = string.Format("{0}_{1}{2:d2}{3:d2}_{4:d3}", itemNoTime, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, i);
            }
            return folderPath + "\\" + folderFullName + ".ssm";
        }
        #region On Memo Stabilization
        /// <summary>
        /// Switches CurrentService to the first SMemoDeviceService in Services if it isn't one
        /// already, then calls the base overload with null arguments. If no such service exists,
        /// CurrentService is left unchanged.
        /// </summary>
        public override bool ExportToFile()
        {
            if (!(CurrentService is SMemoDeviceService))
            {
                foreach (IService service in Services)
                {
                    if (service is SMemoDeviceService)
                    {
                        CurrentService = service;
                        break;
                    }
                }
            }
            return ExportToFile(null, null);
        }

        /// <summary>
        /// The extension test is case-insensitive, so ".SSM" also yields a local file service; any
        /// other extension leaves the service null. A non-empty password is also stored in
        /// base.Password. Any exception while setting InputPassword, such as one raised on a null
        /// service, is swallowed, and the service is returned as it is.
        /// </summary>
        private IService GetLocalServiceByExtension(PROFILECATEGORY_DEVICE category, string filePath, string password)
        {
            IService service = null;
            System.IO.FileInfo info = new System.IO.FileInfo(filePath);

            string ext = info.Extension.ToUpper();

            if (ext.ToLower().Equals(".ssm"))
            {
                service = _serviceProvider.CreateLocalFileService(category, filePath, true, password);
            }

            try
            {
                if (!String.IsNullOrEmpty(password))
                {
                    base.Password = password;
                    service.InputPassword = password;
                }
                else
                {
                    password = string.Empty;
                    service.InputPassword = string.Empty;
                }
            }
            catch
            {
            }
            return service;
        }

        /// <summary>
        /// Load offers .ssm plus the older .smm, .nmf and .dif memo formats, while Save offers only
        /// .ssm; any other flow type gets an empty filter.
        /// </summary>
        protected override string GetFilter(PimsTask.DataProcessFlowEnum type)
        {
            string filter = string.Empty;
            if (type == PimsTask.DataProcessFlowEnum.Load)
            {
                filter += "SMemo files (*.ssm)|*.ssm|";
                filter += "Memo files (*.smm,*.nmf,*.dif)|*.smm;*.nmf;*.dif";
            }
            else if (type == PimsTask.DataProcessFlowEnum.Save)
            {
                filter += string.Format("SMemo(*.ssm)|*.ssm");
            }
            return filter;
        }


        private bool SaveAsFileDialog()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// The one-argument form forwards with forceToCreateContentViewModel set to false; the
        /// two-argument form returns true without doing any work.
        /// </summary>
        public override bool RefreshContent(object data)
        {
            return RefreshContent(data, false);
        }

        public override bool RefreshContent(object data, bool forceToCreateContentViewModel)
        {
            return true;
        }

        /// <summary>
        /// Plain memo data (MemoItems with memo local and device services) goes to MergeMemoItems.
        /// Otherwise, when dst is null, src is returned as it is. Only the source clone is
        /// consumed; dst itself receives the added items, and its untouched clone supplies
        /// MaxItemCount. The return value is a fresh clone of the merged list, or null when nothing
        /// was added.
        /// </summary>
        public override object Merge(Object src, object dst, Object srcservice, object deviceservice, string displayName)
        {
            if (src is MemoItems && dst is MemoItems && srcservice is MemoLocalService && deviceservice is MemoDeviceService)
                return MergeMemoItems(src, dst, srcservice, deviceservice, displayName);

            // The flag is set before the checks and cleared only in the branch where nothing was
            // added.
            areThereDatasToMerge = true;

            if (dst == null)
                return src;

            SMemoItems smemoItemsSrc = src as SMemoItems;
            SMemoItems cloneSMemoItemsSrc = smemoItemsSrc.Clone() as SMemoItems;
            SMemoItems smemoItemsDst = dst as SMemoItems;
            SMemoItems cloneSMemoItemsDst = smemoItemsDst.Clone() as SMemoItems;

            SMemoItems newSrc = new SMemoItems();
            // Reset here so that AnnexSMemoData counts only the items added by this merge.
            this.ImportingItemCount = 0;
            var result = false;
            smemoItemsDst = AnnexSMemoData(cloneSMemoItemsSrc, smemoItemsDst, null, ref result);
            if (smemoItemsDst == null) return null;
            // A result of false means AnnexSMemoData added no item. The notice is suppressed in
            // batch mode and during BAT tests.
            if (result == false)
            {
                if (!IsBatchImportExportMode && !IsInBATTest)
                {
                    KiesMessageBox.Show(string.Format(Res.MSG_NoItemToSave, Res.MNU_SMemo), Res.MNU_Notify);
                }
                areThereDatasToMerge = false;
                return null;
            }

            newSrc = smemoItemsDst.Clone() as SMemoItems;

            if (CurrentService != null)
            {
                ObservableCollection<PimsOverflowItem> overflowItem = new ObservableCollection<PimsOverflowItem>();
                PimsItemOverflowVM overflowVM = null;
                PimsItemOverflow overflowDlg = new PimsItemOverflow();

                int itemCountOver = 0;
                int removeCount = 0;
                int idx = 0;

                string contentStr = string.Format(Res.MSG_OverflowCalendar, Res.MNU_Memo) + " " +
                    string.Format(Res.MSG_SendFastestCalendar, Res.MNU_Memo) + " "
                    + Res.MSG_WantContinueSending;

                if (cloneSMemoItemsDst.MaxItemCount != -1 && itemCountOver > cloneSMemoItemsDst.MaxItemCount)
                {
                    overflowVM = new PimsItemOverflowVM(overflowItem);
                    overflowVM.ModelNameString = CurrentService.DisplayName;
                    overflowVM.OverflowString = contentStr;
                    overflowDlg.DataContext = overflowVM;
                    KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, overflowDlg, Res.MNU_Notice);
                    if (overflowDlg.DialogResult == false)
                        return null;
                    else
                    {
                        if (itemCountOver - cloneSMemoItemsDst.MaxItemCount > 0)
                        {
                            // Trims from the end of newSrc, removing items over the limit; for
                            // example, a limit of 100 and a count of 103 removes the last 3 items.
                            removeCount = itemCountOver - cloneSMemoItemsDst.MaxItemCount;
                            idx = 0;
                            for (int i = newSrc.Items.Count - 1; i >= 0; i--)
                            {
                                if (idx >= removeCount)
                                    break;
                                newSrc.Items.RemoveAt(i);
                                idx++;
                            }
                        }
                    }

                }
            }

            return newSrc;
        }

        /// <summary>
        /// Counts the source items that match at least one destination item. The inner break makes
        /// each source item count once: with three source items of which two have matches,
        /// DuplicateNumber grows by 2. The caller must initialize DuplicateNumber, because it is
        /// only incremented.
        /// </summary>
        private bool CheckDuplicateDataExist(MemoItems srcData, MemoItems dstData, ref int DuplicateNumber)
        {
            bool exist = false;

            foreach (MemoItem srcRow in srcData.Items)
            {
                foreach (MemoItem dstRow in dstData.Items)
                {
                    if (0 == srcRow.Compare(dstRow))
                    {
                        DuplicateNumber++;
                        exist = true;
                        break;
                    }
                }
            }

            return exist;
        }

        /// <summary>
        /// Takes source items from the front until the list is empty. Each one is grouped with its
        /// later identical source items, and the group is dropped if any destination item matches.
        /// Otherwise clones of the whole group are appended and counted. For example, source [A, B,
        /// A] and destination [B] add A twice and skip B, which leaves ImportingItemCount at 2.
        /// With IsForMDG set, no comparison runs and every item is appended. checkNodata is only
        /// ever set to true.
        /// </summary>
        private SMemoItems AnnexSMemoData(SMemoItems srcData, SMemoItems dstData, IDeviceProfile memoprofile, ref bool checkNodata)
        {
            if (srcData == null)
                return dstData;
            if (dstData == null)
                return srcData;

            int i = 0;
            while (srcData.Items.Count > 0)
            {
                List<SMemoItem> duplicatedItems = new List<SMemoItem>();
                // Unlike AnnexMemoData, the option is reset for each group, so an exclusion never
                // carries over to the next item.
                DuplicateOption dupOption = DuplicateOption.OverWrite;
                SMemoItem srcRow = srcData.Items[0];
                srcData.Items.RemoveAt(0);
                duplicatedItems.Add(srcRow);
                if (!this.IsForMDG)
                {
                    // Walking backwards keeps the indices still to be visited valid after
                    // RemoveAt.
                    for (i = srcData.Items.Count - 1; i >= 0; i--)
                    {
                        if (0 == srcRow.Compare(srcData.Items[i]))
                        {
                            duplicatedItems.Add(srcData.Items[i]);
                            srcData.Items.RemoveAt(i);
                        }
                    }
                    for (i = dstData.Items.Count - 1; i >= 0; i--)
                    {
                        if (0 == srcRow.Compare(dstData.Items[i]))
                        {
                            dupOption = DuplicateOption.Exclude;
                        }
                    }
                }
                if (dupOption != DuplicateOption.Exclude)
                {
                    foreach (SMemoItem row in duplicatedItems)
                    {
                        dstData.Items.Add(row.Clone() as SMemoItem);
                        checkNodata = true;
                        this.ImportingItemCount += 1;
                    }
                }
            }

            return dstData;
        }

        /// <summary>
        /// Follows the same pattern as the SMemo branch of Merge, but with MemoItems and
        /// MemoMaxCount. A null from AnnexMemoData, meaning the user cancelled the duplicate
        /// dialog, is passed up as null. The notice is suppressed only in batch mode, and neither
        /// ImportingItemCount nor areThereDatasToMerge is touched.
        /// </summary>
        public object MergeMemoItems(Object src, object dst, Object srcservice, object deviceservice, string displayName)
        {
            if (dst == null)
                return src;

            MemoItems itemsSrc = src as MemoItems;
            MemoItems cloneItemsSrc = itemsSrc.Clone() as MemoItems;
            MemoItems itemsDst = dst as MemoItems;
            MemoItems cloneItemsDst = itemsDst.Clone() as MemoItems;

            MemoItems newSrc = new MemoItems();
            bool result = false;
            itemsDst = AnnexMemoData(cloneItemsSrc, itemsDst, null, ref result);
            if (itemsDst == null) return null;
            if (result == false)
            {
                if (!IsBatchImportExportMode)
                {
                    KiesMessageBox.Show(string.Format(Res.MSG_NoItemToSave, Res.MNU_Memo), Res.MNU_Notify);
                }
                return null;
            }

            newSrc = itemsDst.Clone() as MemoItems;

            if (CurrentService != null)
            {
                ObservableCollection<PimsOverflowItem> overflowItem = new ObservableCollection<PimsOverflowItem>();
                PimsItemOverflowVM overflowVM = null;
                PimsItemOverflow overflowDlg = new PimsItemOverflow();

                int itemCountOver = 0;
                int removeCount = 0;
                int idx = 0;

                string contentStr = string.Format(Res.MSG_OverflowCalendar, Res.MNU_Memo) + " " +
                    string.Format(Res.MSG_SendFastestCalendar, Res.MNU_Memo) + " "
                    + Res.MSG_WantContinueSending;

                if (cloneItemsDst.MemoMaxCount != -1 && itemCountOver > cloneItemsDst.MemoMaxCount)
                {
                    overflowVM = new PimsItemOverflowVM(overflowItem);
                    overflowVM.ModelNameString = CurrentService.DisplayName;
                    overflowVM.OverflowString = contentStr;
                    overflowDlg.DataContext = overflowVM;
                    KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, overflowDlg, Res.MNU_Notice);
                    if (overflowDlg.DialogResult == false)
                        return null;
                    else
                    {
                        if (itemCountOver - cloneItemsDst.MemoMaxCount > 0)
                        {
                            removeCount = itemCountOver - cloneItemsDst.MemoMaxCount;
                            idx = 0;
                            for (int i = newSrc.Items.Count - 1; i >= 0; i--)
                            {
                                if (idx >= removeCount)
                                    break;
                                newSrc.Items.RemoveAt(i);
                                idx++;
                            }
                        }
                    }
                }
            }

            return newSrc;
        }

        /// <summary>
        /// Works like AnnexSMemoData, but on a destination match it asks the user through the
        /// duplication dialog. Cancel or the None option returns null at once, and items already
        /// added stay in dstData. OverWrite removes each matching destination item, then adds the
        /// group. Exclude drops the group. Any other option adds the group and keeps the matching
        /// destination items.
        /// </summary>
        private MemoItems AnnexMemoData(MemoItems srcData, MemoItems dstData, IDeviceProfile memoprofile, ref bool checkNodata)
        {
            if (srcData == null)
                return dstData;
            if (dstData == null)
                return srcData;

            int i = 0;
            bool isAllDuplicated = false;
            bool isAlreadyAllDuplicated = false;
            bool isDuplicated = false;
            DuplicateOption dupOption = DuplicateOption.OverWrite;
            while (srcData.Items.Count > 0)
            {
                List<MemoItem> duplicatedItem = new List<MemoItem>();
                MemoItem srcRow = srcData.Items[0];
                srcData.Items.RemoveAt(0);
                // Reset for each source item so that the dialog opens at most once per item,
                // however many destination items match.
                isAlreadyAllDuplicated = false;

                duplicatedItem.Add(srcRow);
                if (!this.IsForMDG)
                {
                    for (i = srcData.Items.Count - 1; i >= 0; i--)
                    {
                        if (0 == srcRow.Compare(srcData.Items[i]))
                        {
                            duplicatedItem.Add(srcData.Items[i]);
                            srcData.Items.RemoveAt(i);
                        }
                    }
                    for (i = dstData.Items.Count - 1; i >= 0; i--)
                    {
                        if (0 == srcRow.Compare(dstData.Items[i]))
                        {
                            isDuplicated = true;
                            // Once the user chooses apply-all, no further dialogs open and the
                            // chosen option applies to every later match.
                            if (!isAllDuplicated && !isAlreadyAllDuplicated)
                            {
                                // 중복옵션을 보여주기 위한 정보 추가
                                PimsCommonDuplicationDlg sDuplicationDlg = new PimsCommonDuplicationDlg(dupOption);
                                sDuplicationDlg.DeviceProfileCategory = Kies.Interface.Device.PROFILECATEGORY_DEVICE.PROFILECATEGORY_DEVICE_MEMO;
                                sDuplicationDlg.DataContentString = srcRow.Content;

                                KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, sDuplicationDlg, Res.MNU_Notice);

                                // Anything other than OK aborts the whole merge.
                                if (sDuplicationDlg.Result != System.Windows.MessageBoxResult.OK)
                                    return null;

                                dupOption = sDuplicationDlg.Option;

                                if (dupOption == DuplicateOption.None)
                                    return null;

                                isAllDuplicated = sDuplicationDlg.IsApplyAll;
                                isAlreadyAllDuplicated = true;
                            }
                            if (DuplicateOption.OverWrite == dupOption)
                            {
                                // Safe within the backward loop, because only indices already
                                // visited shift.
                                dstData.Items.RemoveAt(i);
                            }
                        }
                    }
                }

                if (!isDuplicated || dupOption != DuplicateOption.Exclude)
                {
                    foreach (MemoItem item in duplicatedItem)
                    {
                        // The original item is flagged as new before its clone is added to the
                        // destination.
                        item.IsNew = true;
                        dstData.Items.Add(item.Clone() as MemoItem);
                        checkNodata = true;
                    }
                }

                // dupOption은 리셋 하지 않는다
                isDuplicated = false;
            }

            return dstData;
        }

        /// <summary>
        /// Invokes the process of sending item at device by handling the local path.
        /// Invoked when item is going to send destination phone.
        /// </summary>
        protected override bool Import(IService localService)
        {
            // Before delegating to base.Import, selects the device service type that matches the
            // local file: MemoDeviceService for MemoLocalService, SMemoDeviceService for
            // SMemoLocalService. In each case the first match in Services is used.
            if (localService is MemoLocalService && !(CurrentService is MemoDeviceService))
            {
                foreach (IService service in Services)
                {
                    if (service is MemoDeviceService)
                    {
                        CurrentService = service;
                        break;
                    }
                }
            }
            else if (localService is SMemoLocalService && !(CurrentService is SMemoDeviceService))
            {
                foreach (IService service in Services)
                {
                    if (service is SMemoDeviceService)
                    {
                        CurrentService = service;
                        break;
                    }
                }
            }
            return base.Import(localService);
        }

        /// <summary>
        /// Returns false for a missing or empty file and for any exception from
        /// ImportBatchExportedFile; otherwise it returns that method's result.
        /// </summary>
        public override bool BATTest_Import(string fileName, string password, object option)
        {
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(fileName);
            if (fileInfo.Exists == false || fileInfo.Length == 0)
            {
                return false;
            }

            try
            {
                return this.ImportBatchExportedFile(fileName);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
