namespace CalleVex.Common.Resources {
    public partial class Res {
        
        public static string CDR_TT_Space {
            get {
                return ResourceManager.GetString("CDR_TT_Space", resourceCulture);
            }
        }
        
        public static string CDR_TT_TIME_SORT_1 {
            get {
                return ResourceManager.GetString("CDR_TT_TIME_SORT_1", resourceCulture);
            }
        }
        
        public static string CDR_TT_TITLE_SORT_1 {
            get {
                return ResourceManager.GetString("CDR_TT_TITLE_SORT_1", resourceCulture);
            }
        }
        
        public static string CDR_TT_TRACK_SORT_1 {
            get {
                return ResourceManager.GetString("CDR_TT_TRACK_SORT_1", resourceCulture);
            }
        }
        
        public static string CDR_Unknown {
            get {
                return ResourceManager.GetString("CDR_Unknown", resourceCulture);
            }
        }
        
        public static string CDR_UnSelect {
            get {
                return ResourceManager.GetString("CDR_UnSelect", resourceCulture);
            }
        }
        
        public static string CDR_Verify_After_Ripping {
            get {
                return ResourceManager.GetString("CDR_Verify_After_Ripping", resourceCulture);
            }
        }
        
        public static string CDR_View_Log {
            get {
                return ResourceManager.GetString("CDR_View_Log", resourceCulture);
            }
        }
        
        public static string CHW_addSharedfileINFolder {
            get {
                return ResourceManager.GetString("CHW_addSharedfileINFolder", resourceCulture);
            }
        }
        
        public static string CHW_AddSharedListINPC {
            get {
                return ResourceManager.GetString("CHW_AddSharedListINPC", resourceCulture);
            }
        }
        
        public static string CHW_AllShareSetting {
            get {
                return ResourceManager.GetString("CHW_AllShareSetting", resourceCulture);
            }
        }
        
        public static string CHW_CancelSearch {
            get {
                return ResourceManager.GetString("CHW_CancelSearch", resourceCulture);
            }
        }
        
        public static string CHW_ChangeSharedServerNameMsg {
            get {
                return ResourceManager.GetString("CHW_ChangeSharedServerNameMsg", resourceCulture);
            }
        }
        
        public static string CHW_ComitMediaDeviceINPC {
            get {
                return ResourceManager.GetString("CHW_ComitMediaDeviceINPC", resourceCulture);
            }
        }
        
        public static string CHW_ComitSearchPlayShared {
            get {
                return ResourceManager.GetString("CHW_ComitSearchPlayShared", resourceCulture);
            }
        }
        
        public static string CHW_ConfirmNetworkEnvironment {
            get {
                return ResourceManager.GetString("CHW_ConfirmNetworkEnvironment", resourceCulture);
            }
        }
        
        public static string CHW_ConnectErrorNetwork {
            get {
                return ResourceManager.GetString("CHW_ConnectErrorNetwork", resourceCulture);
            }
        }
        
        public static string CHW_ContentPlayDevice {
            get {
                return ResourceManager.GetString("CHW_ContentPlayDevice", resourceCulture);
            }
        }
        
        public static string CHW_ContentPlayDeviceSelect {
            get {
                return ResourceManager.GetString("CHW_ContentPlayDeviceSelect", resourceCulture);
            }
        }
        
        public static string CHW_DeselectSharedFolder {
            get {
                return ResourceManager.GetString("CHW_DeselectSharedFolder", resourceCulture);
            }
        }
        
        public static string CHW_DLNAMsg {
            get {
                return ResourceManager.GetString("CHW_DLNAMsg", resourceCulture);
            }
        }
        
        public static string CHW_DLNANoticeMsg {
            get {
                return ResourceManager.GetString("CHW_DLNANoticeMsg", resourceCulture);
            }
        }
        
        public static string CHW_DLNAShareMSG {
            get {
                return ResourceManager.GetString("CHW_DLNAShareMSG", resourceCulture);
            }
        }
        
        public static string CHW_DMR_RefreshMsg {
            get {
                return ResourceManager.GetString("CHW_DMR_RefreshMsg", resourceCulture);
            }
        }
        
        public static string CHW_Error_authority {
            get {
                return ResourceManager.GetString("CHW_Error_authority", resourceCulture);
            }
        }
        
        public static string CHW_ExcuteFail {
            get {
                return ResourceManager.GetString("CHW_ExcuteFail", resourceCulture);
            }
        }
        
        public static string CHW_FailedCommonListSetting {
            get {
                return ResourceManager.GetString("CHW_FailedCommonListSetting", resourceCulture);
            }
        }
        
        public static string CHW_FolderDeleteInShared {
            get {
                return ResourceManager.GetString("CHW_FolderDeleteInShared", resourceCulture);
            }
        }
        
        public static string CHW_FolderSelectWindowGuideText1 {
            get {
                return ResourceManager.GetString("CHW_FolderSelectWindowGuideText1", resourceCulture);
            }
        }
        
        public static string CHW_FolderSelectWindowGuideText2 {
            get {
                return ResourceManager.GetString("CHW_FolderSelectWindowGuideText2", resourceCulture);
            }
        }
        
        public static string CHW_FolderSharedListRemove {
            get {
                return ResourceManager.GetString("CHW_FolderSharedListRemove", resourceCulture);
            }
        }
        
        public static string CHW_FullScreenPlay {
            get {
                return ResourceManager.GetString("CHW_FullScreenPlay", resourceCulture);
            }
        }
        
        public static string CHW_InputNameDevice {
            get {
                return ResourceManager.GetString("CHW_InputNameDevice", resourceCulture);
            }
        }
        
        public static string CHW_InsertSharedName {
            get {
                return ResourceManager.GetString("CHW_InsertSharedName", resourceCulture);
            }
        }
        
        public static string CHW_MainDescription {
            get {
                return ResourceManager.GetString("CHW_MainDescription", resourceCulture);
            }
        }
        
        public static string CHW_Msg_allow_play {
            get {
                return ResourceManager.GetString("CHW_Msg_allow_play", resourceCulture);
            }
        }
        
        public static string CHW_Msg_allow_play_always {
            get {
                return ResourceManager.GetString("CHW_Msg_allow_play_always", resourceCulture);
            }
        }
        
        public static string CHW_Msg_BackToSharedList {
            get {
                return ResourceManager.GetString("CHW_Msg_BackToSharedList", resourceCulture);
            }
        }
        
        public static string CHW_Msg_CannotPlayByDisconnect {
            get {
                return ResourceManager.GetString("CHW_Msg_CannotPlayByDisconnect", resourceCulture);
            }
        }
        
        public static string CHW_Msg_CannotPlayNextMusic {
            get {
                return ResourceManager.GetString("CHW_Msg_CannotPlayNextMusic", resourceCulture);
            }
        }
        
        public static string CHW_Msg_CannotPlayPrevMusic {
            get {
                return ResourceManager.GetString("CHW_Msg_CannotPlayPrevMusic", resourceCulture);
            }
        }
        
        public static string CHW_Msg_cant_active_server {
            get {
                return ResourceManager.GetString("CHW_Msg_cant_active_server", resourceCulture);
            }
        }
        
        public static string CHW_Msg_diable_server1 {
            get {
                return ResourceManager.GetString("CHW_Msg_diable_server1", resourceCulture);
            }
        }
        
        public static string CHW_Msg_diable_server2 {
            get {
                return ResourceManager.GetString("CHW_Msg_diable_server2", resourceCulture);
            }
        }
        
        public static string CHW_Msg_disconnect {
            get {
                return ResourceManager.GetString("CHW_Msg_disconnect", resourceCulture);
            }
        }
        
        public static string CHW_Msg_DisconnectedDeviceForSearching {
            get {
                return ResourceManager.GetString("CHW_Msg_DisconnectedDeviceForSearching", resourceCulture);
            }
        }
        
        public static string CHW_Msg_dmr_disconnect {
            get {
                return ResourceManager.GetString("CHW_Msg_dmr_disconnect", resourceCulture);
            }
        }
        
        public static string CHW_Msg_error_authority {
            get {
                return ResourceManager.GetString("CHW_Msg_error_authority", resourceCulture);
            }
        }
        
        public static string CHW_Msg_error_space {
            get {
                return ResourceManager.GetString("CHW_Msg_error_space", resourceCulture);
            }
        }
        
        public static string CHW_Msg_FailedConnectToServer {
            get {
                return ResourceManager.GetString("CHW_Msg_FailedConnectToServer", resourceCulture);
            }
        }
        
        public static string CHW_Msg_FailedSendFile {
            get {
                return ResourceManager.GetString("CHW_Msg_FailedSendFile", resourceCulture);
            }
        }
        
        public static string CHW_Msg_not_exist_file {
            get {
                return ResourceManager.GetString("CHW_Msg_not_exist_file", resourceCulture);
            }
        }
        
        public static string CHW_Msg_NotExistSharedFolder {
            get {
                return ResourceManager.GetString("CHW_Msg_NotExistSharedFolder", resourceCulture);
            }
        }
        
        public static string CHW_Msg_processing_dmslist {
            get {
                return ResourceManager.GetString("CHW_Msg_processing_dmslist", resourceCulture);
            }
        }
        
        public static string CHW_Msg_QuitServerByError {
            get {
                return ResourceManager.GetString("CHW_Msg_QuitServerByError", resourceCulture);
            }
        }
        
        public static string CHW_Msg_ReadyForPlaying {
            get {
                return ResourceManager.GetString("CHW_Msg_ReadyForPlaying", resourceCulture);
            }
        }
        
        public static string CHW_Msg_SaveMediaInMyFolder {
            get {
                return ResourceManager.GetString("CHW_Msg_SaveMediaInMyFolder", resourceCulture);
            }
        }
        
        public static string CHW_Msg_UpdateComplete {
            get {
                return ResourceManager.GetString("CHW_Msg_UpdateComplete", resourceCulture);
            }
        }
        
        public static string CHW_Msg_VolumeControlFailed {
            get {
                return ResourceManager.GetString("CHW_Msg_VolumeControlFailed", resourceCulture);
            }
        }
        
        public static string CHW_NoExistDLNADevice {
            get {
                return ResourceManager.GetString("CHW_NoExistDLNADevice", resourceCulture);
            }
        }
        
        public static string CHW_NoExistFiles {
            get {
                return ResourceManager.GetString("CHW_NoExistFiles", resourceCulture);
            }
        }
        
        public static string CHW_NoExistMediaFile {
            get {
                return ResourceManager.GetString("CHW_NoExistMediaFile", resourceCulture);
            }
        }
        
        public static string CHW_NoExistPlayDevice {
            get {
                return ResourceManager.GetString("CHW_NoExistPlayDevice", resourceCulture);
            }
        }
        
        public static string CHW_NoExistSearchDevice {
            get {
                return ResourceManager.GetString("CHW_NoExistSearchDevice", resourceCulture);
            }
        }
        
        public static string CHW_NoExistSharedListDevice {
            get {
                return ResourceManager.GetString("CHW_NoExistSharedListDevice", resourceCulture);
            }
        }
        
        public static string CHW_NoExistSharedListINPC {
            get {
                return ResourceManager.GetString("CHW_NoExistSharedListINPC", resourceCulture);
            }
        }
        
        public static string CHW_PausePlay {
            get {
                return ResourceManager.GetString("CHW_PausePlay", resourceCulture);
            }
        }
        
        public static string CHW_PlayerDevice {
            get {
                return ResourceManager.GetString("CHW_PlayerDevice", resourceCulture);
            }
        }
        
        public static string CHW_PlayerExit {
            get {
                return ResourceManager.GetString("CHW_PlayerExit", resourceCulture);
            }
        }
        
        public static string CHW_PlayingDeviceMsg {
            get {
                return ResourceManager.GetString("CHW_PlayingDeviceMsg", resourceCulture);
            }
        }
        
        public static string CHW_PushBtnDevice {
            get {
                return ResourceManager.GetString("CHW_PushBtnDevice", resourceCulture);
            }
        }
        
        public static string CHW_RemoveSharedDevice {
            get {
                return ResourceManager.GetString("CHW_RemoveSharedDevice", resourceCulture);
            }
        }
        
        public static string CHW_RepeatOne {
            get {
                return ResourceManager.GetString("CHW_RepeatOne", resourceCulture);
            }
        }
        
        public static string CHW_RevertScreen {
            get {
                return ResourceManager.GetString("CHW_RevertScreen", resourceCulture);
            }
        }
        
        public static string CHW_SaveToDevice {
            get {
                return ResourceManager.GetString("CHW_SaveToDevice", resourceCulture);
            }
        }
        
        public static string CHW_SaveToPC {
            get {
                return ResourceManager.GetString("CHW_SaveToPC", resourceCulture);
            }
        }
        
        public static string CHW_SearchDevice {
            get {
                return ResourceManager.GetString("CHW_SearchDevice", resourceCulture);
            }
        }
        
        public static string CHW_SearchError {
            get {
                return ResourceManager.GetString("CHW_SearchError", resourceCulture);
            }
        }
        
        public static string CHW_SearchPlayMediaDevice {
            get {
                return ResourceManager.GetString("CHW_SearchPlayMediaDevice", resourceCulture);
            }
        }
        
        public static string CHW_SelectAcceptAuth {
            get {
                return ResourceManager.GetString("CHW_SelectAcceptAuth", resourceCulture);
            }
        }
        
        public static string CHW_SelectDeviceShare {
            get {
                return ResourceManager.GetString("CHW_SelectDeviceShare", resourceCulture);
            }
        }
        
        public static string CHW_SelectDownFolderMediaDevice {
            get {
                return ResourceManager.GetString("CHW_SelectDownFolderMediaDevice", resourceCulture);
            }
        }
        
        public static string CHW_SelectFolderSharedLsit {
            get {
                return ResourceManager.GetString("CHW_SelectFolderSharedLsit", resourceCulture);
            }
        }
        
        public static string CHW_ServerDBUpdate {
            get {
                return ResourceManager.GetString("CHW_ServerDBUpdate", resourceCulture);
            }
        }
        
        public static string CHW_ServerDBUpdating {
            get {
                return ResourceManager.GetString("CHW_ServerDBUpdating", resourceCulture);
            }
        }
        
        public static string CHW_SettingDevice {
            get {
                return ResourceManager.GetString("CHW_SettingDevice", resourceCulture);
            }
        }
        
        public static string CHW_sharedListDevice {
            get {
                return ResourceManager.GetString("CHW_sharedListDevice", resourceCulture);
            }
        }
        
        public static string CHW_SharedListSetting {
            get {
                return ResourceManager.GetString("CHW_SharedListSetting", resourceCulture);
            }
        }
        
        public static string CHW_SharedMyPC {
            get {
                return ResourceManager.GetString("CHW_SharedMyPC", resourceCulture);
            }
        }
        
        public static string CHW_SharedNotSetting {
            get {
                return ResourceManager.GetString("CHW_SharedNotSetting", resourceCulture);
            }
        }
        
        public static string CHW_SharedNotSettingNotice {
            get {
                return ResourceManager.GetString("CHW_SharedNotSettingNotice", resourceCulture);
            }
        }
        
        public static string CHW_SharedServerMsg {
            get {
                return ResourceManager.GetString("CHW_SharedServerMsg", resourceCulture);
            }
        }
        
        public static string CHW_ShareListINPC {
            get {
                return ResourceManager.GetString("CHW_ShareListINPC", resourceCulture);
            }
        }
        
        public static string CHW_Status_share_pc {
            get {
                return ResourceManager.GetString("CHW_Status_share_pc", resourceCulture);
            }
        }
        
        public static string CHW_Title_DisconnectedDevice {
            get {
                return ResourceManager.GetString("CHW_Title_DisconnectedDevice", resourceCulture);
            }
        }
        
        public static string CHW_Title_SharedFolderError {
            get {
                return ResourceManager.GetString("CHW_Title_SharedFolderError", resourceCulture);
            }
        }
        
        public static string CHW_Transfer_CompleteMsg1 {
            get {
                return ResourceManager.GetString("CHW_Transfer_CompleteMsg1", resourceCulture);
            }
        }
        
        public static string CHW_Update_WarningMsg {
            get {
                return ResourceManager.GetString("CHW_Update_WarningMsg", resourceCulture);
            }
        }
        
        public static string CHW_UpdateMyPCSharedFileMsg {
            get {
                return ResourceManager.GetString("CHW_UpdateMyPCSharedFileMsg", resourceCulture);
            }
        }
        
        public static string CHW_UploadingMsg {
            get {
                return ResourceManager.GetString("CHW_UploadingMsg", resourceCulture);
            }
        }
        
        public static string CMN_ActiveSyncSetupInfo {
            get {
                return ResourceManager.GetString("CMN_ActiveSyncSetupInfo", resourceCulture);
            }
        }
        
        public static string CMN_Add {
            get {
                return ResourceManager.GetString("CMN_Add", resourceCulture);
            }
        }
        
        public static string CMN_Add_Album {
            get {
                return ResourceManager.GetString("CMN_Add_Album", resourceCulture);
            }
        }
        
        public static string CMN_Add_File {
            get {
                return ResourceManager.GetString("CMN_Add_File", resourceCulture);
            }
        }
        
        public static string CMN_Add_Widgets {
            get {
                return ResourceManager.GetString("CMN_Add_Widgets", resourceCulture);
            }
        }
        
        public static string CMN_AddAcount {
            get {
                return ResourceManager.GetString("CMN_AddAcount", resourceCulture);
            }
        }
        
        public static string CMN_AddFiles {
            get {
                return ResourceManager.GetString("CMN_AddFiles", resourceCulture);
            }
        }
        
        public static string CMN_AddNewAlbum {
            get {
                return ResourceManager.GetString("CMN_AddNewAlbum", resourceCulture);
            }
        }
        
        public static string CMN_AlarmFileUsing {
            get {
                return ResourceManager.GetString("CMN_AlarmFileUsing", resourceCulture);
            }
        }
        
        public static string CMN_AlarmFileUsingAndEdied {
            get {
                return ResourceManager.GetString("CMN_AlarmFileUsingAndEdied", resourceCulture);
            }
        }
        
        public static string CMN_Album {
            get {
                return ResourceManager.GetString("CMN_Album", resourceCulture);
            }
        }
        
        public static string CMN_AlbumArt {
            get {
                return ResourceManager.GetString("CMN_AlbumArt", resourceCulture);
            }
        }
        
        public static string CMN_Albumn {
            get {
                return ResourceManager.GetString("CMN_Albumn", resourceCulture);
            }
        }
        
        public static string CMN_AlbumNameLimit {
            get {
                return ResourceManager.GetString("CMN_AlbumNameLimit", resourceCulture);
            }
        }
        
        public static string CMN_Albums {
            get {
                return ResourceManager.GetString("CMN_Albums", resourceCulture);
            }
        }
        
        public static string CMN_AlbumTitle {
            get {
                return ResourceManager.GetString("CMN_AlbumTitle", resourceCulture);
            }
        }
        
        public static string CMN_AlertFileSaveState {
            get {
                return ResourceManager.GetString("CMN_AlertFileSaveState", resourceCulture);
            }
        }
        
        public static string CMN_AllComit {
            get {
                return ResourceManager.GetString("CMN_AllComit", resourceCulture);
            }
        }
        
        public static string CMN_AllForbid {
            get {
                return ResourceManager.GetString("CMN_AllForbid", resourceCulture);
            }
        }
        
        public static string CMN_AllSupportedMediaType {
            get {
                return ResourceManager.GetString("CMN_AllSupportedMediaType", resourceCulture);
            }
        }
        
        public static string CMN_AllWindowArrange {
            get {
                return ResourceManager.GetString("CMN_AllWindowArrange", resourceCulture);
            }
        }
        
        public static string CMN_AlreadyExistFile {
            get {
                return ResourceManager.GetString("CMN_AlreadyExistFile", resourceCulture);
            }
        }
        
        public static string CMN_Apply {
            get {
                return ResourceManager.GetString("CMN_Apply", resourceCulture);
            }
        }
        
        public static string CMN_ApplyToDevice {
            get {
                return ResourceManager.GetString("CMN_ApplyToDevice", resourceCulture);
            }
        }
        
        public static string CMN_ApplyToMobile {
            get {
                return ResourceManager.GetString("CMN_ApplyToMobile", resourceCulture);
            }
        }
        
        public static string CMN_ApplytoPhone {
            get {
                return ResourceManager.GetString("CMN_ApplytoPhone", resourceCulture);
            }
        }
        
        public static string CMN_Artist {
            get {
                return ResourceManager.GetString("CMN_Artist", resourceCulture);
            }
        }
        
        public static string CMN_AskCopyToPC {
            get {
                return ResourceManager.GetString("CMN_AskCopyToPC", resourceCulture);
            }
        }
        
        public static string CMN_AskDisconnect {
            get {
                return ResourceManager.GetString("CMN_AskDisconnect", resourceCulture);
            }
        }
        
        public static string CMN_AskMissingFile {
            get {
                return ResourceManager.GetString("CMN_AskMissingFile", resourceCulture);
            }
        }
        
        public static string CMN_AskPlayListDel {
            get {
                return ResourceManager.GetString("CMN_AskPlayListDel", resourceCulture);
            }
        }
        
        public static string CMN_AskPlayListOverWrite {
            get {
                return ResourceManager.GetString("CMN_AskPlayListOverWrite", resourceCulture);
            }
        }
        
        public static string CMN_AskSaveMusicAlbum {
            get {
                return ResourceManager.GetString("CMN_AskSaveMusicAlbum", resourceCulture);
            }
        }
        
        public static string CMN_Auto_Login {
            get {
                return ResourceManager.GetString("CMN_Auto_Login", resourceCulture);
            }
        }
        
        public static string CMN_BellToPhone {
            get {
                return ResourceManager.GetString("CMN_BellToPhone", resourceCulture);
            }
        }
        
        public static string CMN_Bitrate {
            get {
                return ResourceManager.GetString("CMN_Bitrate", resourceCulture);
            }
        }
        
        public static string CMN_BPM {
            get {
                return ResourceManager.GetString("CMN_BPM", resourceCulture);
            }
        }
        
        public static string CMN_Buy {
            get {
                return ResourceManager.GetString("CMN_Buy", resourceCulture);
            }
        }
        
        public static string CMN_Cancel {
            get {
                return ResourceManager.GetString("CMN_Cancel", resourceCulture);
            }
        }
        
        public static string CMN_CanNotDeleteFromPCWidthReason {
            get {
                return ResourceManager.GetString("CMN_CanNotDeleteFromPCWidthReason", resourceCulture);
            }
        }
        
        public static string CMN_CantTransfer_NoSelectedDevice {
            get {
                return ResourceManager.GetString("CMN_CantTransfer_NoSelectedDevice", resourceCulture);
            }
        }
        
        public static string CMN_CDBurning {
            get {
                return ResourceManager.GetString("CMN_CDBurning", resourceCulture);
            }
        }
        
        public static string CMN_CDDVDROM {
            get {
                return ResourceManager.GetString("CMN_CDDVDROM", resourceCulture);
            }
        }
        
        public static string CMN_CDRip_Burn_Excute_Error {
            get {
                return ResourceManager.GetString("CMN_CDRip_Burn_Excute_Error", resourceCulture);
            }
        }
        
        public static string CMN_Change_ConnectMode {
            get {
                return ResourceManager.GetString("CMN_Change_ConnectMode", resourceCulture);
            }
        }
        
        public static string CMN_ChangeDate {
            get {
                return ResourceManager.GetString("CMN_ChangeDate", resourceCulture);
            }
        }
        
        public static string CMN_CheckReadOnlyFile {
            get {
                return ResourceManager.GetString("CMN_CheckReadOnlyFile", resourceCulture);
            }
        }
        
        public static string CMN_Close {
            get {
                return ResourceManager.GetString("CMN_Close", resourceCulture);
            }
        }
        
        public static string CMN_Close_CalendarBeforeMyDiary {
            get {
                return ResourceManager.GetString("CMN_Close_CalendarBeforeMyDiary", resourceCulture);
            }
        }
        
        public static string CMN_Close_MyDiaryBeforeCalendar {
            get {
                return ResourceManager.GetString("CMN_Close_MyDiaryBeforeCalendar", resourceCulture);
            }
        }
        
        public static string CMN_Comit {
            get {
                return ResourceManager.GetString("CMN_Comit", resourceCulture);
            }
        }
        
        public static string CMN_Composer {
            get {
                return ResourceManager.GetString("CMN_Composer", resourceCulture);
            }
        }
        
        public static string CMN_Confirm {
            get {
                return ResourceManager.GetString("CMN_Confirm", resourceCulture);
            }
        }
        
        public static string CMN_ConfirmNewInserPassword {
            get {
                return ResourceManager.GetString("CMN_ConfirmNewInserPassword", resourceCulture);
            }
        }
        
        public static string CMN_Connect {
            get {
                return ResourceManager.GetString("CMN_Connect", resourceCulture);
            }
        }
        
        public static string CMN_Connect_Device {
            get {
                return ResourceManager.GetString("CMN_Connect_Device", resourceCulture);
            }
        }
        
        public static string CMN_Connected_From {
            get {
                return ResourceManager.GetString("CMN_Connected_From", resourceCulture);
            }
        }
        
        public static string CMN_ConnectTo {
            get {
                return ResourceManager.GetString("CMN_ConnectTo", resourceCulture);
            }
        }
        
        public static string CMN_Copy {
            get {
                return ResourceManager.GetString("CMN_Copy", resourceCulture);
            }
        }
        
        public static string CMN_CopyFail {
            get {
                return ResourceManager.GetString("CMN_CopyFail", resourceCulture);
            }
        }
        
        public static string CMN_CopyToPC {
            get {
                return ResourceManager.GetString("CMN_CopyToPC", resourceCulture);
            }
        }
        
        public static string CMN_CreateAlbum {
            get {
                return ResourceManager.GetString("CMN_CreateAlbum", resourceCulture);
            }
        }
        
        public static string CMN_CreateNewFile {
            get {
                return ResourceManager.GetString("CMN_CreateNewFile", resourceCulture);
            }
        }
        
        public static string CMN_CreatePlaylist {
            get {
                return ResourceManager.GetString("CMN_CreatePlaylist", resourceCulture);
            }
        }
        
        public static string CMN_CreationTime {
            get {
                return ResourceManager.GetString("CMN_CreationTime", resourceCulture);
            }
        }
        
        public static string CMN_Crop {
            get {
                return ResourceManager.GetString("CMN_Crop", resourceCulture);
            }
        }
        
        public static string CMN_Cut {
            get {
                return ResourceManager.GetString("CMN_Cut", resourceCulture);
            }
        }
        
        public static string CMN_DataLoading {
            get {
                return ResourceManager.GetString("CMN_DataLoading", resourceCulture);
            }
        }
        
        public static string CMN_Day {
            get {
                return ResourceManager.GetString("CMN_Day", resourceCulture);
            }
        }
        
        public static string CMN_DBM_ERRORINIT {
            get {
                return ResourceManager.GetString("CMN_DBM_ERRORINIT", resourceCulture);
            }
        }
        
        public static string CMN_DBUpdating {
            get {
                return ResourceManager.GetString("CMN_DBUpdating", resourceCulture);
            }
        }
        
        public static string CMN_Del_Album {
            get {
                return ResourceManager.GetString("CMN_Del_Album", resourceCulture);
            }
        }
        
        public static string CMN_Del_Playlist {
            get {
                return ResourceManager.GetString("CMN_Del_Playlist", resourceCulture);
            }
        }
        
        public static string CMN_Delete {
            get {
                return ResourceManager.GetString("CMN_Delete", resourceCulture);
            }
        }
        
        public static string CMN_Delete_Folder {
            get {
                return ResourceManager.GetString("CMN_Delete_Folder", resourceCulture);
            }
        }
        
        public static string CMN_Delete_Group {
            get {
                return ResourceManager.GetString("CMN_Delete_Group", resourceCulture);
            }
        }
        
        public static string CMN_Delete_Items {
            get {
                return ResourceManager.GetString("CMN_Delete_Items", resourceCulture);
            }
        }
        
        public static string CMN_Delete_Lyric {
            get {
                return ResourceManager.GetString("CMN_Delete_Lyric", resourceCulture);
            }
        }
        
        public static string CMN_Delete_Page {
            get {
                return ResourceManager.GetString("CMN_Delete_Page", resourceCulture);
            }
        }
        
        public static string CMN_Delete_Selected_Album {
            get {
                return ResourceManager.GetString("CMN_Delete_Selected_Album", resourceCulture);
            }
        }
        
        public static string CMN_Delete_Selected_Files {
            get {
                return ResourceManager.GetString("CMN_Delete_Selected_Files", resourceCulture);
            }
        }
        
        public static string CMN_DeleteAlbum {
            get {
                return ResourceManager.GetString("CMN_DeleteAlbum", resourceCulture);
            }
        }
        
        public static string CMN_DeleteAll {
            get {
                return ResourceManager.GetString("CMN_DeleteAll", resourceCulture);
            }
        }
        
        public static string CMN_DelFile {
            get {
                return ResourceManager.GetString("CMN_DelFile", resourceCulture);
            }
        }
        
        public static string CMN_Delimiter {
            get {
                return ResourceManager.GetString("CMN_Delimiter", resourceCulture);
            }
        }
        
        public static string CMN_DelPlaylist {
            get {
                return ResourceManager.GetString("CMN_DelPlaylist", resourceCulture);
            }
        }
        
        public static string CMN_Description {
            get {
                return ResourceManager.GetString("CMN_Description", resourceCulture);
            }
        }
        
        public static string CMN_Desktop {
            get {
                return ResourceManager.GetString("CMN_Desktop", resourceCulture);
            }
        }
        
        public static string CMN_Device_RetryConnection {
            get {
                return ResourceManager.GetString("CMN_Device_RetryConnection", resourceCulture);
            }
        }
        
        public static string CMN_DeviceDataWasChanged_Reloading {
            get {
                return ResourceManager.GetString("CMN_DeviceDataWasChanged_Reloading", resourceCulture);
            }
        }
        
        public static string CMN_DeviceDisconnected {
            get {
                return ResourceManager.GetString("CMN_DeviceDisconnected", resourceCulture);
            }
        }
        
        public static string CMN_DeviceDisconnectedNPlayCanceled {
            get {
                return ResourceManager.GetString("CMN_DeviceDisconnectedNPlayCanceled", resourceCulture);
            }
        }
        
        public static string CMN_DeviceInUse {
            get {
                return ResourceManager.GetString("CMN_DeviceInUse", resourceCulture);
            }
        }
        
        public static string CMN_DEVICELOCK {
            get {
                return ResourceManager.GetString("CMN_DEVICELOCK", resourceCulture);
            }
        }
        
        public static string CMN_DeviceOrderProperty {
            get {
                return ResourceManager.GetString("CMN_DeviceOrderProperty", resourceCulture);
            }
        }
        
        public static string CMN_DevInfo_ConvertFile {
            get {
                return ResourceManager.GetString("CMN_DevInfo_ConvertFile", resourceCulture);
            }
        }
        
        public static string CMN_DevInfo_ConvertSameFile {
            get {
                return ResourceManager.GetString("CMN_DevInfo_ConvertSameFile", resourceCulture);
            }
        }
        
        public static string CMN_Dimension {
            get {
                return ResourceManager.GetString("CMN_Dimension", resourceCulture);
            }
        }
        
        public static string CMN_DirectInput {
            get {
                return ResourceManager.GetString("CMN_DirectInput", resourceCulture);
            }
        }
        
        public static string CMN_Disc_Burning {
            get {
                return ResourceManager.GetString("CMN_Disc_Burning", resourceCulture);
            }
        }
        
        public static string CMN_DisconnectEditing {
            get {
                return ResourceManager.GetString("CMN_DisconnectEditing", resourceCulture);
            }
        }
        
        public static string CMN_DisconnectModifing {
            get {
                return ResourceManager.GetString("CMN_DisconnectModifing", resourceCulture);
            }
        }
        
        public static string CMN_DisconnectModifingApply {
            get {
                return ResourceManager.GetString("CMN_DisconnectModifingApply", resourceCulture);
            }
        }
        
        public static string CMN_DisconnectTransferring {
            get {
                return ResourceManager.GetString("CMN_DisconnectTransferring", resourceCulture);
            }
        }
        
        public static string CMN_Done {
            get {
                return ResourceManager.GetString("CMN_Done", resourceCulture);
            }
        }
        
        public static string CMN_DoNotAskAgain {
            get {
                return ResourceManager.GetString("CMN_DoNotAskAgain", resourceCulture);
            }
        }
        
        public static string CMN_DownloadingMsg {
            get {
                return ResourceManager.GetString("CMN_DownloadingMsg", resourceCulture);
            }
        }
        
        public static string CMN_DRM_LICENSE_STATE_COUNT {
            get {
                return ResourceManager.GetString("CMN_DRM_LICENSE_STATE_COUNT", resourceCulture);
            }
        }
    }
}
