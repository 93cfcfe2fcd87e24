/*
 * Tracks a device restore one category at a time: _contentTypeState picks the category, and
 * per-category counters hold how many of its files are still to come. ReductionItemFileCount
 * lowers one counter per call. CallbackProgress turns file callbacks into a percentage, a category
 * row state and a title. GategoryStatusChange marks a category Success or Failed once its counters
 * reach zero, and bSumFilesTransferFail and the _eachItemFinish flags decide the result and stop a
 * row from being finished twice. The rest deletes device files one by one, moves the transfer
 * index on, reads and writes the checked and enabled flags of the category rows, and turns a
 * device event's discard list into an alert that excludes categories.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Forms;
using System.IO;

using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Sync;
using Kies.MVVM;

using Kies.UI;
using Kies.UI.Dialogs;
using Kies.Interface.Util;
using Kies.Common.Util;
using System.Text.RegularExpressions;
using Kies.Locale.Resources;
using Kies.Common.DeviceServiceLib.DeviceDataService;





namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class RestoreDlgVM : ViewModelBase , IShowLoadingAnimation
    {
        /// <summary>
        /// Sends the state to the finisher that matches the current category, passing that
        /// category's own counters and finish flag by ref so the shared helpers can update them.
        /// The branches are exclusive, so each call acts on at most one category. Categories not
        /// listed here, such as DRM, are left as they are. For application categories, only a
        /// device whose platform name contains "bada" is acted on.
        /// </summary>
        private void GategoryStatusChange(RestoreState state)
        {
            if (_contentTypeState == BackupRestoreItem.Device_Setting)
            {
                GategoryState(BackupRestoreItem.Device_Setting, state, ref _configurationFileCount, ref _eachItemFinish.bFinishConfiguration);
            }
            else if (_contentTypeState == BackupRestoreItem.Others_Bookmark_Wireless)
            {
                GategoryState(BackupRestoreItem.Others_Bookmark_Wireless, state, ref _bookmarkFileCount, ref _eachItemFinish.bFinishBookmark);
            }
            else if (_contentTypeState == BackupRestoreItem.Message)
            {
                GategoryState(BackupRestoreItem.Message, state, ref _messageFileCount, ref _eachItemFinish.bFinishMessage);
            }
            else if (_contentTypeState == BackupRestoreItem.Email)
            {
                GategoryState(BackupRestoreItem.Email, state, ref _emailFileCount, ref _eachItemFinish.bFinishEmail);
            }
            else if (_contentTypeState == BackupRestoreItem.Account)
            {
                GategoryState(BackupRestoreItem.Account, state, ref _accountFileCount, ref _eachItemFinish.bFinishAccount);
            }
            else if (_contentTypeState == BackupRestoreItem.Network_Setting)
            {
                GategoryState(BackupRestoreItem.Network_Setting, state, ref _networkFileCount, ref _eachItemFinish.bFinishNetwork);
            }
            else if (_contentTypeState == BackupRestoreItem.Call_Log)
            {
                GategoryState(BackupRestoreItem.Call_Log, state, ref _callFileCount, ref _eachItemFinish.bFinishCall);
            }
            else if (_contentTypeState == BackupRestoreItem.Navigation)
            {
                GategoryState(BackupRestoreItem.Navigation, state, ref _navigationFileCount, ref _eachItemFinish.bFinishNavigation);
            }

            else if (_contentTypeState == BackupRestoreItem.MINIDIARY)
            {
                GategoryState(BackupRestoreItem.MINIDIARY, state, ref _minidiaryFileCount, ref _eachItemFinish.bFinishMinidiary);
            }
            else if (_contentTypeState == BackupRestoreItem.PENMEMO)
            {
                GategoryState(BackupRestoreItem.PENMEMO, state, ref _penmemoFileCount, ref _eachItemFinish.bFinishPenmemo);
            }
            else if (_contentTypeState == BackupRestoreItem.EBOOK)
            {
                GategoryState(BackupRestoreItem.EBOOK, state, ref _ebookFileCount, ref _eachItemFinish.bFinishEbook);
            }

            else if (_contentTypeState == BackupRestoreItem.SMemo)
            {
                GategoryState(BackupRestoreItem.SMemo, state, ref _smemoFileCount, ref _eachItemFinish.bFinishSMemo);
            }
            else if(_contentTypeState == BackupRestoreItem.Music)
            {
            	// When memory ran short, InternalEnoughMemory handles the media category instead
            	// of the usual counter-based finish.
            	if (bNotEnoughMemory == true)
            	{
            		InternalEnoughMemory(state);
            	}
            	else
            	{
	                GategoryStateMedia(BackupRestoreItem.Music, state, _musicFileCountFix, ref _musicFileCount, ref _musicSettingFileCount,
	                    ref _eachItemFinish.bFInishMusic);
            	}
            }

            else if (_contentTypeState == BackupRestoreItem.Photo)
            {
            	if (bNotEnoughMemory == true)
            	{
            		InternalEnoughMemory(state);
            	}
            	else
            	{
                GategoryStateMedia(BackupRestoreItem.Photo, state, _photoFileCountFix, ref _photoFileCount, ref _photoSettingFileCount,
                    ref _eachItemFinish.bFinishPhoto);
            	}
            }

            else if (_contentTypeState == BackupRestoreItem.Video)
            {
            	if (bNotEnoughMemory == true)
            	{
            		InternalEnoughMemory(state);
            	}
            	else
            	{	        
                GategoryStateMedia(BackupRestoreItem.Video, state, _videoFileCountFix, ref _videoFileCount, ref _videoSettingFileCount,
                    ref _eachItemFinish.bFinishVideo);
            	}
            }

            else if (_contentTypeState == BackupRestoreItem.Others)
            {
            	if (bNotEnoughMemory == true)
            	{
            		InternalEnoughMemory(state);
            	}
            	else
            	{
	                // Others has no setting files, so a local zero stands in for the setting
	                // counter and only _othersFileCount decides when the row finishes.
	                int unusedInt = 0;
	                GategoryStateMedia(BackupRestoreItem.Others, state, _othersFileCountFix, ref _othersFileCount, ref unusedInt,
	                    ref _eachItemFinish.bFinishOthers);
            	}
            }

            else if (_contentTypeState == BackupRestoreItem.SNote)
            {
                GategoryState(BackupRestoreItem.SNote, state, ref _snoteFileCount, ref _eachItemFinish.bFinishSnote);
            }
            
            else if (_contentTypeState == BackupRestoreItem.SMemo2)
            {
                GategoryState(BackupRestoreItem.SMemo2, state, ref _smemo2FileCount, ref _eachItemFinish.bFinishSMemo2);
            }

            else if (_contentTypeState == BackupRestoreItem.TMemo2)
            {
                GategoryState(BackupRestoreItem.TMemo2, state, ref _tmemo2FileCount, ref _eachItemFinish.bFinishTMemo2);
            }

            else if ( (_contentTypeState == BackupRestoreItem.Application) ||
					  (_contentTypeState == BackupRestoreItem.Application_Delete) ||
					  (_contentTypeState == BackupRestoreItem.Application_ExceptFillApp) )
            {
                // The check ignores case because the platform string is lowered before the
                // comparison. Application restores on other platforms never get a final status
                // from this method.
                if (this._deviceHelper.Device.Platform.ToLowerInvariant().Contains("bada"))
                {
                    // On a memory shortage, the application and delete files still counted as
                    // pending are moved into EnoughMemoryFileCount. The running total of
                    // EnoughMemoryFileCount is then taken off _totalRestoreCountBk. Both counters
                    // are cleared so the check below can finish the row right away. For example,
                    // with 3 app files, 1 delete file and EnoughMemoryFileCount at 0, it becomes 4
                    // and _totalRestoreCountBk drops by 4.
                    if (bNotEnoughMemory == true)		
                    {
                       bNotEnoughMemory = false;
                       EnoughMemoryFileCount += _ApplicationFileCount;
                       EnoughMemoryFileCount += _appDeleteFileCount;
                       _totalRestoreCountBk -= EnoughMemoryFileCount;
                       _ApplicationFileCount = 0;
                       _appDeleteFileCount = 0;
                    }
                    // The row finishes only once, when no app files and no delete files are left.
                    if ((_ApplicationFileCount == 0) && 
		                (_eachItemFinish.bFinishApplication == false) &&
		                (_appDeleteFileCount == 0))  
                    {
                        // Any recorded transfer failure makes the row Failed, whatever the file
                        // count. Otherwise it is Success, and the state passed in is not used for
                        // this category.
                        if (bSumFilesTransferFail == true)
                        {
                            if (_ApplicationFileCountFix > 1)  
                            {
                                SetItemStatus(BackupRestoreItem.Application, RestoreState.Failed);
                            }
                            else
                            {
                                SetItemStatus(BackupRestoreItem.Application, RestoreState.Failed);
                            }
                        }
                        else
                        {
                            SetItemStatus(BackupRestoreItem.Application, RestoreState.Success);
                        }
                        // Setting the flag stops a later call from finishing the row again.
                        // Clearing the failure flag keeps this failure from spilling into the next
                        // category.
                        _eachItemFinish.bFinishApplication = true;
                        bSumFilesTransferFail = false;
                    }
                }										
            }
        }


        /// <summary>
        /// Finishes a category once its remaining-file counter is down to zero, as the application
        /// branch does: the row shows Failed when a file of it failed, else the state handed in;
        /// the finish flag keeps it from being set twice and the failure flag is reset for the
        /// next category.
        /// </summary>
        private void GategoryState(BackupRestoreItem item, RestoreState state, ref int fileCount, ref bool bFinish)
        {
            // A nonzero counter means files are still coming, and a set flag means the row is
            // already finished. Either one makes the call do nothing.
            if (fileCount != 0 || bFinish == true)
                return;

            // Example: the counter is 0, the flag is false and a failure was recorded, so the row
            // shows Failed even if state is Success.
            SetItemStatus(item, bSumFilesTransferFail ? RestoreState.Failed : state);
            bFinish = true;
            bSumFilesTransferFail = false;
        }

        /// <summary>
        /// GategoryState for a media category, which is finished only when both its main files
        /// and its setting files are counted down.
        /// </summary>
        private void GategoryStateMedia(BackupRestoreItem item, RestoreState state, int fileCountFix, ref int fileCount, ref int settingFileCount, ref bool bFinish)
        {
            // Any setting files still pending hold the row open, even when the main counter is
            // already zero.
            if (settingFileCount != 0)
                return;

            GategoryState(item, state, ref fileCount, ref bFinish);
        }

        /// <summary>
        /// Lowers exactly one pending counter for the current category, and only if it is above
        /// zero. Counters therefore never go negative, and a call once every counter is zero
        /// changes nothing. The checks run in order, so media main files are counted down before
        /// setting files. Example: Music with 3 main files and 1 setting file needs calls 1 to 3 to
        /// take the main counter to zero, and call 4 takes the setting counter to zero.
        /// </summary>
        private void ReductionItemFileCount()
        {
            if (_contentTypeState == BackupRestoreItem.Device_Setting && _configurationFileCount > 0)
            {
                _configurationFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Others_Bookmark_Wireless && _bookmarkFileCount > 0)
            {
                _bookmarkFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Music && _musicFileCount > 0)
            {
                _musicFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Music && _musicSettingFileCount > 0)
            {
                _musicSettingFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Photo && _photoFileCount > 0)
            {
                _photoFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Photo && _photoSettingFileCount > 0)
            {
                _photoSettingFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Video && _videoFileCount > 0)
            {
                _videoFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Video && _videoSettingFileCount > 0)
            {
                _videoSettingFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Others && _othersFileCount > 0)
            {
                _othersFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Message && _messageFileCount > 0)
            {
                _messageFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Email && _emailFileCount > 0)
            {
                _emailFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Account && _accountFileCount > 0)
            {
                _accountFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Call_Log && _callFileCount > 0)
            {
                _callFileCount--;
                return;
            }

            // For application categories the app counter goes down first. Only after it reaches
            // zero does the next block lower the delete counter.
            if ((_contentTypeState == BackupRestoreItem.Application) ||
				(_contentTypeState == BackupRestoreItem.Application_Delete) ||
				(_contentTypeState == BackupRestoreItem.Application_ExceptFillApp))
            {
                if (_ApplicationFileCount > 0)
                {
                    _ApplicationFileCount--;
                    return;
                }
            }
            if ((_contentTypeState == BackupRestoreItem.Application) ||
				(_contentTypeState == BackupRestoreItem.Application_Delete) ||
				(_contentTypeState == BackupRestoreItem.Application_ExceptFillApp))
            {
                if (_appDeleteFileCount > 0)
                {
                    _appDeleteFileCount--;
                    return;
                }
            }

            if (_contentTypeState == BackupRestoreItem.Network_Setting && _networkFileCount > 0)
            {
                _networkFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Navigation && _navigationFileCount > 0)
            {
                _navigationFileCount--;
                return;
            }

            // DRM has a counter here, but GategoryStatusChange has no branch that finishes it.
            if (_contentTypeState == BackupRestoreItem.DRM && _drmFileCount > 0)
            {
                _drmFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.MINIDIARY && _minidiaryFileCount > 0)
            {
                _minidiaryFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.PENMEMO && _penmemoFileCount > 0)
            {
                _penmemoFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.EBOOK && _ebookFileCount > 0)
            {
                _ebookFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.SMemo && _smemoFileCount > 0)
            {
                _smemoFileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.SNote && _snoteFileCount > 0)
            {
                _snoteFileCount--;
                return;
            }
            
            if (_contentTypeState == BackupRestoreItem.SMemo2 && _smemo2FileCount > 0)
            {
                _smemo2FileCount--;
                return;
            }

            if (_contentTypeState == BackupRestoreItem.TMemo2 && _tmemo2FileCount > 0)
            {
                _tmemo2FileCount--;
                return;
            }

        }


        /// <summary>
        /// Handles each transfer callback. It counts a file as done when the path changes after
        /// _callbackEnd has been set elsewhere. It then refreshes the percentage and, for the first
        /// category that still has pending files, the row state and the dialog title.
        /// </summary>
        private void CallbackProgress(CallbackInfo info)
        {
            string strTemp = info.FileInfo.Path;
       
        	// Import/export mode copies the raw callback value into the shared result state and
        	// posts a Restoring result on every callback. Application restores are left out of
        	// this.
        	if ((_bImportExport == true) && (_contentTypeState != BackupRestoreItem.Application))
        	{
        		_deviceHelper.BnRResultState.progressValue = (int)info.Current;
                SetRestoreResult(false, BackupRestoreMode.Restore, RestoreState.Restoring);
        	}
        	
            // Many callbacks can arrive for one file, so only a change of path can move the
            // counter. Even then it needs _callbackEnd, which is cleared here so one finished file
            // counts only once.
            if (strTemp != prevName)
            {
                if (_callbackEnd == true)
                {
                    _callbackEnd = false;
                    // Paths containing these markers, compared without case, are helper files, so
                    // they do not add to the file-based progress.
                    if (!info.FileInfo.Path.ToLowerInvariant().Contains("drm.bk") && 
						!info.FileInfo.Path.ToLowerInvariant().Contains("setting.bk") &&
						!info.FileInfo.Path.ToLowerInvariant().Contains(".pla") &&
						!info.FileInfo.Path.ToLowerInvariant().Contains("bnrdummyzerofile"))
                    {
                        _tempProgressValue++;
                    }
                }
                prevName = strTemp;
            }            

            // SMemo reports its own percentage in info.Current. All other categories use completed
            // files over TransferProgressMax, which must not be zero because the division is
            // integer.
            if (_contentTypeState == BackupRestoreItem.SMemo)
            {                
                ProgressString = info.Current.ToString() + "%";
                ProgressValue = (int)info.Current;
            }
            else
            {                
                // Integer arithmetic cuts off the fraction. Example: 3 counted files with
                // TransferProgressMax 8 gives 300 / 8 = 37, shown as "37%".
                var Temp = _tempProgressValue * 100;
                ProgressString = (Temp / TransferProgressMax).ToString() + "%";
                ProgressValue = _tempProgressValue * 100 / TransferProgressMax;                
            }

            // Each block below applies only while its category still has pending files. The first
            // match returns, so once a counter reaches zero its row and title are no longer
            // changed here.
            if (_contentTypeState == BackupRestoreItem.Device_Setting && _configurationFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.Device_Setting, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_ItemConfig);
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Others_Bookmark_Wireless && _bookmarkFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.Others_Bookmark_Wireless, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_ItemBookmark);
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Music && _musicFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.Music, RestoreState.Restoring);
                // The position is worked out as files done plus one over the fixed total. Example:
                // a fixed total of 10 with 4 still pending shows "(7/10)".
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_Music) + " (" + 
					((this._musicFileCountFix - this._musicFileCount) + 1).ToString() + "/" + this._musicFileCountFix.ToString() + ")";
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Photo && _photoFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.Photo, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_Photo) + " (" + 
					((this._photoFileCountFix - this._photoFileCount) + 1).ToString() + "/" + this._photoFileCountFix.ToString() + ")";
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Video && _videoFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.Video, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_Video) + " (" + 
					((this._videoFileCountFix - this._videoFileCount) + 1).ToString() + "/" + this._videoFileCountFix.ToString() + ")";
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Others && _othersFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.Others, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_Etc) + " (" + 
					((this._othersFileCountFix - this._othersFileCount) + 1).ToString() + "/" + this._othersFileCountFix.ToString() + ")";
                return;
            }
            if (_contentTypeState == BackupRestoreItem.Message && _messageFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.Message, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MSG_Message);
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Email && _emailFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.Email, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_Email);
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Account && _accountFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.Account, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_Account);
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Network_Setting && _networkFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.Network_Setting, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_NetworkSettingAndBookMark);
                return;
            }

            if (_contentTypeState == BackupRestoreItem.Call_Log && _callFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.Call_Log, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_CallLog);
                return;
            }

            if ( (_contentTypeState == BackupRestoreItem.Application) ||
					(_contentTypeState == BackupRestoreItem.Application_Delete) ||
					(_contentTypeState == BackupRestoreItem.Application_ExceptFillApp) )
            {
                if (_ApplicationFileCount > 0)
                {
                    SetItemStatus(BackupRestoreItem.Application, RestoreState.Restoring);
                    int total; int installed;
                    // The application title counts come from the app list manager, not from the
                    // local counters. They are written with total first and installed second.
                    CurrentSBUFileInfo._appListManager.GetTotalAndTransferredCount(out total, out installed);
                    TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MSG_Applications) 
						+ " (" + total.ToString()+"/" + installed.ToString() + ")";
                    return;
                }
            }       

            if (_contentTypeState == BackupRestoreItem.Navigation && _navigationFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.Navigation, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_Navigation);
                return;
            }

            if (_contentTypeState == BackupRestoreItem.MINIDIARY && _minidiaryFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.MINIDIARY, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_MINIDIARY);
                return;
            }

            if (_contentTypeState == BackupRestoreItem.PENMEMO && _penmemoFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.PENMEMO, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_PENMEMO);
                return;
            }
            if (_contentTypeState == BackupRestoreItem.EBOOK && _ebookFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.EBOOK, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_EBOOK);
                return;
            }

            if (_contentTypeState == BackupRestoreItem.SMemo && _smemoFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.SMemo, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_SMemo);
                return;
            }

            if (_contentTypeState == BackupRestoreItem.SNote && _snoteFileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.SNote, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_SNote);
                return;
            }
            
            if (_contentTypeState == BackupRestoreItem.SMemo2 && _smemo2FileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.SMemo2, RestoreState.Restoring);
                // SMemo2 and TMemo2 reuse the existing SMemo and Memo title strings.
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_SMemo);
                return;
            }

            if (_contentTypeState == BackupRestoreItem.TMemo2 && _tmemo2FileCount > 0)
            {
                SetItemStatus(BackupRestoreItem.TMemo2, RestoreState.Restoring);
                TransferTitle = string.Format(Res.MSG_RestoringContent, Res.MNU_Memo);
                return;
            }

        }

        /// <summary>
        /// Removes the first pending delete entry and sends one delete request for it. It needs at
        /// least one entry, because index 0 is read without a check. NonDataDeleteCallback gets
        /// each result, and that includes the synthetic one below. A device path without ':' is
        /// removed from the list with no delete request and no callback.
        /// </summary>
        private void DeleteNonData()
        {
            string path = _listDeleteFileInfo[0]._devicePath;
            string DevicePath = _listDeleteFileInfo[0]._devicePath;

            _listDeleteFileInfo.RemoveAt(0);

            if (path.ToLowerInvariant().Contains(":"))
            {
                // The volume name is everything before the last ':'. Example: "Vol:\dir\f" gives
                // "Vol".
                path = path.Substring(0, path.LastIndexOf(":"));

                // A name containing "internal" always goes to the internal connection. Under WPD
                // the drive prefix is put in front of the trimmed path, and otherwise the trimmed
                // path is used alone.
                if (path.ToLowerInvariant().Contains("internal"))
                {
                    if (_deviceConnectionInfoInternal.ConnectionMode == ConnectionMode.WPD)
                    {
                        DevicePath = TargetPathTrim(DevicePath);
                        Log("Delete file = " + _deviceConnectionInfoInternal.Drive + DevicePath);
                        _deviceHelper.Delete(_deviceConnectionInfoInternal,
                                                _deviceConnectionInfoInternal.Drive + DevicePath, null,
                                                NonDataDeleteCallback);
                    }
                    else
                    {
                        DevicePath = TargetPathTrim(DevicePath);
                        Log("Delete file = " + DevicePath);
                        _deviceHelper.Delete(_deviceConnectionInfoInternal, DevicePath, null, NonDataDeleteCallback);
                    }
                }
                else
                {
                    // Non-internal volumes under WPD are still deleted through the internal
                    // connection, using the same drive-prefixed path.
                    if (_deviceConnectionInfoInternal.ConnectionMode == ConnectionMode.WPD)
                    {
                        DevicePath = TargetPathTrim(DevicePath);
                        Log("Delete file = " + _deviceConnectionInfoInternal.Drive + DevicePath);
                        _deviceHelper.Delete(_deviceConnectionInfoInternal,
                                                _deviceConnectionInfoInternal.Drive + DevicePath, null, NonDataDeleteCallback);
                    }
                    else
                    {
                        bool SucDelAction = false;
                        // Other connection modes look for a hidden volume whose display name
                        // appears in the volume part, ignoring case. The first match receives the
                        // delete, with the path taken after the last ':', or "\" if nothing
                        // follows it.
                        foreach (IDeviceConnectionInfo device in _deviceConnectionListHidden)
                        {
                            var displayVolume = device.DisplayVolumeName;
							
                            if (path.ToLowerInvariant().Contains(displayVolume.ToLowerInvariant()))
                            {
                                DevicePath = DevicePath.Substring(DevicePath.LastIndexOf(":") + 1);

                                if (string.IsNullOrEmpty(DevicePath))
                                {
                                    DevicePath = @"\";
                                }
								Log("Delete file = " + DevicePath);
								SucDelAction = true;
                                _deviceHelper.Delete(device, DevicePath, null,NonDataDeleteCallback);
								return;  
                            }
                        }
                        // Reaching this point means no hidden volume matched. A completed Success
                        // callback at 100/100 is raised for the entry, so the delete chain goes on
                        // rather than stalling.
                        if (SucDelAction == false)   
                        {
                            Log("TransferToDevice hidden volume fail : No hidden volume");
                            var newFileEntry = new Kies.Interface.Device.FileInfo_(_deviceConnectionInfoInternal, DevicePath,
                                                                    String.Empty, string.Empty, 0,
                                                                    DateTime.Today, DateTime.Today, false);
                            NonDataDeleteCallback(new CallbackInfo(CallError.Success, CallStatus.OperationComplete, "", 100, 100, newFileEntry, null));
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Moves _TransferCurrentIndex past entries whose types are not sent as files, adds
        /// skipindex and starts the next file transfer. If the index would leave the list, it
        /// resets the restore start and marks every row Failed.
        /// </summary>
        private void FileTransferToDeviceIndex(int skipindex)
        {
                       
            // An index already past the end means nothing is left to send, so the run ends as a
            // failure.
            if (_listRestoreFileInfo.Count <= _TransferCurrentIndex)
            {
                _deviceHelper.RestoreStart(0);
                DisplayAllChangeStatus(RestoreState.Failed);
                return;
            }

            // Skips contact, group, calendar, sticker, memo, TMemo and task entries. The loop
            // stops at the last element, so the index stays in range even if every remaining entry
            // is one of these types.
            while ((_listRestoreFileInfo[_TransferCurrentIndex]._contentType == BackupRestoreItem.Contact) ||
					(_listRestoreFileInfo[_TransferCurrentIndex]._contentType == BackupRestoreItem.Group) ||
					(_listRestoreFileInfo[_TransferCurrentIndex]._contentType == BackupRestoreItem.Calendar) ||
					(_listRestoreFileInfo[_TransferCurrentIndex]._contentType == BackupRestoreItem.Sticker) ||
					(_listRestoreFileInfo[_TransferCurrentIndex]._contentType == BackupRestoreItem.Memo) ||
					(_listRestoreFileInfo[_TransferCurrentIndex]._contentType == BackupRestoreItem.TMemo) ||
					(_listRestoreFileInfo[_TransferCurrentIndex]._contentType == BackupRestoreItem.Task))
            {
                if (_listRestoreFileInfo.Count - 1 <= _TransferCurrentIndex)
                {
                    break;
                }
                _TransferCurrentIndex++;
            }
         
            // skipindex is added after the skipping, and the entry it lands on is not checked
            // again. Example: with Count 5, an index moved from 1 to 3 and skipindex 1, the index
            // becomes 4 and that file is sent. With skipindex 2, 5 is not below 5, so the restore
            // fails.
            if (_listRestoreFileInfo.Count > _TransferCurrentIndex + skipindex)
            {             
                _TransferCurrentIndex += skipindex;
                string strKind = "TotalCount = " + _listRestoreFileInfo.Count.ToString() + "  /  CurrentIndex = " + _TransferCurrentIndex.ToString(); 
                Log(strKind);
                FilesTransferToDevice();
            }
            else
            {
                _deviceHelper.RestoreStart(0);
                DisplayAllChangeStatus(RestoreState.Failed);
            }            
        }

        /// <summary>
        /// Has an empty body, so selection changes in the list have no effect here.
        /// </summary>
        private void ui_listbox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }


        /// <summary>
        /// Returns IsChecked of the first row whose type matches, or false when there is no
        /// property, no list or no match.
        /// </summary>
        private bool GetCategoryIsChecked(BackupRestoreItem contentType)
        {
            if ((RestoreItemProperty == null) || (RestoreItemProperty.RestoreContentList == null))
            {
                return false;
            }

            foreach (RestoreContent content in RestoreItemProperty.RestoreContentList)
            {

                // When Splanner is supported, a calendar or task type that appears among the
                // restore files is looked up as the Splanner row instead. contentType is replaced
                // in place, so later loop passes compare against Splanner.
                if (_bSupportSplanner == true && this.isCalendarTask(contentType) == true)
                {
                    foreach (RestoreFileInfo info in _listRestoreFileInfo)
                    {
                        if (info._contentType == contentType)
                        {
                            contentType = BackupRestoreItem.Splanner;
                        }
                    }
                }

                if (content.BnRContentType == contentType)
                {
                    return content.IsChecked;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns IsEnabled of the first row whose type matches, or false when there is no
        /// property, no list or no match.
        /// </summary>
        private bool GetCategoryIsEnabled(BackupRestoreItem contentType)
        {
            if ((RestoreItemProperty == null) || (RestoreItemProperty.RestoreContentList == null))
            {
                return false;
            }

            foreach (RestoreContent content in RestoreItemProperty.RestoreContentList)
            {
                if (content.BnRContentType == contentType)
                {
                    return content.IsEnabled;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets IsChecked on the first matching row only and reports whether a row was found.
        /// Duplicate rows after the first stay as they were.
        /// </summary>
        private bool SetCategoryIsChecked(BackupRestoreItem contentType, bool bChecked)
        {
            if ((RestoreItemProperty == null) || (RestoreItemProperty.RestoreContentList == null))
            {
                return false;
            }

            foreach (RestoreContent content in RestoreItemProperty.RestoreContentList)
            {
                if (content.BnRContentType == contentType)
                {
                    content.IsChecked = bChecked;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Despite the parameter name, this writes IsEnabled of the first matching row and returns
        /// true. It returns false when there is no list or no match.
        /// </summary>
        private bool SetCategoryIsEnabled(BackupRestoreItem contentType, bool bChecked)
        {
            if ((RestoreItemProperty == null) || (RestoreItemProperty.RestoreContentList == null))
            {
                return false;
            }

            foreach (RestoreContent content in RestoreItemProperty.RestoreContentList)
            {
                if (content.BnRContentType == contentType)
                {
                    content.IsEnabled = bChecked;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows the backup alert built from _discardItem. A false result from the popup returns
        /// false before any row is changed.
        /// </summary>
        private bool ShowPopupAndSettingDiscardItem()
        {
            BackupAlert dlgBackupAlert = new BackupAlert();
            dlgBackupAlert.DataContext = new BackupAlertVM(_discardItem, dlgBackupAlert, false);

            if (KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, dlgBackupAlert, Res.MNU_RestoreTitle) == false)
            {
                return false;
            }

            if ((RestoreItemProperty == null) || (RestoreItemProperty.RestoreContentList == null) || (RestoreItemProperty.RestoreContentList.Count() < 0))
            {
                return false;
            }

            // A row is excluded when every bit of its type value is inside the _discardItem mask.
            // Example: with mask 0x6, type 0x2 gives 0x2 & 0x6 = 0x2 and is excluded, but type 0x8
            // gives 0 and is kept. A type value of 0 always matches.
            foreach (RestoreContent content in RestoreItemProperty.RestoreContentList)
            {
                if (null != content && ((uint)content.BnRContentType & _discardItem) == (uint)content.BnRContentType)
                {
                    // An excluded row is both unchecked and given the Excluded state, so it is not
                    // restored and is shown as left out.
                    content.IsChecked = false;
                    content.BnrState = RestoreState.Excluded;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Only the All event carries the detail list. Every other event is accepted as it is. A
        /// list that is empty or null is logged and rejected.
        /// </summary>
        private bool CheckDetailItemEnable(BackupRestoreEventArgs args)
        {
            if (args.BnRContent != BackupRestoreItem.All)
            {
                return true;
            }

            if (string.IsNullOrEmpty(args.EventStringParams))
            {
                OBRARENLogger.Log("[RestoreDlgVM] BackupRestoreEventArgs.EventStringParams is IsNullOrEmpty", LOG_LEVEL.ERROR);
                return false;
            }
          	
            if (_bImportExport == true) 
            {
            	_deviceHelper.BnRResultState.progressValue = 0;
            }
            
			// Entries are split on ';' and fields on ','. Only entries whose second field is
			// exactly "6" add to the discard data, and entries with fewer than two fields are
			// ignored.
			string[] detailItems = args.EventStringParams.Split(';');
            foreach (var detailItem in detailItems)
            {
                string[] eachDetailItem = detailItem.Split(',');

                if (eachDetailItem.Count() >= 2)
                {
                    if (eachDetailItem[1].CompareTo("6") == 0)
                    {
                        uint discardCategory = 0;
                        // The first field is read as plain hex digits with the invariant culture.
                        // If parsing fails, discardCategory stays 0 and adds no bits. Bits are
                        // ORed in and never cleared here, so they add up across entries and across
                        // calls.
                        uint.TryParse(eachDetailItem[0],
                                      System.Globalization.NumberStyles.AllowHexSpecifier,
                                      System.Globalization.CultureInfo.InvariantCulture,
                                      out discardCategory);
                        _discardItem |= discardCategory;

                        if (eachDetailItem.Count() >= 3)
                        {   
                            uint valueForRequireMemorySize = 0;
                            // The optional third field is read as decimal, and only positive
                            // values add to the needed memory. Example: "1A,6,500;20,3" ORs 0x1A
                            // into the mask and adds 500, and the second entry changes nothing.
                            uint.TryParse(eachDetailItem[2], out valueForRequireMemorySize);
                            if (valueForRequireMemorySize > 0)
                            {
                                _requireMemorySize += valueForRequireMemorySize;
                            }
                        }
                    }
                }
            }
            // Any discard bit, including bits left from earlier events, brings up the alert, and
            // its result decides whether the restore goes on.
            if (_discardItem != 0)
            {
                return ShowPopupAndSettingDiscardItem();
            }

            return true;
        }
    }
}
