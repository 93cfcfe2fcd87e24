/*
 * Wraps one AllShare renderer as a bindable view-model behind IAllShareDevice, with its name, ID
 * and icon read lazily from the device and then cached. Playback commands go straight to the
 * device when it is an AVPlayer; the player answers later through the event handlers wired in the
 * constructors, and those handlers update the cached play state, position and seek flag. The
 * PlayState and CurrentTime getters send fresh requests but return the cached values, so they lag
 * behind by one callback. Metadata for outgoing media builds up in one shared content builder, and
 * state changes go to the owner's callback until Dispose clears it.
 */
using System;
using com.elrotor.pc.allshare.media;
using com.elrotor.pc.allshare;
using System.Diagnostics;
using System.Threading;
using Kies.MVVM;
using Kies.Interface.AllShare;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
using Kies.Locale.Resources;
using System.ServiceProcess;


namespace Kies.Common.AllShare
{
    /// <summary>
    /// View-model for one AllShare player; a null Device makes it a dummy entry standing for the
    /// local PC, on which every playback command returns early or reports STOPPED.
    /// </summary>
    public class AllShareDevice : ViewModelBase, IAllShareDevice, IDisposable
    {
        /// <summary>
        /// Owner's callback, stored only when the device is an AVPlayer; DeviceChanged raises it
        /// with this object and the new state.
        /// </summary>
        private event OnStateChangedEvent _stateChanged;
        /// <summary>
        /// One builder shared by SetMusicMetaData, PlayMedia and PlayNSeek, so any field not set
        /// again keeps the value from an earlier call.
        /// </summary>
        Content.LocalContentBuilder contentsbuilder = new Content.LocalContentBuilder();
        bool _isDummy = false;
        public bool IsDummy { get { return _isDummy; } }

        /// <summary>
        /// Content most recently sent to the player; each PlayMedia or PlayNSeek call replaces it.
        /// </summary>
        Content _playToContent = null;
        string _currentMediaPath = string.Empty;
        bool _isSelected = false;

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        public string CurrentMediaPath
        {
            get { return _currentMediaPath; }
        }

        private string _iconPath;

        public string IconPath
        {
            get
            {
                // This reads the backing field, not ModelName, so it sees only a name set by the
                // four-argument constructor or cached by an earlier ModelName read. The
                // research-device label skips the default icons, and the result is then whatever
                // was assigned, possibly null.
                if (string.IsNullOrEmpty(_iconPath) && _modelName != Res.MNU_ResearchDevice )
                {
                    if (IsDummy)
                        return "pack://application:,,,/Kies.Theme;Component/Images/Common/play_to_default_icon_PC.png";
                    else
                        return "pack://application:,,,/Kies.Theme;Component/Images/Common/play_to_default_icon_unknown.png";
                }
                return _iconPath;
            }
            set { _iconPath = value; }
        }

        private Image _iconImg;
        public Image IconImg
        {
            get
            {
                if (_iconImg == null && Icon != null)
                {
                    // Built only when Icon is non-null, reusing that bitmap; the Image is then
                    // cached for later reads.
                    _iconImg = new Image() { Source = Icon };
                }
                return _iconImg;
            }
        }

        private BitmapImage _icon;
        public BitmapImage Icon
        {
            get
            {
                // The four-argument constructor can preset _icon, and then IconPath is never read.
                // If IconPath is empty, Icon stays null and so does IconImg.
                if (_icon == null && !string.IsNullOrEmpty(IconPath))
                {
                    _icon = new BitmapImage(new Uri(IconPath));
                }
                return _icon;
            }
        }


        private Device _device = null;

        private string _deviceID;
        public string DeviceID
        {
            get
            {
                if (string.IsNullOrEmpty(_deviceID) && _device != null)
                {
                    _deviceID = _device.getID();
                }
                return _deviceID;
            }
        }

        private string _deviceName;
        public string DeviceName
        {
            get
            {
                if (string.IsNullOrEmpty(_deviceName) && _device != null)
                {
                    _deviceName = _device.getName();
                }
                return _deviceName;
            }
        }

        private string _modelName;
        public string ModelName
        {
            get
            {
                // The result is cached after the first read, so later changes to the device name
                // are not picked up.
                if (string.IsNullOrEmpty(_modelName))
                {
                    if (IsDummy)
                        _modelName = Res.MNU_PC;
                    else
                        _modelName = _device.getName();
                }
                return _modelName;
            }
        }
        public System.Uri OriginalIconUri
        {
            get
            {
                if (_device != null)
                {
                    // Takes the url of the first entry in the device's icon list.
                    return _device.getIconInfo()[0].url;
                }
                else
                {
                    return null;
                }
            }
        }

        AllShareState _playState = AllShareState.STOPPED;
        public AllShareState PlayState
        {
            get
            {
                // getPlayerState's return value is ignored: the call only asks the player for its
                // state, and _playState changes when DeviceChanged answers. A throwing request
                // forces STOPPED.
                if (_device is AVPlayer)
                {
                    try
                    {
                        (_device as AVPlayer).getPlayerState();
                    }
                    catch
                    {
                        _playState = AllShareState.STOPPED;
                    }
                    return _playState;
                }
                else
                {
                    return AllShareState.STOPPED;
                }
            }
        }

        public void RequestPlayState()
        {
            if (_device is AVPlayer)
            {
                (_device as AVPlayer).getPlayerState();
            }
        }

        TimeSpan _currentTime = TimeSpan.FromSeconds(0);
        public TimeSpan CurrentTime
        {
            get
            {
                // Both requests are fire-and-forget, and any exception is swallowed. The returned
                // time is whatever the position callback, SeekMedia, a stop response or a STOPPED
                // state change last stored.
                if (_device is AVPlayer)
                {
                    try
                    {
                        (_device as AVPlayer).getPlayPosition();
                        (_device as AVPlayer).getPlayerState();
                    }
                    catch { }
                    return _currentTime;
                }
                else
                {
                    return TimeSpan.FromSeconds(0);
                }
            }
        }

        public void RequestCurrentTime()
        {

        }

        /// <summary>
        /// A null device makes the entry a dummy. A non-null device that is not an AVPlayer is
        /// neither a dummy nor wired to events, and its callback is discarded.
        /// </summary>
        public AllShareDevice(Device device, OnStateChangedEvent stateChangedEvent)
        {
            _device = device;

            if (device == null)
                _isDummy = true;

            if (_device != null && _device is AVPlayer)
            {
                (_device as AVPlayer).DeviceChanged += new AVPlayer.EventListener(AllShareDevice_DeviceChanged);
                (_device as AVPlayer).GetPlayPositionResponseReceived += new AVPlayer.PositionResponseListener(AllShareDevice_GetPlayPositionResponseReceived);
                (_device as AVPlayer).PlayResponseReceived += new AVPlayer.PlayResponseListener(AllShareDevice_PlayResponseReceived);
                (_device as AVPlayer).StopResponseReceived += new AVPlayer.ResponseListener(AllShareDevice_StopResponseReceived);
                (_device as AVPlayer).PauseResponseReceived += new AVPlayer.ResponseListener(AllShareDevice_PauseResponseReceived);
                (_device as AVPlayer).SeekResponseReceived += new AVPlayer.PositionResponseListener(AllShareDevice_SeekResponseReceived);
                (_device as AVPlayer).ResumeResponseReceived += new AVPlayer.ResponseListener(AllShareDevice_ResumeResponseReceived);
                _stateChanged = stateChangedEvent;
            }
        }

        /// <summary>
        /// Sets the album date too, which the play methods never set, so the date stays in the
        /// shared builder for every later play until this is called again.
        /// </summary>
        public void SetMusicMetaData(AllShareMusicMetaData metadata)
        {
            contentsbuilder.setAlbumTitle(metadata.Title);
            contentsbuilder.setGenre(metadata.Genre);
            contentsbuilder.setAlbumArt(metadata.AlbumArtPath);
            contentsbuilder.setArtist(metadata.Artist);
            contentsbuilder.setDate(metadata.AlbumDate);
            contentsbuilder.setUserName(this.DeviceName);
        }




        /// <summary>
        /// Presets the model name and icon so the lazy getters return them instead of asking the
        /// device. Event wiring matches the other constructor.
        /// </summary>
        public AllShareDevice(Device device, OnStateChangedEvent stateChangedEvent, string modelName, BitmapImage iconImg)
        {
            _device = device;

            if (_device != null && _device is AVPlayer)
            {
                (_device as AVPlayer).DeviceChanged += new AVPlayer.EventListener(AllShareDevice_DeviceChanged);
                (_device as AVPlayer).GetPlayPositionResponseReceived += new AVPlayer.PositionResponseListener(AllShareDevice_GetPlayPositionResponseReceived);
                (_device as AVPlayer).PlayResponseReceived += new AVPlayer.PlayResponseListener(AllShareDevice_PlayResponseReceived);
                (_device as AVPlayer).StopResponseReceived += new AVPlayer.ResponseListener(AllShareDevice_StopResponseReceived);
                (_device as AVPlayer).PauseResponseReceived += new AVPlayer.ResponseListener(AllShareDevice_PauseResponseReceived);
                (_device as AVPlayer).SeekResponseReceived += new AVPlayer.PositionResponseListener(AllShareDevice_SeekResponseReceived);
                (_device as AVPlayer).ResumeResponseReceived += new AVPlayer.ResponseListener(AllShareDevice_ResumeResponseReceived);
                _stateChanged = stateChangedEvent;
            }

            this._modelName = modelName;
            this._icon = iconImg;
        }

        void AllShareDevice_ResumeResponseReceived(ERROR err)
        {

        }

        void AllShareDevice_PauseResponseReceived(ERROR err)
        {
            
        }
        #region IAllShareDevice Members

        /// <summary>
        /// A null metadata argument throws before anything is sent to the device.
        /// </summary>
        void IAllShareDevice.PlayMedia(string localPath, AllShareMusicMetaData metadata)
        {
            if (!(_device is AVPlayer))
                return;

            contentsbuilder.setAlbumArt(metadata.AlbumArtPath);
            contentsbuilder.setAlbumTitle(metadata.Title);
            contentsbuilder.setArtist(metadata.Artist);
            contentsbuilder.setGenre(metadata.Genre);
            contentsbuilder.setUserName(this.DeviceName);

            _playToContent = new Content(contentsbuilder);
            _playToContent.filepath = localPath;
            _playToContent.contentType = ContentType.LOCAL_CONTENT;
            // The player is stopped first, then the thread blocks for 500 ms before play is sent,
            // so this stalls its caller. CurrentMediaPath changes only when play reports SUCCESS.
            _playToContent.startingTime = 0;
            (_device as AVPlayer).stop();
            Thread.Sleep(500);
            ERROR ret = (_device as AVPlayer).play(_playToContent);
            if (ERROR.SUCCESS == ret)
            {
                _currentMediaPath = localPath;
            }
        }

        bool IAllShareDevice.StopMedia()
        {
            if (!(_device is AVPlayer))
                return false;
            AVPlayer player = _device as AVPlayer;
            player.stop();
            // Every PlayState read in the loop condition sends another getPlayerState request, and
            // the loop ends once DeviceChanged has stored STOPPED or PAUSED.
            int count = 0;
            while (PlayState != AllShareState.STOPPED && PlayState != AllShareState.PAUSED)
            {
                // Without a WPF application there is no dispatcher to pump, so the wait ends at
                // once.
                if (Application.Current == null)
                    break;
                // Each pass lets the UI dispatcher process pending work at ContextIdle and then
                // waits 300 ms on the calling thread; after 21 passes, about 6.3 s, the wait gives
                // up and still returns true.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
                    {
                        count++;
                    }));
                Thread.Sleep(300);
                if (count > 20)
                    break;
            }
            // Returns true whether or not the player actually reached STOPPED or PAUSED.
            return true;
        }

        bool IAllShareDevice.PauseMedia()
        {
            if (!(_device is AVPlayer))
                return false;
            AVPlayer player = _device as AVPlayer;
            // Only sends the command. The resulting state arrives later through DeviceChanged.
            player.pause();
            return true;
        }

        bool IAllShareDevice.ResumeMedia()
        {
            if (!(_device is AVPlayer))
                return false;
            AVPlayer player = _device as AVPlayer;
            // Only sends the command. The resulting state arrives later through DeviceChanged.
            player.resume();
            return true;
        }

        /// <summary>
        /// True between SeekMedia and the seek or stop response. While it is set, position reports
        /// are ignored so they cannot overwrite the target time.
        /// </summary>
        bool _isSetSeek = false;
        bool IAllShareDevice.SeekMedia(long seekTime)
        {
            if (!(_device is AVPlayer))
                return false;
            AVPlayer player = _device as AVPlayer;
            player.seek(seekTime);
            // seekTime is taken as whole seconds: 125 gives 00:02:05, and the cast to int
            // truncates values beyond the int range.
            _currentTime = new TimeSpan(0, 0, (int)seekTime);
            _isSetSeek = true;
            return true;
        }

        bool IAllShareDevice.PlayNSeek(string filePath, long seekTime, AllShareMusicMetaData metadata)
        {
            if (!(_device is AVPlayer))
                return false;
            contentsbuilder.setAlbumArt(metadata.AlbumArtPath);
            contentsbuilder.setAlbumTitle(metadata.Title);
            contentsbuilder.setArtist(metadata.Artist);
            contentsbuilder.setGenre(metadata.Genre);
            contentsbuilder.setUserName(this.DeviceName);

            _playToContent = new Content(contentsbuilder);
            _playToContent.filepath = filePath;
            _playToContent.contentType = ContentType.LOCAL_CONTENT;
            // startingTime carries the seek target, so playback begins at that offset rather than
            // seeking after play.
            _playToContent.startingTime = (int)seekTime;
            (_device as AVPlayer).stop();
            Thread.Sleep(500);
            ERROR ret = (_device as AVPlayer).play(_playToContent);
            if (ERROR.SUCCESS == ret)
            {
                _currentMediaPath = filePath;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Starts the Windows service of that name when it is not running. Any failure, such as a
        /// missing service or denied access, is only traced.
        /// </summary>
        private void CheckNRestartASFService()
        {
            try
            {
                ServiceController svc = new ServiceController("PCASFLifeCycleManager");
                if (svc.Status != ServiceControllerStatus.Running)
                {
                    svc.Start();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }

        void AllShareDevice_DeviceChanged(AVPlayerState e, ERROR err)
        {
            Trace.WriteLine(string.Format("AllShareDevice_DeviceChanged(PlayState) : {0}", e));
            if (err == ERROR.SUCCESS)
            {
                // Converted by underlying value, so AVPlayerState and AllShareState must keep the
                // same numbering.
                _playState = (AllShareState)e;
                if (_playState == AllShareState.STOPPED)
                {
                    // Returning to STOPPED resets the cached position to zero. Any failed state
                    // report is stored as ERROR instead.
                    _currentTime = TimeSpan.FromSeconds(0);
                }
            }
            else
            {
                _playState = AllShareState.ERROR;
            }
            if (_stateChanged != null)
            {
                _stateChanged(this, _playState);
            }
        }

        void AllShareDevice_GetPlayPositionResponseReceived(long position, ERROR err)
        {
            // A pending seek wins over any position report, so CurrentTime keeps the value
            // SeekMedia stored.
            if (_isSetSeek)
                return;
            try
            {
                if (err == ERROR.SUCCESS)
                {
                    // While PLAYING, one second is added: a report of 42 stores 43 s, while a
                    // paused player reporting 42 stores 42 s. A failed report resets the time to
                    // zero.
                    if (PlayState == AllShareState.PLAYING)
                    {
                        _currentTime = TimeSpan.FromSeconds(position + 1);
                    }
                    else
                    {
                        _currentTime = TimeSpan.FromSeconds(position);
                    }
                }
                else
                {
                    _currentTime = TimeSpan.FromSeconds(0);
                }
            }
            catch
            {
            }
        }
        bool _isSubscribed = false;
        /// <summary>
        /// Sends a subscribe request after a play response, whatever err holds.
        /// </summary>
        void AllShareDevice_PlayResponseReceived(Content content, ERROR err)
        {
            if (!_isSubscribed)
            {
                if(_device is AVPlayer)
                    (_device as AVPlayer).subscribe();
            }
        }

        void AllShareDevice_SeekResponseReceived(long position, ERROR err)
        {
            // Any seek response, success or not, lets position reports update CurrentTime again.
            _isSetSeek = false;
        }

        void AllShareDevice_StopResponseReceived(ERROR err)
        {
            // Clears the seek flag and the cached time, so CurrentTime reads zero after a stop.
            _isSetSeek = false;
            _currentTime = TimeSpan.FromSeconds(0);
        }

        void IDisposable.Dispose()
        {
            // Dropping the callback means later DeviceChanged events notify no one.
            // ViewModelBase's disposal then runs.
            _stateChanged = null;
            base.Dispose();
        }
    }
}
