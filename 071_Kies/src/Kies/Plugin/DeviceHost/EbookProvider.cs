/*
 * Sets up an e-book sync job on top of PCFileProvider and supplies, through overrides, the e-book
 * details the base asks for. These are the file filter and contents type, the metadata file, the
 * device and PC default folders, and the progress texts. The constructor stores the job and its
 * provider in m_SyncInfo for the base class's run.
 */
using System;
using System.Collections.Generic;

using Kies.Interface.Sync;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.Multimedia;
using Kies.Plugin.SyncProviderLib;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// E-book sync provider: syncs the PC's e-book files (all of the PC store, or the chosen
    /// lists) to the device's document folder. Its caller is DeviceHostVM's
    /// EbookSyncStart; it works as its siblings MusicProvider and VideoProvider do.
    /// </summary>
    public class EbookProvider : PCFileProvider
    {
        public EbookProvider(IDeviceHelper device, IPluginHost pluginhost, Dictionary<FileSyncConnectionOrder, IDeviceConnectionInfo> connInfo, Kies.Plugin.SyncProviderLib.SyncJob job, int deviceID)
            : base(device, pluginhost, connInfo, deviceID)
        {
            // LogType is set before DebugPrint so the start line is logged as an e-book sync.
            LogType = SYNC_TYPE.EBOOK_SYNC;
            SyncHelper.DebugPrint(" =====> Sync Start", LogType);
            CurrentMediaType = EMediaType.MT_EBOOK;
            // The job and its provider are stored together; job must not be null, since
            // job.provider is read here.
            m_SyncInfo.SyncJob = job;
            m_SyncInfo.TaskProvider = job.provider;
        }

        protected override FileSyncBaseInfo SetFileSyncInfo()
        {
            // MetaDataPath appends "Ebook.xml" to m_MetaDataPath with no separator added, so
            // m_MetaDataPath must already end in one.
            return new FileSyncBaseInfo
            {
                Filter            = PCFileFilter.Ebook,
                ContentsType      = EContentsType.Ebook,
                MetaDataPath      = m_MetaDataPath + "Ebook.xml",
                DefaultPath       = GetDeviceDefualtPath(),
                LocalDefaultPath  = m_PluginHost.EnvironVar.DefaultEbookFolder
            };
        }

        protected override Dictionary<FileSyncConnectionOrder, string> GetDeviceDefualtPath()
        {
            return GetDeviceDefaultPath(String.Empty, EMediaType.MT_EBOOK);
        }

        protected override string GetProgressMessage(FileSyncProgressMessage flag)
        {
            // Each message names the device, and the ready message also names the books menu; any
            // other flag gives an empty string.
            switch (flag)
            {
                case FileSyncProgressMessage.SYNC_READY:
                    return string.Format(Locale.Resources.Res.MSG_SyncReady, m_DeviceHelper.DeviceName, Locale.Resources.Res.MNU_SyncBooks);
                case FileSyncProgressMessage.SYNC:
                    return string.Format(Locale.Resources.Res.MSG_SyncEbookDevice, m_DeviceHelper.DeviceName);
                case FileSyncProgressMessage.SYNC_OK:
                    return string.Format(Locale.Resources.Res.MSG_CompleteSyncEbookDevice, m_DeviceHelper.DeviceName);
                case FileSyncProgressMessage.SYNC_CANCEL:
                    return string.Format(Locale.Resources.Res.MSG_CancelSyncEbookDevice, m_DeviceHelper.DeviceName);
                default:
                    return String.Empty;
            }
        }
    }
}
