namespace CalleVex.Common.Resources {
    public partial class Res {
        
        public static string ASW_SearchSummaryDesc {
            get {
                return ResourceManager.GetString("ASW_SearchSummaryDesc", resourceCulture);
            }
        }
        
        public static string ASW_SelectACoupon {
            get {
                return ResourceManager.GetString("ASW_SelectACoupon", resourceCulture);
            }
        }
        
        public static string ASW_SelectDefaultPhone {
            get {
                return ResourceManager.GetString("ASW_SelectDefaultPhone", resourceCulture);
            }
        }
        
        public static string ASW_SelectYourPhone {
            get {
                return ResourceManager.GetString("ASW_SelectYourPhone", resourceCulture);
            }
        }
        
        public static string ASW_Seller {
            get {
                return ResourceManager.GetString("ASW_Seller", resourceCulture);
            }
        }
        
        public static string ASW_ServiceUnstable {
            get {
                return ResourceManager.GetString("ASW_ServiceUnstable", resourceCulture);
            }
        }
        
        public static string ASW_SFCLoginIntro {
            get {
                return ResourceManager.GetString("ASW_SFCLoginIntro", resourceCulture);
            }
        }
        
        public static string ASW_SFCSignIn {
            get {
                return ResourceManager.GetString("ASW_SFCSignIn", resourceCulture);
            }
        }
        
        public static string ASW_SFCSignInDescription {
            get {
                return ResourceManager.GetString("ASW_SFCSignInDescription", resourceCulture);
            }
        }
        
        public static string ASW_ShareViaEmail {
            get {
                return ResourceManager.GetString("ASW_ShareViaEmail", resourceCulture);
            }
        }
        
        public static string ASW_ShowAll {
            get {
                return ResourceManager.GetString("ASW_ShowAll", resourceCulture);
            }
        }
        
        public static string ASW_SignIn {
            get {
                return ResourceManager.GetString("ASW_SignIn", resourceCulture);
            }
        }

        public static string ASW_SignUpCongratulationsMsg {
            get {
                return ResourceManager.GetString("ASW_SignUpCongratulationsMsg", resourceCulture);
            }
        }
        
        public static string ASW_SignUpIntro1 {
            get {
                return ResourceManager.GetString("ASW_SignUpIntro1", resourceCulture);
            }
        }
        
        public static string ASW_SignUpIntro2 {
            get {
                return ResourceManager.GetString("ASW_SignUpIntro2", resourceCulture);
            }
        }
        
        public static string ASW_SignUpIntro3 {
            get {
                return ResourceManager.GetString("ASW_SignUpIntro3", resourceCulture);
            }
        }
        
        public static string ASW_SignUpIntro4 {
            get {
                return ResourceManager.GetString("ASW_SignUpIntro4", resourceCulture);
            }
        }
        
        public static string ASW_SignUpSFCMember {
            get {
                return ResourceManager.GetString("ASW_SignUpSFCMember", resourceCulture);
            }
        }
        
        public static string ASW_Slide {
            get {
                return ResourceManager.GetString("ASW_Slide", resourceCulture);
            }
        }
        
        public static string ASW_SortBy {
            get {
                return ResourceManager.GetString("ASW_SortBy", resourceCulture);
            }
        }
        
        public static string ASW_SpecialCharError {
            get {
                return ResourceManager.GetString("ASW_SpecialCharError", resourceCulture);
            }
        }
        
        public static string ASW_Store {
            get {
                return ResourceManager.GetString("ASW_Store", resourceCulture);
            }
        }
        
        public static string ASW_StoreInfo {
            get {
                return ResourceManager.GetString("ASW_StoreInfo", resourceCulture);
            }
        }
        
        public static string ASW_StoreInformationDescription {
            get {
                return ResourceManager.GetString("ASW_StoreInformationDescription", resourceCulture);
            }
        }
        
        public static string ASW_SuccessfullyRegistered {
            get {
                return ResourceManager.GetString("ASW_SuccessfullyRegistered", resourceCulture);
            }
        }
        
        public static string ASW_Support {
            get {
                return ResourceManager.GetString("ASW_Support", resourceCulture);
            }
        }
        
        public static string ASW_Swivel {
            get {
                return ResourceManager.GetString("ASW_Swivel", resourceCulture);
            }
        }
        
        public static string ASW_TermsNConditions {
            get {
                return ResourceManager.GetString("ASW_TermsNConditions", resourceCulture);
            }
        }
        
        public static string ASW_TermsNConditionsDescription_Full {
            get {
                return ResourceManager.GetString("ASW_TermsNConditionsDescription_Full", resourceCulture);
            }
        }
        
        public static string ASW_TermsNConditionsDescription_Part {
            get {
                return ResourceManager.GetString("ASW_TermsNConditionsDescription_Part", resourceCulture);
            }
        }
        
        public static string ASW_UserGuide {
            get {
                return ResourceManager.GetString("ASW_UserGuide", resourceCulture);
            }
        }
        
        public static string ASW_ValideEmail {
            get {
                return ResourceManager.GetString("ASW_ValideEmail", resourceCulture);
            }
        }
        
        public static string ASW_ViewDetail {
            get {
                return ResourceManager.GetString("ASW_ViewDetail", resourceCulture);
            }
        }
        
        public static string ASW_ViewMyCoupon {
            get {
                return ResourceManager.GetString("ASW_ViewMyCoupon", resourceCulture);
            }
        }
        
        public static string ASW_ViewPurchaseHistory {
            get {
                return ResourceManager.GetString("ASW_ViewPurchaseHistory", resourceCulture);
            }
        }
        
        public static string ASW_Welcome {
            get {
                return ResourceManager.GetString("ASW_Welcome", resourceCulture);
            }
        }
        
        public static string ASW_WishList {
            get {
                return ResourceManager.GetString("ASW_WishList", resourceCulture);
            }
        }

        public static string BNR_ATTENTION {
            get {
                return ResourceManager.GetString("BNR_ATTENTION", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_ATTENTION_DONT_CABLE_OFF {
            get {
                return ResourceManager.GetString("BNR_BACKUP_ATTENTION_DONT_CABLE_OFF", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_ATTENTION_DONT_DISCONNECT {
            get {
                return ResourceManager.GetString("BNR_BACKUP_ATTENTION_DONT_DISCONNECT", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_ATTENTION_DONT_EXCUTE_PROGRAM {
            get {
                return ResourceManager.GetString("BNR_BACKUP_ATTENTION_DONT_EXCUTE_PROGRAM", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_ATTENTION_DONT_NOTICE {
            get {
                return ResourceManager.GetString("BNR_BACKUP_ATTENTION_DONT_NOTICE", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_ATTENTION_DONT_PRESS_BUTTON {
            get {
                return ResourceManager.GetString("BNR_BACKUP_ATTENTION_DONT_PRESS_BUTTON", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_COMPLETE {
            get {
                return ResourceManager.GetString("BNR_BACKUP_COMPLETE", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_DATE {
            get {
                return ResourceManager.GetString("BNR_BACKUP_DATE", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_DATES {
            get {
                return ResourceManager.GetString("BNR_BACKUP_DATES", resourceCulture);
            }
        }

        public static string BNR_BACKUP_DESCRIPTION1 {
            get {
                return ResourceManager.GetString("BNR_BACKUP_DESCRIPTION1", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_DESCRIPTION2 {
            get {
                return ResourceManager.GetString("BNR_BACKUP_DESCRIPTION2", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_DESCRIPTION3 {
            get {
                return ResourceManager.GetString("BNR_BACKUP_DESCRIPTION3", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_INFORMATION {
            get {
                return ResourceManager.GetString("BNR_BACKUP_INFORMATION", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_Information_Detail {
            get {
                return ResourceManager.GetString("BNR_BACKUP_Information_Detail", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_ITEMS {
            get {
                return ResourceManager.GetString("BNR_BACKUP_ITEMS", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_MODEL {
            get {
                return ResourceManager.GetString("BNR_BACKUP_MODEL", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_PROGRESSING {
            get {
                return ResourceManager.GetString("BNR_BACKUP_PROGRESSING", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_RESTORE {
            get {
                return ResourceManager.GetString("BNR_BACKUP_RESTORE", resourceCulture);
            }
        }
        
        public static string BNR_BACKUP_SELECT_ITEMS {
            get {
                return ResourceManager.GetString("BNR_BACKUP_SELECT_ITEMS", resourceCulture);
            }
        }
        
        public static string BNR_BackupTitle {
            get {
                return ResourceManager.GetString("BNR_BackupTitle", resourceCulture);
            }
        }
        
        public static string BNR_CANCEL {
            get {
                return ResourceManager.GetString("BNR_CANCEL", resourceCulture);
            }
        }
        
        public static string BNR_CONFIRM {
            get {
                return ResourceManager.GetString("BNR_CONFIRM", resourceCulture);
            }
        }

        public static string BNR_DATA_BACKUP_COMPLETE {
            get {
                return ResourceManager.GetString("BNR_DATA_BACKUP_COMPLETE", resourceCulture);
            }
        }
        
        public static string BNR_DATA_RECOVERY_COMPLETE {
            get {
                return ResourceManager.GetString("BNR_DATA_RECOVERY_COMPLETE", resourceCulture);
            }
        }
        
        public static string BNR_EXIT {
            get {
                return ResourceManager.GetString("BNR_EXIT", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_ALARM {
            get {
                return ResourceManager.GetString("BNR_ITEM_ALARM", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_BOOKMARK {
            get {
                return ResourceManager.GetString("BNR_ITEM_BOOKMARK", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_CALENDAR {
            get {
                return ResourceManager.GetString("BNR_ITEM_CALENDAR", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_CONTACT {
            get {
                return ResourceManager.GetString("BNR_ITEM_CONTACT", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_MEMO_MYDOCU {
            get {
                return ResourceManager.GetString("BNR_ITEM_MEMO_MYDOCU", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_MESSAGE {
            get {
                return ResourceManager.GetString("BNR_ITEM_MESSAGE", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_MESSAGES {
            get {
                return ResourceManager.GetString("BNR_ITEM_MESSAGES", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_MMS {
            get {
                return ResourceManager.GetString("BNR_ITEM_MMS", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_MYDOCUMENT {
            get {
                return ResourceManager.GetString("BNR_ITEM_MYDOCUMENT", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_NAMECARD {
            get {
                return ResourceManager.GetString("BNR_ITEM_NAMECARD", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_NOTE {
            get {
                return ResourceManager.GetString("BNR_ITEM_NOTE", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_PICTURES {
            get {
                return ResourceManager.GetString("BNR_ITEM_PICTURES", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_PIMS {
            get {
                return ResourceManager.GetString("BNR_ITEM_PIMS", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_SETTINGS {
            get {
                return ResourceManager.GetString("BNR_ITEM_SETTINGS", resourceCulture);
            }
        }
        
        public static string BNR_ITEM_USERFILE {
            get {
                return ResourceManager.GetString("BNR_ITEM_USERFILE", resourceCulture);
            }
        }

        public static string BNR_MainDescription {
            get {
                return ResourceManager.GetString("BNR_MainDescription", resourceCulture);
            }
        }
        
        public static string BNR_MainTitle {
            get {
                return ResourceManager.GetString("BNR_MainTitle", resourceCulture);
            }
        }
        
        public static string BNR_MSG_BACKUP_CANCEL {
            get {
                return ResourceManager.GetString("BNR_MSG_BACKUP_CANCEL", resourceCulture);
            }
        }
        
        public static string BNR_MSG_CancelQ {
            get {
                return ResourceManager.GetString("BNR_MSG_CancelQ", resourceCulture);
            }
        }
        
        public static string BNR_MSG_CHECK_BACKUP_CANCEL {
            get {
                return ResourceManager.GetString("BNR_MSG_CHECK_BACKUP_CANCEL", resourceCulture);
            }
        }
        
        public static string BNR_MSG_CHECK_BATTERY {
            get {
                return ResourceManager.GetString("BNR_MSG_CHECK_BATTERY", resourceCulture);
            }
        }
        
        public static string BNR_MSG_COMPUTER_ISNT_AVAILABE_CAPACITY {
            get {
                return ResourceManager.GetString("BNR_MSG_COMPUTER_ISNT_AVAILABE_CAPACITY", resourceCulture);
            }
        }

        public static string BNR_MSG_Error {
            get {
                return ResourceManager.GetString("BNR_MSG_Error", resourceCulture);
            }
        }
        
        public static string BNR_MSG_MODECHANGE_AT {
            get {
                return ResourceManager.GetString("BNR_MSG_MODECHANGE_AT", resourceCulture);
            }
        }
        
        public static string BNR_MSG_PHONE_ISNT_AVAILABE_CAPACITY {
            get {
                return ResourceManager.GetString("BNR_MSG_PHONE_ISNT_AVAILABE_CAPACITY", resourceCulture);
            }
        }
        
        public static string BNR_MSG_RECOVERY_CANCEL {
            get {
                return ResourceManager.GetString("BNR_MSG_RECOVERY_CANCEL", resourceCulture);
            }
        }
        
        public static string BNR_MSG_RETRY_BACKUP {
            get {
                return ResourceManager.GetString("BNR_MSG_RETRY_BACKUP", resourceCulture);
            }
        }
        
        public static string BNR_MSG_TRANSFER_FAIL {
            get {
                return ResourceManager.GetString("BNR_MSG_TRANSFER_FAIL", resourceCulture);
            }
        }
        
        public static string BNR_NEXT {
            get {
                return ResourceManager.GetString("BNR_NEXT", resourceCulture);
            }
        }
        
        public static string BNR_NO {
            get {
                return ResourceManager.GetString("BNR_NO", resourceCulture);
            }
        }
        
        public static string BNR_PREV {
            get {
                return ResourceManager.GetString("BNR_PREV", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_ATTENTION_CONFIRM_MEMORY {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_ATTENTION_CONFIRM_MEMORY", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_ATTENTION_DONT_CABLE_OFF {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_ATTENTION_DONT_CABLE_OFF", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_ATTENTION_DONT_DISCONNECT {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_ATTENTION_DONT_DISCONNECT", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_ATTENTION_DONT_EXCUTE_PROGRAM {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_ATTENTION_DONT_EXCUTE_PROGRAM", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_ATTENTION_DONT_NOTICE {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_ATTENTION_DONT_NOTICE", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_ATTENTION_DONT_PRESS_BUTTON {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_ATTENTION_DONT_PRESS_BUTTON", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_COMPLETE {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_COMPLETE", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_DATE {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_DATE", resourceCulture);
            }
        }

        public static string BNR_RECOVERY_DESCRIPTION1 {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_DESCRIPTION1", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_DESCRIPTION2 {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_DESCRIPTION2", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_DESCRIPTION3 {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_DESCRIPTION3", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_FILES {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_FILES", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_INFORMATION {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_INFORMATION", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_Information_Detail {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_Information_Detail", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_ITEMS {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_ITEMS", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_MODEL {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_MODEL", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_PROGRESSING {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_PROGRESSING", resourceCulture);
            }
        }
        
        public static string BNR_RECOVERY_SELECT_ITEMS {
            get {
                return ResourceManager.GetString("BNR_RECOVERY_SELECT_ITEMS", resourceCulture);
            }
        }
        
        public static string BNR_RestoreTitle {
            get {
                return ResourceManager.GetString("BNR_RestoreTitle", resourceCulture);
            }
        }
        
        public static string BNR_RETRY {
            get {
                return ResourceManager.GetString("BNR_RETRY", resourceCulture);
            }
        }

        public static string BNR_SELECT_TANSFER_ITEM {
            get {
                return ResourceManager.GetString("BNR_SELECT_TANSFER_ITEM", resourceCulture);
            }
        }
        
        public static string BNR_START {
            get {
                return ResourceManager.GetString("BNR_START", resourceCulture);
            }
        }
        
        public static string BNR_TRANSFER_BOOKMARK {
            get {
                return ResourceManager.GetString("BNR_TRANSFER_BOOKMARK", resourceCulture);
            }
        }
        
        public static string BNR_TRANSFER_CONFIGURATION {
            get {
                return ResourceManager.GetString("BNR_TRANSFER_CONFIGURATION", resourceCulture);
            }
        }
        
        public static string BNR_YES {
            get {
                return ResourceManager.GetString("BNR_YES", resourceCulture);
            }
        }
        
        public static string BUD_BACKUP_DEVICE_INFO {
            get {
                return ResourceManager.GetString("BUD_BACKUP_DEVICE_INFO", resourceCulture);
            }
        }
        
        public static string BUD_BACKUP_SELECT {
            get {
                return ResourceManager.GetString("BUD_BACKUP_SELECT", resourceCulture);
            }
        }
        
        public static string BUD_BACKUPEDUP {
            get {
                return ResourceManager.GetString("BUD_BACKUPEDUP", resourceCulture);
            }
        }
        
        public static string BUD_COMPLETE_TRANSFER_DISCONNECT {
            get {
                return ResourceManager.GetString("BUD_COMPLETE_TRANSFER_DISCONNECT", resourceCulture);
            }
        }
        
        public static string BUD_PM {
            get {
                return ResourceManager.GetString("BUD_PM", resourceCulture);
            }
        }

        public static string BUD_START_BACKUP {
            get {
                return ResourceManager.GetString("BUD_START_BACKUP", resourceCulture);
            }
        }

        public static string CDB_ACCESS_PROTECT {
            get {
                return ResourceManager.GetString("CDB_ACCESS_PROTECT", resourceCulture);
            }
        }
        
        public static string CDB_AddData {
            get {
                return ResourceManager.GetString("CDB_AddData", resourceCulture);
            }
        }
        
        public static string CDB_AddData_Notice_Front {
            get {
                return ResourceManager.GetString("CDB_AddData_Notice_Front", resourceCulture);
            }
        }
        
        public static string CDB_ADDFILE {
            get {
                return ResourceManager.GetString("CDB_ADDFILE", resourceCulture);
            }
        }
        
        public static string CDB_APP_NAME {
            get {
                return ResourceManager.GetString("CDB_APP_NAME", resourceCulture);
            }
        }
        
        public static string CDB_Artist {
            get {
                return ResourceManager.GetString("CDB_Artist", resourceCulture);
            }
        }
        
        public static string CDB_Auto_Init_Column {
            get {
                return ResourceManager.GetString("CDB_Auto_Init_Column", resourceCulture);
            }
        }
        
        public static string CDB_Burning_Ready {
            get {
                return ResourceManager.GetString("CDB_Burning_Ready", resourceCulture);
            }
        }
        
        public static string CDB_CANCEL {
            get {
                return ResourceManager.GetString("CDB_CANCEL", resourceCulture);
            }
        }
        
        public static string CDB_CAPTION_DIR {
            get {
                return ResourceManager.GetString("CDB_CAPTION_DIR", resourceCulture);
            }
        }
        
        public static string CDB_CAPTION_FILE {
            get {
                return ResourceManager.GetString("CDB_CAPTION_FILE", resourceCulture);
            }
        }
        
        public static string CDB_CDCLOSE_FINISH {
            get {
                return ResourceManager.GetString("CDB_CDCLOSE_FINISH", resourceCulture);
            }
        }
        
        public static string CDB_CONTEXT_ADD {
            get {
                return ResourceManager.GetString("CDB_CONTEXT_ADD", resourceCulture);
            }
        }
        
        public static string CDB_CONTEXT_DELETE {
            get {
                return ResourceManager.GetString("CDB_CONTEXT_DELETE", resourceCulture);
            }
        }
        
        public static string CDB_CONTEXT_EXECUTE {
            get {
                return ResourceManager.GetString("CDB_CONTEXT_EXECUTE", resourceCulture);
            }
        }
        
        public static string CDB_CONTEXT_OPEN {
            get {
                return ResourceManager.GetString("CDB_CONTEXT_OPEN", resourceCulture);
            }
        }
        
        public static string CDB_CONTEXT_RENAME {
            get {
                return ResourceManager.GetString("CDB_CONTEXT_RENAME", resourceCulture);
            }
        }
        
        public static string CDB_CONTEXT_SELECTALL {
            get {
                return ResourceManager.GetString("CDB_CONTEXT_SELECTALL", resourceCulture);
            }
        }
        
        public static string CDB_CurrentSize {
            get {
                return ResourceManager.GetString("CDB_CurrentSize", resourceCulture);
            }
        }
        
        public static string CDB_DEVICE_DISCONNECTED {
            get {
                return ResourceManager.GetString("CDB_DEVICE_DISCONNECTED", resourceCulture);
            }
        }
        
        public static string CDB_Disc_Name {
            get {
                return ResourceManager.GetString("CDB_Disc_Name", resourceCulture);
            }
        }
        
        public static string CDB_DISPLAY_ITEM {
            get {
                return ResourceManager.GetString("CDB_DISPLAY_ITEM", resourceCulture);
            }
        }
        
        public static string CDB_DONE {
            get {
                return ResourceManager.GetString("CDB_DONE", resourceCulture);
            }
        }
        
        public static string CDB_DRMFILE {
            get {
                return ResourceManager.GetString("CDB_DRMFILE", resourceCulture);
            }
        }
        
        public static string CDB_ElaspedTime {
            get {
                return ResourceManager.GetString("CDB_ElaspedTime", resourceCulture);
            }
        }
        
        public static string CDB_ERR_SDKERROR {
            get {
                return ResourceManager.GetString("CDB_ERR_SDKERROR", resourceCulture);
            }
        }
        
        public static string CDB_ERR_UNAUTHORITY {
            get {
                return ResourceManager.GetString("CDB_ERR_UNAUTHORITY", resourceCulture);
            }
        }
        
        public static string CDB_ERR_WRONG_DISCSIZE {
            get {
                return ResourceManager.GetString("CDB_ERR_WRONG_DISCSIZE", resourceCulture);
            }
        }
        
        public static string CDB_ERR_WRONG_FILEPATH {
            get {
                return ResourceManager.GetString("CDB_ERR_WRONG_FILEPATH", resourceCulture);
            }
        }
        
        public static string CDB_ERR_WRONG_FORMAT {
            get {
                return ResourceManager.GetString("CDB_ERR_WRONG_FORMAT", resourceCulture);
            }
        }
        
        public static string CDB_ERROR_COMENT {
            get {
                return ResourceManager.GetString("CDB_ERROR_COMENT", resourceCulture);
            }
        }
        
        public static string CDB_FILEDELETE_QS {
            get {
                return ResourceManager.GetString("CDB_FILEDELETE_QS", resourceCulture);
            }
        }
        
        public static string CDB_FILELIST_HIDDEN {
            get {
                return ResourceManager.GetString("CDB_FILELIST_HIDDEN", resourceCulture);
            }
        }
        
        public static string CDB_FILELIST_VISIBLE {
            get {
                return ResourceManager.GetString("CDB_FILELIST_VISIBLE", resourceCulture);
            }
        }
        
        public static string CDB_FILENAME_EXCEED {
            get {
                return ResourceManager.GetString("CDB_FILENAME_EXCEED", resourceCulture);
            }
        }
        
        public static string CDB_FORMAT_DISCNAME {
            get {
                return ResourceManager.GetString("CDB_FORMAT_DISCNAME", resourceCulture);
            }
        }
        
        public static string CDB_GENERAL_Audio_Cd {
            get {
                return ResourceManager.GetString("CDB_GENERAL_Audio_Cd", resourceCulture);
            }
        }
        
        public static string CDB_GENERAL_Data_Cd {
            get {
                return ResourceManager.GetString("CDB_GENERAL_Data_Cd", resourceCulture);
            }
        }
        
        public static string CDB_GENERAL_Done {
            get {
                return ResourceManager.GetString("CDB_GENERAL_Done", resourceCulture);
            }
        }
        
        public static string CDB_GENERAL_StopBurning {
            get {
                return ResourceManager.GetString("CDB_GENERAL_StopBurning", resourceCulture);
            }
        }
        
        public static string CDB_GENERAL_VerifyData {
            get {
                return ResourceManager.GetString("CDB_GENERAL_VerifyData", resourceCulture);
            }
        }
        
        public static string CDB_GENERAL_View_Log {
            get {
                return ResourceManager.GetString("CDB_GENERAL_View_Log", resourceCulture);
            }
        }
        
        public static string CDB_HEADER_DATE {
            get {
                return ResourceManager.GetString("CDB_HEADER_DATE", resourceCulture);
            }
        }
        
        public static string CDB_HEADER_NAME {
            get {
                return ResourceManager.GetString("CDB_HEADER_NAME", resourceCulture);
            }
        }
        
        public static string CDB_HEADER_SIZE {
            get {
                return ResourceManager.GetString("CDB_HEADER_SIZE", resourceCulture);
            }
        }
        
        public static string CDB_HEADER_TRACK {
            get {
                return ResourceManager.GetString("CDB_HEADER_TRACK", resourceCulture);
            }
        }
        
        public static string CDB_HEADER_TRACKLENGTH {
            get {
                return ResourceManager.GetString("CDB_HEADER_TRACKLENGTH", resourceCulture);
            }
        }
        
        public static string CDB_HEADER_TYPE {
            get {
                return ResourceManager.GetString("CDB_HEADER_TYPE", resourceCulture);
            }
        }
        
        public static string CDB_HIDDEN_ITEM {
            get {
                return ResourceManager.GetString("CDB_HIDDEN_ITEM", resourceCulture);
            }
        }
        
        public static string CDB_Init_Column {
            get {
                return ResourceManager.GetString("CDB_Init_Column", resourceCulture);
            }
        }
        
        public static string CDB_INSERT_BURNABLE_DISK {
            get {
                return ResourceManager.GetString("CDB_INSERT_BURNABLE_DISK", resourceCulture);
            }
        }
        
        public static string CDB_INSERT_DISK {
            get {
                return ResourceManager.GetString("CDB_INSERT_DISK", resourceCulture);
            }
        }
        
        public static string CDB_LOG_DATACD_BURNING {
            get {
                return ResourceManager.GetString("CDB_LOG_DATACD_BURNING", resourceCulture);
            }
        }
        
        public static string CDB_MACHINEFILE {
            get {
                return ResourceManager.GetString("CDB_MACHINEFILE", resourceCulture);
            }
        }
        
        public static string CDB_MainDescription {
            get {
                return ResourceManager.GetString("CDB_MainDescription", resourceCulture);
            }
        }
        
        public static string CDB_MainTitle {
            get {
                return ResourceManager.GetString("CDB_MainTitle", resourceCulture);
            }
        }
        
        public static string CDB_MSG_ADD_FILES {
            get {
                return ResourceManager.GetString("CDB_MSG_ADD_FILES", resourceCulture);
            }
        }
        
        public static string CDB_MSG_ADMIN {
            get {
                return ResourceManager.GetString("CDB_MSG_ADMIN", resourceCulture);
            }
        }
        
        public static string CDB_MSG_BURN_AT {
            get {
                return ResourceManager.GetString("CDB_MSG_BURN_AT", resourceCulture);
            }
        }
        
        public static string CDB_MSG_BURN_COMPLETE {
            get {
                return ResourceManager.GetString("CDB_MSG_BURN_COMPLETE", resourceCulture);
            }
        }
        
        public static string CDB_MSG_BURN_ERASE {
            get {
                return ResourceManager.GetString("CDB_MSG_BURN_ERASE", resourceCulture);
            }
        }
        
        public static string CDB_MSG_BURN_ERROR {
            get {
                return ResourceManager.GetString("CDB_MSG_BURN_ERROR", resourceCulture);
            }
        }
        
        public static string CDB_MSG_CLOSING_CONFIRM {
            get {
                return ResourceManager.GetString("CDB_MSG_CLOSING_CONFIRM", resourceCulture);
            }
        }
        
        public static string CDB_MSG_DELETEITEM_CONFIRM {
            get {
                return ResourceManager.GetString("CDB_MSG_DELETEITEM_CONFIRM", resourceCulture);
            }
        }
        
        public static string CDB_MSG_DEVICEFILE {
            get {
                return ResourceManager.GetString("CDB_MSG_DEVICEFILE", resourceCulture);
            }
        }
        
        public static string CDB_MSG_DISCOUT_CAUTION {
            get {
                return ResourceManager.GetString("CDB_MSG_DISCOUT_CAUTION", resourceCulture);
            }
        }
        
        public static string CDB_MSG_DISK_BURN_CALCEL {
            get {
                return ResourceManager.GetString("CDB_MSG_DISK_BURN_CALCEL", resourceCulture);
            }
        }
        
        public static string CDB_MSG_DISK_BURN_FAILE {
            get {
                return ResourceManager.GetString("CDB_MSG_DISK_BURN_FAILE", resourceCulture);
            }
        }
    }
}
