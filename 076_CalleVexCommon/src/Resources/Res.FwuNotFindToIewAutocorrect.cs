namespace CalleVex.Common.Resources {
    public partial class Res {
        public static string FWU_Not_Find_Update_Device {
            get {
                return ResourceManager.GetString("FWU_Not_Find_Update_Device", resourceCulture);
            }
        }
        
        public static string FWU_Notice {
            get {
                return ResourceManager.GetString("FWU_Notice", resourceCulture);
            }
        }
        
        public static string FWU_Notification_Normal_Device {
            get {
                return ResourceManager.GetString("FWU_Notification_Normal_Device", resourceCulture);
            }
        }
        
        public static string FWU_NotReady {
            get {
                return ResourceManager.GetString("FWU_NotReady", resourceCulture);
            }
        }
        
        public static string FWU_PFS_Low_Caution {
            get {
                return ResourceManager.GetString("FWU_PFS_Low_Caution", resourceCulture);
            }
        }
        
        public static string FWU_Phonebook_Backup {
            get {
                return ResourceManager.GetString("FWU_Phonebook_Backup", resourceCulture);
            }
        }
        
        public static string FWU_Popup1 {
            get {
                return ResourceManager.GetString("FWU_Popup1", resourceCulture);
            }
        }
        
        public static string FWU_Popup10 {
            get {
                return ResourceManager.GetString("FWU_Popup10", resourceCulture);
            }
        }
        
        public static string FWU_Popup10_2 {
            get {
                return ResourceManager.GetString("FWU_Popup10_2", resourceCulture);
            }
        }
        
        public static string FWU_Popup11 {
            get {
                return ResourceManager.GetString("FWU_Popup11", resourceCulture);
            }
        }
        
        public static string FWU_Popup12 {
            get {
                return ResourceManager.GetString("FWU_Popup12", resourceCulture);
            }
        }
        
        public static string FWU_Popup13 {
            get {
                return ResourceManager.GetString("FWU_Popup13", resourceCulture);
            }
        }
        
        public static string FWU_Popup14 {
            get {
                return ResourceManager.GetString("FWU_Popup14", resourceCulture);
            }
        }
        
        public static string FWU_Popup15 {
            get {
                return ResourceManager.GetString("FWU_Popup15", resourceCulture);
            }
        }
        
        public static string FWU_Popup16 {
            get {
                return ResourceManager.GetString("FWU_Popup16", resourceCulture);
            }
        }
        
        public static string FWU_Popup2 {
            get {
                return ResourceManager.GetString("FWU_Popup2", resourceCulture);
            }
        }
        
        public static string FWU_Popup3 {
            get {
                return ResourceManager.GetString("FWU_Popup3", resourceCulture);
            }
        }
        
        public static string FWU_Popup4 {
            get {
                return ResourceManager.GetString("FWU_Popup4", resourceCulture);
            }
        }
        
        public static string FWU_Popup4_2 {
            get {
                return ResourceManager.GetString("FWU_Popup4_2", resourceCulture);
            }
        }
        
        public static string FWU_Popup4_3 {
            get {
                return ResourceManager.GetString("FWU_Popup4_3", resourceCulture);
            }
        }
        
        public static string FWU_Popup4_4 {
            get {
                return ResourceManager.GetString("FWU_Popup4_4", resourceCulture);
            }
        }
        
        public static string FWU_Popup5 {
            get {
                return ResourceManager.GetString("FWU_Popup5", resourceCulture);
            }
        }
        
        public static string FWU_Popup6 {
            get {
                return ResourceManager.GetString("FWU_Popup6", resourceCulture);
            }
        }
        
        public static string FWU_Popup7 {
            get {
                return ResourceManager.GetString("FWU_Popup7", resourceCulture);
            }
        }
        
        public static string FWU_Popup8 {
            get {
                return ResourceManager.GetString("FWU_Popup8", resourceCulture);
            }
        }
        
        public static string FWU_Popup9 {
            get {
                return ResourceManager.GetString("FWU_Popup9", resourceCulture);
            }
        }
        
        public static string FWU_Proceed_without_saving {
            get {
                return ResourceManager.GetString("FWU_Proceed_without_saving", resourceCulture);
            }
        }
        
        public static string FWU_Process_Complete {
            get {
                return ResourceManager.GetString("FWU_Process_Complete", resourceCulture);
            }
        }
        
        public static string FWU_Process_Downloading {
            get {
                return ResourceManager.GetString("FWU_Process_Downloading", resourceCulture);
            }
        }
        
        public static string FWU_Process_Ready {
            get {
                return ResourceManager.GetString("FWU_Process_Ready", resourceCulture);
            }
        }
        
        public static string FWU_Process_Recovery {
            get {
                return ResourceManager.GetString("FWU_Process_Recovery", resourceCulture);
            }
        }
        
        public static string FWU_Process_Update {
            get {
                return ResourceManager.GetString("FWU_Process_Update", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution_Desc1 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution_Desc1", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution_Desc10 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution_Desc10", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution_Desc11 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution_Desc11", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution_Desc12 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution_Desc12", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution_Desc2 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution_Desc2", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution_Desc3 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution_Desc3", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution_Desc4 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution_Desc4", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution_Desc5 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution_Desc5", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution_Desc6 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution_Desc6", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution_Desc7 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution_Desc7", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution_Desc8 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution_Desc8", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Caution_Desc9 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Caution_Desc9", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Complete_Desc1 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Complete_Desc1", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Complete_Desc2 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Complete_Desc2", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Desc1 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Desc1", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Desc2 {
            get {
                return ResourceManager.GetString("FWU_Recovery_Desc2", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Progress {
            get {
                return ResourceManager.GetString("FWU_Recovery_Progress", resourceCulture);
            }
        }
        
        public static string FWU_Recovery_Title {
            get {
                return ResourceManager.GetString("FWU_Recovery_Title", resourceCulture);
            }
        }
        
        public static string FWU_RecoveryDeviceList {
            get {
                return ResourceManager.GetString("FWU_RecoveryDeviceList", resourceCulture);
            }
        }
        
        public static string FWU_ResetDevice {
            get {
                return ResourceManager.GetString("FWU_ResetDevice", resourceCulture);
            }
        }
        
        public static string FWU_ResetDevice2 {
            get {
                return ResourceManager.GetString("FWU_ResetDevice2", resourceCulture);
            }
        }
        
        public static string FWU_ResetDevice3 {
            get {
                return ResourceManager.GetString("FWU_ResetDevice3", resourceCulture);
            }
        }
        
        public static string FWU_ResetDevice4 {
            get {
                return ResourceManager.GetString("FWU_ResetDevice4", resourceCulture);
            }
        }
        
        public static string FWU_ResetDevice5 {
            get {
                return ResourceManager.GetString("FWU_ResetDevice5", resourceCulture);
            }
        }
        
        public static string FWU_RestoreDetail1 {
            get {
                return ResourceManager.GetString("FWU_RestoreDetail1", resourceCulture);
            }
        }
        
        public static string FWU_RestoreDetail2 {
            get {
                return ResourceManager.GetString("FWU_RestoreDetail2", resourceCulture);
            }
        }
        
        public static string FWU_RestoreDetail3 {
            get {
                return ResourceManager.GetString("FWU_RestoreDetail3", resourceCulture);
            }
        }
        
        public static string FWU_RestoreDetail4 {
            get {
                return ResourceManager.GetString("FWU_RestoreDetail4", resourceCulture);
            }
        }
        
        public static string FWU_RestoreInfo {
            get {
                return ResourceManager.GetString("FWU_RestoreInfo", resourceCulture);
            }
        }
        
        public static string FWU_Service_Desc1 {
            get {
                return ResourceManager.GetString("FWU_Service_Desc1", resourceCulture);
            }
        }
        
        public static string FWU_Service_Desc2 {
            get {
                return ResourceManager.GetString("FWU_Service_Desc2", resourceCulture);
            }
        }
        
        public static string FWU_Service_Desc3 {
            get {
                return ResourceManager.GetString("FWU_Service_Desc3", resourceCulture);
            }
        }
        
        public static string FWU_Service_Desc4 {
            get {
                return ResourceManager.GetString("FWU_Service_Desc4", resourceCulture);
            }
        }
        
        public static string FWU_ServiceCenter1 {
            get {
                return ResourceManager.GetString("FWU_ServiceCenter1", resourceCulture);
            }
        }
        
        public static string FWU_ServiceCenter2 {
            get {
                return ResourceManager.GetString("FWU_ServiceCenter2", resourceCulture);
            }
        }
        
        public static string FWU_ServiceCenter3 {
            get {
                return ResourceManager.GetString("FWU_ServiceCenter3", resourceCulture);
            }
        }
        
        public static string FWU_ServiceCenter4 {
            get {
                return ResourceManager.GetString("FWU_ServiceCenter4", resourceCulture);
            }
        }
        
        public static string FWU_ServiceName {
            get {
                return ResourceManager.GetString("FWU_ServiceName", resourceCulture);
            }
        }
        
        public static string FWU_ServiceVersion {
            get {
                return ResourceManager.GetString("FWU_ServiceVersion", resourceCulture);
            }
        }
        
        public static string FWU_text_Restoration {
            get {
                return ResourceManager.GetString("FWU_text_Restoration", resourceCulture);
            }
        }
        
        public static string FWU_text_UpdateFailDate {
            get {
                return ResourceManager.GetString("FWU_text_UpdateFailDate", resourceCulture);
            }
        }
        
        public static string FWU_Title {
            get {
                return ResourceManager.GetString("FWU_Title", resourceCulture);
            }
        }
        
        public static string FWU_TT_Complte_1 {
            get {
                return ResourceManager.GetString("FWU_TT_Complte_1", resourceCulture);
            }
        }
        
        public static string FWU_TT_ExecuteError_1 {
            get {
                return ResourceManager.GetString("FWU_TT_ExecuteError_1", resourceCulture);
            }
        }
        
        public static string FWU_TT_ExecuteError_2 {
            get {
                return ResourceManager.GetString("FWU_TT_ExecuteError_2", resourceCulture);
            }
        }
        
        public static string FWU_TT_ExecuteError_3 {
            get {
                return ResourceManager.GetString("FWU_TT_ExecuteError_3", resourceCulture);
            }
        }
        
        public static string FWU_TT_Finish_1 {
            get {
                return ResourceManager.GetString("FWU_TT_Finish_1", resourceCulture);
            }
        }
        
        public static string FWU_TT_Finish_2 {
            get {
                return ResourceManager.GetString("FWU_TT_Finish_2", resourceCulture);
            }
        }
        
        public static string FWU_TT_Next {
            get {
                return ResourceManager.GetString("FWU_TT_Next", resourceCulture);
            }
        }
        
        public static string FWU_TT_NextDevice {
            get {
                return ResourceManager.GetString("FWU_TT_NextDevice", resourceCulture);
            }
        }
        
        public static string FWU_TT_Step1_1 {
            get {
                return ResourceManager.GetString("FWU_TT_Step1_1", resourceCulture);
            }
        }
        
        public static string FWU_TT_Step1_2 {
            get {
                return ResourceManager.GetString("FWU_TT_Step1_2", resourceCulture);
            }
        }
        
        public static string FWU_TT_Step2_1 {
            get {
                return ResourceManager.GetString("FWU_TT_Step2_1", resourceCulture);
            }
        }
        
        public static string FWU_TT_Step2_2 {
            get {
                return ResourceManager.GetString("FWU_TT_Step2_2", resourceCulture);
            }
        }
        
        public static string FWU_TT_Step3_1 {
            get {
                return ResourceManager.GetString("FWU_TT_Step3_1", resourceCulture);
            }
        }
        
        public static string FWU_TT_Step3_2 {
            get {
                return ResourceManager.GetString("FWU_TT_Step3_2", resourceCulture);
            }
        }
        
        public static string FWU_TT_Step4_1 {
            get {
                return ResourceManager.GetString("FWU_TT_Step4_1", resourceCulture);
            }
        }
        
        public static string FWU_TT_Step4_2 {
            get {
                return ResourceManager.GetString("FWU_TT_Step4_2", resourceCulture);
            }
        }
        
        public static string FWU_TT_Step5_1 {
            get {
                return ResourceManager.GetString("FWU_TT_Step5_1", resourceCulture);
            }
        }
        
        public static string FWU_TT_Step5_2 {
            get {
                return ResourceManager.GetString("FWU_TT_Step5_2", resourceCulture);
            }
        }
        
        public static string FWU_UpdateState {
            get {
                return ResourceManager.GetString("FWU_UpdateState", resourceCulture);
            }
        }
        
        public static string FWU_Upgrade {
            get {
                return ResourceManager.GetString("FWU_Upgrade", resourceCulture);
            }
        }
        
        public static string FWU_Upgrade_Check {
            get {
                return ResourceManager.GetString("FWU_Upgrade_Check", resourceCulture);
            }
        }
        
        public static string FWU_Upgrade_CheckSum {
            get {
                return ResourceManager.GetString("FWU_Upgrade_CheckSum", resourceCulture);
            }
        }
        
        public static string FWU_Upgrade_Desc1 {
            get {
                return ResourceManager.GetString("FWU_Upgrade_Desc1", resourceCulture);
            }
        }
        
        public static string FWU_Upgrade_Desc2 {
            get {
                return ResourceManager.GetString("FWU_Upgrade_Desc2", resourceCulture);
            }
        }
        
        public static string FWU_Upgrade_PopupDesc1 {
            get {
                return ResourceManager.GetString("FWU_Upgrade_PopupDesc1", resourceCulture);
            }
        }
        
        public static string FWU_Upgrade_PopupDesc2 {
            get {
                return ResourceManager.GetString("FWU_Upgrade_PopupDesc2", resourceCulture);
            }
        }
        
        public static string FWU_Upgrade_PopupTitle {
            get {
                return ResourceManager.GetString("FWU_Upgrade_PopupTitle", resourceCulture);
            }
        }
        
        public static string FWU_UpgradeConfirm {
            get {
                return ResourceManager.GetString("FWU_UpgradeConfirm", resourceCulture);
            }
        }
        
        public static string FWU_UpgradeDeviceList {
            get {
                return ResourceManager.GetString("FWU_UpgradeDeviceList", resourceCulture);
            }
        }
        
        public static string FWU_UpgradeInfo {
            get {
                return ResourceManager.GetString("FWU_UpgradeInfo", resourceCulture);
            }
        }
        
        public static string FWU_UpgradeStarted {
            get {
                return ResourceManager.GetString("FWU_UpgradeStarted", resourceCulture);
            }
        }
        
        public static string FWU_WaitForModeChange {
            get {
                return ResourceManager.GetString("FWU_WaitForModeChange", resourceCulture);
            }
        }
        
        public static string FWU_YES {
            get {
                return ResourceManager.GetString("FWU_YES", resourceCulture);
            }
        }
        
        public static string ICW_ADD_CONNECTION {
            get {
                return ResourceManager.GetString("ICW_ADD_CONNECTION", resourceCulture);
            }
        }
        
        public static string ICW_ADD_MODEM {
            get {
                return ResourceManager.GetString("ICW_ADD_MODEM", resourceCulture);
            }
        }
        
        public static string ICW_ADVANCED_SETTING {
            get {
                return ResourceManager.GetString("ICW_ADVANCED_SETTING", resourceCulture);
            }
        }
        
        public static string ICW_APN_NAME {
            get {
                return ResourceManager.GetString("ICW_APN_NAME", resourceCulture);
            }
        }
        
        public static string ICW_CANCEL {
            get {
                return ResourceManager.GetString("ICW_CANCEL", resourceCulture);
            }
        }
        
        public static string ICW_CONNECT_SETTING {
            get {
                return ResourceManager.GetString("ICW_CONNECT_SETTING", resourceCulture);
            }
        }
        
        public static string ICW_CONNECTED_INTERNET {
            get {
                return ResourceManager.GetString("ICW_CONNECTED_INTERNET", resourceCulture);
            }
        }
        
        public static string ICW_CONNECTION_NAME {
            get {
                return ResourceManager.GetString("ICW_CONNECTION_NAME", resourceCulture);
            }
        }
        
        public static string ICW_COUNTRY_PROVIDER {
            get {
                return ResourceManager.GetString("ICW_COUNTRY_PROVIDER", resourceCulture);
            }
        }
        
        public static string ICW_DEVICE_CONNECT_SETTING {
            get {
                return ResourceManager.GetString("ICW_DEVICE_CONNECT_SETTING", resourceCulture);
            }
        }
        
        public static string ICW_DEVICE_DISCONNECTED {
            get {
                return ResourceManager.GetString("ICW_DEVICE_DISCONNECTED", resourceCulture);
            }
        }
        
        public static string ICW_DNS_AUTO {
            get {
                return ResourceManager.GetString("ICW_DNS_AUTO", resourceCulture);
            }
        }
        
        public static string ICW_DNS_MANUALLY {
            get {
                return ResourceManager.GetString("ICW_DNS_MANUALLY", resourceCulture);
            }
        }
        
        public static string ICW_DNS_SETTING {
            get {
                return ResourceManager.GetString("ICW_DNS_SETTING", resourceCulture);
            }
        }
        
        public static string ICW_ID {
            get {
                return ResourceManager.GetString("ICW_ID", resourceCulture);
            }
        }
        
        public static string ICW_INTERNET {
            get {
                return ResourceManager.GetString("ICW_INTERNET", resourceCulture);
            }
        }
        
        public static string ICW_INVALID_DEVICE {
            get {
                return ResourceManager.GetString("ICW_INVALID_DEVICE", resourceCulture);
            }
        }
        
        public static string ICW_MOBILE {
            get {
                return ResourceManager.GetString("ICW_MOBILE", resourceCulture);
            }
        }
        
        public static string ICW_MOVE {
            get {
                return ResourceManager.GetString("ICW_MOVE", resourceCulture);
            }
        }
        
        public static string ICW_MSG_CHANGE_CONNECTING_MODE {
            get {
                return ResourceManager.GetString("ICW_MSG_CHANGE_CONNECTING_MODE", resourceCulture);
            }
        }
        
        public static string ICW_MSG_CONFIRM_DESCONNECT {
            get {
                return ResourceManager.GetString("ICW_MSG_CONFIRM_DESCONNECT", resourceCulture);
            }
        }
        
        public static string ICW_MSG_Confirm_DUNConnect {
            get {
                return ResourceManager.GetString("ICW_MSG_Confirm_DUNConnect", resourceCulture);
            }
        }
        
        public static string ICW_MSG_FAIL_CONNECTIONSTOP {
            get {
                return ResourceManager.GetString("ICW_MSG_FAIL_CONNECTIONSTOP", resourceCulture);
            }
        }
        
        public static string ICW_MSG_INTERNET_CONNECTING {
            get {
                return ResourceManager.GetString("ICW_MSG_INTERNET_CONNECTING", resourceCulture);
            }
        }
        
        public static string ICW_MSG_INVALID_IP {
            get {
                return ResourceManager.GetString("ICW_MSG_INVALID_IP", resourceCulture);
            }
        }
        
        public static string ICW_MSG_MAIN_DESC {
            get {
                return ResourceManager.GetString("ICW_MSG_MAIN_DESC", resourceCulture);
            }
        }
        
        public static string ICW_MSG_MAX_ADD {
            get {
                return ResourceManager.GetString("ICW_MSG_MAX_ADD", resourceCulture);
            }
        }
        
        public static string ICW_MSG_MAX_CONNECTION_SETTING {
            get {
                return ResourceManager.GetString("ICW_MSG_MAX_CONNECTION_SETTING", resourceCulture);
            }
        }
        
        public static string ICW_MSG_NO_CONNECTING_INFO {
            get {
                return ResourceManager.GetString("ICW_MSG_NO_CONNECTING_INFO", resourceCulture);
            }
        }
        
        public static string ICW_MSG_NO_MODEM_DEVICE {
            get {
                return ResourceManager.GetString("ICW_MSG_NO_MODEM_DEVICE", resourceCulture);
            }
        }
        
        public static string ICW_MSG_NOT_ALLOWED_CLOSE_FUNC {
            get {
                return ResourceManager.GetString("ICW_MSG_NOT_ALLOWED_CLOSE_FUNC", resourceCulture);
            }
        }
        
        public static string ICW_MSG_NOTSUPPORT_DEVICE {
            get {
                return ResourceManager.GetString("ICW_MSG_NOTSUPPORT_DEVICE", resourceCulture);
            }
        }
        
        public static string ICW_MSG_NOTSUPPORT_RETRY {
            get {
                return ResourceManager.GetString("ICW_MSG_NOTSUPPORT_RETRY", resourceCulture);
            }
        }
        
        public static string ICW_MSG_RAS_FAILED {
            get {
                return ResourceManager.GetString("ICW_MSG_RAS_FAILED", resourceCulture);
            }
        }
        
        public static string ICW_MSG_READY_CONNECT {
            get {
                return ResourceManager.GetString("ICW_MSG_READY_CONNECT", resourceCulture);
            }
        }
        
        public static string ICW_MSG_SETTING_CONNECTING {
            get {
                return ResourceManager.GetString("ICW_MSG_SETTING_CONNECTING", resourceCulture);
            }
        }
        
        public static string ICW_MSG_STOP_CONNECTIONJOB {
            get {
                return ResourceManager.GetString("ICW_MSG_STOP_CONNECTIONJOB", resourceCulture);
            }
        }
        
        public static string ICW_MSG_USED_OTHERAPP {
            get {
                return ResourceManager.GetString("ICW_MSG_USED_OTHERAPP", resourceCulture);
            }
        }
        
        public static string ICW_NO_DEVICE {
            get {
                return ResourceManager.GetString("ICW_NO_DEVICE", resourceCulture);
            }
        }
        
        public static string ICW_NO_RESPONSE_FROM_PROVIDER {
            get {
                return ResourceManager.GetString("ICW_NO_RESPONSE_FROM_PROVIDER", resourceCulture);
            }
        }
        
        public static string ICW_OK {
            get {
                return ResourceManager.GetString("ICW_OK", resourceCulture);
            }
        }
        
        public static string ICW_PASSWORD {
            get {
                return ResourceManager.GetString("ICW_PASSWORD", resourceCulture);
            }
        }
        
        public static string ICW_PHONENUMBER {
            get {
                return ResourceManager.GetString("ICW_PHONENUMBER", resourceCulture);
            }
        }
        
        public static string ICW_PRIMARY_DNS {
            get {
                return ResourceManager.GetString("ICW_PRIMARY_DNS", resourceCulture);
            }
        }
        
        public static string ICW_READY_TO_CONNECT {
            get {
                return ResourceManager.GetString("ICW_READY_TO_CONNECT", resourceCulture);
            }
        }
        
        public static string ICW_RETRY {
            get {
                return ResourceManager.GetString("ICW_RETRY", resourceCulture);
            }
        }
        
        public static string ICW_SECOND_DNS {
            get {
                return ResourceManager.GetString("ICW_SECOND_DNS", resourceCulture);
            }
        }
        
        public static string ICW_SELECT_COUNTRY {
            get {
                return ResourceManager.GetString("ICW_SELECT_COUNTRY", resourceCulture);
            }
        }
        
        public static string ICW_SELECT_MODEM {
            get {
                return ResourceManager.GetString("ICW_SELECT_MODEM", resourceCulture);
            }
        }
        
        public static string ICW_SELECT_PROVIDER {
            get {
                return ResourceManager.GetString("ICW_SELECT_PROVIDER", resourceCulture);
            }
        }
        
        public static string ICW_SETTING_INVALID {
            get {
                return ResourceManager.GetString("ICW_SETTING_INVALID", resourceCulture);
            }
        }
        
        public static string ICW_TRY_CONNECT {
            get {
                return ResourceManager.GetString("ICW_TRY_CONNECT", resourceCulture);
            }
        }
        
        public static string ICW_TT_ADD_CONNECTION_NAME_BODY {
            get {
                return ResourceManager.GetString("ICW_TT_ADD_CONNECTION_NAME_BODY", resourceCulture);
            }
        }
        
        public static string ICW_TT_ADD_CONNECTION_NAME_TITLE {
            get {
                return ResourceManager.GetString("ICW_TT_ADD_CONNECTION_NAME_TITLE", resourceCulture);
            }
        }
        
        public static string ICW_TT_ADD_CONNECTIONNAME_1 {
            get {
                return ResourceManager.GetString("ICW_TT_ADD_CONNECTIONNAME_1", resourceCulture);
            }
        }
        
        public static string ICW_TT_ADD_CONNECTIONNAME_2 {
            get {
                return ResourceManager.GetString("ICW_TT_ADD_CONNECTIONNAME_2", resourceCulture);
            }
        }
        
        public static string ICW_TT_ADD_MODEM_BODY {
            get {
                return ResourceManager.GetString("ICW_TT_ADD_MODEM_BODY", resourceCulture);
            }
        }
        
        public static string ICW_TT_ADD_MODEM_TITLE {
            get {
                return ResourceManager.GetString("ICW_TT_ADD_MODEM_TITLE", resourceCulture);
            }
        }
        
        public static string ICW_TT_ADDMODEM_1 {
            get {
                return ResourceManager.GetString("ICW_TT_ADDMODEM_1", resourceCulture);
            }
        }
        
        public static string ICW_TT_ADDMODEM_2 {
            get {
                return ResourceManager.GetString("ICW_TT_ADDMODEM_2", resourceCulture);
            }
        }
        
        public static string ICW_TT_ADV_SETTING_1 {
            get {
                return ResourceManager.GetString("ICW_TT_ADV_SETTING_1", resourceCulture);
            }
        }
        
        public static string ICW_TT_ADV_SETTING_2 {
            get {
                return ResourceManager.GetString("ICW_TT_ADV_SETTING_2", resourceCulture);
            }
        }
        
        public static string ICW_TT_ADV_SETTING_BODY {
            get {
                return ResourceManager.GetString("ICW_TT_ADV_SETTING_BODY", resourceCulture);
            }
        }
        
        public static string ICW_TT_ADV_SETTING_TITLE {
            get {
                return ResourceManager.GetString("ICW_TT_ADV_SETTING_TITLE", resourceCulture);
            }
        }
        
        public static string ICW_TT_CHOICE_BODY {
            get {
                return ResourceManager.GetString("ICW_TT_CHOICE_BODY", resourceCulture);
            }
        }
        
        public static string ICW_TT_CHOICE_TITLE {
            get {
                return ResourceManager.GetString("ICW_TT_CHOICE_TITLE", resourceCulture);
            }
        }
        
        public static string ICW_TT_CONNAME_DELBTN_1 {
            get {
                return ResourceManager.GetString("ICW_TT_CONNAME_DELBTN_1", resourceCulture);
            }
        }
        
        public static string ICW_TT_CONNECT_DISCON_1 {
            get {
                return ResourceManager.GetString("ICW_TT_CONNECT_DISCON_1", resourceCulture);
            }
        }
        
        public static string ICW_TT_CONNECT_DISCON_2 {
            get {
                return ResourceManager.GetString("ICW_TT_CONNECT_DISCON_2", resourceCulture);
            }
        }
        
        public static string ICW_TT_CONNECT_DISCONNECT_BODY {
            get {
                return ResourceManager.GetString("ICW_TT_CONNECT_DISCONNECT_BODY", resourceCulture);
            }
        }
        
        public static string ICW_TT_CONNECT_DISCONNECT_TITLE {
            get {
                return ResourceManager.GetString("ICW_TT_CONNECT_DISCONNECT_TITLE", resourceCulture);
            }
        }
        
        public static string ICW_TT_DELETE_CONNECT_ITEM_BODY {
            get {
                return ResourceManager.GetString("ICW_TT_DELETE_CONNECT_ITEM_BODY", resourceCulture);
            }
        }
        
        public static string ICW_TT_SELECT_DEVICE_1 {
            get {
                return ResourceManager.GetString("ICW_TT_SELECT_DEVICE_1", resourceCulture);
            }
        }
        
        public static string ICW_TT_SELECT_DEVICE_2 {
            get {
                return ResourceManager.GetString("ICW_TT_SELECT_DEVICE_2", resourceCulture);
            }
        }
        
        public static string ICW_TT_SETTING_1 {
            get {
                return ResourceManager.GetString("ICW_TT_SETTING_1", resourceCulture);
            }
        }
        
        public static string ICW_TT_SETTING_2 {
            get {
                return ResourceManager.GetString("ICW_TT_SETTING_2", resourceCulture);
            }
        }
        
        public static string ICW_TT_SETTING_BODY {
            get {
                return ResourceManager.GetString("ICW_TT_SETTING_BODY", resourceCulture);
            }
        }
        
        public static string ICW_TT_SETTING_TITLE {
            get {
                return ResourceManager.GetString("ICW_TT_SETTING_TITLE", resourceCulture);
            }
        }
        
        public static string ICW_WIDGET_DESCRIPTION {
            get {
                return ResourceManager.GetString("ICW_WIDGET_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string ICW_WIDGET_NAME {
            get {
                return ResourceManager.GetString("ICW_WIDGET_NAME", resourceCulture);
            }
        }
        
        public static string IEW_ACTUAL_SIZE {
            get {
                return ResourceManager.GetString("IEW_ACTUAL_SIZE", resourceCulture);
            }
        }
        
        public static string IEW_ACTUAL_SIZE1 {
            get {
                return ResourceManager.GetString("IEW_ACTUAL_SIZE1", resourceCulture);
            }
        }
        
        public static string IEW_ADAPT {
            get {
                return ResourceManager.GetString("IEW_ADAPT", resourceCulture);
            }
        }
        
        public static string IEW_ADAPTVALUEMSG {
            get {
                return ResourceManager.GetString("IEW_ADAPTVALUEMSG", resourceCulture);
            }
        }
        
        public static string IEW_ALREADYEXISTMSG {
            get {
                return ResourceManager.GetString("IEW_ALREADYEXISTMSG", resourceCulture);
            }
        }
        
        public static string IEW_Angle {
            get {
                return ResourceManager.GetString("IEW_Angle", resourceCulture);
            }
        }
        
        public static string IEW_Angle1 {
            get {
                return ResourceManager.GetString("IEW_Angle1", resourceCulture);
            }
        }
        
        public static string IEW_Angle11 {
            get {
                return ResourceManager.GetString("IEW_Angle11", resourceCulture);
            }
        }
        
        public static string IEW_Angle2 {
            get {
                return ResourceManager.GetString("IEW_Angle2", resourceCulture);
            }
        }
        
        public static string IEW_AUTOCORRECT {
            get {
                return ResourceManager.GetString("IEW_AUTOCORRECT", resourceCulture);
            }
        }
    }
}
