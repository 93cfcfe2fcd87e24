// Stand-in for the StarBurnX optical-drive COM server (RocketDivision.StarBurnX interop), which
// no registry serves. A device can't be had here: the server lists no drives, and a grab
// without a drive fails with a COM error and its result code.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace RocketDivision.StarBurnX
{
    public enum STARBURN_RESULT_CODES
    {
        SB_SUCCESS = 0,
        SB_FAILED = 1,
        SB_INVALID_PARAMETER = 3,
        SB_CANCELLED = 12,
    }

    public enum STARBURN_AUDIO_COMPRESSION
    {
        SB_AC_WAV = 0,
        SB_AC_WMA = 1,
    }

    public class DriveInfo
    {
        public string Letter { get; set; }
    }

    public interface IDrive
    {
        DriveInfo DriveInfo { get; }
        void LockTray();
        void UnlockTray();
    }

    public class Drive : IDrive
    {
        public DriveInfo DriveInfo { get; set; }
        public bool IsTrayLocked { get; private set; }

        public void LockTray()
        {
            IsTrayLocked = true;
        }

        public void UnlockTray()
        {
            IsTrayLocked = false;
        }
    }

    public interface StarBurnX
    {
        IList<IDrive> Drives { get; }
        void Initialize(string key);
        void Refresh();
    }

    public class StarBurnXClass : StarBurnX
    {
        private readonly List<IDrive> drives = new List<IDrive>();

        public IList<IDrive> Drives
        {
            get { return drives; }
        }

        public void Initialize(string key)
        {
        }

        /// <summary>
        /// Looks for optical drives again; none are attached here.
        /// </summary>
        public void Refresh()
        {
            drives.Clear();
        }
    }

    public interface Grabber
    {
        Drive Drive { get; set; }
        STARBURN_AUDIO_COMPRESSION AudioCompression { get; set; }
        bool IgnoreBadBlocks { get; set; }
        STARBURN_RESULT_CODES LastErrorCode { get; }
        string LastError { get; }
        void GrabTrackAsAudio(int trackNumber, string fileName);
        void Cancel();
    }

    public class GrabberClass : Grabber
    {
        public Drive Drive { get; set; }
        public STARBURN_AUDIO_COMPRESSION AudioCompression { get; set; }
        public bool IgnoreBadBlocks { get; set; }
        public STARBURN_RESULT_CODES LastErrorCode { get; private set; }
        public string LastError { get; private set; }

        public void GrabTrackAsAudio(int trackNumber, string fileName)
        {
            LastErrorCode = Drive == null ? STARBURN_RESULT_CODES.SB_INVALID_PARAMETER : STARBURN_RESULT_CODES.SB_FAILED;
            LastError = string.Format("Track {0} can't be read: no drive.", trackNumber);
            throw new COMException(LastError, (int)LastErrorCode);
        }

        public void Cancel()
        {
            LastErrorCode = STARBURN_RESULT_CODES.SB_CANCELLED;
            LastError = "Cancelled.";
        }
    }
}
