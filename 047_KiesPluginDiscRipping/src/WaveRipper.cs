/*
 * Rips a list of CD tracks to WAV files on a background thread with the BASS CD add-on. Start
 * launches RipThread, which rips each item of RippingItems in order through RipTrack, releases the
 * drive and raises a result for that track, then raises one finish event with the counts. All
 * events fire on that worker thread. Stop only sets a flag that both loops poll.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Cd;

namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// Rips tracks to WAV files with BASS (the fallback of StarburnRipper): each track's audio is
    /// decoded from the CD and written as 44.1 kHz, 16-bit stereo PCM to FilePath, or, when that
    /// is empty, to the destination folder under the track's name.
    /// </summary>
    public class WaveRipper : IRipper
    {
        public event ProgressEventHandler OnBurnProgressEvent;
        public event FinishEventHandler OnFinishEvent;
        public event ResultEventHandler OnResultEvent;
        public event ErrorEventHandler OnErrorEvent;

        private readonly RipperType Type = RipperType.Bass;
        private DiscRipping _plugin;
        private int _curDrive;
        private string _targetPath;
        /// <summary>
        /// Volatile because Stop writes the flag on the caller's thread while the worker thread
        /// reads it.
        /// </summary>
        private volatile bool _isCanceled;

        public List<RippingItem> RippingItems { get; private set; }
        public string FilePath { get; set; }

        public WaveRipper(DiscRipping plugin, string driveLetter)
        {
            _plugin = plugin;
            RippingItems = new List<RippingItem>();
            SetDrive(driveLetter);
        }

        /// <summary>
        /// Keeps the index of the last drive whose letter matches. The comparison is one
        /// case-sensitive character, so "D" matches but "D:" or "d" does not; with no match,
        /// _curDrive stays as it was (0 at first).
        /// </summary>
        private void SetDrive(string driveLetter)
        {
            BASS_CD_INFO[] infos = BassCd.BASS_CD_GetInfos();
            for (int index = 0; index < infos.Length; index++)
            {
                if (infos[index].DriveLetter.ToString().Equals(driveLetter))
                    _curDrive = index;
            }
        }

        public void Initialize()
        {
        }

        public void Start()
        {
            _isCanceled = false;
            Thread thread = new Thread(RipThread);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Neither Stop overload halts at once: the read loop ends after its current buffer, and
        /// the track loop stops before the next item.
        /// </summary>
        public void Stop()
        {
            _isCanceled = true;
        }

        public void Stop(bool IsDiscEject)
        {
            _isCanceled = true;
        }

        public void SetEncoding(string driveLetter, string destinationPath, RippingTypeItem rippingType, List<RippingItem> rippingItems)
        {
            SetDrive(driveLetter);
            _targetPath = destinationPath;
            RippingItems = rippingItems;
        }

        public bool IsReady()
        {
            return true;
        }

        private void RipThread()
        {
            int successCount = 0;
            int index = 0;
            foreach (RippingItem item in RippingItems)
            {
                if (_isCanceled)
                    break;
                index++;
                // When FilePath is set, every track is written to that one path.
                string path = string.IsNullOrEmpty(FilePath) ? Path.Combine(_targetPath, item._reNamed) : FilePath;
                bool success = false;
                try
                {
                    success = RipTrack(item, path, index);
                }
                catch (Exception e)
                {
                    if (OnErrorEvent != null)
                        OnErrorEvent(new ErrorEventArgs(Type, ErrorType.System, e));
                }
                finally
                {
                    // The release runs even after an exception, so the drive is freed after each
                    // track.
                    BassCd.BASS_CD_Release(_curDrive);
                }
                if (success)
                    successCount++;
                if (OnResultEvent != null)
                    OnResultEvent(new ResultEventArgs(Type, item, success ? ResultCode.SUCCESS : ResultCode.FAILED));
            }

            // Tracks never tried after a cancel count as failed: with 5 items and 2 ripped before
            // Stop, this reports 2 successes, 3 failures and Result FAILED.
            if (OnFinishEvent != null)
                OnFinishEvent(new ResultEventArgs(Type, successCount, RippingItems.Count - successCount, successCount < RippingItems.Count));
        }

        private bool RipTrack(RippingItem item, string path, int index)
        {
            // BASS numbers tracks from 0 while TrackNo starts at 1. The decode flag gives a stream
            // that is read only through BASS_ChannelGetData, and 0 means the stream could not be
            // opened.
            int chan = BassCd.BASS_CD_StreamCreate(_curDrive, item.TrackNo - 1, BASSFlag.BASS_STREAM_DECODE);
            if (chan == 0)
                return false;

            long total = Bass.BASS_ChannelGetLength(chan);
            long written = 0;
            byte[] buffer = new byte[20000];
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                // A header with length 0 reserves the 44 bytes until the real length is known.
                WriteWaveHeader(writer, 0);
                int len;
                while (!_isCanceled && (len = Bass.BASS_ChannelGetData(chan, buffer, buffer.Length)) > 0)
                {
                    writer.Write(buffer, 0, len);
                    written += len;
                    // The long product keeps the percentage from overflowing: 26,460,000 of
                    // 52,920,000 bytes gives 50.
                    if (OnBurnProgressEvent != null && total > 0)
                        OnBurnProgressEvent((int)(written * 100 / total), 0, RippingItems.Count, index, item._reNamed);
                }
                // The rewritten header has the same 44 bytes, so it replaces only the placeholder.
                // A cancelled or short read returns false below but leaves the partial file on
                // disk.
                writer.Seek(0, SeekOrigin.Begin);
                WriteWaveHeader(writer, (int)written);
            }
            Bass.BASS_StreamFree(chan);
            return !_isCanceled && written == total;
        }

        /// <summary>
        /// The 44-byte RIFF header of a 44.1 kHz, 16-bit stereo PCM file with dataLength bytes.
        /// </summary>
        private static void WriteWaveHeader(BinaryWriter writer, int dataLength)
        {
            // BinaryWriter writes these ASCII chars as one byte each. The RIFF size, 36 +
            // dataLength, is the file length minus the 8 bytes of "RIFF" and the size field.
            writer.Write(new[] { 'R', 'I', 'F', 'F' });
            writer.Write(36 + dataLength);
            writer.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
            writer.Write(16);
            // Format 1 is PCM with 2 channels. The byte rate of 176,400 is 44,100 frames times 4
            // bytes per frame (2 channels of 16 bits), which is also the block align.
            writer.Write((short)1);
            writer.Write((short)2);
            writer.Write(44100);
            writer.Write(44100 * 4);
            writer.Write((short)4);
            writer.Write((short)16);
            writer.Write(new[] { 'd', 'a', 't', 'a' });
            writer.Write(dataLength);
        }
    }
}
