using System.Windows;
using System.Windows.Media.Effects;
using Kies.MVVM.ViewModelInterface;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Interface.Framework;
using Kies.Plugin.DeviceHost.BatchImportExport;
using Kies.UI.Popup;
using Kies.MVVM.Commands;
using Kies.Common.Util;
using Kies.UI;
using Kies.Device.DeviceHost.Popup;
using Kies.Plugin.DeviceHost.BatchImportExport.Hugo;
using Kies.Plugin.DeviceHost.Information;
using Kies.Plugin.DeviceHost.ProfileInfo;
using Kies.Plugin.DeviceHost.Properties;
using Kies.Plugin.DeviceHost.View;
using Kies.UI.Control.Popup;
using Kies.Util;
using Kies.Plugin.ContentsManagerLib.UI.ViewModel;
using Kies.Common.DeviceServiceLib.DeviceDataService.FusFirmware;
using Kies.MVVM.Controls;
using System.Windows.Controls;
using Kies.Plugin.ContentsManagerLib.UI.View;
using MessageBox = System.Windows.MessageBox;
using Kies.Locale;
using DeviceHost.ViewModel;
using Kies.Common.DeviceServiceLib.DeviceDataService.DRM;
using Kies.Plugin.ContentsManagerLib.UI;
using Kies.MVVM.ViewModelInterface.Property;
using Kies.Plugin.DeviceHost.Multimedia.BrowseType;
using Kies.Plugin.DeviceHost.ImportExport;
using Kies.Plugin.DeviceHost.Information.ADKVersion;
using Activation = Kies.Plugin.DeviceHost.Information.Activation;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Plugin.DeviceHost.Constants;
using Kies.Plugin.DeviceHost.ImportExport.DeviceItem;
using Kies.Plugin.DeviceHost.ImportExport.MDG2;
using Kies.Plugin.DeviceHost.ImportExport.Setting;
using Kies.Multimedia;
using Kies.Common.DeviceServiceLib.DeviceDataService.DRM.Data;
using Kies.Common.MainUI;
using Kies.Common.DeviceServiceLib.DeviceDataService.BNR;
using System.Timers;
using Kies.Plugin.DeviceHost.Multimedia.BrowseType.DeviceFileSystem;
using System.Windows.Threading;
using Kies;
using Kies.Plugin.DeviceHost.ImportExport.Pims.BrowseType;
using Kies.Plugin.DeviceHost.ImportExport.Pims.BrowseType.Thumbnail;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using Kies.Extension.DeviceHost;
using Kies.Common.Pims;
using Runtime = Kies.StreamRuntimeTimeHelper;
using ImportMdg = Kies.MdgConverterService.ImportMdg;
using SmemoNote = Kies.ParserLogic.SmemoNote;
using TmemoTask = Kies.ParserLogic.TmemoTask;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// Kinds of content that can be synced. Media kinds come first and personal data kinds follow,
    /// and the values 0 to 8 follow that order, so inserting a member shifts every later value.
    /// </summary>
    public enum SyncType
    {
        Music,
        Photo,
        Video,
        PodCast,
        Ebook,
        Phonebook,
        Schedule,
        Task,
        Memo,
    }

    /// <summary>
    /// NONE is kept apart from OFF, so an auto backup setting that was never read or never set
    /// differs from one the user turned off.
    /// </summary>
    public enum AutoBackupSetting
    {
        NONE,
        ON,
        OFF
    }

    /// <summary>
    /// What the main page is currently showing; None is the default value of the enum.
    /// </summary>
    public enum DisplayType
    {
        None,
        Pims,
        Multimedia,
        BKFile,
        Setting
    }

    /// <summary>
    /// Selects which field of profile backup information is read: type, version or size.
    /// </summary>
    public enum ProfileBKType
    {
        BK_Type,
        BK_Version,
        BK_Size
    }
}
