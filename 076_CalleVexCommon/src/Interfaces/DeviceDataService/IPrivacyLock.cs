/*
 * Privacy lock handling for one device connection: it holds IDataItem records by list and index,
 * and its request calls, reading the lock, reading a cert key and confirming a lock code or cert
 * key, return ulong action IDs with results through ActionResultHandler, which CancelAction can
 * take. CheckPrivacyLock answers a bool per PrivacyWidgetType, and EnableDrive also returns an
 * action ID.
 */
using System.Collections.Generic;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    public interface IPrivacyLock
    {
        List<IDataItem> ItemList { get; }

        IDataItem this[int index]
        {
            get;
            set;
        }

        bool Init(IDeviceConnection connection);

        void DeInit();

        bool CancelAction(ulong actionID);

        IDeviceConnection DeviceConnection { get; }

        int ActionCount { get; set; }

        ulong GetPrivacyLock(ActionResultHandler resultOfSync);

        ulong GetCertKey(ActionResultHandler resultOfSync);

        ulong ConfirmPrivacyLock(string lockCode, ActionResultHandler resultOfSync);

        ulong ConfirmCertKey(string certkey, ActionResultHandler resultOfSync);

        bool CheckPrivacyLock(PrivacyWidgetType widget);

        bool IsPasswordAuthentification();

        void InitPrivacyLockOnly(IDeviceConnection con);

        ulong EnableDrive();
    }

    /// <summary>
    /// PHONEBOOK is 0 up to MyDiary at 11, the device names run 12 to 26, Media is 27, and MYDIARY
    /// aliases 11.
    /// </summary>
    public enum PrivacyWidgetType
    {
        PHONEBOOK,
        CALENDAR,
        MESSAGE,
        FILE_OPEN,
        TASK,
        MEMO,
        METADATA,
        SIM,
        DDAY,
        MMS,
        SIM2,
        MyDiary,
        /// <summary>
        /// FILE resets the implicit counter to FILE_OPEN's 3; without the explicit MyDiary + 1 on
        /// the next member, that member would take 4 and collide with TASK.
        /// </summary>
        FILE = FILE_OPEN,
        // Names that the device data service uses.
        APPS_DATA = MyDiary + 1,
        APPS_INSTALL,
        APPS_SYNC,
        InternetCalendar,
        MUSIC,
        MUSIC_ALL,
        MY_SPACE_WIDGET,
        PHOTO,
        PRIVACY_PHONEBOOK,
        PRIVATE_ODCPHONEBOOK,
        PRIVATE_PHONEBOOK,
        PRIVATE_SMS,
        PrivacyMemo,
        SCHEDULE,
        VIDEO,
        // Names the CalleVex.UI code uses.
        Media,
        // Names that the widgets use.
        MYDIARY = MyDiary,
    }

}
