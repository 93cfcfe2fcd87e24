/*
 * Declares four enums for the device page. They cover sync content types from Music at 0 to Memo
 * at 8, display categories, and the type, version and size fields of a profile backup entry. They
 * also include an auto-backup setting whose NONE at 0 is the default value until ON or OFF is set.
 */
using System.Windows;
using System.Windows.Media.Effects;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Interface.Framework;
using Kies.Plugin.DeviceHost.BatchImportExport;
using Kies.Common.Util;
using Kies.UI;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;
using Kies.Locale;
using DeviceHost.ViewModel;
using Kies.Plugin.DeviceHost.Popup;
using Kies.Common.MainUI;
using System.Timers;
using System.Windows.Threading;
using Kies;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;

namespace Kies.Plugin.DeviceHost
{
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

    public enum AutoBackupSetting
    {
        NONE,
        ON,
        OFF
    }

    public enum DisplayType
    {
        None,
        Pims,
        Multimedia,
        BKFile,
        Setting
    }

    public enum ProfileBKType
    {
        BK_Type,
        BK_Version,
        BK_Size
    }
}
