/*
 * Chooses a local memo backup file, opens a file service on it, and merges one memo collection
 * into another. CreateLocalService gets the path in one of three ways: from a save dialog, from
 * the batch path, or from a dated auto-backup name. It checks PC memory for that drive and then
 * builds the service in GetLocalServiceByExtension. Merge clones the source and hands it to
 * AnnexMemoData, which adds the items one duplicate group at a time and asks the user how to
 * handle matches. Merge then checks the result against the device's memo limits and trims newly
 * added items from the end. ImportingItemCount and areThereDatasToMerge are reset by Merge and
 * updated while it runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using CabLib;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.Plugin.DeviceHost;
using Kies.Plugin.DeviceHost.Popup;
using Kies.UI.Dialogs;
using DeviceHost.Popup;

namespace DeviceHost.Pims
{
    /// <summary>
    /// Specialises the PIMS workspace for the memo profile category; file naming, filters and merge
    /// rules here apply only to memo items.
    /// </summary>
    public class MemoWorkspaceViewModel : PimsWorkspaceViewModel
    {
        public MemoWorkspaceViewModel() : base()
        {

        }

        /// <summary>
        /// Fixes the category to MEMO, uses the localized memo menu label as the title and passes
        /// the helper's device name; the base class handles the rest.
        /// </summary>
        public MemoWorkspaceViewModel(Kies.Interface.Framework.IDeviceHost devicehost) : base(devicehost, devicehost.DeviceHelper, PROFILECATEGORY_DEVICE.MEMO, Kies.Locale.Resources.Res.MNU_Memo, devicehost.DeviceHelper.DeviceName)
        {
            
        }

        /// <summary>
        /// Same as the device-host constructor, but forwards the Wi-Fi auto backup flag, which
        /// makes CreateLocalService skip the dialog and build a dated path.
        /// </summary>
        public MemoWorkspaceViewModel(Kies.Interface.Framework.IDeviceHost devicehost, bool isWifiAutoBackup) : base(devicehost, devicehost.DeviceHelper, PROFILECATEGORY_DEVICE.MEMO, Kies.Locale.Resources.Res.MNU_Memo, devicehost.DeviceHelper.DeviceName, isWifiAutoBackup)
        {

        }

        /// <summary>
        /// Adds the batch import/export flag; in CreateLocalService batch mode wins over Wi-Fi auto
        /// backup when both are set.
        /// </summary>
        public MemoWorkspaceViewModel(Kies.Interface.Framework.IDeviceHost devicehost, bool isWifiAutoBackup, bool isBatchImportExportMode)
            : base(devicehost, devicehost.DeviceHelper, PROFILECATEGORY_DEVICE.MEMO, Kies.Locale.Resources.Res.MNU_Memo, devicehost.DeviceHelper.DeviceName, isWifiAutoBackup, isBatchImportExportMode)
        {

        }

        ~MemoWorkspaceViewModel()
        {
            
        }

        private bool OnAfterStateChanged()
        {
            return true;
        }

        /// <summary>
        /// Returns null when the user cancels, when the memory check fails, or when no service is
        /// built for the path; otherwise returns a local file service for the chosen path.
        /// </summary>
        public override IService CreateLocalService(ref object sourceData)
        {
            string password = "";
            string filePath = "";
            PimsSaveFileDialog saveDialog;

            // Only interactive use shows a dialog; batch and auto-backup runs must not block on
            // UI, so they get fixed paths and an empty password.
            if (!IsWifiAutoBackup && !IsBatchImportExportMode)
            {
                saveDialog = new PimsSaveFileDialog();
                saveDialog.Filter = GetFilter(PimsTask.DataProcessFlowEnum.Save);
                saveDialog.InitialDirectory = DefaultPIMSFolderPath;
                // Proposes the first free numbered name in the default folder, so an existing
                // backup is never preselected for overwrite.
                saveDialog.FileName = GetDefaultFileNameOfCurrentService(DefaultPIMSFolderPath);
                saveDialog.DefaultExt = "smm";
                if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                {
                    return null;
                }
                filePath = saveDialog.FileName;
                // Records the folder as soon as the user confirms, before the memory check can
                // still abort the export.
                SaveLastLocation(filePath);
                // Only this branch can supply a password; the other modes keep the empty string,
                // so the service gets no password.
                password = saveDialog.Password;
            }
            else if (IsBatchImportExportMode)
            {
                filePath = BatchImportExportFilePath;
            }
            else
            {
                filePath = GetDefaultFileNameForWifiAutoBackup();
            }

            // The check uses the drive of the target path, so the capacity that counts is that of
            // the drive the file goes to, not of the default folder.
            if (!CheckPCMemory(typeof(MemoItems), GetDriveName(filePath), sourceData))  return null;

            IService service = GetLocalServiceByExtension(_deviceProfileCategory, filePath, password);

            return service;
        }

        // Local 에 있는 기존의 파일과 이름이 중복되는 경우에는 덮어씌우기 대신 이름의 후미에 숫자를 붙여줌.
        private string GetDefaultFileNameOfCurrentService(string folderPath)
        {
            // Returns a bare name with no folder or extension, since the dialog adds those itself.
            // With the label "Memo", free slots give "Memo001"; if Memo001.smm and Memo002.smm
            // already exist the loop stops at "Memo003".
            string defaultFileName = "";
            string languageName = Res.MNU_Memo;
            // A localized label may contain a line break; removing it keeps the file name on one
            // line.
            languageName = languageName.Replace("\r\n", "");
            int nameValue = 1;

            // The d3 format pads to three digits only; after 999 the number simply grows to four
            // digits.
            defaultFileName = String.Format("{0}{1:d3}",languageName, nameValue);

            while (File.Exists(folderPath + "\\" + defaultFileName + ".smm"))
            {
                nameValue++;
                defaultFileName = String.Format("{0}{1:d3}",languageName, nameValue);
            }

            return defaultFileName;
        }

        #region Wi-Fi Auto Backup
        /// <summary>
        /// Unlike GetDefaultFileNameOfCurrentService, this returns a full path with the .smm
        /// extension, because no dialog adds them afterwards.
        /// </summary>
        private string GetDefaultFileNameForWifiAutoBackup()
        {
            string defaultFileName = "";
            string folderPath = DefaultPIMSFolderPath;
            string languageName = Res.MNU_Memo;
            languageName = languageName.Replace("\r\n", "");
            int nameValue = 1;

            // Name pattern is label_yyyyMMdd_NNN, with month and day padded to two digits and the
            // counter to three, so backups from one day sort together and differ only in the
            // suffix.
            defaultFileName = String.Format("{0}_{1}{2:d2}{3:d2}_{4:d3}", languageName, System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, nameValue);

            // The counter rises until no file of that name exists, so a second backup on the same
            // day gets _002 instead of replacing _001.
            while (File.Exists(folderPath + "\\" + defaultFileName + ".smm"))
            {
                nameValue++;
                defaultFileName = String.Format("{0}_{1}{2:d2}{3:d2}_{4:d3}", languageName, System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, nameValue);
            }

            return folderPath + "\\" + defaultFileName + ".smm";
        }
        #endregion //Wi-Fi Auto Backup

        public override bool ExportToFile()
        {
            // Passing nulls lets the base overload use its own defaults for the export.
            return ExportToFile(null, null);
        }

        /// <summary>
        /// Only the .smm extension produces a service; any other extension leaves the result null.
        /// The password is then copied onto the service.
        /// </summary>
        private IService GetLocalServiceByExtension(PROFILECATEGORY_DEVICE category, string filePath, string password)
        {
            IService result = null;

            FileInfo fileInfo = new FileInfo(filePath);
            // Upper-casing and then lower-casing makes the comparison case-insensitive, so ".SMM"
            // and ".smm" both match.
            string fileExt = fileInfo.Extension.ToUpper();

            if (fileExt.ToLower().Equals(".smm"))
            {
                result = _serviceProvider.CreateLocalFileService(category, filePath, true, password);
            }

            // The empty catch lets a failed password assignment pass; the method then returns
            // whatever result holds, which can be null.
            try
            {
                if (!string.IsNullOrEmpty(password))
                {
                    // The password is stored on the workspace as well as on the service, so later
                    // steps can reuse it.
                    Password = password;
                    result.InputPassword = password;
                }
                else
                {
                    password = string.Empty;
                    result.InputPassword = string.Empty;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Loading accepts three memo formats, while saving offers only .smm, the one format
        /// GetLocalServiceByExtension turns into a service; any other flow value gives an empty
        /// filter.
        /// </summary>
        protected override string GetFilter(PimsTask.DataProcessFlowEnum type)
        {
            string filter = string.Empty;
            
            if (type == PimsTask.DataProcessFlowEnum.Load)
            {
                filter += "Memo files (*.smm,*.nmf,*.dif)|*.smm;*.nmf;*.dif";
            }
            else if (type == PimsTask.DataProcessFlowEnum.Save)
            {
                filter += String.Format("Memo(*.smm)|*.smm");
            }

            return filter;
        }

        private bool SaveAsFileDialog()
        {
            return true;
        }

        public override bool RefreshContent(object data)
        {
            // Routes the one-argument overload to the two-argument one with no forced view model
            // rebuild.
            return RefreshContent(data, false);
        }

        /// <summary>
        /// Reports success without touching the data or the view models.
        /// </summary>
        public override bool RefreshContent(object data, bool forceToCreateContentViewModel)
        {
            return true;
        }

        /// <summary>
        /// Returns src unchanged when dst is null. It returns null when the user cancels or when
        /// nothing new would be added; otherwise it returns a trimmed copy of the merged items.
        /// Because adddest refers to dst itself, AnnexMemoData changes the caller's dst in place.
        /// </summary>
        public override object Merge(object src, object dst, object srcservice, object deviceservice, string displayName)
        {
            // Set before any early return, so only the "nothing to save" path below clears it
            // again.
            areThereDatasToMerge = true;

            if (dst == null)
            {
                // With no destination there is nothing to compare against, so the source is passed
                // through without any duplicate or overflow checks.
                return src;
            }
            MemoItems MemoItemstemp = src as MemoItems;
            // AnnexMemoData empties its source list as it goes, so it is given a clone to protect
            // the caller's src.
            MemoItems addsource = MemoItemstemp.Clone() as MemoItems;
            MemoItems adddest = dst as MemoItems;
            // addresult is taken before the merge; its limits and voice/picture counts are the
            // values the overflow checks compare against.
            MemoItems addresult = adddest.Clone() as MemoItems;
            MemoItems adddest2 = new MemoItems();
            // Reset here because AnnexMemoData adds one for each item it appends.
            ImportingItemCount = 0;

            bool bNodata = false;

            // A null return means the user closed or cancelled a duplicate dialog, so the whole
            // merge stops.
            adddest = AnnexMemoData(addsource, adddest, null, ref bNodata);
            if (adddest == null)
            {
                return null;
            }

            // AnnexMemoData sets bNodata to true only when it appends at least one item, so false
            // here means there is nothing new to send.
            if (!bNodata)
            {
                if (!IsBatchImportExportMode && !IsInBATTest)
                {
                    KiesMessageBox.Show(string.Format(Res.MSG_NoItemToSave, Res.MNU_Memo), Res.MNU_Notify);
                }
                areThereDatasToMerge = false;
                return null;
            }

            // Trimming works on this copy, so the merged adddest keeps every appended item.
            adddest2 = adddest.Clone() as MemoItems;


            // Limits are checked only when a current service exists; without one the merged copy
            // is returned untrimmed.
            if (CurrentService != null)
            {
                ObservableCollection<PimsOverflowItem> overflows = new ObservableCollection<PimsOverflowItem>();
                PimsItemOverflowVM vm = null;
                PimsItemOverflow overflowDlg = new PimsItemOverflow();

                #region Overflow check
    			int addcount = 0;
                int NewValue = 0;
                // In integrated mode text, talkburst and unknown memos share one limit, so all
                // three types are counted together.
                if (adddest2.ManageTextMemoIntegrated)
			    {
				    foreach (MemoItem item in adddest2.Items)
				    {
					    if ((item.MemoType == MemoEnumType.SERVER_TYPE_TEXT_MEMO) || (item.MemoType == MemoEnumType.SERVER_TYPE_TALKBURST_MEMO) || (item.MemoType == MemoEnumType.SERVER_TYPE_UNKNOWEN))
					    {
						    addcount++;
					    }
				    }

				    // Version 2 devices also count voice and picture memos against the same limit.
				    // Example: 8 text items after the merge, plus 3 voice and 2 picture memos in
				    // the snapshot, gives 13; with MemoMaxCount 10 the excess is 3.
				    if (adddest2.MemoPhoneinfoVersion == 2)
				    {
                        NewValue = addcount;
                        addcount = NewValue + addresult.VoiceMemoCount + addresult.PictureMemoCount;
				    }

                    // A MemoMaxCount of -1 means the device reports no limit, so no overflow is
                    // possible.
                    if (addresult.MemoMaxCount != -1 && addcount > addresult.MemoMaxCount)
                    {
                        // When IsForMDG is set the confirmation dialog is skipped, but the excess
                        // is still trimmed below.
                        if (!IsForMDG)
                        {
                            overflows.Add(new PimsOverflowItem(Res.MNU_OverflowMemo, (addcount - addresult.MemoMaxCount)));
                            vm = new PimsItemOverflowVM(overflows);
                            vm.ModelNameString = CurrentService.DisplayName;
                            string OverflowString = String.Format(Res.MSG_OverflowCalendar, Res.MNU_Memo)
                                                                + " "
                                                                + String.Format(Res.MSG_SendFastestCalendar, Res.MNU_Memo)
                                                                + " "
                                                                + String.Format(Res.MSG_WantContinueSending);
                            vm.OverflowString = OverflowString;
                            overflowDlg.DataContext = vm;

                            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, overflowDlg, Res.MNU_Notice);

                            // Declining the overflow dialog cancels the whole merge instead of
                            // sending a partial set.
                            if (!overflowDlg.DialogResult)
                            {
                                return null;
                            }
                        }

                        if (addcount - addresult.MemoMaxCount > 0)
                        {
                            // Only new items of the counted types may be removed, so existing
                            // device items always survive; when new items are fewer than the
                            // excess, every one of them goes.
                            int totalRemoveItemNum = addcount - addresult.MemoMaxCount;
                            int removedNum = 0;

                            // move to reverse order
                            for (int i = adddest2.Items.Count - 1; i >= 0; i--)
                            {
                                if (removedNum >= totalRemoveItemNum)
                                {
                                    break;
                                }
                                if (adddest2.Items[i].IsNew)
                                {
                                    if ((adddest2.Items[i].MemoType == MemoEnumType.SERVER_TYPE_TEXT_MEMO) || (adddest2.Items[i].MemoType == MemoEnumType.SERVER_TYPE_TALKBURST_MEMO) || (adddest2.Items[i].MemoType == MemoEnumType.SERVER_TYPE_UNKNOWEN))
                                    {
                                        adddest2.Items.RemoveAt(i);
                                        removedNum++;
                                    }
                                }
                            }
                        }
                    }
			    }
			    else
			    {
				    // Without integration, only mobile memos count against MemoMaxCount;
				    // calling-text memos have their own limit, checked next.
				    foreach (MemoItem item in adddest2.Items)
				    {
					    if (item.MemoType == MemoEnumType.SERVER_TYPE_MOBILE_MEMO)
					    {
						    addcount++;
					    }
				    }

                    int callingCount = 0;

                    // A calling-text limit of -1 skips calling memo counting and falls through to
                    // the mobile-only check further down.
                    if (adddest2.MemoCallingTextMaxCount != -1)
				    {
					    foreach (MemoItem item in adddest2.Items)
					    {
                            // In group phone-2 mode the second phone's calling memo type is
                            // counted instead of the first's, so the limit applies to whichever
                            // phone is active.
                            if (CurrentService.TwoPhoneMode != TwoPhoneModeType.GROUP_PHONE2_MODE)
						    {
							    if (item.MemoType == MemoEnumType.SERVER_TYPE_CALLING_MEMO)
							    {
								    callingCount++;
							    }
						    }
						    else
						    {
							    if (item.MemoType == MemoEnumType.SERVER_TYPE_CALLING_MEMO2)
							    {
								    callingCount++;
							    }
						    }
					    }

                        // Either overflow opens one dialog, and each list row is added only for a
                        // limit that is actually exceeded. Example: with limits 50 and 5, totals
                        // of 52 mobile and 7 calling give rows of 2 and 2.
                        if ((addresult.MemoMaxCount != -1 && addcount > addresult.MemoMaxCount)
                            || (callingCount > addresult.MemoCallingTextMaxCount))
                        {
                            if (addcount - addresult.MemoMaxCount > 0)
                            {
                                overflows.Add(new PimsOverflowItem(Res.MNU_OverflowMemo, (addcount - addresult.MemoMaxCount)));
                            }
                            if (callingCount - addresult.MemoCallingTextMaxCount > 0)
                            {
                                overflows.Add(new PimsOverflowItem(Res.MNU_OverflowCallingTextMemo, (callingCount - addresult.MemoCallingTextMaxCount)));
                            }
                            vm = new PimsItemOverflowVM(overflows);
                            vm.ModelNameString = CurrentService.DisplayName;
                            string OverflowString = String.Format(Res.MSG_OverflowCalendar, Res.MNU_Memo)
                                                                + " "
                                                                + String.Format(Res.MSG_SendFastestCalendar, Res.MNU_Memo)
                                                                + " "
                                                                + String.Format(Res.MSG_WantContinueSending);
                            vm.OverflowString = OverflowString;
                            overflowDlg.DataContext = vm;

                            KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, overflowDlg, Res.MNU_Notice);

                            if (!overflowDlg.DialogResult)
                            {
                                return null;
                            }

                            // Mobile and calling overflows are trimmed in separate passes, each
                            // removing at most its own excess of new items of its own type.
                            if (addcount - addresult.MemoMaxCount > 0)
                            {
                                int totalRemoveItemNum = addcount - addresult.MemoMaxCount;
                                int removedNum = 0;

                                // move to reverse order
                                for (int i = adddest2.Items.Count - 1; i >= 0; i--)
                                {
                                    if (removedNum >= totalRemoveItemNum)
                                    {
                                        break;
                                    }
                                    if (adddest2.Items[i].IsNew && (adddest2.Items[i].MemoType == MemoEnumType.SERVER_TYPE_MOBILE_MEMO))
                                    {
                                        adddest2.Items.RemoveAt(i);
                                        removedNum++;
                                    }
                                }
                            }
                            if (callingCount - addresult.MemoCallingTextMaxCount > 0)
                            {
                                // This pass selects the calling memo type by two-phone mode in the
                                // same way as the count above, so it removes the type that was
                                // counted.
                                int totalRemoveItemNum = callingCount - addresult.MemoCallingTextMaxCount;
                                int removedNum = 0;

                                // move to reverse order
                                for (int i = adddest2.Items.Count - 1; i >= 0; i--)
                                {
                                    if (removedNum >= totalRemoveItemNum)
                                    {
                                        break;
                                    }
                                    if (adddest2.Items[i].IsNew)
                                    {
                                        if (CurrentService.TwoPhoneMode != TwoPhoneModeType.GROUP_PHONE2_MODE)
                                        {
                                            if (adddest2.Items[i].MemoType == MemoEnumType.SERVER_TYPE_CALLING_MEMO)
                                            {
                                                adddest2.Items.RemoveAt(i);
                                                removedNum++;
                                            }
                                        }
                                        else
                                        {
                                            if (adddest2.Items[i].MemoType == MemoEnumType.SERVER_TYPE_CALLING_MEMO2)
                                            {
                                                adddest2.Items.RemoveAt(i);
                                                removedNum++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
				    }
				    else if ((addresult.MemoMaxCount != -1) && (addcount > addresult.MemoMaxCount))
				    {
					    overflows.Add(new PimsOverflowItem(Res.MNU_OverflowMemo, (addcount - addresult.MemoMaxCount)));
					    vm = new PimsItemOverflowVM(overflows);
					    vm.ModelNameString = CurrentService.DisplayName;
					    string OverflowString = String.Format(Res.MSG_OverflowCalendar, Res.MNU_Memo)
											                    + " "
											                    + String.Format(Res.MSG_SendFastestCalendar, Res.MNU_Memo)
											                    + " "
											                    + String.Format(Res.MSG_WantContinueSending);
					    vm.OverflowString = OverflowString;
					    overflowDlg.DataContext = vm;

					    KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, overflowDlg, Res.MNU_Notice);

					    if (!overflowDlg.DialogResult)
					    {
						    return null;
					    }

					    // Same backward trim as the other branches, limited to new mobile memos.
					    if (addcount - addresult.MemoMaxCount > 0)
					    {
						    int totalRemoveItemNum = addcount - addresult.MemoMaxCount;
						    int removedNum = 0;

						    // move to reverse order
						    for (int i = adddest2.Items.Count - 1; i >= 0; i--)
						    {
							    if (removedNum >= totalRemoveItemNum)
							    {
								    break;
							    }
							    if (adddest2.Items[i].IsNew)
							    {
								    if (adddest2.Items[i].MemoType == MemoEnumType.SERVER_TYPE_MOBILE_MEMO)
								    {
									    adddest2.Items.RemoveAt(i);
									    removedNum++;
								    }
							    }
						    }
					    }
				    }

			    }
                #endregion //Overflow check

            }
            return adddest2;
        }

        /// <summary>
        /// Counts each source item that matches at least one destination item; the inner break
        /// makes a source item count once even when it matches several. DuplicateNumber is added to
        /// and never reset. Example: 3 source items, 2 with matches, adds 2.
        /// </summary>
        private bool CheckDuplicateDataExist(MemoItems srcData, MemoItems dstData, ref int DuplicateNumber)
        {
            bool bExist = false;
            int i, j;
            MemoItem calendarItem, adddestCalendarItem;

            for (i = 0; i < srcData.Items.Count; i++)
            {
                calendarItem = srcData.Items[i];

                for (j = 0; j < dstData.Items.Count; j++)
                {
                    adddestCalendarItem = dstData.Items[j];

                    if (calendarItem.Compare(adddestCalendarItem) == 0)
                    {
                        DuplicateNumber++;
                        bExist = true;
                        break;
                    }
                }
            }

            return bExist;
        }

        /// <summary>
        /// Empties srcData and appends clones of kept items to dstData, which it changes in place
        /// and returns. A null source returns dstData and a null destination returns srcData.
        /// Returns null if a duplicate dialog is cancelled; by then any items already added or
        /// removed stay in dstData.
        /// </summary>
        private MemoItems AnnexMemoData(MemoItems srcData, MemoItems dstData, IDeviceProfile memoprofile, ref bool checkNodata)
        {
            if (srcData == null)
            {
                return dstData;
            }

            if (dstData == null)
            {
                return srcData;
            }

            int i;
            bool b_isDupOptionSetDone = false;
            bool b_isSrcAndDstDupItemExist = false;
            bool b_isUpdateWithNoSameDeleted = false;
            Popup.DuplicateOption currentDuplicateOption = Popup.DuplicateOption.Exclude;


            // Takes items from the front until the list is empty; the duplicate scan below also
            // removes items, so the list shrinks faster than one item per pass.
            while (srcData.Items.Count > 0)
            {
                List<MemoItem> temp = new List<MemoItem>();     // source의 duplicate items를 포함하기 위한 임시 list
                MemoItem calendarItem = srcData.Items[0];
                srcData.Items.RemoveAt(0);

                // 삭제리스트 처리
                // 동기화시 변경/삭제리스트를 넘을때 동화안된 삭제만 처리 할수 있도록 리스트에서 뺌
                if (calendarItem.MemoType != MemoEnumType.SERVER_TYPE_REMOVED_MEMO
                    && calendarItem.MemoType != MemoEnumType.SERVER_TYPE_COMPLETED)
                {
                    // Reset for each source group, so the dialog can be shown again for the next
                    // group unless Apply To All was chosen.
                    b_isUpdateWithNoSameDeleted = false;
                    temp.Add(calendarItem);

                    // With IsForMDG set, no duplicate detection runs, so every item that is not
                    // removed or completed is appended.
                    if (true != IsForMDG)
                    {
                        #region Find duplicates in source items

                        // Equal source items are gathered into temp so one decision covers the
                        // whole group; scanning backwards keeps the indices valid after RemoveAt.
                        for (i = (srcData.Items.Count - 1); i >= 0; i--)
                        {
                            if (0 == calendarItem.Compare(srcData.Items[i]))
                            {
                                temp.Add(srcData.Items[i]);
                                srcData.Items.RemoveAt(i); // duplicate item은 source items에서 제거
                            }

                        }

                        #endregion //Find duplicates in source items

                        #region Find duplicates in destination items

                        // Scanned backwards because the Remove option deletes matches from dstData
                        // during the loop.
                        for (i = (dstData.Items.Count - 1); i >= 0; i--)
                        {
                            if (0 == calendarItem.Compare(dstData.Items[i]))
                            {
                                b_isSrcAndDstDupItemExist = true;
                                // The dialog is shown at most once per source group, and not at
                                // all once the user has chosen Apply To All.
                                if (!b_isDupOptionSetDone && !b_isUpdateWithNoSameDeleted)
                                {
                                    if (!IsInBATTest)
                                    {
                                        PimsCommonDuplicationDlg duplicationDialog = new PimsCommonDuplicationDlg(currentDuplicateOption);
                                        duplicationDialog.DeviceProfileCategory = PROFILECATEGORY_DEVICE.MEMO;
                                        duplicationDialog.DataContentString = calendarItem.Content;
                                        // When called from MDG the title also names memos, so the
                                        // dialog can be told apart from other categories.
                                        KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, duplicationDialog, IsCallFromMDG ? string.Format("{0} - {1}", Res.MNU_Notice, Res.MNU_Memo) : Res.MNU_Notice);
                                        // Any answer other than OK aborts the whole merge, not
                                        // just the current item.
                                        if (duplicationDialog.Result != MessageBoxResult.OK)
                                        {
                                            return null;
                                        }

                                        // Check Options.
                                        currentDuplicateOption = duplicationDialog.Option;
                                        if (currentDuplicateOption == Popup.DuplicateOption.None)
                                        {
                                            return null;
                                        }

                                        // Get User's select about 'Apply To All'
                                        b_isDupOptionSetDone = duplicationDialog.IsApplyAll;
                                        b_isUpdateWithNoSameDeleted = true;
                                    }
                                    else
                                    {
                                        // Batch Usecase.
                                        b_isDupOptionSetDone = true;
                                        b_isUpdateWithNoSameDeleted = true;
                                        // In BAT tests, matches are always kept with Add and no
                                        // dialog is shown, so tests run without user input.
                                        currentDuplicateOption = Popup.DuplicateOption.Add;
                                    }
                                }

                                // Remove deletes the matching destination item, so the source copy
                                // added below replaces it.
                                if (Popup.DuplicateOption.Remove == currentDuplicateOption)
                                {
                                    dstData.Items.RemoveAt(i);
                                }
                            }
                        }

                        #endregion //Find duplicates in destination items
                    }

                    //Exclude 이외에는 남은 Source 데이터 전부를 add한다. 동기화가 되어있지 않은 리스트이면.
                    if (!b_isSrcAndDstDupItemExist || Popup.DuplicateOption.Exclude != currentDuplicateOption)
                    {
                        // Every item in the group is added unless a match was found and the option
                        // is Exclude. Each is flagged IsNew so Merge's overflow trim can remove
                        // it, and added as a clone so dstData does not share items with the
                        // source.
                        foreach (MemoItem item in temp)
                        {
                            item.IsNew = true;
                            dstData.Items.Add(item.Clone() as MemoItem);
                            checkNodata = true;
                            ImportingItemCount += 1;
                        }
                    }

                    // Only the match flag is reset; currentDuplicateOption carries over, so the
                    // last choice is preselected in the next dialog.
                    b_isSrcAndDstDupItemExist = false;
                }
            }

            return dstData;
        }

        /// <summary>
        /// Returns false for a missing or empty file and for any exception from the batch import,
        /// so a test run reports failure instead of crashing.
        /// </summary>
        public override bool BATTest_Import(string fileName, string password, object option)
        {
            FileInfo fInfo = new FileInfo(fileName);
            if (!fInfo.Exists || fInfo.Length == 0)
            {
                return false;
            }

            try
            {
                return ImportBatchExportedFile(fileName);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
