/*
 * Gives the player one shared object that forwards play, pause, stop, seek, volume, spectrum and
 * preset requests to BassManager while the source is a file. It tracks the source type and play
 * state in two public int fields. SetSource stops whatever was playing, records the new type,
 * loads the file and subscribes to the end-of-playback event; Stop clears the source back to
 * NoSource. For any source other than a file, the commands skip BassManager, the state changes
 * still happen, and queries return -1 or null.
 */
using Un4seen.Bass;

namespace CalleVex.Media.Play
{
    public class MusicPlayManager
    {
        #region Private

        #region Member Variable

        /// <summary>
        /// Created once when the class is first used; Instance just returns it, and the constructor
        /// captures BassManager.Instance.
        /// </summary>
        private static MusicPlayManager _instance = new MusicPlayManager();
        private static readonly object _singletonLock = new object();
        private BassManager _bassManager;

        #endregion

        #region Constructor
        private MusicPlayManager()
        {
            _bassManager = BassManager.Instance;
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// BassManager raises this at the end of playback. Only the state becomes Stop; the source
        /// stays File, so later calls still go to BassManager.
        /// </summary>
        private void EndPositionEvent()
        {
            _playState = (int)_enumPlayState.Stop;
        }
        #endregion

        #endregion

        #region Public

        #region Property

        /// <summary>
        /// Set only when loading a file fails, and not cleared by a later success.
        /// </summary>
        public BASSError LastError
        {
            get;
            set;
        }


        public static MusicPlayManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Both fields hold enum ordinals as plain ints and are compared by casting the enum
        /// values.
        /// </summary>
        public int _sourceType = (int)_enumSourceType.NoSource;
        public int _playState = (int)_enumPlayState.Stop;
        /// <summary>
        /// The aliases share values with the first three names, so Playing equals Play (0), Paused
        /// equals Pause (1) and Stopped equals Stop (2).
        /// </summary>
        public enum _enumPlayState
        {
            Play,
            Pause,
            Stop,
            // Names that the contents manager (091) uses.
            Playing = Play,
            Paused = Pause,
            Stopped = Stop
        }
        public enum _enumSourceType
        {
            NoSource,
            File,
            Streaming
        }
        #endregion Property


        /// <summary>
        /// Outside a file source, Play reports success and sets the state to Play without any
        /// playback. Right after Stop, for example, the source is NoSource and this returns true.
        /// </summary>
        public bool Play()
        {
            switch (_sourceType)
            {
                case (int)_enumSourceType.File:
                    if (_bassManager.Play() == false)
                        return false;
                    break;
            }
            _playState = (int)_enumPlayState.Play;
            return true;
        }


        public bool Pause()
        {
            switch (_sourceType)
            {
                case (int)_enumSourceType.File:
                    if (_bassManager.Pause() == false)
                        return false;
                    break;
            }
            _playState = (int)_enumPlayState.Pause;
            return true;
        }


        public bool Stop()
        {
            switch (_sourceType)
            {
                case (int)_enumSourceType.File:
                    if (_bassManager.Stop() == false)
                        return false;
                    break;
            }
            _playState = (int)_enumPlayState.Stop;
            // Clearing the source means every later call skips BassManager until SetSource loads a
            // file again.
            _sourceType = (int)_enumSourceType.NoSource;
            return true;
        }


        public bool SetPosition(double pos)
        {
            switch (_sourceType)
            {
                case (int)_enumSourceType.File:
                    if (_bassManager.SetPosition(pos) == false)
                        return false;
                    break;
            }
            return true;
        }


        /// <summary>
        /// -1 marks the absence of a file source; GetElapsed uses the same value.
        /// </summary>
        public double GetPosition()
        {
            switch (_sourceType)
            {
                case (int)_enumSourceType.File:
                    return _bassManager.GetPosition();
                default:
                    return -1;
            }
        }

        public int GetElapsed()
        {
            switch (_sourceType)
            {
                case (int)_enumSourceType.File:
                    return _bassManager.GetElapsed();
                default:
                    return -1;
            }
        }

        public bool SetVolume(double value)
        {
            switch (_sourceType)
            {
                case (int)_enumSourceType.File:
                    if (_bassManager.SetVolume(value) == false)
                        return false;
                    break;
            }
            return true;
        }


        public bool SetSource(string sourcePath, _enumSourceType sourceType)
        {
            // The old source is stopped first and its result is ignored. The type is recorded
            // before the load, so when a file fails to load the source still reads File and later
            // calls go to BassManager.
            Stop();
            _sourceType = (int)sourceType;

            switch (sourceType)
            {
                case _enumSourceType.File:
                    if (_bassManager.SetSource(sourcePath) == false)
                    {
                        LastError = _bassManager.LastError;
                        return false;
                    }
                    // Subscribing after a successful load makes the end of playback set the state
                    // to Stop.
                    _bassManager.EndPositionEvent += EndPositionEvent;
                    break;
            }
            return true;
        }
        public bool SetSource(string sourcePath)
        {
            return SetSource(sourcePath, _enumSourceType.File);
        }

        public int[] GetSpectrumBuffer(int bands, int specHeight)
        {
            switch (_sourceType)
            {
                case (int)_enumSourceType.File:
                    return _bassManager.GetSpectrumBuffer(bands, specHeight);
                default:
                    return null;
            }
        }

        public void SetPreset(int mode)
        {
            if (_sourceType == (int)_enumSourceType.File)
            {
                _bassManager.SetPreset(mode);
            }
        }

        public string GetDurationString()
        {
            switch (_sourceType)
            {
                case (int)_enumSourceType.File:
                    return _bassManager.GetDurationString();
            }
            return null;
        }

        public string GetPositionString()
        {
            switch (_sourceType)
            {
                case (int)_enumSourceType.File:
                    return _bassManager.GetPositionString();
            }
            return null;
        }

        #endregion Public
    }
}
