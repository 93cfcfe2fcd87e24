/*
 * Declares the routed UI commands that the podcast widget's context menus and key shortcuts share.
 * Each private static field builds one RoutedUICommand from localized text in Res, a Name string,
 * this class as owner type and a gesture collection. A matching read-only static property hands
 * out that same instance. Command bindings match commands by reference, so consumers must use
 * these properties rather than build a new command with the same name. Several commands share a
 * label or a key (Ctrl+A, Delete, F5). For a shared key, the first matching command binding found
 * up the focused element's route decides which command runs.
 */
using System.Windows.Input;

using CalleVex.Common.Resources;

namespace CalleVex.Widget.PodCast
{
    /// <summary>
    /// コンテキストメニューおよびショートカットで使用するコマンド定義クラス
    /// </summary>
    public class ContextCommands
    {
        /// <summary>
        /// Bound to Ctrl+N. The third KeyGesture argument is the display string, which menu items
        /// show as the shortcut text beside the Res.PHB_NewGroup label.
        /// </summary>
        private static RoutedUICommand _addGroup =
            new RoutedUICommand(Res.PHB_NewGroup, "AddGroup", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.N, ModifierKeys.Control, "Ctrl+N") }));

        /// <summary>
        /// Bound to Ctrl+O. Res.PCW_AddChannel is also the label of _addChannelInLibrary, so
        /// handlers must tell these two commands apart by instance, not by their text.
        /// </summary>
        private static RoutedUICommand _addChannel =
            new RoutedUICommand(Res.PCW_AddChannel, "AddChannel", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.O, ModifierKeys.Control, "Ctrl+O") }));

        /// <summary>
        /// Like most commands below, its only gesture is Key.None with no modifiers and no display
        /// string, so it names no real key combination and supplies no shortcut text.
        /// </summary>
        private static RoutedUICommand _updateAllChannels =
            new RoutedUICommand(Res.PCW_AllChannelUpdate, "UpdateAllChannels", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Gesture-less command for the default download setting. The DownloadSetting property
        /// returns this same static instance on every call, which is what command bindings compare
        /// against.
        /// </summary>
        private static RoutedUICommand _downloadSetting =
            new RoutedUICommand(Res.PCW_DefaultDownloadSetting, "DownloadSetting", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Bound to Ctrl+A, the same gesture as _selectAll. Only the instance and the Name suffix
        /// "Main" separate the two, and the command bindings on the focused element's route pick
        /// which one runs.
        /// </summary>
        private static RoutedUICommand _selectAllMain =
            new RoutedUICommand(Res.CMN_SelectAll, "SelectAllMain", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.A, ModifierKeys.Control, "Ctrl+A") }));

        /// <summary>
        /// Bound to Ctrl+Shift+A. A KeyGesture matches only when the modifiers are exactly equal,
        /// so this gesture does not collide with the plain Ctrl+A of the two select-all commands.
        /// </summary>
        private static RoutedUICommand _unselect =
           new RoutedUICommand(Res.VPW_Select_None, "Unselect", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.A, (ModifierKeys.Control | ModifierKeys.Shift), "Ctrl+Shift+A") }));

        /// <summary>
        /// Export and import of the channel list are two separate instances, and neither has a key
        /// gesture.
        /// </summary>
        private static RoutedUICommand _exportChannelList =
            new RoutedUICommand(Res.PCW_ExportChannelList, "ExportChannelList", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Counterpart of _exportChannelList. Its text is read from Res when the class is first
        /// initialized, so the label keeps the culture in effect at that moment.
        /// </summary>
        private static RoutedUICommand _importChannelList =
            new RoutedUICommand(Res.PCW_ImportChannelList, "ImportChannelList", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));


        /// <summary>
        /// The only command here labeled with Res.CMN_Rename, so this one instance serves wherever
        /// renaming is bound.
        /// </summary>
        private static RoutedUICommand _reName =
            new RoutedUICommand(Res.CMN_Rename, "ReName", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Group-level delete in the library. It shares Res.CMN_Delete with three other commands
        /// but, unlike them, has no Delete key gesture.
        /// </summary>
        private static RoutedUICommand _deleteInLibraryGroup =
            new RoutedUICommand(Res.CMN_Delete, "DeleteInLibraryGroup", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Group-level update. It shares Res.CMN_Update with the two channel update commands, but
        /// unlike them it is not bound to F5.
        /// </summary>
        private static RoutedUICommand _updateInLibraryGroup =
            new RoutedUICommand(Res.CMN_Update, "UpdateInLibraryGroup", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Cancels a subscription from the library side. _cancelSubscriptionChannel uses the same
        /// text, and the two are told apart by instance and by Name.
        /// </summary>
        private static RoutedUICommand _cancelSubscriptionInLibrary =
            new RoutedUICommand(Res.PCW_CancelSubscription, "CancelSubscriptionInLibrary", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Its Name is "SubscriptionInLibraryChannel". Code that identifies commands by Name rather
        /// than by instance must use that exact string.
        /// </summary>
        private static RoutedUICommand _subscriptionInLibrary =
            new RoutedUICommand(Res.PCW_Subscription, "SubscriptionInLibraryChannel", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Same label as _addChannel but a distinct instance without the Ctrl+O gesture, so the
        /// library's add-channel entry is handled separately from the main one.
        /// </summary>
        private static RoutedUICommand _addChannelInLibrary =
            new RoutedUICommand(Res.PCW_AddChannel, "AddChannelInLibrary", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Marks all contents read from the library tree. It pairs with the next command and is
        /// mirrored at channel level by _readAllContentsChannel.
        /// </summary>
        private static RoutedUICommand _readAllContentsInLibrary =
            new RoutedUICommand(Res.PCW_CheckReadAllContents, "ReadAllContentsInLibrary", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Its Name is "UnReadAllContentsInGroup", which differs from the field and property names,
        /// so lookups by Name must use that string.
        /// </summary>
        private static RoutedUICommand _unReadAllContentsInLibrary =
            new RoutedUICommand(Res.PCW_CheckUnReadAllContents, "UnReadAllContentsInGroup", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Library-level send to device. _sendToDeviceItems shows the same Res.CMN_ExportTo text as
        /// its item-level twin.
        /// </summary>
        private static RoutedUICommand _sendToDevice =
            new RoutedUICommand(Res.CMN_ExportTo, "SendToDevice", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Library-level disc burning. The two commands that follow carry the data-CD and audio-CD
        /// texts.
        /// </summary>
        private static RoutedUICommand _burnCD =
            new RoutedUICommand(Res.CMN_Disc_Burning, "BurnCD", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Data CD variant. _burnCDDataItems reuses Res.PCW_BurnDataCD at item level.
        /// </summary>
        private static RoutedUICommand _burnCDData =
            new RoutedUICommand(Res.PCW_BurnDataCD, "BurnCDData", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Audio CD variant, paired with _burnCDAudioItems in the same way.
        /// </summary>
        private static RoutedUICommand _burnCDAudio =
            new RoutedUICommand(Res.PCW_BurnAudioCD, "BurnCDAudio", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Channel properties from the library. _channelInfoChannel shows the same
        /// Res.PCW_ChannelProperties text as a separate command.
        /// </summary>
        private static RoutedUICommand _channelInfo =
            new RoutedUICommand(Res.PCW_ChannelProperties, "ChannelInfo", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Bound to the Delete key. _deleteChannel and _deletePostItem use the same key, and the
        /// first matching binding up the focused element's route decides which runs.
        /// </summary>
        private static RoutedUICommand _deleteInLibraryChannel =
            new RoutedUICommand(Res.CMN_Delete, "DeleteInLibraryChannel", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.Delete, ModifierKeys.None) }));

        /// <summary>
        /// Bound to F5, the same key as _updateChannel, and resolved the same way as the shared
        /// Delete key.
        /// </summary>
        private static RoutedUICommand _updateInLibraryChannel =
            new RoutedUICommand(Res.CMN_Update, "UpdateInLibraryChannel", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.F5, ModifierKeys.None) }));

        /// <summary>
        /// Bound to Ctrl+A with the same text as _selectAllMain. Only the instance and the Name
        /// separate the two.
        /// </summary>
        private static RoutedUICommand _selectAll =
            new RoutedUICommand(Res.CMN_SelectAll , "SelectAll", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.A, ModifierKeys.Control, "Ctrl+A") }));

        /// <summary>
        /// Bound to Delete for a channel, one of three commands on that key.
        /// </summary>
        private static RoutedUICommand _deleteChannel =
            new RoutedUICommand(Res.CMN_Delete, "DeleteChannel", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.Delete, ModifierKeys.None) }));

        /// <summary>
        /// Bound to F5 for a channel, the same key as _updateInLibraryChannel.
        /// </summary>
        private static RoutedUICommand _updateChannel =
            new RoutedUICommand(Res.CMN_Update, "UpdateChannel", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.F5, ModifierKeys.None) }));

        /// <summary>
        /// Channel-level cancel subscription with no gesture, the counterpart of
        /// _cancelSubscriptionInLibrary.
        /// </summary>
        private static RoutedUICommand _cancelSubscriptionChannel =
            new RoutedUICommand(Res.PCW_CancelSubscription, "CancelSubscriptionChannel", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Channel-level subscribe, with the same Res.PCW_Subscription text as
        /// _subscriptionInLibrary.
        /// </summary>
        private static RoutedUICommand _subscriptionChannel =
            new RoutedUICommand(Res.PCW_Subscription, "SubscriptionChannel", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));


        /// <summary>
        /// Marks all contents read at channel level, with the same text as
        /// _readAllContentsInLibrary.
        /// </summary>
        private static RoutedUICommand _readAllContentsChannel =
            new RoutedUICommand(Res.PCW_CheckReadAllContents, "ReadAllContentsChannel", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Marks all contents unread at channel level. Unlike its library twin, its Name matches
        /// the field name.
        /// </summary>
        private static RoutedUICommand _unReadAllContentsChannel =
            new RoutedUICommand(Res.PCW_CheckUnReadAllContents, "UnReadAllContentsChannel", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));


        /// <summary>
        /// Channel properties at channel level, with the same label as _channelInfo but a separate
        /// instance.
        /// </summary>
        private static RoutedUICommand _channelInfoChannel =
           new RoutedUICommand(Res.PCW_ChannelProperties, "ChannelInfoChannel", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Item-level send to device, sharing Res.CMN_ExportTo with _sendToDevice.
        /// </summary>
        private static RoutedUICommand _sendToDeviceItems =
            new RoutedUICommand(Res.CMN_ExportTo, "SendToDeviceItems", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Item-level disc burning. _burnCDDataItems and _burnCDAudioItems at the end of the list
        /// are its data and audio variants.
        /// </summary>
        private static RoutedUICommand _burnCDItems =
            new RoutedUICommand(Res.CMN_Disc_Burning, "BurnCDItems", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Bound to Delete for post items, the third command on that key.
        /// </summary>
        private static RoutedUICommand _deletePostItem =
            new RoutedUICommand(Res.CMN_Delete, "DeletePostItem", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.Delete, ModifierKeys.None) }));

        /// <summary>
        /// Marks selected contents read. Res.PCW_CheckRead is a different resource from the
        /// CheckReadAll text used by the all-contents commands.
        /// </summary>
        private static RoutedUICommand _readContents =
            new RoutedUICommand(Res.PCW_CheckRead, "ReadContents", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Unread counterpart of _readContents, also with no gesture.
        /// </summary>
        private static RoutedUICommand _unReadContents =
           new RoutedUICommand(Res.PCW_CheckUnRead, "UnReadContents", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Download, labeled with Res.DER_DownloadTitle rather than a PCW resource like most
        /// podcast commands here.
        /// </summary>
        private static RoutedUICommand _download =
          new RoutedUICommand(Res.DER_DownloadTitle, "Download", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// A separate instance from _download, so each can be enabled on its own through its own
        /// CanExecute handler.
        /// </summary>
        private static RoutedUICommand _cancelDownload =
          new RoutedUICommand(Res.PCW_CancelDownload, "CancelDownload", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Item-level data CD burning.
        /// </summary>
        private static RoutedUICommand _burnCDDataItems =
            new RoutedUICommand(Res.PCW_BurnDataCD, "BurnCDDataItems", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// Item-level audio CD burning. Like every field here, it is created once at class
        /// initialization and not reassigned in this class, so its property keeps returning the
        /// same instance.
        /// </summary>
        private static RoutedUICommand _burnCDAudioItems =
            new RoutedUICommand(Res.PCW_BurnAudioCD, "BurnCDAudioItems", typeof(ContextCommands), new InputGestureCollection(new KeyGesture[] { new KeyGesture(Key.None, ModifierKeys.None) }));

        /// <summary>
        /// グループ追加コマンド
        /// </summary>
        public static RoutedUICommand AddGroup { get { return _addGroup; } }

        /// <summary>
        /// チャンネル追加コマンド
        /// </summary>
        public static RoutedUICommand AddChannel { get { return _addChannel; } }

        /// <summary>
        /// 全チャンネル更新コマンド
        /// </summary>
        public static RoutedUICommand UpdateAllChannels { get { return _updateAllChannels; } }

        /// <summary>
        /// ダウンロード設定コマンド
        /// </summary>
        public static RoutedUICommand DownloadSetting { get { return _downloadSetting; } }

        /// <summary>
        /// 選択解除コマンド
        /// </summary>
        public static RoutedUICommand Unselect { get { return _unselect; } }

        /// <summary>
        /// すべて選択コマンド(メイン)
        /// </summary>
        public static RoutedUICommand SelectAllMain { get { return _selectAllMain; } }

        /// <summary>
        /// チャンネルリストのエクスポートコマンド
        /// </summary>
        public static RoutedUICommand ExportChannelList { get { return _exportChannelList; } }

        /// <summary>
        /// チャンネルリストのインポートコマンド
        /// </summary>
        public static RoutedUICommand ImportChannelList { get { return _importChannelList; } }

        /// <summary>
        /// 名前変更コマンド
        /// </summary>
        public static RoutedUICommand ReName { get { return _reName; } }

        /// <summary>
        /// ライブラリ内グループ削除コマンド
        /// </summary>
        public static RoutedUICommand DeleteInLibraryGroup { get { return _deleteInLibraryGroup; } }

        /// <summary>
        /// ライブラリ内グループ更新コマンド
        /// </summary>
        public static RoutedUICommand UpdateInLibraryGroup { get { return _updateInLibraryGroup; } }

        /// <summary>
        /// ライブラリ内購読解除コマンド
        /// </summary>
        public static RoutedUICommand CancelSubscriptionInLibrary { get { return _cancelSubscriptionInLibrary; } }

        /// <summary>
        /// ライブラリ内チャンネル追加コマンド
        /// </summary>
        public static RoutedUICommand AddChannelInLibrary { get { return _addChannelInLibrary; } }

        /// <summary>
        /// ライブラリ内全コンテンツ既読コマンド
        /// </summary>
        public static RoutedUICommand ReadAllContentsInLibrary { get { return _readAllContentsInLibrary; } }

        /// <summary>
        /// ライブラリ内全コンテンツ未読コマンド
        /// </summary>
        public static RoutedUICommand UnReadAllContentsInLibrary { get { return _unReadAllContentsInLibrary; } }

        /// <summary>
        /// 転送コマンド
        /// </summary>
        public static RoutedUICommand SendToDevice { get { return _sendToDevice; } }

        /// <summary>
        /// ディスク作成コマンド
        /// </summary>
        public static RoutedUICommand BurnCD { get { return _burnCD; } }

        /// <summary>
        /// データCD作成コマンド
        /// </summary>
        public static RoutedUICommand BurnCDData { get { return _burnCDData; } }

        /// <summary>
        /// オーディオCD作成コマンド
        /// </summary>
        public static RoutedUICommand BurnCDAudio { get { return _burnCDAudio; } }

        /// <summary>
        /// ライブラリ内チャンネル削除コマンド
        /// </summary>
        public static RoutedUICommand DeleteInLibraryChannel { get { return _deleteInLibraryChannel; } }

        /// <summary>
        /// ライブラリ内チャンネル更新コマンド
        /// </summary>
        public static RoutedUICommand UpdateInLibraryChannel { get { return _updateInLibraryChannel; } }

        /// <summary>
        /// ライブラリ内購読コマンド
        /// </summary>
        public static RoutedUICommand SubscriptionInLibrary { get { return _subscriptionInLibrary; } }

        /// <summary>
        /// チャンネル情報コマンド
        /// </summary>
        public static RoutedUICommand ChannelInfo { get { return _channelInfo; } }

        /// <summary>
        /// すべて選択コマンド
        /// </summary>
        public static RoutedUICommand SelectAll { get { return _selectAll; } }

        /// <summary>
        /// チャンネル削除コマンド
        /// </summary>
        public static RoutedUICommand DeleteChannel { get { return _deleteChannel; } }

        /// <summary>
        /// チャンネル更新コマンド
        /// </summary>
        public static RoutedUICommand UpdateChannel { get { return _updateChannel; } }

        /// <summary>
        /// チャンネル購読解除コマンド
        /// </summary>
        public static RoutedUICommand CancelSubscriptionChannel { get { return _cancelSubscriptionChannel; } }

        /// <summary>
        /// チャンネル購読コマンド
        /// </summary>
        public static RoutedUICommand SubscriptionChannel { get { return _subscriptionChannel; } }

        /// <summary>
        /// チャンネル内全コンテンツ既読コマンド
        /// </summary>
        public static RoutedUICommand ReadAllContentsChannel { get { return _readAllContentsChannel; } }

        /// <summary>
        /// チャンネル内全コンテンツ未読コマンド
        /// </summary>
        public static RoutedUICommand UnReadAllContentsChannel { get { return _unReadAllContentsChannel; } }

        /// <summary>
        /// アイテム転送コマンド
        /// </summary>
        public static RoutedUICommand SendToDeviceItems { get { return _sendToDeviceItems; } }

        /// <summary>
        /// アイテムのディスク作成コマンド
        /// </summary>
        public static RoutedUICommand BurnCDItems { get { return _burnCDItems; } }

        /// <summary>
        /// チャンネル情報コマンド(チャンネル)
        /// </summary>
        public static RoutedUICommand ChannelInfoChannel { get { return _channelInfoChannel; } }

        /// <summary>
        /// 投稿アイテム削除コマンド
        /// </summary>
        public static RoutedUICommand DeletePostItem { get { return _deletePostItem; } }

        /// <summary>
        /// 既読コマンド
        /// </summary>
        public static RoutedUICommand ReadContents { get { return _readContents; } }

        /// <summary>
        /// 未読コマンド
        /// </summary>
        public static RoutedUICommand UnReadContents { get { return _unReadContents; } }

        /// <summary>
        /// ダウンロードコマンド
        /// </summary>
        public static RoutedUICommand Download { get { return _download; } }

        /// <summary>
        /// ダウンロード中止コマンド
        /// </summary>
        public static RoutedUICommand CancelDownload { get { return _cancelDownload; } }

        /// <summary>
        /// アイテムのデータCD作成コマンド
        /// </summary>        
        public static RoutedUICommand BurnCDDataItems { get { return _burnCDDataItems; } }

        /// <summary>
        /// アイテムのオーディオCD作成コマンド
        /// </summary>
        public static RoutedUICommand BurnCDAudioItems { get { return _burnCDAudioItems; } }
    }
}
