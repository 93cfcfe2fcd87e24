/*
 * Rips audio CD tracks to files through the StarBurnX COM grabber on a background thread.
 * SetEncoding must run before Start, because it stores the items, type and target folder and binds
 * the drive to the grabber with WAV compression. EncodingThread walks the items in order, grabbing
 * each track. For MP3HD it grabs to a temporary WAV and passes that to a native MP3HD encoder.
 * When a grab throws, DoEncoding falls back to a WaveRipper and blocks until that ripper's finish
 * event fires. Progress, per-item results, errors and a final summary are raised through the
 * IRipper events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RocketDivision.StarBurnX;
using System.Threading;
using System.Runtime.InteropServices;
using System.Management;

namespace Kies.Plugin.DiscRipping
{
    public partial class StarburnRipper : IRipper
    {
        public event ProgressEventHandler OnBurnProgressEvent;
        public event FinishEventHandler OnFinishEvent;
        public event ResultEventHandler OnResultEvent;
        public event ErrorEventHandler OnErrorEvent;
        public event CancelEventHandler RippingCancelEvent;

		/// <summary>
		/// License key passed to StarBurnX.Initialize the first time InitStarBurn creates the
		/// object.
		/// </summary>
		private const string OCX_KEY = "YOUR_STARBURNX_LICENSE_KEY";


        /// <summary>
        /// Tags every ResultEventArgs and ErrorEventArgs this ripper raises.
        /// </summary>
        RipperType Type = RipperType.Starburn;

		private StarBurnX _starBurnX;

		/// <summary>
		/// Grabber that performs the track reads; SetEncoding sets its Drive and compression, and
		/// EncodingThread reads its LastError fields after each grab.
		/// </summary>
		private Grabber _currentEncoder;
		private IDrive _currentDrive;

		private DiscRipping _plugin;
		private List<RippingItem> _rippingItems = new List<RippingItem>();
		private RippingTypeItem _rippingTypeItem;
		private string _currentCompressingFile;
		private int _currentGrabbingTrackNum;
		private string _currentGrabbingFileName;
		/// <summary>
		/// 1-based position of the item being grabbed, reported as curIdx in progress events.
		/// </summary>
		private int _currentGrabbingCount = 0;
		/// <summary>
		/// Written by SetEncoding on the caller's thread and read later by EncodingThread and the
		/// WAV fallback.
		/// </summary>
		private string _crossThreadParam_targetFolder;
        private bool _isCanceled;
		private string _currentDriveLetter;

		/// <summary>
		/// StarBurnX is created and licensed before Initialize sets up the grabber.
		/// </summary>
		public StarburnRipper(DiscRipping plugin, string driveLetter )
        {
			_plugin = plugin;
			_currentDriveLetter = driveLetter;
			InitStarBurn();
			Initialize();
        }

		public void Initialize()
		{
			InitializeGrabber();
		}

		/// <summary>
		/// Creates and licenses the COM object only once; later calls return the same instance.
		/// </summary>
		private StarBurnX InitStarBurn()
		{
			if( null == _starBurnX) {
			    _starBurnX = new StarBurnXClass();

				_starBurnX.Initialize( OCX_KEY );
			}
			return _starBurnX;
		}

		/// <summary>
		/// Adds the list size, current position and file name to the two values the grabber stage
		/// supplies.
		/// </summary>
		private void OnProgress( int Percent, int TimeRemaining )
        {
            OnBurnProgressEvent( Percent, TimeRemaining, _rippingItems.Count, _currentGrabbingCount, _currentGrabbingFileName );
        }

		private void EncodingThread()
		{
            _isCanceled = false;

			int successCount = 0;
			// Starts at the total and is decremented only after a successful grab, so items
			// skipped by a cancel or an exception still count as remaining. For example, 5 items
			// with 3 successful grabs leaves 2.
			int remainCount = _rippingItems.Count;
			bool isFail = false;

			try
			{
				if( null != _currentEncoder )
				{
                    _currentGrabbingCount = 0;

					// The tray stays locked for the whole run, and is unlocked on a cancel or
					// eject break and again in finally.
					_currentEncoder.Drive.LockTray();

					remainCount = _rippingItems.Count;
                    // Cleared per run so an eject from a previous run does not stop this one.
                    IsDiscEject = false;
					foreach( RippingItem song in _rippingItems )
                    {
                        // Checked only at the top of each iteration, so a stop takes effect
                        // between tracks.
                        if (true == _isCanceled || true == IsDiscEject )
                        {
                            _currentEncoder.Drive.UnlockTray();
                            break;
                        }

                        _currentGrabbingFileName = song._reNamed;

                        // MP3HD 이면 temp 아래에 WAV 파일을 만든다.

                        if (_rippingTypeItem.Type == MusicType.MP3HD)
                        {
                            // For MP3HD the grab goes to the temp folder, e.g. "Track3.mp3"
                            // becomes %TEMP%\Track3.wav; Replace changes every ".mp3" in the name.
                            _currentCompressingFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(),_currentGrabbingFileName.Replace(".mp3", ".wav"));
                        }
                        else
                        {
                            _currentCompressingFile = System.IO.Path.Combine(_crossThreadParam_targetFolder, _currentGrabbingFileName);
                        }

                        _currentGrabbingTrackNum = song.TrackNumber;
                        _currentGrabbingCount++;

                        if (true == DoEncoding(song, _currentCompressingFile))
                        {
                            successCount++;
                            remainCount--;
                            _plugin.KiesLogger.Log(string.Format("Encoding Success : {0}", _currentCompressingFile));

                            if (_rippingTypeItem.Type == MusicType.MP3HD)
                            {
                                // The bitrate is the GetBitrate result scaled by 1000, e.g. 192
                                // becomes 192000.
                                int bitrate = DiscRippingUtil.GetBitrate(_rippingTypeItem.Quality) * 1000;
                                // Both paths reach the native encoder as UTF-16 byte arrays.
                                UnicodeEncoding unicodeEncoding = new UnicodeEncoding();

                                byte[] sourcePath = unicodeEncoding.GetBytes(_currentCompressingFile);
                                byte[] destinationPath = unicodeEncoding.GetBytes(System.IO.Path.Combine(_crossThreadParam_targetFolder, _currentGrabbingFileName));
                                int ret = MP3HDEncoderWrapper.encode_mp3HD(sourcePath, destinationPath, bitrate);

                                // A negative return marks the item FAILED, although successCount
                                // and remainCount were already updated for the grab.
                                if (ret < 0)
                                {
                                    OnResultEvent(new ResultEventArgs(Type, song, ResultCode.FAILED));
                                    continue;
                                }
                            }

                            OnResultEvent(new ResultEventArgs(Type, song, ResultCode.SUCCESS));
                        }
                        else
                        {
                            // An error event is raised only when the SDK reports a code. A false
                            // return caused by a cancel still produces a FAILED result without
                            // one.
                            if (_currentEncoder.LastErrorCode != STARBURN_RESULT_CODES.SB_SUCCESS)
                            {
                                isFail = true;
                                OnErrorEvent(new ErrorEventArgs(Type, ErrorType.Library, string.Format("SDK Error CODE:{0},SDK Error Message:{1}", _currentEncoder.LastErrorCode, _currentEncoder.LastError)));
                            }
                            _plugin.KiesLogger.Log(string.Format("Encoding Failed : {0}", _currentCompressingFile));
                            OnResultEvent(new ResultEventArgs(Type, song, ResultCode.FAILED));
						}
					}
				}
			}
			catch( Exception e)
			{
				// An exception abandons the remaining items, but finally still unlocks the tray
				// and may send the summary.
				string errmsg = string.Format("File:{0} - ErrorCode:{1},Error:{2}", _currentCompressingFile, _currentEncoder.LastErrorCode, _currentEncoder.LastError);
				_plugin.KiesLogger.Log(string.Format("Encoding Failed : {0}\r\n{1}", errmsg, e.ToString()));
			}
			finally
			{
				try
				{
					_currentEncoder.Drive.UnlockTray();
				}
				catch( Exception e )
				{
					_plugin.KiesLogger.Log( string.Format( "[DiscRipping] {0}", e.ToString() ) );
				}
				finally
				{
                    // The summary is sent unless the run was canceled; if the disc was ejected, it
                    // is sent even when canceled.
                    if( true != _isCanceled || true == IsDiscEject )
					OnFinishEvent( new ResultEventArgs( Type, successCount, remainCount, isFail ) );
				}
			}
		}

		/// <summary>
		/// Requires at least 50000 KB free on the target's root drive. For example, 40,000,000
		/// bytes / 1024 gives 39062, which returns false.
		/// </summary>
		private bool IsAvailableRipping(string targetPath)
		{
			System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo( targetPath );
			System.IO.DriveInfo driveInfo = new System.IO.DriveInfo( dirInfo.Root.FullName );

			if( ( driveInfo.AvailableFreeSpace / 1024 ) < 50000 )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Grabs synchronously into filePath. Any exception from the grab triggers the BASS WAV
		/// fallback to the same path. After a normal grab, a cancel returns false, and otherwise
		/// success means the grabber's LastError is empty.
		/// </summary>
		private bool DoEncoding( RippingItem item, string filePath )
		{
			bool success = false;
			_plugin.KiesLogger.Log(string.Format("File:{0} - Grabbing...Begin...", filePath ));
			try
			{
				_currentEncoder.GrabTrackAsAudio( item.TrackNumber, filePath );
			}
            catch(System.Runtime.InteropServices.COMException com)
            {
                _plugin.KiesLogger.Log(string.Format("Starburn SDK Error : Message : {0}",com.Message));
                _plugin.KiesLogger.Log(string.Format("Starburn SDK Error : ErrorCode : {0}", com.ErrorCode));
                _plugin.KiesLogger.Log(string.Format("Starburn SDK Error : InnerException : {0}", com.InnerException));
                _plugin.KiesLogger.Log(string.Format("Starburn SDK Error : StackTrace : {0}", com.StackTrace));
                _plugin.KiesLogger.Log(string.Format("Starburn SDK Error : Source : {0}", com.Source));
                _plugin.KiesLogger.Log(string.Format("Starburn SDK Error : FilePath : {0},ErrorCode:{1},Error:{2}", _currentCompressingFile, _currentEncoder.LastErrorCode, _currentEncoder.LastError));

                // The COM failure is logged in detail before the fallback is tried.
                if (WAVRipping_ForBASSLibrary(item, filePath) == true)
                {
                    return true;
                }
                else
                {
                    // The error is reported only when the fallback also fails.
                    OnErrorEvent(new ErrorEventArgs(Type, ErrorType.Library, _currentEncoder.LastErrorCode));
                    return false;
                }
            }
			catch( Exception e )
			{
                if (WAVRipping_ForBASSLibrary(item, filePath) == true)
                {
                    return true;
                }
                else
                {
                    _plugin.KiesLogger.Log(e.ToString());
                    OnErrorEvent(new ErrorEventArgs(Type, ErrorType.System, e));
                    return false;
                }
			}

            // Checked after the grab returns, so a track grabbed during a cancel is not counted.
            if ( _isCanceled == true )
                return false;

			if( string.IsNullOrEmpty( _currentEncoder.LastError ) )
			{
				success = true;
			}
			

			_plugin.KiesLogger.Log(string.Format("File:{0} - Grabbing...End...", filePath ));
			return success;
		}

        WaveRipper wavRipper=null;
        /// <summary>
        /// Starts unsignaled; WavRippingFinishEvent signals it to release the waiting encoding
        /// thread.
        /// </summary>
        AutoResetEvent waitWavRippingEnd=new AutoResetEvent(false);
        /// <summary>
        /// Builds a fresh WaveRipper for this one item and wires its progress and finish events. It
        /// also subscribes that ripper's Stop to RippingCancelEvent so a cancel reaches it. The
        /// calling thread then blocks until the finish handler reports the outcome.
        /// </summary>
        private bool WAVRipping_ForBASSLibrary(RippingItem item,string filePath)
        {
            // Clears any leftover signal so WaitOne waits for this run's finish.
            waitWavRippingEnd.Reset();

            this.wavRipper = new WaveRipper(_plugin,_currentDriveLetter);

            this.wavRipper.RippingItems.Add(item);
            this.wavRipper.FilePath=filePath;
            this.wavRipper.SetEncoding(_currentDriveLetter, _crossThreadParam_targetFolder, _rippingTypeItem, this.wavRipper.RippingItems);

            this.wavRipper.OnBurnProgressEvent += new ProgressEventHandler(progressEvent);
            this.wavRipper.OnFinishEvent += new FinishEventHandler(WavRippingFinishEvent);

            this.RippingCancelEvent += new CancelEventHandler(wavRipper.Stop);
            this.wavRipper.Start();

            // No timeout; the thread returns only after WavRippingFinishEvent calls Set.
            waitWavRippingEnd.WaitOne();

            return this.WavRippingSuccess;
        }
        bool WavRippingSuccess { get; set; }
        /// <summary>
        /// Removal with new delegate instances works because delegates compare equal by target and
        /// method. The fallback succeeds only when FailedCount is 0, and Set must come last so the
        /// waiter reads the final WavRippingSuccess.
        /// </summary>
        public void WavRippingFinishEvent(ResultEventArgs e)
        {
            this.wavRipper.OnBurnProgressEvent -= new ProgressEventHandler(progressEvent);
            this.wavRipper.OnFinishEvent -= new FinishEventHandler(WavRippingFinishEvent);

            this.RippingCancelEvent -= new CancelEventHandler(wavRipper.Stop);

            if(e.FailedCount==0)
            {
                WavRippingSuccess = true;
            }
            else
            {
                WavRippingSuccess = false;
            }

            waitWavRippingEnd.Set();
        }

        /// <summary>
        /// Forwards only the percent, with the time remaining reported as 0.
        /// </summary>
        public void progressEvent(int percent, int itemRemaining, int totalCount, int curIdx, string FileName)
        {
            this.OnProgress(percent, 0);
        }

        /// <summary>
        /// Track 7 with WAV compression gives "Track7.wav"; any other compression gives ".wma".
        /// </summary>
        private string ReName(int trackNumber)
		{
            string ext = _currentEncoder.AudioCompression == STARBURN_AUDIO_COMPRESSION.SB_AC_WAV ? ".wav" : ".wma";

            string reNamed = string.Format("Track{0}{1}", trackNumber, ext);


			return reNamed;
		}


		private void RemovedDisc()
		{
			StopEncoding();
		}

		/// <summary>
		/// Refreshes the drive list and returns the first drive whose letter matches by string
		/// Equals. It returns null if nothing matches or StarBurnX was never created.
		/// </summary>
		public IDrive GetDrive(string driveLetter)
		{
			IDrive searchedDrive = null;

			if( null == _starBurnX) return null;

			_starBurnX.Refresh();

			foreach( IDrive drive in _starBurnX.Drives )
			{
				if( drive.DriveInfo.Letter.Equals( driveLetter ) )
				{
					searchedDrive = drive;
					break;
				}
			}
			return searchedDrive;
		}

		public void Start()
		{
			// A background thread, so an unfinished rip does not keep the process alive.
			Thread th = new Thread( new ThreadStart( EncodingThread ));
			th.IsBackground = true;
			th.Start();
        }

        public void Stop()
        {
            StopEncoding();
        }

        bool IsDiscEject { get; set; }

        public void Stop(bool IsDiscEject)
        {
            StopEncoding();
            // The flag is set after StopEncoding returns; the loop and the finally block read it.
            this.IsDiscEject = IsDiscEject;
        }

        public void SetEncoding(string driveLetter, string destinationPath, RippingTypeItem rippingType, List<RippingItem> rippingItems)
		{
			_crossThreadParam_targetFolder = destinationPath;
			_rippingItems = rippingItems;
			_rippingTypeItem = rippingType;

			// The drive is looked up only on the first call, and later calls reuse it even if
			// driveLetter differs.
			if( null == _currentDrive )
			{
				_currentDrive = GetDrive( driveLetter );
			}

			// The `as` cast yields null when the drive is not a Drive, which leaves IsReady false.
			_currentEncoder.Drive = _currentDrive as Drive;
			// Compression is always WAV, so ReName produces ".wav" names.
			_currentEncoder.AudioCompression = STARBURN_AUDIO_COMPRESSION.SB_AC_WAV;
			_currentEncoder.IgnoreBadBlocks = true;
		}

		/// <summary>
		/// True once SetEncoding has bound a drive to the grabber.
		/// </summary>
		public bool IsReady()
		{
			if( null != _currentEncoder.Drive ) return true;

			return false;
		}
    }


}
