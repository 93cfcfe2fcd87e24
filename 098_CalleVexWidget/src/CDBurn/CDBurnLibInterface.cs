using System.Windows;
using System.IO;
using System.Runtime;
using CalleVex.Media;
using CalleVex.UI;

namespace CalleVex.Widget.CDBurn
{
    public delegate void ChangeBurnStateEventHandler(BurnStatus burnStatus);
    public delegate void ErrorEventHandler(ErrorEventArgs e);
    public delegate void SessionCloseEventHandler(SessionCloseMode mode);
    public delegate void EjectEventHandler();
    public delegate void EjectedEventHandler(string driveStr);
    public delegate void SetBurningProgress(int percents); 
    public delegate void SetCloseSessionBegin();
    public delegate void SetCloseSessionEnd();
    public delegate void SetOperaionSucceeded();
    /// <summary>
    /// Verify progress uses its own delegate with the same parameters, so burn and verify handlers
    /// can be wired separately.
    /// </summary>
    public delegate void OnProgressEventHandler(int percent, int timeRemaining);
    public delegate void OnVerifyProgressEventHandler(int percent, int timeRemaining);
    public delegate void EraseDoneEventHandler();

    /// <summary>
    /// BurnMode: burn file mode supported by the CD/DVD drive
    /// Data CD ;Audio CD
    /// </summary>
    public enum BurnMode : int
    {
        DATACD, AUDIOCD,
        DATA_MODE = DATACD, DATADVD = DATACD, DATAFIXEDCD = DATACD, AUDIO_MODE = AUDIOCD
    }
    /// <summary>
    /// Indicates UE BURN APP STATES- 
    /// </summary>
    public enum BurnStatus : int
    {
        NORMAL,
        BURNING,
        ERROR,
        FINALIZE, 
        VERIFY,
        DONE,
        ERASE,
        ERASEDONE,
        VERIFYDONE
    }

    /// <summary>
    /// Internal, so this state is visible only inside this assembly, unlike the public burn states.
    /// </summary>
    internal enum DiscBurningUIStatus  //Update UI display status
    {
        /// <summary>
        /// Only the first value is explicit; the others follow as 1 to 4 in order.
        /// </summary>
        DiscBuning=0,
        DiscSuccess,
        DiscStop,
        DiscFail,
        DiscVerify,
    }
    /// <summary>
    /// Device Operations
    /// </summary>
    public enum DeviceOperation : int
    {
        Inserted,
        Ejected,
        Connected,
        Disconnected
    }

    public enum OperationMode
    {
        BURNING,
        IDLE
    }

    /// <summary>
    /// SessionCloseMode: session close mode supported by the CD/DVD drive
    /// Start ;End
    /// </summary>
    public enum SessionCloseMode
    {
        START, END,
        BEGIN = START
    }
    /// <summary>
    /// File type supported to burn
    /// </summary>
    public enum FileType : int
    {
        MT_UNKNOWN, MT_AUDIO, MT_VIDEO, MT_IMAGE
    }
    /// <summary>
    /// MediumType: media type supported by the CD/DVD drive
    /// e.g. CD-ROM; CD-R; CD-RW; DVD-ROM; DVD-R; DVD-RW; DVD+R; DVD+RW
    /// </summary>
    public enum MediumType : int
    {
        /// <summary>
        /// NO_MEDIUM is last (value 8), so new medium types placed before it shift its number.
        /// </summary>
        CD_ROM, CD_R, CD_RW, DVD_ROM, DVD_R, DVD_RW, DVD_PLUS_R, DVD_PLUS_RW, NO_MEDIUM,
        NOT_SUPPORTED_DISC, DVD_R_DL, DVD_RW_DL, DVD_RAM
    }
    public enum MediumStatus : int
    {
        /// <summary>
        /// UNKNOWN_STATUS is last (value 3); a new status added before it renumbers it.
        /// </summary>
        EMPTY_DISC, INCOMPLETE_DISC, COMPLETE_DISC, UNKNOWN_STATUS
    }
}
