using System;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;

namespace CalleVex.UI.Events
{
    /// <summary>
    /// MessageSender EventArgs class
    /// </summary>
    public class MessageSenderEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Default
        /// </summary>
        public MessageSenderEventArgs()
        {
            // The three flags start as true, so a sender that wants to skip any of them must clear
            // it after construction.
            this.UseMessageItem = true;
            // The receiver list is refreshed by default.
            this.IsRefreshReceiver = true;
            // The contents are refreshed by default.
            this.IsRefreshContents = true;
        }
        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DeviceConnection 
        { 
            // Null unless assigned; the constructor does not set it.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [use message item].
        /// </summary>
        /// <value><c>true</c> if [use message item]; otherwise, <c>false</c>.</value>
        public bool UseMessageItem
        {
            // Defaults to true through the constructor rather than to the bool default of false.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [is refresh receiver].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is refresh receiver]; otherwise, <c>false</c>.
        /// </value>
        public bool IsRefreshReceiver
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether [is refresh contents].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is refresh contents]; otherwise, <c>false</c>.
        /// </value>
        public bool IsRefreshContents
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the sender.
        /// </summary>
        /// <value>The sender.</value>
        public string Sender
        {
            // Null by default; not validated here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the receiver.
        /// </summary>
        /// <value>The receiver.</value>
        public List<string> Receiver
        { 
            // Not created by the constructor, so it stays null until a sender assigns a list.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the item.
        /// </summary>
        /// <value>The item.</value>
        public MessageItem Item
        {
            // Null unless set. UseMessageItem is true by default, so a sender that leaves this
            // null while that flag is true passes no item.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            // Null by default; it is separate from Item.
            get;
            set;
        }
    }

    /// <summary>
	/// Device Upload Event Args
	/// </summary>
    public class DeviceUploadEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the id of the device.
        /// </summary>
        public int targetDeviceID
        {
            // Defaults to 0 when unset; this type keeps no rule about which ids are valid.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id of the sending device.
        /// </summary>
        public int senderDeviceID
        {
            // Separate from targetDeviceID; the two are not checked against each other here.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Source file which is uploaded to the target device
        /// </summary>
        public IFileSystemObject_[] sourceFiles
        {
            // Null unless assigned, and an empty array is also accepted here.
            get;
            set;
        }
    }

    /// <summary>
	/// DeviceDisconnect Args
	/// </summary>
    public class DeviceDisconnectEventArgs : WidgetEventArgs
    {

        /// <summary>
        /// Gets or sets the id of the device.
        /// </summary>
        /// <value>The device ID.</value>
        public int DeviceID
        {
            // 0 when unset; no check is made against connected devices.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the drive letter.
        /// </summary>
        /// <value>The drive letter.</value>
        public string DriveLetter
        {
            // Null by default and kept as given, so its format is set only by the sender.
            get;
            set;
        }
    }

    /// <summary>
    /// To-Web Login Event Args
    /// </summary>
    public class TowebLogInEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the target site.
        /// </summary>
        /// <value>The target site.</value>
        public RegistryManager.SettingToWebType TargetSite { get; set; }

        /// <summary>
        /// Gets or sets the login ID.
        /// </summary>
        /// <value>The login ID.</value>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the login result.
        /// </summary>
        /// <value>The login result.</value>
        public TowebLoginResult Result { get; set; }
    }

    /// <summary>
    /// Dock Has Widget Event Args
    /// </summary>
    public class DockHasWidgetEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the namespace of the target widget.
        /// </summary>
        /// <value>The target widget namespace.</value>
        public string TargetWidgetNameSpace { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dock has the widget.
        /// </summary>
        /// <value><c>true</c> if the dock has the widget; otherwise, <c>false</c>.</value>
        public bool HasWidget { get; set; }
    }

    /// <summary>
    /// Update Start Event Args
    /// </summary>
    public class UpdateStartEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>The mode.</value>
        public string Mode { get; set; }
    }

    /// <summary>
    /// Popup Easy Guide Args
    /// </summary>
    public class PopupEasyGuideArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the widget namespace.
        /// </summary>
        /// <value>The widget namespace.</value>
        public string WidgetNamespace { get; set; }
    }

    /// <summary>
    /// Check Same Item Standard Args
    /// </summary>
    public class CheckSameItemStandardArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether the name is checked.
        /// </summary>
        /// <value><c>true</c> if the name is checked; otherwise, <c>false</c>.</value>
        public bool NameCheck { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the phone number is checked.
        /// </summary>
        /// <value><c>true</c> if the phone number is checked; otherwise, <c>false</c>.</value>
        public bool TelCheck { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the e-mail is checked.
        /// </summary>
        /// <value><c>true</c> if the e-mail is checked; otherwise, <c>false</c>.</value>
        public bool EmailCheck { get; set; }
    }

    /// <summary>
    /// Phonebook List Control Event
    /// </summary>
    public class PhonebookListCtrlEvent : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the member number.
        /// </summary>
        /// <value>The member number.</value>
        public int MemberNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the data changed.
        /// </summary>
        /// <value><c>true</c> if the data changed; otherwise, <c>false</c>.</value>
        public bool DataChanged { get; set; }
    }

    /// <summary>
    /// Contents Manager File To Web Event
    /// </summary>
    public class ContentsMgrFileToWebEvent : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the type of the site.
        /// </summary>
        /// <value>The type of the site.</value>
        public RegistryManager.SettingToWebType SiteType { get; set; }

        /// <summary>
        /// Gets or sets the file list.
        /// </summary>
        /// <value>The file list.</value>
        public string[] fileList { get; set; }
    }


    #region Backup & Restore
    /// <summary>
    /// Popup BackupRestore Widget
    /// </summary>
    public class PopupBackupRestoreWidget : WidgetEventArgs, IDeviceWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>The device ID.</value>
        public int DeviceSequence { get; set; }

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DeviceConnection { get; set; }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the type of the B N R.
        /// </summary>
        /// <value>The type of the B N R.</value>
        public BackupNRestoreType BnRType { get; set; }
    }

    #endregion


    #region Message

    /// <summary>
    /// Indicate wheter Message Manager is Draft
    /// </summary>
    public class MessageManagerDraftEvent : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the device ID.
        /// </summary>
        /// <value>The device ID.</value>
        public int DeviceID{ get; set; }
    }

    /// <summary>
    /// Message item view mode
    /// </summary>
    public class MessageItemViewMode : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether [view MMS mode].
        /// </summary>
        /// <value><c>true</c> if [view MMS mode]; otherwise, <c>false</c>.</value>
        public bool ViewMMSMode { get; set; }
    }
    #endregion

    #region Simple Browser

    /// <summary>
    /// SimpleBrowser EventArgs class
    /// </summary>
    public class SimpleBrowserEventArgs : WidgetEventArgs
    {

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public ushort height { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public ushort width { get; set; }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public string url { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string title { get; set; }
    }

    #endregion

    #region Astore

    /// <summary>
	/// Astore Webpage Event Args
	/// </summary>
    public sealed class AStoreMarketingWebEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// The nation code
        /// </summary>
        public readonly string NationCode;
        /// <summary>
        /// The boot type
        /// </summary>
        public readonly string BootType;
        /// <summary>
        /// The product ID
        /// </summary>
        public readonly string ProductID;

        /// <summary>
        /// Initializes a new instance of the <see cref="AStoreMarketingWebEventArgs"/> class.
        /// </summary>
        /// <param name="nationCode">The nation code.</param>
        public AStoreMarketingWebEventArgs(string nationCode)
            : this(nationCode, "1")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AStoreMarketingWebEventArgs"/> class.
        /// </summary>
        /// <param name="nationCode">The nation code.</param>
        /// <param name="bootType">Type of the boot.</param>
        public AStoreMarketingWebEventArgs(string nationCode, string bootType)
            : this(nationCode, bootType, string.Empty)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="AStoreMarketingWebEventArgs"/> class.
        /// </summary>
        /// <param name="nationCode">The nation code.</param>
        /// <param name="bootType">Type of the boot.</param>
        /// <param name="productID">The product ID.</param>
        public AStoreMarketingWebEventArgs(string nationCode, string bootType, string productID)
        {
            // Readonly fields are assigned only in this constructor. The shorter overloads chain
            // here, passing bootType "1" and an empty productID when those are left out.
            NationCode = nationCode;
            // "1" when built through the one-argument constructor.
            BootType = bootType;
            // string.Empty rather than null when built through the shorter constructors.
            ProductID = productID;
        }


    }
    #endregion

    /// <summary>
    /// Firmware Update EventArgs class
    /// </summary>
    public class FirmwareUpdateArgs : WidgetEventArgs, IDeviceWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>The device ID.</value>
        public int DeviceSequence { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DeviceConnection { get; set; }
    }

    /// <summary>
    /// Refresh Device Browser Event Args
    /// </summary>
    public class RefreshDeviceBrowserArgs : WidgetEventArgs, IDeviceWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DeviceConnection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is addable.
        /// </summary>
        /// <value><c>true</c> if this instance is addable; otherwise, <c>false</c>.</value>
        public bool IsAddable { get; set; }
    }

    /// <summary>
    /// Phonebook Import OutlookEventArgs EventArgs class
    /// </summary>
    public class PhonebookEzStartOutlookEventArgs : WidgetEventArgs, IDeviceWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DeviceConnection { get; set; }
    }

    /// <summary>
    /// Schedule Import Outlook EventArgs class
    /// </summary>
    public class ScheduleEzStartOutlookEventArgs : WidgetEventArgs, IDeviceWidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public IDevice Device { get; set; }

        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DeviceConnection { get; set; }
    }

    /// <summary>
    /// PhonebookDataTransfer EventArgs class
    /// </summary>
    public class PhonebookDtoDTransferEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection SrcConnection { get; set; }
        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DstConnection { get; set; }
    }

    /// <summary>
    /// Schedule DToD Transfer EventArgs class
    /// </summary>
    public class ScheduleDtoDTransferEventArgs : WidgetEventArgs
    {
        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection SrcConnection { get; set; }
        /// <summary>
        /// Gets or sets the device connection.
        /// </summary>
        /// <value>The device connection.</value>
        public IDeviceConnection DstConnection { get; set; }
    }
}
