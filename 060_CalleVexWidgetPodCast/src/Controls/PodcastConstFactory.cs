/*
 * Holds the localized titles, menu labels and messages used by the podcast widget's popups and
 * menus, each read from the Res resource class. Every field is static readonly, so its text is
 * read once when the class is first used and then stays fixed for the rest of the run.
 */
using CalleVex.Common.Resources;

namespace CalleVex.Widget.PodCast.Controls
{
    /// <summary>
    /// 제목과 팝업 메시지를 관리하는 객체입니다.
    /// </summary>
    internal class PodcastConstFactory
    { 
        // 팝업 제목
        internal static readonly string ADDCHANNEL = Res.PCW_AddChannel;
        /// <summary>
        /// Taken from the PHB_ resource set, unlike the PCW_ entries around it.
        /// </summary>
        internal static readonly string ADDGROUP = Res.PHB_NewGroup;
        internal static readonly string COLUMNSETTING = Res.PCW_ColumnSetting;
        internal static readonly string COLUMNINITIALIZATION = Res.PCW_RestoreColumnSetting;
        internal static readonly string COLUMNWIDTHSETTING = Res.PCW_ColumnWidthAutoAdjust;
        internal static readonly string CANCELSUBSCRIPTION = Res.PCW_CancelSubscription;
        /// <summary>
        /// Joins two resource strings with a newline so the box shows them as two lines.
        /// </summary>
        internal static readonly string CANCELSUBSCRIPTIONMESSAGE = Res.PCW_MessageNotDeletedDownloadedPost + "\n" + Res.PCW_MessageCancelSubscription;
        internal static readonly string CHANNELINFO = Res.PCW_ChannelProperties;
        internal static readonly string DOWNLOADSETTING = Res.PCW_DefaultDownloadSetting;
        internal static readonly string IMPORTCHANNELLIST = Res.PCW_ImportChannelList;
        /// <summary>
        /// These three titles use the shared CMN_ resources rather than PCW_ ones.
        /// </summary>
        internal static readonly string BURNCDTITLE = Res.CMN_Disc_Burning;
        internal static readonly string SENDTODEVICETITLE = Res.CMN_ExportTo;
        internal static readonly string LOCKFUNCTIONTITLE = Res.CMN_LockFunction;

        // menu text
        internal static readonly string ALLPOST = Res.PCW_AllPosts;
        internal static readonly string NEWITEMS = Res.PCW_NewItems;
        internal static readonly string NOTDOWNLOAD = Res.PCW_NotDownload;

        internal static readonly string TITLE = Res.CMN_Title;

        internal static readonly string MESSAGE_GROUPNAME_NULL = Res.PCW_MessageGroupNameNull;
        /// <summary>
        /// Sits among the messages but holds the shared CMN_Notice text.
        /// </summary>
        internal static readonly string WARNINGTITLE = Res.CMN_Notice;
        internal static readonly string MESSAGE_DOWNLOAD_POSTITEMCOUNTZERO = Res.PCW_MessageDownloadPostItemZero;
        internal static readonly string MESSAGE_DELETE_CHANNELITEMCOUNTZERO = Res.PCW_MessageDeleteChannelItemZero;
        internal static readonly string MESSAGE_DELETE_POSTITEMCOUNTZERO = Res.PCW_MessageDeletePostItemZero;
        internal static readonly string MESSAGE_DELETE_POSTITEMCOUNTZERO1 = Res.PCW_MessageDeletePostItemZero1;
        internal static readonly string MESSAGE_BURNCD_CHANNELITEMCOUNTZER = Res.PCW_MessageBurnCDChannelItemZero;
        internal static readonly string MESSAGE_BURNCD_POSTITEMCOUNTZERO = Res.PCW_MessageBurnCDPostItemZero;
        internal static readonly string MESSAGE_SENDDEVICE_CHANNELITEMCOUNTZERO = Res.PCW_MessageSendDeviceChannelItemZero;
        internal static readonly string MESSAGE_SENDDEVICE_POSTITEMCOUNTZERO = Res.PCW_MessageSendDevicePostItemZero;
        internal static readonly string MODIFYCHANNEL = Res.PCW_ModifyChannel;
        internal static readonly string MESSAGE_ADDCHANNEL = Res.PCW_MessageAddChannel;
        internal static readonly string MESSAGE_MODIFYCHANNEL = Res.PCW_MessageModifyChannel;
        internal static readonly string MESSAGE_MODIFYCHANNELALERT = Res.PCW_MessageModifyChannelAlert;
        internal static readonly string NoGroup = Res.PCW_NoGroup;
        internal static readonly string MESSAGE_MESSAGECONNECTDEVICE = Res.PCW_MessageConnectDevice;

       
    }
}
