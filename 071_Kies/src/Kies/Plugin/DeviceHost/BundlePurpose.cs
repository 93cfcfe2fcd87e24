using Kies.Plugin.DeviceHost.Popup;
using System.Windows;
using Kies.LogTraceManager;
using Kies.MVVM.ViewModelInterface;
using Kies.Plugin.DeviceHost.BatchImportExport.Hugo;
using Kies.Plugin.DeviceHost.Information;
using Kies.Plugin.DeviceHost.Properties;
using Kies.Device.DeviceHost.Popup;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Plugin.ContentsManagerLib.UI.ViewModel;
using Kies.Plugin.DeviceHost.Constants;
using Kies.Common.DeviceServiceLib.FirmwareUpdate.FirmwareUpdateAgentHelper;
using Kies.Plugin.DeviceHost.ProfileInfo;
using System.Windows.Media.Effects;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Locale;
using Kies.Common.DeviceServiceLib.DeviceDataService.BNR;
using Kies.Common.Util;
using Kies.Util;
using Microsoft.Win32;
using System.Windows.Media;
using Kies.Common.DeviceServiceLib.DeviceDataService.FusFirmware;
using System.Windows.Threading;
using Kies.Plugin.DeviceHost.Dialog;
using System.Windows.Controls;
using System.Diagnostics;
using Ookii.Dialogs.Wpf;
using Kies.Plugin.ContentsManagerLib.UI.View;
using Kies.Properties;
using Rectangle = System.Drawing.Rectangle;
using Kies.Interface;
using Kies.Log;
using Kies.Multimedia;
using Kies.Plugin.DeviceHost.Popup.AppleMDG;
using Kies.Common.ImageConverter;
using Kies.Common.DeviceServiceLib.DeviceDataService.Broadcasting;
using Kies.Common.DeviceServiceLib.DeviceDataService.ContentManager.Data;
using Kies.Common.Multimedia.Data;
using Kies.DeviceCommon;
using Kies.Common.Pims.Utility.StreamEncryption;
using System.Drawing.Imaging;
using Kies.Multimedia.Thumbnail;
using Kies.Interface.Pims;
using ImportMdg = Kies.MdgConverterService.ImportMdg;
using PimUtility = Kies.PIMS.Utility;
using Kies.Common.DeviceServiceLib.DeviceDataService.DRM.Data;
using Kies.Extension.DeviceHost;
using Kies.Common.DeviceServiceLib.DeviceDataService.DRM;
using Kies.Description;
using Kies.Common.Pims;
using Kies.Interface.Device;
using Kies.Device.Device.Extensions;
using Kies.Interface.Common;
using Kies.SCodeTypes;
using UtilProcess = Kies.Util.Process;
using Microsoft.WindowsAPICodePack.XPDevices;
using Kies.Plugin.DeviceHost.ImportExport.DeviceItem;
using Kies.Plugin.DeviceHost.ImportExport.Device.Content;


namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// What a bundle is built for; None is the default.
    /// </summary>
    public enum BundlePurpose
    {
        None,
        BackUp,
        Restore,
        TransferToOtherDevice,
    }
}
