/*
 * Read access to environment settings: region and locale, default folders per media type, server
 * and version data, editor paths and user preferences. The only settable members are eight bool
 * preferences, such as DoNotAskLaterDRM, IsAutoScan and IsAddToPCLibrary. The folder paths are
 * get-only, and InitDefaultFolder is the one method.
 */
namespace Kies.Interface.Framework
{
    public interface IEnvironVar
    {
        string Region { get; }
        string DefaultFolder { get; }
        string DefaultPhotoFolder { get; }
        string DefaultVideoFolder { get; }
        string DefaultAudioFolder { get; }
        string DefaultPIMSFolder { get; }
        string DefaultBackupFolder { get; }
        string DefaultPodcastFolder { get; }
        string DefaultEbookFolder { get; }
        string DefaultApplicationFolder { get; }
        string DefaultRingtoneFolder { get; }
        string DefaultStoryAlbumFolder { get; }

        string Locale { get; }
        string SDKVersion { get; }

        string ServerURL { get; }
        string NewServerURL { get; }
        string UpdateMode { get; }
        string InstallPath { get; }

        bool IsAutoRun { get; }
        bool IsNotifyUpdate { get; }
        bool IsSyncRemovedWarning { get; }
        bool IsAutoResizeImage { get; }
        
        /// <summary>
        /// IsVideoAutoTranscoding is read-only while EnableVideoAutoTranscoding is settable. They
        /// are separate members, so check the implementation before assuming that setting one
        /// changes what the other returns.
        /// </summary>
        bool IsVideoAutoTranscoding { get; }
        bool EnableVideoAutoTranscoding { get; set; }

        string LocalVer { get; }
        string ServerVersion { get; }
        string UpdateStatus { get; }
        string PhotoEditorExePath { get; }
        string VideoEditorExePath { get; }
        string HTML5ViewerExePath { get; }

        bool IsDemoMode { get; }
        bool IsBetaMode { get; }

        bool DoNotAskLaterDRM { get; set; }
        bool IsNotAskConvertDelay { get; set; }

        bool IsAutoCrashReport { get; }
        bool IsEnableKiesHelper { get; }

        bool IsAutoScan { get; set; }
        bool IsNotAskVideoConvert { get; set; }
        bool IsTransferVideoAfterConvert { get; set; }

        bool IsAddToPCLibrary { get; set; }
        bool IsNotAskAddToPCLib { get; set; }

        void InitDefaultFolder();
    }
}
