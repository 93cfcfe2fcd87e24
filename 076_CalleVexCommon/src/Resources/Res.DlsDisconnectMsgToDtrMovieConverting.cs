namespace CalleVex.Common.Resources {
    public partial class Res {
        
        public static string DLS_DISCONNECT_MSG {
            get {
                return ResourceManager.GetString("DLS_DISCONNECT_MSG", resourceCulture);
            }
        }
        
        public static string DLS_EXTERNAL_MEMORY {
            get {
                return ResourceManager.GetString("DLS_EXTERNAL_MEMORY", resourceCulture);
            }
        }
        
        public static string DLS_FILE_TRANS {
            get {
                return ResourceManager.GetString("DLS_FILE_TRANS", resourceCulture);
            }
        }
        
        public static string DLS_INTERNAL_MEMORY {
            get {
                return ResourceManager.GetString("DLS_INTERNAL_MEMORY", resourceCulture);
            }
        }
        
        public static string DLS_MSG_DRIVER_CORRUPTED {
            get {
                return ResourceManager.GetString("DLS_MSG_DRIVER_CORRUPTED", resourceCulture);
            }
        }
        
        public static string DLS_MSG_MAX_DEVICE {
            get {
                return ResourceManager.GetString("DLS_MSG_MAX_DEVICE", resourceCulture);
            }
        }
        
        public static string DLS_MSG_NO_NEXT {
            get {
                return ResourceManager.GetString("DLS_MSG_NO_NEXT", resourceCulture);
            }
        }
        
        public static string DLS_MSG_SELECT_MODE {
            get {
                return ResourceManager.GetString("DLS_MSG_SELECT_MODE", resourceCulture);
            }
        }
        
        public static string DLS_OK {
            get {
                return ResourceManager.GetString("DLS_OK", resourceCulture);
            }
        }
        
        public static string DLS_TITLE {
            get {
                return ResourceManager.GetString("DLS_TITLE", resourceCulture);
            }
        }
        
        public static string DMI_ALL_PRINT {
            get {
                return ResourceManager.GetString("DMI_ALL_PRINT", resourceCulture);
            }
        }
        
        public static string DMI_CANCEL {
            get {
                return ResourceManager.GetString("DMI_CANCEL", resourceCulture);
            }
        }
        
        public static string DMI_CLOSE {
            get {
                return ResourceManager.GetString("DMI_CLOSE", resourceCulture);
            }
        }
        
        public static string DMI_CONNECTED_DEVICE {
            get {
                return ResourceManager.GetString("DMI_CONNECTED_DEVICE", resourceCulture);
            }
        }
        
        public static string DMI_DISCONNECT {
            get {
                return ResourceManager.GetString("DMI_DISCONNECT", resourceCulture);
            }
        }
        
        public static string DMI_DISCONNECT_BT {
            get {
                return ResourceManager.GetString("DMI_DISCONNECT_BT", resourceCulture);
            }
        }
        
        public static string DMI_DISCONNECT_CONNECT_CABLE {
            get {
                return ResourceManager.GetString("DMI_DISCONNECT_CONNECT_CABLE", resourceCulture);
            }
        }
        
        public static string DMI_DISCONNECT_TEXT {
            get {
                return ResourceManager.GetString("DMI_DISCONNECT_TEXT", resourceCulture);
            }
        }
        
        public static string DMI_DRIVER_CORRUPT {
            get {
                return ResourceManager.GetString("DMI_DRIVER_CORRUPT", resourceCulture);
            }
        }
        
        public static string DMI_DRIVER_INSTALL {
            get {
                return ResourceManager.GetString("DMI_DRIVER_INSTALL", resourceCulture);
            }
        }
        
        public static string DMI_DRIVER_RECOVERY {
            get {
                return ResourceManager.GetString("DMI_DRIVER_RECOVERY", resourceCulture);
            }
        }
        
        public static string DMI_EXTERNAL_MEMORY {
            get {
                return ResourceManager.GetString("DMI_EXTERNAL_MEMORY", resourceCulture);
            }
        }
        
        public static string DMI_INCOMMING_CALL {
            get {
                return ResourceManager.GetString("DMI_INCOMMING_CALL", resourceCulture);
            }
        }
        
        public static string DMI_INVALID_DEVICE_IDENTIFIED {
            get {
                return ResourceManager.GetString("DMI_INVALID_DEVICE_IDENTIFIED", resourceCulture);
            }
        }
        
        public static string DMI_MODE_TEXT {
            get {
                return ResourceManager.GetString("DMI_MODE_TEXT", resourceCulture);
            }
        }
        
        public static string DMI_MODE_TEXT2 {
            get {
                return ResourceManager.GetString("DMI_MODE_TEXT2", resourceCulture);
            }
        }
        
        public static string DMI_MODE_TITLE {
            get {
                return ResourceManager.GetString("DMI_MODE_TITLE", resourceCulture);
            }
        }
        
        public static string DMI_MODEL_DISCONNECTED {
            get {
                return ResourceManager.GetString("DMI_MODEL_DISCONNECTED", resourceCulture);
            }
        }
        
        public static string DMI_MSG_AFFECTALL {
            get {
                return ResourceManager.GetString("DMI_MSG_AFFECTALL", resourceCulture);
            }
        }
        
        public static string DMI_MSG_BACKONLY {
            get {
                return ResourceManager.GetString("DMI_MSG_BACKONLY", resourceCulture);
            }
        }
        
        public static string DMI_MSG_CALLING {
            get {
                return ResourceManager.GetString("DMI_MSG_CALLING", resourceCulture);
            }
        }
        
        public static string DMI_MSG_CALLING1 {
            get {
                return ResourceManager.GetString("DMI_MSG_CALLING1", resourceCulture);
            }
        }
        
        public static string DMI_MSG_CHANGE_DEVICEMODE {
            get {
                return ResourceManager.GetString("DMI_MSG_CHANGE_DEVICEMODE", resourceCulture);
            }
        }
        
        public static string DMI_MSG_CLOSESAVE {
            get {
                return ResourceManager.GetString("DMI_MSG_CLOSESAVE", resourceCulture);
            }
        }
        
        public static string DMI_MSG_CON_DISCON {
            get {
                return ResourceManager.GetString("DMI_MSG_CON_DISCON", resourceCulture);
            }
        }
        
        public static string DMI_MSG_CONNECTING_WAIT {
            get {
                return ResourceManager.GetString("DMI_MSG_CONNECTING_WAIT", resourceCulture);
            }
        }
        
        public static string DMI_MSG_DRIVER_RECOVERY {
            get {
                return ResourceManager.GetString("DMI_MSG_DRIVER_RECOVERY", resourceCulture);
            }
        }
        
        public static string DMI_MSG_IGNORE {
            get {
                return ResourceManager.GetString("DMI_MSG_IGNORE", resourceCulture);
            }
        }
        
        public static string DMI_MSG_INITDEVICE_FAIL {
            get {
                return ResourceManager.GetString("DMI_MSG_INITDEVICE_FAIL", resourceCulture);
            }
        }
        
        public static string DMI_MSG_INVALID_INSTALLATION {
            get {
                return ResourceManager.GetString("DMI_MSG_INVALID_INSTALLATION", resourceCulture);
            }
        }
        
        public static string DMI_MSG_LOCKED_DEVICE {
            get {
                return ResourceManager.GetString("DMI_MSG_LOCKED_DEVICE", resourceCulture);
            }
        }
        
        public static string DMI_MSG_LOW_BATTERY {
            get {
                return ResourceManager.GetString("DMI_MSG_LOW_BATTERY", resourceCulture);
            }
        }
        
        public static string DMI_MSG_NO_MEMORYCARD {
            get {
                return ResourceManager.GetString("DMI_MSG_NO_MEMORYCARD", resourceCulture);
            }
        }
        
        public static string DMI_MSG_NO_WORKING {
            get {
                return ResourceManager.GetString("DMI_MSG_NO_WORKING", resourceCulture);
            }
        }
        
        public static string DMI_MSG_NOIDENTIFIED_TRYAGAIN {
            get {
                return ResourceManager.GetString("DMI_MSG_NOIDENTIFIED_TRYAGAIN", resourceCulture);
            }
        }
        
        public static string DMI_MSG_NOIDLE {
            get {
                return ResourceManager.GetString("DMI_MSG_NOIDLE", resourceCulture);
            }
        }
        
        public static string DMI_MSG_NOREGIMODEL {
            get {
                return ResourceManager.GetString("DMI_MSG_NOREGIMODEL", resourceCulture);
            }
        }
        
        public static string DMI_MSG_NORESPONSE {
            get {
                return ResourceManager.GetString("DMI_MSG_NORESPONSE", resourceCulture);
            }
        }
        
        public static string DMI_MSG_NOSEE {
            get {
                return ResourceManager.GetString("DMI_MSG_NOSEE", resourceCulture);
            }
        }
        
        public static string DMI_MSG_NOSIM {
            get {
                return ResourceManager.GetString("DMI_MSG_NOSIM", resourceCulture);
            }
        }
        
        public static string DMI_MSG_NOT_SUPPORT_DEBUGMODE {
            get {
                return ResourceManager.GetString("DMI_MSG_NOT_SUPPORT_DEBUGMODE", resourceCulture);
            }
        }
        
        public static string DMI_MSG_NOT_SUPPORT_DEVICE {
            get {
                return ResourceManager.GetString("DMI_MSG_NOT_SUPPORT_DEVICE", resourceCulture);
            }
        }
        
        public static string DMI_MSG_NOT_SUPPORT_MULTI {
            get {
                return ResourceManager.GetString("DMI_MSG_NOT_SUPPORT_MULTI", resourceCulture);
            }
        }
        
        public static string DMI_MSG_PHONECALL {
            get {
                return ResourceManager.GetString("DMI_MSG_PHONECALL", resourceCulture);
            }
        }
        
        public static string DMI_MSG_PHONECALL_AFTER_JOB {
            get {
                return ResourceManager.GetString("DMI_MSG_PHONECALL_AFTER_JOB", resourceCulture);
            }
        }
        
        public static string DMI_MSG_PHONECALL_CANCELED {
            get {
                return ResourceManager.GetString("DMI_MSG_PHONECALL_CANCELED", resourceCulture);
            }
        }
        
        public static string DMI_MSG_READY_CONNECTING {
            get {
                return ResourceManager.GetString("DMI_MSG_READY_CONNECTING", resourceCulture);
            }
        }
        
        public static string DMI_MSG_SAVE_DATA {
            get {
                return ResourceManager.GetString("DMI_MSG_SAVE_DATA", resourceCulture);
            }
        }
        
        public static string DMI_MSG_SEARCH_MAIN_DESC {
            get {
                return ResourceManager.GetString("DMI_MSG_SEARCH_MAIN_DESC", resourceCulture);
            }
        }
        
        public static string DMI_MSG_SECURITYAREA {
            get {
                return ResourceManager.GetString("DMI_MSG_SECURITYAREA", resourceCulture);
            }
        }
        
        public static string DMI_MSG_SELECT_MODE {
            get {
                return ResourceManager.GetString("DMI_MSG_SELECT_MODE", resourceCulture);
            }
        }
        
        public static string DMI_MSG_TRY_RECONNECT_RECOVERY {
            get {
                return ResourceManager.GetString("DMI_MSG_TRY_RECONNECT_RECOVERY", resourceCulture);
            }
        }
        
        public static string DMI_MSG_UNKNOWN_DISCONNECT {
            get {
                return ResourceManager.GetString("DMI_MSG_UNKNOWN_DISCONNECT", resourceCulture);
            }
        }
        
        public static string DMI_MSG_WORKING_DEVICE {
            get {
                return ResourceManager.GetString("DMI_MSG_WORKING_DEVICE", resourceCulture);
            }
        }
        
        public static string DMI_MSG_WORKING_ON_RETRY {
            get {
                return ResourceManager.GetString("DMI_MSG_WORKING_ON_RETRY", resourceCulture);
            }
        }
        
        public static string DMI_NOSAVE {
            get {
                return ResourceManager.GetString("DMI_NOSAVE", resourceCulture);
            }
        }
        
        public static string DMI_NOSUPPORT_FUNC {
            get {
                return ResourceManager.GetString("DMI_NOSUPPORT_FUNC", resourceCulture);
            }
        }
        
        public static string DMI_NOT_SUPPORT_DEVICE {
            get {
                return ResourceManager.GetString("DMI_NOT_SUPPORT_DEVICE", resourceCulture);
            }
        }
        
        public static string DMI_OK {
            get {
                return ResourceManager.GetString("DMI_OK", resourceCulture);
            }
        }
        
        public static string DMI_SAVE {
            get {
                return ResourceManager.GetString("DMI_SAVE", resourceCulture);
            }
        }
        
        public static string DMI_SCHEDULENAME_PRINT {
            get {
                return ResourceManager.GetString("DMI_SCHEDULENAME_PRINT", resourceCulture);
            }
        }
        
        public static string DMI_SELECT_TERM {
            get {
                return ResourceManager.GetString("DMI_SELECT_TERM", resourceCulture);
            }
        }
        
        public static string DMI_SIMPLE_PRINT {
            get {
                return ResourceManager.GetString("DMI_SIMPLE_PRINT", resourceCulture);
            }
        }
        
        public static string DMI_SUPPORT_FUNC {
            get {
                return ResourceManager.GetString("DMI_SUPPORT_FUNC", resourceCulture);
            }
        }
        
        public static string DMI_TT_MSG_CONNECT_1 {
            get {
                return ResourceManager.GetString("DMI_TT_MSG_CONNECT_1", resourceCulture);
            }
        }
        
        public static string DMI_TT_MSG_CONNECT_2 {
            get {
                return ResourceManager.GetString("DMI_TT_MSG_CONNECT_2", resourceCulture);
            }
        }
        
        public static string DMI_TT_MSG_DISCONNECTBTN_1 {
            get {
                return ResourceManager.GetString("DMI_TT_MSG_DISCONNECTBTN_1", resourceCulture);
            }
        }
        
        public static string DMI_TT_MSG_DISCONNECTBTN_2 {
            get {
                return ResourceManager.GetString("DMI_TT_MSG_DISCONNECTBTN_2", resourceCulture);
            }
        }
        
        public static string DMI_TT_MSG_PROPERTYBTN_1 {
            get {
                return ResourceManager.GetString("DMI_TT_MSG_PROPERTYBTN_1", resourceCulture);
            }
        }
        
        public static string DMI_TT_MSG_PROPERTYBTN_2 {
            get {
                return ResourceManager.GetString("DMI_TT_MSG_PROPERTYBTN_2", resourceCulture);
            }
        }
        
        public static string DMI_UNKONWN_DEVICE {
            get {
                return ResourceManager.GetString("DMI_UNKONWN_DEVICE", resourceCulture);
            }
        }
        
        public static string DMW_BT {
            get {
                return ResourceManager.GetString("DMW_BT", resourceCulture);
            }
        }
        
        public static string DMW_CABLE_REMOVE {
            get {
                return ResourceManager.GetString("DMW_CABLE_REMOVE", resourceCulture);
            }
        }
        
        public static string DMW_CAMCODER {
            get {
                return ResourceManager.GetString("DMW_CAMCODER", resourceCulture);
            }
        }
        
        public static string DMW_CAMERA {
            get {
                return ResourceManager.GetString("DMW_CAMERA", resourceCulture);
            }
        }
        
        public static string DMW_DEVICE_LOCKED {
            get {
                return ResourceManager.GetString("DMW_DEVICE_LOCKED", resourceCulture);
            }
        }
        
        public static string DMW_ENTER_PASSWORD {
            get {
                return ResourceManager.GetString("DMW_ENTER_PASSWORD", resourceCulture);
            }
        }
        
        public static string DMW_ENTER_PASSWORD_DESC {
            get {
                return ResourceManager.GetString("DMW_ENTER_PASSWORD_DESC", resourceCulture);
            }
        }
        
        public static string DMW_MOBILE {
            get {
                return ResourceManager.GetString("DMW_MOBILE", resourceCulture);
            }
        }
        
        public static string DMW_MODEM {
            get {
                return ResourceManager.GetString("DMW_MODEM", resourceCulture);
            }
        }
        
        public static string DMW_MP3 {
            get {
                return ResourceManager.GetString("DMW_MP3", resourceCulture);
            }
        }
        
        public static string DMW_MSG_CONNECT {
            get {
                return ResourceManager.GetString("DMW_MSG_CONNECT", resourceCulture);
            }
        }
        
        public static string DMW_MSG_NOTSUPPORT_APP {
            get {
                return ResourceManager.GetString("DMW_MSG_NOTSUPPORT_APP", resourceCulture);
            }
        }
        
        public static string DMW_MSG_SUPPORT_APP {
            get {
                return ResourceManager.GetString("DMW_MSG_SUPPORT_APP", resourceCulture);
            }
        }
        
        public static string DMW_MSG_SUPPORT_APP1 {
            get {
                return ResourceManager.GetString("DMW_MSG_SUPPORT_APP1", resourceCulture);
            }
        }
        
        public static string DMW_MTP {
            get {
                return ResourceManager.GetString("DMW_MTP", resourceCulture);
            }
        }
        
        public static string DMW_NON_PCSUDIO_MODE {
            get {
                return ResourceManager.GetString("DMW_NON_PCSUDIO_MODE", resourceCulture);
            }
        }
        
        public static string DMW_NON_PCSUDIO_MODE_DESC {
            get {
                return ResourceManager.GetString("DMW_NON_PCSUDIO_MODE_DESC", resourceCulture);
            }
        }
        
        public static string DMW_PC_MANAGER {
            get {
                return ResourceManager.GetString("DMW_PC_MANAGER", resourceCulture);
            }
        }
        
        public static string DMW_PCSTUDIO_MODE {
            get {
                return ResourceManager.GetString("DMW_PCSTUDIO_MODE", resourceCulture);
            }
        }
        
        public static string DMW_PCSTUDIO_MODE_DESC {
            get {
                return ResourceManager.GetString("DMW_PCSTUDIO_MODE_DESC", resourceCulture);
            }
        }
        
        public static string DMW_SELECT_MODE {
            get {
                return ResourceManager.GetString("DMW_SELECT_MODE", resourceCulture);
            }
        }
        
        public static string DMW_UMS {
            get {
                return ResourceManager.GetString("DMW_UMS", resourceCulture);
            }
        }
        
        public static string DPR_TT_MSG_FIRMWARE_NO_1 {
            get {
                return ResourceManager.GetString("DPR_TT_MSG_FIRMWARE_NO_1", resourceCulture);
            }
        }
        
        public static string DPR_TT_MSG_FIRMWARE_NO_2 {
            get {
                return ResourceManager.GetString("DPR_TT_MSG_FIRMWARE_NO_2", resourceCulture);
            }
        }
        
        public static string DSW_BT_CONNECTING_DESCRIPTION {
            get {
                return ResourceManager.GetString("DSW_BT_CONNECTING_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string DSW_BT_CONNECTION_ERROR {
            get {
                return ResourceManager.GetString("DSW_BT_CONNECTION_ERROR", resourceCulture);
            }
        }
        
        public static string DSW_BT_MSG_PAIRING {
            get {
                return ResourceManager.GetString("DSW_BT_MSG_PAIRING", resourceCulture);
            }
        }
        
        public static string DSW_BT_OTHERCONNECT {
            get {
                return ResourceManager.GetString("DSW_BT_OTHERCONNECT", resourceCulture);
            }
        }
        
        public static string DSW_BT_PAIRING_DESCRIPTION_1 {
            get {
                return ResourceManager.GetString("DSW_BT_PAIRING_DESCRIPTION_1", resourceCulture);
            }
        }
        
        public static string DSW_BT_PAIRING_DESCRIPTION_2 {
            get {
                return ResourceManager.GetString("DSW_BT_PAIRING_DESCRIPTION_2", resourceCulture);
            }
        }
        
        public static string DSW_BT_PAIRING_ERROR_1 {
            get {
                return ResourceManager.GetString("DSW_BT_PAIRING_ERROR_1", resourceCulture);
            }
        }
        
        public static string DSW_BT_PAIRING_ERROR_2 {
            get {
                return ResourceManager.GetString("DSW_BT_PAIRING_ERROR_2", resourceCulture);
            }
        }
        
        public static string DSW_BT_SEARCHING {
            get {
                return ResourceManager.GetString("DSW_BT_SEARCHING", resourceCulture);
            }
        }
        
        public static string DSW_BTN_SEARCH {
            get {
                return ResourceManager.GetString("DSW_BTN_SEARCH", resourceCulture);
            }
        }
        
        public static string DSW_CANNOT_CONNECT {
            get {
                return ResourceManager.GetString("DSW_CANNOT_CONNECT", resourceCulture);
            }
        }
        
        public static string DSW_CANNOT_SEARCH {
            get {
                return ResourceManager.GetString("DSW_CANNOT_SEARCH", resourceCulture);
            }
        }
        
        public static string DSW_CONNECTED {
            get {
                return ResourceManager.GetString("DSW_CONNECTED", resourceCulture);
            }
        }
        
        public static string DSW_Connection_Bluetooth {
            get {
                return ResourceManager.GetString("DSW_Connection_Bluetooth", resourceCulture);
            }
        }
        
        public static string DSW_Connection_Cable {
            get {
                return ResourceManager.GetString("DSW_Connection_Cable", resourceCulture);
            }
        }
        
        public static string DSW_Connection_Description {
            get {
                return ResourceManager.GetString("DSW_Connection_Description", resourceCulture);
            }
        }
        
        public static string DSW_DeivceConnectGuide {
            get {
                return ResourceManager.GetString("DSW_DeivceConnectGuide", resourceCulture);
            }
        }
        
        public static string DSW_DeivceConnectGuideConfirm {
            get {
                return ResourceManager.GetString("DSW_DeivceConnectGuideConfirm", resourceCulture);
            }
        }
        
        public static string DSW_DeivceConnectGuideText1 {
            get {
                return ResourceManager.GetString("DSW_DeivceConnectGuideText1", resourceCulture);
            }
        }
        
        public static string DSW_DeivceConnectGuideText2 {
            get {
                return ResourceManager.GetString("DSW_DeivceConnectGuideText2", resourceCulture);
            }
        }
        
        public static string DSW_DeivceConnectGuideText3 {
            get {
                return ResourceManager.GetString("DSW_DeivceConnectGuideText3", resourceCulture);
            }
        }
        
        public static string DSW_DeivceConnectGuideToolTip {
            get {
                return ResourceManager.GetString("DSW_DeivceConnectGuideToolTip", resourceCulture);
            }
        }
        
        public static string DSW_DeviceEasyStartAllData {
            get {
                return ResourceManager.GetString("DSW_DeviceEasyStartAllData", resourceCulture);
            }
        }
        
        public static string DSW_DeviceEasyStartAllDataBackup {
            get {
                return ResourceManager.GetString("DSW_DeviceEasyStartAllDataBackup", resourceCulture);
            }
        }
        
        public static string DSW_DeviceEasyStartAllDataRecovery {
            get {
                return ResourceManager.GetString("DSW_DeviceEasyStartAllDataRecovery", resourceCulture);
            }
        }
        
        public static string DSW_DeviceEasyStartContent {
            get {
                return ResourceManager.GetString("DSW_DeviceEasyStartContent", resourceCulture);
            }
        }
        
        public static string DSW_DeviceEasyStartContentSaveToPC {
            get {
                return ResourceManager.GetString("DSW_DeviceEasyStartContentSaveToPC", resourceCulture);
            }
        }
        
        public static string DSW_DeviceEasyStartContentSync {
            get {
                return ResourceManager.GetString("DSW_DeviceEasyStartContentSync", resourceCulture);
            }
        }
        
        public static string DSW_DeviceEasyStartPhoneBook {
            get {
                return ResourceManager.GetString("DSW_DeviceEasyStartPhoneBook", resourceCulture);
            }
        }
        
        public static string DSW_DeviceEasyStartPhoneBookOutlookSync {
            get {
                return ResourceManager.GetString("DSW_DeviceEasyStartPhoneBookOutlookSync", resourceCulture);
            }
        }
        
        public static string DSW_DeviceEasyStartPhoneBookSaveToPC {
            get {
                return ResourceManager.GetString("DSW_DeviceEasyStartPhoneBookSaveToPC", resourceCulture);
            }
        }
        
        public static string DSW_DEVICESEARCH_TITLE {
            get {
                return ResourceManager.GetString("DSW_DEVICESEARCH_TITLE", resourceCulture);
            }
        }
        
        public static string DSW_EasyStart {
            get {
                return ResourceManager.GetString("DSW_EasyStart", resourceCulture);
            }
        }
        
        public static string DSW_FINISH_SEARCH {
            get {
                return ResourceManager.GetString("DSW_FINISH_SEARCH", resourceCulture);
            }
        }
        
        public static string DSW_MSG_CONNECT_FAIL {
            get {
                return ResourceManager.GetString("DSW_MSG_CONNECT_FAIL", resourceCulture);
            }
        }
        
        public static string DSW_MSG_NODEVICE_DES1 {
            get {
                return ResourceManager.GetString("DSW_MSG_NODEVICE_DES1", resourceCulture);
            }
        }
        
        public static string DSW_MSG_NODEVICE_DES2 {
            get {
                return ResourceManager.GetString("DSW_MSG_NODEVICE_DES2", resourceCulture);
            }
        }
        
        public static string DSW_MSG_NODEVICE_DES3 {
            get {
                return ResourceManager.GetString("DSW_MSG_NODEVICE_DES3", resourceCulture);
            }
        }
        
        public static string DSW_MSG_NOTICE1 {
            get {
                return ResourceManager.GetString("DSW_MSG_NOTICE1", resourceCulture);
            }
        }
        
        public static string DSW_MSG_NOTICE2 {
            get {
                return ResourceManager.GetString("DSW_MSG_NOTICE2", resourceCulture);
            }
        }
        
        public static string DSW_NO_DEVICE {
            get {
                return ResourceManager.GetString("DSW_NO_DEVICE", resourceCulture);
            }
        }
        
        public static string DSW_NO_DEVICE1 {
            get {
                return ResourceManager.GetString("DSW_NO_DEVICE1", resourceCulture);
            }
        }
        
        public static string DSW_NO_DEVICE2 {
            get {
                return ResourceManager.GetString("DSW_NO_DEVICE2", resourceCulture);
            }
        }
        
        public static string DSW_PIN_NUMBER {
            get {
                return ResourceManager.GetString("DSW_PIN_NUMBER", resourceCulture);
            }
        }
        
        public static string DSW_RETRY_SEARCH {
            get {
                return ResourceManager.GetString("DSW_RETRY_SEARCH", resourceCulture);
            }
        }
        
        public static string DSW_SEARCH {
            get {
                return ResourceManager.GetString("DSW_SEARCH", resourceCulture);
            }
        }
        
        public static string DSW_SEARCH_COMPLETE {
            get {
                return ResourceManager.GetString("DSW_SEARCH_COMPLETE", resourceCulture);
            }
        }
        
        public static string DSW_SEARCH_DESC {
            get {
                return ResourceManager.GetString("DSW_SEARCH_DESC", resourceCulture);
            }
        }
        
        public static string DSW_SEARCH_STOP {
            get {
                return ResourceManager.GetString("DSW_SEARCH_STOP", resourceCulture);
            }
        }
        
        public static string DSW_SEARCHING {
            get {
                return ResourceManager.GetString("DSW_SEARCHING", resourceCulture);
            }
        }
        
        public static string DSW_SEARCHING2 {
            get {
                return ResourceManager.GetString("DSW_SEARCHING2", resourceCulture);
            }
        }
        
        public static string DSW_SETTING_BT {
            get {
                return ResourceManager.GetString("DSW_SETTING_BT", resourceCulture);
            }
        }
        
        public static string DSW_SETTING_CANCEL {
            get {
                return ResourceManager.GetString("DSW_SETTING_CANCEL", resourceCulture);
            }
        }
        
        public static string DSW_SETTING_DESC {
            get {
                return ResourceManager.GetString("DSW_SETTING_DESC", resourceCulture);
            }
        }
        
        public static string DSW_SETTING_OK {
            get {
                return ResourceManager.GetString("DSW_SETTING_OK", resourceCulture);
            }
        }
        
        public static string DSW_SETTING_TITLE {
            get {
                return ResourceManager.GetString("DSW_SETTING_TITLE", resourceCulture);
            }
        }
        
        public static string DSW_SETTING_USB {
            get {
                return ResourceManager.GetString("DSW_SETTING_USB", resourceCulture);
            }
        }
        
        public static string DSW_START_SEARCH {
            get {
                return ResourceManager.GetString("DSW_START_SEARCH", resourceCulture);
            }
        }
        
        public static string DSW_STOP {
            get {
                return ResourceManager.GetString("DSW_STOP", resourceCulture);
            }
        }
        
        public static string DSW_TITLE {
            get {
                return ResourceManager.GetString("DSW_TITLE", resourceCulture);
            }
        }
        
        public static string DSW_TT_MSG_CONNECTBTN_1 {
            get {
                return ResourceManager.GetString("DSW_TT_MSG_CONNECTBTN_1", resourceCulture);
            }
        }
        
        public static string DSW_TT_MSG_CONNECTBTN_11 {
            get {
                return ResourceManager.GetString("DSW_TT_MSG_CONNECTBTN_11", resourceCulture);
            }
        }
        
        public static string DSW_TT_MSG_SEARCHBTN_1 {
            get {
                return ResourceManager.GetString("DSW_TT_MSG_SEARCHBTN_1", resourceCulture);
            }
        }
        
        public static string DSW_TT_MSG_SEARCHBTN_2 {
            get {
                return ResourceManager.GetString("DSW_TT_MSG_SEARCHBTN_2", resourceCulture);
            }
        }
        
        public static string DSW_USB_SEARCHING {
            get {
                return ResourceManager.GetString("DSW_USB_SEARCHING", resourceCulture);
            }
        }
        
        public static string DTR_ACCIDENT_DISCONNECT {
            get {
                return ResourceManager.GetString("DTR_ACCIDENT_DISCONNECT", resourceCulture);
            }
        }
        
        public static string DTR_ASK_CONTINUE {
            get {
                return ResourceManager.GetString("DTR_ASK_CONTINUE", resourceCulture);
            }
        }
        
        public static string DTR_Cancel_All_Item {
            get {
                return ResourceManager.GetString("DTR_Cancel_All_Item", resourceCulture);
            }
        }
        
        public static string DTR_Cannot_Disconnect {
            get {
                return ResourceManager.GetString("DTR_Cannot_Disconnect", resourceCulture);
            }
        }
        
        public static string DTR_CLOSE_Kies {
            get {
                return ResourceManager.GetString("DTR_CLOSE_Kies", resourceCulture);
            }
        }
        
        public static string DTR_CONVERT_ERROR {
            get {
                return ResourceManager.GetString("DTR_CONVERT_ERROR", resourceCulture);
            }
        }
        
        public static string DTR_DEVICE_DISCONNECT {
            get {
                return ResourceManager.GetString("DTR_DEVICE_DISCONNECT", resourceCulture);
            }
        }
        
        public static string DTR_DEVICE_PROFILE_FAIL {
            get {
                return ResourceManager.GetString("DTR_DEVICE_PROFILE_FAIL", resourceCulture);
            }
        }
        
        public static string DTR_DEVICE_REG_FULL {
            get {
                return ResourceManager.GetString("DTR_DEVICE_REG_FULL", resourceCulture);
            }
        }
        
        public static string DTR_DEVICE_REGISTER {
            get {
                return ResourceManager.GetString("DTR_DEVICE_REGISTER", resourceCulture);
            }
        }
        
        public static string DTR_ERR_UNLIMITED_PACKAGE {
            get {
                return ResourceManager.GetString("DTR_ERR_UNLIMITED_PACKAGE", resourceCulture);
            }
        }
        
        public static string DTR_FILE_TRANSFERING {
            get {
                return ResourceManager.GetString("DTR_FILE_TRANSFERING", resourceCulture);
            }
        }
        
        public static string DTR_Firmware_error {
            get {
                return ResourceManager.GetString("DTR_Firmware_error", resourceCulture);
            }
        }
        
        public static string DTR_IS_DISCONNECT {
            get {
                return ResourceManager.GetString("DTR_IS_DISCONNECT", resourceCulture);
            }
        }
        
        public static string DTR_IsTransferConvertName {
            get {
                return ResourceManager.GetString("DTR_IsTransferConvertName", resourceCulture);
            }
        }
        
        public static string DTR_MODE_MODEM {
            get {
                return ResourceManager.GetString("DTR_MODE_MODEM", resourceCulture);
            }
        }
        
        public static string DTR_MODE_PC_STUDIO {
            get {
                return ResourceManager.GetString("DTR_MODE_PC_STUDIO", resourceCulture);
            }
        }
        
        public static string DTR_MOVIE_CONVERTING {
            get {
                return ResourceManager.GetString("DTR_MOVIE_CONVERTING", resourceCulture);
            }
        }
    }
}
