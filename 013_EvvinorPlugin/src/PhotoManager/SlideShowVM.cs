/*
 * Runs a photo slide show. A timer shows the current playlist image, can play audio embedded in
 * that image through the host player, and then moves the playlist on. Each tick raises DoSlideShow
 * with the path, the configured animation type and the EXIF rotation. Manual navigation pauses
 * playback, and while paused the playlist's IndexChanged event raises LoadToMain instead.
 * LastIndex holds the index from before each move, so a pause can return to the image on screen
 * and CheckIndex can tell whether a move advanced. Nothing changes slides until InitSlideShow
 * runs.
 */
namespace Kies.Plugin.PhotoManager
{
    using System;
    using System.Windows;
    using System.Windows.Threading;
    using System.Windows.Controls;
    using System.Windows.Input;
    
    using Kies.MVVM;
    using Kies.Locale.Resources;
    using Kies.Plugin.Popup;

    using Kies.Interface.Framework;
    using Kies.Interface.Multimedia.MediaPlay;
    using Kies.Interface.Multimedia.Imaging;
    using Kies.Interface.Multimedia.Metadata;
    using System.Windows.Media.Imaging;
    using Kies.Interface.Multimedia;
    using Kies.Common.Util;
    using Kies.Plugin.Properties;
    
    using Kies.UI.Dialogs;

    public class SlideShowVM : ViewModelBase, ISlideShowController
    {
        /// <summary>
        /// Passed to every DoSlideShow and LoadToMain handler along with the image path.
        /// </summary>
        IImageHelper ImageHelper { get; set; }

        /// <summary>
        /// Index recorded before each move, or -1 until the first move. Pausing moves the playlist
        /// back to it, and CheckIndex compares it with CurrentIndex.
        /// </summary>
        public int LastIndex = -1;
        /// <summary>
        /// Static, so every instance shares it. While true, a tick may start an image's embedded
        /// audio. A tick clears it when the host player is playing a source outside the temporary
        /// audio-JPEG folder, which leaves that playback alone.
        /// </summary>
        public static bool _RunAudioJPEGFlag = true;

        DispatcherTimer timerSlideShow = new DispatcherTimer();
        /// <summary>
        /// One-shot timer that calls Play one second after the embedded audio was opened.
        /// </summary>
        DispatcherTimer timerSoundPlay = new DispatcherTimer();

        IMetadataManager metadataManager;

        IPlugin _Plugin;
        PhotoManagerVM _PhotoManagerVM;

        RelayCommand _PreviousCommand;
        RelayCommand _NextCommand;
        RelayCommand _SettingCommand;
        RelayCommand _CloseCommand;

        string _CurrentSlideImageSource;

        /// <summary>
        /// True while the show advances on its own; false while paused or navigating by hand.
        /// </summary>
        bool _IsPlayStatusCheck = true;



        public SlideShowVM(IImageHelper helper, PhotoPlayListProvider photolistProvider, IMetadataManager manager, IPlugin Plugin, PhotoManagerVM photoManagerVM)
        {
            this.PhotoListProvider = photolistProvider;
            // Subscribed here and removed in OnDispose.
            this.PhotoListProvider.IndexChanged += new Action<IPlaylistProvider>(PhotoListProvider_IndexChanged);
            this.metadataManager = manager;
            this._Plugin = Plugin;
            this._PhotoManagerVM = photoManagerVM;
            this.ImageHelper = helper;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Stops both timers and any embedded audio before the handlers are detached.
            this.CloseCommand_Execute(this);

            this.PhotoListProvider.IndexChanged -= new Action<IPlaylistProvider>(PhotoListProvider_IndexChanged);
            this.timerSlideShow.Tick -= new EventHandler(timerSlideShow_Tick);
            this.timerSoundPlay.Tick -= new EventHandler(timerSoundPlay_Tick);

            // Called last and without a null check, so the owner must assign OnCloseDelegate
            // before this object is disposed.
            this.OnCloseDelegate(this);
        }

        void PhotoListProvider_IndexChanged(IPlaylistProvider obj)
        {
            // During auto-play the tick raises DoSlideShow itself, so only moves made while paused
            // are pushed to the main view here.
            if (!this.IsPlayStatusCheck)
            {
                ImageMetadata metadata = null;
                var getsucces = this.metadataManager.GetImageMetadata(obj.Current, out metadata);
                // Uses the EXIF rotation when metadata was read and contains EXIF data; otherwise
                // no rotation.
                this.LoadToMainFunc(obj.Current, getsucces && metadata.Exif != null ? metadata.Exif.RotationDegree : Rotation.Rotate0);
            }
        }


        public void InitSlideShow()
        {
            // The stored setting code maps to seconds; for example, code 2 gives 5 seconds.
            timerSlideShow.Interval = TimeSpan.FromSeconds(GetIntervalTime(Kies.Plugin.Properties.Settings.Default.SlideShowAnimationInterval));
            timerSoundPlay.Interval = TimeSpan.FromSeconds(1);
            // Handlers are attached here rather than in the constructor, so nothing advances
            // before this call.
            timerSlideShow.Tick += new EventHandler(timerSlideShow_Tick);
            timerSoundPlay.Tick += new EventHandler(timerSoundPlay_Tick);
            

            if (!this.timerSlideShow.IsEnabled)
            {
                this.timerSlideShow.Start();
            }
        }



        void timerSlideShow_Tick(object sender, EventArgs e)
        {
            string current = this.PhotoListProvider.Current;
            // A player source inside this folder counts as the slide show's own audio; any other
            // folder means other playback.
            string strTmpAudioJPEG = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Quavilor\Evvinor\TempAudioJPEG";
            string strCurrentAudio = this._Plugin.PluginHost.Player.Source;
            string strCurrentAudioFolder = null;
            if (!string.IsNullOrEmpty(strCurrentAudio))
            {
                // Everything before the last backslash is the folder; a source with no backslash
                // has no folder and leaves it null.
                int filelastIdx = strCurrentAudio.LastIndexOfAny(@"\".ToCharArray());
                if (filelastIdx >= 0)
                    strCurrentAudioFolder = strCurrentAudio.Substring(0, filelastIdx);
            }
            // Example: a source of C:\Music\a.mp3 gives folder C:\Music, which is not the temp
            // folder, so the flag is cleared and this tick leaves the player untouched.
            if (_Plugin.PluginHost.Player.IsPlaying && _RunAudioJPEGFlag && !strTmpAudioJPEG.Equals(strCurrentAudioFolder))
            {
                _RunAudioJPEGFlag = false;
            }
            if (!string.IsNullOrEmpty(current) && SoundAndShotImageHelper.HasAudio(current) && _RunAudioJPEGFlag)
            {
                string audiodata = SoundAndShotImageHelper.ExtractionAudioData(current);
                if (!string.IsNullOrEmpty(audiodata))
                {
                    // The interval is reset to the setting first so the comparison below starts
                    // from the configured value.
                    timerSlideShow.Interval = TimeSpan.FromSeconds(GetIntervalTime(Kies.Plugin.Properties.Settings.Default.SlideShowAnimationInterval));
                    _Plugin.PluginHost.Player.Source = audiodata;
                    _Plugin.PluginHost.Player.Seek(new TimeSpan(0));
                    _Plugin.PluginHost.Player.IsAudioJPEG = true;
                    _Plugin.PluginHost.Player.Open();
                    this.timerSoundPlay.Start();
                    // Example: a 3-second interval and a 7-second clip give an 8-second interval,
                    // so the clip finishes before the next slide.
                    if (this.timerSlideShow.Interval < _Plugin.PluginHost.Player.Total)
                        this.timerSlideShow.Interval = _Plugin.PluginHost.Player.Total + TimeSpan.FromSeconds(1);
                }
            }
            else
            {
                // Reached for images without audio and whenever the flag was cleared. The flag is
                // re-armed here, so the player check above runs again on the next tick.
                timerSlideShow.Interval = TimeSpan.FromSeconds(GetIntervalTime(Kies.Plugin.Properties.Settings.Default.SlideShowAnimationInterval));
                _RunAudioJPEGFlag = true;
            }

            ImageMetadata metadata = null;
            var getsucces = this.metadataManager.GetImageMetadata(this.PhotoListProvider.Current, out metadata);
            // The image is shown before the move below, so after a pause MoveTo(LastIndex) lands
            // on the image on screen.
            this.DoSlideShowFunc(this.PhotoListProvider.Current, Kies.Plugin.Properties.Settings.Default.SlideShowAnimationType, getsucces && metadata.Exif != null ? metadata.Exif.RotationDegree : Rotation.Rotate0);

            // Advances only while playing. DoMove records LastIndex and CheckIndex handles the end
            // of the list.
            if (this.IsPlayStatusCheck)
                this.DoMove(p => p.MoveNext());
        }

        void timerSoundPlay_Tick(object sender, EventArgs e)
        {
            // Stopped first, so each audio start gets a single Play call.
            this.timerSoundPlay.Stop();
            if (_Plugin.PluginHost.Player.IsAudioJPEG)
            {
                _Plugin.PluginHost.Player.Play();
            }
            else
            {
                // The player is not in audio-JPEG mode, so nothing is played and the interval goes
                // back to the setting.
                timerSoundPlay.Interval = TimeSpan.FromSeconds(GetIntervalTime(Kies.Plugin.Properties.Settings.Default.SlideShowAnimationInterval));
            }
        }

        /// <summary>
        /// Starts or stops only the slide timer. Unlike the IsPlayStatusCheck setter, it changes
        /// neither position nor audio. It is used by the settings popup and by CheckIndex at the
        /// end of a non-repeating show.
        /// </summary>
        private void SetPlay(bool playflag)
        {
            if (_IsPlayStatusCheck != playflag)
            {
                _IsPlayStatusCheck = playflag;
                OnPropertyChanged("IsPlayStatusCheck");

                if (_IsPlayStatusCheck)
                {
                    this.timerSlideShow.Start();
                }
                else
                {
                    this.timerSlideShow.Stop();
                }
            }
        }

        private void DoMove(Action<PhotoPlayListProvider> action)
        {
            this.LastIndex = this.PhotoListProvider.CurrentIndex;
            action(this.PhotoListProvider);
            CheckIndex(this.PhotoListProvider);
        }

        /// <summary>
        /// Converts the setting code to seconds: 1 gives 3, 2 gives 5, 3 gives 10, and 0 or any
        /// other value gives 2.
        /// </summary>
        private int GetIntervalTime(int setInterval)
        {
            int interval=0;
            switch (setInterval)
            {
                case 0:
                default:
                    interval = 2;
                    break;
                case 1:
                    interval = 3;
                    break;
                case 2:
                    interval = 5;
                    break;
                case 3:
                    interval = 10;
                    break;
            }
            return interval;
        }


        /// <summary>
        /// Any non-zero setting means repeat.
        /// </summary>
        private bool GetIsRepeat(int isRepeat)
        {
            if (isRepeat == 0)
                return false;
            else
                return true;
        }



        public ICommand PreviousCommand
        {
            get
            {
                if (this._PreviousCommand == null)
                {
                    this._PreviousCommand = new RelayCommand(execute => PreviousCommand_Execute(),
                                                             canexecute => true);
                }
                return this._PreviousCommand;
            }
        }

        public void PreviousCommand_Execute()
        {
            // Pausing first moves the playlist back to LastIndex, so the step below starts from
            // the image on screen.
            this.IsPlayStatusCheck = false;

            this.DoMove(p => {
                // From the first image this wraps to the last.
                if (p.CurrentIndex <= p.FirstIndex)
                {
                    p.CurrentIndex = p.LastIndex;
                }
                else
                {
                    // Decremented after DoMove recorded the old index and before CheckIndex runs,
                    // so LastIndex steps back with the playlist.
                    this.LastIndex--;
                    p.MovePrev();
                }
            });
        }

        public ICommand NextCommand
        {
            get
            {
                if (this._NextCommand == null)
                {
                    this._NextCommand = new RelayCommand(execute => NextCommand_Execute(),
                                                         canexecute => true);
                }
                return this._NextCommand;
            }
        }

        public void NextCommand_Execute()
        {
            this.IsPlayStatusCheck = false;

            bool stepped = false;
            this.DoMove(p =>
            {
                // From the last image this wraps to the first; stepped then stays false and
                // LastIndex keeps the old index.
                if (p.CurrentIndex >= p.LastIndex)
                {
                    p.CurrentIndex = p.FirstIndex;
                }
                else
                {
                    stepped = true;
                    p.MoveNext();
                }
            });
            // Incremented only after DoMove, so during CheckIndex LastIndex still holds the old
            // index and a real step is never taken for a failed advance.
            if (stepped)
                this.LastIndex++;
        }

        public ICommand SettingCommand
        {
            get
            {
                if (this._SettingCommand == null)
                {
                    this._SettingCommand = new RelayCommand(SettingCommand_Execute,
                                                            canexecute => true);
                }
                return this._SettingCommand;
            }
        }

        public void SettingCommand_Execute(object sender)
        {
            // Pauses through SetPlay, which leaves the playlist position and the player untouched.
            SetPlay(false);

            PhotoSettingPopup popup = new PhotoSettingPopup();
            popup.DataContext = new PhotoSettingPopupVM();

            bool? result = KiesPopupFrame.Show(Application.Current.MainWindow, popup, Res.MNU_Setting, true, false, true);

            // Saved only on a true result. Ticks re-read the interval and animation settings, so
            // changes apply once playback resumes.
            if (result == true)
                Kies.Plugin.Properties.Settings.Default.Save();
        }

        public ICommand CloseCommand
        {
            get
            {
                if (this._CloseCommand == null)
                {
                    this._CloseCommand = new RelayCommand(CloseCommand_Execute,
                                                          canexecute => true);
                }
                return this._CloseCommand;
            }
        }

        public void CloseCommand_Execute(object sender)
        {
            this.timerSlideShow.Stop();
            this.timerSoundPlay.Stop();
            // Re-armed so the next show can start embedded audio again.
            _RunAudioJPEGFlag = true;
            // The player is stopped only when the current image has audio, so other playback keeps
            // running.
            if (SoundAndShotImageHelper.HasAudio(this.PhotoListProvider.Current))
            {
                _Plugin.PluginHost.Player.Stop();
                _Plugin.PluginHost.Player.Close();
            }
        }

        private void CheckIndex(PhotoPlayListProvider provider)
        {
            // Acts only at or beyond the playlist's last index. 'last' is true when CurrentIndex
            // still equals the index recorded before the move, meaning the move did not advance. A
            // repeating show then wraps to the first image, and a non-repeating one pauses.
            if (provider.CurrentIndex >= provider.LastIndex)
            {
                bool last = this.LastIndex.Equals(this.PhotoListProvider.CurrentIndex);
                if (GetIsRepeat(Kies.Plugin.Properties.Settings.Default.SlideShowIsRepeat))
                {
                    if (last)
                    {
                        provider.CurrentIndex = provider.FirstIndex;
                    }
                }
                else
                {
                    if (last)
                        this.SetPlay(false);
                }
            }
        }


        public PhotoPlayListProvider PhotoListProvider { get; set; }

        public string CurrentSlideImageSource
        {
            get { return _CurrentSlideImageSource; }
            set
            {
                if (_CurrentSlideImageSource != value)
                {
                    _CurrentSlideImageSource = value;
                    OnPropertyChanged("CurrentSlideImageSource");
                }
            }
        }

        public bool IsPlayStatusCheck
        {
            get { return _IsPlayStatusCheck; }
            set
            {
                if (_IsPlayStatusCheck != value)
                {
                    _IsPlayStatusCheck = value;
                    OnPropertyChanged("IsPlayStatusCheck");

                    if (!_IsPlayStatusCheck)
                    {
                        this.timerSlideShow.Stop();
                        this.timerSoundPlay.Stop();
                        // Returns to the index from before the last move. Each tick shows an image
                        // and then moves on, so this is the image on screen.
                        PhotoListProvider.MoveTo(this.LastIndex);
                        _RunAudioJPEGFlag = true;
                        if (SoundAndShotImageHelper.HasAudio(this.PhotoListProvider.Current))
                        {
                            _Plugin.PluginHost.Player.Stop();
                            _Plugin.PluginHost.Player.Close();
                        }
                    }
                    else
                    {
                        // On resume, the current image's audio starts at once and the interval
                        // becomes its length plus one second; for example, a 4-second clip gives 5
                        // seconds.
                        if (SoundAndShotImageHelper.HasAudio(this.PhotoListProvider.Current))
                        {
                            string audiodata = SoundAndShotImageHelper.ExtractionAudioData(this.PhotoListProvider.Current);
                            _Plugin.PluginHost.Player.Source = audiodata;
                            _Plugin.PluginHost.Player.Seek(new TimeSpan(0));
                            _Plugin.PluginHost.Player.IsAudioJPEG = true;
                            _Plugin.PluginHost.Player.Open();
                            _Plugin.PluginHost.Player.Play();
                            this.timerSlideShow.Interval = _Plugin.PluginHost.Player.Total + TimeSpan.FromSeconds(1);
                        }
                        else
                        {
                            timerSlideShow.Interval = TimeSpan.FromSeconds(GetIntervalTime(Kies.Plugin.Properties.Settings.Default.SlideShowAnimationInterval));
                        }
                        // Moved before the timer starts, so the first tick shows the image after
                        // the one that was on screen when paused.
                        this.PhotoListProvider.MoveNext();
                        this.timerSlideShow.Start();
                    }
                }
            }
        }

        public event DoSlideShowEventHandler DoSlideShow;
        private void DoSlideShowFunc(string strImgPath, int nAniType, Rotation rotation)
        {
            // With no subscriber, no image is shown.
            if (this.DoSlideShow != null)
                this.DoSlideShow(this, this.ImageHelper, strImgPath, nAniType, rotation);
        }

        public event LoadToMainEventHandler LoadToMain;
        private void LoadToMainFunc(string strImgPath, Rotation rotation)
        {
            if (this.LoadToMain != null)
                this.LoadToMain(this, this.ImageHelper, strImgPath, rotation);
        }


        public Action<ISlideShowController> OnCloseDelegate { get; set; }


        RelayCommand _PreViewShortKeyCommand;
        public ICommand PreViewShortKeyCommand
        {
            get
            {
                if (this._PreViewShortKeyCommand == null)
                {
                    this._PreViewShortKeyCommand = new RelayCommand(PreViewShortKeyCommand_Execute,
                                                          canexecute => true);
                }
                return this._PreViewShortKeyCommand;
            }
        }

        /// <summary>
        /// Left, Down and PageDown step back; Right, Up and PageUp step forward; both pause the
        /// show. Other keys, and parameters that are not KeyEventArgs, do nothing.
        /// </summary>
        public void PreViewShortKeyCommand_Execute(object sender)
        {
            KeyEventArgs key = sender as KeyEventArgs;

            if (key != null)
            {
                if (key.Key == Key.Left || key.Key == Key.Down || key.Key == Key.PageDown)
                {
                    PreviousCommand_Execute();
                }
                else if (key.Key == Key.Right || key.Key == Key.Up || key.Key == Key.PageUp)
                {
                    NextCommand_Execute();
                }
            }
        }

    }
}
