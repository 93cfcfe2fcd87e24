namespace Kies.Common.MediaPlay
{
    using System;

    using Kies.Common.Multimedia;
    using Kies.Interface.Multimedia;
    using Kies.Interface.Multimedia.MediaPlay;
    using System.Runtime.CompilerServices;

	#pragma warning disable CS0067

    /// <summary>
    /// PcubePlayerAdaptor의 Summary 설명입니다.
    /// </summary>
    internal class PcubePlayerAdaptor : MediaPlayStrategy
    {
        /// <summary>
        /// Unfiltered: every extension in the music definitions, unlike the ringtone-only list in
        /// MelodyPlayerAdaptor.
        /// </summary>
        private string[] _supportedExtensions = KiesSupportedMediaDefinitions.MusicDefinitions.GetExtensions();

        private Action<IMediaPlayControl> _canplaythrough;
        private Action<IMediaPlayControl, double> _volumeChanged;

        #region 플레이어 메니저에 대한 프로퍼티

        private PcubeManager _pcubeManager = null;

        #region Pcube 매니저

        public override EMediaType MediaType { get { return KiesSupportedMediaDefinitions.MusicDefinitions.GetMediaType(Source); } }
        public override EMediaType PlayerMediaType { get { return EMediaType.MT_AUDIO_MP3; } }
        /// <summary>
        /// Subscribes once per adaptor instance, and since the manager is shared, its end event
        /// calls every adaptor that has touched this property. If the manager has no player yet,
        /// SetVolume ignores the initial 0.5.
        /// </summary>
        private PcubeManager PcubeManager
        {
            get
            {
                if (_pcubeManager == null)
                {
                    _pcubeManager = PcubeManager.Instance;
                    _pcubeManager.EndPositionEvent += new PcubeManager.EndPositionHandler(_pcubeManager_EndPositionEvent);
                    Volume = 0.5;
                }

                return _pcubeManager;
            }
        }

        /// <summary>
        /// Raised from the player's end-of-stream callback through the manager, independently of
        /// the timer check below.
        /// </summary>
        private void _pcubeManager_EndPositionEvent()
        {
            if (_canplaythrough != null)
            {
                _canplaythrough(this);
            }
        }

        #endregion

        #endregion

        #region 기본 미디어 플레이어 정보 
        /// <summary>
        /// 지원되는 확장자 목록 반환
        /// </summary>
        public override string[] SupportedExtensions { get { return _supportedExtensions; } }

        #region public override TimeSpan Total
        public override TimeSpan Total
        {
            get
            {
                return TimeSpan.FromSeconds(PcubeManager.GetDuration());
            }
        }
				#endregion

        #region public override TimeSpan Current
        public override TimeSpan Current
        {
            get
            {
                // GetElapsed gives 0 before init; a NaN reading falls back to the last good value
                // in oldElapsedValue.
                double elapsed = PcubeManager.GetElapsed();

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
        private double oldElapsedValue;

        #region public override double Volume
        private double _volume = 0.5;
        public override double Volume
        {
            get { return _volume; }
            set
            {
                _volume = value;
                PcubeManager.SetVolume(_volume);
                if (_volumeChanged != null)
                {
                    _volumeChanged(this, value);
                }
            }
        }
        #endregion

        #endregion

        #endregion

        #region p3muz 체크 함수
        public override bool CheckIsPlayable(string path)
        {
            return path.ToLower().StartsWith("p3muz://");
        }
        #endregion

        #region 연속 재생 처리...

        #region public override bool Play()
        /// <summary>
        /// Always returns true; Open here cannot fail, so IsOpen is true after the first call.
        /// </summary>
        public override bool Play()
        {
            if (!IsOpen)
            {
                IsOpen = Open();
            }

            if (IsOpen)
            {
                PcubeManager.Play();
                base.Play();
            }

            return true;
        }

        public override bool Play(bool isInvokePlayEvent)
        {
            if (!IsOpen)
            {
                IsOpen = Open();
            }

            if (IsOpen)
            {
                PcubeManager.Play();
                base.Play(isInvokePlayEvent);
            }

            return true;
        }
		#endregion

        #region public override bool Stop()
        public override bool Stop()
        {
            PcubeManager.Stop();
            base.Stop();
            return true;
        }
		#endregion

        #region public override bool Open()
        public override bool Open()
        {
            // SetSource initialises the manager's player if needed, so the SetPosition(0) that
            // follows is not ignored.
            PcubeManager.SetSource(Source);
            PcubeManager.SetPosition(0);
            IsOpen = true;
            base.Open();

            return true;
        }
		#endregion
        
		#region public override bool Close()
        public override bool Close()
        {
            // Stops both the manager and the base before closing; the manager's player and URL
            // stay in place for the next Open.
            Stop();
            IsOpen = false;
            return base.Close();
        }
		#endregion

        #endregion

        #region 재생 위치 찾기...

        public override bool Seek(TimeSpan time)
        {
            // Example: 45 s into a 180 s track gives 0.25, which SetPosition turns back into 0.25
            // * Duration = 45.
            double position = time.TotalSeconds / Total.TotalSeconds;
            PcubeManager.SetPosition(position);

            base.Seek(time);
            return true;
        }
        #endregion

        #region public override bool Resume()
        public override bool Resume()
        {
            // Does nothing and returns false when nothing is open.
            bool ret = IsOpen;

            if (ret)
            {
                PcubeManager.Play();
                base.Resume();
            }

            return ret;
        }
		#endregion

        #region public override bool Pause()
        public override bool Pause()
        {
            PcubeManager.Pause();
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
            add { this._canplaythrough += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._canplaythrough -= value; }
        }
		#endregion

        #region public override event Action<IMediaPlayControl, double> VolumeChanged
        public override event Action<IMediaPlayControl, double> VolumeChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this._volumeChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this._volumeChanged -= value; }
        }
		#endregion

        #endregion

        #region protected override void _progressTimer_Tick(object sender, EventArgs e)
        protected override void _progressTimer_Tick(object sender, EventArgs e)
        {
            // The Total > 0 check keeps an uninitialised manager, whose duration reads 0, from
            // triggering the end path. Stop runs before the Ended handlers are called.
            if (Total > TimeSpan.Zero
                && Current >= Total)
            {
                Stop();
                if (_canplaythrough != null)
                    _canplaythrough(this);
            }
        }
		#endregion
    }
}
