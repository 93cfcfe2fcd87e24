/*
 * Rips audio CD tracks to files through the grabber SDK on a background thread. Callers first
 * choose an encoding with SetEncodingSetting, set m_currentDrive and then call Grab. Grab stores
 * the track list and target folder in fields and starts a thread running DoGrab. DoGrab walks the
 * tracks, writes each one through the private Grab overload and raises OnFinishEvent when it is
 * done. The cancel methods record a reason and call StopGrab, and the loop checks the shared
 * m_isCanceled flag between tracks.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using RocketDivision.StarBurnX;
using System.Threading;
using System.Diagnostics;
using System.IO;

namespace CalleVex.Widget.CDRip
{
    /// <summary>
    /// Event payload passed to ExceptionEvent, bundling the grabber's result code and message with
    /// the caught exception.
    /// </summary>
    public class SDKException : EventArgs 
    {
        public STARBURN_RESULT_CODES STARBURN_RESULT_CODES { get; set; }
        public string RESULT_MESSAGE { get; set; }
        public Exception Exception { get; set; }

        public SDKException(STARBURN_RESULT_CODES _code, string _msg, Exception ex)
        {
            this.STARBURN_RESULT_CODES = _code;
            this.RESULT_MESSAGE = _msg;
            this.Exception = ex;
        }
    }

    public partial class GrabberHelper
    {
        /// <summary>
        /// Created once in the constructor; the per-run grab goes through m_currentGrabber instead.
        /// </summary>
        public Grabber m_grabber = null;
        private Grabber m_currentGrabber = null;
        public Drive m_currentDrive = null;
        public DiscInfo m_currentDiscInfo = null;
        private string m_currentCompressingFile = null;
        /// <summary>
        /// Progress state written by the worker thread and read by the progress forwarders;
        /// m_currentGrabbingCount is the 1-based position of the track being grabbed.
        /// </summary>
        private int m_currentGrabbingTrackNum = 0;
        private string m_currentGrabbingFileName = null;
        private int m_currentGrabbingCount = 0;

        /// <summary>
        /// Event
        /// </summary>
        public event OnProgressEventHandler OnBurnProgressEvent;
        public event OnCompressingEventHandler OnCompressionEvent;
        public event OnFinishProgressHandler OnFinishEvent;
        public event ErrorEventHandler ExceptionEvent;

        public GrabberHelper()
        {
            m_grabber = new GrabberClass();
        }

        public string GetBitrate(MusicQuality _musicQuality)
        {
            string strBitrate = string.Empty;
            switch (_musicQuality)
            {
                case MusicQuality.LOW:
                    strBitrate = "128K";
                    break;
                case MusicQuality.NORMAL:
                    strBitrate = "192K";
                    break;
                case MusicQuality.HIGH1:
                    strBitrate = "256K";
                    break;
                case MusicQuality.HIGH2:
                    strBitrate = "320K";
                    break;
                default:
                    break;
            }
            return strBitrate;
        }

        public void SetEncodingSetting(MusicType _musicType, MusicQuality _musicQuality)
        {
            switch (_musicType)
            {
                case MusicType.WAV:
                    m_audio_compression = STARBURN_AUDIO_COMPRESSION.STARBURN_AUDIO_COMPRESSION_None;
                    break;
                case MusicType.WMA:
                    switch (_musicQuality)
                    {
                        case MusicQuality.LOW:
                            m_audio_compression = STARBURN_AUDIO_COMPRESSION.STARBURN_AUDIO_COMPRESSION_128k;
                            break;
                        case MusicQuality.NORMAL:
                            m_audio_compression = STARBURN_AUDIO_COMPRESSION.STARBURN_AUDIO_COMPRESSION_192k;
                            break;
                        case MusicQuality.HIGH1:
                            m_audio_compression = STARBURN_AUDIO_COMPRESSION.STARBURN_AUDIO_COMPRESSION_256k;
                            break;
                        case MusicQuality.HIGH2:
                            m_audio_compression = STARBURN_AUDIO_COMPRESSION.STARBURN_AUDIO_COMPRESSION_320k;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    m_audio_compression = STARBURN_AUDIO_COMPRESSION.STARBURN_AUDIO_COMPRESSION_128k;
                    break;
            }
        }

        #region OnFileCompressingProgress
        /// <summary>
        /// Forwards compression progress with the total track count, the current position and the
        /// output file name, so a handler can show something like "track 2 of 5, 40%".
        /// </summary>
        private void OnFileCompressingProgress(int Percent)
        {
            OnCompressionEvent(Percent, m_crossThreadParam_selectedTracks.Count, m_currentGrabbingCount, m_currentGrabbingFileName);
        }

        private void OnProgress(int Percent, int TimeRemaining)
        {
            OnBurnProgressEvent(Percent, TimeRemaining, m_crossThreadParam_selectedTracks.Count, m_currentGrabbingCount, m_currentGrabbingFileName);
        }
        #endregion

        #region Grab

        private ObservableCollection<RippingItem> m_crossThreadParam_selectedTracks = new ObservableCollection<RippingItem>();
        private string m_crossThreadParam_targetFolder;

        /// <summary>
        /// Returns as soon as the worker thread starts, and completion is reported only through
        /// OnFinishEvent. InitializeGrabber runs first because every following line configures
        /// m_currentGrabber. Bad blocks are ignored, so a scratched sector does not abort the
        /// track.
        /// </summary>
        public void Grab(ObservableCollection<RippingItem> _rippingItems, string _targetfolder)
        {
            try
            {
                InitializeGrabber();

                m_currentGrabber.Drive = m_currentDrive;

                m_currentGrabber.AudioCompression = m_audio_compression;
                m_currentGrabber.IgnoreBadBlocks = true;
                // These two fields hand the arguments to DoGrab, which takes no parameters; the
                // collection is read by the worker while the caller still holds it.
                m_crossThreadParam_selectedTracks = _rippingItems;
                m_crossThreadParam_targetFolder = _targetfolder;
                Thread thread = new Thread(new ThreadStart(DoGrab));
                thread.Start();
            }
            catch (Exception e)
            {
                ExceptionEvent(new SDKException(m_currentGrabber.LastErrorCode, m_currentGrabber.LastError, e));
            }
        }

        /// <summary>
        /// Runs on the worker thread started by Grab.
        /// </summary>
        public void DoGrab()
        {
            try
            {
                if (m_currentGrabber != null)
                {
                    string extension = m_currentGrabber.AudioCompression == STARBURN_AUDIO_COMPRESSION.STARBURN_AUDIO_COMPRESSION_None ? ".wav" : ".wma";
                    Trace.WriteLine("Type:" + extension);

                    // Reset per run so that progress positions count from 1 again.
                    m_currentGrabbingCount = 0;
                    m_currentDrive.LockTray();
                    // Cancellation is only noticed between tracks or after a failed track, never
                    // in the middle of GrabTrackAsAudio.
                    foreach (var r in m_crossThreadParam_selectedTracks)
                    {
                        if (m_isCanceled)
                        {
                            break;
                        }
                        m_currentGrabbingFileName = r._reNamed;
                        // The output path is the target folder joined with the item's _reNamed
                        // value, for example "C:\Music" and "Song.wma" give "C:\Music\Song.wma".
                        m_currentCompressingFile = m_crossThreadParam_targetFolder + "\\" + m_currentGrabbingFileName;
                        m_currentGrabbingTrackNum = r.TrackNumber;
                        // Incremented before the grab so progress events for the first track
                        // report position 1.
                        m_currentGrabbingCount += 1;
                        if (!Grab(r.TrackNumber, m_currentCompressingFile))
                        {
                            if (m_isCanceled)
                            {
                                break;
                            }
                            Trace.WriteLine(string.Format("File:{0} - ErrorCode:{1},Error:{2}", m_currentCompressingFile, m_currentGrabber.LastErrorCode, m_currentGrabber.LastError));
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Trace.WriteLine(string.Format("File:{0} - ErrorCode:{1},Error:{2}", m_currentCompressingFile, m_currentGrabber.LastErrorCode, m_currentGrabber.LastError));
                ExceptionEvent(new SDKException(m_currentGrabber.LastErrorCode, m_currentGrabber.LastError, exp));
            }
            finally
            {
                try
                {
                    // Success or failure comes from the grabber's LastErrorCode after the loop,
                    // not from the per-track return values of Grab.
                    if (m_currentGrabber != null)
                    {
                        if (m_currentGrabber.LastErrorCode == STARBURN_RESULT_CODES.STARBURN_RESULT_CODE_NoError)
                        {
                            OnFinishEvent(ResultCode.SUCCESS);
                        }
                        else
                        {
                            OnFinishEvent(ResultCode.FAILED);
                        }
                    }
                }
                catch
                { }
                finally
                {
                    UninitializeCurrentGrabber();
                }
                // Cleared last so the next Grab call does not stop at its first track.
                m_isCanceled = false;
            }
        }

        /// <summary>
        /// Fallback name used by the retry in Grab. With a target folder of "C:\Music", track 3 and
        /// WMA compression, it returns "C:\Music\Track3.wma".
        /// </summary>
        private string ReName(int trackNumber)
        {
            string extension = m_currentGrabber.AudioCompression == STARBURN_AUDIO_COMPRESSION.STARBURN_AUDIO_COMPRESSION_None ? ".wav" : ".wma";
            return m_crossThreadParam_targetFolder + "\\" + string.Format("Track{0}{1}", trackNumber, extension);
        }

        /// <summary>
        /// Returns true when LastError is null or empty after the attempt, including when a retry
        /// succeeded. Errors other than the two retryable codes are reported through ExceptionEvent
        /// and then still judged by LastError.
        /// </summary>
        private bool Grab(int trackNumber, string filePath)
        {
            bool grabResult = false;
            Trace.WriteLine(string.Format("File:{0} - Grabbing...Begin...", filePath));
            try
            {
                m_currentGrabber.GrabTrackAsAudio(trackNumber, filePath);
            }
            catch (Exception e)
            {
                // On a file-exists or generic grab error the track is retried once under the name
                // "Track{n}.wav/.wma" in the target folder, unless that name already failed. The
                // retry's own result is discarded, so success is judged afterwards from LastError
                // alone.
                if (m_currentGrabber.LastErrorCode == STARBURN_RESULT_CODES.STARBURN_RESULT_CODE_AudioGrabber_Grabbing_Error_FileExist
                    || m_currentGrabber.LastErrorCode == STARBURN_RESULT_CODES.STARBURN_RESULT_CODE_AudioGrabber_Grabbing_Error)
                {
                    Trace.WriteLine(string.Format("File:{0} - ErrorCode:{1},Error:{2}", m_currentCompressingFile, m_currentGrabber.LastErrorCode, m_currentGrabber.LastError));
                    string retryPath = ReName(trackNumber);
                    // The name comparison stops the recursion: the retry runs with the fallback
                    // path, so a second failure takes this branch with equal paths and does not
                    // grab again.
                    if (!string.Equals(filePath, retryPath, StringComparison.OrdinalIgnoreCase))
                    {
                        Grab(trackNumber, retryPath);
                    }
                }
                else
                {
                    ExceptionEvent(new SDKException(m_currentGrabber.LastErrorCode, m_currentGrabber.LastError, e));
                }
            }
            if (string.IsNullOrEmpty(m_currentGrabber.LastError))
            {
                grabResult = true;
            }
            Trace.WriteLine(string.Format("File:{0} - Grabbing...End...", filePath));
            return grabResult;
        }
        #endregion 

        /// <summary>
        /// Public flag shared with the worker thread; DoGrab reads it between tracks and clears it
        /// in its finally block.
        /// </summary>
        public bool m_isCanceled = false;
        /// <summary>
        /// Records why the last stop was requested; each of the three cancel methods sets it before
        /// calling StopGrab.
        /// </summary>
        public CancelReason m_CancelReason = CancelReason.Initialize;

        /// <summary>
        /// Set by SetEncodingSetting and copied onto the grabber in Grab. WAV maps to no
        /// compression and WMA maps to the matching bitrate. A WMA request with an unmatched
        /// quality leaves the previous value, and any other type falls back to 128k.
        /// </summary>
        private STARBURN_AUDIO_COMPRESSION m_audio_compression;

        #region Cancel
        /// <summary>
        /// Remove Disc
        /// </summary>
        public void RemovedDisc()
        {
            m_CancelReason = CancelReason.TrayOut;
            StopGrab();
        }

        /// <summary>
        /// Marks the stop as user-requested; RemovedDisc and RemovedDrive differ only in the reason
        /// they store.
        /// </summary>
        public void CancelGrab()
        {
            m_CancelReason = CancelReason.User;
            StopGrab();
        }

        public void RemovedDrive()
        {
            m_CancelReason = CancelReason.Disconnected;
            StopGrab();
        }

        #endregion
    }
}
