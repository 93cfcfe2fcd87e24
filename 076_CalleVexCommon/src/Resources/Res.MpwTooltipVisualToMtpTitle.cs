namespace CalleVex.Common.Resources {
    /// <summary>
    ///   지역화된 문자열 등을 찾기 위한 强类型 리소스 클래스입니다.
    /// </summary>
    // 이 클래스는 StronglyTypedResourceBuilder에 의해 
    // ResGen 또는 Visual Studio와 같은 도구를 통해 자동으로 생성되었습니다.
    // 멤버를 추가하거나 제거하려면 .ResX 파일을 편집한 다음 /str 옵션을 사용하여 
    // ResGen을 다시 실행하거나 VS 프로젝트를 다시 빌드하십시오.
    public partial class Res {
        
        public static string MPW_Tooltip_VisualEqualizer {
            get {
                return ResourceManager.GetString("MPW_Tooltip_VisualEqualizer", resourceCulture);
            }
        }
        
        public static string MPW_Tooltip_VisualEqualizer1 {
            get {
                return ResourceManager.GetString("MPW_Tooltip_VisualEqualizer1", resourceCulture);
            }
        }
        
        public static string MPW_Tooltip_VolumeSet {
            get {
                return ResourceManager.GetString("MPW_Tooltip_VolumeSet", resourceCulture);
            }
        }
        
        public static string MPW_Tooltip_VolumeSet1 {
            get {
                return ResourceManager.GetString("MPW_Tooltip_VolumeSet1", resourceCulture);
            }
        }
        
        public static string MSG_UpdaetList_Check2 {
            get {
                return ResourceManager.GetString("MSG_UpdaetList_Check2", resourceCulture);
            }
        }
        
        public static string MST_AddWidget {
            get {
                return ResourceManager.GetString("MST_AddWidget", resourceCulture);
            }
        }
        
        public static string MST_Already_update {
            get {
                return ResourceManager.GetString("MST_Already_update", resourceCulture);
            }
        }
        
        public static string MST_Always {
            get {
                return ResourceManager.GetString("MST_Always", resourceCulture);
            }
        }
        
        public static string MST_DeviceSearch {
            get {
                return ResourceManager.GetString("MST_DeviceSearch", resourceCulture);
            }
        }
        
        public static string MST_DeviceTransfer {
            get {
                return ResourceManager.GetString("MST_DeviceTransfer", resourceCulture);
            }
        }
        
        public static string MST_Dialog_FiemwareUpdarte {
            get {
                return ResourceManager.GetString("MST_Dialog_FiemwareUpdarte", resourceCulture);
            }
        }
        
        public static string MST_Drop_Content_Here_and_Make_Quick_List {
            get {
                return ResourceManager.GetString("MST_Drop_Content_Here_and_Make_Quick_List", resourceCulture);
            }
        }
        
        public static string MST_EasyGuide {
            get {
                return ResourceManager.GetString("MST_EasyGuide", resourceCulture);
            }
        }
        
        public static string MST_EasyGuide_ui_chkDelete {
            get {
                return ResourceManager.GetString("MST_EasyGuide_ui_chkDelete", resourceCulture);
            }
        }
        
        public static string MST_EasyGuide_ui_ContentsText11 {
            get {
                return ResourceManager.GetString("MST_EasyGuide_ui_ContentsText11", resourceCulture);
            }
        }
        
        public static string MST_EasyGuide_ui_ContentsText12 {
            get {
                return ResourceManager.GetString("MST_EasyGuide_ui_ContentsText12", resourceCulture);
            }
        }
        
        public static string MST_EasyGuide_ui_tbkTitle1 {
            get {
                return ResourceManager.GetString("MST_EasyGuide_ui_tbkTitle1", resourceCulture);
            }
        }
        
        public static string MST_EasyGuide_ui_tbkTitle2 {
            get {
                return ResourceManager.GetString("MST_EasyGuide_ui_tbkTitle2", resourceCulture);
            }
        }
        
        public static string MST_EasyGuide_ui_title1 {
            get {
                return ResourceManager.GetString("MST_EasyGuide_ui_title1", resourceCulture);
            }
        }
        
        public static string MST_EasyGuide_ui_title2 {
            get {
                return ResourceManager.GetString("MST_EasyGuide_ui_title2", resourceCulture);
            }
        }
        
        public static string MST_EasyGuide_ui_title5 {
            get {
                return ResourceManager.GetString("MST_EasyGuide_ui_title5", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_filename {
            get {
                return ResourceManager.GetString("MST_EasyStart_filename", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_messageboxText {
            get {
                return ResourceManager.GetString("MST_EasyStart_messageboxText", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_rdoText1 {
            get {
                return ResourceManager.GetString("MST_EasyStart_rdoText1", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_save {
            get {
                return ResourceManager.GetString("MST_EasyStart_save", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_SyncCancel {
            get {
                return ResourceManager.GetString("MST_EasyStart_SyncCancel", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_tbk1 {
            get {
                return ResourceManager.GetString("MST_EasyStart_tbk1", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_tbk2 {
            get {
                return ResourceManager.GetString("MST_EasyStart_tbk2", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_tbk3 {
            get {
                return ResourceManager.GetString("MST_EasyStart_tbk3", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_tbk4 {
            get {
                return ResourceManager.GetString("MST_EasyStart_tbk4", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_tbk5 {
            get {
                return ResourceManager.GetString("MST_EasyStart_tbk5", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_tbk6 {
            get {
                return ResourceManager.GetString("MST_EasyStart_tbk6", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_ui_txDesc {
            get {
                return ResourceManager.GetString("MST_EasyStart_ui_txDesc", resourceCulture);
            }
        }
        
        public static string MST_EasyStart_ui_txOperation {
            get {
                return ResourceManager.GetString("MST_EasyStart_ui_txOperation", resourceCulture);
            }
        }
        
        public static string MST_guide_chbtext {
            get {
                return ResourceManager.GetString("MST_guide_chbtext", resourceCulture);
            }
        }
        
        public static string MST_guide_menu1 {
            get {
                return ResourceManager.GetString("MST_guide_menu1", resourceCulture);
            }
        }
        
        public static string MST_guide_menu2 {
            get {
                return ResourceManager.GetString("MST_guide_menu2", resourceCulture);
            }
        }
        
        public static string MST_guide_menu3 {
            get {
                return ResourceManager.GetString("MST_guide_menu3", resourceCulture);
            }
        }
        
        public static string MST_guide_menu4 {
            get {
                return ResourceManager.GetString("MST_guide_menu4", resourceCulture);
            }
        }
        
        public static string MST_guide_menu5 {
            get {
                return ResourceManager.GetString("MST_guide_menu5", resourceCulture);
            }
        }
        
        public static string MST_guide_tbk1_1 {
            get {
                return ResourceManager.GetString("MST_guide_tbk1_1", resourceCulture);
            }
        }
        
        public static string MST_guide_tbk1_2 {
            get {
                return ResourceManager.GetString("MST_guide_tbk1_2", resourceCulture);
            }
        }
        
        public static string MST_guide_tbk1_3 {
            get {
                return ResourceManager.GetString("MST_guide_tbk1_3", resourceCulture);
            }
        }
        
        public static string MST_guide_tbk2 {
            get {
                return ResourceManager.GetString("MST_guide_tbk2", resourceCulture);
            }
        }
        
        public static string MST_guide_tbk3 {
            get {
                return ResourceManager.GetString("MST_guide_tbk3", resourceCulture);
            }
        }
        
        public static string MST_guide_tbk4 {
            get {
                return ResourceManager.GetString("MST_guide_tbk4", resourceCulture);
            }
        }
        
        public static string MST_guide_tbk5 {
            get {
                return ResourceManager.GetString("MST_guide_tbk5", resourceCulture);
            }
        }
        
        public static string MST_guide_tbktext {
            get {
                return ResourceManager.GetString("MST_guide_tbktext", resourceCulture);
            }
        }
        
        public static string MST_guide_tbkTitle1_1 {
            get {
                return ResourceManager.GetString("MST_guide_tbkTitle1_1", resourceCulture);
            }
        }
        
        public static string MST_guide_tbkTitle1_2 {
            get {
                return ResourceManager.GetString("MST_guide_tbkTitle1_2", resourceCulture);
            }
        }
        
        public static string MST_guide_tbkTitle1_3 {
            get {
                return ResourceManager.GetString("MST_guide_tbkTitle1_3", resourceCulture);
            }
        }
        
        public static string MST_KiesUseGuide {
            get {
                return ResourceManager.GetString("MST_KiesUseGuide", resourceCulture);
            }
        }
        
        public static string MST_lastest_version {
            get {
                return ResourceManager.GetString("MST_lastest_version", resourceCulture);
            }
        }
        
        public static string MST_Latest_Update_Confirm {
            get {
                return ResourceManager.GetString("MST_Latest_Update_Confirm", resourceCulture);
            }
        }
        
        public static string MST_Latest_Update_Internet_Check {
            get {
                return ResourceManager.GetString("MST_Latest_Update_Internet_Check", resourceCulture);
            }
        }
        
        public static string MST_Latest_Update_List_Confonfirm {
            get {
                return ResourceManager.GetString("MST_Latest_Update_List_Confonfirm", resourceCulture);
            }
        }
        
        public static string MST_MS_Close {
            get {
                return ResourceManager.GetString("MST_MS_Close", resourceCulture);
            }
        }
        
        public static string MST_MyComputer {
            get {
                return ResourceManager.GetString("MST_MyComputer", resourceCulture);
            }
        }
        
        public static string MST_PI_Copyright {
            get {
                return ResourceManager.GetString("MST_PI_Copyright", resourceCulture);
            }
        }
        
        public static string MST_Print_Tooltip {
            get {
                return ResourceManager.GetString("MST_Print_Tooltip", resourceCulture);
            }
        }
        
        public static string MST_Print_Tooltip_2page {
            get {
                return ResourceManager.GetString("MST_Print_Tooltip_2page", resourceCulture);
            }
        }
        
        public static string MST_Print_Tooltip_next {
            get {
                return ResourceManager.GetString("MST_Print_Tooltip_next", resourceCulture);
            }
        }
        
        public static string MST_Print_Tooltip_page {
            get {
                return ResourceManager.GetString("MST_Print_Tooltip_page", resourceCulture);
            }
        }
        
        public static string MST_Print_Tooltip_scroll {
            get {
                return ResourceManager.GetString("MST_Print_Tooltip_scroll", resourceCulture);
            }
        }
        
        public static string MST_ToWeb {
            get {
                return ResourceManager.GetString("MST_ToWeb", resourceCulture);
            }
        }
        
        public static string MST_Update_Cancel {
            get {
                return ResourceManager.GetString("MST_Update_Cancel", resourceCulture);
            }
        }
        
        public static string MST_Update_Cancel2 {
            get {
                return ResourceManager.GetString("MST_Update_Cancel2", resourceCulture);
            }
        }
        
        public static string MST_update_confirm {
            get {
                return ResourceManager.GetString("MST_update_confirm", resourceCulture);
            }
        }
        
        public static string MST_UpdateAfterUsed {
            get {
                return ResourceManager.GetString("MST_UpdateAfterUsed", resourceCulture);
            }
        }
        
        public static string MST_UpdateAuto {
            get {
                return ResourceManager.GetString("MST_UpdateAuto", resourceCulture);
            }
        }
        
        public static string MST_UpdateDelay15Day {
            get {
                return ResourceManager.GetString("MST_UpdateDelay15Day", resourceCulture);
            }
        }
        
        public static string MST_UpdateDelay1Day {
            get {
                return ResourceManager.GetString("MST_UpdateDelay1Day", resourceCulture);
            }
        }
        
        public static string MST_UpdateDelay3Day {
            get {
                return ResourceManager.GetString("MST_UpdateDelay3Day", resourceCulture);
            }
        }
        
        public static string MST_UpdateDelay7Day {
            get {
                return ResourceManager.GetString("MST_UpdateDelay7Day", resourceCulture);
            }
        }
        
        public static string MST_UpdateDelayMonth {
            get {
                return ResourceManager.GetString("MST_UpdateDelayMonth", resourceCulture);
            }
        }
        
        public static string MST_UpdateList_Check {
            get {
                return ResourceManager.GetString("MST_UpdateList_Check", resourceCulture);
            }
        }
        
        public static string MST_UpdateRestartExec {
            get {
                return ResourceManager.GetString("MST_UpdateRestartExec", resourceCulture);
            }
        }
        
        public static string MST_Work_Close {
            get {
                return ResourceManager.GetString("MST_Work_Close", resourceCulture);
            }
        }
        
        public static string MSW_AddFile_MMS {
            get {
                return ResourceManager.GetString("MSW_AddFile_MMS", resourceCulture);
            }
        }
        
        public static string MSW_AddFile_MMS_TT1 {
            get {
                return ResourceManager.GetString("MSW_AddFile_MMS_TT1", resourceCulture);
            }
        }
        
        public static string MSW_AddFile_MMS_TT2 {
            get {
                return ResourceManager.GetString("MSW_AddFile_MMS_TT2", resourceCulture);
            }
        }
        
        public static string MSW_AddFile_SMS {
            get {
                return ResourceManager.GetString("MSW_AddFile_SMS", resourceCulture);
            }
        }
        
        public static string MSW_AddFile_SMS_TT1 {
            get {
                return ResourceManager.GetString("MSW_AddFile_SMS_TT1", resourceCulture);
            }
        }
        
        public static string MSW_AddFile_SMS_TT2 {
            get {
                return ResourceManager.GetString("MSW_AddFile_SMS_TT2", resourceCulture);
            }
        }
        
        public static string MSW_AddImage_MMS {
            get {
                return ResourceManager.GetString("MSW_AddImage_MMS", resourceCulture);
            }
        }
        
        public static string MSW_AddImage_MMS_TT1 {
            get {
                return ResourceManager.GetString("MSW_AddImage_MMS_TT1", resourceCulture);
            }
        }
        
        public static string MSW_AddImage_MMS_TT2 {
            get {
                return ResourceManager.GetString("MSW_AddImage_MMS_TT2", resourceCulture);
            }
        }
        
        public static string MSW_AddImage_SMS {
            get {
                return ResourceManager.GetString("MSW_AddImage_SMS", resourceCulture);
            }
        }
        
        public static string MSW_AddImage_SMS_TT1 {
            get {
                return ResourceManager.GetString("MSW_AddImage_SMS_TT1", resourceCulture);
            }
        }
        
        public static string MSW_AddImage_SMS_TT2 {
            get {
                return ResourceManager.GetString("MSW_AddImage_SMS_TT2", resourceCulture);
            }
        }
        
        public static string MSW_AddImoticon {
            get {
                return ResourceManager.GetString("MSW_AddImoticon", resourceCulture);
            }
        }
        
        public static string MSW_AddImoticon_TT1 {
            get {
                return ResourceManager.GetString("MSW_AddImoticon_TT1", resourceCulture);
            }
        }
        
        public static string MSW_AttachedFiles {
            get {
                return ResourceManager.GetString("MSW_AttachedFiles", resourceCulture);
            }
        }
        
        public static string MSW_CompleteTransfer {
            get {
                return ResourceManager.GetString("MSW_CompleteTransfer", resourceCulture);
            }
        }
        
        public static string MSW_CompleteTransfer_TT1 {
            get {
                return ResourceManager.GetString("MSW_CompleteTransfer_TT1", resourceCulture);
            }
        }
        
        public static string MSW_CompleteTransfer_TT2 {
            get {
                return ResourceManager.GetString("MSW_CompleteTransfer_TT2", resourceCulture);
            }
        }
        
        public static string MSW_ContentsArea_ProgressBar {
            get {
                return ResourceManager.GetString("MSW_ContentsArea_ProgressBar", resourceCulture);
            }
        }
        
        public static string MSW_CTM_AddPage {
            get {
                return ResourceManager.GetString("MSW_CTM_AddPage", resourceCulture);
            }
        }
        
        public static string MSW_CTM_AddPage_TT1 {
            get {
                return ResourceManager.GetString("MSW_CTM_AddPage_TT1", resourceCulture);
            }
        }
        
        public static string MSW_CTM_AddPage_TT2 {
            get {
                return ResourceManager.GetString("MSW_CTM_AddPage_TT2", resourceCulture);
            }
        }
        
        public static string MSW_CTM_AttachImage {
            get {
                return ResourceManager.GetString("MSW_CTM_AttachImage", resourceCulture);
            }
        }
        
        public static string MSW_CTM_AttachSound {
            get {
                return ResourceManager.GetString("MSW_CTM_AttachSound", resourceCulture);
            }
        }
        
        public static string MSW_CTM_AttachVideo {
            get {
                return ResourceManager.GetString("MSW_CTM_AttachVideo", resourceCulture);
            }
        }
        
        public static string MSW_CTM_DeletePage {
            get {
                return ResourceManager.GetString("MSW_CTM_DeletePage", resourceCulture);
            }
        }
        
        public static string MSW_CTM_DeletePage_TT1 {
            get {
                return ResourceManager.GetString("MSW_CTM_DeletePage_TT1", resourceCulture);
            }
        }
        
        public static string MSW_CTM_Help {
            get {
                return ResourceManager.GetString("MSW_CTM_Help", resourceCulture);
            }
        }
        
        public static string MSW_CTM_Version {
            get {
                return ResourceManager.GetString("MSW_CTM_Version", resourceCulture);
            }
        }
        
        public static string MSW_FileNavigation {
            get {
                return ResourceManager.GetString("MSW_FileNavigation", resourceCulture);
            }
        }
        
        public static string MSW_FileNavigation_TT1 {
            get {
                return ResourceManager.GetString("MSW_FileNavigation_TT1", resourceCulture);
            }
        }
        
        public static string MSW_ImportingPhonebook {
            get {
                return ResourceManager.GetString("MSW_ImportingPhonebook", resourceCulture);
            }
        }
        
        public static string MSW_InitialProcess_Guide_Alarm {
            get {
                return ResourceManager.GetString("MSW_InitialProcess_Guide_Alarm", resourceCulture);
            }
        }
        
        public static string MSW_InitialProcess_Guide_Cable {
            get {
                return ResourceManager.GetString("MSW_InitialProcess_Guide_Cable", resourceCulture);
            }
        }
        
        public static string MSW_InitialProcess_Guide2 {
            get {
                return ResourceManager.GetString("MSW_InitialProcess_Guide2", resourceCulture);
            }
        }
        
        public static string MSW_MainDescription {
            get {
                return ResourceManager.GetString("MSW_MainDescription", resourceCulture);
            }
        }
        
        public static string MSW_MainTitle {
            get {
                return ResourceManager.GetString("MSW_MainTitle", resourceCulture);
            }
        }
        
        public static string MSW_MessagePreview {
            get {
                return ResourceManager.GetString("MSW_MessagePreview", resourceCulture);
            }
        }
        
        public static string MSW_MSG_AddFailFileConflict {
            get {
                return ResourceManager.GetString("MSW_MSG_AddFailFileConflict", resourceCulture);
            }
        }
        
        public static string MSW_MSG_AddFailFileNotExist {
            get {
                return ResourceManager.GetString("MSW_MSG_AddFailFileNotExist", resourceCulture);
            }
        }
        
        public static string MSW_MSG_AddFailNotSupport {
            get {
                return ResourceManager.GetString("MSW_MSG_AddFailNotSupport", resourceCulture);
            }
        }
        
        public static string MSW_MSG_AddFailOverFlow {
            get {
                return ResourceManager.GetString("MSW_MSG_AddFailOverFlow", resourceCulture);
            }
        }
        
        public static string MSW_MSG_MessageSending {
            get {
                return ResourceManager.GetString("MSW_MSG_MessageSending", resourceCulture);
            }
        }
        
        public static string MSW_MSG_MessggeSendingCount {
            get {
                return ResourceManager.GetString("MSW_MSG_MessggeSendingCount", resourceCulture);
            }
        }
        
        public static string MSW_MSG_NotSave {
            get {
                return ResourceManager.GetString("MSW_MSG_NotSave", resourceCulture);
            }
        }
        
        public static string MSW_MSG_NotSaveSend {
            get {
                return ResourceManager.GetString("MSW_MSG_NotSaveSend", resourceCulture);
            }
        }
        
        public static string MSW_MSG_NotSend {
            get {
                return ResourceManager.GetString("MSW_MSG_NotSend", resourceCulture);
            }
        }
        
        public static string MSW_MSG_SaveFail {
            get {
                return ResourceManager.GetString("MSW_MSG_SaveFail", resourceCulture);
            }
        }
        
        public static string MSW_MSG_SendFail {
            get {
                return ResourceManager.GetString("MSW_MSG_SendFail", resourceCulture);
            }
        }
        
        public static string MSW_Name {
            get {
                return ResourceManager.GetString("MSW_Name", resourceCulture);
            }
        }
        
        public static string MSW_PhoneNumber {
            get {
                return ResourceManager.GetString("MSW_PhoneNumber", resourceCulture);
            }
        }
        
        public static string MSW_Recipient {
            get {
                return ResourceManager.GetString("MSW_Recipient", resourceCulture);
            }
        }
        
        public static string MSW_Send {
            get {
                return ResourceManager.GetString("MSW_Send", resourceCulture);
            }
        }
        
        public static string MSW_Send_TT1 {
            get {
                return ResourceManager.GetString("MSW_Send_TT1", resourceCulture);
            }
        }
        
        public static string MSW_Send_TT2 {
            get {
                return ResourceManager.GetString("MSW_Send_TT2", resourceCulture);
            }
        }
        
        public static string MSW_Send1 {
            get {
                return ResourceManager.GetString("MSW_Send1", resourceCulture);
            }
        }
        
        public static string MSW_SetTimer {
            get {
                return ResourceManager.GetString("MSW_SetTimer", resourceCulture);
            }
        }
        
        public static string MSW_SetTimer_TT1 {
            get {
                return ResourceManager.GetString("MSW_SetTimer_TT1", resourceCulture);
            }
        }
        
        public static string MSW_StopSend {
            get {
                return ResourceManager.GetString("MSW_StopSend", resourceCulture);
            }
        }
        
        public static string MSW_StoreMessage {
            get {
                return ResourceManager.GetString("MSW_StoreMessage", resourceCulture);
            }
        }
        
        public static string MSW_StoreMessage_TT1 {
            get {
                return ResourceManager.GetString("MSW_StoreMessage_TT1", resourceCulture);
            }
        }
        
        public static string MSW_StoreMessage_TT2 {
            get {
                return ResourceManager.GetString("MSW_StoreMessage_TT2", resourceCulture);
            }
        }
        
        public static string MSW_TIP_AddFile {
            get {
                return ResourceManager.GetString("MSW_TIP_AddFile", resourceCulture);
            }
        }
        
        public static string MSW_TIP_BGColor {
            get {
                return ResourceManager.GetString("MSW_TIP_BGColor", resourceCulture);
            }
        }
        
        public static string MSW_TIP_Bold {
            get {
                return ResourceManager.GetString("MSW_TIP_Bold", resourceCulture);
            }
        }
        
        public static string MSW_TIP_Centerline {
            get {
                return ResourceManager.GetString("MSW_TIP_Centerline", resourceCulture);
            }
        }
        
        public static string MSW_TIP_Emoticon {
            get {
                return ResourceManager.GetString("MSW_TIP_Emoticon", resourceCulture);
            }
        }
        
        public static string MSW_TIP_Emoticon1 {
            get {
                return ResourceManager.GetString("MSW_TIP_Emoticon1", resourceCulture);
            }
        }
        
        public static string MSW_TIP_Escape {
            get {
                return ResourceManager.GetString("MSW_TIP_Escape", resourceCulture);
            }
        }
        
        public static string MSW_TIP_InsertFile {
            get {
                return ResourceManager.GetString("MSW_TIP_InsertFile", resourceCulture);
            }
        }
        
        public static string MSW_TIP_Italic {
            get {
                return ResourceManager.GetString("MSW_TIP_Italic", resourceCulture);
            }
        }
        
        public static string MSW_TIP_Preview {
            get {
                return ResourceManager.GetString("MSW_TIP_Preview", resourceCulture);
            }
        }
        
        public static string MSW_TIP_Preview_TT1 {
            get {
                return ResourceManager.GetString("MSW_TIP_Preview_TT1", resourceCulture);
            }
        }
        
        public static string MSW_TIP_Preview_TT2 {
            get {
                return ResourceManager.GetString("MSW_TIP_Preview_TT2", resourceCulture);
            }
        }
        
        public static string MSW_TIP_SaveDraft {
            get {
                return ResourceManager.GetString("MSW_TIP_SaveDraft", resourceCulture);
            }
        }
        
        public static string MSW_TIP_Send {
            get {
                return ResourceManager.GetString("MSW_TIP_Send", resourceCulture);
            }
        }
        
        public static string MSW_TIP_SendMessage {
            get {
                return ResourceManager.GetString("MSW_TIP_SendMessage", resourceCulture);
            }
        }
        
        public static string MSW_TIP_TextColor {
            get {
                return ResourceManager.GetString("MSW_TIP_TextColor", resourceCulture);
            }
        }
        
        public static string MSW_TIP_Underline {
            get {
                return ResourceManager.GetString("MSW_TIP_Underline", resourceCulture);
            }
        }
        
        public static string MSW_TIP_ViewAttachFile {
            get {
                return ResourceManager.GetString("MSW_TIP_ViewAttachFile", resourceCulture);
            }
        }
        
        public static string MSW_TotalCapacity {
            get {
                return ResourceManager.GetString("MSW_TotalCapacity", resourceCulture);
            }
        }
        
        public static string MSW_ViewTempMessage {
            get {
                return ResourceManager.GetString("MSW_ViewTempMessage", resourceCulture);
            }
        }
        
        public static string MSW_ViewTempMessage_TT1 {
            get {
                return ResourceManager.GetString("MSW_ViewTempMessage_TT1", resourceCulture);
            }
        }
        
        public static string MSW_ViewTempMessage_TT2 {
            get {
                return ResourceManager.GetString("MSW_ViewTempMessage_TT2", resourceCulture);
            }
        }
        
        public static string MTP_AutoSync {
            get {
                return ResourceManager.GetString("MTP_AutoSync", resourceCulture);
            }
        }
        
        public static string MTP_AutoSync_Desc {
            get {
                return ResourceManager.GetString("MTP_AutoSync_Desc", resourceCulture);
            }
        }
        
        public static string MTP_Btn_Sync {
            get {
                return ResourceManager.GetString("MTP_Btn_Sync", resourceCulture);
            }
        }
        
        public static string MTP_Btn_SyncOpen {
            get {
                return ResourceManager.GetString("MTP_Btn_SyncOpen", resourceCulture);
            }
        }
        
        public static string MTP_ChangedItems {
            get {
                return ResourceManager.GetString("MTP_ChangedItems", resourceCulture);
            }
        }
        
        public static string MTP_Init_1 {
            get {
                return ResourceManager.GetString("MTP_Init_1", resourceCulture);
            }
        }
        
        public static string MTP_Init_2 {
            get {
                return ResourceManager.GetString("MTP_Init_2", resourceCulture);
            }
        }
        
        public static string MTP_Init_ChangedTag {
            get {
                return ResourceManager.GetString("MTP_Init_ChangedTag", resourceCulture);
            }
        }
        
        public static string MTP_Init_NewMusic {
            get {
                return ResourceManager.GetString("MTP_Init_NewMusic", resourceCulture);
            }
        }
        
        public static string MTP_Init_NewPhoto {
            get {
                return ResourceManager.GetString("MTP_Init_NewPhoto", resourceCulture);
            }
        }
        
        public static string MTP_Message1 {
            get {
                return ResourceManager.GetString("MTP_Message1", resourceCulture);
            }
        }
        
        public static string MTP_Message10 {
            get {
                return ResourceManager.GetString("MTP_Message10", resourceCulture);
            }
        }
        
        public static string MTP_Message11 {
            get {
                return ResourceManager.GetString("MTP_Message11", resourceCulture);
            }
        }
        
        public static string MTP_Message2 {
            get {
                return ResourceManager.GetString("MTP_Message2", resourceCulture);
            }
        }
        
        public static string MTP_Message3 {
            get {
                return ResourceManager.GetString("MTP_Message3", resourceCulture);
            }
        }
        
        public static string MTP_Message4 {
            get {
                return ResourceManager.GetString("MTP_Message4", resourceCulture);
            }
        }
        
        public static string MTP_Message5 {
            get {
                return ResourceManager.GetString("MTP_Message5", resourceCulture);
            }
        }
        
        public static string MTP_Message6 {
            get {
                return ResourceManager.GetString("MTP_Message6", resourceCulture);
            }
        }
        
        public static string MTP_Message7 {
            get {
                return ResourceManager.GetString("MTP_Message7", resourceCulture);
            }
        }
        
        public static string MTP_Message8 {
            get {
                return ResourceManager.GetString("MTP_Message8", resourceCulture);
            }
        }
        
        public static string MTP_Message9 {
            get {
                return ResourceManager.GetString("MTP_Message9", resourceCulture);
            }
        }
        
        public static string MTP_MusicSync {
            get {
                return ResourceManager.GetString("MTP_MusicSync", resourceCulture);
            }
        }
        
        public static string MTP_MusicSync_AllMusic {
            get {
                return ResourceManager.GetString("MTP_MusicSync_AllMusic", resourceCulture);
            }
        }
        
        public static string MTP_MusicSync_Desc1 {
            get {
                return ResourceManager.GetString("MTP_MusicSync_Desc1", resourceCulture);
            }
        }
        
        public static string MTP_MusicSync_Desc2 {
            get {
                return ResourceManager.GetString("MTP_MusicSync_Desc2", resourceCulture);
            }
        }
        
        public static string MTP_MusicSync_Item1 {
            get {
                return ResourceManager.GetString("MTP_MusicSync_Item1", resourceCulture);
            }
        }
        
        public static string MTP_MusicSync_Item2 {
            get {
                return ResourceManager.GetString("MTP_MusicSync_Item2", resourceCulture);
            }
        }
        
        public static string MTP_MusicSync_Item3 {
            get {
                return ResourceManager.GetString("MTP_MusicSync_Item3", resourceCulture);
            }
        }
        
        public static string MTP_MusicSync_Item4 {
            get {
                return ResourceManager.GetString("MTP_MusicSync_Item4", resourceCulture);
            }
        }
        
        public static string MTP_MusicSync_Item5 {
            get {
                return ResourceManager.GetString("MTP_MusicSync_Item5", resourceCulture);
            }
        }
        
        public static string MTP_MusicSync_SelectedMusic {
            get {
                return ResourceManager.GetString("MTP_MusicSync_SelectedMusic", resourceCulture);
            }
        }
        
        public static string MTP_PhotoSync {
            get {
                return ResourceManager.GetString("MTP_PhotoSync", resourceCulture);
            }
        }
        
        public static string MTP_PhotoSync_Desc1 {
            get {
                return ResourceManager.GetString("MTP_PhotoSync_Desc1", resourceCulture);
            }
        }
        
        public static string MTP_PhotoSync_Desc2 {
            get {
                return ResourceManager.GetString("MTP_PhotoSync_Desc2", resourceCulture);
            }
        }
        
        public static string MTP_SyncComplete {
            get {
                return ResourceManager.GetString("MTP_SyncComplete", resourceCulture);
            }
        }
        
        public static string MTP_SyncComplete_ContentsManager {
            get {
                return ResourceManager.GetString("MTP_SyncComplete_ContentsManager", resourceCulture);
            }
        }
        
        public static string MTP_SyncComplete_Desc {
            get {
                return ResourceManager.GetString("MTP_SyncComplete_Desc", resourceCulture);
            }
        }
        
        public static string MTP_SyncProgress {
            get {
                return ResourceManager.GetString("MTP_SyncProgress", resourceCulture);
            }
        }
        
        public static string MTP_SyncProgress_Desc1 {
            get {
                return ResourceManager.GetString("MTP_SyncProgress_Desc1", resourceCulture);
            }
        }
        
        public static string MTP_SyncProgress_Desc2 {
            get {
                return ResourceManager.GetString("MTP_SyncProgress_Desc2", resourceCulture);
            }
        }
        
        public static string MTP_SyncProgress_Save {
            get {
                return ResourceManager.GetString("MTP_SyncProgress_Save", resourceCulture);
            }
        }
        
        public static string MTP_SyncProgress_SaveComplete {
            get {
                return ResourceManager.GetString("MTP_SyncProgress_SaveComplete", resourceCulture);
            }
        }
        
        public static string MTP_SyncProgress_Sync {
            get {
                return ResourceManager.GetString("MTP_SyncProgress_Sync", resourceCulture);
            }
        }
        
        public static string MTP_SyncProgress_SyncComplete {
            get {
                return ResourceManager.GetString("MTP_SyncProgress_SyncComplete", resourceCulture);
            }
        }
        
        public static string MTP_Title {
            get {
                return ResourceManager.GetString("MTP_Title", resourceCulture);
            }
        }
    }
}
