/*
 * Declares the contract through which a plug-in reaches its host: get-only accessors for the media
 * databases and shared services, methods for loading device plug-ins, messaging other plug-ins and
 * running device-host checks, and events a plug-in can subscribe to. Only three properties are
 * settable: IsFusAgentBlocking, DummyPluginName and IsAuthorWork. Every other member is a getter,
 * a method or an event, so those three flags are the only host state a plug-in can write directly
 * through this interface.
 */
using System;
using Kies.Interface.AllShare;
using Kies.Interface.Database;
using Kies.Interface.Multimedia;
using Kies.Interface.Multimedia.DRM;
using Kies.Interface.Device;
using Kies.Interface.Multimedia.Metadata;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia.Imaging;
using Kies.Interface.Util;

namespace Kies.Interface.Framework
{
    public interface IPluginHost
    {
        // Database
        IDBManager CoreDBManager { get; }        
        IMusicDB MusicDB { get; }
        IPhotoDB PhotoDB { get; }
        IVideoDB VideoDB { get; }
        IPodcastDB PodcastDB { get; }
        IEBookDB EBookDB { get; }
        IStoryAlbumDB StoryAlbumDB { get; }
        IDiscAlbumDB DiscAlbumDB { get; }

        // 기타 Host's property
        IMenuControl MainMenu { get; }
        ILogger KiesLogger { get; }
        IPluginTree PluginTree { get; }
        IProgressManager ProgressManager { get; }
        /// <summary>
        /// ProgressManager, WifiProgressManager and BatChExportImportProgressManager share the
        /// IProgressManager type. A caller chooses among them by property name, and the type alone
        /// does not say whether they are distinct objects.
        /// </summary>
        IProgressManager WifiProgressManager { get; }
        IProgressManager BatChExportImportProgressManager { get; }
        IFileFormatManager FileFormatManager { get; }
        IDeviceCenter DeviceCenter { get; }
        IAllShareCenter AllShareCenter { get; }
        IMetadataManager MetadataManager { get; }
        IMediaFileInfo MediaFileInfo { get; }
        IDRMManagement DRMManager { get; }
		ICommonDialog CommonDialog { get; }
        ILyricsHelper LyricsHelper { get; }
        IPlayerControl Player { get; }
        IClipboardManager ClipboardManager { get; }
        StoreService.IStoreManager StoreManager { get; } 
        IEnvironVar EnvironVar { get; }
        IVideoEncoder VideoEncoderManager { get; }
        IFUSFirmwareException FUSFirmwareException { get; }
        IFUSFileDownloaderFromServer FUSFileDownloaderFromServer { get; }
        /// <summary>
        /// This property has the same type as FUSFileDownloaderFromServer, so the compiler cannot
        /// catch picking the wrong one of the two.
        /// </summary>
        IFUSFileDownloaderFromServer FUSFileDownloaderFromServer_localTest { get; }
        IFUSLog FUSLog { get; }
        IEPubConverter EPubConverter { get; }
        IDragDropHelper DragDropHelper { get; }
        IImageHelper ImageHelper { get; }

        // Method
        void RemovePluginDic(IDeviceHost deviceHost);
        /// <summary>
        /// LoadDevicePlugin, ReLoadDevicePlugin and ExpandPlugin each take the IDeviceHost to act
        /// on. ExpandDevicePlugin, near the end, takes no argument.
        /// </summary>
        void LoadDevicePlugin(IDeviceHost deviceHost);
        void ReLoadDevicePlugin(IDeviceHost deviceHost);
        void ExpandPlugin(IDeviceHost deviceHost);

        bool ShowVersionCheckDlg();

        // Plug-in간 메시징
        bool SendBATResult(ActionResponse response);
        /// <summary>
        /// Addresses the target by instance. The overload below addresses it by category and the
        /// target type's full name, which is the same key pair that IPluginTree.FindPluginTreeItem
        /// takes. Both overloads report their outcome as a bool.
        /// </summary>
        bool SendPluginMessage(IPlugin targetPlugin, object param);
        bool SendPluginMessage(PluginCategoryEnum pluginCategoryType, string targetPluginTypeFullName, object param);

        // DeviceHost에서 받아와 실행할 함수들.
        bool CallIsAdministrator();
        bool CallGetAuthorityAsAdmin();
        bool CallCheckUpdateDevice(IDeviceInfo deviceInfo);
        string CallGetMP3Version(IDeviceInfo deviceInfo);
        bool CallIsFromEclairToFroyoUpdate(string ModelName, string DevicePlatform, string FirmwareVersion, string NewVersion);
        void CallWriteRecoveryRegInfo(string devicePlatform, string deviceID, string downFilePath, bool isFail);
		
        void CreateRestoreView();
		void SetRestoreMenuItem();

		void SetFirmwareInitMenuCommand();

        /// <summary>
        /// Both events use delegate types declared elsewhere rather than Action, so handlers must
        /// match those signatures.
        /// </summary>
        event CallCheckUpdateDeviceCompletedHandler CallCheckedUpdateDeviceCompletedEvent;

        event QueryMP3PVersionFromServer_Delegator_ForNative QueryMP3PVersionFromServerDelegator;

        IFUSDeviceDownloader CallGetDownloader(string devicePlatform, IFUSUpdateDeviceInfo info, IDeviceHelper deviceHelper);
        
        void NormalTerminate();
        bool CheckSupportedMediaType(IDeviceHelper deviceHelper, EMediaType mediaType);
        /// <summary>
        /// Because fixedFileType is an out parameter, C# requires every implementation to assign it
        /// before returning normally. A caller can therefore read it even when the result is false.
        /// </summary>
        bool CheckSupportedMediaType(IDeviceHelper deviceHelper, string filePath, out EMediaType fixedFileType);
        bool IsVoiceRecordFile(string DCAProgID, string filePath);
        bool IsDTSAudioCodecFile(string audioCodec);
        bool IsAC3AudioCodecFile(string audioCodec);
        void CloseMenuCommand_Execute();
        event Action DevicePluginAddCompleteEvent;
        /// <summary>
        /// Unlike DevicePluginAddCompleteEvent, which is a bare Action, this event passes the
        /// IPlugin concerned to its handlers.
        /// </summary>
        event Action<IPlugin> PluginUnloadingEvent;
        // Member
        bool IsFusAgentBlocking { get; set; }
        bool IsKiesBATMode { get; }

        bool IsWifiScreenShow { get; }

		string DummyPluginName { get; set; }

        ICRMManager CRMManager { get; }

        IDeviceFileDBManager DeviceMediaFileManager { get; }

        event Action OnSplashWindowClosed;

        bool IsKiesFullMode { get; }

        bool IsAuthorWork { get; set; }

        bool CheckPluginUpdate(IPluginInfo pluginInfo);
        void DownloadPluginUpdate(IPluginInfo pluginInfo);

        bool IsDeviceManagerCOMRegistered();
        /// <summary>
        /// These configuration methods each take a single string, ss, and return success as a bool.
        /// UnLoadDummyPluginConfiguration also takes the dummy plug-in's name and type as strings.
        /// </summary>
        bool LoadPluginConfiguration(string ss);
        bool UnLoadPluginConfiguration(string ss);
        bool UnLoadDummyPluginConfiguration(string ss, string dummyPluginName, string dummytype);
        bool SePlugintSelectIndex(string ss);

        void ExpandDevicePlugin();
    }
}
