/*
 * Wraps one P3MPInterfaceClass COM player in a process-wide singleton used by PcubePlayerAdaptor.
 * InitPcube creates the player lazily on the first Play or SetSource. Until then _isInit is false,
 * and most calls return 0, "00:00", null or nothing. The player's play-state and end-of-stream
 * callbacks update _playState and raise EndPositionEvent. SetPosition takes a 0–1 fraction,
 * GetPosition returns one clamped to that range, and volume is squared and then multiplied by 100.
 */
namespace Kies.Common.MediaPlay
{
    using System;

    using P3MPINTERFACECTRLLib;
    using System.Runtime.CompilerServices;

    public partial class PcubeManager
    {
        //
        // singlton pattern
        //
        private static PcubeManager _instance = new PcubeManager();

        public static PcubeManager Instance
        {
            get { return PcubeManager._instance; }
        }

        private P3MPInterfaceClass _pcube = null;

        #region 엔드포지션 이벤트

        public delegate void EndPositionHandler();
        public event EndPositionHandler EndPositionEvent;

        #endregion

        #region OnChange

        public enum _enumOpenState
        {
            PCUBE_UNKNOWN = 0,
            PCUBE_CHANGED = 8,
            PCUBE_OPENED = 13,
        }

        /// <summary>
        /// Public int holding an _enumPlayState value; it is written by Play, Pause, Stop and by
        /// OnPlayStateChange when the player reports a change.
        /// </summary>
        public int _playState = (int)_enumPlayState.PCUBE_UNKNOWN;

        public enum _enumPlayState
        {
            PCUBE_UNKNOWN = 0,
            PCUBE_STOPPED = 1,
            PCUBE_PAUSED = 2,
            PCUBE_PLAYING = 3,
            PCUBE_FF2X_PLAYING = 4,
            PCUBE_BK2X_PLAYING = 5,
            PCUBE_BUFFERING = 6,
            PCUBE_WAITING = 7,
            PCUBE_COMPLETE = 8,
            PCUBE_CONVERTING = 9,
            PCUBE_SETTING = 10,
        }

        /// <summary>
        /// Only PLAYING, PAUSED, STOPPED and COMPLETE are stored; other reported states, such as
        /// PCUBE_BUFFERING, leave the previous value in place.
        /// </summary>
        private void OnPlayStateChange(int newState)
        {
            switch (newState)
            {
                case (int)_enumPlayState.PCUBE_PLAYING:
                case (int)_enumPlayState.PCUBE_PAUSED:
                case (int)_enumPlayState.PCUBE_STOPPED:
                case (int)_enumPlayState.PCUBE_COMPLETE:
                    _playState = newState;
                    break;
            }
        }

        private void OnOpenStateChange(int newState)
        {
        }
        #endregion
        //
        // Private functions
        //
        private PcubeManager()
        {
        }

        private void EndPosition()
        {
            if (EndPositionEvent != null)
                EndPositionEvent();
        }

        /// <summary>
        /// Creates the player on first use and joins its play-state, open-state and end-of-stream
        /// events to the handlers above.
        /// </summary>
        private void InitPcube()
        {
            _pcube = new P3MPInterfaceClass();
            _pcube.playStateChange += OnPlayStateChange;
            _pcube.openStateChange += OnOpenStateChange;
            // The end-of-stream argument is discarded; EndPosition raises EndPositionEvent only
            // when someone is subscribed.
            _pcube.EndOfStream += (state) => EndPosition();
            _isInit = true;
        }

        //
        // Public Function
        public bool _isInit = false;

        #region Player Manipulation Procedures

        /// <summary>
        /// Initialises on first use, so Play works even without a prior SetSource; _playState is
        /// set before the player call.
        /// </summary>
        public void Play()
        {
            if (_isInit == false)
            {
                InitPcube();
            }
            _playState = (int)_enumPlayState.PCUBE_PLAYING;
            _pcube.Play();
        }

        public void Pause()
        {
            if (_isInit == false)
                return;
            _playState = (int)_enumPlayState.PCUBE_PAUSED;
            _pcube.Pause();
        }

        public void Stop()
        {
            if (_isInit == false)
                return;

            _playState = (int)_enumPlayState.PCUBE_STOPPED;
            _pcube.Stop();
        }
        #endregion

        #region 재생위치 관련

        public void SetPosition(double position)
        {
            // Converts a fraction into the player's units, so 0.25 with a Duration of 200 sets
            // CurrentPosition to 50. The call is ignored before init.
            if (_isInit == true)
                _pcube.CurrentPosition = position * _pcube.Duration;
        }

        public double GetElapsed()
        {
            if (_isInit == false)
                return 0;

            if (_pcube.CurrentPosition == 0)
                return 0;

            // Returns the raw CurrentPosition, in the same units as Duration, which the adaptor
            // treats as seconds.
            return (double)_pcube.CurrentPosition;
        }

        public double GetPosition()
        {
            if (_isInit == false)
                return 0;

            // Example: 50 of 200 gives 0.25. With a Duration of 0 the division yields infinity or
            // NaN; the clamps fold infinity to 1, and double.Equals treats NaN as equal to NaN, so
            // NaN becomes 0.
            double position = (double)((double)_pcube.CurrentPosition / (double)_pcube.Duration);

            if (position < 0)
                position = 0;
            if (position > 1)
                position = 1;
            if (position.Equals(Double.NaN))
                position = 0;

            return position;
        }
        #endregion

        // 볼륨 세팅
        public void SetVolume(double volume)
        {
            if (_isInit == false)
                return;

            // Squaring bends the curve: 0.5 becomes 0.25 and is sent as 25, while 1.0 sends 100.
            volume = volume * volume; // 로그적인 연출을 하기 위함.
            _pcube.Volume = (int)(volume * 100);
        }

        #region 파일
        // 파일 오픈
        public void SetSource(string url)
        {
            // Initialises on the first source, so Open through the adaptor is what creates the
            // player.
            if (_isInit == false)
                InitPcube();

            _pcube.URL = url;
        }

        // 플레이어 재생 시간 리턴
        public double GetDuration()
        {
            // Like the other getters, this one returns 0 before init.
            if (_isInit == false)
                return 0;

            return _pcube.Duration;
        }
        #endregion

        #region [Durations Manipulations]

        public string GetDurationString()
        {
            if (_isInit == false)
                return String.Format("{0:00}:{1:00}", TimeSpan.FromSeconds(0).Minutes, TimeSpan.FromSeconds(0).Seconds);

            // The hours component picks the format: 3725 s gives "01:02:05" and 125 s gives
            // "02:05". TimeSpan.Hours excludes whole days, so longer values wrap.
            TimeSpan timespan = TimeSpan.FromSeconds(_pcube.Duration);
            if (timespan.Hours > 0)
                return String.Format("{0:00}:{1:00}:{2:00}", TimeSpan.FromSeconds(_pcube.Duration).Hours, TimeSpan.FromSeconds(_pcube.Duration).Minutes, TimeSpan.FromSeconds(_pcube.Duration).Seconds);
            else
                return String.Format("{0:00}:{1:00}", TimeSpan.FromSeconds(_pcube.Duration).Minutes, TimeSpan.FromSeconds(_pcube.Duration).Seconds);
        }

        public string GetPositionString()
        {
            if (_isInit == false)
                return String.Format("{0:00}:{1:00}", TimeSpan.FromSeconds(0).Minutes, TimeSpan.FromSeconds(0).Seconds);

            // The format choice follows Duration, not the position, so in an hour-long track 65 s
            // is shown as "00:01:05".
            TimeSpan timespan = TimeSpan.FromSeconds(_pcube.Duration);
            if (timespan.Hours > 0)
                return String.Format("{0:00}:{1:00}:{2:00}", TimeSpan.FromSeconds(_pcube.CurrentPosition).Hours, TimeSpan.FromSeconds(_pcube.CurrentPosition).Minutes, TimeSpan.FromSeconds(_pcube.CurrentPosition).Seconds);
            else
                return String.Format("{0:00}:{1:00}", TimeSpan.FromSeconds(_pcube.CurrentPosition).Minutes, TimeSpan.FromSeconds(_pcube.CurrentPosition).Seconds);
        }
        #endregion

        public int[] GetSpectrumBuffer(int bands, int specHeight)
        {
            if (_isInit == false)
                return null;

            // Fills the first bands entries of a 20-element buffer with bar heights taken from a
            // fresh spectrum sample.
            int[] spectrumbuffer = new int[20];
            long v;
            float y;
            double maxSpecval = Math.Pow(2, 16);
            _pcube.SampleSpectrum();
            for (int i = 0; i < bands; i++)
            {
                v = _pcube.sp_val(i);
                // Each raw value is clamped to 1..65536, so its log ratio y lies between 0 (for 1)
                // and 1 (for 65536).
                if (v < 1)
                    v = 1;
                else if (v > maxSpecval)
                    v = (long)maxSpecval;
                y = (float)(Math.Log10((float)v) / Math.Log10((float)maxSpecval));
                if (y > 1f)
                    y = 1f;
                // Higher bands get more gain. Band 0 with y = 1 gives (1.5 - 0.9) * 11 = 6.6,
                // stored as 6, then squared over 1.5 to 24. Band 19 with y = 1 gives (2.83 - 0.9)
                // * 11 = 21.23, stored as 21, then 441 / 1.5 = 294. Negative values become 0, and
                // results are capped at specHeight.
                spectrumbuffer[i] = (int)((y * (1.5f + i * 0.07f) - 0.9f) * 11f);
                if (spectrumbuffer[i] < 0)
                    spectrumbuffer[i] = 0;
                spectrumbuffer[i] = (int)(spectrumbuffer[i] * spectrumbuffer[i] / 1.5f);
                if (spectrumbuffer[i] > specHeight)
                    spectrumbuffer[i] = specHeight;
            }

            // When the top four bands all sit at specHeight, the first bands entries are zeroed
            // for this call.
            if (spectrumbuffer[19] == specHeight && spectrumbuffer[18] == specHeight && spectrumbuffer[17] == specHeight && spectrumbuffer[16] == specHeight)
            {
                for (int i = 0; i < bands; i++)
                {
                    spectrumbuffer[i] = 0;
                }
            }

            return spectrumbuffer;
        }
    }
}
