using System;
using System.Collections.Generic;

using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Interface.Sync;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Music sync between the PC's music library and the device (the device host's music sync
    /// page): the whole store, chosen playlists or chosen folders, through PCFileProvider's steps.
    /// Its caller is DeviceHostVM; it works as its siblings PhotoProvider and PodcastProvider do.
    /// </summary>
    public class MusicProvider : PCFileProvider
    {
        /// <summary>
        /// The playlists on screen when the sync was set up; the chosen sync mode then passes its
        /// own list to PlayListSync or FolderSync.
        /// </summary>
        private List<PlayListObject> m_PlayList;

        public MusicProvider(IDeviceHelper device, IPluginHost pluginhost, Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo> connInfo, SyncJob job, List<PlayListObject> playList, int deviceID)
            : base(device, pluginhost, connInfo, deviceID)
        {
            LogType = SYNC_TYPE.Multimedia_Music;
            SyncHelper.DebugPrint(" =====> Sync Start", LogType);
            CurrentMediaType = EMediaType.MT_AUDIO;
            m_SyncInfo.SyncJob = job;
            m_SyncInfo.TaskProvider = job.provider;
            m_PlayList = playList ?? new List<PlayListObject>();
        }

        protected override PCFileBaseInfo.FileSyncBaseInfo SetFileSyncInfo()
        {
            return new PCFileBaseInfo.FileSyncBaseInfo
            {
                Filter            = PCFileFilter.Music,
                ContentsType      = EContentsType.Music,
                MetaDataPath      = m_MetaDataPath + "Music.xml",
                DefaultPath       = GetDeviceDefualtPath(),
                LocalDefaultPath  = m_PluginHost.EnvironVar.DefaultAudioFolder
            };
        }

        protected override Dictionary<FileSyncConnectionOrder, string> GetDeviceDefualtPath()
        {
            return GetDeviceDefaultPath(String.Empty, EMediaType.MT_AUDIO);
        }

        protected override string GetProgressMessage(FileSyncProgressMessage flag)
        {
            switch ( flag )
            {
                case FileSyncProgressMessage.SYNC_READY:
                    return string.Format(Locale.Resources.Res.MSG_SyncReady, m_DeviceHelper.DeviceName, Locale.Resources.Res.MNU_Music);
                case FileSyncProgressMessage.SYNC:
                    return string.Format(Locale.Resources.Res.MSG_SyncMusicDevice, m_DeviceHelper.DeviceName);
                case FileSyncProgressMessage.SYNC_OK:
                    return string.Format(Locale.Resources.Res.MSG_CompleteSyncMusicDevice, m_DeviceHelper.DeviceName);
                case FileSyncProgressMessage.SYNC_CANCEL:
                    return string.Format(Locale.Resources.Res.MSG_CancelSyncMusicDevice, m_DeviceHelper.DeviceName);
                default:
                    return String.Empty;
            }
        }
    }
}
