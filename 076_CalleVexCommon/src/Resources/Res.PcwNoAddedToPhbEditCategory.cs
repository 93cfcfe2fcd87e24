namespace CalleVex.Common.Resources {
    public partial class Res {

        public static string PCW_NoAddedChannel {
            get {
                return ResourceManager.GetString("PCW_NoAddedChannel", resourceCulture);
            }
        }

        public static string PCW_NoDownloadPost {
            get {
                return ResourceManager.GetString("PCW_NoDownloadPost", resourceCulture);
            }
        }

        public static string PCW_NoGroup {
            get {
                return ResourceManager.GetString("PCW_NoGroup", resourceCulture);
            }
        }

        public static string PCW_NotAvailableRSSUrl {
            get {
                return ResourceManager.GetString("PCW_NotAvailableRSSUrl", resourceCulture);
            }
        }

        public static string PCW_NotDownload {
            get {
                return ResourceManager.GetString("PCW_NotDownload", resourceCulture);
            }
        }

        public static string PCW_OpmlChannelSelectMessage1 {
            get {
                return ResourceManager.GetString("PCW_OpmlChannelSelectMessage1", resourceCulture);
            }
        }

        public static string PCW_OpmlChannelSelectMessage2 {
            get {
                return ResourceManager.GetString("PCW_OpmlChannelSelectMessage2", resourceCulture);
            }
        }

        public static string PCW_OPMLFile {
            get {
                return ResourceManager.GetString("PCW_OPMLFile", resourceCulture);
            }
        }

        public static string PCW_OPMLURL {
            get {
                return ResourceManager.GetString("PCW_OPMLURL", resourceCulture);
            }
        }

        public static string PCW_PostCount {
            get {
                return ResourceManager.GetString("PCW_PostCount", resourceCulture);
            }
        }

        public static string PCW_RemainedPosts {
            get {
                return ResourceManager.GetString("PCW_RemainedPosts", resourceCulture);
            }
        }

        public static string PCW_Remove {
            get {
                return ResourceManager.GetString("PCW_Remove", resourceCulture);
            }
        }

        public static string PCW_RestoreColumnSetting {
            get {
                return ResourceManager.GetString("PCW_RestoreColumnSetting", resourceCulture);
            }
        }

        public static string PCW_RssUrl {
            get {
                return ResourceManager.GetString("PCW_RssUrl", resourceCulture);
            }
        }

        public static string PCW_SavePasswordAutoConnection {
            get {
                return ResourceManager.GetString("PCW_SavePasswordAutoConnection", resourceCulture);
            }
        }

        public static string PCW_SelectDeviceMessage {
            get {
                return ResourceManager.GetString("PCW_SelectDeviceMessage", resourceCulture);
            }
        }

        public static string PCW_SelectMemoryMessage {
            get {
                return ResourceManager.GetString("PCW_SelectMemoryMessage", resourceCulture);
            }
        }

        public static string PCW_Standby {
            get {
                return ResourceManager.GetString("PCW_Standby", resourceCulture);
            }
        }

        public static string PCW_Subscription {
            get {
                return ResourceManager.GetString("PCW_Subscription", resourceCulture);
            }
        }

        public static string PCW_Success {
            get {
                return ResourceManager.GetString("PCW_Success", resourceCulture);
            }
        }

        public static string PCW_TitleOrChannel {
            get {
                return ResourceManager.GetString("PCW_TitleOrChannel", resourceCulture);
            }
        }

        public static string PCW_UnreadPostCount {
            get {
                return ResourceManager.GetString("PCW_UnreadPostCount", resourceCulture);
            }
        }

        public static string PCW_UseDefault {
            get {
                return ResourceManager.GetString("PCW_UseDefault", resourceCulture);
            }
        }

        public static string PCW_ViewHelp {
            get {
                return ResourceManager.GetString("PCW_ViewHelp", resourceCulture);
            }
        }

        public static string PCW_VisibleItems {
            get {
                return ResourceManager.GetString("PCW_VisibleItems", resourceCulture);
            }
        }

        public static string PCW_WrongPassword {
            get {
                return ResourceManager.GetString("PCW_WrongPassword", resourceCulture);
            }
        }

        public static string PHB_ADD_ADDRESS {
            get {
                return ResourceManager.GetString("PHB_ADD_ADDRESS", resourceCulture);
            }
        }

        public static string PHB_ADD_EMAIL {
            get {
                return ResourceManager.GetString("PHB_ADD_EMAIL", resourceCulture);
            }
        }

        public static string PHB_ADD_GROUP {
            get {
                return ResourceManager.GetString("PHB_ADD_GROUP", resourceCulture);
            }
        }

        public static string PHB_ADD_HOMEPAGE {
            get {
                return ResourceManager.GetString("PHB_ADD_HOMEPAGE", resourceCulture);
            }
        }

        public static string PHB_ADD_IM {
            get {
                return ResourceManager.GetString("PHB_ADD_IM", resourceCulture);
            }
        }

        public static string PHB_ADD_IMAGE {
            get {
                return ResourceManager.GetString("PHB_ADD_IMAGE", resourceCulture);
            }
        }

        public static string PHB_ADD_MEMBER {
            get {
                return ResourceManager.GetString("PHB_ADD_MEMBER", resourceCulture);
            }
        }

        public static string PHB_Add_Phone_Number {
            get {
                return ResourceManager.GetString("PHB_Add_Phone_Number", resourceCulture);
            }
        }

        public static string PHB_ADD_PHONE_NUMBER1 {
            get {
                return ResourceManager.GetString("PHB_ADD_PHONE_NUMBER1", resourceCulture);
            }
        }

        public static string PHB_AddPhonebookItem {
            get {
                return ResourceManager.GetString("PHB_AddPhonebookItem", resourceCulture);
            }
        }

        public static string PHB_AddPhonebookItem_TT1 {
            get {
                return ResourceManager.GetString("PHB_AddPhonebookItem_TT1", resourceCulture);
            }
        }

        public static string PHB_AddPhonebookItem_TT2 {
            get {
                return ResourceManager.GetString("PHB_AddPhonebookItem_TT2", resourceCulture);
            }
        }

        public static string PHB_Alarm_EndMergeeach {
            get {
                return ResourceManager.GetString("PHB_Alarm_EndMergeeach", resourceCulture);
            }
        }

        public static string PHB_Alarm_EndMergeOneWay {
            get {
                return ResourceManager.GetString("PHB_Alarm_EndMergeOneWay", resourceCulture);
            }
        }

        public static string PHB_Alarm_EndStoring {
            get {
                return ResourceManager.GetString("PHB_Alarm_EndStoring", resourceCulture);
            }
        }

        public static string PHB_Alarm_OverflowDataNumber {
            get {
                return ResourceManager.GetString("PHB_Alarm_OverflowDataNumber", resourceCulture);
            }
        }

        public static string PHB_Alarm_StoreChangedData {
            get {
                return ResourceManager.GetString("PHB_Alarm_StoreChangedData", resourceCulture);
            }
        }

        public static string PHB_Alarm_StoreDAtaAtDevice {
            get {
                return ResourceManager.GetString("PHB_Alarm_StoreDAtaAtDevice", resourceCulture);
            }
        }

        public static string PHB_Alarm_StoreDataAtFile {
            get {
                return ResourceManager.GetString("PHB_Alarm_StoreDataAtFile", resourceCulture);
            }
        }

        public static string PHB_AlarmCurrentPassword {
            get {
                return ResourceManager.GetString("PHB_AlarmCurrentPassword", resourceCulture);
            }
        }

        public static string PHB_AlarmDevicePhonebookData {
            get {
                return ResourceManager.GetString("PHB_AlarmDevicePhonebookData", resourceCulture);
            }
        }

        public static string PHB_AlarmDuplicateMember {
            get {
                return ResourceManager.GetString("PHB_AlarmDuplicateMember", resourceCulture);
            }
        }

        public static string PHB_AlarmILegalPhonebookName {
            get {
                return ResourceManager.GetString("PHB_AlarmILegalPhonebookName", resourceCulture);
            }
        }

        public static string PHB_AlarmInsertPassword {
            get {
                return ResourceManager.GetString("PHB_AlarmInsertPassword", resourceCulture);
            }
        }

        public static string PHB_AlarmNoConnectedMobile {
            get {
                return ResourceManager.GetString("PHB_AlarmNoConnectedMobile", resourceCulture);
            }
        }

        public static string PHB_AlarmPasswordState {
            get {
                return ResourceManager.GetString("PHB_AlarmPasswordState", resourceCulture);
            }
        }

        public static string PHB_AlarmPhonebookLock {
            get {
                return ResourceManager.GetString("PHB_AlarmPhonebookLock", resourceCulture);
            }
        }

        public static string PHB_AlarmSettedPassword {
            get {
                return ResourceManager.GetString("PHB_AlarmSettedPassword", resourceCulture);
            }
        }

        public static string PHB_AlarmSupportedField {
            get {
                return ResourceManager.GetString("PHB_AlarmSupportedField", resourceCulture);
            }
        }

        public static string PHB_AlarmSupportedGroupNumber {
            get {
                return ResourceManager.GetString("PHB_AlarmSupportedGroupNumber", resourceCulture);
            }
        }

        public static string PHB_AlarmSupportedMemberNumber {
            get {
                return ResourceManager.GetString("PHB_AlarmSupportedMemberNumber", resourceCulture);
            }
        }

        public static string PHB_AlarmUnRelatedOutlookData {
            get {
                return ResourceManager.GetString("PHB_AlarmUnRelatedOutlookData", resourceCulture);
            }
        }

        public static string PHB_AlarmWrongCurrentPassword {
            get {
                return ResourceManager.GetString("PHB_AlarmWrongCurrentPassword", resourceCulture);
            }
        }

        public static string PHB_AlertDataStoreDicsconnect {
            get {
                return ResourceManager.GetString("PHB_AlertDataStoreDicsconnect", resourceCulture);
            }
        }

        public static string PHB_AlertDefaultGroupDeletion {
            get {
                return ResourceManager.GetString("PHB_AlertDefaultGroupDeletion", resourceCulture);
            }
        }

        public static string PHB_AlertEditDefaultGroupName {
            get {
                return ResourceManager.GetString("PHB_AlertEditDefaultGroupName", resourceCulture);
            }
        }

        public static string PHB_AlertITelephone {
            get {
                return ResourceManager.GetString("PHB_AlertITelephone", resourceCulture);
            }
        }

        public static string PHB_AlertMax {
            get {
                return ResourceManager.GetString("PHB_AlertMax", resourceCulture);
            }
        }

        public static string PHB_AlertMaxAddress {
            get {
                return ResourceManager.GetString("PHB_AlertMaxAddress", resourceCulture);
            }
        }

        public static string PHB_AlertMaxEmail {
            get {
                return ResourceManager.GetString("PHB_AlertMaxEmail", resourceCulture);
            }
        }

        public static string PHB_AlertMaxGroupItem {
            get {
                return ResourceManager.GetString("PHB_AlertMaxGroupItem", resourceCulture);
            }
        }

        public static string PHB_AlertMaxHomepage {
            get {
                return ResourceManager.GetString("PHB_AlertMaxHomepage", resourceCulture);
            }
        }

        public static string PHB_AlertMaxItemNumber {
            get {
                return ResourceManager.GetString("PHB_AlertMaxItemNumber", resourceCulture);
            }
        }

        public static string PHB_AlertName {
            get {
                return ResourceManager.GetString("PHB_AlertName", resourceCulture);
            }
        }

        public static string PHB_AlertNotLoadPhonebook {
            get {
                return ResourceManager.GetString("PHB_AlertNotLoadPhonebook", resourceCulture);
            }
        }

        public static string PHB_AlertOutLookNotInstalled {
            get {
                return ResourceManager.GetString("PHB_AlertOutLookNotInstalled", resourceCulture);
            }
        }

        public static string PHB_AlertWrongDataFileFormat {
            get {
                return ResourceManager.GetString("PHB_AlertWrongDataFileFormat", resourceCulture);
            }
        }

        public static string PHB_AlertWrongPassword {
            get {
                return ResourceManager.GetString("PHB_AlertWrongPassword", resourceCulture);
            }
        }

        public static string PHB_AlertWrongPasswordNew {
            get {
                return ResourceManager.GetString("PHB_AlertWrongPasswordNew", resourceCulture);
            }
        }

        public static string PHB_AlertWrongPasswordPresent {
            get {
                return ResourceManager.GetString("PHB_AlertWrongPasswordPresent", resourceCulture);
            }
        }

        public static string PHB_AlreadyLoadedFIleCheck {
            get {
                return ResourceManager.GetString("PHB_AlreadyLoadedFIleCheck", resourceCulture);
            }
        }

        public static string PHB_Android_Pattern_Alert {
            get {
                return ResourceManager.GetString("PHB_Android_Pattern_Alert", resourceCulture);
            }
        }

        public static string PHB_Android_Pattern_Alert2 {
            get {
                return ResourceManager.GetString("PHB_Android_Pattern_Alert2", resourceCulture);
            }
        }

        public static string PHB_Android_Pattern_Msg1 {
            get {
                return ResourceManager.GetString("PHB_Android_Pattern_Msg1", resourceCulture);
            }
        }

        public static string PHB_Android_Pattern_Msg2 {
            get {
                return ResourceManager.GetString("PHB_Android_Pattern_Msg2", resourceCulture);
            }
        }

        public static string PHB_Android_SavePattern {
            get {
                return ResourceManager.GetString("PHB_Android_SavePattern", resourceCulture);
            }
        }

        public static string PHB_ANNIVERSARY {
            get {
                return ResourceManager.GetString("PHB_ANNIVERSARY", resourceCulture);
            }
        }

        public static string PHB_ApplyAll {
            get {
                return ResourceManager.GetString("PHB_ApplyAll", resourceCulture);
            }
        }

        public static string PHB_ApplyChangedInfoToMobile {
            get {
                return ResourceManager.GetString("PHB_ApplyChangedInfoToMobile", resourceCulture);
            }
        }

        public static string PHB_AskAllChangedInfoToMobile {
            get {
                return ResourceManager.GetString("PHB_AskAllChangedInfoToMobile", resourceCulture);
            }
        }

        public static string PHB_AskAllChangedInfoToPC {
            get {
                return ResourceManager.GetString("PHB_AskAllChangedInfoToPC", resourceCulture);
            }
        }

        public static string PHB_AskApplyChangedBeforeSaveToDevice {
            get {
                return ResourceManager.GetString("PHB_AskApplyChangedBeforeSaveToDevice", resourceCulture);
            }
        }

        public static string PHB_AskApplyingChangedInfoToMobile {
            get {
                return ResourceManager.GetString("PHB_AskApplyingChangedInfoToMobile", resourceCulture);
            }
        }

        public static string PHB_AskApplyingChangedInfoToMobileAtPCTab {
            get {
                return ResourceManager.GetString("PHB_AskApplyingChangedInfoToMobileAtPCTab", resourceCulture);
            }
        }

        public static string PHB_AskCancelSavingToMobile {
            get {
                return ResourceManager.GetString("PHB_AskCancelSavingToMobile", resourceCulture);
            }
        }

        public static string PHB_AskChangedInfoToMobile {
            get {
                return ResourceManager.GetString("PHB_AskChangedInfoToMobile", resourceCulture);
            }
        }

        public static string PHB_AskCheckingAfterSaving {
            get {
                return ResourceManager.GetString("PHB_AskCheckingAfterSaving", resourceCulture);
            }
        }

        public static string PHB_AskDeleteGroup {
            get {
                return ResourceManager.GetString("PHB_AskDeleteGroup", resourceCulture);
            }
        }

        public static string PHB_AskMoveToDefaultGroup {
            get {
                return ResourceManager.GetString("PHB_AskMoveToDefaultGroup", resourceCulture);
            }
        }

        public static string PHB_AskOverWriting {
            get {
                return ResourceManager.GetString("PHB_AskOverWriting", resourceCulture);
            }
        }

        public static string PHB_AskSaveOrNotDataToMobile {
            get {
                return ResourceManager.GetString("PHB_AskSaveOrNotDataToMobile", resourceCulture);
            }
        }

        public static string PHB_AskSaveOrNotDataToPc {
            get {
                return ResourceManager.GetString("PHB_AskSaveOrNotDataToPc", resourceCulture);
            }
        }

        public static string PHB_AskSavingBeforeNewFile {
            get {
                return ResourceManager.GetString("PHB_AskSavingBeforeNewFile", resourceCulture);
            }
        }

        public static string PHB_AskSavingBeforeOpenFile {
            get {
                return ResourceManager.GetString("PHB_AskSavingBeforeOpenFile", resourceCulture);
            }
        }

        public static string PHB_AskSavingBeforeOutlook {
            get {
                return ResourceManager.GetString("PHB_AskSavingBeforeOutlook", resourceCulture);
            }
        }

        public static string PHB_Backup_Complete {
            get {
                return ResourceManager.GetString("PHB_Backup_Complete", resourceCulture);
            }
        }

        public static string PHB_Backup_Complete1 {
            get {
                return ResourceManager.GetString("PHB_Backup_Complete1", resourceCulture);
            }
        }

        public static string PHB_BASIC_INFORMATION {
            get {
                return ResourceManager.GetString("PHB_BASIC_INFORMATION", resourceCulture);
            }
        }

        public static string PHB_BIRTHDAY {
            get {
                return ResourceManager.GetString("PHB_BIRTHDAY", resourceCulture);
            }
        }

        public static string PHB_BLOOD_TYPE {
            get {
                return ResourceManager.GetString("PHB_BLOOD_TYPE", resourceCulture);
            }
        }

        public static string PHB_BLOOD_TYPE_1 {
            get {
                return ResourceManager.GetString("PHB_BLOOD_TYPE_1", resourceCulture);
            }
        }

        public static string PHB_BLOOD_TYPE_2 {
            get {
                return ResourceManager.GetString("PHB_BLOOD_TYPE_2", resourceCulture);
            }
        }

        public static string PHB_BLOOD_TYPE_3 {
            get {
                return ResourceManager.GetString("PHB_BLOOD_TYPE_3", resourceCulture);
            }
        }

        public static string PHB_BLOOD_TYPE_4 {
            get {
                return ResourceManager.GetString("PHB_BLOOD_TYPE_4", resourceCulture);
            }
        }

        public static string PHB_BUSINESS {
            get {
                return ResourceManager.GetString("PHB_BUSINESS", resourceCulture);
            }
        }

        public static string PHB_ChangeViewMode {
            get {
                return ResourceManager.GetString("PHB_ChangeViewMode", resourceCulture);
            }
        }

        public static string PHB_ChangeViewMode_TT1 {
            get {
                return ResourceManager.GetString("PHB_ChangeViewMode_TT1", resourceCulture);
            }
        }

        public static string PHB_CheckAfterThat {
            get {
                return ResourceManager.GetString("PHB_CheckAfterThat", resourceCulture);
            }
        }

        public static string PHB_CheckDuplicateGroupName {
            get {
                return ResourceManager.GetString("PHB_CheckDuplicateGroupName", resourceCulture);
            }
        }

        public static string PHB_CheckDuplicateMemeber {
            get {
                return ResourceManager.GetString("PHB_CheckDuplicateMemeber", resourceCulture);
            }
        }

        public static string PHB_CheckDuplicateMemeberTitle {
            get {
                return ResourceManager.GetString("PHB_CheckDuplicateMemeberTitle", resourceCulture);
            }
        }

        public static string PHB_CheckJustNow {
            get {
                return ResourceManager.GetString("PHB_CheckJustNow", resourceCulture);
            }
        }

        public static string PHB_CheckWrongEmailFormat {
            get {
                return ResourceManager.GetString("PHB_CheckWrongEmailFormat", resourceCulture);
            }
        }

        public static string PHB_Close {
            get {
                return ResourceManager.GetString("PHB_Close", resourceCulture);
            }
        }

        public static string PHB_ClosePhonebookBeforeEzStart {
            get {
                return ResourceManager.GetString("PHB_ClosePhonebookBeforeEzStart", resourceCulture);
            }
        }

        public static string PHB_ComboItemPrefix {
            get {
                return ResourceManager.GetString("PHB_ComboItemPrefix", resourceCulture);
            }
        }

        public static string PHB_COMPANY {
            get {
                return ResourceManager.GetString("PHB_COMPANY", resourceCulture);
            }
        }

        public static string PHB_CompanyInfo {
            get {
                return ResourceManager.GetString("PHB_CompanyInfo", resourceCulture);
            }
        }

        public static string PHB_CompanyTitle {
            get {
                return ResourceManager.GetString("PHB_CompanyTitle", resourceCulture);
            }
        }

        public static string PHB_ConfirmNewPassword {
            get {
                return ResourceManager.GetString("PHB_ConfirmNewPassword", resourceCulture);
            }
        }

        public static string PHB_COPYLR {
            get {
                return ResourceManager.GetString("PHB_COPYLR", resourceCulture);
            }
        }

        public static string PHB_CopyMemberString {
            get {
                return ResourceManager.GetString("PHB_CopyMemberString", resourceCulture);
            }
        }

        public static string PHB_CopyMemberTitle {
            get {
                return ResourceManager.GetString("PHB_CopyMemberTitle", resourceCulture);
            }
        }

        public static string PHB_CopyPhonebook {
            get {
                return ResourceManager.GetString("PHB_CopyPhonebook", resourceCulture);
            }
        }

        public static string PHB_CopyPhonebook_Left_TT1 {
            get {
                return ResourceManager.GetString("PHB_CopyPhonebook_Left_TT1", resourceCulture);
            }
        }

        public static string PHB_CopyPhonebook_Right_TT1 {
            get {
                return ResourceManager.GetString("PHB_CopyPhonebook_Right_TT1", resourceCulture);
            }
        }

        public static string PHB_COPYRL {
            get {
                return ResourceManager.GetString("PHB_COPYRL", resourceCulture);
            }
        }

        public static string PHB_CountInGroup {
            get {
                return ResourceManager.GetString("PHB_CountInGroup", resourceCulture);
            }
        }

        public static string PHB_CSV_Comma {
            get {
                return ResourceManager.GetString("PHB_CSV_Comma", resourceCulture);
            }
        }

        public static string PHB_CSV_Date {
            get {
                return ResourceManager.GetString("PHB_CSV_Date", resourceCulture);
            }
        }

        public static string PHB_CSV_ID {
            get {
                return ResourceManager.GetString("PHB_CSV_ID", resourceCulture);
            }
        }

        public static string PHB_CSV_IMAGEFILE {
            get {
                return ResourceManager.GetString("PHB_CSV_IMAGEFILE", resourceCulture);
            }
        }

        public static string PHB_CSV_Leaf {
            get {
                return ResourceManager.GetString("PHB_CSV_Leaf", resourceCulture);
            }
        }

        public static string PHB_CSV_Lunar {
            get {
                return ResourceManager.GetString("PHB_CSV_Lunar", resourceCulture);
            }
        }

        public static string PHB_CSV_Mapping {
            get {
                return ResourceManager.GetString("PHB_CSV_Mapping", resourceCulture);
            }
        }

        public static string PHB_CSV_Messenger {
            get {
                return ResourceManager.GetString("PHB_CSV_Messenger", resourceCulture);
            }
        }

        public static string PHB_CSV_SelectDelimiter {
            get {
                return ResourceManager.GetString("PHB_CSV_SelectDelimiter", resourceCulture);
            }
        }

        public static string PHB_CSV_SelectEncoding {
            get {
                return ResourceManager.GetString("PHB_CSV_SelectEncoding", resourceCulture);
            }
        }

        public static string PHB_CSV_Setting {
            get {
                return ResourceManager.GetString("PHB_CSV_Setting", resourceCulture);
            }
        }

        public static string PHB_CSV_ShortcutDial {
            get {
                return ResourceManager.GetString("PHB_CSV_ShortcutDial", resourceCulture);
            }
        }

        public static string PHB_CSV_Solar {
            get {
                return ResourceManager.GetString("PHB_CSV_Solar", resourceCulture);
            }
        }

        public static string PHB_CSV_Tab {
            get {
                return ResourceManager.GetString("PHB_CSV_Tab", resourceCulture);
            }
        }

        public static string PHB_CSV_Telephone {
            get {
                return ResourceManager.GetString("PHB_CSV_Telephone", resourceCulture);
            }
        }

        public static string PHB_CSV_Type {
            get {
                return ResourceManager.GetString("PHB_CSV_Type", resourceCulture);
            }
        }

        public static string PHB_CustomTypeName {
            get {
                return ResourceManager.GetString("PHB_CustomTypeName", resourceCulture);
            }
        }

        public static string PHB_D2D_LoadSource {
            get {
                return ResourceManager.GetString("PHB_D2D_LoadSource", resourceCulture);
            }
        }

        public static string PHB_D2D_LoadTarget {
            get {
                return ResourceManager.GetString("PHB_D2D_LoadTarget", resourceCulture);
            }
        }

        public static string PHB_D2D_SaveTarget {
            get {
                return ResourceManager.GetString("PHB_D2D_SaveTarget", resourceCulture);
            }
        }

        public static string PHB_DefaultFileName {
            get {
                return ResourceManager.GetString("PHB_DefaultFileName", resourceCulture);
            }
        }

        public static string PHB_DefaultGroupName {
            get {
                return ResourceManager.GetString("PHB_DefaultGroupName", resourceCulture);
            }
        }

        public static string PHB_DELETE_ADDRESS {
            get {
                return ResourceManager.GetString("PHB_DELETE_ADDRESS", resourceCulture);
            }
        }

        public static string PHB_DELETE_EMAIL {
            get {
                return ResourceManager.GetString("PHB_DELETE_EMAIL", resourceCulture);
            }
        }

        public static string PHB_DELETE_HOMEPAGE {
            get {
                return ResourceManager.GetString("PHB_DELETE_HOMEPAGE", resourceCulture);
            }
        }

        public static string PHB_DELETE_IM {
            get {
                return ResourceManager.GetString("PHB_DELETE_IM", resourceCulture);
            }
        }

        public static string PHB_DELETE_IMAGE {
            get {
                return ResourceManager.GetString("PHB_DELETE_IMAGE", resourceCulture);
            }
        }

        public static string PHB_DELETE_PHONE_NUMBER {
            get {
                return ResourceManager.GetString("PHB_DELETE_PHONE_NUMBER", resourceCulture);
            }
        }

        public static string PHB_DeleteGroupMoveMembers {
            get {
                return ResourceManager.GetString("PHB_DeleteGroupMoveMembers", resourceCulture);
            }
        }

        public static string PHB_DeleteGroupNMembers {
            get {
                return ResourceManager.GetString("PHB_DeleteGroupNMembers", resourceCulture);
            }
        }

        public static string PHB_DeleteGroupOnly {
            get {
                return ResourceManager.GetString("PHB_DeleteGroupOnly", resourceCulture);
            }
        }

        public static string PHB_DeletePhonebookGroup {
            get {
                return ResourceManager.GetString("PHB_DeletePhonebookGroup", resourceCulture);
            }
        }

        public static string PHB_DeletePhonebookitem {
            get {
                return ResourceManager.GetString("PHB_DeletePhonebookitem", resourceCulture);
            }
        }

        public static string PHB_DeletePhonebookitem_TT1 {
            get {
                return ResourceManager.GetString("PHB_DeletePhonebookitem_TT1", resourceCulture);
            }
        }

        public static string PHB_DeletePhonebookMember {
            get {
                return ResourceManager.GetString("PHB_DeletePhonebookMember", resourceCulture);
            }
        }

        public static string PHB_DeletePhonebookMemeber {
            get {
                return ResourceManager.GetString("PHB_DeletePhonebookMemeber", resourceCulture);
            }
        }

        public static string PHB_DeletePhonebookMultiGroup {
            get {
                return ResourceManager.GetString("PHB_DeletePhonebookMultiGroup", resourceCulture);
            }
        }

        public static string PHB_DeletePhonebookMultiMemeber {
            get {
                return ResourceManager.GetString("PHB_DeletePhonebookMultiMemeber", resourceCulture);
            }
        }

        public static string PHB_DeletePhoto {
            get {
                return ResourceManager.GetString("PHB_DeletePhoto", resourceCulture);
            }
        }

        public static string PHB_DeletePhoto_TT1 {
            get {
                return ResourceManager.GetString("PHB_DeletePhoto_TT1", resourceCulture);
            }
        }

        public static string PHB_DETAIL_INFORMATION {
            get {
                return ResourceManager.GetString("PHB_DETAIL_INFORMATION", resourceCulture);
            }
        }

        public static string PHB_DetailAddressName {
            get {
                return ResourceManager.GetString("PHB_DetailAddressName", resourceCulture);
            }
        }

        public static string PHB_DetailEmailName {
            get {
                return ResourceManager.GetString("PHB_DetailEmailName", resourceCulture);
            }
        }

        public static string PHB_DetailHomepageName {
            get {
                return ResourceManager.GetString("PHB_DetailHomepageName", resourceCulture);
            }
        }

        public static string PHB_DetailInternetName {
            get {
                return ResourceManager.GetString("PHB_DetailInternetName", resourceCulture);
            }
        }

        public static string PHB_DetailMemoName {
            get {
                return ResourceManager.GetString("PHB_DetailMemoName", resourceCulture);
            }
        }

        public static string PHB_DetailPersonalDetails {
            get {
                return ResourceManager.GetString("PHB_DetailPersonalDetails", resourceCulture);
            }
        }

        public static string PHB_DetailPhoneName {
            get {
                return ResourceManager.GetString("PHB_DetailPhoneName", resourceCulture);
            }
        }

        public static string PHB_DetailPhoneNumbersName {
            get {
                return ResourceManager.GetString("PHB_DetailPhoneNumbersName", resourceCulture);
            }
        }

        public static string PHB_DetailPopupTitle {
            get {
                return ResourceManager.GetString("PHB_DetailPopupTitle", resourceCulture);
            }
        }

        public static string PHB_DetailPopupTitleAdd {
            get {
                return ResourceManager.GetString("PHB_DetailPopupTitleAdd", resourceCulture);
            }
        }

        public static string PHB_DetailPopupTitleEdit {
            get {
                return ResourceManager.GetString("PHB_DetailPopupTitleEdit", resourceCulture);
            }
        }

        public static string PHB_DetailURLName {
            get {
                return ResourceManager.GetString("PHB_DetailURLName", resourceCulture);
            }
        }

        public static string PHB_DeviceDataLoad {
            get {
                return ResourceManager.GetString("PHB_DeviceDataLoad", resourceCulture);
            }
        }

        public static string PHB_DeviceLoadCheck {
            get {
                return ResourceManager.GetString("PHB_DeviceLoadCheck", resourceCulture);
            }
        }

        public static string PHB_DeviceMultiSelectionCheck {
            get {
                return ResourceManager.GetString("PHB_DeviceMultiSelectionCheck", resourceCulture);
            }
        }

        public static string PHB_DeviceName {
            get {
                return ResourceManager.GetString("PHB_DeviceName", resourceCulture);
            }
        }

        public static string PHB_DeviceSelectionCheck {
            get {
                return ResourceManager.GetString("PHB_DeviceSelectionCheck", resourceCulture);
            }
        }

        public static string PHB_DISPLAY_NAME {
            get {
                return ResourceManager.GetString("PHB_DISPLAY_NAME", resourceCulture);
            }
        }

        public static string PHB_DST_NAME {
            get {
                return ResourceManager.GetString("PHB_DST_NAME", resourceCulture);
            }
        }

        public static string PHB_DuplicateSetting {
            get {
                return ResourceManager.GetString("PHB_DuplicateSetting", resourceCulture);
            }
        }

        public static string PHB_EDIT {
            get {
                return ResourceManager.GetString("PHB_EDIT", resourceCulture);
            }
        }

        public static string PHB_EditCategory {
            get {
                return ResourceManager.GetString("PHB_EditCategory", resourceCulture);
            }
        }

        public static string PHB_EditCategory_TT1 {
            get {
                return ResourceManager.GetString("PHB_EditCategory_TT1", resourceCulture);
            }
        }

        public static string PHB_EditCategory_TT2 {
            get {
                return ResourceManager.GetString("PHB_EditCategory_TT2", resourceCulture);
            }
        }
    }
}
