namespace CalleVex.Common.Resources {
    /// <summary>
    ///   Keys of the string table that the podcast widget reads.
    /// </summary>
    public partial class Res {

        public static string PCW_AddChannel {
            get {
                return ResourceManager.GetString("PCW_AddChannel", resourceCulture);
            }
        }

        public static string PCW_AllChannelUpdate {
            get {
                return ResourceManager.GetString("PCW_AllChannelUpdate", resourceCulture);
            }
        }

        public static string PCW_AllPosts {
            get {
                return ResourceManager.GetString("PCW_AllPosts", resourceCulture);
            }
        }

        public static string PCW_BurnAudioCD {
            get {
                return ResourceManager.GetString("PCW_BurnAudioCD", resourceCulture);
            }
        }

        public static string PCW_BurnDataCD {
            get {
                return ResourceManager.GetString("PCW_BurnDataCD", resourceCulture);
            }
        }

        public static string PCW_CancelDownload {
            get {
                return ResourceManager.GetString("PCW_CancelDownload", resourceCulture);
            }
        }

        public static string PCW_CancelSubscription {
            get {
                return ResourceManager.GetString("PCW_CancelSubscription", resourceCulture);
            }
        }

        public static string PCW_ChannelProperties {
            get {
                return ResourceManager.GetString("PCW_ChannelProperties", resourceCulture);
            }
        }

        public static string PCW_CheckRead {
            get {
                return ResourceManager.GetString("PCW_CheckRead", resourceCulture);
            }
        }

        public static string PCW_CheckReadAllContents {
            get {
                return ResourceManager.GetString("PCW_CheckReadAllContents", resourceCulture);
            }
        }

        public static string PCW_CheckUnRead {
            get {
                return ResourceManager.GetString("PCW_CheckUnRead", resourceCulture);
            }
        }

        public static string PCW_CheckUnReadAllContents {
            get {
                return ResourceManager.GetString("PCW_CheckUnReadAllContents", resourceCulture);
            }
        }

        public static string PCW_ColumnWidthAutoAdjust {
            get {
                return ResourceManager.GetString("PCW_ColumnWidthAutoAdjust", resourceCulture);
            }
        }

        public static string PCW_DefaultDownloadSetting {
            get {
                return ResourceManager.GetString("PCW_DefaultDownloadSetting", resourceCulture);
            }
        }

        public static string PCW_ExportChannelList {
            get {
                return ResourceManager.GetString("PCW_ExportChannelList", resourceCulture);
            }
        }

        public static string PCW_ImportChannelList {
            get {
                return ResourceManager.GetString("PCW_ImportChannelList", resourceCulture);
            }
        }

        public static string PCW_MainDescription {
            get {
                return ResourceManager.GetString("PCW_MainDescription", resourceCulture);
            }
        }

        public static string PCW_MainTitle {
            get {
                return ResourceManager.GetString("PCW_MainTitle", resourceCulture);
            }
        }

        public static string PCW_MessageAddBurnOnlyComplete {
            get {
                return ResourceManager.GetString("PCW_MessageAddBurnOnlyComplete", resourceCulture);
            }
        }

        public static string PCW_MessageAddChannel {
            get {
                return ResourceManager.GetString("PCW_MessageAddChannel", resourceCulture);
            }
        }

        public static string PCW_MessageAlreadyDownloadPost {
            get {
                return ResourceManager.GetString("PCW_MessageAlreadyDownloadPost", resourceCulture);
            }
        }

        public static string PCW_MessageBurnCDChannelItemZero {
            get {
                return ResourceManager.GetString("PCW_MessageBurnCDChannelItemZero", resourceCulture);
            }
        }

        public static string PCW_MessageBurnCDPostItemZero {
            get {
                return ResourceManager.GetString("PCW_MessageBurnCDPostItemZero", resourceCulture);
            }
        }

        public static string PCW_MessageCancelDownload {
            get {
                return ResourceManager.GetString("PCW_MessageCancelDownload", resourceCulture);
            }
        }

        public static string PCW_MessageCancelDownloadPost {
            get {
                return ResourceManager.GetString("PCW_MessageCancelDownloadPost", resourceCulture);
            }
        }

        public static string PCW_MessageCancelSubscription {
            get {
                return ResourceManager.GetString("PCW_MessageCancelSubscription", resourceCulture);
            }
        }

        public static string PCW_MessageCheckDeleteChannelFile {
            get {
                return ResourceManager.GetString("PCW_MessageCheckDeleteChannelFile", resourceCulture);
            }
        }

        public static string PCW_MessageConnectDevice {
            get {
                return ResourceManager.GetString("PCW_MessageConnectDevice", resourceCulture);
            }
        }

        public static string PCW_MessageDeleteChannel {
            get {
                return ResourceManager.GetString("PCW_MessageDeleteChannel", resourceCulture);
            }
        }

        public static string PCW_MessageDeleteChannelItemZero {
            get {
                return ResourceManager.GetString("PCW_MessageDeleteChannelItemZero", resourceCulture);
            }
        }

        public static string PCW_MessageDeleteGroup {
            get {
                return ResourceManager.GetString("PCW_MessageDeleteGroup", resourceCulture);
            }
        }

        public static string PCW_MessageDeletePost {
            get {
                return ResourceManager.GetString("PCW_MessageDeletePost", resourceCulture);
            }
        }

        public static string PCW_MessageDeletePostItemZero {
            get {
                return ResourceManager.GetString("PCW_MessageDeletePostItemZero", resourceCulture);
            }
        }

        public static string PCW_MessageDeletePostItemZero1 {
            get {
                return ResourceManager.GetString("PCW_MessageDeletePostItemZero1", resourceCulture);
            }
        }

        public static string PCW_MessageDownloadAgain {
            get {
                return ResourceManager.GetString("PCW_MessageDownloadAgain", resourceCulture);
            }
        }

        public static string PCW_MessageDownloadPostItemZero {
            get {
                return ResourceManager.GetString("PCW_MessageDownloadPostItemZero", resourceCulture);
            }
        }

        public static string PCW_MessageErrorDeletedDownloadFile {
            get {
                return ResourceManager.GetString("PCW_MessageErrorDeletedDownloadFile", resourceCulture);
            }
        }

        public static string PCW_MessageErrorDownloadPost {
            get {
                return ResourceManager.GetString("PCW_MessageErrorDownloadPost", resourceCulture);
            }
        }

        public static string PCW_MessageExistChannel {
            get {
                return ResourceManager.GetString("PCW_MessageExistChannel", resourceCulture);
            }
        }

        public static string PCW_MessageExistGroup {
            get {
                return ResourceManager.GetString("PCW_MessageExistGroup", resourceCulture);
            }
        }

        public static string PCW_MessageExportChannelListComplete {
            get {
                return ResourceManager.GetString("PCW_MessageExportChannelListComplete", resourceCulture);
            }
        }

        public static string PCW_MessageGroupLengthExceed {
            get {
                return ResourceManager.GetString("PCW_MessageGroupLengthExceed", resourceCulture);
            }
        }

        public static string PCW_MessageGroupNameNull {
            get {
                return ResourceManager.GetString("PCW_MessageGroupNameNull", resourceCulture);
            }
        }

        public static string PCW_MessageInsertOrderName {
            get {
                return ResourceManager.GetString("PCW_MessageInsertOrderName", resourceCulture);
            }
        }

        public static string PCW_MessageLockedDevice {
            get {
                return ResourceManager.GetString("PCW_MessageLockedDevice", resourceCulture);
            }
        }

        public static string PCW_MessageModifyChannel {
            get {
                return ResourceManager.GetString("PCW_MessageModifyChannel", resourceCulture);
            }
        }

        public static string PCW_MessageModifyChannelAlert {
            get {
                return ResourceManager.GetString("PCW_MessageModifyChannelAlert", resourceCulture);
            }
        }

        public static string PCW_MessageNotAvailableRSSUrl {
            get {
                return ResourceManager.GetString("PCW_MessageNotAvailableRSSUrl", resourceCulture);
            }
        }

        public static string PCW_MessageNotDeletedDownloadedPost {
            get {
                return ResourceManager.GetString("PCW_MessageNotDeletedDownloadedPost", resourceCulture);
            }
        }

        public static string PCW_MessageNotDownloadFile {
            get {
                return ResourceManager.GetString("PCW_MessageNotDownloadFile", resourceCulture);
            }
        }

        public static string PCW_MessageNotPodcastChannel {
            get {
                return ResourceManager.GetString("PCW_MessageNotPodcastChannel", resourceCulture);
            }
        }

        public static string PCW_MessageSendDeviceChannelItemZero {
            get {
                return ResourceManager.GetString("PCW_MessageSendDeviceChannelItemZero", resourceCulture);
            }
        }

        public static string PCW_MessageSendDeviceOnlyComplete {
            get {
                return ResourceManager.GetString("PCW_MessageSendDeviceOnlyComplete", resourceCulture);
            }
        }

        public static string PCW_MessageSendDevicePostItemZero {
            get {
                return ResourceManager.GetString("PCW_MessageSendDevicePostItemZero", resourceCulture);
            }
        }

        public static string PCW_MessageWrongOPMLFile {
            get {
                return ResourceManager.GetString("PCW_MessageWrongOPMLFile", resourceCulture);
            }
        }

        public static string PCW_ModifyChannel {
            get {
                return ResourceManager.GetString("PCW_ModifyChannel", resourceCulture);
            }
        }

        public static string PCW_NewItems {
            get {
                return ResourceManager.GetString("PCW_NewItems", resourceCulture);
            }
        }
    }
}
