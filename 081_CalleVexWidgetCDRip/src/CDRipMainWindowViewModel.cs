/*
 * Drives a CD-ripping widget. It finds optical drives through a StarBurnX object, reads the audio
 * tracks of the selected drive, looks up album data on a background thread through Lasso, and rips
 * the checked tracks into a folder named after the artist and album. Setting CurrentDrive queues
 * GetTrackList, which fills RippingAlbumInfo.List and starts the lookup; the lookup then sets
 * State, and State's setter either refreshes the selection summary or opens the album-edit prompt.
 * BeginRipping runs a fixed chain: SetChoices, CreateRippingSubFolder, MakeFileName, a name-length
 * check, collision renaming, then StartGrab. Together these share _rippingItemsReal,
 * _saveFullFolder, IsReName, reNameSeed and _ripStatus. The m_BruningWraper_ handlers post their
 * work to the dispatcher at ApplicationIdle before they touch DriveList or the album.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using CalleVex.Common.Resources;
using RocketDivision.StarBurnX;
using System.Collections.ObjectModel;
using CalleVex.UI.Events;
using System.Windows;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.UI.Dialogs;
using System.Diagnostics;
using AMG.Lasso;
using System.Windows.Threading;
using System.Windows.Input;
using CalleVex.UI.Common;
using System.Runtime.InteropServices;
using CalleVex.UI.Controls;
using System.ComponentModel;
using CalleVex.Media;
using CalleVex.Common.Data;
using CalleVex.Common;

namespace CalleVex.Widget.CDRip
{
    public partial class CDRipMainWindowViewModel : ViewModelBase
    {
        #region Constructor

        /// <summary>
        /// The collections are created before anything else because SetDestination, run last,
        /// iterates DestinationList and adds to it. The SDK, the burning wrapper and the grabber
        /// are set up before the destination is chosen.
        /// </summary>
        public CDRipMainWindowViewModel()
        {
            config = new RippingConfiguration();
            _rippingAlbum = new RippingAlbum();
            _rippingItemsReal = new ObservableCollection<RippingItem>();
            _cdDeviceList = new ObservableCollection<CDDeviceInfo>();
            _destinationList = new ObservableCollection<string>();

            InitBurningWraper();
            InitStarBurn();
            InitAudioGrabber();

            // The default destination is the user's Personal folder with m_defaultPath appended.
            // m_defaultPath starts and ends with a backslash, so the joined path ends with a
            // separator, and CreateRippingSubFolder relies on that when it appends the artist and
            // album names.
            SetDestination(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + m_defaultPath);            
        }

        #endregion


        #region CDGrab
       
        /// <summary>
        /// Creates the StarBurnX object and sets its debug log file under the common
        /// application-data folder. Debug output is limited to the audio-grabber facility. Both
        /// debug settings are assigned before Initialize is called with the licence constant.
        /// </summary>
        private void InitStarBurn()
        {
            m_starBurnX = new StarBurnXClass();

            String strSMSettingPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Quavilor\Kies\CDBurn\";
            m_starBurnX.DebugFileName = strSMSettingPath + "Starburn.log";
            m_starBurnX.DebugFacility = STARBURN_DEBUG_FACILITIES.STARBURN_DEBUG_AUDIO_GRABBER;
            m_starBurnX.Initialize(OCX_KEY);
        }

        /// <summary>
        /// The 500 ms sleep blocks the calling thread. The rebuild itself is posted to the UI
        /// dispatcher at ApplicationIdle, because DriveList is bound to the view.
        /// </summary>
        public void InitDriveListThread()
        {
            Thread.Sleep(500);
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                DriveList.Clear();
                Drives drives = m_starBurnX.Drives;
                foreach (Drive drive in drives)
                {
                    bool audio;
                    // The SDK letter is bare, for example "E". IsAudioDisc strips ":\" from the
                    // .NET drive name before comparing, so the two forms match.
                    audio = IsAudioDisc(drive.DriveInfo.Letter);
                    // A drive with an audio disc is added as audio whatever its product name.
                    // Other drives are added only if IsNormal accepts them.
                    if (audio)
                        AddDrive(drive, audio);
                    else if (IsNormal(drive))
                        AddDrive(drive, false);
                }

                // An existing selection is kept. Otherwise the first entry is selected, and the
                // CurrentDrive setter then queues a track read for it.
                if (CurrentDrive == null)
                {
                    if (DriveList.Count > 0)
                    {
                        CurrentDrive = DriveList[0];
                    }
                }

            }));
        }


        /// <summary>
        /// Builds the list entry by hand, with a display name of the form letter:volume, for
        /// example "E:Audio CD". A non-audio drive that IsNormal rejects is not added. A missing
        /// disc label shows the not-ready text. A null drive yields a placeholder entry that
        /// carries the no-drive text.
        /// </summary>
        private void AddDrive(Drive drive, bool IsAuidio)
        {
            CDDeviceInfo cdInfo = new CDDeviceInfo();

            if (drive != null)
            {
                cdInfo.DriveName = drive.DriveInfo.Letter;
                cdInfo.DriveHardwareName = drive.DriveInfo.Product;
                cdInfo.Drive = drive;

                if (IsAuidio)
                {
                    cdInfo.DriveVolumnName = "Audio CD";
                }
                else
                {
                    if (!IsNormal(drive))
                        return;

                    // A null DiscLabel shows the not-ready text. Any other label, including an
                    // empty one, is shown as it is.
                    cdInfo.DriveVolumnName = drive.DiscInfo.DiscLabel == null ? Res.CDR_DRIVE_NOTREADY : drive.DiscInfo.DiscLabel;
                }
                cdInfo.DisplayName = string.Format("{0}:{1}", cdInfo.DriveName, cdInfo.DriveVolumnName);
            }
            else
            {
                cdInfo.DriveName = Res.CDR_NO_DRIVE;
                cdInfo.DriveVolumnName = Res.CDR_DRIVE_NOTREADY;
                cdInfo.DisplayName = string.Format("{0}", cdInfo.DriveName);
            }

            DriveList.Add(cdInfo);
        }

        /// <summary>
        /// Creates the grabber helper and routes its SDK errors to ExceptionEvent, which turns them
        /// into user messages and the ERROR rip status.
        /// </summary>
        private void InitAudioGrabber()
        {
            audioGrabber = new GrabberHelper();
            audioGrabber.ExceptionEvent += new ErrorEventHandler(ExceptionEvent);
        }

        /// <summary>
        /// Unsubscribes, then shuts the grabber down. A failure is logged and rethrown, but the
        /// finally block still sets audioGrabber to null, so later code sees no grabber either way.
        /// </summary>
        private void UninitializeAudioGrabber()
        {
            try
            {
                if (audioGrabber != null)
                {
                    // Removal works with a new delegate instance because delegates compare equal
                    // when they share the same target and method.
                    audioGrabber.ExceptionEvent -= new ErrorEventHandler(ExceptionEvent);
                    audioGrabber.UninitializeGrabber();
                }
            }
            catch (Exception e)
            {
                WriteError(e);
                throw e;
            }
            finally
            {
                audioGrabber = null;
            }
        }

        /// <summary>
        /// Handles errors raised by the grabber. Everything is caught and logged, so no exception
        /// escapes back into the grabber's raising code.
        /// </summary>
        private void ExceptionEvent(SDKException e)
        {
            try
            {
                // Arguments 2 and 3 are the SDK result code and its message; arguments 0 and 1 are
                // the wrapped exception's message and stack trace.
                WriteLog(String.Format("SDKErrorCode:{2}\r\nSDKErrorCode:{3}\r\nMessage:{0}\r\nStactrace:{1}", e.Exception.Message, e.Exception.StackTrace, e.STARBURN_RESULT_CODES.ToString(), e.RESULT_MESSAGE));

                // StopGrab sets CANCEL before it cancels, so errors caused by the cancel are
                // logged but raise no popup. The status field is written directly, so
                // RipStatusProperty raises no change notification here.
                if (_ripStatus == RippStatus.CANCEL) return;
                else _ripStatus = RippStatus.ERROR;

                STARBURN_RESULT_CODES errorCode = e.STARBURN_RESULT_CODES;
                switch (errorCode)
                {
                    case STARBURN_RESULT_CODES.STARBURN_DEVICE_NOT_AVAILABLE:
                        WidgetEventAgent.MessageBoxPopup(this, Res.CDR_DEVICE_DISCONNECTED, Res.CDR_MainTitle, MessageBoxOption.Ok);
                        // After the device is lost, the track list is emptied so that no stale
                        // tracks stay selectable.
                        RippingAlbumInfo.List.Clear();
                        break;

                    default:
                        WidgetEventAgent.MessageBoxPopup(this, Res.CDR_DEVICE_ERROR, Res.CDR_MainTitle, MessageBoxOption.Ok);
                        break;
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }

        }

        /// <summary>
        /// The event string may carry a colon, such as "E:". It is stripped to "E" because
        /// DriveName holds the bare letter. RemoveDrive may move the selection, and setting State
        /// to NoDisc recomputes the selection summary from the cleared album.
        /// </summary>
        void m_BruningWraper_CDDeviceDisconnected(string drive)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                RemoveDrive(drive.Replace(":", ""));
                RippingAlbumInfo.Clear();
                State = RippState.NoDisc;

            }));
        }

        void m_BruningWraper_CDDeviceConnected(string drive)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                // GetSDKDrive refreshes the SDK drive list and can return null. The call then
                // resolves to the IDrive overload of AddDrive, which adds a default entry for
                // null.
                AddDrive(GetSDKDrive(drive.Replace(":", "")));
            }));
        }

        /// <summary>
        /// The display name of the affected entry is refreshed for any drive. The album is cleared
        /// only when that drive is the selected one.
        /// </summary>
        void m_BruningWraper_CDRemovedEvent(string drive)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                RefreshDisplayName(drive.Replace(":", ""));
                // Nothing is cleared while no drive is selected. Only a change on the drive
                // shown right now clears the album.
                if (CurrentDrive != null && CurrentDrive.DriveName.Replace(":", "").Equals(drive.Replace(":", "")))
                {
                    RippingAlbumInfo.Clear();
                    State = RippState.NoDisc;
                }
            }));
        }

        /// <summary>
        /// A new disc refreshes the entry's label. The track list is read again only when the disc
        /// is in the selected drive; other drives just show the new label.
        /// </summary>
        void m_BruningWraper_CDDetectedEvent(string drive)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                RefreshDisplayName(drive.Replace(":", ""));
                if (CurrentDrive != null && CurrentDrive.DriveName.Replace(":", "").Equals(drive.Replace(":", "")))
                {
                    GetTrackList();
                }
            }));

           
        }

        /// <summary>
        /// Handles a widget event that asks whether to open the folder of the last rip. It acts
        /// only on the CDR_REGIST_MANAGER event addressed to CLOUD_CDBURN, and only while
        /// registering to the content manager is enabled. Any exception is logged and swallowed.
        /// </summary>
        void WidgetEventAgent_WidgetEventCalled(object sender, WidgetEventArgs args)
        {
            try
            {
                if (args.Destination == WidgetEventDestination.CLOUD_CDBURN && args.EventName == WidgetEventName.CDR_REGIST_MANAGER)
                {
                    if (config.IsRegistContentManager)
                    {
                        string msg = Res.CDR_Register_Manager_Confirmation;

                        MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(
                            CDRipWidget.GetMainView(),
                            TypedMessagePanel.MessageType.ConfirmationYesNo,
                            msg,
                            Res.CDB_NOTICE_TITLE,
                            MessageBoxOption.YesNo);

                        if (result == MessageBoxResult.Yes)
                        {
                            // Opening the folder view is posted at ApplicationIdle so that it runs
                            // after the confirmation box has closed. It opens _saveFullFolder, the
                            // folder built for the most recent rip, which is empty before any rip.
                            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                               new Action(() =>
                               {
                                   MyComputerEventArgs margs = new MyComputerEventArgs();
                                   margs.EventName = WidgetEventName.MYCOMPUTER_OPEN_BYPATH;
                                   margs.Destination = WidgetEventDestination.MYCOMPUTER;
                                   margs.InitPath = this._saveFullFolder;

                                   WidgetEventAgent.CallEvent(this, margs);
                               }));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteError(e);
            }
        }

        #endregion

        #region VIEWMODEL Properties


        /// <summary>
        /// Prefix passed to the Lasso lookup and to the album-info dialog for building image
        /// addresses.
        /// </summary>
        private string _ImageUriPrefix = "http://image.allmusic.com/02/";

        /// <summary>
        /// Fixed at 100 and read-only. The lookup progress timer counts up to it.
        /// </summary>
        int progressMaxValue = 100;
        public int ProgressMaxValue
        {
            get { return progressMaxValue; }
        }
        int progressValue;
        public int ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        RippState state;
        public RippState State
        {
            // The change is announced first and the reaction follows. NoDisc and AMGLoadSuccess
            // recompute the checked count and running time. AMGLoadFail opens the edit prompt. The
            // other states, such as AMGLoading and DiscLoaded, only notify.
            set
            {
                state = value;
                OnPropertyChanged("State");

                // The setter runs on whichever thread assigns State. GetAMGThread assigns it from
                // a background thread, which is why PopupDiscInfoUserEditWindow posts its own work
                // to the dispatcher.
                switch (state)
                {
                    case RippState.NoDisc:
                        RefreshAlbumInfo();
                        break;
                    case RippState.AMGLoadSuccess:
                        RefreshAlbumInfo();
                        break;
                    case RippState.AMGLoadFail:
                        PopupDiscInfoUserEditWindow();
                        break;
                    default:
                        break;
                }
            }
            get { return state; }
        }

        private ObservableCollection<string> _destinationList;
        /// <summary>
        /// Replacing the collection raises no change notification. Only additions made through
        /// SetDestination reach the view.
        /// </summary>
        public ObservableCollection<string> DestinationList
        {
            get { return _destinationList; }
            set { _destinationList = value; }
        }

        RippingConfiguration config;
        public RippingConfiguration Config
        {
            set { config = value; }
            get { return config; }
        }

        private ObservableCollection<CDDeviceInfo> _cdDeviceList;
        public ObservableCollection<CDDeviceInfo> DriveList
        {
            get
            {
                return _cdDeviceList;
            }
            set
            {
                _cdDeviceList = value;
                OnPropertyChanged("DriveList");
            }
        }

        private RippingAlbum _rippingAlbum;
        public RippingAlbum RippingAlbumInfo
        {
            set
            {
                _rippingAlbum = value;
                OnPropertyChanged("RippingAlbumInfo");
            }
            get { return _rippingAlbum; }
        }



        /// <summary>
        /// Reports Empty when the selected entry has no SDK drive, and otherwise reports the
        /// entry's medium state. It reads CurrentDrive.Drive, so a drive must be selected.
        /// </summary>
        public MediumStatus MediumStateProperty
        {
            get
            {
                MediumStatus ret = MediumStatus.Empty;
                if (CurrentDrive.Drive != null)
                {
                    ret = CurrentDrive.MediumState;
                }
                return ret;
            }
        }

        /// <summary>
        /// Starts as READY. StopGrab sets CANCEL and ExceptionEvent sets ERROR, both by writing the
        /// field directly.
        /// </summary>
        RippStatus _ripStatus = RippStatus.READY;
        public RippStatus RipStatusProperty
        {
            set
            {
                _ripStatus = value;
                OnPropertyChanged("RipStatusProperty");
            }
            get { return _ripStatus; }
        }

        RippingItem _currentItem;
        public RippingItem CurrentItem
        {
            get
            {
                if (_currentItem == null) return null;

                return _currentItem;
            }
            set
            {
                _currentItem = value;
                OnPropertyChanged("CurrentItem");
            }
        }

        CDDeviceInfo _currentCDDeviceInfo;
        public CDDeviceInfo CurrentDrive
        {
            set
            {
                _currentCDDeviceInfo = value;
                // The grabber is pointed at the new drive before the track read is queued.
                // A null selection clears the grabber's drive.
                if (audioGrabber != null)
                {
                    audioGrabber.m_currentDrive = value != null ? value.Drive as Drive : null;
                }
                // The track read is posted at ApplicationIdle, so it runs after the current
                // dispatcher work, including the change notification raised just below. A null
                // selection queues no read.
                if(value != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,new Action(() =>
                    {
                        GetTrackList();
                    }));
                }
                OnPropertyChanged("CurrentDrive");
            }
            get { return _currentCDDeviceInfo; }
        }

        /// <summary>
        /// These four properties read the current items of config on every access, so assigning a
        /// new Config takes effect at the next read.
        /// </summary>
        public MusicQuality _musicQuality
        {
            get { return config.CurrentRippingTypeItem.Quality; }
        }

        public MusicType _musicType
        {
            get { return config.CurrentRippingTypeItem.Type; }
        }

        public Delimiter _delimiterType
        {
            get { return config.CurrentDelimiterItem.Type; }
        }

        public string _delimiter
        {
            get { return config.CurrentDelimiterItem.Value; }
        }

        /// <summary>
        /// Base folder chosen by the user. CreateRippingSubFolder adds the artist and album folders
        /// beneath it to form _saveFullFolder.
        /// </summary>
        string _currentDestinationPath = string.Empty;
        public string CurrentDestinationPath
        {
            get { return _currentDestinationPath; }
            set
            {
                _currentDestinationPath = value;
                OnPropertyChanged("CurrentDestinationPath");
            }
        }

        /// <summary>
        /// Empty until CreateRippingSubFolder has run at least once.
        /// </summary>
        public string DestinationFullPath
        {
            get { return _saveFullFolder; }
        }


        private string selectedItemInfo;

        public string SelectedItemInfo
        {
            get { return selectedItemInfo; }
            set
            {
                selectedItemInfo = value;
                OnPropertyChanged("CurrentDevice");
            }
        }

        public bool IsRegistContentManager
        {
            get { return config.IsRegistContentManager; }
        }

        /// <summary>
        /// Count and RunningTime are written only by the RefreshAlbumInfo overloads, and each
        /// overload raises this property's change notification.
        /// </summary>
        public string SelectedText
        {
            get
            {
                return string.Format(Res.CDR_SelectedText, Count, RunningTime);
            }

        }

        int count;
        public int Count
        {
            get { return count; }
        }
        int runningTime;
        public string RunningTime
        {
            // Total seconds of the checked tracks, shown in the same form as track durations, for
            // example 3725 seconds as " 01:02:05 ".
            get { return FormatDurationTime(runningTime); }
        }
        


        #endregion
        #region const

        /// <summary>
        /// Used as a divisor in GetTrack: a byte count divided by 2352 gives sectors, and CD audio
        /// plays 75 sectors per second.
        /// </summary>
        const int AUDIO_SEC_PER_TRACK = 75;

        const string OCX_KEY = "YOUR_STARBURN_LICENSE_KEY";

        /// <summary>
        /// 2368 minus 16 gives 2352, the audio bytes in one CD-DA sector, the same value as
        /// CB_AUDIO. GetTrack uses that difference to turn a track size into sectors.
        /// </summary>
        protected const int CB_CDDASECTOR = 2368;
        protected const int CB_QSUBCHANNEL = 16;
        protected const int CB_CDROMSECTOR = 2048;
        protected const int CB_AUDIO = 2352;

        #endregion
        #region Audio CD Ripping

        /// <summary>
        /// Relative path with a leading and trailing backslash. It is appended to the Personal
        /// folder in the constructor and to CurrentDestinationPath for the folder browser's
        /// starting folder.
        /// </summary>
        string m_defaultPath = @"\Quavilor\Kies\CDRip\";
        /// <summary>
        /// Full rip folder of the form base\artist\album\, always ending with a backslash. File
        /// names are appended to it directly in ValidateSelectedFilesName, CheckTrackName and
        /// IsExistFile.
        /// </summary>
        string _saveFullFolder = "";

        #endregion
        #region MVVM.RelayCommand

        ICommand _BeginRippingCommand;

        /// <summary>
        /// Built on first access and then reused. The can-execute delegate always returns true, so
        /// the command never disables its button; the checks run inside BeginRipping instead. The
        /// other four commands follow the same pattern.
        /// </summary>
        public ICommand BeginRippingCommand
        {
            get
            {
                if (this._BeginRippingCommand == null)
                {
                    this._BeginRippingCommand = new RelayCommand(
                       param => this.BeginRipping(),
                       param => true);
                }
                return this._BeginRippingCommand;
            }
        }

        ICommand _CancelRippingCommand;

        public ICommand CancelRippingCommand
        {
            get
            {
                if (this._CancelRippingCommand == null)
                {
                    this._CancelRippingCommand = new RelayCommand(
                       param => this.CancelRipping(),
                       param => true);
                }
                return this._CancelRippingCommand;
            }
        }

        ICommand _PopupConfigCommand;

        public ICommand PopupConfigCommand
        {
            get
            {
                if (this._PopupConfigCommand == null)
                {
                    this._PopupConfigCommand = new RelayCommand(
                       param => this.PopupConfig(),
                       param => true);
                }
                return this._PopupConfigCommand;
            }
        }

        ICommand _SavePathCommand;

        public ICommand SavePathCommand
        {
            get
            {
                if (this._SavePathCommand == null)
                {
                    this._SavePathCommand = new RelayCommand(
                       param => this.SavePath(),
                       param => true);
                }
                return this._SavePathCommand;
            }
        }

        ICommand _EditAlbumCommand;

        public ICommand EditAlbumCommand
        {
            get
            {
                if (this._EditAlbumCommand == null)
                {
                    this._EditAlbumCommand = new RelayCommand(
                      param => this.PopupEditAlbumWindow(),
                       param => true);
                }
                return this._EditAlbumCommand;
            }
        }

        #endregion

        #region PrivateField
        /// <summary>
        /// Progress panel for the current rip. StartGrab replaces it on each rip, and StopGrab uses
        /// it to stop non-WAV rips.
        /// </summary>
        ProcessingRipping _rippingProgress;

        RocketDivision.StarBurnX.StarBurnX m_starBurnX;
        public GrabberHelper audioGrabber;

        /// <summary>
        /// The checked subset of RippingAlbumInfo.List, rebuilt by SetChoices. It holds the same
        /// item objects, so _reNamed values set here are also visible through the album list.
        /// </summary>
        public ObservableCollection<RippingItem> _rippingItemsReal;

        /// <summary>
        /// Opened and closed again within each GetTrack call.
        /// </summary>
        CDDrive cdDrive = new CDDrive();

        DispatcherTimer _timer;
        bool IsAMG = false;
        IList<AlbumResponse> _AMG = null;
        
        /// <summary>
        /// Set by IsDiscSameName from IsExistFile. True means the user declined to overwrite, so
        /// CheckTrackName prefixes every name. reNameSeed is the counter for numbered candidates
        /// and is reset to 0 before each track.
        /// </summary>
        bool IsReName = false;
        int reNameSeed = 0;

        #endregion

        #region Function
        /// <summary>
        /// Rebuilds DriveList from a refreshed SDK list through the IDrive overload of AddDrive,
        /// keeping only drives that IsNormal accepts. Unlike InitDriveListThread, it does no
        /// audio-disc check and does not touch the selection.
        /// </summary>
        private void RefreshDriveList()
        {
            m_starBurnX.Refresh();
            DriveList.Clear();
            foreach (Drive drive in m_starBurnX.Drives)
            {
                if (IsNormal(drive))
                    AddDrive(drive);
            }
        }

        /// <summary>
        /// 오디오 디스크인지 체크하는 함수
        /// </summary>
        /// <param name="driveLetter">디렉토리명</param>
        /// <returns>true : Audio CD, false : Contents</returns>
        private bool IsAudioDisc(string driveLetter)
        {
            // Uses the .NET drive list rather than the SDK. The result is false when no drive
            // matches.
            bool isAudio = false;
            System.IO.DriveInfo[] allDrives = System.IO.DriveInfo.GetDrives();

            foreach (System.IO.DriveInfo d in allDrives)
            {
                // IsReady is tested first because DriveFormat and VolumeLabel throw on a drive
                // that is not ready. Short-circuit evaluation skips them for such drives. The name
                // "E:\" reduces to "E" for the letter comparison.
                if (d.IsReady && d.DriveType == System.IO.DriveType.CDRom &&
                    d.DriveFormat.Equals("CDFS") && d.VolumeLabel.Equals("Audio CD") &&
                    d.Name.Replace(@":\", "").Equals(driveLetter))
                {
                    isAudio = true;
                    break;
                }
            }
            return isAudio;
        }

        /// <summary>
        /// Refreshes the SDK drive list and returns the first drive that IsNormal accepts with
        /// exactly this letter, or null when there is none.
        /// </summary>
        RocketDivision.StarBurnX.IDrive GetSDKDrive(string letter)
        {
            RocketDivision.StarBurnX.IDrive retDrive = null;

            m_starBurnX.Refresh();
            foreach (RocketDivision.StarBurnX.Drive drive in m_starBurnX.Drives)
            {
                if (IsNormal(drive) && drive.DriveInfo.Letter.Equals(letter))
                {
                    retDrive = drive;
                    break;
                }
            }

            return retDrive;
        }

        /// <summary>
        /// Unlike the two-argument overload, the display fields come from the CDDeviceInfo(drive)
        /// constructor. A null drive gives a default entry, and the log line then carries an empty
        /// name.
        /// </summary>
        void AddDrive(RocketDivision.StarBurnX.IDrive drive)
        {
            WriteLog(String.Format("AddDrive() - DriveName:{0}", drive != null ? drive.DriveInfo.DeviceName : string.Empty));

            CDDeviceInfo cdInfo = null;

            if (drive != null)
            {
                cdInfo = new CDDeviceInfo(drive);
            }
            else
            {
                cdInfo = new CDDeviceInfo();
            }

            DriveList.Add(cdInfo);
        }

        void RemoveDrive(string drive)
        {
            CDDeviceInfo device = GetCDDevice(drive);
            // When the selected drive is removed, the selection moves to the first other entry
            // before removal, or to null when no other entry is left.
            if (CurrentDrive == device)
            {
                CurrentDrive = DriveList.FirstOrDefault(d => d != device);
            }

            // An unknown letter removes nothing. When nothing is selected and the letter is
            // unknown, device and CurrentDrive are both null, so the check above is true and the
            // selection moves to the first entry.
            if (device != null)
            {
                DriveList.Remove(device);
            }
        }

        private bool IsNormal(RocketDivision.StarBurnX.IDrive drive)
        {
            //BD 드라이브의 경우 Visual sample 에서는 PRODUCT 가 CAMCORDER로 검출됨 - 이경우 노멀 드라이브로 처리하지 않음(Burning OCX 문제)
            bool ret = true;

            // DeviceName "Audio CD" returns true before any disc or product data is read.
            // Otherwise the product is compared after removing spaces and upper-casing, so
            // "Camcorder " becomes "CAMCORDER" and the drive is rejected.
            try
            {
                WriteLog(String.Format("IsNormal() - DriveName:{0}", drive.DriveInfo.DeviceName));

                if (drive.DriveInfo.DeviceName.Equals("Audio CD"))
                    return true;

                // DiscInfo is read inside the try, so a COM failure while reading it also makes
                // the drive count as not normal.
                RocketDivision.StarBurnX.IDiscInfo discInfo = drive.DiscInfo;
                RocketDivision.StarBurnX.IDriveInfo driveInfo = drive.DriveInfo;
                if (driveInfo.Product.Replace(" ", "").ToUpper().Equals("CAMCORDER"))
                {
                    ret = false;
                }
                else
                {
                    ret = true;
                }
            }
            catch (COMException e)
            {
                //from MSDN: 
                // This COM interop exception occurs when the COM operation results in an error.
                WriteError(e);
                // Any COMException from the SDK makes the drive count as not normal, so it is left
                // out of the list.
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Re-reads the disc data of the entry for this letter. The CurrentDrive change is raised
        /// even when that entry is not selected, so bound labels refresh. An unknown letter changes
        /// nothing.
        /// </summary>
        private void RefreshDisplayName(string drive)
        {
            CDDeviceInfo cddevice = GetCDDevice(drive);
            if (cddevice != null)
            {
                cddevice.RefreshDiscInfo();
                OnPropertyChanged("CurrentDrive");
            }
        }

        /// <summary>
        /// Returns the first entry whose DriveName equals the string exactly, or null. Callers
        /// strip the colon before calling. Errors are logged and rethrown.
        /// </summary>
        CDDeviceInfo GetCDDevice(string drive)
        {
            CDDeviceInfo ret = null;

            try
            {
                foreach (CDDeviceInfo cdinfo in DriveList)
                {
                    if (cdinfo.DriveName.Equals(drive))
                    {
                        ret = cdinfo;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                WriteError(e);
                throw e;
            }

            return ret;
        }

        /// <summary>
        /// Same exact-match search as GetCDDevice, but it returns the entry's SDK drive, or null.
        /// </summary>
        RocketDivision.StarBurnX.IDrive GetDrive(string drive)
        {
            RocketDivision.StarBurnX.IDrive ret = null;

            try
            {
                foreach (CDDeviceInfo cdinfo in DriveList)
                {
                    if (cdinfo.DriveName.Equals(drive))
                    {
                        ret = cdinfo.Drive;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                WriteError(e);
                throw e;
            }

            return ret;
        }

        /// <summary>
        /// Needs a selected drive, because GetTrack reads it. The old list is cleared before being
        /// replaced, so views bound to the old collection empty as well.
        /// </summary>
        private void GetTrackList()
        {
            RippingAlbumInfo.List.Clear();
            RippingAlbumInfo.List = GetTrack();
            OBRARENLogger.Log(string.Format("[{0}/RippingAlbumInfo.List Count:{1:d}]", "GetTrackList()", RippingAlbumInfo.List.Count), 3);
            if (RippingAlbumInfo.List.Count > 0)
            {
                // Without an internet connection there is no lookup. The error box is shown and
                // State becomes AMGLoadFail, which offers the manual edit prompt instead.
                if (!Lasso.IsConnectedToInternet())
                {
                    string strNotConnected_Internet = Res.CDR_NotConnected_Internet;
                    WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView(), TypedMessagePanel.MessageType.Error, strNotConnected_Internet, Res.CDR_MainTitle, MessageBoxOption.Ok);
                    State = RippState.AMGLoadFail;
                    return;
                }

                // The lookup runs on a background thread so the dispatcher stays free while the
                // progress timer animates. As a background thread it does not keep the process
                // alive.
                Thread AMGThread = new Thread(new ThreadStart(GetAMGThread));
                AMGThread.IsBackground = true;
                AMGThread.Start();
                State = RippState.AMGLoading;
                StartTimer();

                return;
            }
            else if (MediumStateProperty == MediumStatus.Empty)
            {
                CurrentDrive.DiscState = DiscState.NoAudioCD;
                CurrentDrive.DriveVolumnName = "Not Audio CD";
            }
        }

        /// <summary>
        /// Progress here is driven by time, not by the lookup: one step every 20 ms reaches 100
        /// after about 2 seconds and then holds there until StopTimer. A new timer is created on
        /// each call. Toggling IsEnabled on the fresh timer sets it to true.
        /// </summary>
        private void StartTimer() 
        {
            ProgressValue = 0;
            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 20);
            _timer.Tick += new System.EventHandler(_timer_Tick);
            _timer.IsEnabled = !_timer.IsEnabled;
            _timer.Start();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            if(ProgressValue < ProgressMaxValue)
            {
                ProgressValue += 1;
            }
        }

        /// <summary>
        /// Jumps the bar to its maximum, then stops the timer and detaches the tick handler.
        /// </summary>
        private void StopTimer() 
        {
            ProgressValue = ProgressMaxValue;
            _timer.IsEnabled = false;
            _timer.Stop();
            _timer.Tick -= new System.EventHandler(_timer_Tick);
        }

        /// <summary>
        /// Runs on the background thread. The lookup fills RippingAlbumInfo for the selected drive.
        /// The pauses keep the bar visible: 1 s before it jumps to full and 100 ms before the
        /// result state.
        /// </summary>
        private void GetAMGThread()
        {
            bool _isFound = Lasso.GetAlbumInfoFromDB(RippingAlbumInfo, CurrentDrive, _ImageUriPrefix);
            Thread.Sleep(1000);
            StopTimer();
            Thread.Sleep(100);

            // A null Lasso._AMG gives DiscLoaded, which neither refreshes the summary nor prompts.
            // Otherwise the found flag chooses between success and the edit prompt.
            if (Lasso._AMG == null)
            {
                State = RippState.DiscLoaded;
            }
            else
            {
                if (_isFound)
                    State = RippState.AMGLoadSuccess;
                else
                    State = RippState.AMGLoadFail;
            }
        }

        /// <summary>
        /// Reads the track list of the selected drive into a new collection. The drive is opened by
        /// the first character of its SDK letter. Tracks are read only if the disc is ready and the
        /// refresh succeeds, and the drive is closed only if it was opened. An empty collection
        /// comes back when none of this succeeds.
        /// </summary>
        public ObservableCollection<RippingItem> GetTrack()
        {
            ObservableCollection<RippingItem> _items = new ObservableCollection<RippingItem>();

            if (CurrentDrive.Drive != null && cdDrive.Open(CurrentDrive.Drive.DriveInfo.Letter[0]))
            {
                if (cdDrive.IsCDReady() && cdDrive.Refresh())
                {
                    /* 트랙 목록을 읽어들인다. */
                    int numTracks = cdDrive.GetNumTracks();
                    // Track numbers run from 1 to the count inclusive. Data tracks are skipped, so
                    // TrackNumber can have gaps.
                    for (int i = 1; i <= numTracks; i++)
                    {
                        if (cdDrive.IsAudioTrack(i))
                        {
                            RippingItem item = new RippingItem();
                            item.TrackNumber = i;
                            item.Title = string.Format("Track {0:d}", i);
                            item.Artist = "알 수 없음";
                            item.Size = (int)cdDrive.TrackSize(i);
                            // Integer seconds: a track of 52,920,000 bytes divided by 2352 gives
                            // 22,500 sectors, and dividing by 75 gives 300 seconds, which is
                            // formatted as " 05:00 ". The fraction of a second is dropped.
                            item.RealRunningSeconds = item.Size / (CB_CDDASECTOR - CB_QSUBCHANNEL) / AUDIO_SEC_PER_TRACK;
                            item.FormattedRunningtime = FormatDurationTime(item.RealRunningSeconds);
                            item.IsChecked = true;
                            // Track numbers are padded to two digits, so track 3 on drive E gives
                            // "E:\Track03.cda".
                            item.PathOnCDTrack = string.Format("{0:s}:\\Track{1:d2}.cda", CurrentDrive.Drive.DriveInfo.Letter[0], i);
                            FileInfo _finfo = new FileInfo(item.PathOnCDTrack);

                            _items.Add(item);
                        }
                    }
                }
                cdDrive.Close();
            }
            // The summary is computed from the new items before the caller assigns them to the
            // album. An empty result sets count and time to zero.
            RefreshAlbumInfo(_items);

            return _items;
        }


        /// <summary>
        /// Removes each of / \ ? : * &lt; &gt; | and " from the text and reports through isValid
        /// whether any were found. For example, "AC/DC" returns "ACDC" with isValid false. isValid
        /// is overwritten on every call. The input must not be null.
        /// </summary>
        internal String CheckillegalCharacter(String strSource, ref bool isValid)
        {
            bool retValid = true;
            String strReturn = null;

            if (strSource.Contains("/") ||
                strSource.Contains("\\") ||
                strSource.Contains("?") ||
                strSource.Contains(":") ||
                strSource.Contains("*") ||
                strSource.Contains("<") ||
                strSource.Contains(">") ||
                strSource.Contains("|") ||
                strSource.Contains("\"")
                )
            {
                retValid = false;

                strSource = strSource.Replace("/", "");
                strSource = strSource.Replace("\\", "");
                strSource = strSource.Replace("?", "");
                strSource = strSource.Replace("*", "");
                strSource = strSource.Replace(":", "");
                strSource = strSource.Replace(">", "");
                strSource = strSource.Replace("<", "");
                strSource = strSource.Replace("|", "");
                strSource = strSource.Replace("\"", "");

                strReturn = strSource;
            }
            else
            {
                strReturn = strSource;
            }

            isValid = retValid;

            return strReturn;
        }

        /// <summary>
        /// Formats seconds with a space on each side. Zero or less gives " 00:00 ". Under a minute,
        /// the seconds are appended after "00:", for example 45 gives " 00:45 ". Under an hour, 125
        /// gives " 02:05 ". Above that, 3725 gives hour 1, minute (3725 - 3600) / 60 = 2 and second
        /// 5, which is " 01:02:05 ".
        /// </summary>
        String FormatDurationTime(long pSeconds)
        {
            if (pSeconds <= 0)
            {
                return " 00:00 ";
            }
            long sec, min, hour;
            if (pSeconds < 60)
            {
                return " 00:" + pSeconds + " ";
            }
            else if (pSeconds < 60 * 60)
            {
                min = pSeconds / 60;
                sec = pSeconds - (min * 60);
                return string.Format(" {0:00}:{1:00} ", min, sec);
            }
            long temp = 0;
            hour = pSeconds / 60 / 60;
            temp += hour * 60 * 60;
            min = (pSeconds - temp) / 60;
            temp += min * 60;
            sec = pSeconds - temp;

            return string.Format(" {0:00}:{1:00}:{2:00} ", hour, min, sec);
        }

        /// <summary>
        /// Returns only the piece to append, not the joined string. The delimiter is placed before
        /// every piece except the first. For example, preStr "Artist", item "01" and delimiter " -
        /// " return " - 01".
        /// </summary>
        String MakeString(string preStr, string item, string delimiter)
        {
            if (preStr.Equals(""))
            {
                return string.Format("{0:s}", item);
            }
            else
            {
                return string.Format("{0}{1:s}", delimiter, item);
            }
        }

        /// <summary>
        /// Starts the rip of the checked tracks. With none checked it returns at once. A new
        /// progress panel is built for each rip and bound to this view model and the main view.
        /// </summary>
        private void StartGrab()
        {
            if (_rippingItemsReal.Count < 1)
            {
                return;
            }

            if (_rippingProgress != null) _rippingProgress = null;
            _rippingProgress = new ProcessingRipping();
            _rippingProgress.ViewModel = this;
            _rippingProgress._MainWindow = CDRipWidget.GetMainView();

            audioGrabber.m_currentDrive = CurrentDrive.Drive as Drive;

            // WAV and MP3HD go through the grabber. The encoding is set before Grab, which is
            // given CurrentDestinationPath. Other formats only queue their target names on the
            // progress panel and hand _saveFullFolder to CDRipWrapper.
            if (_musicType.Equals(MusicType.WAV) ||
                _musicType.Equals(MusicType.MP3HD))
            {
                audioGrabber.SetEncodingSetting(_musicType, _musicQuality);
                audioGrabber.Grab(_rippingItemsReal, CurrentDestinationPath);
            }
            else
            {
                foreach (RippingItem item in _rippingItemsReal)
                {
                    _rippingProgress._targetNames.Add(item._reNamed);
                }

                CDRipWrapper.CDRip_SetTargetPath(_saveFullFolder);
            }

            // Records the letter being ripped in the shared device manager. BeginRipping
            // separately checks the manager's burning drive against the selection.
            CDDeviceManager.CurrentRippingDrive = CurrentDrive.Drive.DriveInfo.Letter;

            {
                // The progress panel is shown in a sub-frame, and the panel keeps a reference to
                // its frame.
                MessageBoxFrame frame = new MessageBoxFrame(_rippingProgress, Res.CDR_TT_RIPPING);
                _rippingProgress.SubFrameInstance = frame;
                WidgetEventAgent.PopupSubFrame(CDRipWidget.GetMainView(), frame, true);
            }
        }

        /// <summary>
        /// CANCEL is set first so that errors raised by the cancellation reach ExceptionEvent
        /// already silenced. Every type other than WAV is stopped through the progress panel, and
        /// WAV through the grabber.
        /// </summary>
        public void StopGrab()
        {
            _ripStatus = RippStatus.CANCEL;

            if (_musicType != MusicType.WAV)
            {
                if (_rippingProgress != null)
                    _rippingProgress.StopBassRipping();
            }
            else
            {
                audioGrabber.CancelGrab();
            }
        }

        /// <summary>
        /// Builds base\artist\album\ from the first track of the whole album list, not the first
        /// checked one. It needs a positive Count and a non-empty artist and album; otherwise it
        /// returns false with no message. Forbidden characters are removed from both names first.
        /// Any folder error is logged, shown as an access failure, and gives false.
        /// </summary>
        private bool CreateRippingSubFolder()
        {
            bool retValue = false;
            if (Count > 0)
            {
                RippingItem item = RippingAlbumInfo.List[0];

                if (item.Artist != "" && item.AlbumTitle != "")
                {
                    bool isValid = true;
                    string artistName = CheckillegalCharacter(item.Artist, ref isValid);
                    string albumName = CheckillegalCharacter(item.AlbumTitle, ref isValid);
                    string folderName = "";

                    // The separator is added only when the base path lacks one: "D:\Music\" and
                    // "D:\Music" both give "D:\Music\ACDC\Album\".
                    if (_currentDestinationPath.EndsWith(@"\"))
                    {
                        folderName = _currentDestinationPath + artistName + @"\" + albumName + @"\";
                    }
                    else
                    {
                        folderName = _currentDestinationPath + @"\" + artistName + @"\" + albumName + @"\";
                    }

                    _saveFullFolder = folderName;
                    try
                    {
                        // CreateDirectory also creates missing parent folders and succeeds when
                        // the folder already exists.
                        DirectoryInfo info = Directory.CreateDirectory(_saveFullFolder);
                        retValue = true;
                    }
                    catch (UnauthorizedAccessException e)
                    {
                        WriteError(e);
                        WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CMN_FileAuthorizeFail, Res.CDR_MainTitle, MessageBoxOption.Ok);
                    }
                    catch (Exception e)
                    {
                        WriteError(e);
                        WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CMN_FileAuthorizeFail, Res.CDR_MainTitle, MessageBoxOption.Ok);
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Checks each checked track's full target path against 260 - 60 = 200 characters. Each
        /// name that is too long is added to files followed by a comma, for example "x.mp3,y.mp3,".
        /// An exception is logged, and the result and list gathered up to that point are returned.
        /// </summary>
        private bool ValidateSelectedFilesName(out string files)
        {
            bool retValue = true;
            string strFiles = "";

            try
            {
                // The checked set is rebuilt here as well, so the names are checked against the
                // current checkboxes.
                SetChoices();

                foreach (RippingItem item in _rippingItemsReal)
                {
                    string targetName = item._reNamed;
                    string fullFileName = _saveFullFolder + targetName;
                    item._reNamed = targetName;

                    if (fullFileName.Length > 260 - 60)
                    {
                        strFiles += targetName + ",";
                        retValue = false;
                    }
                }
                files = strFiles;
                return retValue;
            }
            catch (PathTooLongException e)
            {
                WriteError(e);
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
            files = strFiles;
            return retValue;
        }

        /// <summary>
        /// Gives each checked track its base file name from the configured name parts. It must
        /// follow SetChoices, since it reads _rippingItemsReal.
        /// </summary>
        private void MakeFileName()
        {
            foreach (RippingItem ritem in _rippingItemsReal)
            {
                ritem._reNamed = FormatRippingName(ritem);
            }
        }

        /// <summary>
        /// Asks at most once whether to overwrite, then sets each track's final name through
        /// CheckTrackName, with reNameSeed reset to 0 for each track. An overlong path gives false
        /// silently. An invalid path raises ArgumentException, which IsExistFile rethrows, and
        /// gives false with a warning.
        /// </summary>
        private bool IsDiscSameName()
        {
            bool ret = false;
            IsReName = false;

            try
            {
                IsReName = IsExistFile();
                foreach (RippingItem ritem in _rippingItemsReal)
                {
                    reNameSeed = 0;
                    ritem._reNamed = CheckTrackName(Res.CDR_RENAME_FORMAT, -1, ritem._reNamed);
                }

                ret = true;
            }
            catch (PathTooLongException e)
            {
                WriteError(e);
            }
            catch (ArgumentException e)
            {
                WriteError(e);
                WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView(), TypedMessagePanel.MessageType.Warning, Res.CDR_MSG_WRONG_FILENAME, Res.CDR_MainTitle, MessageBoxOption.Ok);
            }

            return ret;
        }

        /// <summary>
        /// Recursive search for a usable name. With renaming active (IsReName, or any index other
        /// than -1) the candidate is prefix + index + delimiter + name, and an index of -1 adds no
        /// number. A free candidate is returned. An existing file that is read-only, or that
        /// collides while renaming, moves on to the next reNameSeed value. An existing writable
        /// file with renaming off keeps the plain name, to be overwritten.
        /// </summary>
        private string CheckTrackName(string _preName, int idx, string _name)
        {
            string _reName = _name;
            string tmpName = string.Empty;
            bool isRenamed = IsReName || idx != -1;

            if (isRenamed)
            {
                tmpName = string.Format("{0}{1}{2}{3}", _preName, (idx == -1) ? string.Empty : idx.ToString(), config.CurrentDelimiterItem.Value, _name);
            }
            else
            {
                tmpName = _name;
            }

            FileInfo file = new FileInfo(_saveFullFolder + tmpName);
            if (file.Exists)
            {
                if (file.IsReadOnly)
                {
                    // The seed is post-incremented, so the first retry uses 0 and later ones 1, 2
                    // and so on. With prefix P, delimiter "_" and name "01.mp3", the tries are
                    // "P_01.mp3", "P0_01.mp3", "P1_01.mp3" and onward. The original name is passed
                    // down each time, so prefixes do not pile up.
                    _reName = CheckTrackName(_preName, reNameSeed++, _reName);
                }
                else if (isRenamed)
                {
                    _reName = _reName = CheckTrackName(_preName, reNameSeed++, _reName);
                }
                else
                {
                    _reName = _name;
                }
            }
            else
            {
                _reName = tmpName;
            }

            return _reName;
        }

        /// <summary>
        /// Scans the checked tracks for the first target file that already exists, shows one
        /// overwrite question, and stops scanning whatever the answer. The result is true only for
        /// No, which makes CheckTrackName rename every track. A long-path or other error is logged
        /// and gives false. ArgumentException is rethrown to IsDiscSameName.
        /// </summary>
        private bool IsExistFile()
        {
            bool ret = false;
            string tmpName = string.Empty;
            try
            {
                foreach (RippingItem ritem in _rippingItemsReal)
                {
                    tmpName = _saveFullFolder + ritem._reNamed;
                    FileInfo file = new FileInfo(_saveFullFolder + ritem._reNamed);
                    if (file.Exists)
                    {
                        MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(
                                    this, Res.CDR_MSG_OVERWRITE, Res.CDR_MainTitle, MessageBoxOption.YesNo);

                        if (result != MessageBoxResult.No)
                            break;
                        else
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }
            catch (PathTooLongException e)
            {
                WriteError(e);
            }
            catch (ArgumentException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                WriteError(e);
            }

            return ret;
        }

        /// <summary>
        /// Rebuilds the checked subset in album order. It does not update Count, which only
        /// RefreshAlbumInfo computes.
        /// </summary>
        private void SetChoices()
        {
            _rippingItemsReal.Clear();
            foreach (RippingItem _item in RippingAlbumInfo.List)
            {
                if (_item.IsChecked)
                {
                    _rippingItemsReal.Add(_item);
                }
            }
        }

        public void SetDestination(string strPath)
        {
            bool isExist = false;
            // Destinations are compared as exact strings. A path that is already known is not
            // created again but becomes the current path.
            foreach (string path in DestinationList)
            {
                if (strPath == path)
                {
                    isExist = true;
                    CurrentDestinationPath = strPath;
                    break;
                }
            }

            if (!isExist)
            {
                // A new path is created on disk before it is added. If access is denied, an error
                // is shown; on any other failure it returns silently. In both cases the path is
                // not added and CurrentDestinationPath keeps its old value.
                try
                {
                    Directory.CreateDirectory(strPath);
                }
                catch (UnauthorizedAccessException)
                {
                    WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView()
                        , TypedMessagePanel.MessageType.Error
                        , Res.CMN_FileAuthorizeFail
                        , Res.CDR_MainTitle
                        , MessageBoxOption.Ok);
                    return;
                }
                catch (Exception)
                {
                    return;
                }

                DestinationList.Add(strPath);
                CurrentDestinationPath = strPath;
            }
        }

        /// <summary>
        /// Counts the checked tracks of the current album and adds up their seconds, then announces
        /// SelectedText. For example, checked tracks of 300 and 125 seconds give 2 tracks and "
        /// 07:05 ".
        /// </summary>
        public void RefreshAlbumInfo()
        {
            count = 0;
            runningTime = 0;
            foreach (RippingItem item in _rippingAlbum.List)
            {
                if (item.IsChecked)
                {
                    runningTime += item.RealRunningSeconds;
                    count++;
                }
            }
            OnPropertyChanged("SelectedText");
        }

        /// <summary>
        /// Same calculation over a given collection. GetTrack uses it before its new list is
        /// assigned to the album.
        /// </summary>
        public void RefreshAlbumInfo(ObservableCollection<RippingItem> _rippingItems)
        {
            count = 0;
            runningTime = 0;
            foreach (RippingItem item in _rippingItems)
            {
                if (item.IsChecked)
                {
                    runningTime += item.RealRunningSeconds;
                    count++;
                }
            }
            OnPropertyChanged("SelectedText");
        }

        /// <summary>
        /// Joins the checked name parts in the order of config.FileNameTypeList. Each entry is
        /// recognised by comparing its display name to a resource string, and the delimiter is
        /// placed between parts. Text parts are skipped when empty and have forbidden characters
        /// removed. For example, Track No then Title checked, delimiter "-", track 3 "Intro" as MP3
        /// gives "3-Intro.mp3". With nothing checked, only the extension is left.
        /// </summary>
        public string FormatRippingName(RippingItem item)
        {
            string fileName = string.Empty;
            bool isValid = true;
            foreach (FileNameTypeItem typeItem in config.FileNameTypeList)
            {
                if (typeItem.DisplayName.Equals(Res.CMN_Artist) && typeItem.IsChecked && !string.IsNullOrEmpty(item.Artist))
                {
                    fileName += MakeString(fileName, CheckillegalCharacter(item.Artist.ToString(), ref isValid), config.CurrentDelimiterItem.Value);
                }
                if (typeItem.DisplayName.Equals(Res.CMN_TrackNo) && typeItem.IsChecked)
                {
                    // The track number is not zero-padded, so track 3 yields "3", not "03".
                    fileName += MakeString(fileName, item.TrackNumber.ToString(), config.CurrentDelimiterItem.Value);
                }
                if (typeItem.DisplayName.Equals(Res.CMN_Album) && typeItem.IsChecked && !string.IsNullOrEmpty(item.AlbumTitle))
                {
                    fileName += MakeString(fileName, CheckillegalCharacter(item.AlbumTitle.ToString(), ref isValid), config.CurrentDelimiterItem.Value);
                }
                if (typeItem.DisplayName.Equals(Res.CMN_Title) && typeItem.IsChecked && !string.IsNullOrEmpty(item.Title))
                {
                    fileName += MakeString(fileName, CheckillegalCharacter(item.Title.ToString(), ref isValid), config.CurrentDelimiterItem.Value);
                }
                if (typeItem.DisplayName.Equals(Res.CMN_Genre) && typeItem.IsChecked && !string.IsNullOrEmpty(item.Genre))
                {
                    fileName += MakeString(fileName, CheckillegalCharacter(item.Genre.ToString(), ref isValid), config.CurrentDelimiterItem.Value);
                }
                if (typeItem.DisplayName.Equals(Res.CMN_Bitrate) && typeItem.IsChecked)
                {
                    fileName += MakeString(fileName, GetBitrate(config.CurrentRippingTypeItem), config.CurrentDelimiterItem.Value);
                }
            }
            return fileName + GetAudioFormat();
        }

        /// <summary>
        /// Any format whose display name contains "WAV" reports 1411.2K, the bit rate of 44.1 kHz
        /// 16-bit stereo audio. Other formats map their quality level. An unlisted quality yields
        /// an empty string, yet FormatRippingName still adds a delimiter before it.
        /// </summary>
        public string GetBitrate(RippingTypeItem _musicItem)
        {
            string bitrate = string.Empty;
            if (_musicItem.DisplayName.Contains("WAV"))
            {
                bitrate = "1411.2K";
            }
            else
            {
                switch (_musicItem.Quality)
                {
                    case MusicQuality.LOW:
                        bitrate = "128K";
                        break;
                    case MusicQuality.NORMAL:
                        bitrate = "192K";
                        break;
                    case MusicQuality.HIGH1:
                        bitrate = "256K";
                        break;
                    case MusicQuality.HIGH2:
                        bitrate = "320K";
                        break;
                    default:
                        break;
                }
            }
            return bitrate;
        }

        /// <summary>
        /// MP3HD also gets ".wav". A type not listed gives no extension at all.
        /// </summary>
        public string GetAudioFormat()
        {
            string extension = string.Empty;
            switch (_musicType)
            {
                case MusicType.MP3:
                    extension = ".mp3";
                    break;
                case MusicType.AAC:
                    extension = ".aac";
                    break;
                case MusicType.OGG:
                    extension = ".ogg";
                    break;
                case MusicType.WAV:
                    extension = ".wav";
                    break;
                case MusicType.WMA:
                    extension = ".wma";
                    break;
                case MusicType.MP3HD:
                    extension = ".wav";
                    break;
            }
            return extension;
        }

        /// <summary>
        /// Adds a ripped music file to the content manager's database. When registering is disabled
        /// it does nothing and returns true. Any failure is logged and rethrown.
        /// </summary>
        public bool RegisterMusicForContentsManager(string filePath, EMediaType contentsType)
        {
            if (!IsRegistContentManager)
                return true;

            bool ret = true;

            try
            {
                EMediaType fileType = FileFormat.Instance.RetrieveFileMediaType(filePath);
                // The category is the top byte of the media type. Masking with 0xFF000000 clears
                // the lower bits, which hold the specific format.
                EMediaType category = (EMediaType)unchecked((int)((long)fileType & 0xFF000000L));

                // A requested type other than None must match the file's category; otherwise the
                // method returns false before anything is registered.
                if (contentsType != EMediaType.None && category != contentsType)
                    return false;

                MediaFileManager manager = new MediaFileManager();
                if (category == EMediaType.Music)
                {
                    MusicInfo musicInfo = new MusicInfo(filePath);
                    if (manager.GetMusicInfo(ref musicInfo))
                    {
                        DBManager.Instance.AddMusic(musicInfo, true);
                        // A failed table update is only logged. The method still returns true for
                        // a music file.
                        if (DBManager.Instance.UpdateTable(DBManager._tableEnum.TableMusic))
                            WriteLog(string.Format("Success Regist Contents manager.[File:{0}]", filePath));
                        else
                            WriteLog(string.Format("Failed Regist Contents manager.[File:{0}]", filePath));
                    }
                }
                else
                {
                    ret = false;
                }
            }
            catch (Exception e)
            {
                WriteError(e);
                throw e;
            }

            return ret;
        }

        /// <summary>
        /// Asks the content manager to refresh. Any exception is swallowed, so a missing listener
        /// does not stop the caller.
        /// </summary>
        public void SendWidgetEventToContentManager()
        {
            try
            {
                WidgetEventArgs args = new WidgetEventArgs();
                args.Destination = WidgetEventDestination.CONTENTSMANAGER;
                args.EventName = WidgetEventName.CONTENTSMANAGER_REFRESH;
                WidgetEventAgent.CallEvent(this, args);
                WriteLog("Success Contents manager WidgetEvnet.");
            }
            catch
            {
            }
        }

        #endregion

        #region PopupMenu

        /// <summary>
        /// Steps run in order and any failure stops the rip with a message. First come a busy-drive
        /// check and the count of checked tracks, then the target folder, which also becomes the
        /// process's current directory. Then come name building, a length check and collision
        /// renaming, and finally StartGrab. A drive must be selected. Count reflects the last
        /// RefreshAlbumInfo, not the SetChoices call just before it.
        /// </summary>
        private void BeginRipping()
        {
            if (CDDeviceManager.CurrentBurnningDrive == CurrentDrive.Drive.DriveInfo.Letter)
            {
                WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView()
                    , TypedMessagePanel.MessageType.Warning
                    , Res.CMN_DeviceInUse
                    , Res.CDR_MainTitle
                    , MessageBoxOption.Ok);
                return;
            }

            SetChoices();
            if (Count == 0)
            {
                WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView(), TypedMessagePanel.MessageType.Error, Res.CDR_MSG_SELECTEITEM
                    , Res.CDR_MainTitle
                    , MessageBoxOption.Ok);
                return;
            }

            if (!CreateRippingSubFolder())
            {
                return;
            }

            if (_currentDestinationPath != "")
            {
                try
                {
                    Directory.SetCurrentDirectory(_saveFullFolder);
                }
                catch
                {
                    WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView()
                        , TypedMessagePanel.MessageType.Error
                            , Res.CMN_FileAuthorizeFail
                            , Res.CDR_MainTitle
                            , MessageBoxOption.Ok);

                        return;
                }
            }

            MakeFileName();

            string files;
            if (!ValidateSelectedFilesName(out files))
            {
                // The message shows up to the first 20 characters of the comma-separated list,
                // then "....", then the three characters before its trailing comma.
                string invalidFiles = 
                    string.Format(Res.CDR_MSG_NAMEFULL,string.Format(
                    "{0}....{1}",
                    files.Substring(0, Math.Min(20, files.Length)),
                    files.Substring(files.Length - 4, 3)));

                WidgetEventAgent.MessageBoxPopup(
                    CDRipWidget.GetMainView(), 
                    TypedMessagePanel.MessageType.Error, 
                    invalidFiles
                    , Res.CDR_MainTitle
                    , MessageBoxOption.Ok);
                return;
            }

            if (!IsDiscSameName())
            {
                return;
            }

            try
            {
                StartGrab();
            }
            catch (Exception e)
            {
                WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView()
                    , TypedMessagePanel.MessageType.Error
                    , Res.CDR_MSG_NAMEFULL
                    , Res.CDR_MainTitle
                    , MessageBoxOption.Ok);
                WriteError(e); 
                return;
            }
        }

        private void CancelRipping()
        {
            StopGrab();
        }

        private void PopupConfig()
        {
            // The settings dialog edits a clone. Its sample is the first track, or none while the
            // track list is empty.
            RippingSetting setting = new RippingSetting(
                CDRipWidget.GetMainView(),
                this,
                Config.Clone() as RippingConfiguration,
                RippingAlbumInfo.List.FirstOrDefault());

            // The dialog is hosted in a sub-frame that it keeps a reference to.
            MessageBoxFrame frame = new MessageBoxFrame(setting, Res.CDR_TT_SETTING_1);
            setting.SubFrameInstance = frame;

            WidgetEventAgent.PopupSubFrame(CDRipWidget.GetMainView(), frame, true); 
        }

        /// <summary>
        /// Lets the user pick a new destination, starting from the current path plus the default
        /// subpath. Folders on a drive letter reported by a connected device are refused.
        /// </summary>
        private void SavePath()
        {
            ShFolderBrowserDialog dialog = new ShFolderBrowserDialog();
            dialog.Init("", CurrentDestinationPath + m_defaultPath);
            if (dialog.ShowDialog())
            {
                string strFolder = dialog.SelectedPath;
                if (IsDeviceFileFolder(strFolder))
                {
                    // 단말 내부 메모리는 사용할 수 없습니다.
                    WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView()
                    , TypedMessagePanel.MessageType.Error
                    , Res.CDR_MSG_DEVICEPATH
                    , Res.CDR_MainTitle
                    , MessageBoxOption.Ok);

                    return;
                }

                try
                {
                    // A trailing backslash is added when missing, because SetDestination compares
                    // exact strings and CreateRippingSubFolder expects one. Picking "D:\Music"
                    // twice then matches the same "D:\Music\" entry.
                    if (strFolder.EndsWith(@"\"))
                    {
                        SetDestination(strFolder);
                    }
                    else
                    {
                        SetDestination(strFolder + @"\");
                    }
                }
                catch(Exception e)
                {
                    WriteError(e);
                    WidgetEventAgent.MessageBoxPopup(CDRipWidget.GetMainView()
                        , TypedMessagePanel.MessageType.Error
                        , Res.CDR_MSG_DEVICEPATH
                        , Res.CDR_MainTitle
                        , MessageBoxOption.Ok);
                }
            }
        }

        /// <summary>
        /// The album dialog edits the current album for the selected drive. Its changes are copied
        /// back through RippingAlbum.Update only when the frame reports OK after PopupSubFrame
        /// returns.
        /// </summary>
        private void PopupEditAlbumWindow()
        {
            AlbumInfo albumInfo = new AlbumInfo(RippingAlbumInfo, CurrentDrive, _ImageUriPrefix);
            MessageBoxFrame frame = new MessageBoxFrame(albumInfo, Res.CDR_Album_MoreInfo);
            albumInfo.SubFrameInstance = frame;
            WidgetEventAgent.PopupSubFrame(CDRipWidget.GetMainView(), frame, true); 
            if (frame.ReturnMessageBoxResult == MessageBoxResult.OK)
            {
                RippingAlbumInfo.Update(albumInfo.ViewModel.AlbumInfo);
            }
        }

        /// <summary>
        /// Compares the upper-cased first character of the path, so "f:\Music" tests "F". It
        /// returns true when that letter appears anywhere in any connection's ENTIREDRIVE property.
        /// </summary>
        private bool IsDeviceFileFolder(string strPath)
        {
            string driveLetter = strPath.Substring(0, 1).ToUpper();
            bool ret = false;

            IDeviceManagement deviceManagement = ServiceManager.Resolve<IDeviceManagement>();
            foreach (IDevice device in deviceManagement.DeviceList)
            {
                foreach (IDeviceConnection connection in device.DeviceConnectionList)
                {
                    string entireDrive = connection.GetDeviceDBProperty("ENTIREDRIVE");
                    if (entireDrive.Contains(driveLetter))
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Posted to the dispatcher because State, which calls this method, can be set from
        /// GetAMGThread's background thread. If the user agrees, the entered data is applied
        /// through UpdateAlbumInfo on OK.
        /// </summary>
        private void PopupDiscInfoUserEditWindow()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(
                            CDRipWidget.GetMainView(), TypedMessagePanel.MessageType.ConfirmationYesNo, Res.CDR_MSG_NOAMGINFO
                            , Res.CDR_MainTitle, MessageBoxOption.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    ModifyAlbumInfo albumInfo = new ModifyAlbumInfo(RippingAlbumInfo);
                    MessageBoxFrame frame = new MessageBoxFrame(albumInfo, Res.CDB_NOTICE_TITLE);
                    WidgetEventAgent.PopupSubFrame(CDRipWidget.GetMainView(), frame, true);
                    if (frame.ReturnMessageBoxResult == MessageBoxResult.OK)
                    {
                        UpdateAlbumInfo(albumInfo.ViewModel.AlbumInfo);
                    }

                }
            }));
        }
        /// <summary>
        /// Copies the album-level fields, then each edited track's title and artist, matched by
        /// TrackNumber. Edited tracks with no matching number are ignored, and other track fields
        /// stay as they were.
        /// </summary>
        public void UpdateAlbumInfo(RippingAlbum album)
        {
            RippingAlbumInfo.Artist = album.Artist;
            RippingAlbumInfo.AlbumTitle = album.AlbumTitle;
            RippingAlbumInfo.IssueDate = album.IssueDate;
            RippingAlbumInfo.CDNumber = album.CDNumber;
            RippingAlbumInfo.TotalDiscNumber = album.TotalDiscNumber;
            RippingAlbumInfo.Description = album.Description;
            RippingAlbumInfo.Genre = album.Genre;

            foreach (RippingItem item in album.List)
            {
                UpdateRippingItem(item);
            }
        }
        public void UpdateRippingItem(RippingItem item)
        {
            foreach(RippingItem getItem in RippingAlbumInfo.List)
            {
                if (item.TrackNumber == getItem.TrackNumber)
                {
                    getItem.Title = item.Title;
                    getItem.Artist = item.Artist;
                }
            }
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Logs the exception's message and stack trace through WriteLog.
        /// </summary>
        internal void WriteError(Exception e)
        {
            WriteLog(string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace));
        }

        /// <summary>
        /// Sends the line to the Trace listeners with a timestamp and a "CD Ripping" tag.
        /// </summary>
        internal void WriteLog(string msg)
        {
            Trace.WriteLine(String.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "CD Ripping", msg));
        }

        #endregion
    }
}
