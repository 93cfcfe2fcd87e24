/*
 * Holds the data types nested in the restore dialog view model. BackupedSBUFileInfo exposes a
 * backed-up file's size as readable text, plus its phone number and its list of backed items, and
 * raises change notifications for bound views. RestoreFileInfo and RestoreTransferFileinfo carry
 * device and PC paths for one item to be restored. RestoreItemFinish keeps a done flag per content
 * kind. Constants holds the type and category strings for app entries.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Threading;

using Kies.UI.Controls;
using Kies.Interface.MainUI;
using Kies.MVVM;
using Kies.Interface;
using Kies.Interface.Device;

using Kies.Common;
using Kies.Common.Util;
using Kies.Common.MainUI;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;
using Kies.Common.MDG;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class RestoreDlgVM : ViewModelBase, IShowLoadingAnimation
    {
#region public data
        private enum RestoreOrder { Restoreing, Complete, Fail, Cancel }

        public partial class BackupedSBUFileInfo : ViewModelBase
        {
            /// <summary>
            /// Formats the stored byte count with binary units (1024, 1024², 1024³), using the
            /// largest unit that reaches 1. The first decimal is shown only if its truncated digit
            /// is non-zero. For example, 1572864 bytes is 1.5 MB, so 15 % 10 = 5 gives "1.5MB".
            /// 2097152 bytes gives exactly 2.0, so "2MB". 1.04 MB truncates to 10, so it also shows
            /// as "1MB". Any value from 0 up to 1023 bytes shows as "1KB", and a negative value
            /// gives an empty string.
            /// </summary>
            public string BackupSize
            {
                get
                {
                    double fltLength = System.Convert.ToDouble(_backupSize);
                    string filesize = String.Empty;
                    double fltKbLength = fltLength / 1024;
                    double fltMbLength = fltLength / 1048576;
                    double fltGbLength = fltLength / 1073741824;

                    if (fltGbLength >= 1)
                    {
                        if ((int)(fltGbLength * 10) % 10 == 0)
                            filesize = string.Format("{0:d}{1}", (int)(fltGbLength), "GB");
                        else
                            filesize = string.Format("{0:0.0}{1}", fltGbLength, "GB");
                    }
                    else if (fltMbLength >= 1)
                    {
                        if ((int)(fltMbLength * 10) % 10 == 0)
                            filesize = string.Format("{0:d}{1}", (int)(fltMbLength), "MB");
                        else
                            filesize = string.Format("{0:0.0}{1}", fltMbLength, "MB");
                    }
                    else if ( fltKbLength >= 1)
                    {
                        if ((int)(fltKbLength * 10) % 10 == 0)
                            filesize = string.Format("{0:d}{1}", (int)(fltKbLength), "KB");
                        else
                            filesize = string.Format("{0:0.0}{1}", fltKbLength, "KB");
                    }
                    else if (fltKbLength >= 0)
                    {
                        filesize = string.Format("{0}", "1KB");
                    }
                    else
                    {
                        filesize = "";
                    }

                    return filesize;
                }
                set
                {
                    // The raw value is stored unformatted. Raising BackupSize makes bound views
                    // read the getter again and get the new text.
                    _backupSize = value;
                    OnPropertyChanged("BackupSize");
                }
            }

            public string PhoneNumber
            {
                get
                {
                    return this._phoneNumber;
                }

                set
                {
                    this._phoneNumber = value;
                    this.OnPropertyChanged("PhoneNumber");
                }
            }

            /// <summary>
            /// Each read builds a new collection, wrapping every element of _listBackedContent in a
            /// BackupItem. A value given to the setter or an edit to a returned collection is not
            /// seen by later reads. When _listBackedContent is null, the result is an empty
            /// collection.
            /// </summary>
            public ObservableCollection<BackupItem> BackedItemList
            {
                get
                {
                    this._BackedItemList = null;
                    this._BackedItemList = new ObservableCollection<BackupItem>();

                    if (null != _listBackedContent)
                    {
                        foreach (var item in _listBackedContent)
                        {
                            BackupItem backupItem = new BackupItem();
                            backupItem.Items = item;
                            _BackedItemList.Add(backupItem);
                        }
                    }

                    return this._BackedItemList;
                }
                set
                {
                    this._BackedItemList = value;
                }
            }

            /// <summary>
            /// The Clear here acts on a freshly built copy. The source list is emptied and released
            /// separately below, followed by the app list manager reference and the base dispose.
            /// </summary>
            protected override void OnDispose()
            {
                if(null != BackedItemList)
                {
                    BackedItemList.Clear();
                    BackedItemList = null;
                }

                if(null != _listBackedContent)
                {
                    _listBackedContent.Clear();
                    _listBackedContent = null;
                }

                _appListManager = null;

                base.OnDispose();
            }
        }

        public class RestoreFileInfo
        {
            /// <summary>
            /// Describes one item taken from the backup for restoring, with paths on both the
            /// device side and the PC side.
            /// </summary>
            public string _deviceModelName;
            // 기기에 전송할때 쓰는 패스 , 캘린더 바이너리 파일 패스
            public string _devicePath;		
            // cttfile.dat 기준으로 pc에 있는 파일들 패스
            public string _localPath;				
            // 기기에 전송할때 쓰는 폴더 패스 , 사진, 음악 파일 패스
            public string _deviceFolderPath;
            // cttfile.dat 기준으로 pc에 있는 폴더들 패스
            public string _localFolderPath;		
            // 백업하려는 컨텐츠 타입
            public BackupRestoreItem _contentType;
            // cttFile에서 읽어들인 data object
            public object Data { get; set; }
            // cttFile에서 읽어들인 Info object
            public SBUFile sbuFile;
            /// <summary>
            /// 초기화
            /// </summary>
            public RestoreFileInfo()
            {
                // Only these three strings start as empty. The two folder paths stay null until
                // they are assigned.
                _deviceModelName = _devicePath = _localPath = "";
                // Starts at the enum's underlying value 0, whether or not a named member has that
                // value.
                _contentType = (BackupRestoreItem)0;
                Data = null;
                sbuFile = null;
            }
        }

        /// <summary>
        /// Carries the connection and the target, name and content paths used to send one restored
        /// file.
        /// </summary>
        public class RestoreTransferFileinfo
        {
            public IDeviceConnectionInfo _RTconnection;
            // cttfile.dat 기준으로 pc에 있는 파일들 패스
            public string _RTtargetPath;
            public string _RTnewname;
            public string _RTContensFilePath;
        }

        /// <summary>
        /// One done flag per restorable content kind. Each flag starts false.
        /// </summary>
        public class RestoreItemFinish
        {
            public bool bFinishPhonebook;
            public bool bFinishCalendar;
            public bool bFinishMemo;
            public bool bFinishConfiguration;
            public bool bFinishEmail;
            public bool bFinishBookmark;
            public bool bFInishMusic;
            public bool bFinishPhoto;
            public bool bFinishVideo;
            public bool bFinishOthers;
            public bool bFinishMessage;
            public bool bFinishTask;
            public bool bFinishAccount;
            public bool bFinishNetwork;
            public bool bFinishETC;
            public bool bFinishCall;
            public bool bFinishApplication;
            public bool bFinishDRM;
            public bool bFinishNavigation;
            public bool bFinishMinidiary;
            public bool bFinishPenmemo;
            public bool bFinishEbook;
            public bool bFinishSMemo;
            public bool bFinishSnote;
            public bool bFinishSMemo2;
            public bool bFinishTMemo2;

            /// <summary>
            /// bFinishETC is not set here, but as a bool field it already defaults to false.
            /// </summary>
            public RestoreItemFinish()
            {
                bFinishPhonebook = false;
                bFinishCalendar = false;
                bFinishMemo = false;
                bFinishConfiguration = false;
                bFinishEmail = false;
                bFinishBookmark = false;
                bFInishMusic = false;
                bFinishPhoto = false;
                bFinishVideo = false;
                bFinishOthers = false;
                bFinishMessage = false;
                bFinishTask = false;
                bFinishAccount = false;
                bFinishNetwork = false;
                bFinishCall = false;
                bFinishApplication = false;
                bFinishDRM = false;
                bFinishNavigation = false;
                bFinishMinidiary = false;
                bFinishPenmemo = false;
                bFinishEbook = false;
                bFinishSMemo = false;
                bFinishSnote = false;
                bFinishSMemo2 = false;
                bFinishTMemo2 = false;
            }
        }

        /// <summary>
        /// String values for app entry types and categories, used for matching inside the view
        /// model.
        /// </summary>
        private static class Constants
        {
            public const string TypeStandard = "standard";
            public const string TypePlatform = "platform";
            public const string TypeCustom = "custom";
            public const string TypeDevice = "device";

            public const string CategoryApp = "app";
            public const string CategoryJava = "java";
            public const string CategoryWidget = "widget";
        }
#endregion
    }
}
