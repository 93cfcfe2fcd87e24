/*
 * Wraps a single PRPlayerController COM object behind a process-wide singleton that
 * PRPlayerAdaptor drives. The constructor runs InitPRPlayer, and _isInit records whether creation
 * and individualization succeeded and gates most calls. Play retries initialisation and raises
 * InvalidDRMContentsEvent on failure or when the player throws. After a failed play it also stops
 * the player and recreates the controller. _playState is kept locally and gates position and
 * duration reads, which return 0 unless the state is PLAYING.
 */
namespace Kies.Common.MediaPlay
{
    using System;
    using PRPLAYERCORELib;
    using System.Runtime.CompilerServices;
    using Kies.UI.Dialogs;
    using Kies.Locale.Resources;

    public class PRManager
    {
        //
        // singlton pattern
        //
        private static PRManager _instance = new PRManager();

        public static PRManager Instance
        {
            get { return PRManager._instance; }
        }

        private PRPlayerController _prplayer = null;

        #region 엔드포지션 이벤트

        public delegate void EndPositionHandler();
        public event EndPositionHandler EndPositionEvent;

        #endregion

        #region OnChange

        public enum _enumOpenState
        {
            UNKNOWN = 0,
            CHANGED = 8,
            OPENED = 13,
        }

        /// <summary>
        /// Public int holding an _enumPlayState value; it is set directly by Play, Pause, Stop and
        /// GetDuration.
        /// </summary>
        public int _playState = (int)_enumPlayState.UNKNOWN;

        public enum _enumPlayState
        {
            UNKNOWN = 0,
            STOPPED = 1,
            PAUSED = 2,
            PLAYING = 3,
            COMPLETE = 4,
        }

        /// <summary>
        /// Accepts only the four listed states; any other value leaves _playState unchanged.
        /// </summary>
        private void OnPlayStateChange(int newState)
        {
            switch (newState)
            {
                case (int)_enumPlayState.PLAYING:
                case (int)_enumPlayState.PAUSED:
                case (int)_enumPlayState.STOPPED:
                case (int)_enumPlayState.COMPLETE:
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
        private PRManager()
        {
            InitPRPlayer();
        }

        #region cDrmLanAts Event
        public delegate void InvalidDRMContentsHandler();
        public event InvalidDRMContentsHandler InvalidDRMContentsEvent;
        #endregion

        private void EndPosition()
        {
            if (EndPositionEvent != null)
                EndPositionEvent();
        }

        //
        // Public Function

        #region Player Manipulation Procedures
        public bool _isInit = false;

        /// <summary>
        /// Sets _isInit to false if the player object cannot be created or individualized;
        /// otherwise marks it ready.
        /// </summary>
        public void InitPRPlayer() // 외부에서 사용.
        {
            try
            {
                _prplayer = new PRPlayerControllerClass();
                _prplayer.DoIndividualization(0, 3600000);
            }
            catch
            {
                _isInit = false;
                return;
            }
            _isInit = true;
        }

        public void Play()
        {
            if (_isInit == false)
            {
                InitPRPlayer();

                if (_isInit == false)
                {
                    // This event is raised with no null check, so a PRManager with no subscriber
                    // throws here. Play then returns without calling the player.
                    InvalidDRMContentsEvent();
                    _playState = (int)_enumPlayState.STOPPED;
                    return;
                }
            }
            // Set to PLAYING before the call so that the failure path below can overwrite it with
            // STOPPED.
            _playState = (int)_enumPlayState.PLAYING;

            try
            {
                _prplayer.Play();
            }
            catch (Exception e)
            {
                // On a failed play, subscribers are told first, the state goes to STOPPED, and
                // Stop is sent to the failing controller. A new controller then replaces it, and
                // _isInit stays true.
                InvalidDRMContentsEvent();
                _playState = (int)_enumPlayState.STOPPED;
                // 유효하지 않은 소스타입(DRM인증키)으로 오류.-> 바로 스탑.
                Stop();
                // 재젠.
                _prplayer = new PRPlayerControllerClass();
            }
        }

        public void Pause()
        {
            // Pause and Stop do nothing before a successful init; Stop also tolerates a null
            // controller.
            if (_isInit == false)
                return;

            _playState = (int)_enumPlayState.PAUSED;
            _prplayer.Pause();
        }

        public void Stop()
        {
            if (_isInit == false)
                return;

            _playState = (int)_enumPlayState.STOPPED;
            if (_prplayer != null)
            {
                _prplayer.Stop();
            }
        }
        #endregion

        #region 재생위치 관련

        public void SetPosition(double position)
        {
        }

        /// <summary>
        /// Example: a prTime of 25,000,000 gives 2 whole seconds, and 5,000,000 / 10,000 gives 500,
        /// so the result is 2 + 500/1000 = 2.5 s, kept to milliseconds. The value is queried only
        /// while PLAYING; otherwise 0 is returned.
        /// </summary>
        public double GetElapsed() // ->double
        {
            if (_isInit == false)
                return 0;

            long prTime, maxTime;
            if (_playState == (int)_enumPlayState.PLAYING)
                _prplayer.GetCurrentPositions(out prTime, out maxTime);
            else
                return 0;

            long totalTime = prTime / 10000000;
            long decTime = prTime % 10000000 / 10000;
            double time = (double)totalTime + (double)decTime / 1000f;
            return time;
        }

        public double GetPosition() // ->double
        {
            if (_isInit == false)
                return 0;

            long prTime, maxTime;
            if (_playState == (int)_enumPlayState.PLAYING)
                _prplayer.GetCurrentPositions(out prTime, out maxTime);
            else
                return 0;

            // Returns the elapsed fraction of maxTime, so 25,000,000 of 100,000,000 gives 0.25.
            return (double)prTime / (double)maxTime;
        }
        #endregion

        // 볼륨 세팅
        public void SetVolume(double volume)
        {
        }

        #region 파일
        // 파일 오픈
        public void SetSource(string path)
        {
            // Has no _isInit check, so it uses whatever controller is currently held.
            _prplayer.SetFileName(path);
        }

        // 플레이어 재생 시간 리턴
        public double GetDuration() // ->double
        {
            // The duration is fetched only while PLAYING. If the query throws, the state falls to
            // STOPPED and Duration stays 0, so 0 is returned. The conversion matches GetElapsed.
            long Duration = 0;
            if (_playState == (int)_enumPlayState.PLAYING)
            {
                try { _prplayer.GetFileDuration(out Duration); }
                catch { _playState = (int)_enumPlayState.STOPPED; }
            }
            else
                return 0;

            long totalTime = Duration / 10000000;
            long decTime = Duration % 10000000 / 10000;
            double time = (double)totalTime + (double)decTime / 1000f;
            return time;
        }
        #endregion

        #region [Durations Manipulations]

        public string GetDurationString() // 문자열 포맷 형식으로 변경
        {
            return "00:00";
        }

        public string GetPositionString() // 문자열 포맷 형식으로 변경
        {
            return "00:00";
        }
        #endregion

        /// <summary>
        /// The arguments are ignored; each call returns a new 20-element array of zeros.
        /// </summary>
        public int[] GetSpectrumBuffer(int bands, int specHeight)
        {
            int[] spectrumbuffer = new int[20];
            return spectrumbuffer;
        }
    }
}
