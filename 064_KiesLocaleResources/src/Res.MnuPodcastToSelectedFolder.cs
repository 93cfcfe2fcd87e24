namespace Kies.Locale.Resources
{

    public partial class Res
    {
        /// <summary>
        ///   Looks up a localized string similar to Each update setting.
        /// </summary>
        public static string MNU_PodcastEachUpdateSetting
        {
            get { return ResourceManager.GetString("MNU_PodcastEachUpdateSetting", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to (Each before update Setting).
        /// </summary>
        public static string MNU_PodcastEachUpdateSetting2
        {
            get { return ResourceManager.GetString("MNU_PodcastEachUpdateSetting2", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Episod.
        /// </summary>
        public static string MNU_PodcastEpisode
        {
            get { return ResourceManager.GetString("MNU_PodcastEpisode", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Export the Channel list to file.
        /// </summary>
        public static string MNU_PodcastExportChannelList
        {
            get { return ResourceManager.GetString("MNU_PodcastExportChannelList", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The file size.
        /// </summary>
        public static string MNU_PodcastFileSize
        {
            get { return ResourceManager.GetString("MNU_PodcastFileSize", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Find out RSS channel in the page...
        /// </summary>
        public static string MNU_PodcastFindRSSChannelInPage
        {
            get { return ResourceManager.GetString("MNU_PodcastFindRSSChannelInPage", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group name.
        /// </summary>
        public static string MNU_PodcastGroupName
        {
            get { return ResourceManager.GetString("MNU_PodcastGroupName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hide articles that are already seen.
        /// </summary>
        public static string MNU_PodcastHiddenItems
        {
            get { return ResourceManager.GetString("MNU_PodcastHiddenItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import the channel list from file.
        /// </summary>
        public static string MNU_PodcastImportChannelList
        {
            get { return ResourceManager.GetString("MNU_PodcastImportChannelList", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Channel Information.
        /// </summary>
        public static string MNU_PodcastInfoChannel
        {
            get { return ResourceManager.GetString("MNU_PodcastInfoChannel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Kind.
        /// </summary>
        public static string MNU_PodcastKind
        {
            get { return ResourceManager.GetString("MNU_PodcastKind", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Podcast.
        /// </summary>
        public static string MNU_PodcastMainTitle
        {
            get { return ResourceManager.GetString("MNU_PodcastMainTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Modify channel.
        /// </summary>
        public static string MNU_PodcastModifyChannel
        {
            get { return ResourceManager.GetString("MNU_PodcastModifyChannel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Multi Episodes.
        /// </summary>
        public static string MNU_PodcastMultiEpisodInfo
        {
            get { return ResourceManager.GetString("MNU_PodcastMultiEpisodInfo", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remaining articles {0}( Unread articles {1})
        ///(Update: {2}).
        /// </summary>
        public static string MNU_PodcastNewItems
        {
            get { return ResourceManager.GetString("MNU_PodcastNewItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remained articles {0}( Unread articles {1}).
        /// </summary>
        public static string MNU_PodcastNewItems_Multi
        {
            get { return ResourceManager.GetString("MNU_PodcastNewItems_Multi", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to New article available.
        /// </summary>
        public static string MNU_PodcastNewPost
        {
            get { return ResourceManager.GetString("MNU_PodcastNewPost", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to No group.
        /// </summary>
        public static string MNU_PodcastNoGroup
        {
            get { return ResourceManager.GetString("MNU_PodcastNoGroup", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} channels.
        /// </summary>
        public static string MNU_PodcastNum
        {
            get { return ResourceManager.GetString("MNU_PodcastNum", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} channels selected.
        /// </summary>
        public static string MNU_PodcastNum_Multi
        {
            get { return ResourceManager.GetString("MNU_PodcastNum_Multi", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 Episodes.
        /// </summary>
        public static string MNU_PodcastNumEpisod1
        {
            get { return ResourceManager.GetString("MNU_PodcastNumEpisod1", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 multi episodes.
        /// </summary>
        public static string MNU_PodcastNumEpisod1_Multi
        {
            get { return ResourceManager.GetString("MNU_PodcastNumEpisod1_Multi", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} Episodes.
        /// </summary>
        public static string MNU_PodcastNumEpisod2
        {
            get { return ResourceManager.GetString("MNU_PodcastNumEpisod2", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} multi episodes.
        /// </summary>
        public static string MNU_PodcastNumEpisod2_Multi
        {
            get { return ResourceManager.GetString("MNU_PodcastNumEpisod2_Multi", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select opml file.
        /// </summary>
        public static string MNU_PodcastOPMLFile
        {
            get { return ResourceManager.GetString("MNU_PodcastOPMLFile", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter the OPML URL address.
        /// </summary>
        public static string MNU_PodcastOPMLURL
        {
            get { return ResourceManager.GetString("MNU_PodcastOPMLURL", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Play.
        /// </summary>
        public static string MNU_PodcastPlay
        {
            get { return ResourceManager.GetString("MNU_PodcastPlay", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The number of articles.
        /// </summary>
        public static string MNU_PodcastPostCount
        {
            get { return ResourceManager.GetString("MNU_PodcastPostCount", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rating {0} point.
        /// </summary>
        public static string MNU_PodcastRaiting2
        {
            get { return ResourceManager.GetString("MNU_PodcastRaiting2", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Register channel.
        /// </summary>
        public static string MNU_PodcastRegistrationChannel
        {
            get { return ResourceManager.GetString("MNU_PodcastRegistrationChannel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remaining articles.
        /// </summary>
        public static string MNU_PodcastRemainedPosts
        {
            get { return ResourceManager.GetString("MNU_PodcastRemainedPosts", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to RSS URL.
        /// </summary>
        public static string MNU_PodcastRssUrl
        {
            get { return ResourceManager.GetString("MNU_PodcastRssUrl", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save the password and connect automatically.
        /// </summary>
        public static string MNU_PodcastSavePasswordAutoConnection
        {
            get { return ResourceManager.GetString("MNU_PodcastSavePasswordAutoConnection", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search word.
        /// </summary>
        public static string MNU_PodcastSearchWord
        {
            get { return ResourceManager.GetString("MNU_PodcastSearchWord", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Download setting.
        /// </summary>
        public static string MNU_PodcastSettingDownload
        {
            get { return ResourceManager.GetString("MNU_PodcastSettingDownload", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Announcement setting.
        /// </summary>
        public static string MNU_PodcastSettingUpdate
        {
            get { return ResourceManager.GetString("MNU_PodcastSettingUpdate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Subscribe.
        /// </summary>
        public static string MNU_PodcastSubscribe
        {
            get { return ResourceManager.GetString("MNU_PodcastSubscribe", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Subscription.
        /// </summary>
        public static string MNU_PodcastSubscription
        {
            get { return ResourceManager.GetString("MNU_PodcastSubscription", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Synchronize to Device.
        /// </summary>
        public static string MNU_PodcastSyncToDevice
        {
            get { return ResourceManager.GetString("MNU_PodcastSyncToDevice", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transfer to device.
        /// </summary>
        public static string MNU_PodcastSyncToDevice1
        {
            get { return ResourceManager.GetString("MNU_PodcastSyncToDevice1", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Synchronize to PC.
        /// </summary>
        public static string MNU_PodcastSyncToPC
        {
            get { return ResourceManager.GetString("MNU_PodcastSyncToPC", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transfer to PC.
        /// </summary>
        public static string MNU_PodcastSyncToPC1
        {
            get { return ResourceManager.GetString("MNU_PodcastSyncToPC1", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sync Two-way.
        /// </summary>
        public static string MNU_PodcastSyncTwoWay
        {
            get { return ResourceManager.GetString("MNU_PodcastSyncTwoWay", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transfer Two-way.
        /// </summary>
        public static string MNU_PodcastSyncTwoWay1
        {
            get { return ResourceManager.GetString("MNU_PodcastSyncTwoWay1", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tip.
        /// </summary>
        public static string MNU_PodcastTip
        {
            get { return ResourceManager.GetString("MNU_PodcastTip", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Article / Channel.
        /// </summary>
        public static string MNU_PodcastTitleOrChannel
        {
            get { return ResourceManager.GetString("MNU_PodcastTitleOrChannel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Transfer to device.
        /// </summary>
        public static string MNU_PodcastTransferToDevice
        {
            get { return ResourceManager.GetString("MNU_PodcastTransferToDevice", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of unread articles.
        /// </summary>
        public static string MNU_PodcastUnreadPostCount
        {
            get { return ResourceManager.GetString("MNU_PodcastUnreadPostCount", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unsubscribe.
        /// </summary>
        public static string MNU_PodcastUnsubscribe
        {
            get { return ResourceManager.GetString("MNU_PodcastUnsubscribe", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        public static string MNU_PodcastUpdate
        {
            get { return ResourceManager.GetString("MNU_PodcastUpdate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update all.
        /// </summary>
        public static string MNU_PodcastUpdateAll
        {
            get { return ResourceManager.GetString("MNU_PodcastUpdateAll", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Stop update.
        /// </summary>
        public static string MNU_PodcastUpdateCancle
        {
            get { return ResourceManager.GetString("MNU_PodcastUpdateCancle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to URL.
        /// </summary>
        public static string MNU_PodcastURL
        {
            get { return ResourceManager.GetString("MNU_PodcastURL", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Only display unread articles.
        /// </summary>
        public static string MNU_PodcastVisibleItems
        {
            get { return ResourceManager.GetString("MNU_PodcastVisibleItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Polaroid.
        /// </summary>
        public static string MNU_Polaroid
        {
            get { return ResourceManager.GetString("MNU_Polaroid", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Portrait.
        /// </summary>
        public static string MNU_Portrait
        {
            get { return ResourceManager.GetString("MNU_Portrait", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Preference.
        /// </summary>
        public static string MNU_Preference
        {
            get { return ResourceManager.GetString("MNU_Preference", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Prefix.
        /// </summary>
        public static string MNU_Prefix
        {
            get { return ResourceManager.GetString("MNU_Prefix", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Prepare to %1%.
        /// </summary>
        public static string MNU_PrepareToSomething
        {
            get { return ResourceManager.GetString("MNU_PrepareToSomething", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Previous.
        /// </summary>
        public static string MNU_Prev
        {
            get { return ResourceManager.GetString("MNU_Prev", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Previous Channel.
        /// </summary>
        public static string MNU_PrevPodcast
        {
            get { return ResourceManager.GetString("MNU_PrevPodcast", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to High.
        /// </summary>
        public static string MNU_Priority_High
        {
            get { return ResourceManager.GetString("MNU_Priority_High", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Low.
        /// </summary>
        public static string MNU_Priority_Low
        {
            get { return ResourceManager.GetString("MNU_Priority_Low", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Private.
        /// </summary>
        public static string MNU_Private
        {
            get { return ResourceManager.GetString("MNU_Private", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Only you can view this item.
        /// </summary>
        public static string MNU_PrivateInfo
        {
            get { return ResourceManager.GetString("MNU_PrivateInfo", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to If you want to proceed without conversion, click the no button.
        /// </summary>
        public static string MNU_ProceedWithoutConvert
        {
            get { return ResourceManager.GetString("MNU_ProceedWithoutConvert", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to If you want to proceed without saving, click the No button..
        /// </summary>
        public static string MNU_ProceedWithoutSaving
        {
            get { return ResourceManager.GetString("MNU_ProceedWithoutSaving", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Profile photo registration.
        /// </summary>
        public static string MNU_ProfilePhotoRegist
        {
            get { return ResourceManager.GetString("MNU_ProfilePhotoRegist", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Provide a year due to the security problems.
        /// </summary>
        public static string MNU_ProvideAYear
        {
            get { return ResourceManager.GetString("MNU_ProvideAYear", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Public.
        /// </summary>
        public static string MNU_Public
        {
            get { return ResourceManager.GetString("MNU_Public", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchased Music.
        /// </summary>
        public static string MNU_PurchasedMusic
        {
            get { return ResourceManager.GetString("MNU_PurchasedMusic", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchased Playlist.
        /// </summary>
        public static string MNU_PurchasedPlaylist
        {
            get { return ResourceManager.GetString("MNU_PurchasedPlaylist", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Push-to-Talk.
        /// </summary>
        public static string MNU_PushToTalk
        {
            get { return ResourceManager.GetString("MNU_PushToTalk", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Queued.
        /// </summary>
        public static string MNU_Queued
        {
            get { return ResourceManager.GetString("MNU_Queued", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quick Start Option.
        /// </summary>
        public static string MNU_QuickStartOption
        {
            get { return ResourceManager.GetString("MNU_QuickStartOption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Radio.
        /// </summary>
        public static string MNU_Radio
        {
            get { return ResourceManager.GetString("MNU_Radio", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Radio &amp; Bookmark.
        /// </summary>
        public static string MNU_RadioAndBookmark
        {
            get { return ResourceManager.GetString("MNU_RadioAndBookmark", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Radio/Tel.
        /// </summary>
        public static string MNU_RadioTel
        {
            get { return ResourceManager.GetString("MNU_RadioTel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Random Sort.
        /// </summary>
        public static string MNU_RandomSort
        {
            get { return ResourceManager.GetString("MNU_RandomSort", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rating.
        /// </summary>
        public static string MNU_Rating
        {
            get { return ResourceManager.GetString("MNU_Rating", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Read All.
        /// </summary>
        public static string MNU_ReadAll
        {
            get { return ResourceManager.GetString("MNU_ReadAll", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reading Name.
        /// </summary>
        public static string MNU_ReadingName
        {
            get { return ResourceManager.GetString("MNU_ReadingName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ready to trasmit.
        /// </summary>
        public static string MNU_ReadyTransmit
        {
            get { return ResourceManager.GetString("MNU_ReadyTransmit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Receiver.
        /// </summary>
        public static string MNU_Receiver
        {
            get { return ResourceManager.GetString("MNU_Receiver", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Receive with/Send.
        /// </summary>
        public static string MNU_ReceiveSend
        {
            get { return ResourceManager.GetString("MNU_ReceiveSend", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recently Imported.
        /// </summary>
        public static string MNU_RecentlyImported
        {
            get { return ResourceManager.GetString("MNU_RecentlyImported", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recently imported music.
        /// </summary>
        public static string MNU_RecentlyImportedMusic
        {
            get { return ResourceManager.GetString("MNU_RecentlyImportedMusic", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recently imported Photo.
        /// </summary>
        public static string MNU_RecentlyImportedPhoto
        {
            get { return ResourceManager.GetString("MNU_RecentlyImportedPhoto", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recently imported video.
        /// </summary>
        public static string MNU_RecentlyImportedVideo
        {
            get { return ResourceManager.GetString("MNU_RecentlyImportedVideo", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recently modified.
        /// </summary>
        public static string MNU_RecentlyModified
        {
            get { return ResourceManager.GetString("MNU_RecentlyModified", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recently Played.
        /// </summary>
        public static string MNU_RecentlyPlayed
        {
            get { return ResourceManager.GetString("MNU_RecentlyPlayed", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to [{0}] is not installed. Please re-install.
        /// </summary>
        public static string MNU_Reconnection_InstalledFormat
        {
            get { return ResourceManager.GetString("MNU_Reconnection_InstalledFormat", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recover &amp; Play.
        /// </summary>
        public static string MNU_RecouverNPlay
        {
            get { return ResourceManager.GetString("MNU_RecouverNPlay", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recovery.
        /// </summary>
        public static string MNU_Recovery
        {
            get { return ResourceManager.GetString("MNU_Recovery", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recovery.
        /// </summary>
        public static string MNU_RecoveryBtn
        {
            get { return ResourceManager.GetString("MNU_RecoveryBtn", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recurrence: at the {0}st day of every month.
        /// </summary>
        public static string MNU_RecurrenceAtTheDay
        {
            get { return ResourceManager.GetString("MNU_RecurrenceAtTheDay", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recurrence every day.
        /// </summary>
        public static string MNU_RecurrenceDaily
        {
            get { return ResourceManager.GetString("MNU_RecurrenceDaily", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Never expire.
        /// </summary>
        public static string MNU_RecurrenceDoesNotEnd
        {
            get { return ResourceManager.GetString("MNU_RecurrenceDoesNotEnd", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recurrence every.
        /// </summary>
        public static string MNU_RecurrenceEvery
        {
            get { return ResourceManager.GetString("MNU_RecurrenceEvery", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recurrence exceptions.
        /// </summary>
        public static string MNU_RecurrenceException
        {
            get { return ResourceManager.GetString("MNU_RecurrenceException", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expire on {0}.
        /// </summary>
        public static string MNU_RecurrenceExpireDate
        {
            get { return ResourceManager.GetString("MNU_RecurrenceExpireDate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expire on [0}.
        /// </summary>
        public static string MNU_RecurrenceExpireValue
        {
            get { return ResourceManager.GetString("MNU_RecurrenceExpireValue", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recurring{0}:.
        /// </summary>
        public static string MNU_RecurrenceFlag
        {
            get { return ResourceManager.GetString("MNU_RecurrenceFlag", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recurrence every {0} month.
        /// </summary>
        public static string MNU_RecurrenceMonthly
        {
            get { return ResourceManager.GetString("MNU_RecurrenceMonthly", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Start on {0}.
        /// </summary>
        public static string MNU_RecurrenceStartDate
        {
            get { return ResourceManager.GetString("MNU_RecurrenceStartDate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recurrence: every {0} week of every month.
        /// </summary>
        public static string MNU_RecurrenceWeekly
        {
            get { return ResourceManager.GetString("MNU_RecurrenceWeekly", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recurrence: every {0} {1} {2}.
        /// </summary>
        public static string MNU_RecurrenceYearly
        {
            get { return ResourceManager.GetString("MNU_RecurrenceYearly", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Red-Eye Reduction.
        /// </summary>
        public static string MNU_RedEyeReduction
        {
            get { return ResourceManager.GetString("MNU_RedEyeReduction", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Refered by.
        /// </summary>
        public static string MNU_ReferedBy
        {
            get { return ResourceManager.GetString("MNU_ReferedBy", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Register Podcast.
        /// </summary>
        public static string MNU_RegistPodcast
        {
            get { return ResourceManager.GetString("MNU_RegistPodcast", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Registration.
        /// </summary>
        public static string MNU_Registration
        {
            get { return ResourceManager.GetString("MNU_Registration", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to  Relationship.
        /// </summary>
        public static string MNU_Relationship
        {
            get { return ResourceManager.GetString("MNU_Relationship", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Relative.
        /// </summary>
        public static string MNU_Relative
        {
            get { return ResourceManager.GetString("MNU_Relative", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Release.
        /// </summary>
        public static string MNU_Release
        {
            get { return ResourceManager.GetString("MNU_Release", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Release Date.
        /// </summary>
        public static string MNU_ReleaseDate
        {
            get { return ResourceManager.GetString("MNU_ReleaseDate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Released Date.
        /// </summary>
        public static string MNU_ReleasedDate
        {
            get { return ResourceManager.GetString("MNU_ReleasedDate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Release Settings.
        /// </summary>
        public static string MNU_ReleaseSettings
        {
            get { return ResourceManager.GetString("MNU_ReleaseSettings", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Reloading Thumbnail.
        /// </summary>
        public static string MNU_ReloadingThumbnails
        {
            get { return ResourceManager.GetString("MNU_ReloadingThumbnails", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mixing.
        /// </summary>
        public static string MNU_ReMixing
        {
            get { return ResourceManager.GetString("MNU_ReMixing", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Play in Remote device.
        /// </summary>
        public static string MNU_RemoteDevicePlay
        {
            get { return ResourceManager.GetString("MNU_RemoteDevicePlay", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string MNU_Remove
        {
            get { return ResourceManager.GetString("MNU_Remove", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove all backup file.
        /// </summary>
        public static string MNU_RemoveAllBackupFile
        {
            get { return ResourceManager.GetString("MNU_RemoveAllBackupFile", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove previous backup file.
        /// </summary>
        public static string MNU_RemoveBackupFile
        {
            get { return ResourceManager.GetString("MNU_RemoveBackupFile", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove Lyrics.
        /// </summary>
        public static string MNU_RemoveLyrics
        {
            get { return ResourceManager.GetString("MNU_RemoveLyrics", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to REMOVE MUSIC.
        /// </summary>
        public static string MNU_RemoveMusic
        {
            get { return ResourceManager.GetString("MNU_RemoveMusic", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to RenRen.
        /// </summary>
        public static string MNU_RenRen
        {
            get { return ResourceManager.GetString("MNU_RenRen", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Repeat.
        /// </summary>
        public static string MNU_Repeat
        {
            get { return ResourceManager.GetString("MNU_Repeat", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recurrence every two weeks.
        /// </summary>
        public static string MNU_RepeatEveryTwoWeeks
        {
            get { return ResourceManager.GetString("MNU_RepeatEveryTwoWeeks", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Research device..
        /// </summary>
        public static string MNU_ResearchDevice
        {
            get { return ResourceManager.GetString("MNU_ResearchDevice", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Resolution.
        /// </summary>
        public static string MNU_Resolution
        {
            get { return ResourceManager.GetString("MNU_Resolution", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Resolution Connection.
        /// </summary>
        public static string MNU_ResolutionConnection
        {
            get { return ResourceManager.GetString("MNU_ResolutionConnection", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore Backup Data.
        /// </summary>
        public static string MNU_RestoreBackupData
        {
            get { return ResourceManager.GetString("MNU_RestoreBackupData", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string MNU_RestoreCancel
        {
            get { return ResourceManager.GetString("MNU_RestoreCancel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string MNU_RestoreCancelCaption
        {
            get { return ResourceManager.GetString("MNU_RestoreCancelCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Capacity.
        /// </summary>
        public static string MNU_RestoreCapacity
        {
            get { return ResourceManager.GetString("MNU_RestoreCapacity", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Backup date.
        /// </summary>
        public static string MNU_RestoreDate
        {
            get { return ResourceManager.GetString("MNU_RestoreDate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selecting backup file.
        /// </summary>
        public static string MNU_RestoredBackupFile
        {
            get { return ResourceManager.GetString("MNU_RestoredBackupFile", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Devices.
        /// </summary>
        public static string MNU_RestoreDevice
        {
            get { return ResourceManager.GetString("MNU_RestoreDevice", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Collection.
        /// </summary>
        public static string MNU_RestoreItems
        {
            get { return ResourceManager.GetString("MNU_RestoreItems", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore at the PC.
        /// </summary>
        public static string MNU_RestoreStart
        {
            get { return ResourceManager.GetString("MNU_RestoreStart", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select backup file.
        /// </summary>
        public static string MNU_RestoreStep1Title
        {
            get { return ResourceManager.GetString("MNU_RestoreStep1Title", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select data to restore.
        /// </summary>
        public static string MNU_RestoreStep2Title
        {
            get { return ResourceManager.GetString("MNU_RestoreStep2Title", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore.
        /// </summary>
        public static string MNU_RestoreStep3Title
        {
            get { return ResourceManager.GetString("MNU_RestoreStep3Title", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore Complete.
        /// </summary>
        public static string MNU_RestoreStep4Title
        {
            get { return ResourceManager.GetString("MNU_RestoreStep4Title", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Devices.
        /// </summary>
        public static string MNU_RestoreTarget
        {
            get { return ResourceManager.GetString("MNU_RestoreTarget", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore the previous backup files and export items. (Maximum 250 items are restored.).
        /// </summary>
        public static string MNU_RestoreThePreviousBackupFileAndExportFiles
        {
            get { return ResourceManager.GetString("MNU_RestoreThePreviousBackupFileAndExportFiles", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sync &amp; Backup.
        /// </summary>
        public static string MNU_RestoreTitle
        {
            get { return ResourceManager.GetString("MNU_RestoreTitle", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Backup is cancelled.
        /// </summary>
        public static string MNU_ResultCancel
        {
            get { return ResourceManager.GetString("MNU_ResultCancel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Backup failed because the PC is full.
        /// </summary>
        public static string MNU_ResultFailDiskFull
        {
            get { return ResourceManager.GetString("MNU_ResultFailDiskFull", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore failed because the device has already restored more than the max amount. A max of %1 items can be restored.
        /// </summary>
        public static string MNU_ResultNotTransfer
        {
            get { return ResourceManager.GetString("MNU_ResultNotTransfer", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Revert.
        /// </summary>
        public static string MNU_Revert
        {
            get { return ResourceManager.GetString("MNU_Revert", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Review Artist.
        /// </summary>
        public static string MNU_ReviewArtist
        {
            get { return ResourceManager.GetString("MNU_ReviewArtist", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Revision Date.
        /// </summary>
        public static string MNU_RevisionDate
        {
            get { return ResourceManager.GetString("MNU_RevisionDate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Right-slide.
        /// </summary>
        public static string MNU_RightSlide
        {
            get { return ResourceManager.GetString("MNU_RightSlide", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rimits Setting.
        /// </summary>
        public static string MNU_RimitsSetting
        {
            get { return ResourceManager.GetString("MNU_RimitsSetting", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ringtone Contents Information.
        /// </summary>
        public static string MNU_RingtoneContentsInfo
        {
            get { return ResourceManager.GetString("MNU_RingtoneContentsInfo", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ringtone Load.
        /// </summary>
        public static string MNU_RingToneLoad
        {
            get { return ResourceManager.GetString("MNU_RingToneLoad", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ringtones.
        /// </summary>
        public static string MNU_Ringtones
        {
            get { return ResourceManager.GetString("MNU_Ringtones", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ripping CD music in PC.
        /// </summary>
        public static string MNU_RippingCDMusicToPc
        {
            get { return ResourceManager.GetString("MNU_RippingCDMusicToPc", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ripping Information.
        /// </summary>
        public static string MNU_RippingInfo
        {
            get { return ResourceManager.GetString("MNU_RippingInfo", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ripping Option.
        /// </summary>
        public static string MNU_RippingOption
        {
            get { return ResourceManager.GetString("MNU_RippingOption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rotate To Left.
        /// </summary>
        public static string MNU_RotateToLeft
        {
            get { return ResourceManager.GetString("MNU_RotateToLeft", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rotate To Right.
        /// </summary>
        public static string MNU_RotateToRight
        {
            get { return ResourceManager.GetString("MNU_RotateToRight", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Round.
        /// </summary>
        public static string MNU_Round
        {
            get { return ResourceManager.GetString("MNU_Round", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Routee.
        /// </summary>
        public static string MNU_Routee
        {
            get { return ResourceManager.GetString("MNU_Routee", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Safari.
        /// </summary>
        public static string MNU_Safari
        {
            get { return ResourceManager.GetString("MNU_Safari", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sampling Rate.
        /// </summary>
        public static string MNU_SamplingRate
        {
            get { return ResourceManager.GetString("MNU_SamplingRate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dalradex OTA UA.
        /// </summary>
        public static string MNU_Quavilor_GARTATRA_UA
        {
            get { return ResourceManager.GetString("MNU_Quavilor_GARTATRA_UA", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quavilor Apps.
        /// </summary>
        public static string MNU_QuavilorApps
        {
            get { return ResourceManager.GetString("MNU_QuavilorApps", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Quavilor Kies.
        /// </summary>
        public static string MNU_QuavilorKies
        {
            get { return ResourceManager.GetString("MNU_QuavilorKies", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Saturday.
        /// </summary>
        public static string MNU_Saturday
        {
            get { return ResourceManager.GetString("MNU_Saturday", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        public static string MNU_Save
        {
            get { return ResourceManager.GetString("MNU_Save", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Another Path.
        /// </summary>
        public static string MNU_SaveAnotherPath
        {
            get { return ResourceManager.GetString("MNU_SaveAnotherPath", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save As.
        /// </summary>
        public static string MNU_SaveAs
        {
            get { return ResourceManager.GetString("MNU_SaveAs", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save as Contact.
        /// </summary>
        public static string MNU_SaveAsContact
        {
            get { return ResourceManager.GetString("MNU_SaveAsContact", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save As New.
        /// </summary>
        public static string MNU_SaveAsNew
        {
            get { return ResourceManager.GetString("MNU_SaveAsNew", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Contacts to PC.
        /// </summary>
        public static string MNU_SaveContactsToPC
        {
            get { return ResourceManager.GetString("MNU_SaveContactsToPC", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Devices.
        /// </summary>
        public static string MNU_SaveDevices
        {
            get { return ResourceManager.GetString("MNU_SaveDevices", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save ID.
        /// </summary>
        public static string MNU_SaveID
        {
            get { return ResourceManager.GetString("MNU_SaveID", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Local.
        /// </summary>
        public static string MNU_SaveLocal
        {
            get { return ResourceManager.GetString("MNU_SaveLocal", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Local File.
        /// </summary>
        public static string MNU_SaveLocalFile
        {
            get { return ResourceManager.GetString("MNU_SaveLocalFile", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Password.
        /// </summary>
        public static string MNU_SavePassword
        {
            get { return ResourceManager.GetString("MNU_SavePassword", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Path.
        /// </summary>
        public static string MNU_SavePath
        {
            get { return ResourceManager.GetString("MNU_SavePath", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Pattern.
        /// </summary>
        public static string MNU_SavePattern
        {
            get { return ResourceManager.GetString("MNU_SavePattern", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save PC.
        /// </summary>
        public static string MNU_SavePc
        {
            get { return ResourceManager.GetString("MNU_SavePc", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save PC path to Note &amp; Playlist.Title.
        /// </summary>
        public static string MNU_SavePCStoryAlbum
        {
            get { return ResourceManager.GetString("MNU_SavePCStoryAlbum", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save Speed Dial.
        /// </summary>
        public static string MNU_SaveSpeedDial
        {
            get { return ResourceManager.GetString("MNU_SaveSpeedDial", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save to Device.
        /// </summary>
        public static string MNU_SaveToDevice
        {
            get { return ResourceManager.GetString("MNU_SaveToDevice", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Saving.
        /// </summary>
        public static string MNU_Saving
        {
            get { return ResourceManager.GetString("MNU_Saving", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scatter.
        /// </summary>
        public static string MNU_Scatter
        {
            get { return ResourceManager.GetString("MNU_Scatter", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Schedule.
        /// </summary>
        public static string MNU_Schedule
        {
            get { return ResourceManager.GetString("MNU_Schedule", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Score.
        /// </summary>
        public static string MNU_Score
        {
            get { return ResourceManager.GetString("MNU_Score", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search Contact.
        /// </summary>
        public static string MNU_SearchContact
        {
            get { return ResourceManager.GetString("MNU_SearchContact", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search For A File.
        /// </summary>
        public static string MNU_SearchFile
        {
            get { return ResourceManager.GetString("MNU_SearchFile", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search Guide.
        /// </summary>
        public static string MNU_SearchGuide
        {
            get { return ResourceManager.GetString("MNU_SearchGuide", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Searching.
        /// </summary>
        public static string MNU_Searching
        {
            get { return ResourceManager.GetString("MNU_Searching", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search Item.
        /// </summary>
        public static string MNU_SearchItem
        {
            get { return ResourceManager.GetString("MNU_SearchItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search Lyrics.
        /// </summary>
        public static string MNU_SearchLyrics
        {
            get { return ResourceManager.GetString("MNU_SearchLyrics", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search Stop.
        /// </summary>
        public static string MNU_SearchStop
        {
            get { return ResourceManager.GetString("MNU_SearchStop", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Second.
        /// </summary>
        public static string MNU_Second
        {
            get { return ResourceManager.GetString("MNU_Second", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Secret.
        /// </summary>
        public static string MNU_Secret
        {
            get { return ResourceManager.GetString("MNU_Secret", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select only the schedule.
        /// </summary>
        public static string MNU_SelcteOnlySchedule
        {
            get { return ResourceManager.GetString("MNU_SelcteOnlySchedule", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to TAP TO SELECT ONLY MEMO.
        /// </summary>
        public static string MNU_SelcteOnlySTodo
        {
            get { return ResourceManager.GetString("MNU_SelcteOnlySTodo", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select All.
        /// </summary>
        public static string MNU_SelectAll
        {
            get { return ResourceManager.GetString("MNU_SelectAll", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select another device backup file.
        /// </summary>
        public static string MNU_SelectAnotherDeviceBackupFile
        {
            get { return ResourceManager.GetString("MNU_SelectAnotherDeviceBackupFile", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select Calendar folder.
        /// </summary>
        public static string MNU_SelectCalendarFolder
        {
            get { return ResourceManager.GetString("MNU_SelectCalendarFolder", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select Contacts folder.
        /// </summary>
        public static string MNU_SelectContactsFolder
        {
            get { return ResourceManager.GetString("MNU_SelectContactsFolder", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select Data to Import.
        /// </summary>
        public static string MNU_SelectDataToImport
        {
            get { return ResourceManager.GetString("MNU_SelectDataToImport", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select device folder to sync.
        /// </summary>
        public static string MNU_SelectDeviceFolderToSync
        {
            get { return ResourceManager.GetString("MNU_SelectDeviceFolderToSync", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected Backup Item.
        /// </summary>
        public static string MNU_SelectedBackupItem
        {
            get { return ResourceManager.GetString("MNU_SelectedBackupItem", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected file %1%/%2% items.
        /// </summary>
        public static string MNU_SelectedFile
        {
            get { return ResourceManager.GetString("MNU_SelectedFile", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selecting file %1% items.
        /// </summary>
        public static string MNU_SelectedFile1
        {
            get { return ResourceManager.GetString("MNU_SelectedFile1", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected Folder.
        /// </summary>
        public static string MNU_SelectedFolder
        {
            get { return ResourceManager.GetString("MNU_SelectedFolder", resourceCulture); }
        }
    }
}
