namespace CalleVex.Common.Resources {
    public partial class Res {
        
        public static string TAB_Time9 {
            get {
                return ResourceManager.GetString("TAB_Time9", resourceCulture);
            }
        }
        
        public static string TAB_TimeSettingTitle {
            get {
                return ResourceManager.GetString("TAB_TimeSettingTitle", resourceCulture);
            }
        }
        
        public static string TAB_TIP_Menu {
            get {
                return ResourceManager.GetString("TAB_TIP_Menu", resourceCulture);
            }
        }
        
        public static string TAB_TIP_Send_SMS {
            get {
                return ResourceManager.GetString("TAB_TIP_Send_SMS", resourceCulture);
            }
        }
        
        public static string TAB_TIP_Time_Setting {
            get {
                return ResourceManager.GetString("TAB_TIP_Time_Setting", resourceCulture);
            }
        }
        
        public static string TAB_TT_Add1 {
            get {
                return ResourceManager.GetString("TAB_TT_Add1", resourceCulture);
            }
        }
        
        public static string TAB_TT_Add2 {
            get {
                return ResourceManager.GetString("TAB_TT_Add2", resourceCulture);
            }
        }
        
        public static string TAB_TT_Add3 {
            get {
                return ResourceManager.GetString("TAB_TT_Add3", resourceCulture);
            }
        }
        
        public static string TAB_TT_Color {
            get {
                return ResourceManager.GetString("TAB_TT_Color", resourceCulture);
            }
        }
        
        public static string TAB_TT_Delete1 {
            get {
                return ResourceManager.GetString("TAB_TT_Delete1", resourceCulture);
            }
        }
        
        public static string TAB_TT_Delete2 {
            get {
                return ResourceManager.GetString("TAB_TT_Delete2", resourceCulture);
            }
        }
        
        public static string TAB_TT_NewFile1 {
            get {
                return ResourceManager.GetString("TAB_TT_NewFile1", resourceCulture);
            }
        }
        
        public static string TAB_TT_NewFile2 {
            get {
                return ResourceManager.GetString("TAB_TT_NewFile2", resourceCulture);
            }
        }
        
        public static string TAB_TT_NewFile3 {
            get {
                return ResourceManager.GetString("TAB_TT_NewFile3", resourceCulture);
            }
        }
        
        public static string TAB_TT_OpenFile1 {
            get {
                return ResourceManager.GetString("TAB_TT_OpenFile1", resourceCulture);
            }
        }
        
        public static string TAB_TT_OpenFile2 {
            get {
                return ResourceManager.GetString("TAB_TT_OpenFile2", resourceCulture);
            }
        }
        
        public static string TAB_TT_Print1 {
            get {
                return ResourceManager.GetString("TAB_TT_Print1", resourceCulture);
            }
        }
        
        public static string TAB_TT_Print2 {
            get {
                return ResourceManager.GetString("TAB_TT_Print2", resourceCulture);
            }
        }
        
        public static string TAB_TT_Print3 {
            get {
                return ResourceManager.GetString("TAB_TT_Print3", resourceCulture);
            }
        }
        
        public static string TAB_TT_SaveToDevice1 {
            get {
                return ResourceManager.GetString("TAB_TT_SaveToDevice1", resourceCulture);
            }
        }
        
        public static string TAB_TT_SaveToDevice2 {
            get {
                return ResourceManager.GetString("TAB_TT_SaveToDevice2", resourceCulture);
            }
        }
        
        public static string TAB_TT_SaveToDevice3 {
            get {
                return ResourceManager.GetString("TAB_TT_SaveToDevice3", resourceCulture);
            }
        }
        
        public static string TAB_TT_SaveToPC1 {
            get {
                return ResourceManager.GetString("TAB_TT_SaveToPC1", resourceCulture);
            }
        }
        
        public static string TAB_TT_SaveToPC2 {
            get {
                return ResourceManager.GetString("TAB_TT_SaveToPC2", resourceCulture);
            }
        }
        
        public static string TAB_TT_SaveToPC3 {
            get {
                return ResourceManager.GetString("TAB_TT_SaveToPC3", resourceCulture);
            }
        }
        
        public static string TAB_TT_SMSSend1 {
            get {
                return ResourceManager.GetString("TAB_TT_SMSSend1", resourceCulture);
            }
        }
        
        public static string TAB_TT_SMSSend2 {
            get {
                return ResourceManager.GetString("TAB_TT_SMSSend2", resourceCulture);
            }
        }
        
        public static string TAB_TT_SMSSend3 {
            get {
                return ResourceManager.GetString("TAB_TT_SMSSend3", resourceCulture);
            }
        }
        
        public static string TAB_TT_TimeSetting1 {
            get {
                return ResourceManager.GetString("TAB_TT_TimeSetting1", resourceCulture);
            }
        }
        
        public static string TAB_TT_TimeSetting2 {
            get {
                return ResourceManager.GetString("TAB_TT_TimeSetting2", resourceCulture);
            }
        }
        
        public static string TAB_TT_TimeSetting3 {
            get {
                return ResourceManager.GetString("TAB_TT_TimeSetting3", resourceCulture);
            }
        }
        
        public static string TAB_Tue {
            get {
                return ResourceManager.GetString("TAB_Tue", resourceCulture);
            }
        }
        
        public static string TAB_Wanna_SaveData {
            get {
                return ResourceManager.GetString("TAB_Wanna_SaveData", resourceCulture);
            }
        }
        
        public static string TAB_Wed {
            get {
                return ResourceManager.GetString("TAB_Wed", resourceCulture);
            }
        }
        
        public static string VCW_ADD_FILES_ERROR {
            get {
                return ResourceManager.GetString("VCW_ADD_FILES_ERROR", resourceCulture);
            }
        }
        
        public static string VCW_AddFile {
            get {
                return ResourceManager.GetString("VCW_AddFile", resourceCulture);
            }
        }
        
        public static string VCW_Browse {
            get {
                return ResourceManager.GetString("VCW_Browse", resourceCulture);
            }
        }
        
        public static string VCW_Browse1 {
            get {
                return ResourceManager.GetString("VCW_Browse1", resourceCulture);
            }
        }
        
        public static string VCW_Cancel {
            get {
                return ResourceManager.GetString("VCW_Cancel", resourceCulture);
            }
        }
        
        public static string VCW_Cancel1 {
            get {
                return ResourceManager.GetString("VCW_Cancel1", resourceCulture);
            }
        }
        
        public static string VCW_CODEC_ERROR {
            get {
                return ResourceManager.GetString("VCW_CODEC_ERROR", resourceCulture);
            }
        }
        
        public static string VCW_CODEC_ERROR2 {
            get {
                return ResourceManager.GetString("VCW_CODEC_ERROR2", resourceCulture);
            }
        }
        
        public static string VCW_Combo_Desktop {
            get {
                return ResourceManager.GetString("VCW_Combo_Desktop", resourceCulture);
            }
        }
        
        public static string VCW_Combo_DTV {
            get {
                return ResourceManager.GetString("VCW_Combo_DTV", resourceCulture);
            }
        }
        
        public static string VCW_Combo_Mobile {
            get {
                return ResourceManager.GetString("VCW_Combo_Mobile", resourceCulture);
            }
        }
        
        public static string VCW_Combo_MP3 {
            get {
                return ResourceManager.GetString("VCW_Combo_MP3", resourceCulture);
            }
        }
        
        public static string VCW_Convert {
            get {
                return ResourceManager.GetString("VCW_Convert", resourceCulture);
            }
        }
        
        public static string VCW_Convert1 {
            get {
                return ResourceManager.GetString("VCW_Convert1", resourceCulture);
            }
        }
        
        public static string VCW_Converting_Completed {
            get {
                return ResourceManager.GetString("VCW_Converting_Completed", resourceCulture);
            }
        }
        
        public static string VCW_Converting_Failed {
            get {
                return ResourceManager.GetString("VCW_Converting_Failed", resourceCulture);
            }
        }
        
        public static string VCW_CONVERTING_FILES {
            get {
                return ResourceManager.GetString("VCW_CONVERTING_FILES", resourceCulture);
            }
        }
        
        public static string VCW_ConvertingFile {
            get {
                return ResourceManager.GetString("VCW_ConvertingFile", resourceCulture);
            }
        }
        
        public static string VCW_ConvertingFile1 {
            get {
                return ResourceManager.GetString("VCW_ConvertingFile1", resourceCulture);
            }
        }
        
        public static string VCW_ConvertOtherName {
            get {
                return ResourceManager.GetString("VCW_ConvertOtherName", resourceCulture);
            }
        }
        
        public static string VCW_ConvertSameFile {
            get {
                return ResourceManager.GetString("VCW_ConvertSameFile", resourceCulture);
            }
        }
        
        public static string VCW_ConvertWaiting {
            get {
                return ResourceManager.GetString("VCW_ConvertWaiting", resourceCulture);
            }
        }
        
        public static string VCW_CPU_ABOVE {
            get {
                return ResourceManager.GetString("VCW_CPU_ABOVE", resourceCulture);
            }
        }
        
        public static string VCW_CPU_LOW {
            get {
                return ResourceManager.GetString("VCW_CPU_LOW", resourceCulture);
            }
        }
        
        public static string VCW_CPU_NORMAL {
            get {
                return ResourceManager.GetString("VCW_CPU_NORMAL", resourceCulture);
            }
        }
        
        public static string VCW_CPU_Priority {
            get {
                return ResourceManager.GetString("VCW_CPU_Priority", resourceCulture);
            }
        }
        
        public static string VCW_CPU_Priority1 {
            get {
                return ResourceManager.GetString("VCW_CPU_Priority1", resourceCulture);
            }
        }
        
        public static string VCW_DeleteFile {
            get {
                return ResourceManager.GetString("VCW_DeleteFile", resourceCulture);
            }
        }
        
        public static string VCW_DelFile {
            get {
                return ResourceManager.GetString("VCW_DelFile", resourceCulture);
            }
        }
        
        public static string VCW_DRAG_ADD {
            get {
                return ResourceManager.GetString("VCW_DRAG_ADD", resourceCulture);
            }
        }
        
        public static string VCW_Drag_files_or_add_files {
            get {
                return ResourceManager.GetString("VCW_Drag_files_or_add_files", resourceCulture);
            }
        }
        
        public static string VCW_Drag_files_or_add_files1 {
            get {
                return ResourceManager.GetString("VCW_Drag_files_or_add_files1", resourceCulture);
            }
        }
        
        public static string VCW_DTV_NOTIFY {
            get {
                return ResourceManager.GetString("VCW_DTV_NOTIFY", resourceCulture);
            }
        }
        
        public static string VCW_DTV_NOTIFY2 {
            get {
                return ResourceManager.GetString("VCW_DTV_NOTIFY2", resourceCulture);
            }
        }
        
        public static string VCW_DTV_NOTIFY3 {
            get {
                return ResourceManager.GetString("VCW_DTV_NOTIFY3", resourceCulture);
            }
        }
        
        public static string VCW_ERROR_VALUE {
            get {
                return ResourceManager.GetString("VCW_ERROR_VALUE", resourceCulture);
            }
        }
        
        public static string VCW_FONT_BIG {
            get {
                return ResourceManager.GetString("VCW_FONT_BIG", resourceCulture);
            }
        }
        
        public static string VCW_FONT_SMALL {
            get {
                return ResourceManager.GetString("VCW_FONT_SMALL", resourceCulture);
            }
        }
        
        public static string VCW_Format {
            get {
                return ResourceManager.GetString("VCW_Format", resourceCulture);
            }
        }
        
        public static string VCW_Format1 {
            get {
                return ResourceManager.GetString("VCW_Format1", resourceCulture);
            }
        }
        
        public static string VCW_INSTALL_CODEC {
            get {
                return ResourceManager.GetString("VCW_INSTALL_CODEC", resourceCulture);
            }
        }
        
        public static string VCW_INSTALL_MYFREE {
            get {
                return ResourceManager.GetString("VCW_INSTALL_MYFREE", resourceCulture);
            }
        }
        
        public static string VCW_Install_WMP11 {
            get {
                return ResourceManager.GetString("VCW_Install_WMP11", resourceCulture);
            }
        }
        
        public static string VCW_INVALID_PATH {
            get {
                return ResourceManager.GetString("VCW_INVALID_PATH", resourceCulture);
            }
        }
        
        public static string VCW_IS_CONVERT_STOP {
            get {
                return ResourceManager.GetString("VCW_IS_CONVERT_STOP", resourceCulture);
            }
        }
        
        public static string VCW_IS_DELETE_DRM_FILES {
            get {
                return ResourceManager.GetString("VCW_IS_DELETE_DRM_FILES", resourceCulture);
            }
        }
        
        public static string VCW_IsEncoding {
            get {
                return ResourceManager.GetString("VCW_IsEncoding", resourceCulture);
            }
        }
        
        public static string VCW_Loaction {
            get {
                return ResourceManager.GetString("VCW_Loaction", resourceCulture);
            }
        }
        
        public static string VCW_Loaction1 {
            get {
                return ResourceManager.GetString("VCW_Loaction1", resourceCulture);
            }
        }
        
        public static string VCW_Location {
            get {
                return ResourceManager.GetString("VCW_Location", resourceCulture);
            }
        }
        
        public static string VCW_Main_FileSize {
            get {
                return ResourceManager.GetString("VCW_Main_FileSize", resourceCulture);
            }
        }
        
        public static string VCW_Main_Name {
            get {
                return ResourceManager.GetString("VCW_Main_Name", resourceCulture);
            }
        }
        
        public static string VCW_Main_Playtime {
            get {
                return ResourceManager.GetString("VCW_Main_Playtime", resourceCulture);
            }
        }
        
        public static string VCW_Main_Resolution {
            get {
                return ResourceManager.GetString("VCW_Main_Resolution", resourceCulture);
            }
        }
        
        public static string VCW_Main_Select_Location {
            get {
                return ResourceManager.GetString("VCW_Main_Select_Location", resourceCulture);
            }
        }
        
        public static string VCW_MainDescription {
            get {
                return ResourceManager.GetString("VCW_MainDescription", resourceCulture);
            }
        }
        
        public static string VCW_MainTitle {
            get {
                return ResourceManager.GetString("VCW_MainTitle", resourceCulture);
            }
        }
        
        public static string VCW_Model {
            get {
                return ResourceManager.GetString("VCW_Model", resourceCulture);
            }
        }
        
        public static string VCW_Model1 {
            get {
                return ResourceManager.GetString("VCW_Model1", resourceCulture);
            }
        }
        
        public static string VCW_Move_Down {
            get {
                return ResourceManager.GetString("VCW_Move_Down", resourceCulture);
            }
        }
        
        public static string VCW_Move_Up {
            get {
                return ResourceManager.GetString("VCW_Move_Up", resourceCulture);
            }
        }
        
        public static string VCW_Not_Available_Memory {
            get {
                return ResourceManager.GetString("VCW_Not_Available_Memory", resourceCulture);
            }
        }
        
        public static string VCW_NOT_CHANGE_NUMBER {
            get {
                return ResourceManager.GetString("VCW_NOT_CHANGE_NUMBER", resourceCulture);
            }
        }
        
        public static string VCW_NOT_DELETE_FILE {
            get {
                return ResourceManager.GetString("VCW_NOT_DELETE_FILE", resourceCulture);
            }
        }
        
        public static string VCW_NOT_DELETE_FILE1 {
            get {
                return ResourceManager.GetString("VCW_NOT_DELETE_FILE1", resourceCulture);
            }
        }
        
        public static string VCW_NOT_SUPPORT_DRM {
            get {
                return ResourceManager.GetString("VCW_NOT_SUPPORT_DRM", resourceCulture);
            }
        }
        
        public static string VCW_NOT_SUPPORT_FILES {
            get {
                return ResourceManager.GetString("VCW_NOT_SUPPORT_FILES", resourceCulture);
            }
        }
        
        public static string VCW_NOT_SUPPORT_FILES_2 {
            get {
                return ResourceManager.GetString("VCW_NOT_SUPPORT_FILES_2", resourceCulture);
            }
        }
        
        public static string VCW_NotExist_Path {
            get {
                return ResourceManager.GetString("VCW_NotExist_Path", resourceCulture);
            }
        }
        
        public static string VCW_Product {
            get {
                return ResourceManager.GetString("VCW_Product", resourceCulture);
            }
        }
        
        public static string VCW_Product1 {
            get {
                return ResourceManager.GetString("VCW_Product1", resourceCulture);
            }
        }
        
        public static string VCW_SELECT_ERROR {
            get {
                return ResourceManager.GetString("VCW_SELECT_ERROR", resourceCulture);
            }
        }
        
        public static string VCW_SET_Output {
            get {
                return ResourceManager.GetString("VCW_SET_Output", resourceCulture);
            }
        }
        
        public static string VCW_SET_SubTitle {
            get {
                return ResourceManager.GetString("VCW_SET_SubTitle", resourceCulture);
            }
        }
        
        public static string VCW_Setting_Custom {
            get {
                return ResourceManager.GetString("VCW_Setting_Custom", resourceCulture);
            }
        }
        
        public static string VCW_Shut_Down_Computer_after_converting {
            get {
                return ResourceManager.GetString("VCW_Shut_Down_Computer_after_converting", resourceCulture);
            }
        }
        
        public static string VCW_Shut_Down_Computer_after_converting1 {
            get {
                return ResourceManager.GetString("VCW_Shut_Down_Computer_after_converting1", resourceCulture);
            }
        }
        
        public static string VCW_StartupGuide1 {
            get {
                return ResourceManager.GetString("VCW_StartupGuide1", resourceCulture);
            }
        }
        
        public static string VCW_StopConvert_DeviceDisconnected {
            get {
                return ResourceManager.GetString("VCW_StopConvert_DeviceDisconnected", resourceCulture);
            }
        }
        
        public static string VCW_TempText {
            get {
                return ResourceManager.GetString("VCW_TempText", resourceCulture);
            }
        }
        
        public static string VCW_TempText1 {
            get {
                return ResourceManager.GetString("VCW_TempText1", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_BPS {
            get {
                return ResourceManager.GetString("VCW_TITLE_BPS", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_CAPTION {
            get {
                return ResourceManager.GetString("VCW_TITLE_CAPTION", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_CAPTION1 {
            get {
                return ResourceManager.GetString("VCW_TITLE_CAPTION1", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_CONVERT {
            get {
                return ResourceManager.GetString("VCW_TITLE_CONVERT", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_CPU_PRIORITY {
            get {
                return ResourceManager.GetString("VCW_TITLE_CPU_PRIORITY", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_CPU_PRIORITY1 {
            get {
                return ResourceManager.GetString("VCW_TITLE_CPU_PRIORITY1", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_CROP {
            get {
                return ResourceManager.GetString("VCW_TITLE_CROP", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_FIT {
            get {
                return ResourceManager.GetString("VCW_TITLE_FIT", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_FONTSIZE {
            get {
                return ResourceManager.GetString("VCW_TITLE_FONTSIZE", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_FONTSIZE1 {
            get {
                return ResourceManager.GetString("VCW_TITLE_FONTSIZE1", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_FORMAT {
            get {
                return ResourceManager.GetString("VCW_TITLE_FORMAT", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_FPS {
            get {
                return ResourceManager.GetString("VCW_TITLE_FPS", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_INVERT {
            get {
                return ResourceManager.GetString("VCW_TITLE_INVERT", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_LOCATION {
            get {
                return ResourceManager.GetString("VCW_TITLE_LOCATION", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_MODEL {
            get {
                return ResourceManager.GetString("VCW_TITLE_MODEL", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_PRODUCT {
            get {
                return ResourceManager.GetString("VCW_TITLE_PRODUCT", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_RATIO {
            get {
                return ResourceManager.GetString("VCW_TITLE_RATIO", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_RESOLUTION {
            get {
                return ResourceManager.GetString("VCW_TITLE_RESOLUTION", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_SHUTDOWN {
            get {
                return ResourceManager.GetString("VCW_TITLE_SHUTDOWN", resourceCulture);
            }
        }
        
        public static string VCW_TITLE_STRETCH {
            get {
                return ResourceManager.GetString("VCW_TITLE_STRETCH", resourceCulture);
            }
        }
        
        public static string VEW_ACTUAL {
            get {
                return ResourceManager.GetString("VEW_ACTUAL", resourceCulture);
            }
        }
        
        public static string VEW_ACTUAL1 {
            get {
                return ResourceManager.GetString("VEW_ACTUAL1", resourceCulture);
            }
        }
        
        public static string VEW_ADD_CLIP {
            get {
                return ResourceManager.GetString("VEW_ADD_CLIP", resourceCulture);
            }
        }
        
        public static string VEW_ADD_CLIP1 {
            get {
                return ResourceManager.GetString("VEW_ADD_CLIP1", resourceCulture);
            }
        }
        
        public static string VEW_ADDMUSIC {
            get {
                return ResourceManager.GetString("VEW_ADDMUSIC", resourceCulture);
            }
        }
        
        public static string VEW_ADDMUSIC1 {
            get {
                return ResourceManager.GetString("VEW_ADDMUSIC1", resourceCulture);
            }
        }
        
        public static string VEW_ADDTRANSITION {
            get {
                return ResourceManager.GetString("VEW_ADDTRANSITION", resourceCulture);
            }
        }
        
        public static string VEW_ADDTRANSITION1 {
            get {
                return ResourceManager.GetString("VEW_ADDTRANSITION1", resourceCulture);
            }
        }
        
        public static string VEW_APPLY {
            get {
                return ResourceManager.GetString("VEW_APPLY", resourceCulture);
            }
        }
        
        public static string VEW_APPLY_COMPLETE {
            get {
                return ResourceManager.GetString("VEW_APPLY_COMPLETE", resourceCulture);
            }
        }
        
        public static string VEW_APPLY_COMPLETE1 {
            get {
                return ResourceManager.GetString("VEW_APPLY_COMPLETE1", resourceCulture);
            }
        }
        
        public static string VEW_APPLY1 {
            get {
                return ResourceManager.GetString("VEW_APPLY1", resourceCulture);
            }
        }
        
        public static string VEW_BTN_FILE_OPEN {
            get {
                return ResourceManager.GetString("VEW_BTN_FILE_OPEN", resourceCulture);
            }
        }
        
        public static string VEW_CANCEL {
            get {
                return ResourceManager.GetString("VEW_CANCEL", resourceCulture);
            }
        }
        
        public static string VEW_CANCEL_EXPORT {
            get {
                return ResourceManager.GetString("VEW_CANCEL_EXPORT", resourceCulture);
            }
        }
        
        public static string VEW_CANCEL1 {
            get {
                return ResourceManager.GetString("VEW_CANCEL1", resourceCulture);
            }
        }
        
        public static string VEW_CLOSEPOPUP_NEXT {
            get {
                return ResourceManager.GetString("VEW_CLOSEPOPUP_NEXT", resourceCulture);
            }
        }
        
        public static string VEW_CLOSINGMESSAGE {
            get {
                return ResourceManager.GetString("VEW_CLOSINGMESSAGE", resourceCulture);
            }
        }
        
        public static string VEW_CLOSINGMESSAGE1 {
            get {
                return ResourceManager.GetString("VEW_CLOSINGMESSAGE1", resourceCulture);
            }
        }
        
        public static string VEW_CUT {
            get {
                return ResourceManager.GetString("VEW_CUT", resourceCulture);
            }
        }
        
        public static string VEW_CUT_AFTER_PLAY {
            get {
                return ResourceManager.GetString("VEW_CUT_AFTER_PLAY", resourceCulture);
            }
        }
        
        public static string VEW_CUT_AFTER_PLAY1 {
            get {
                return ResourceManager.GetString("VEW_CUT_AFTER_PLAY1", resourceCulture);
            }
        }
        
        public static string VEW_CUT1 {
            get {
                return ResourceManager.GetString("VEW_CUT1", resourceCulture);
            }
        }
        
        public static string VEW_DEVICE_FILECOPY {
            get {
                return ResourceManager.GetString("VEW_DEVICE_FILECOPY", resourceCulture);
            }
        }
        
        public static string VEW_DRAG_VIDEO_HERE {
            get {
                return ResourceManager.GetString("VEW_DRAG_VIDEO_HERE", resourceCulture);
            }
        }
        
        public static string VEW_DRAG_VIDEO_HERE1 {
            get {
                return ResourceManager.GetString("VEW_DRAG_VIDEO_HERE1", resourceCulture);
            }
        }
        
        public static string VEW_DRMFile {
            get {
                return ResourceManager.GetString("VEW_DRMFile", resourceCulture);
            }
        }
        
        public static string VEW_DRMFile1 {
            get {
                return ResourceManager.GetString("VEW_DRMFile1", resourceCulture);
            }
        }
        
        public static string VEW_EXPORT {
            get {
                return ResourceManager.GetString("VEW_EXPORT", resourceCulture);
            }
        }
        
        public static string VEW_FAILED_THUMBNAIL {
            get {
                return ResourceManager.GetString("VEW_FAILED_THUMBNAIL", resourceCulture);
            }
        }
        
        public static string VEW_FAILED_THUMBNAIL1 {
            get {
                return ResourceManager.GetString("VEW_FAILED_THUMBNAIL1", resourceCulture);
            }
        }
        
        public static string VEW_FILE_COPYING {
            get {
                return ResourceManager.GetString("VEW_FILE_COPYING", resourceCulture);
            }
        }
        
        public static string VEW_FILE_FIND {
            get {
                return ResourceManager.GetString("VEW_FILE_FIND", resourceCulture);
            }
        }
        
        public static string VEW_FILE_INCLUDING {
            get {
                return ResourceManager.GetString("VEW_FILE_INCLUDING", resourceCulture);
            }
        }
        
        public static string VEW_FILEBEAN_HEADER_FRAMESIZE {
            get {
                return ResourceManager.GetString("VEW_FILEBEAN_HEADER_FRAMESIZE", resourceCulture);
            }
        }
        
        public static string VEW_FILEBEAN_HEADER_LENGTH {
            get {
                return ResourceManager.GetString("VEW_FILEBEAN_HEADER_LENGTH", resourceCulture);
            }
        }
        
        public static string VEW_FILEBEAN_HEADER_NAME {
            get {
                return ResourceManager.GetString("VEW_FILEBEAN_HEADER_NAME", resourceCulture);
            }
        }
        
        public static string VEW_FILEBEAN_TITLE {
            get {
                return ResourceManager.GetString("VEW_FILEBEAN_TITLE", resourceCulture);
            }
        }
        
        public static string VEW_FIT {
            get {
                return ResourceManager.GetString("VEW_FIT", resourceCulture);
            }
        }
        
        public static string VEW_FIT1 {
            get {
                return ResourceManager.GetString("VEW_FIT1", resourceCulture);
            }
        }
        
        public static string VEW_FLIPVERTICAL {
            get {
                return ResourceManager.GetString("VEW_FLIPVERTICAL", resourceCulture);
            }
        }
        
        public static string VEW_FLIPVERTICAL1 {
            get {
                return ResourceManager.GetString("VEW_FLIPVERTICAL1", resourceCulture);
            }
        }
        
        public static string VEW_FRAMESIZE_LIMIT {
            get {
                return ResourceManager.GetString("VEW_FRAMESIZE_LIMIT", resourceCulture);
            }
        }
        
        public static string VEW_FULL {
            get {
                return ResourceManager.GetString("VEW_FULL", resourceCulture);
            }
        }
        
        public static string VEW_FULL1 {
            get {
                return ResourceManager.GetString("VEW_FULL1", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_ALIGNMENT {
            get {
                return ResourceManager.GetString("VEW_GENERAL_ALIGNMENT", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_ALIGNMENT1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_ALIGNMENT1", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_BITRATE {
            get {
                return ResourceManager.GetString("VEW_GENERAL_BITRATE", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_BITRATE1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_BITRATE1", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_DURATIONPICTURE {
            get {
                return ResourceManager.GetString("VEW_GENERAL_DURATIONPICTURE", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_DURATIONPICTURE1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_DURATIONPICTURE1", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_FRAME_RATE {
            get {
                return ResourceManager.GetString("VEW_GENERAL_FRAME_RATE", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_FRAME_RATE1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_FRAME_RATE1", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_FRAME_SIZE {
            get {
                return ResourceManager.GetString("VEW_GENERAL_FRAME_SIZE", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_FRAME_SIZE1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_FRAME_SIZE1", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_PLAYTIME {
            get {
                return ResourceManager.GetString("VEW_GENERAL_PLAYTIME", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_PLAYTIME1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_PLAYTIME1", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_PREVIEW {
            get {
                return ResourceManager.GetString("VEW_GENERAL_PREVIEW", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_PREVIEW1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_PREVIEW1", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_QUALITY {
            get {
                return ResourceManager.GetString("VEW_GENERAL_QUALITY", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_QUALITY1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_QUALITY1", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_RATIO {
            get {
                return ResourceManager.GetString("VEW_GENERAL_RATIO", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_RATIO1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_RATIO1", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_SUMMARY_OUTPUT {
            get {
                return ResourceManager.GetString("VEW_GENERAL_SUMMARY_OUTPUT", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_SUMMARY_OUTPUT_FIX {
            get {
                return ResourceManager.GetString("VEW_GENERAL_SUMMARY_OUTPUT_FIX", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_SUMMARY_OUTPUT_FIX1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_SUMMARY_OUTPUT_FIX1", resourceCulture);
            }
        }
        
        public static string VEW_GENERAL_SUMMARY_OUTPUT1 {
            get {
                return ResourceManager.GetString("VEW_GENERAL_SUMMARY_OUTPUT1", resourceCulture);
            }
        }
    }
}
