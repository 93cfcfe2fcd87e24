namespace CalleVex.Common.Resources {
    public partial class Res {
        
        public static string PHB_ENCOURAGE {
            get {
                return ResourceManager.GetString("PHB_ENCOURAGE", resourceCulture);
            }
        }
        
        public static string PHB_Extension_ALL {
            get {
                return ResourceManager.GetString("PHB_Extension_ALL", resourceCulture);
            }
        }
        
        public static string PHB_Extension_CSV {
            get {
                return ResourceManager.GetString("PHB_Extension_CSV", resourceCulture);
            }
        }
        
        public static string PHB_Extension_LEF {
            get {
                return ResourceManager.GetString("PHB_Extension_LEF", resourceCulture);
            }
        }
        
        public static string PHB_Extension_NPF {
            get {
                return ResourceManager.GetString("PHB_Extension_NPF", resourceCulture);
            }
        }
        
        public static string PHB_Extension_SPB {
            get {
                return ResourceManager.GetString("PHB_Extension_SPB", resourceCulture);
            }
        }
        
        public static string PHB_Extension_VCF {
            get {
                return ResourceManager.GetString("PHB_Extension_VCF", resourceCulture);
            }
        }
        
        public static string PHB_EzStart_CompletePcSaving {
            get {
                return ResourceManager.GetString("PHB_EzStart_CompletePcSaving", resourceCulture);
            }
        }
        
        public static string PHB_EzStart_CompletePcSaving_SubTitle {
            get {
                return ResourceManager.GetString("PHB_EzStart_CompletePcSaving_SubTitle", resourceCulture);
            }
        }
        
        public static string PHB_FdnEnabled_PleaseReconnect {
            get {
                return ResourceManager.GetString("PHB_FdnEnabled_PleaseReconnect", resourceCulture);
            }
        }
        
        public static string PHB_GroupAddnEdit {
            get {
                return ResourceManager.GetString("PHB_GroupAddnEdit", resourceCulture);
            }
        }
        
        public static string PHB_GroupEdit {
            get {
                return ResourceManager.GetString("PHB_GroupEdit", resourceCulture);
            }
        }
        
        public static string PHB_GroupName {
            get {
                return ResourceManager.GetString("PHB_GroupName", resourceCulture);
            }
        }
        
        public static string PHB_Guide_AutoLoadingPhonebook {
            get {
                return ResourceManager.GetString("PHB_Guide_AutoLoadingPhonebook", resourceCulture);
            }
        }
        
        public static string PHB_Guide_ConnectMobile {
            get {
                return ResourceManager.GetString("PHB_Guide_ConnectMobile", resourceCulture);
            }
        }
        
        public static string PHB_Guide_Export_Head {
            get {
                return ResourceManager.GetString("PHB_Guide_Export_Head", resourceCulture);
            }
        }
        
        public static string PHB_Guide_Export_Tail {
            get {
                return ResourceManager.GetString("PHB_Guide_Export_Tail", resourceCulture);
            }
        }
        
        public static string PHB_Guide_Load_Head {
            get {
                return ResourceManager.GetString("PHB_Guide_Load_Head", resourceCulture);
            }
        }
        
        public static string PHB_Guide_Load_Tail {
            get {
                return ResourceManager.GetString("PHB_Guide_Load_Tail", resourceCulture);
            }
        }
        
        public static string PHB_Guide_NewGroup {
            get {
                return ResourceManager.GetString("PHB_Guide_NewGroup", resourceCulture);
            }
        }
        
        public static string PHB_Guide_OpenFile {
            get {
                return ResourceManager.GetString("PHB_Guide_OpenFile", resourceCulture);
            }
        }
        
        public static string PHB_GuideOpenPhonebook {
            get {
                return ResourceManager.GetString("PHB_GuideOpenPhonebook", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_AlarmPasswordSetAndInputPassword {
            get {
                return ResourceManager.GetString("PHB_GuideText_AlarmPasswordSetAndInputPassword", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_ApplyingDataToPhone {
            get {
                return ResourceManager.GetString("PHB_GuideText_ApplyingDataToPhone", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_CompleteSavingPhonebook {
            get {
                return ResourceManager.GetString("PHB_GuideText_CompleteSavingPhonebook", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_CompleteSavingPhonebookToPc {
            get {
                return ResourceManager.GetString("PHB_GuideText_CompleteSavingPhonebookToPc", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_ConnectedAndLoadingMyDiary {
            get {
                return ResourceManager.GetString("PHB_GuideText_ConnectedAndLoadingMyDiary", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_ConnectedAndLoadingPhonebook {
            get {
                return ResourceManager.GetString("PHB_GuideText_ConnectedAndLoadingPhonebook", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_ConnectMobile {
            get {
                return ResourceManager.GetString("PHB_GuideText_ConnectMobile", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_LoadingPhonebook {
            get {
                return ResourceManager.GetString("PHB_GuideText_LoadingPhonebook", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_OpenLocalFile {
            get {
                return ResourceManager.GetString("PHB_GuideText_OpenLocalFile", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_OpenLocalFileMyDiary {
            get {
                return ResourceManager.GetString("PHB_GuideText_OpenLocalFileMyDiary", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_OpenLocalFileWait {
            get {
                return ResourceManager.GetString("PHB_GuideText_OpenLocalFileWait", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_ReConnectValid {
            get {
                return ResourceManager.GetString("PHB_GuideText_ReConnectValid", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_ReConnectValidMyDiary {
            get {
                return ResourceManager.GetString("PHB_GuideText_ReConnectValidMyDiary", resourceCulture);
            }
        }
        
        public static string PHB_GuideText_SavingDataToPc {
            get {
                return ResourceManager.GetString("PHB_GuideText_SavingDataToPc", resourceCulture);
            }
        }
        
        public static string PHB_GuideTextNoPhonebookMemeber {
            get {
                return ResourceManager.GetString("PHB_GuideTextNoPhonebookMemeber", resourceCulture);
            }
        }
        
        public static string PHB_HOBBY {
            get {
                return ResourceManager.GetString("PHB_HOBBY", resourceCulture);
            }
        }
        
        public static string PHB_HOME {
            get {
                return ResourceManager.GetString("PHB_HOME", resourceCulture);
            }
        }
        
        public static string PHB_IM {
            get {
                return ResourceManager.GetString("PHB_IM", resourceCulture);
            }
        }
        
        public static string PHB_ImportPhoneBook {
            get {
                return ResourceManager.GetString("PHB_ImportPhoneBook", resourceCulture);
            }
        }
        
        public static string PHB_ImportPhoneBookProgress {
            get {
                return ResourceManager.GetString("PHB_ImportPhoneBookProgress", resourceCulture);
            }
        }
        
        public static string PHB_ImportPhoneData {
            get {
                return ResourceManager.GetString("PHB_ImportPhoneData", resourceCulture);
            }
        }
        
        public static string PHB_IncludeGroupWithNoMemberInfo {
            get {
                return ResourceManager.GetString("PHB_IncludeGroupWithNoMemberInfo", resourceCulture);
            }
        }
        
        public static string PHB_INFORMATION {
            get {
                return ResourceManager.GetString("PHB_INFORMATION", resourceCulture);
            }
        }
        
        public static string PHB_InitialColumnSize {
            get {
                return ResourceManager.GetString("PHB_InitialColumnSize", resourceCulture);
            }
        }
        
        public static string PHB_InitialProcess_Explain {
            get {
                return ResourceManager.GetString("PHB_InitialProcess_Explain", resourceCulture);
            }
        }
        
        public static string PHB_InitialProcess_Guide1 {
            get {
                return ResourceManager.GetString("PHB_InitialProcess_Guide1", resourceCulture);
            }
        }
        
        public static string PHB_InitialProcess_Guide2 {
            get {
                return ResourceManager.GetString("PHB_InitialProcess_Guide2", resourceCulture);
            }
        }
        
        public static string PHB_InsertEmailAtList {
            get {
                return ResourceManager.GetString("PHB_InsertEmailAtList", resourceCulture);
            }
        }
        
        public static string PHB_InsertGroupName {
            get {
                return ResourceManager.GetString("PHB_InsertGroupName", resourceCulture);
            }
        }
        
        public static string PHB_InsertIMAtList {
            get {
                return ResourceManager.GetString("PHB_InsertIMAtList", resourceCulture);
            }
        }
        
        public static string PHB_InsertNameAtList {
            get {
                return ResourceManager.GetString("PHB_InsertNameAtList", resourceCulture);
            }
        }
        
        public static string PHB_InsertNewPassword {
            get {
                return ResourceManager.GetString("PHB_InsertNewPassword", resourceCulture);
            }
        }
        
        public static string PHB_InsertTelephoneAtList {
            get {
                return ResourceManager.GetString("PHB_InsertTelephoneAtList", resourceCulture);
            }
        }
        
        public static string PHB_InsertURLAtList {
            get {
                return ResourceManager.GetString("PHB_InsertURLAtList", resourceCulture);
            }
        }
        
        public static string PHB_LoadFile {
            get {
                return ResourceManager.GetString("PHB_LoadFile", resourceCulture);
            }
        }
        
        public static string PHB_LoadFile_TT1 {
            get {
                return ResourceManager.GetString("PHB_LoadFile_TT1", resourceCulture);
            }
        }
        
        public static string PHB_LocalLoadCheck {
            get {
                return ResourceManager.GetString("PHB_LocalLoadCheck", resourceCulture);
            }
        }
        
        public static string PHB_LocalMultiSelectionCheck {
            get {
                return ResourceManager.GetString("PHB_LocalMultiSelectionCheck", resourceCulture);
            }
        }
        
        public static string PHB_LocalSelectionCheck {
            get {
                return ResourceManager.GetString("PHB_LocalSelectionCheck", resourceCulture);
            }
        }
        
        public static string PHB_MainTitle {
            get {
                return ResourceManager.GetString("PHB_MainTitle", resourceCulture);
            }
        }
        
        public static string PHB_Make_New_Contacts {
            get {
                return ResourceManager.GetString("PHB_Make_New_Contacts", resourceCulture);
            }
        }
        
        public static string PHB_MakeNewPhonebook {
            get {
                return ResourceManager.GetString("PHB_MakeNewPhonebook", resourceCulture);
            }
        }
        
        public static string PHB_MakeNewPhonebook_TT1 {
            get {
                return ResourceManager.GetString("PHB_MakeNewPhonebook_TT1", resourceCulture);
            }
        }
        
        public static string PHB_MakeNewPhonebook_TT2 {
            get {
                return ResourceManager.GetString("PHB_MakeNewPhonebook_TT2", resourceCulture);
            }
        }
        
        public static string PHB_Member_Count {
            get {
                return ResourceManager.GetString("PHB_Member_Count", resourceCulture);
            }
        }
        
        public static string PHB_Memeber {
            get {
                return ResourceManager.GetString("PHB_Memeber", resourceCulture);
            }
        }
        
        public static string PHB_MEMO {
            get {
                return ResourceManager.GetString("PHB_MEMO", resourceCulture);
            }
        }
        
        public static string PHB_MERGE_PREVIEW {
            get {
                return ResourceManager.GetString("PHB_MERGE_PREVIEW", resourceCulture);
            }
        }
        
        public static string PHB_MergeCopyString {
            get {
                return ResourceManager.GetString("PHB_MergeCopyString", resourceCulture);
            }
        }
        
        public static string PHB_MergeEach {
            get {
                return ResourceManager.GetString("PHB_MergeEach", resourceCulture);
            }
        }
        
        public static string PHB_MergeLeft {
            get {
                return ResourceManager.GetString("PHB_MergeLeft", resourceCulture);
            }
        }
        
        public static string PHB_MergePhonebook {
            get {
                return ResourceManager.GetString("PHB_MergePhonebook", resourceCulture);
            }
        }
        
        public static string PHB_MergePhonebook_TT1 {
            get {
                return ResourceManager.GetString("PHB_MergePhonebook_TT1", resourceCulture);
            }
        }
        
        public static string PHB_MergePreviewMatch {
            get {
                return ResourceManager.GetString("PHB_MergePreviewMatch", resourceCulture);
            }
        }
        
        public static string PHB_MergePreviewMatchNothing {
            get {
                return ResourceManager.GetString("PHB_MergePreviewMatchNothing", resourceCulture);
            }
        }
        
        public static string PHB_MergePreviewTotal {
            get {
                return ResourceManager.GetString("PHB_MergePreviewTotal", resourceCulture);
            }
        }
        
        public static string PHB_MergeRight {
            get {
                return ResourceManager.GetString("PHB_MergeRight", resourceCulture);
            }
        }
        
        public static string PHB_Mode_ViewAll {
            get {
                return ResourceManager.GetString("PHB_Mode_ViewAll", resourceCulture);
            }
        }
        
        public static string PHB_Mode_ViewCard {
            get {
                return ResourceManager.GetString("PHB_Mode_ViewCard", resourceCulture);
            }
        }
        
        public static string PHB_Mode_ViewGroup {
            get {
                return ResourceManager.GetString("PHB_Mode_ViewGroup", resourceCulture);
            }
        }
        
        public static string PHB_ModifyPHBName {
            get {
                return ResourceManager.GetString("PHB_ModifyPHBName", resourceCulture);
            }
        }
        
        public static string PHB_MORE {
            get {
                return ResourceManager.GetString("PHB_MORE", resourceCulture);
            }
        }
        
        public static string PHB_MoveGroup {
            get {
                return ResourceManager.GetString("PHB_MoveGroup", resourceCulture);
            }
        }
        
        public static string PHB_MoveMembersToDefault {
            get {
                return ResourceManager.GetString("PHB_MoveMembersToDefault", resourceCulture);
            }
        }
        
        public static string PHB_MSG_SHORTCUT_CHANGE {
            get {
                return ResourceManager.GetString("PHB_MSG_SHORTCUT_CHANGE", resourceCulture);
            }
        }
        
        public static string PHB_MSG_SHORTCUT_SAVE {
            get {
                return ResourceManager.GetString("PHB_MSG_SHORTCUT_SAVE", resourceCulture);
            }
        }
        
        public static string PHB_MSG_WMFullSavingFail {
            get {
                return ResourceManager.GetString("PHB_MSG_WMFullSavingFail", resourceCulture);
            }
        }
        
        public static string PHB_MultiGroupLimit {
            get {
                return ResourceManager.GetString("PHB_MultiGroupLimit", resourceCulture);
            }
        }
        
        public static string PHB_MyComputer {
            get {
                return ResourceManager.GetString("PHB_MyComputer", resourceCulture);
            }
        }
        
        public static string PHB_Name {
            get {
                return ResourceManager.GetString("PHB_Name", resourceCulture);
            }
        }
        
        public static string PHB_NamePrefix {
            get {
                return ResourceManager.GetString("PHB_NamePrefix", resourceCulture);
            }
        }
        
        public static string PHB_NameRequired {
            get {
                return ResourceManager.GetString("PHB_NameRequired", resourceCulture);
            }
        }
        
        public static string PHB_NameSuffix {
            get {
                return ResourceManager.GetString("PHB_NameSuffix", resourceCulture);
            }
        }
        
        public static string PHB_NEW {
            get {
                return ResourceManager.GetString("PHB_NEW", resourceCulture);
            }
        }
        
        public static string PHB_NewGroup {
            get {
                return ResourceManager.GetString("PHB_NewGroup", resourceCulture);
            }
        }
        
        public static string PHB_NewPHB {
            get {
                return ResourceManager.GetString("PHB_NewPHB", resourceCulture);
            }
        }
        
        public static string PHB_NewPHBName {
            get {
                return ResourceManager.GetString("PHB_NewPHBName", resourceCulture);
            }
        }
        
        public static string PHB_NewPhonebookFileName {
            get {
                return ResourceManager.GetString("PHB_NewPhonebookFileName", resourceCulture);
            }
        }
        
        public static string PHB_NickName {
            get {
                return ResourceManager.GetString("PHB_NickName", resourceCulture);
            }
        }
        
        public static string PHB_No_Stored_Phonebook {
            get {
                return ResourceManager.GetString("PHB_No_Stored_Phonebook", resourceCulture);
            }
        }
        
        public static string PHB_None {
            get {
                return ResourceManager.GetString("PHB_None", resourceCulture);
            }
        }
        
        public static string PHB_NoticeDuplicateContact {
            get {
                return ResourceManager.GetString("PHB_NoticeDuplicateContact", resourceCulture);
            }
        }
        
        public static string PHB_Off {
            get {
                return ResourceManager.GetString("PHB_Off", resourceCulture);
            }
        }
        
        public static string PHB_OFFICIAL_Position {
            get {
                return ResourceManager.GetString("PHB_OFFICIAL_Position", resourceCulture);
            }
        }
        
        public static string PHB_OFFICIAL_TITLE {
            get {
                return ResourceManager.GetString("PHB_OFFICIAL_TITLE", resourceCulture);
            }
        }
        
        public static string PHB_On {
            get {
                return ResourceManager.GetString("PHB_On", resourceCulture);
            }
        }
        
        public static string PHB_OpenFile_OpenNAddItem {
            get {
                return ResourceManager.GetString("PHB_OpenFile_OpenNAddItem", resourceCulture);
            }
        }
        
        public static string PHB_OpenFIle_OpenSelectedFIle {
            get {
                return ResourceManager.GetString("PHB_OpenFIle_OpenSelectedFIle", resourceCulture);
            }
        }
        
        public static string PHB_OpenFile_OpenVcard {
            get {
                return ResourceManager.GetString("PHB_OpenFile_OpenVcard", resourceCulture);
            }
        }
        
        public static string PHB_OpenFile_SelecteFile {
            get {
                return ResourceManager.GetString("PHB_OpenFile_SelecteFile", resourceCulture);
            }
        }
        
        public static string PHB_OutLook {
            get {
                return ResourceManager.GetString("PHB_OutLook", resourceCulture);
            }
        }
        
        public static string PHB_OutLook_Sync {
            get {
                return ResourceManager.GetString("PHB_OutLook_Sync", resourceCulture);
            }
        }
        
        public static string PHB_OutLookFileName {
            get {
                return ResourceManager.GetString("PHB_OutLookFileName", resourceCulture);
            }
        }
        
        public static string PHB_OutLookLoadEnd {
            get {
                return ResourceManager.GetString("PHB_OutLookLoadEnd", resourceCulture);
            }
        }
        
        public static string PHB_OutlookSync {
            get {
                return ResourceManager.GetString("PHB_OutlookSync", resourceCulture);
            }
        }
        
        public static string PHB_OutlookSync_Field {
            get {
                return ResourceManager.GetString("PHB_OutlookSync_Field", resourceCulture);
            }
        }
        
        public static string PHB_Over_FormerHead {
            get {
                return ResourceManager.GetString("PHB_Over_FormerHead", resourceCulture);
            }
        }
        
        public static string PHB_Over_FormerTail {
            get {
                return ResourceManager.GetString("PHB_Over_FormerTail", resourceCulture);
            }
        }
        
        public static string PHB_OverlapAddr {
            get {
                return ResourceManager.GetString("PHB_OverlapAddr", resourceCulture);
            }
        }
        
        public static string PHB_OverlapAddr_1 {
            get {
                return ResourceManager.GetString("PHB_OverlapAddr_1", resourceCulture);
            }
        }
        
        public static string PHB_OverlapAddr_2 {
            get {
                return ResourceManager.GetString("PHB_OverlapAddr_2", resourceCulture);
            }
        }
        
        public static string PHB_OverlapAddr_3 {
            get {
                return ResourceManager.GetString("PHB_OverlapAddr_3", resourceCulture);
            }
        }
        
        public static string PHB_OVERLAPCONTACTMIDDLE {
            get {
                return ResourceManager.GetString("PHB_OVERLAPCONTACTMIDDLE", resourceCulture);
            }
        }
        
        public static string PHB_OVERLAPCONTACTTITLE {
            get {
                return ResourceManager.GetString("PHB_OVERLAPCONTACTTITLE", resourceCulture);
            }
        }
        
        public static string PHB_OverlapNumberPopupTitle {
            get {
                return ResourceManager.GetString("PHB_OverlapNumberPopupTitle", resourceCulture);
            }
        }
        
        public static string PHB_Override_Contacts {
            get {
                return ResourceManager.GetString("PHB_Override_Contacts", resourceCulture);
            }
        }
        
        public static string PHB_Password {
            get {
                return ResourceManager.GetString("PHB_Password", resourceCulture);
            }
        }
        
        public static string PHB_PasswordSettingChange {
            get {
                return ResourceManager.GetString("PHB_PasswordSettingChange", resourceCulture);
            }
        }
        
        public static string PHB_PasswordSpecString {
            get {
                return ResourceManager.GetString("PHB_PasswordSpecString", resourceCulture);
            }
        }
        
        public static string PHB_PC_OpenFile {
            get {
                return ResourceManager.GetString("PHB_PC_OpenFile", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Account {
            get {
                return ResourceManager.GetString("PHB_PEP_Account", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Addr_Country {
            get {
                return ResourceManager.GetString("PHB_PEP_Addr_Country", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Addr_ExtendedAddress {
            get {
                return ResourceManager.GetString("PHB_PEP_Addr_ExtendedAddress", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Addr_Locality {
            get {
                return ResourceManager.GetString("PHB_PEP_Addr_Locality", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Addr_POBox {
            get {
                return ResourceManager.GetString("PHB_PEP_Addr_POBox", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Addr_Region {
            get {
                return ResourceManager.GetString("PHB_PEP_Addr_Region", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Addr_Street {
            get {
                return ResourceManager.GetString("PHB_PEP_Addr_Street", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Addr_Zip {
            get {
                return ResourceManager.GetString("PHB_PEP_Addr_Zip", resourceCulture);
            }
        }
        
        public static string PHB_PEP_AssistantName {
            get {
                return ResourceManager.GetString("PHB_PEP_AssistantName", resourceCulture);
            }
        }
        
        public static string PHB_PEP_AssistantTelephone {
            get {
                return ResourceManager.GetString("PHB_PEP_AssistantTelephone", resourceCulture);
            }
        }
        
        public static string PHB_PEP_BasicInfo {
            get {
                return ResourceManager.GetString("PHB_PEP_BasicInfo", resourceCulture);
            }
        }
        
        public static string PHB_PEP_BBS {
            get {
                return ResourceManager.GetString("PHB_PEP_BBS", resourceCulture);
            }
        }
        
        public static string PHB_PEP_CamTel {
            get {
                return ResourceManager.GetString("PHB_PEP_CamTel", resourceCulture);
            }
        }
        
        public static string PHB_PEP_CarPhone {
            get {
                return ResourceManager.GetString("PHB_PEP_CarPhone", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Category {
            get {
                return ResourceManager.GetString("PHB_PEP_Category", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Children {
            get {
                return ResourceManager.GetString("PHB_PEP_Children", resourceCulture);
            }
        }
        
        public static string PHB_PEP_CustomerID {
            get {
                return ResourceManager.GetString("PHB_PEP_CustomerID", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Department {
            get {
                return ResourceManager.GetString("PHB_PEP_Department", resourceCulture);
            }
        }
        
        public static string PHB_PEP_DetailedName {
            get {
                return ResourceManager.GetString("PHB_PEP_DetailedName", resourceCulture);
            }
        }
        
        public static string PHB_PEP_DetailInfo {
            get {
                return ResourceManager.GetString("PHB_PEP_DetailInfo", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Domestic {
            get {
                return ResourceManager.GetString("PHB_PEP_Domestic", resourceCulture);
            }
        }
        
        public static string PHB_PEP_DTMF {
            get {
                return ResourceManager.GetString("PHB_PEP_DTMF", resourceCulture);
            }
        }
        
        public static string PHB_PEP_EditCategory {
            get {
                return ResourceManager.GetString("PHB_PEP_EditCategory", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Etc {
            get {
                return ResourceManager.GetString("PHB_PEP_Etc", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Fax {
            get {
                return ResourceManager.GetString("PHB_PEP_Fax", resourceCulture);
            }
        }
        
        public static string PHB_PEP_FILTERERROR_MSG {
            get {
                return ResourceManager.GetString("PHB_PEP_FILTERERROR_MSG", resourceCulture);
            }
        }
        
        public static string PHB_PEP_FirstName {
            get {
                return ResourceManager.GetString("PHB_PEP_FirstName", resourceCulture);
            }
        }
        
        public static string PHB_PEP_GovernmentID {
            get {
                return ResourceManager.GetString("PHB_PEP_GovernmentID", resourceCulture);
            }
        }
        
        public static string PHB_PEP_InsertNewCategory {
            get {
                return ResourceManager.GetString("PHB_PEP_InsertNewCategory", resourceCulture);
            }
        }
        
        public static string PHB_PEP_InternetPhone {
            get {
                return ResourceManager.GetString("PHB_PEP_InternetPhone", resourceCulture);
            }
        }
        
        public static string PHB_PEP_ISDN {
            get {
                return ResourceManager.GetString("PHB_PEP_ISDN", resourceCulture);
            }
        }
        
        public static string PHB_PEP_LastName {
            get {
                return ResourceManager.GetString("PHB_PEP_LastName", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Manager {
            get {
                return ResourceManager.GetString("PHB_PEP_Manager", resourceCulture);
            }
        }
        
        public static string PHB_PEP_MiddleName {
            get {
                return ResourceManager.GetString("PHB_PEP_MiddleName", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Mobile {
            get {
                return ResourceManager.GetString("PHB_PEP_Mobile", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Modem {
            get {
                return ResourceManager.GetString("PHB_PEP_Modem", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Name_Suffix {
            get {
                return ResourceManager.GetString("PHB_PEP_Name_Suffix", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Name_Tile {
            get {
                return ResourceManager.GetString("PHB_PEP_Name_Tile", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Neighbor {
            get {
                return ResourceManager.GetString("PHB_PEP_Neighbor", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Office {
            get {
                return ResourceManager.GetString("PHB_PEP_Office", resourceCulture);
            }
        }
        
        public static string PHB_PEP_OffiecLocation {
            get {
                return ResourceManager.GetString("PHB_PEP_OffiecLocation", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Oversea {
            get {
                return ResourceManager.GetString("PHB_PEP_Oversea", resourceCulture);
            }
        }
        
        public static string PHB_PEP_OwnedHouse {
            get {
                return ResourceManager.GetString("PHB_PEP_OwnedHouse", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Pager {
            get {
                return ResourceManager.GetString("PHB_PEP_Pager", resourceCulture);
            }
        }
        
        public static string PHB_PEP_PCS {
            get {
                return ResourceManager.GetString("PHB_PEP_PCS", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Private {
            get {
                return ResourceManager.GetString("PHB_PEP_Private", resourceCulture);
            }
        }
        
        public static string PHB_PEP_PushToTalk {
            get {
                return ResourceManager.GetString("PHB_PEP_PushToTalk", resourceCulture);
            }
        }
        
        public static string PHB_PEP_RadioTel {
            get {
                return ResourceManager.GetString("PHB_PEP_RadioTel", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Ringtone {
            get {
                return ResourceManager.GetString("PHB_PEP_Ringtone", resourceCulture);
            }
        }
        
        public static string PHB_PEP_SecretGroup {
            get {
                return ResourceManager.GetString("PHB_PEP_SecretGroup", resourceCulture);
            }
        }
        
        public static string PHB_PEP_SelectCountry {
            get {
                return ResourceManager.GetString("PHB_PEP_SelectCountry", resourceCulture);
            }
        }
        
        public static string PHB_PEP_SIP {
            get {
                return ResourceManager.GetString("PHB_PEP_SIP", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Spouse {
            get {
                return ResourceManager.GetString("PHB_PEP_Spouse", resourceCulture);
            }
        }
        
        public static string PHB_PEP_TypeInternet {
            get {
                return ResourceManager.GetString("PHB_PEP_TypeInternet", resourceCulture);
            }
        }
        
        public static string PHB_PEP_VoiceCall {
            get {
                return ResourceManager.GetString("PHB_PEP_VoiceCall", resourceCulture);
            }
        }
        
        public static string PHB_PEP_VoiceMessage {
            get {
                return ResourceManager.GetString("PHB_PEP_VoiceMessage", resourceCulture);
            }
        }
        
        public static string PHB_PEP_Work {
            get {
                return ResourceManager.GetString("PHB_PEP_Work", resourceCulture);
            }
        }
        
        public static string PHB_phonebook_setting {
            get {
                return ResourceManager.GetString("PHB_phonebook_setting", resourceCulture);
            }
        }
        
        public static string PHB_PhoneticFamilyName {
            get {
                return ResourceManager.GetString("PHB_PhoneticFamilyName", resourceCulture);
            }
        }
        
        public static string PHB_PhoneticGivenName {
            get {
                return ResourceManager.GetString("PHB_PhoneticGivenName", resourceCulture);
            }
        }
        
        public static string PHB_PhoneticMiddleName {
            get {
                return ResourceManager.GetString("PHB_PhoneticMiddleName", resourceCulture);
            }
        }
        
        public static string PHB_PhoneTitle {
            get {
                return ResourceManager.GetString("PHB_PhoneTitle", resourceCulture);
            }
        }
        
        public static string PHB_PopupNoSelectedItem {
            get {
                return ResourceManager.GetString("PHB_PopupNoSelectedItem", resourceCulture);
            }
        }
        
        public static string PHB_PostalAddress {
            get {
                return ResourceManager.GetString("PHB_PostalAddress", resourceCulture);
            }
        }
        
        public static string PHB_PREVIEW_RESULT {
            get {
                return ResourceManager.GetString("PHB_PREVIEW_RESULT", resourceCulture);
            }
        }
        
        public static string PHB_PrintPhonebook {
            get {
                return ResourceManager.GetString("PHB_PrintPhonebook", resourceCulture);
            }
        }
        
        public static string PHB_PrintPhonebook_TT1 {
            get {
                return ResourceManager.GetString("PHB_PrintPhonebook_TT1", resourceCulture);
            }
        }
        
        public static string PHB_PrintPhonebook_TT2 {
            get {
                return ResourceManager.GetString("PHB_PrintPhonebook_TT2", resourceCulture);
            }
        }
        
        public static string PHB_Profile {
            get {
                return ResourceManager.GetString("PHB_Profile", resourceCulture);
            }
        }
        
        public static string PHB_READING_NAME {
            get {
                return ResourceManager.GetString("PHB_READING_NAME", resourceCulture);
            }
        }
        
        public static string PHB_RegisterCategory {
            get {
                return ResourceManager.GetString("PHB_RegisterCategory", resourceCulture);
            }
        }
    }
}
