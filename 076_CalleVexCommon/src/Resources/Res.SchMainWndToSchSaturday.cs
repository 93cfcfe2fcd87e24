namespace CalleVex.Common.Resources {
    public partial class Res {
        
        public static string SCH_MainWnd_CalTye_Hobby {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Hobby", resourceCulture);
            }
        }

        public static string SCH_MainWnd_CalTye_Holiday {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Holiday", resourceCulture);
            }
        }

        public static string SCH_MainWnd_CalTye_Hospital {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Hospital", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Important {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Important", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Individual {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Individual", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Mess {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Mess", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Metting {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Metting", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Other {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Other", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Private {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Private", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Scheduler {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Scheduler", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_School {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_School", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Shopping {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Shopping", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Song {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Song", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Special {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Special", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Sports {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Sports", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Test {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Test", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Travel {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Travel", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_TraverlForWork {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_TraverlForWork", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Wedding {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Wedding", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_CalTye_Work {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Work", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_custom {
            get {
                return ResourceManager.GetString("SCH_MainWnd_custom", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_days {
            get {
                return ResourceManager.GetString("SCH_MainWnd_days", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_DDayTitle {
            get {
                return ResourceManager.GetString("SCH_MainWnd_DDayTitle", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_DeleteItem {
            get {
                return ResourceManager.GetString("SCH_MainWnd_DeleteItem", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_DeleteItems {
            get {
                return ResourceManager.GetString("SCH_MainWnd_DeleteItems", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Done {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Done", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_EndDateError {
            get {
                return ResourceManager.GetString("SCH_MainWnd_EndDateError", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_EveryDayOfMonth {
            get {
                return ResourceManager.GetString("SCH_MainWnd_EveryDayOfMonth", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_EveryDayOfWeek {
            get {
                return ResourceManager.GetString("SCH_MainWnd_EveryDayOfWeek", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_EveryMonthDay {
            get {
                return ResourceManager.GetString("SCH_MainWnd_EveryMonthDay", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_ExpireDateError {
            get {
                return ResourceManager.GetString("SCH_MainWnd_ExpireDateError", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_LockedAddError {
            get {
                return ResourceManager.GetString("SCH_MainWnd_LockedAddError", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_LockedLoadError {
            get {
                return ResourceManager.GetString("SCH_MainWnd_LockedLoadError", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_LockedSaveError {
            get {
                return ResourceManager.GetString("SCH_MainWnd_LockedSaveError", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_LockedSyncError {
            get {
                return ResourceManager.GetString("SCH_MainWnd_LockedSyncError", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_MaxTextLength {
            get {
                return ResourceManager.GetString("SCH_MainWnd_MaxTextLength", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Month {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Month", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly_April {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly_April", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly_August {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly_August", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly_December {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly_December", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly_February {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly_February", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly_January {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly_January", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly_July {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly_July", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly_June {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly_June", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly_March {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly_March", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly_May {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly_May", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly_November {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly_November", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly_October {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly_October", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Monthly_September {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Monthly_September", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_MyComputer {
            get {
                return ResourceManager.GetString("SCH_MainWnd_MyComputer", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_New_Schedule {
            get {
                return ResourceManager.GetString("SCH_MainWnd_New_Schedule", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_NoDeviceFile {
            get {
                return ResourceManager.GetString("SCH_MainWnd_NoDeviceFile", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_None {
            get {
                return ResourceManager.GetString("SCH_MainWnd_None", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_none1 {
            get {
                return ResourceManager.GetString("SCH_MainWnd_none1", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_NoScheduler {
            get {
                return ResourceManager.GetString("SCH_MainWnd_NoScheduler", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_NotSupportSche {
            get {
                return ResourceManager.GetString("SCH_MainWnd_NotSupportSche", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Number_April {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Number_April", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Number_August {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Number_August", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Number_December {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Number_December", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Number_February {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Number_February", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Number_January {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Number_January", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Number_July {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Number_July", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Number_June {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Number_June", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Number_March {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Number_March", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Number_May {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Number_May", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Number_November {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Number_November", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Number_October {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Number_October", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Number_September {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Number_September", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Once {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Once", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_OnDueDate {
            get {
                return ResourceManager.GetString("SCH_MainWnd_OnDueDate", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Open1 {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Open1", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_PleaseConnect {
            get {
                return ResourceManager.GetString("SCH_MainWnd_PleaseConnect", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Priority {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Priority", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Priority_High {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Priority_High", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Priority_Low {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Priority_Low", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Priority_None {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Priority_None", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Priority_Normal {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Priority_Normal", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Reminder_Custom {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Reminder_Custom", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Reminder_Day {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Reminder_Day", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Reminder_Hours {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Reminder_Hours", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Reminder_Minutes {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Reminder_Minutes", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Reminder_Week {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Reminder_Week", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Reminder_Weeks {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Reminder_Weeks", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Repeat_EveryDay {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Repeat_EveryDay", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Repeat_EveryMonth {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Repeat_EveryMonth", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Repeat_EveryTwoWeeks {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Repeat_EveryTwoWeeks", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Repeat_EveryWeek {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Repeat_EveryWeek", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Repeat_EveryYear {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Repeat_EveryYear", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Repeat_Off {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Repeat_Off", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_RepeatError {
            get {
                return ResourceManager.GetString("SCH_MainWnd_RepeatError", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_SelectDate {
            get {
                return ResourceManager.GetString("SCH_MainWnd_SelectDate", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_SelectDeleteItem {
            get {
                return ResourceManager.GetString("SCH_MainWnd_SelectDeleteItem", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_SelectFile {
            get {
                return ResourceManager.GetString("SCH_MainWnd_SelectFile", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_SerializeFail {
            get {
                return ResourceManager.GetString("SCH_MainWnd_SerializeFail", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_SyncDone {
            get {
                return ResourceManager.GetString("SCH_MainWnd_SyncDone", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Synchronization {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Synchronization", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_TimerSetting {
            get {
                return ResourceManager.GetString("SCH_MainWnd_TimerSetting", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_UnDone {
            get {
                return ResourceManager.GetString("SCH_MainWnd_UnDone", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Weekly {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Weekly", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_WidgetInfo {
            get {
                return ResourceManager.GetString("SCH_MainWnd_WidgetInfo", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Year {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Year", resourceCulture);
            }
        }
        
        public static string SCH_MainWnd_Yearly {
            get {
                return ResourceManager.GetString("SCH_MainWnd_Yearly", resourceCulture);
            }
        }
        
        public static string SCH_Message_Importing_Scheduler {
            get {
                return ResourceManager.GetString("SCH_Message_Importing_Scheduler", resourceCulture);
            }
        }
        
        public static string SCH_MetaData_DeviceInfoLoadingFail {
            get {
                return ResourceManager.GetString("SCH_MetaData_DeviceInfoLoadingFail", resourceCulture);
            }
        }
        
        public static string SCH_MetaDAta_IsNotProperty {
            get {
                return ResourceManager.GetString("SCH_MetaDAta_IsNotProperty", resourceCulture);
            }
        }
        
        public static string SCH_MobilePhone {
            get {
                return ResourceManager.GetString("SCH_MobilePhone", resourceCulture);
            }
        }
        
        public static string SCH_Monday {
            get {
                return ResourceManager.GetString("SCH_Monday", resourceCulture);
            }
        }
        
        public static string SCH_Month {
            get {
                return ResourceManager.GetString("SCH_Month", resourceCulture);
            }
        }
        
        public static string SCH_Month1 {
            get {
                return ResourceManager.GetString("SCH_Month1", resourceCulture);
            }
        }
        
        public static string SCH_Monthly {
            get {
                return ResourceManager.GetString("SCH_Monthly", resourceCulture);
            }
        }
        
        public static string SCH_MonthView {
            get {
                return ResourceManager.GetString("SCH_MonthView", resourceCulture);
            }
        }
        
        public static string SCH_Never {
            get {
                return ResourceManager.GetString("SCH_Never", resourceCulture);
            }
        }
        
        public static string SCH_NoConnectedDev {
            get {
                return ResourceManager.GetString("SCH_NoConnectedDev", resourceCulture);
            }
        }
        
        public static string SCH_NoData {
            get {
                return ResourceManager.GetString("SCH_NoData", resourceCulture);
            }
        }
        
        public static string SCH_NoSelectedItem {
            get {
                return ResourceManager.GetString("SCH_NoSelectedItem", resourceCulture);
            }
        }
        
        public static string SCH_Notify_InvalidAccount1 {
            get {
                return ResourceManager.GetString("SCH_Notify_InvalidAccount1", resourceCulture);
            }
        }
        
        public static string SCH_Notify_InvalidAccount2 {
            get {
                return ResourceManager.GetString("SCH_Notify_InvalidAccount2", resourceCulture);
            }
        }
        
        public static string SCH_OffDay {
            get {
                return ResourceManager.GetString("SCH_OffDay", resourceCulture);
            }
        }
        
        public static string SCH_Open {
            get {
                return ResourceManager.GetString("SCH_Open", resourceCulture);
            }
        }
        
        public static string SCH_Open_Scheduler {
            get {
                return ResourceManager.GetString("SCH_Open_Scheduler", resourceCulture);
            }
        }
        
        public static string SCH_OpenDevice {
            get {
                return ResourceManager.GetString("SCH_OpenDevice", resourceCulture);
            }
        }
        
        public static string SCH_OpenedFileOverwrite {
            get {
                return ResourceManager.GetString("SCH_OpenedFileOverwrite", resourceCulture);
            }
        }
        
        public static string SCH_OpeningFile {
            get {
                return ResourceManager.GetString("SCH_OpeningFile", resourceCulture);
            }
        }
        
        public static string SCH_OpenPCData {
            get {
                return ResourceManager.GetString("SCH_OpenPCData", resourceCulture);
            }
        }
        
        public static string SCH_OpenPCData1 {
            get {
                return ResourceManager.GetString("SCH_OpenPCData1", resourceCulture);
            }
        }
        
        public static string SCH_OTHERDEVICE {
            get {
                return ResourceManager.GetString("SCH_OTHERDEVICE", resourceCulture);
            }
        }
        
        public static string SCH_Outlook {
            get {
                return ResourceManager.GetString("SCH_Outlook", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_BeforeSync {
            get {
                return ResourceManager.GetString("SCH_Outlook_BeforeSync", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_Complete {
            get {
                return ResourceManager.GetString("SCH_Outlook_Complete", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_DiffItem {
            get {
                return ResourceManager.GetString("SCH_Outlook_DiffItem", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_FildInfoHide {
            get {
                return ResourceManager.GetString("SCH_Outlook_FildInfoHide", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_FildInfoShow {
            get {
                return ResourceManager.GetString("SCH_Outlook_FildInfoShow", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_NotConnected {
            get {
                return ResourceManager.GetString("SCH_Outlook_NotConnected", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_ProgressInfoHide {
            get {
                return ResourceManager.GetString("SCH_Outlook_ProgressInfoHide", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_ProgressInfoShow {
            get {
                return ResourceManager.GetString("SCH_Outlook_ProgressInfoShow", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_ResultHide {
            get {
                return ResourceManager.GetString("SCH_Outlook_ResultHide", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_Saving {
            get {
                return ResourceManager.GetString("SCH_Outlook_Saving", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_Skip {
            get {
                return ResourceManager.GetString("SCH_Outlook_Skip", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_Stop {
            get {
                return ResourceManager.GetString("SCH_Outlook_Stop", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_Stopped {
            get {
                return ResourceManager.GetString("SCH_Outlook_Stopped", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_SupplyAll {
            get {
                return ResourceManager.GetString("SCH_Outlook_SupplyAll", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_Sync {
            get {
                return ResourceManager.GetString("SCH_Outlook_Sync", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_UpdateInfoHide {
            get {
                return ResourceManager.GetString("SCH_Outlook_UpdateInfoHide", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_UpdateInfoShow {
            get {
                return ResourceManager.GetString("SCH_Outlook_UpdateInfoShow", resourceCulture);
            }
        }
        
        public static string SCH_Outlook_WannaSync {
            get {
                return ResourceManager.GetString("SCH_Outlook_WannaSync", resourceCulture);
            }
        }
        
        public static string SCH_OutlookStyle_LeapMonth {
            get {
                return ResourceManager.GetString("SCH_OutlookStyle_LeapMonth", resourceCulture);
            }
        }
        
        public static string SCH_OutlookStyle_LunarMonth {
            get {
                return ResourceManager.GetString("SCH_OutlookStyle_LunarMonth", resourceCulture);
            }
        }
        
        public static string SCH_OutlookStyle_Month {
            get {
                return ResourceManager.GetString("SCH_OutlookStyle_Month", resourceCulture);
            }
        }
        
        public static string SCH_OutlookSync {
            get {
                return ResourceManager.GetString("SCH_OutlookSync", resourceCulture);
            }
        }
        
        public static string SCH_OutlookSync_1Month {
            get {
                return ResourceManager.GetString("SCH_OutlookSync_1Month", resourceCulture);
            }
        }
        
        public static string SCH_OutlookSync_1Week {
            get {
                return ResourceManager.GetString("SCH_OutlookSync_1Week", resourceCulture);
            }
        }
        
        public static string SCH_OutlookSync_3Month {
            get {
                return ResourceManager.GetString("SCH_OutlookSync_3Month", resourceCulture);
            }
        }
        
        public static string SCH_OutlookSync_6Month {
            get {
                return ResourceManager.GetString("SCH_OutlookSync_6Month", resourceCulture);
            }
        }
        
        public static string SCH_OutlookSync_AfterToday {
            get {
                return ResourceManager.GetString("SCH_OutlookSync_AfterToday", resourceCulture);
            }
        }
        
        public static string SCH_OutlookSync_ResetDate {
            get {
                return ResourceManager.GetString("SCH_OutlookSync_ResetDate", resourceCulture);
            }
        }
        
        public static string SCH_OverflowDday {
            get {
                return ResourceManager.GetString("SCH_OverflowDday", resourceCulture);
            }
        }
        
        public static string SCH_OverflowSchedule {
            get {
                return ResourceManager.GetString("SCH_OverflowSchedule", resourceCulture);
            }
        }
        
        public static string SCH_OverflowTodo {
            get {
                return ResourceManager.GetString("SCH_OverflowTodo", resourceCulture);
            }
        }
        
        public static string SCH_PatternEdit {
            get {
                return ResourceManager.GetString("SCH_PatternEdit", resourceCulture);
            }
        }
        
        public static string SCH_PC {
            get {
                return ResourceManager.GetString("SCH_PC", resourceCulture);
            }
        }
        
        public static string SCH_PC_OVERWRITE {
            get {
                return ResourceManager.GetString("SCH_PC_OVERWRITE", resourceCulture);
            }
        }
        
        public static string SCH_PCFileOpenYesNoCancel {
            get {
                return ResourceManager.GetString("SCH_PCFileOpenYesNoCancel", resourceCulture);
            }
        }
        
        public static string SCH_PCSaveCancel {
            get {
                return ResourceManager.GetString("SCH_PCSaveCancel", resourceCulture);
            }
        }
        
        public static string SCH_PM {
            get {
                return ResourceManager.GetString("SCH_PM", resourceCulture);
            }
        }
        
        public static string SCH_PM1 {
            get {
                return ResourceManager.GetString("SCH_PM1", resourceCulture);
            }
        }
        
        public static string SCH_PopupDisconnectWhileWorking {
            get {
                return ResourceManager.GetString("SCH_PopupDisconnectWhileWorking", resourceCulture);
            }
        }
        
        public static string SCH_Print {
            get {
                return ResourceManager.GetString("SCH_Print", resourceCulture);
            }
        }
        
        public static string SCH_Print_All {
            get {
                return ResourceManager.GetString("SCH_Print_All", resourceCulture);
            }
        }
        
        public static string SCH_Print_NowPage {
            get {
                return ResourceManager.GetString("SCH_Print_NowPage", resourceCulture);
            }
        }
        
        public static string SCH_Print_Section {
            get {
                return ResourceManager.GetString("SCH_Print_Section", resourceCulture);
            }
        }
        
        public static string SCH_Print_Select {
            get {
                return ResourceManager.GetString("SCH_Print_Select", resourceCulture);
            }
        }
        
        public static string SCH_Print_SelectedArea {
            get {
                return ResourceManager.GetString("SCH_Print_SelectedArea", resourceCulture);
            }
        }
        
        public static string SCH_Priority {
            get {
                return ResourceManager.GetString("SCH_Priority", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_AtTheDay {
            get {
                return ResourceManager.GetString("SCH_Recurrence_AtTheDay", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_Daily {
            get {
                return ResourceManager.GetString("SCH_Recurrence_Daily", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_DoesNotEnd {
            get {
                return ResourceManager.GetString("SCH_Recurrence_DoesNotEnd", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_EndsAfter {
            get {
                return ResourceManager.GetString("SCH_Recurrence_EndsAfter", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_EndsAfter1 {
            get {
                return ResourceManager.GetString("SCH_Recurrence_EndsAfter1", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_EndsAfter2 {
            get {
                return ResourceManager.GetString("SCH_Recurrence_EndsAfter2", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_EndsOn {
            get {
                return ResourceManager.GetString("SCH_Recurrence_EndsOn", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_ExpireDate {
            get {
                return ResourceManager.GetString("SCH_Recurrence_ExpireDate", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_Monthly {
            get {
                return ResourceManager.GetString("SCH_Recurrence_Monthly", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_Occurrence {
            get {
                return ResourceManager.GetString("SCH_Recurrence_Occurrence", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_PatternEnds {
            get {
                return ResourceManager.GetString("SCH_Recurrence_PatternEnds", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_PatternStarts {
            get {
                return ResourceManager.GetString("SCH_Recurrence_PatternStarts", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_Weekly {
            get {
                return ResourceManager.GetString("SCH_Recurrence_Weekly", resourceCulture);
            }
        }
        
        public static string SCH_Recurrence_Yearly {
            get {
                return ResourceManager.GetString("SCH_Recurrence_Yearly", resourceCulture);
            }
        }
        
        public static string SCH_RecurrenceEndValid {
            get {
                return ResourceManager.GetString("SCH_RecurrenceEndValid", resourceCulture);
            }
        }
        
        public static string SCH_RecurrenceRemove {
            get {
                return ResourceManager.GetString("SCH_RecurrenceRemove", resourceCulture);
            }
        }
        
        public static string SCH_RecurrenceValid {
            get {
                return ResourceManager.GetString("SCH_RecurrenceValid", resourceCulture);
            }
        }
        
        public static string SCH_ReleasePassword {
            get {
                return ResourceManager.GetString("SCH_ReleasePassword", resourceCulture);
            }
        }
        
        public static string SCH_ReleasePasswordTitle {
            get {
                return ResourceManager.GetString("SCH_ReleasePasswordTitle", resourceCulture);
            }
        }
        
        public static string SCH_Repeat {
            get {
                return ResourceManager.GetString("SCH_Repeat", resourceCulture);
            }
        }
        
        public static string SCH_Saturday {
            get {
                return ResourceManager.GetString("SCH_Saturday", resourceCulture);
            }
        }
    }
}
