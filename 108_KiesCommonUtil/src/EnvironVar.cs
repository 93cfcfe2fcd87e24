/*
 * Settings are read straight from the registry through RegistryManager on every property access,
 * with nothing cached, so a value written elsewhere shows up on the next read. Text settings go
 * through Get(string, string), flags through Get(string, bool), and the media folders through
 * Folder, which builds its fallback from the current DefaultFolder. The writable flags go back
 * through Set as 0 or 1. InitDefaultFolder reads the effective folders first and then writes only
 * the entries that are still missing, so later reads no longer depend on DefaultFolder.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using Kies.Interface.Framework;

namespace Kies.Common.Util
{
    /// <summary>
    /// The program's environment settings that plug-ins read (IEnvironVar): each is the value of
    /// the same name under RegistryManager.Root; a flag is a DWORD, 0 for false. The default
    /// folders lie under DefaultFolder (Documents\Kies when it is not set) until
    /// InitDefaultFolder writes them.
    /// </summary>
    public class EnvironVar : IEnvironVar
    {
        private static string Get(string name, string defaultValue)
        {
            // RegistryManager returns defaultValue when the value is missing or is not a string,
            // so a DWORD stored under a text name also reads as the default.
            string value = RegistryManager.GetValue(string.Empty, name, defaultValue);
            // An empty stored string counts as unset. For example, DefaultFolder stored as ""
            // reads as Documents\Kies.
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        private static bool Get(string name, bool defaultValue)
        {
            // A value that is not an int (for example the text "1") falls back to the default. Any
            // nonzero DWORD reads as true. IsNotifyUpdate with no value reads as 1, so it is true.
            return RegistryManager.GetValue(string.Empty, name, defaultValue ? 1 : 0) != 0;
        }

        private static void Set(string name, bool value)
        {
            // This writes exactly 1 or 0 as a DWORD, which is the int that Get(string, bool) reads
            // back.
            RegistryManager.SetValue<int>(string.Empty, name, value ? 1 : 0, RegistryValueKind.DWord);
        }

        /// <summary>
        /// The fallback is worked out on every call from the current DefaultFolder. With
        /// DefaultFolder set to C:\Data and no DefaultPhotoFolder value, the photo folder is
        /// C:\Data\Photo.
        /// </summary>
        private string Folder(string name, string subFolder)
        {
            return Get(name, Path.Combine(DefaultFolder, subFolder));
        }

        public string Region { get { return Get("Region", string.Empty); } }

        public string DefaultFolder
        {
            get { return Get("DefaultFolder", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Kies")); }
        }

        public string DefaultPhotoFolder { get { return Folder("DefaultPhotoFolder", "Photo"); } }
        public string DefaultVideoFolder { get { return Folder("DefaultVideoFolder", "Video"); } }
        public string DefaultAudioFolder { get { return Folder("DefaultAudioFolder", "Music"); } }
        public string DefaultPIMSFolder { get { return Folder("DefaultPIMSFolder", "PIMS"); } }
        public string DefaultBackupFolder { get { return Folder("DefaultBackupFolder", "Backup"); } }
        public string DefaultPodcastFolder { get { return Folder("DefaultPodcastFolder", "Podcast"); } }
        public string DefaultEbookFolder { get { return Folder("DefaultEbookFolder", "eBook"); } }
        public string DefaultApplicationFolder { get { return Folder("DefaultApplicationFolder", "Application"); } }
        public string DefaultRingtoneFolder { get { return Folder("DefaultRingtoneFolder", "Ringtone"); } }
        public string DefaultStoryAlbumFolder { get { return Folder("DefaultStoryAlbumFolder", "StoryAlbum"); } }

        /// <summary>
        /// The culture of the program's texts; the user's when none is set.
        /// </summary>
        public string Locale { get { return Get("Locale", CultureInfo.CurrentUICulture.Name); } }
        public string SDKVersion { get { return Get("SDKVersion", string.Empty); } }

        public string ServerURL { get { return Get("ServerURL", string.Empty); } }
        public string NewServerURL { get { return Get("NewServerURL", string.Empty); } }
        public string UpdateMode { get { return Get("UpdateMode", string.Empty); } }
        /// <summary>
        /// WorkingFolder is itself "" when it is missing, so InstallPath can still come back empty.
        /// </summary>
        public string InstallPath { get { return Get("InstallPath", RegistryManager.WorkingFolder); } }

        public bool IsAutoRun { get { return Get("IsAutoRun", false); } }
        public bool IsNotifyUpdate { get { return Get("IsNotifyUpdate", true); } }
        public bool IsSyncRemovedWarning { get { return Get("IsSyncRemovedWarning", true); } }
        public bool IsAutoResizeImage { get { return Get("IsAutoResizeImage", false); } }

        /// <summary>
        /// This is a read-only alias that reads the same registry value as
        /// EnableVideoAutoTranscoding.
        /// </summary>
        public bool IsVideoAutoTranscoding { get { return EnableVideoAutoTranscoding; } }
        public bool EnableVideoAutoTranscoding
        {
            get { return Get("EnableVideoAutoTranscoding", false); }
            set { Set("EnableVideoAutoTranscoding", value); }
        }

        public string LocalVer { get { return Get("LocalVer", string.Empty); } }
        public string ServerVersion { get { return Get("ServerVersion", string.Empty); } }
        public string UpdateStatus { get { return Get("UpdateStatus", string.Empty); } }
        public string PhotoEditorExePath { get { return Get("PhotoEditorExePath", string.Empty); } }
        public string VideoEditorExePath { get { return Get("VideoEditorExePath", string.Empty); } }
        public string HTML5ViewerExePath { get { return Get("HTML5ViewerExePath", string.Empty); } }

        public bool IsDemoMode { get { return Get("IsDemoMode", false); } }
        public bool IsBetaMode { get { return Get("IsBetaMode", false); } }

        public bool DoNotAskLaterDRM
        {
            get { return Get("DoNotAskLaterDRM", false); }
            set { Set("DoNotAskLaterDRM", value); }
        }

        public bool IsNotAskConvertDelay
        {
            get { return Get("IsNotAskConvertDelay", false); }
            set { Set("IsNotAskConvertDelay", value); }
        }

        public bool IsAutoCrashReport { get { return Get("IsAutoCrashReport", false); } }
        public bool IsEnableKiesHelper { get { return Get("IsEnableKiesHelper", false); } }

        public bool IsAutoScan
        {
            get { return Get("IsAutoScan", false); }
            set { Set("IsAutoScan", value); }
        }

        public bool IsNotAskVideoConvert
        {
            get { return Get("IsNotAskVideoConvert", false); }
            set { Set("IsNotAskVideoConvert", value); }
        }

        public bool IsTransferVideoAfterConvert
        {
            get { return Get("IsTransferVideoAfterConvert", false); }
            set { Set("IsTransferVideoAfterConvert", value); }
        }

        public bool IsAddToPCLibrary
        {
            get { return Get("IsAddToPCLibrary", true); }
            set { Set("IsAddToPCLibrary", value); }
        }

        public bool IsNotAskAddToPCLib
        {
            get { return Get("IsNotAskAddToPCLib", false); }
            set { Set("IsNotAskAddToPCLib", value); }
        }

        /// <summary>
        /// Writes each default folder that is not set yet, so that it stays where it is when
        /// DefaultFolder changes later.
        /// </summary>
        public void InitDefaultFolder()
        {
            // The names and values arrays are paired by index, so an entry added to one must go at
            // the same position in the other.
            string[] names = { "DefaultPhotoFolder", "DefaultVideoFolder", "DefaultAudioFolder", "DefaultPIMSFolder", "DefaultBackupFolder",
                               "DefaultPodcastFolder", "DefaultEbookFolder", "DefaultApplicationFolder", "DefaultRingtoneFolder", "DefaultStoryAlbumFolder" };
            // These values are read before anything is written. Each one is either the stored
            // folder or DefaultFolder plus its subfolder, so the values written below match what
            // the properties already return.
            string[] values = { DefaultPhotoFolder, DefaultVideoFolder, DefaultAudioFolder, DefaultPIMSFolder, DefaultBackupFolder,
                                DefaultPodcastFolder, DefaultEbookFolder, DefaultApplicationFolder, DefaultRingtoneFolder, DefaultStoryAlbumFolder };
            // The raw registry value is checked here because the DefaultFolder property never
            // returns empty; it falls back to Documents\Kies instead.
            if (string.IsNullOrEmpty(RegistryManager.GetValue(string.Empty, "DefaultFolder", string.Empty)))
                RegistryManager.SetValue<string>(string.Empty, "DefaultFolder", DefaultFolder, RegistryValueKind.String);
            for (int i = 0; i < names.Length; i++)
            {
                // An entry counts as missing when it is absent, empty or not text, and only then
                // is it written. A stored folder is never replaced.
                if (string.IsNullOrEmpty(RegistryManager.GetValue(string.Empty, names[i], string.Empty)))
                    RegistryManager.SetValue<string>(string.Empty, names[i], values[i], RegistryValueKind.String);
            }
        }
    }
}
