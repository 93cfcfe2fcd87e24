/*
 * Plays ".pya" files by delegating to the shared PRManager singleton, while the MediaPlayStrategy
 * base keeps open state, playback events and the progress timer. The PrManager property attaches
 * end-of-stream and invalid-DRM handlers on first use and applies a volume of 0.5. Open
 * initialises the manager if needed, sets the source and resets the position. Play opens on demand
 * and, in the overload taking the event flag, bails out when the DRM handler fired during
 * PrManager.Play. The progress timer stops playback and raises Ended once Current reaches a
 * nonzero Total.
 */
namespace Kies.Common.MediaPlay
{
    using System;

    using Kies.Common.Multimedia;
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.MediaPlay;
    using System.Runtime.CompilerServices;

    using Kies.Locale.Resources;
    using Kies.UI.Dialogs;

    internal class PRPlayerAdaptor : MediaPlayStrategy
    {
        private Action<IMediaPlayControl> _canplaythrough;
        private Action<IMediaPlayControl, double> _volumeChanged;

        #region public override EMediaType MediaType
        public override EMediaType MediaType { get { return KiesSupportedMediaDefinitions.MusicDefinitions.GetMediaType(Source); } }
        #endregion

        #region public override EMediaType PlayerMediaType
        public override EMediaType PlayerMediaType { get { return EMediaType.MT_AUDIO_MP3; } }
        #endregion

        #region Player Manager
        private PRManager _prManager = null;
        /// <summary>
        /// First access subscribes this adaptor to the singleton's events, and since the manager is
        /// shared, every adaptor that has touched this property gets called when it raises them.
        /// The Volume assignment re-enters this getter only after the field is set, so it returns
        /// the stored manager.
        /// </summary>
        private PRManager PrManager
        {
            get
            {
                if (_prManager == null)
                {
                    _prManager = PRManager.Instance;
                    _prManager.EndPositionEvent += new PRManager.EndPositionHandler(_prManager_EndPositionEvent);
                    _prManager.InvalidDRMContentsEvent += new PRManager.InvalidDRMContentsHandler(_prManager_InvalidDRMEvent);
                    Volume = 0.5;
                }

                return _prManager;
            }
        }

        private void _prManager_EndPositionEvent()
        {
            if (_canplaythrough != null)
            {
                _canplaythrough(this);
            }
        }

        #region cDrmLanAts Event
        private bool IsInvalidDRM = false;
        /// <summary>
        /// Shows the notice through a synchronous UI-thread Invoke, then sets IsInvalidDRM, which
        /// Play(bool) reads right after PrManager.Play returns.
        /// </summary>
        private void _prManager_InvalidDRMEvent()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                KiesMessageBox.Show(Res.MSG_InvalidDRMFilePlay, Res.MNU_Notice);
            }));
            IsInvalidDRM = true;
        }
        #endregion

        #endregion

        /// <summary>
        /// 지원되는 확장자 목록 반환
        /// </summary>
        public override string[] SupportedExtensions { get { return _supportedExtensions; } }

        #region public override TimeSpan Total
        public override TimeSpan Total
        {
            get
            {
                return TimeSpan.FromSeconds(PrManager.GetDuration());
            }
        }

        #endregion

        #region public override TimeSpan Current
        public override TimeSpan Current
        {
            get
            {
                // The manager reports 0 unless it is PLAYING; a NaN reading is replaced by the
                // last good value.
                double elapsed = PrManager.GetElapsed();

                if (double.IsNaN(elapsed))
                {
                    elapsed = oldElapsedValue;
                }
                else
                {
                    oldElapsedValue = elapsed;
                }

                return TimeSpan.FromSeconds(elapsed);
            }
        }
        #endregion

        #region public override TimeSpan PrevTime
        public override TimeSpan PrevTime
        {
            get
            {
                return _prevTime;
            }
            set
            {
                _prevTime = value;
            }
        }
        private TimeSpan _prevTime;
        /// <summary>
        /// Last non-NaN elapsed value; it starts at 0.
        /// </summary>
        private double oldElapsedValue;
        #endregion

        #region public override double Volume
        private double _volume = 0.5;
        public override double Volume
        {
            get { return _volume; }
            set
            {
                _volume = value;
                PrManager.SetVolume(_volume);
                if (_volumeChanged != null)
                {
                    _volumeChanged(this, value);
                }
            }
        }
        #endregion

        #region pya 체크 함수
        /// <summary>
        /// The match is case-sensitive: "song.pya" is playable, but "SONG.PYA" is not.
        /// </summary>
        public override bool CheckIsPlayable(string path)
        {
            return System.IO.Path.GetExtension(path).Equals(".pya");
        }
        #endregion

        #region 연속 재생 처리...

        #region public override bool Play()
        /// <summary>
        /// Returns true even when Open fails; callers see the failure only through IsOpen.
        /// </summary>
        public override bool Play()
        {
            if (!IsOpen)
            {
                IsOpen = Open();
            }

            if (IsOpen)
            {
                PrManager.Play();
                base.Play();
            }

            return true;
        }

        public override bool Play(bool isInvokePlayEvent)
        {
            // Cleared before playing so that only a DRM failure raised during this call suppresses
            // the base play event.
            IsInvalidDRM = false;
            if (!IsOpen)
            {
                IsOpen = Open();
            }

            if (IsOpen)
            {
                PrManager.Play();
                // DRM 인증 실패 시 재생 이벤트 없이 종료.
                if (IsInvalidDRM) return false;
                base.Play(isInvokePlayEvent);
            }

            return true;
        }
		#endregion

        #region public override bool Stop()
        public override bool Stop()
        {
            PrManager.Stop();
            base.Stop();
            return true;
        }
		#endregion

        #region public override bool Open()
        /// <summary>
        /// Retries initialisation once; if the manager is still not ready, the invalid-DRM notice
        /// is shown and false is returned without touching the source.
        /// </summary>
        public override bool Open()
        {
            if (PrManager._isInit == false)
                PrManager.InitPRPlayer();

            if (PrManager._isInit == false)
            {
                _prManager_InvalidDRMEvent();
                return false;
            }

            PrManager.SetSource(Source);
            PrManager.SetPosition(0);
            IsOpen = true;
            base.Open();

            return true;
        }
		#endregion

        #region public override bool Close()
        public override bool Close()
        {
            // Goes through this class's Stop, so both the manager and the base are stopped before
            // base.Close.
            Stop();
            IsOpen = false;
            return base.Close();
        }
		#endregion

        #endregion

        #region 재생 위치 찾기...
        public override bool Seek(TimeSpan time)
        {
            // Converts the time to a fraction of Total, so 30 s of 120 s gives 0.25.
            double position = time.TotalSeconds / Total.TotalSeconds;
            PrManager.SetPosition(position);

            base.Seek(time);
            return true;
        }
        #endregion

        #region public override bool Resume()

        public override bool Resume()
        {
            bool ret = IsOpen;

            if (ret)
            {
                PrManager.Play();
                base.Resume();
            }

            return ret;
        }
		#endregion

        #region public override bool Pause()
        public override bool Pause()
        {
            PrManager.Pause();
            base.Pause();
            return true;
        }
		#endregion
        
		#region 연속 된 이벤트

        #region public override event Action<IMediaPlayControl> Ended
        /// <summary>
        /// 미댜 재생이 완료 되었을때 발생하는 이벤트
        /// </summary>
        public override event Action<IMediaPlayControl> Ended
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _canplaythrough += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _canplaythrough -= value; }
        }
		#endregion

        #region public override event Action<IMediaPlayControl, double> VolumeChanged
        public override event Action<IMediaPlayControl, double> VolumeChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _volumeChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _volumeChanged -= value; }
        }
        #endregion

        #endregion

        #region protected override void _progressTimer_Tick(object sender, EventArgs e)

        protected override void _progressTimer_Tick(object sender, EventArgs e)
        {
            // The Total > 0 check skips the 0 that GetDuration returns when the manager is not
            // PLAYING. Stop runs before Ended, so handlers see a stopped player.
            if (Total > TimeSpan.Zero && Current >= Total)
            {
                Stop();
                if (_canplaythrough != null)
                {
                    _canplaythrough(this);
                }
            }
        }

		#endregion

        #region string[] SupportedExtensions;
        /// <summary>
        /// Only ".pya", matching CheckIsPlayable.
        /// </summary>
        private string[] _supportedExtensions = { ".pya" };
        #endregion // string[] SupportedExtensions;
    }
}
