// Stand-in for the StarBurnX optical-drive COM server (RocketDivision.StarBurnX interop), which
// no registry serves. A device can't be had here: the server lists no drives, and a grab, burn,
// verify or erase without a drive fails with a COM error and its result code. The burners keep
// their file tree and track list in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace RocketDivision.StarBurnX
{
    public enum STARBURN_RESULT_CODES
    {
        SB_SUCCESS = 0,
        SB_FAILED = 1,
        SB_INVALID_PARAMETER = 3,
        SB_CANCELLED = 12,
        STARBURN_RESULT_CODE_NoError = SB_SUCCESS,
        STARBURN_DEVICE_NOT_AVAILABLE = 20,
        STARBURN_RESULT_CODE_AudioGrabber_Grabbing_Error = 21,
        STARBURN_RESULT_CODE_AudioGrabber_Grabbing_Error_FileExist = 22,
        STARBURN_RESULT_CODE_NO_ERROR = SB_SUCCESS,
        ERROR_SUCCESS = SB_SUCCESS,
        kResultNoErrors = SB_SUCCESS,
        SB_FILE_NOT_FOUND = 23,
    }

    /// <summary>
    /// Kinds of disc that DiscInfo.DiscType reports.
    /// </summary>
    public enum DiscTypes
    {
        DISC_TYPE_NO_DISC = 0,
        DISC_TYPE_CD_ROM = 1,
        DISC_TYPE_CD_R = 2,
        DISC_TYPE_CD_RW = 4,
        DISC_TYPE_DVD_ROM = 16,
        DISC_TYPE_DVD_R = 32,
        DISC_TYPE_DVD_RW_DISC_AT_ONCE = 512,
        DISC_TYPE_DVD_RW_JUMP = 1024,
        DISC_TYPE_DVD_RW_SEQUENTIAL = 2048,
        DISC_TYPE_DVD_PLUS_R = 4096,
        DISC_TYPE_DVD_PLUS_RW = 16384,
    }

    public static class DiscType
    {
        public const int DiscType_None = (int)DiscTypes.DISC_TYPE_NO_DISC;
    }

    public enum STARBURN_DISC_STATUS
    {
        BLANK = 0,
        OPEN = 1,
        COMPLETED = 2,
    }

    public enum STARBURN_WRITE_MODE
    {
        MODE_AUTO = 0,
        STARBURN_WRITE_MODE_DAO = 1,
    }

    public enum STARBURN_NAME_COLLISION_SOLUTION
    {
        NAME_SOLUTION_KEEP_OLD = 0,
        NAME_SOLUTION_KEEP_NEW = 1,
    }

    public enum STARBURN_DRIVE_STATE
    {
        STARBURN_DRIVE_STATE_NO_MEDIUM = 0,
        STARBURN_DRIVE_STATE_MEDIUM = 1,
    }

    public enum STARBURN_DEBUG_FACILITIES
    {
        STARBURN_DEBUG_NONE = 0,
        STARBURN_DEBUG_AUDIO_GRABBER = 1,
        DEBUG_FACILITY_WRITE_LOG = 2,
    }

    public enum STARBURN_AUDIO_COMPRESSION
    {
        SB_AC_WAV = 0,
        SB_AC_WMA = 1,
        STARBURN_AUDIO_COMPRESSION_None = SB_AC_WAV,
        STARBURN_AUDIO_COMPRESSION_128k = 2,
        STARBURN_AUDIO_COMPRESSION_192k = 3,
        STARBURN_AUDIO_COMPRESSION_256k = 4,
        STARBURN_AUDIO_COMPRESSION_320k = 5,
    }

    public interface IDriveInfo
    {
        string Letter { get; }
        string Product { get; }
        string DeviceName { get; }
    }

    public class DriveInfo : IDriveInfo
    {
        public string Letter { get; set; }
        public string Product { get; set; }
        public string DeviceName { get; set; }
        public string Vendor { get; set; }
        public bool SupportTestWrite { get; set; }
        public int MaxReadSpeed { get; set; }
        public int MaxWriteSpeed { get; set; }
        public int WriteSpeed { get; set; }
        public int SupportedMediaWrite { get; set; }
        public int SupportedModesWrite { get; set; }

        private readonly DriveSpeeds supportedWriteSpeeds = new DriveSpeeds();

        public DriveSpeeds SupportedWriteSpeeds
        {
            get { return supportedWriteSpeeds; }
        }
    }

    /// <summary>
    /// A write speed: Speed in KB/s and its ratio to the base speed of the medium.
    /// </summary>
    public class DriveSpeed
    {
        public int Speed { get; set; }
        public int SpeedRatio { get; set; }
    }

    public class DriveSpeeds : List<DriveSpeed>
    {
    }

    public interface IDiscInfo
    {
        string DiscLabel { get; }
        int DiscType { get; }
        void Refresh();
    }

    /// <summary>
    /// The disc in a drive; with no medium it has no label and type 0.
    /// </summary>
    public class DiscInfo : IDiscInfo
    {
        public string DiscLabel { get; set; }
        public int DiscType { get; set; }
        public STARBURN_DISC_STATUS Status { get; set; }
        public long TotalSize { get; set; }
        public long UsedSize { get; set; }

        public void Refresh()
        {
        }
    }

    public interface IDrive
    {
        DriveInfo DriveInfo { get; }
        DiscInfo DiscInfo { get; }
        STARBURN_DRIVE_STATE State { get; }
        void LockTray();
        void UnlockTray();
    }

    public class Drive : IDrive
    {
        public DriveInfo DriveInfo { get; set; }
        public DiscInfo DiscInfo { get; set; }
        public STARBURN_DRIVE_STATE State
        {
            get { return DiscInfo != null && DiscInfo.DiscType != 0 ? STARBURN_DRIVE_STATE.STARBURN_DRIVE_STATE_MEDIUM : STARBURN_DRIVE_STATE.STARBURN_DRIVE_STATE_NO_MEDIUM; }
        }
        public bool IsTrayLocked { get; private set; }

        /// <summary>
        /// In this stub it only sets IsTrayLocked, and Eject does not check that flag; StarBurnX
        /// locks the tray of the physical drive.
        /// </summary>
        public void LockTray()
        {
            IsTrayLocked = true;
        }

        public void UnlockTray()
        {
            IsTrayLocked = false;
        }

        /// <summary>
        /// Opens the tray: the disc is taken out, so the drive holds no medium.
        /// </summary>
        public void Eject()
        {
            DiscInfo = new DiscInfo();
        }
    }

    public class Drives : List<IDrive>
    {
    }

    public interface StarBurnX
    {
        Drives Drives { get; }
        string DebugFileName { get; set; }
        STARBURN_DEBUG_FACILITIES DebugFacility { get; set; }
        void Initialize(string key);
        void Refresh();
    }

    public class StarBurnXClass : StarBurnX
    {
        private readonly Drives drives = new Drives();

        public Drives Drives
        {
            get { return drives; }
        }

        public string DebugFileName { get; set; }
        public STARBURN_DEBUG_FACILITIES DebugFacility { get; set; }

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
