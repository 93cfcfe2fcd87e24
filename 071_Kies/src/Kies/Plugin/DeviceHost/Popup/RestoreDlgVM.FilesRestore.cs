/*
 * Turns the files of a loaded backup into restore entries and prepares the transfer to the device.
 * GetFileListFromSBU walks the SBUManager file list and maps each file's FILETYPE to a
 * BackupRestoreItem through GetFileType. MakeXMLFile prepares one XML descriptor per application
 * category, and its out flags and infos are then passed to MakeApplicationFileList; Android uses a
 * separate list builder. FilesRestoreStart goes through _listRestoreFileInfo, skips categories the
 * user left unchecked, and fills the shared counters and listRestoreMessage. It then starts the
 * transfer at index 0.
 */
namespace Kies.Plugin.DeviceHost.Popup
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using Kies.Common.MDG;
	using Kies.Common.Util;
	using Kies.Interface.Device;
	using Kies.Interface.Framework;
	using Kies.Interface.MainUI;
	using Kies.Locale.Resources;
	using Kies.MVVM;

	public partial class RestoreDlgVM : ViewModelBase, IShowLoadingAnimation
	{
		/// <summary>
		/// Goes through checkApplicationInfoList and prepares at most one descriptor for each of
		/// the "app", "java" and "widget" categories. Each descriptor path is _targetPath plus a
		/// prefix such as "app_bnrappxml_" plus the matching target file name. A flag that comes
		/// back false means that category's descriptor info was filled. An info whose flag is still
		/// true stays a blank RestoreFileInfo.
		/// </summary>
		private void MakeXMLFile(string AppTargetFile, string AppTargetRoot, string AppTargetPath, string JavaTargetFile, string JavaTargetRoot, string JavaTargetPath, string WidgetTargetFile, string WidgetTargetRoot, string WidgetTargetPath,
			out bool badacheck, out bool javacheck, out bool widgetcheck, out RestoreFileInfo xmlfileInfoBada, out RestoreFileInfo xmlfileInfoJava, out RestoreFileInfo xmlfileInfoWidget)
		{
			// True means the category has not been met yet; the first matching entry clears it.
			badacheck = true;
			javacheck = true;
			widgetcheck = true;
			xmlfileInfoBada = new RestoreFileInfo();
			xmlfileInfoJava = new RestoreFileInfo();
			xmlfileInfoWidget = new RestoreFileInfo();

			foreach (BnRApplicationInfo applicationInfo in checkApplicationInfoList)
			{
				// Lowercasing and then comparing with CompareTo gives a case-insensitive match, so
				// "App" and "APP" both take this branch.
				if (applicationInfo.ApplicationTypeCategory.ToLowerInvariant().CompareTo("app") == 0 && badacheck != false)
				{
					string badafilepath = _targetPath + "\\" + "app_bnrappxml_" + AppTargetFile;
					// A descriptor already on disk is reused as it is; CreateXML runs only when
					// the file is missing.
					if (!File.Exists(badafilepath))
					{
						CreateXML(badafilepath, "app");
						Log("CreateXML APPLICATION");
					}
					xmlfileInfoBada._contentType = BackupRestoreItem.Application;
					xmlfileInfoBada._deviceFolderPath = AppTargetRoot;
					xmlfileInfoBada._deviceModelName = "";
					xmlfileInfoBada._devicePath = AppTargetPath;
					xmlfileInfoBada._localPath = badafilepath;
					// Clearing the flag makes later "app" entries skip this branch, so the info
					// keeps the values from the first one.
					badacheck = false;
				}
				else if (applicationInfo.ApplicationTypeCategory.ToLowerInvariant().CompareTo("java") == 0 && javacheck != false)
				{
					string javafilepath = _targetPath + "\\" + "java_bnrappxml_" + JavaTargetFile;
					if (!File.Exists(javafilepath))
					{
						CreateXML(javafilepath, "java");
						Log("CreateXML JAVA");
					}
					xmlfileInfoJava._contentType = BackupRestoreItem.Java;
					xmlfileInfoJava._deviceFolderPath = JavaTargetRoot;
					xmlfileInfoJava._deviceModelName = "";
					xmlfileInfoJava._devicePath = JavaTargetPath;
					xmlfileInfoJava._localPath = javafilepath;
					javacheck = false;
				}
				else if (applicationInfo.ApplicationTypeCategory.ToLowerInvariant().CompareTo("widget") == 0)
				{
					// Widgets use a nested check instead of a combined condition, but the effect
					// is the same: only the first widget entry fills the info.
					if (widgetcheck)
					{
						string widgetfilepath = _targetPath + "\\" + "widget_bnrappxml_" + WidgetTargetFile;
						if (!File.Exists(widgetfilepath))
						{
							CreateXML(widgetfilepath, "widget");
							Log("CreateXML WIDGET");
						}
						xmlfileInfoWidget._contentType = BackupRestoreItem.Widget;
						xmlfileInfoWidget._deviceFolderPath = WidgetTargetRoot;
						xmlfileInfoWidget._deviceModelName = "";
						xmlfileInfoWidget._devicePath = WidgetTargetPath;
						xmlfileInfoWidget._localPath = widgetfilepath;
						widgetcheck = false;
					}
				}
			}
		}

		/// <summary>
		/// Builds templist from listFiles and adds one to listappcount for each entry added. Per
		/// checked application it collects files whose folder path contains the application path.
		/// It then adds at most one .bk file together with the XML descriptor of its category. That
		/// pairing needs the flags from MakeXMLFile to be false, so MakeXMLFile must run first. For
		/// example, a found "...\java.bk" with javacheck false adds two entries and raises
		/// listappcount by 2.
		/// </summary>
		private void MakeApplicationFileList(List<RestoreFileInfo> templist, List<RestoreFileInfo> listFiles, ref int listappcount, ref string bkfilelocalpath, bool badacheck, bool javacheck, bool widgetcheck, RestoreFileInfo xmlfileInfoBada, RestoreFileInfo xmlfileInfoJava, RestoreFileInfo xmlfileInfoWidget)
		{
			List<RestoreFileInfo> filterlist = null;
			foreach (BnRApplicationInfo applicationinfo in checkApplicationInfoList)
			{
				string AppPath = string.Empty;
				// A leading tilde is dropped before matching, so "~\Apps\Foo" is searched for as
				// "\Apps\Foo".
				if (applicationinfo.ApplicationPath.StartsWith("~"))
				{
					AppPath = applicationinfo.ApplicationPath.Substring(1);
				}
				else
				{
					AppPath = applicationinfo.ApplicationPath;
				}
				// This is a case-insensitive substring test, so one file can match several
				// applications and is then added once for each.
				filterlist = listFiles.FindAll(m => m._deviceFolderPath.ToLowerInvariant().Contains(AppPath.ToLowerInvariant()));
				foreach (RestoreFileInfo applictioninfo in filterlist)
				{
					templist.Add(applictioninfo);
					listappcount += 1;
				}
			}
			// Find returns only the first file whose device path contains ".bk"; any other .bk
			// files are not looked at here.
			RestoreFileInfo bkfileApp3 = listFiles.Find(m => m._devicePath.ToLowerInvariant().Contains(".bk"));
			if (bkfileApp3 != null)
			{
				// The checks run in the order application, java, widget. If the found .bk file
				// matches no category whose flag was cleared, nothing is added and bkfilelocalpath
				// keeps its old value.
				if (bkfileApp3._devicePath.ToLowerInvariant().Contains("application.bk") && badacheck == false)
				{
					templist.Add(bkfileApp3);
					listappcount += 1;
					bkfilelocalpath = bkfileApp3._localPath;
					templist.Add(xmlfileInfoBada);
					Log("AddXML APPLICATION");
					listappcount += 1;
				}
				else if (bkfileApp3._devicePath.ToLowerInvariant().Contains("java.bk") && javacheck == false)
				{
					templist.Add(bkfileApp3);
					listappcount += 1;
					bkfilelocalpath = bkfileApp3._localPath;
					templist.Add(xmlfileInfoJava);
					Log("AddXML JAVA");
					listappcount += 1;
				}
				else if (bkfileApp3._devicePath.ToLowerInvariant().Contains("widget.bk") && widgetcheck == false)
				{
					templist.Add(bkfileApp3);
					listappcount += 1;
					bkfilelocalpath = bkfileApp3._localPath;
					templist.Add(xmlfileInfoWidget);
					Log("AddXML WIDGET");
					listappcount += 1;
				}
			}
		}

		/// <summary>
		/// Android variant: each checked application adds the first file whose local path contains
		/// its ApplicationID, compared case-insensitively. An application with no such file adds
		/// nothing. Then the first "application.bk" file is added without any XML descriptor, and
		/// its local path is returned through bkfilelocalpath.
		/// </summary>
		private void MakeApplicationFileListforAndroid(List<RestoreFileInfo> templist, List<RestoreFileInfo> listFiles, ref int listappcount, ref string bkfilelocalpath)
		{
			RestoreFileInfo appDataFileInfoAndroid = null;
			foreach (BnRApplicationInfo applicationinfo in checkApplicationInfoList)
			{
				appDataFileInfoAndroid = listFiles.Find(m => m._localPath.ToLowerInvariant().Contains(applicationinfo.ApplicationID.ToLowerInvariant()));
				if (appDataFileInfoAndroid != null)
				{
					templist.Add(appDataFileInfoAndroid);
					listappcount += 1;
				}
			}
			RestoreFileInfo bkfileAppAndroid = listFiles.Find(m => m._localPath.ToLowerInvariant().Contains("application.bk"));
			if (bkfileAppAndroid != null)
			{
				templist.Add(bkfileAppAndroid);
				bkfilelocalpath = bkfileAppAndroid._localPath;
				listappcount += 1;
			}
		}

		/// <summary>
		/// Keeps the SBU files whose mapped type equals contentType and builds a RestoreFileInfo
		/// for each. The entry gets a normalised device path, its folder, the local save path and a
		/// reference back to the SBUFile. Over USB the device drive is put in front of the stored
		/// path; in other connection modes the stored path is used as it is.
		/// </summary>
		private List<RestoreFileInfo> GetFileListFromSBU(SBUManager sbu, BackupRestoreItem contentType)
		{
			List<RestoreFileInfo> list_temp = new List<RestoreFileInfo>();

			foreach (SBUFile file in sbu.FileList)
			{
				if (GetFileType(file.m_field.efileType) == contentType)
				{
					RestoreFileInfo info = new RestoreFileInfo();
					info._contentType = contentType;
					if (_deviceConnectionInfoInternal.ConnectionMode == ConnectionMode.USB)
					{
						info._devicePath = _deviceConnectionInfoInternal.Drive + file.m_field.orginalPath;
						// Triple backslashes are replaced before double ones. If the double
						// replacement ran first, "\\\" would turn into "\\" and stay doubled. For
						// example, a drive "X:\" plus "\Music\a.mp3" gives "X:\\Music\a.mp3",
						// which becomes "X:\Music\a.mp3".
						info._devicePath = info._devicePath.Replace(@"\\\", @"\");
						info._devicePath = info._devicePath.Replace(@"\\", @"\");
						// Any dot in the path takes this branch, which removes the text from the
						// last backslash on. "X:\Music\a.mp3" gives the folder "X:\Music".
						if (info._devicePath.Contains("."))
						{
							info._deviceFolderPath = info._devicePath.Replace(info._devicePath.Substring(info._devicePath.LastIndexOf(@"\")), "");
						}
						else
						{
							info._deviceFolderPath = info._devicePath.Substring(0, info._devicePath.LastIndexOf(@"\"));
						}

						// A file right under the root leaves an empty folder, so the drive is used
						// as the folder instead.
						if (string.IsNullOrEmpty(info._deviceFolderPath))
						{
							info._deviceFolderPath = _deviceConnectionInfoInternal.Drive;
						}
					}
					else
					{
						info._devicePath = file.m_field.orginalPath;
						info._devicePath = info._devicePath.Replace(@"\\\", @"\");
						info._devicePath = info._devicePath.Replace(@"\\", @"\");
						if (info._devicePath.Contains("."))
						{
							info._deviceFolderPath = info._devicePath.Replace(info._devicePath.Substring(info._devicePath.LastIndexOf(@"\")), "");
						}
						else
						{
							info._deviceFolderPath = info._devicePath.Substring(0, info._devicePath.LastIndexOf(@"\"));
						}
						// For example, "\a.mp3" leaves an empty folder here, which becomes the
						// root "\".
						if (string.IsNullOrEmpty(info._deviceFolderPath))
						{
							info._deviceFolderPath = "\\";
						}
					}
					info._localPath = file.m_field.savePath;
					info.sbuFile = file;
					list_temp.Add(info);
				}
			}

			return list_temp;
		}

		/// <summary>
		/// Maps an SBU file type to a restore category. Any type not listed falls through to Usage.
		/// 3GPP and MP4 video types are grouped with images, not with the Video branch.
		/// </summary>
		private BackupRestoreItem GetFileType(FILETYPE enType)
		{
			BackupRestoreItem contentType = BackupRestoreItem.Usage;

			//all image files
			if (enType == FILETYPE.File_IMAGE_JPG || enType == FILETYPE.File_IMAGE_BMP || enType == FILETYPE.File_IMAGE_GIF ||
				enType == FILETYPE.File_IMAGE_PNG || enType == FILETYPE.File_IMAGE_SPC || enType == FILETYPE.File_IMAGE_ANY ||
				enType == FILETYPE.File_VIDEO_3GPP || enType == FILETYPE.File_VIDEO_MP4)
			{
				contentType = BackupRestoreItem.Image;
			}
			//all audio files
			else if (enType == FILETYPE.File_AUDIO_3GPP || enType == FILETYPE.File_AUDIO_AAC || enType == FILETYPE.File_AUDIO_MP3 ||
				     enType == FILETYPE.File_AUDIO_MP4 || enType == FILETYPE.File_AUDIO_WAV || enType == FILETYPE.File_AUDIO_WMA ||
				     enType == FILETYPE.File_AUDIO_OGG || enType == FILETYPE.File_MUSIC_SETTINGS || enType == FILETYPE.File_AUDIO_ANY ||
					 enType == FILETYPE.File_AUDIO_M4A || enType == FILETYPE.File_AUDIO_AMR || enType == FILETYPE.File_AUDIO_WMV ||
					 enType == FILETYPE.File_AUDIO_FLAC || enType == FILETYPE.File_AUDIO_AIF || enType == FILETYPE.File_AUDIO_APE ||
					 enType == FILETYPE.File_AUDIO_AU || enType == FILETYPE.File_AUDIO_RA || enType == FILETYPE.File_AUDIO_RAM)
			{
				contentType = BackupRestoreItem.Audio;
			}
			else if (enType == FILETYPE.File_VIDEO_3G2 || enType == FILETYPE.File_VIDEO_AVI || enType == FILETYPE.File_VIDEO_DAT ||
					 enType == FILETYPE.File_VIDEO_DVDISO || enType == FILETYPE.File_VIDEO_M4V || enType == FILETYPE.File_VIDEO_MKV ||
					 enType == FILETYPE.File_VIDEO_MOV || enType == FILETYPE.File_VIDEO_MTV || enType == FILETYPE.File_VIDEO_RM || enType == FILETYPE.File_VIDEO_SWF ||
					 enType == FILETYPE.File_VIDEO_VOB || enType == FILETYPE.File_VIDEO_WEBM_AUDIO || enType == FILETYPE.File_VIDEO_WEBM_VIDEO ||
					 enType == FILETYPE.File_VIDEO_WMV || enType == FILETYPE.File_VIDEO_FLV || enType == FILETYPE.File_VIDEO_ANY || enType == FILETYPE.File_VIDEO_DRM ||
					 enType == FILETYPE.File_VIDEO_MPG || enType == FILETYPE.File_VIDEO_TS)
			{
				contentType = BackupRestoreItem.Video;
			}
			else if (enType == FILETYPE.File_DRM)
			{
				contentType = BackupRestoreItem.DRM;
			}
			else if (enType == FILETYPE.File_APP)
			{
				contentType = BackupRestoreItem.Application;
			}
			else if (enType == FILETYPE.File_JAVA)
			{
				contentType = BackupRestoreItem.Java;
			}
			else if (enType == FILETYPE.File_WIDGET)
			{
				contentType = BackupRestoreItem.Widget;
			}
			else if (enType == FILETYPE.File_APP_DEL)
			{
				contentType = BackupRestoreItem.AppDataDelete;
			}
			else if (enType == FILETYPE.File_NAVIGATION)
			{
				contentType = BackupRestoreItem.Navigation;
			}
			else if (enType == FILETYPE.File_EBOOK)
			{
				contentType = BackupRestoreItem.Ebook;
			}
			//start Smemo
			else if (enType == FILETYPE.File_SMEMO || enType == FILETYPE.File_SMEMO_JSON || enType == FILETYPE.File_TMEMO)
			{
				// The memo types depend on what the device supports. SMemo2 wins over TMemo2, and
				// SNote is used when neither is supported.
				if (_bSupportSmemo2)
				{
					contentType = BackupRestoreItem.SMemo2;
				}
				else if (_bSupportTmemo2)
				{
					contentType = BackupRestoreItem.TMemo2;
				}
				else
				{
					contentType = BackupRestoreItem.SNote;
				}
			}//end Smemo

			return contentType;
		}

		/// <summary>
		/// Counts what will be restored and queues one progress message for each counted file, then
		/// starts the transfer. Files that count toward the progress bar go into
		/// _totalRestoreCount. Setting files, XML descriptors and DRM files go into
		/// _totalRestoreCountBk, which ends up as the sum of both totals.
		/// </summary>
		private void FilesRestoreStart()
		{
			Log("FilesRestoreStart");
			string item = "";
			foreach (RestoreFileInfo file in _listRestoreFileInfo)
			{
				if (file._contentType == BackupRestoreItem.Application || file._contentType == BackupRestoreItem.Java || file._contentType == BackupRestoreItem.Widget)
				{
					// In import/export mode every file is kept whatever the checkboxes say.
					if (_bImportExport == false)
					{
						if (RestoreItemProperty.RestoreContentList[(int)RestoreUIIndex.APPLICATION].IsChecked == false)
							continue;
					}
				}
				else
				{
					try
					{
						// Looks up the checkbox by the item's kind name, ignoring case. A name
						// that RestoreUIIndex does not define makes Enum.Parse throw, and the file
						// is then logged and skipped.
						var index = (RestoreUIIndex)(Enum.Parse(typeof(RestoreUIIndex), file._contentType.KindName(), true));
						if (_bImportExport == false)
						{
							if (RestoreItemProperty.RestoreContentList[(int)index].IsChecked == false)
								continue;
						}
					}
					catch (Exception ex)
					{
						OBRARENLogger.Log(ex.Message + "(로직에 영향을 미치는 로그 아님)");
						continue;
					}
				}

				// Categories with no case here, such as AppDataDelete, are neither counted nor
				// given a message.
				switch (file._contentType)
				{
					case BackupRestoreItem.Config:
						AddRestoreMsgAndFileCount(Res.MNU_ItemConfig, ref _configurationFileCount);
						break;

					case BackupRestoreItem.Bookmark:
						AddRestoreMsgAndFileCount(Res.MNU_ItemBookmark, ref _bookmarkFileCount);
						break;

					case BackupRestoreItem.Message:  //message
						AddRestoreMsgAndFileCount(Res.MSG_Message, ref _messageFileCount);
						break;

					case BackupRestoreItem.Email:		//email
						AddRestoreMsgAndFileCount(Res.MNU_Email, ref _emailFileCount);
						break;

					case BackupRestoreItem.Account:	//account
						AddRestoreMsgAndFileCount(Res.MNU_Account, ref _accountFileCount);
						break;

					case BackupRestoreItem.NetworkSetting:	//network
						AddRestoreMsgAndFileCount(Res.MNU_NetworkSettingAndBookMark, ref _networkFileCount);
						break;

					case BackupRestoreItem.Calllog:   //call
						AddRestoreMsgAndFileCount(Res.MNU_CallLog, ref _callFileCount);
						break;

					case BackupRestoreItem.Application:
					case BackupRestoreItem.Java:
					case BackupRestoreItem.Widget:
						_ApplicationFileCount += 1;
						// Application, Java and Widget files are split into three groups. Files
						// whose name contains "bnrdummyzerofile" also count as deletions, and XML
						// descriptors count only toward the Bk total. All other files count toward
						// the progress total. A message is added for every application file, so
						// the same text can appear several times.
						if (file._localPath.ToLowerInvariant().Contains("bnrdummyzerofile"))
						{
							this._totalRestoreCountBk += 1;
							this._appDeleteFileCount += 1;
						}
						else if (file._localPath.ToLowerInvariant().Contains("_bnrappxml_"))
							this._totalRestoreCountBk += 1;
						else
						{
							this._totalRestoreCount += 1;
							this._ApplicationFileCountFix += 1;
						}

						item = string.Format(Res.MSG_RestoringContent, Res.MSG_Applications);
						listRestoreMessage.Add(item);
						break;

					case BackupRestoreItem.DRM:
						// DRM files are kept only when the connected device has the backup's model
						// name. They add to the Bk total and get no message.
						if (this._deviceHelper.Device.ModelName != this.CurrentSBUFileInfo.ModelName)
							continue;
						this._totalRestoreCountBk += 1;
						this._drmFileCount += 1;
						break;

					case BackupRestoreItem.Audio:
						if ((file._localPath.ToLowerInvariant().Contains(".bk") || file._localPath.ToLowerInvariant().Contains(".pla")))
						{
							// Setting files (.bk, and also .pla for audio) are skipped only when
							// both the model name and the platform name differ. Platform names are
							// compared ignoring case, and a match on either one keeps the file.
							if (this._deviceHelper.Device.ModelName != this.CurrentSBUFileInfo.ModelName && !(this.CurrentSBUFileInfo.PlatformName.ToLowerInvariant() == this.CurrentPlatformName.ToLowerInvariant()))
								continue;
							item = string.Format(Res.MSG_RestoringContent, Res.MNU_Music);
							listRestoreMessage.Add(item);
							this._totalRestoreCountBk += 1;
							this._musicSettingFileCount += 1;
						}
						else
						{
							item = string.Format(Res.MSG_RestoringContent, Res.MNU_Music);
							listRestoreMessage.Add(item);
							this._totalRestoreCount += 1;
							this._musicFileCount += 1;
							this._musicFileCountFix += 1;
						}
						break;

					case BackupRestoreItem.Image:
						if (file._localPath.ToLowerInvariant().Contains(".bk"))
						{
							if (this._deviceHelper.Device.ModelName != this.CurrentSBUFileInfo.ModelName && !(this.CurrentSBUFileInfo.PlatformName.ToLowerInvariant() == this.CurrentPlatformName.ToLowerInvariant()))
								continue;
							item = string.Format(Res.MSG_RestoringContent, Res.MNU_Image);
							listRestoreMessage.Add(item);
							this._totalRestoreCountBk += 1;
							this._photoSettingFileCount += 1;
						}
						else
						{
							item = string.Format(Res.MSG_RestoringContent, Res.MNU_Image);
							listRestoreMessage.Add(item);
							this._totalRestoreCount += 1;
							this._photoFileCount += 1;
							this._photoFileCountFix += 1;
						}
						break;

					case BackupRestoreItem.Video:
						if (file._localPath.ToLowerInvariant().Contains(".bk"))
						{
							if (this._deviceHelper.Device.ModelName != this.CurrentSBUFileInfo.ModelName && !(this.CurrentSBUFileInfo.PlatformName.ToLowerInvariant() == this.CurrentPlatformName.ToLowerInvariant()))
								continue;
							item = string.Format(Res.MSG_RestoringContent, Res.MNU_Video);
							listRestoreMessage.Add(item);
							this._totalRestoreCountBk += 1;
							this._videoSettingFileCount += 1;
						}
						else
						{
							item = string.Format(Res.MSG_RestoringContent, Res.MNU_Video);
							listRestoreMessage.Add(item);
							this._totalRestoreCount += 1;
							this._videoFileCount += 1;
							this._videoFileCountFix += 1;
						}
						break;

					case BackupRestoreItem.Usage:
						// Usage files are counted the same way whether or not they are .bk files;
						// the .bk branch only adds the model and platform check.
						if (file._localPath.ToLowerInvariant().Contains(".bk"))
						{
							if (this._deviceHelper.Device.ModelName != this.CurrentSBUFileInfo.ModelName && !(this.CurrentSBUFileInfo.PlatformName.ToLowerInvariant() == this.CurrentPlatformName.ToLowerInvariant()))
								continue;
							item = string.Format(Res.MSG_RestoringContent, Res.MNU_Etc);
							listRestoreMessage.Add(item);
							this._totalRestoreCount += 1;
							this._othersFileCount += 1;
							this._othersFileCountFix += 1;
						}
						else
						{
							item = string.Format(Res.MSG_RestoringContent, Res.MNU_Etc);
							listRestoreMessage.Add(item);
							this._totalRestoreCount += 1;
							this._othersFileCount += 1;
							this._othersFileCountFix += 1;
						}
						break;

					case BackupRestoreItem.Navigation:  //navigation
						AddRestoreMsgAndFileCount(Res.MNU_Navigation, ref _navigationFileCount);
						break;

					case BackupRestoreItem.MiniDiary:
						AddRestoreMsgAndFileCount(Res.MNU_MINIDIARY, ref _minidiaryFileCount);
						break;

					case BackupRestoreItem.Penmemo:
						AddRestoreMsgAndFileCount(Res.MNU_PENMEMO, ref _penmemoFileCount);
						break;

					case BackupRestoreItem.Ebook:
						AddRestoreMsgAndFileCount(Res.MNU_EBOOK, ref _ebookFileCount);
						break;

					case BackupRestoreItem.SNote:						//snote
						item = string.Format(Res.MSG_RestoringContent, Res.MNU_SNote);
						listRestoreMessage.Add(item);
						this._totalRestoreCount += 1; 
						this._snoteFileCount += 1;
						break;

					case BackupRestoreItem.SMemo:
						AddRestoreMsgAndFileCount(Res.MNU_SMemo, ref _smemoFileCount);
						break;

					case BackupRestoreItem.SMemo2:						//smemo2
						item = string.Format(Res.MSG_RestoringContent, Res.MNU_SMemo);
						listRestoreMessage.Add(item);
						this._totalRestoreCount += 1;
						this._smemo2FileCount += 1;
						break;

					case BackupRestoreItem.TMemo2:						//Tmemo2
						// TMemo2 uses the generic memo label, while SMemo2 reuses the SMemo label.
						item = string.Format(Res.MSG_RestoringContent, Res.MNU_Memo);
						listRestoreMessage.Add(item);
						this._totalRestoreCount += 1;
						this._tmemo2FileCount += 1;
						break;
				}

			}

			// The progress bar range covers only the regular files, counted before the Bk total
			// absorbs them.
			TransferProgressMax = _totalRestoreCount;
			_totalRestoreCountBk = _totalRestoreCount + _totalRestoreCountBk;

            // The pre-increment checks the next slot. If the index was i, message i+1 is shown
            // when the list has more than i+1 entries, and the index is left at i+2.
            if (listRestoreMessage.Count() > ++_restoreFileListIndex)
			{
				TransferFileName = listRestoreMessage.ToArray()[_restoreFileListIndex++];
			}

            // The transfer starts only when there is something to restore and the user has not
            // cancelled; FileTransferToDeviceIndex(0) starts at the first entry.
            if (_listRestoreFileInfo.Count > 0 && !bCancel)
            {
                FileTransferToDeviceIndex(0);
            }
			
		}

		/// <summary>
		/// Shared counting step for simple categories: it queues the formatted message, adds to the
		/// progress total and adds to the category counter passed by reference.
		/// </summary>
		private void AddRestoreMsgAndFileCount(string item, ref int filecount)
		{
			string message = "";
			message = string.Format(Res.MSG_RestoringContent, item);
			listRestoreMessage.Add(message);

			this._totalRestoreCount += 1;
			filecount += 1;
		}

		/// <summary>
		/// Records which category is being transferred, only in import/export mode and only when a
		/// result state exists. An index at or past the end of the list sets the content to None.
		/// </summary>
		private void SetCurrentBnRIndex(int index)
		{
			if (_bImportExport == false)
				return;
			if (_deviceHelper.BnRResultState == null)
				return;
			if (index >= _listRestoreFileInfo.Count)
			{
				_deviceHelper.BnRResultState.BnRContent = BackupRestoreItem.None;
			}
			else
			{
				_deviceHelper.BnRResultState.BnRContent = _listRestoreFileInfo[index]._contentType;
			}
		}
	}

	}
