using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml.Serialization;

namespace Kies.Plugin.DeviceHost
{
    /// <summary>
    /// The kind of data one batch (backup, restore, import, export, sync) service handles. Bundle
    /// files store it by name (Enum.Parse), so only the names matter.
    /// </summary>
    public enum BatchServiceType
    {
        None,
        Unknown,
        Contacts,
        Calendar,
        Task,
        Memo,
        Message,
        Message_Import,
        BnRMessage,
        Calllog,
        BnRCallLog,
        EMail,
        MiniDiary,
        SMemo,
        SMemo2,
        TMemo2,
        NMemo,
        PenMemo,
        SNote,
        SNote3,
        SPlanner,
        VoiceMemo,
        BookMark,
        AsyncBookmark,
        Music,
        Photo,
        Video,
        EBook,
        StoryAlbum,
        Radio,
        AsyncRingtone,
        Wallpaper,
        LockScreen,
        Alarm,
        SHealth,
        LifeTimes,
        WIFI,
        Network,
        Navigation,
        LocationServiceVzw,
        LocationServiceGartatra,
        Configuration,
        Application,
        Others,
        BKServiceFinish,
        ContactSync,
        CalendarSync,
        TodoSync,
        MemoSync,
        MusicSync,
        PhotoSync,
        VideoSync,
        PodCastSync,
        EbookSync,
    }

    /// <summary>
    /// How the backup page is entered.
    /// </summary>
    public enum BnRStartType
    {
        None,
        BnR_SelectBnRTab,
    }

    /// <summary>
    /// Base of the batch services and saved bundles: a dependency object, so their state binds to
    /// the views.
    /// </summary>
    public class BatchObejct : DependencyObject
    {
    }

    /// <summary>
    /// The stored description of one batch file (IBatchInformation) with its backup identity and
    /// check state; saved with the bundle by XmlSerializer.
    /// </summary>
    [XmlInclude(typeof(BatchServiceBuldleInformation))]
    [XmlInclude(typeof(MessageInformation))]
    [XmlInclude(typeof(Kies.Plugin.DeviceHost.Popup.BNRInformation))]
    public class BatchInformation : IBatchInformation
    {
        public BatchInformation()
        {
            BNRInformation = new BnRInformation();
        }

        public BatchServiceWorkMode Mode { get; set; }

        public BatchServiceType Type { get; set; }

        public string FolderPath { get; set; }

        public string FileName { get; set; }

        [XmlIgnore]
        public string FilePath
        {
            get
            {
                if (string.IsNullOrEmpty(FolderPath)) return FileName;
                if (string.IsNullOrEmpty(FileName)) return FolderPath;
                return Path.Combine(FolderPath, FileName);
            }
        }

        public int ItemsCount { get; set; }

        public int AccountCount { get; set; }

        public long FileSize { get; set; }

        public BnRInformation BNRInformation { get; set; }

        public string BnRIMEI
        {
            get { return BNRInformation == null ? null : BNRInformation.BnRIMEI; }
            set { if (BNRInformation == null) BNRInformation = new BnRInformation(); BNRInformation.BnRIMEI = value; }
        }

        public string EIMEI
        {
            get { return BNRInformation == null ? null : BNRInformation.EIMEI; }
            set { if (BNRInformation == null) BNRInformation = new BnRInformation(); BNRInformation.EIMEI = value; }
        }

        public List<Kies.Interface.Framework.BnRApplicationInfo> AppInfoList { get; set; }

        [XmlIgnore]
        public BatchServiceState State { get; set; }

        /// <summary>How the batch runs (background items, such as the backup's messages, are left out of the counts and lists).</summary>
        public BatchServiceProperty ServiceProperty { get; set; }

        /// <summary>
        /// Strips what a restore item does not carry before it is written; the derived
        /// informations clear their own fields and then call this.
        /// </summary>
        public virtual void MakeDataForRestoreItem(bool isBundleInfo)
        {
            if (!isBundleInfo)
            {
                AppInfoList = null;
            }
        }
    }
}
