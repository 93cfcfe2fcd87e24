namespace CalleVex.Common.Resources {
    
    
    public partial class Res {
        
        public static string SCH_SaveSelected {
            get {
                return ResourceManager.GetString("SCH_SaveSelected", resourceCulture);
            }
        }
        
        public static string SCH_SavetoPC {
            get {
                return ResourceManager.GetString("SCH_SavetoPC", resourceCulture);
            }
        }
        
        public static string SCH_Scheduler_Title {
            get {
                return ResourceManager.GetString("SCH_Scheduler_Title", resourceCulture);
            }
        }
        
        public static string SCH_Second {
            get {
                return ResourceManager.GetString("SCH_Second", resourceCulture);
            }
        }
        
        public static string SCH_Select_others {
            get {
                return ResourceManager.GetString("SCH_Select_others", resourceCulture);
            }
        }
        
        public static string SCH_SelectAll {
            get {
                return ResourceManager.GetString("SCH_SelectAll", resourceCulture);
            }
        }
        
        public static string SCH_SelectDateItem {
            get {
                return ResourceManager.GetString("SCH_SelectDateItem", resourceCulture);
            }
        }
        
        public static string SCH_SelectedIcon {
            get {
                return ResourceManager.GetString("SCH_SelectedIcon", resourceCulture);
            }
        }
        
        public static string SCH_SendedFile {
            get {
                return ResourceManager.GetString("SCH_SendedFile", resourceCulture);
            }
        }
        
        public static string SCH_SendtoPhone {
            get {
                return ResourceManager.GetString("SCH_SendtoPhone", resourceCulture);
            }
        }
        
        public static string SCH_SET_Complete {
            get {
                return ResourceManager.GetString("SCH_SET_Complete", resourceCulture);
            }
        }
        
        public static string SCH_SET_Reminder {
            get {
                return ResourceManager.GetString("SCH_SET_Reminder", resourceCulture);
            }
        }
        
        public static string SCH_ShortFriday {
            get {
                return ResourceManager.GetString("SCH_ShortFriday", resourceCulture);
            }
        }
        
        public static string SCH_ShortFriday1 {
            get {
                return ResourceManager.GetString("SCH_ShortFriday1", resourceCulture);
            }
        }
        
        public static string SCH_ShortMonday {
            get {
                return ResourceManager.GetString("SCH_ShortMonday", resourceCulture);
            }
        }
        
        public static string SCH_ShortMonday1 {
            get {
                return ResourceManager.GetString("SCH_ShortMonday1", resourceCulture);
            }
        }
        
        public static string SCH_ShortSaturday {
            get {
                return ResourceManager.GetString("SCH_ShortSaturday", resourceCulture);
            }
        }
        
        public static string SCH_ShortSaturday1 {
            get {
                return ResourceManager.GetString("SCH_ShortSaturday1", resourceCulture);
            }
        }
        
        public static string SCH_ShortSunday {
            get {
                return ResourceManager.GetString("SCH_ShortSunday", resourceCulture);
            }
        }
        
        public static string SCH_ShortSunday1 {
            get {
                return ResourceManager.GetString("SCH_ShortSunday1", resourceCulture);
            }
        }
        
        public static string SCH_ShortThursday {
            get {
                return ResourceManager.GetString("SCH_ShortThursday", resourceCulture);
            }
        }
        
        public static string SCH_ShortThursday1 {
            get {
                return ResourceManager.GetString("SCH_ShortThursday1", resourceCulture);
            }
        }
        
        public static string SCH_ShortTuesday {
            get {
                return ResourceManager.GetString("SCH_ShortTuesday", resourceCulture);
            }
        }
        
        public static string SCH_ShortTuesday1 {
            get {
                return ResourceManager.GetString("SCH_ShortTuesday1", resourceCulture);
            }
        }
        
        public static string SCH_ShortWednesday {
            get {
                return ResourceManager.GetString("SCH_ShortWednesday", resourceCulture);
            }
        }
        
        public static string SCH_ShortWednesday1 {
            get {
                return ResourceManager.GetString("SCH_ShortWednesday1", resourceCulture);
            }
        }
        
        public static string SCH_ShowLunar {
            get {
                return ResourceManager.GetString("SCH_ShowLunar", resourceCulture);
            }
        }
        
        public static string SCH_Solar {
            get {
                return ResourceManager.GetString("SCH_Solar", resourceCulture);
            }
        }
        
        public static string SCH_StartDate {
            get {
                return ResourceManager.GetString("SCH_StartDate", resourceCulture);
            }
        }
        
        public static string SCH_StartDateTime {
            get {
                return ResourceManager.GetString("SCH_StartDateTime", resourceCulture);
            }
        }
        
        public static string SCH_Status {
            get {
                return ResourceManager.GetString("SCH_Status", resourceCulture);
            }
        }
        
        public static string SCH_Status_Busy {
            get {
                return ResourceManager.GetString("SCH_Status_Busy", resourceCulture);
            }
        }
        
        public static string SCH_Status_Free {
            get {
                return ResourceManager.GetString("SCH_Status_Free", resourceCulture);
            }
        }
        
        public static string SCH_Status_OutOfOffice {
            get {
                return ResourceManager.GetString("SCH_Status_OutOfOffice", resourceCulture);
            }
        }
        
        public static string SCH_Status_Tentative {
            get {
                return ResourceManager.GetString("SCH_Status_Tentative", resourceCulture);
            }
        }
        
        public static string SCH_StoppedSaving {
            get {
                return ResourceManager.GetString("SCH_StoppedSaving", resourceCulture);
            }
        }
        
        public static string SCH_StoppedSending {
            get {
                return ResourceManager.GetString("SCH_StoppedSending", resourceCulture);
            }
        }
        
        public static string SCH_Sunday {
            get {
                return ResourceManager.GetString("SCH_Sunday", resourceCulture);
            }
        }
        
        public static string SCH_SyncCancel {
            get {
                return ResourceManager.GetString("SCH_SyncCancel", resourceCulture);
            }
        }
        
        public static string SCH_TargetDate {
            get {
                return ResourceManager.GetString("SCH_TargetDate", resourceCulture);
            }
        }
        
        public static string SCH_Task_Grade {
            get {
                return ResourceManager.GetString("SCH_Task_Grade", resourceCulture);
            }
        }
        
        public static string SCH_Task_Grade_Individual {
            get {
                return ResourceManager.GetString("SCH_Task_Grade_Individual", resourceCulture);
            }
        }
        
        public static string SCH_Task_Grade_Private {
            get {
                return ResourceManager.GetString("SCH_Task_Grade_Private", resourceCulture);
            }
        }
        
        public static string SCH_Task_Grade_Secret {
            get {
                return ResourceManager.GetString("SCH_Task_Grade_Secret", resourceCulture);
            }
        }
        
        public static string SCH_Third {
            get {
                return ResourceManager.GetString("SCH_Third", resourceCulture);
            }
        }
        
        public static string SCH_Thursday {
            get {
                return ResourceManager.GetString("SCH_Thursday", resourceCulture);
            }
        }
        
        public static string SCH_Time {
            get {
                return ResourceManager.GetString("SCH_Time", resourceCulture);
            }
        }
        
        public static string SCH_Time1 {
            get {
                return ResourceManager.GetString("SCH_Time1", resourceCulture);
            }
        }
        
        public static string SCH_Title_Content {
            get {
                return ResourceManager.GetString("SCH_Title_Content", resourceCulture);
            }
        }
        
        public static string SCH_Title_Content1 {
            get {
                return ResourceManager.GetString("SCH_Title_Content1", resourceCulture);
            }
        }
        
        public static string SCH_TITLE_week {
            get {
                return ResourceManager.GetString("SCH_TITLE_week", resourceCulture);
            }
        }
        
        public static string SCH_Today {
            get {
                return ResourceManager.GetString("SCH_Today", resourceCulture);
            }
        }
        
        public static string SCH_Today1 {
            get {
                return ResourceManager.GetString("SCH_Today1", resourceCulture);
            }
        }
        
        public static string SCH_TodayDate {
            get {
                return ResourceManager.GetString("SCH_TodayDate", resourceCulture);
            }
        }
        
        public static string SCH_ToDo {
            get {
                return ResourceManager.GetString("SCH_ToDo", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_add_todo {
            get {
                return ResourceManager.GetString("SCH_ToDo_add_todo", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_AllDay {
            get {
                return ResourceManager.GetString("SCH_ToDo_AllDay", resourceCulture);
            }
        }
        
        public static string SCH_Todo_Contidential {
            get {
                return ResourceManager.GetString("SCH_Todo_Contidential", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_Days {
            get {
                return ResourceManager.GetString("SCH_ToDo_Days", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_Description {
            get {
                return ResourceManager.GetString("SCH_ToDo_Description", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_DueDate {
            get {
                return ResourceManager.GetString("SCH_ToDo_DueDate", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_End {
            get {
                return ResourceManager.GetString("SCH_ToDo_End", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_Hours {
            get {
                return ResourceManager.GetString("SCH_ToDo_Hours", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_Mins {
            get {
                return ResourceManager.GetString("SCH_ToDo_Mins", resourceCulture);
            }
        }
        
        public static string SCH_Todo_Normal {
            get {
                return ResourceManager.GetString("SCH_Todo_Normal", resourceCulture);
            }
        }
        
        public static string SCH_Todo_Personal {
            get {
                return ResourceManager.GetString("SCH_Todo_Personal", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_Priority {
            get {
                return ResourceManager.GetString("SCH_ToDo_Priority", resourceCulture);
            }
        }
        
        public static string SCH_Todo_Private {
            get {
                return ResourceManager.GetString("SCH_Todo_Private", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_Reminder {
            get {
                return ResourceManager.GetString("SCH_ToDo_Reminder", resourceCulture);
            }
        }
        
        public static string SCH_Todo_Sensitivity {
            get {
                return ResourceManager.GetString("SCH_Todo_Sensitivity", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_Start {
            get {
                return ResourceManager.GetString("SCH_ToDo_Start", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_StartDate {
            get {
                return ResourceManager.GetString("SCH_ToDo_StartDate", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_TaskName {
            get {
                return ResourceManager.GetString("SCH_ToDo_TaskName", resourceCulture);
            }
        }
        
        public static string SCH_ToDo_Weeks {
            get {
                return ResourceManager.GetString("SCH_ToDo_Weeks", resourceCulture);
            }
        }
        
        public static string SCH_ToDo1 {
            get {
                return ResourceManager.GetString("SCH_ToDo1", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_AddDDay {
            get {
                return ResourceManager.GetString("SCH_Tooltip_AddDDay", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_AddDDay1 {
            get {
                return ResourceManager.GetString("SCH_Tooltip_AddDDay1", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_AddEvent {
            get {
                return ResourceManager.GetString("SCH_Tooltip_AddEvent", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_AddEvent1 {
            get {
                return ResourceManager.GetString("SCH_Tooltip_AddEvent1", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_AddToDo {
            get {
                return ResourceManager.GetString("SCH_Tooltip_AddToDo", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_AddToDo1 {
            get {
                return ResourceManager.GetString("SCH_Tooltip_AddToDo1", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_Delete {
            get {
                return ResourceManager.GetString("SCH_Tooltip_Delete", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_Delete1 {
            get {
                return ResourceManager.GetString("SCH_Tooltip_Delete1", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_Menu {
            get {
                return ResourceManager.GetString("SCH_Tooltip_Menu", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_Menu1 {
            get {
                return ResourceManager.GetString("SCH_Tooltip_Menu1", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_Save {
            get {
                return ResourceManager.GetString("SCH_Tooltip_Save", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_Save1 {
            get {
                return ResourceManager.GetString("SCH_Tooltip_Save1", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_SaveAs {
            get {
                return ResourceManager.GetString("SCH_Tooltip_SaveAs", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_SaveAs1 {
            get {
                return ResourceManager.GetString("SCH_Tooltip_SaveAs1", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_SaveWarnning {
            get {
                return ResourceManager.GetString("SCH_Tooltip_SaveWarnning", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_Sync {
            get {
                return ResourceManager.GetString("SCH_Tooltip_Sync", resourceCulture);
            }
        }
        
        public static string SCH_Tooltip_Sync1 {
            get {
                return ResourceManager.GetString("SCH_Tooltip_Sync1", resourceCulture);
            }
        }
        
        public static string SCH_TT_AddAnniversary1 {
            get {
                return ResourceManager.GetString("SCH_TT_AddAnniversary1", resourceCulture);
            }
        }
        
        public static string SCH_TT_AddAnniversary2 {
            get {
                return ResourceManager.GetString("SCH_TT_AddAnniversary2", resourceCulture);
            }
        }
        
        public static string SCH_TT_AddAnniversary3 {
            get {
                return ResourceManager.GetString("SCH_TT_AddAnniversary3", resourceCulture);
            }
        }
        
        public static string SCH_TT_AddDday1 {
            get {
                return ResourceManager.GetString("SCH_TT_AddDday1", resourceCulture);
            }
        }
        
        public static string SCH_TT_AddDday2 {
            get {
                return ResourceManager.GetString("SCH_TT_AddDday2", resourceCulture);
            }
        }
        
        public static string SCH_TT_AddDday3 {
            get {
                return ResourceManager.GetString("SCH_TT_AddDday3", resourceCulture);
            }
        }
        
        public static string SCH_TT_AddEvent1 {
            get {
                return ResourceManager.GetString("SCH_TT_AddEvent1", resourceCulture);
            }
        }
        
        public static string SCH_TT_AddEvent2 {
            get {
                return ResourceManager.GetString("SCH_TT_AddEvent2", resourceCulture);
            }
        }
        
        public static string SCH_TT_AddEvent3 {
            get {
                return ResourceManager.GetString("SCH_TT_AddEvent3", resourceCulture);
            }
        }
        
        public static string SCH_TT_AddTodo1 {
            get {
                return ResourceManager.GetString("SCH_TT_AddTodo1", resourceCulture);
            }
        }
        
        public static string SCH_TT_AddTodo2 {
            get {
                return ResourceManager.GetString("SCH_TT_AddTodo2", resourceCulture);
            }
        }
        
        public static string SCH_TT_AddTodo3 {
            get {
                return ResourceManager.GetString("SCH_TT_AddTodo3", resourceCulture);
            }
        }
        
        public static string SCH_TT_Delete1 {
            get {
                return ResourceManager.GetString("SCH_TT_Delete1", resourceCulture);
            }
        }
        
        public static string SCH_TT_Delete2 {
            get {
                return ResourceManager.GetString("SCH_TT_Delete2", resourceCulture);
            }
        }
        
        public static string SCH_TT_Delete3 {
            get {
                return ResourceManager.GetString("SCH_TT_Delete3", resourceCulture);
            }
        }
        
        public static string SCH_TT_List1 {
            get {
                return ResourceManager.GetString("SCH_TT_List1", resourceCulture);
            }
        }
        
        public static string SCH_TT_List2 {
            get {
                return ResourceManager.GetString("SCH_TT_List2", resourceCulture);
            }
        }
        
        public static string SCH_TT_List3 {
            get {
                return ResourceManager.GetString("SCH_TT_List3", resourceCulture);
            }
        }
        
        public static string SCH_TT_Monthly1 {
            get {
                return ResourceManager.GetString("SCH_TT_Monthly1", resourceCulture);
            }
        }
        
        public static string SCH_TT_Monthly2 {
            get {
                return ResourceManager.GetString("SCH_TT_Monthly2", resourceCulture);
            }
        }
        
        public static string SCH_TT_Monthly3 {
            get {
                return ResourceManager.GetString("SCH_TT_Monthly3", resourceCulture);
            }
        }
        
        public static string SCH_TT_OpenFile1 {
            get {
                return ResourceManager.GetString("SCH_TT_OpenFile1", resourceCulture);
            }
        }
        
        public static string SCH_TT_OpenFile2 {
            get {
                return ResourceManager.GetString("SCH_TT_OpenFile2", resourceCulture);
            }
        }
        
        public static string SCH_TT_Print1 {
            get {
                return ResourceManager.GetString("SCH_TT_Print1", resourceCulture);
            }
        }
        
        public static string SCH_TT_Print2 {
            get {
                return ResourceManager.GetString("SCH_TT_Print2", resourceCulture);
            }
        }
        
        public static string SCH_TT_Print3 {
            get {
                return ResourceManager.GetString("SCH_TT_Print3", resourceCulture);
            }
        }
        
        public static string SCH_TT_SaveToDevice1 {
            get {
                return ResourceManager.GetString("SCH_TT_SaveToDevice1", resourceCulture);
            }
        }
        
        public static string SCH_TT_SaveToDevice2 {
            get {
                return ResourceManager.GetString("SCH_TT_SaveToDevice2", resourceCulture);
            }
        }
        
        public static string SCH_TT_SaveToDevice3 {
            get {
                return ResourceManager.GetString("SCH_TT_SaveToDevice3", resourceCulture);
            }
        }
        
        public static string SCH_TT_SaveToPC1 {
            get {
                return ResourceManager.GetString("SCH_TT_SaveToPC1", resourceCulture);
            }
        }
        
        public static string SCH_TT_SaveToPC2 {
            get {
                return ResourceManager.GetString("SCH_TT_SaveToPC2", resourceCulture);
            }
        }
        
        public static string SCH_TT_SaveToPC3 {
            get {
                return ResourceManager.GetString("SCH_TT_SaveToPC3", resourceCulture);
            }
        }
        
        public static string SCH_TT_SearchEnddate1 {
            get {
                return ResourceManager.GetString("SCH_TT_SearchEnddate1", resourceCulture);
            }
        }
        
        public static string SCH_TT_SearchEnddate2 {
            get {
                return ResourceManager.GetString("SCH_TT_SearchEnddate2", resourceCulture);
            }
        }
        
        public static string SCH_TT_SearchStartdate1 {
            get {
                return ResourceManager.GetString("SCH_TT_SearchStartdate1", resourceCulture);
            }
        }
        
        public static string SCH_TT_SearchStartdate2 {
            get {
                return ResourceManager.GetString("SCH_TT_SearchStartdate2", resourceCulture);
            }
        }
        
        public static string SCH_TT_SearchString1 {
            get {
                return ResourceManager.GetString("SCH_TT_SearchString1", resourceCulture);
            }
        }
        
        public static string SCH_TT_SearchString2 {
            get {
                return ResourceManager.GetString("SCH_TT_SearchString2", resourceCulture);
            }
        }
        
        public static string SCH_TT_SolarOrLunar1 {
            get {
                return ResourceManager.GetString("SCH_TT_SolarOrLunar1", resourceCulture);
            }
        }
        
        public static string SCH_TT_SolarOrLunar2 {
            get {
                return ResourceManager.GetString("SCH_TT_SolarOrLunar2", resourceCulture);
            }
        }
        
        public static string SCH_TT_SolarOrLunar3 {
            get {
                return ResourceManager.GetString("SCH_TT_SolarOrLunar3", resourceCulture);
            }
        }
        
        public static string SCH_TT_SortContent {
            get {
                return ResourceManager.GetString("SCH_TT_SortContent", resourceCulture);
            }
        }
        
        public static string SCH_TT_SortDday {
            get {
                return ResourceManager.GetString("SCH_TT_SortDday", resourceCulture);
            }
        }
        
        public static string SCH_TT_SortEndDate {
            get {
                return ResourceManager.GetString("SCH_TT_SortEndDate", resourceCulture);
            }
        }
        
        public static string SCH_TT_SortPriority {
            get {
                return ResourceManager.GetString("SCH_TT_SortPriority", resourceCulture);
            }
        }
        
        public static string SCH_TT_SortStartDate {
            get {
                return ResourceManager.GetString("SCH_TT_SortStartDate", resourceCulture);
            }
        }
        
        public static string SCH_TT_SortType {
            get {
                return ResourceManager.GetString("SCH_TT_SortType", resourceCulture);
            }
        }
        
        public static string SCH_TT_SyncEnddate1 {
            get {
                return ResourceManager.GetString("SCH_TT_SyncEnddate1", resourceCulture);
            }
        }
        
        public static string SCH_TT_SyncEnddate2 {
            get {
                return ResourceManager.GetString("SCH_TT_SyncEnddate2", resourceCulture);
            }
        }
        
        public static string SCH_TT_SyncEventFolder1 {
            get {
                return ResourceManager.GetString("SCH_TT_SyncEventFolder1", resourceCulture);
            }
        }
        
        public static string SCH_TT_SyncEventFolder2 {
            get {
                return ResourceManager.GetString("SCH_TT_SyncEventFolder2", resourceCulture);
            }
        }
        
        public static string SCH_TT_SyncOutlook1 {
            get {
                return ResourceManager.GetString("SCH_TT_SyncOutlook1", resourceCulture);
            }
        }
        
        public static string SCH_TT_SyncOutlook2 {
            get {
                return ResourceManager.GetString("SCH_TT_SyncOutlook2", resourceCulture);
            }
        }
        
        public static string SCH_TT_SyncOutlook3 {
            get {
                return ResourceManager.GetString("SCH_TT_SyncOutlook3", resourceCulture);
            }
        }
        
        public static string SCH_TT_SyncStartdate1 {
            get {
                return ResourceManager.GetString("SCH_TT_SyncStartdate1", resourceCulture);
            }
        }
        
        public static string SCH_TT_SyncStartdate2 {
            get {
                return ResourceManager.GetString("SCH_TT_SyncStartdate2", resourceCulture);
            }
        }
        
        public static string SCH_TT_SyncTodoFolder1 {
            get {
                return ResourceManager.GetString("SCH_TT_SyncTodoFolder1", resourceCulture);
            }
        }
        
        public static string SCH_TT_SyncTodoFolder2 {
            get {
                return ResourceManager.GetString("SCH_TT_SyncTodoFolder2", resourceCulture);
            }
        }
        
        public static string SCH_TT_Today1 {
            get {
                return ResourceManager.GetString("SCH_TT_Today1", resourceCulture);
            }
        }
        
        public static string SCH_TT_Today2 {
            get {
                return ResourceManager.GetString("SCH_TT_Today2", resourceCulture);
            }
        }
        
        public static string SCH_TT_Weekly1 {
            get {
                return ResourceManager.GetString("SCH_TT_Weekly1", resourceCulture);
            }
        }
        
        public static string SCH_TT_Weekly2 {
            get {
                return ResourceManager.GetString("SCH_TT_Weekly2", resourceCulture);
            }
        }
        
        public static string SCH_TT_Weekly3 {
            get {
                return ResourceManager.GetString("SCH_TT_Weekly3", resourceCulture);
            }
        }
        
        public static string SCH_Tuesday {
            get {
                return ResourceManager.GetString("SCH_Tuesday", resourceCulture);
            }
        }
        
        public static string SCH_Type {
            get {
                return ResourceManager.GetString("SCH_Type", resourceCulture);
            }
        }
        
        public static string SCH_UnselectAl {
            get {
                return ResourceManager.GetString("SCH_UnselectAl", resourceCulture);
            }
        }
        
        public static string SCH_UnselectAll {
            get {
                return ResourceManager.GetString("SCH_UnselectAll", resourceCulture);
            }
        }
        
        public static string SCH_Until {
            get {
                return ResourceManager.GetString("SCH_Until", resourceCulture);
            }
        }
        
        public static string SCH_Until1 {
            get {
                return ResourceManager.GetString("SCH_Until1", resourceCulture);
            }
        }
        
        public static string SCH_view_edit {
            get {
                return ResourceManager.GetString("SCH_view_edit", resourceCulture);
            }
        }
        
        public static string SCH_view_today {
            get {
                return ResourceManager.GetString("SCH_view_today", resourceCulture);
            }
        }
        
        public static string SCH_ViewType {
            get {
                return ResourceManager.GetString("SCH_ViewType", resourceCulture);
            }
        }
        
        public static string SCH_WannaSave {
            get {
                return ResourceManager.GetString("SCH_WannaSave", resourceCulture);
            }
        }
        
        public static string SCH_Wednesday {
            get {
                return ResourceManager.GetString("SCH_Wednesday", resourceCulture);
            }
        }
        
        public static string SCH_Week {
            get {
                return ResourceManager.GetString("SCH_Week", resourceCulture);
            }
        }
        
        public static string SCH_Week1 {
            get {
                return ResourceManager.GetString("SCH_Week1", resourceCulture);
            }
        }
        
        public static string SCH_WeekBefore {
            get {
                return ResourceManager.GetString("SCH_WeekBefore", resourceCulture);
            }
        }
        
        public static string SCH_Weekday {
            get {
                return ResourceManager.GetString("SCH_Weekday", resourceCulture);
            }
        }
        
        public static string SCH_Weekend {
            get {
                return ResourceManager.GetString("SCH_Weekend", resourceCulture);
            }
        }
        
        public static string SCH_Weekly {
            get {
                return ResourceManager.GetString("SCH_Weekly", resourceCulture);
            }
        }
        
        public static string SCH_WeekNext {
            get {
                return ResourceManager.GetString("SCH_WeekNext", resourceCulture);
            }
        }
        
        public static string SCH_WeekOfYear {
            get {
                return ResourceManager.GetString("SCH_WeekOfYear", resourceCulture);
            }
        }
        
        public static string SCH_WeekOfYear1 {
            get {
                return ResourceManager.GetString("SCH_WeekOfYear1", resourceCulture);
            }
        }
        
        public static string SCH_WeekView {
            get {
                return ResourceManager.GetString("SCH_WeekView", resourceCulture);
            }
        }
        
        public static string SCH_WITHLUNAR {
            get {
                return ResourceManager.GetString("SCH_WITHLUNAR", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE {
            get {
                return ResourceManager.GetString("SET_APPEARANCE", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_add {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_add", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_Area1 {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_Area1", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_Area2 {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_Area2", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_Area3 {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_Area3", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_Area4 {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_Area4", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_BackColor {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_BackColor", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_BackImage {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_BackImage", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_CustomColor {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_CustomColor", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_FontColor {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_FontColor", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_Form1 {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_Form1", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_Form2 {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_Form2", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_Form3 {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_Form3", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_Form4 {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_Form4", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_Location {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_Location", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_PresetColor {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_PresetColor", resourceCulture);
            }
        }
        
        public static string SET_APPEARANCE_revert {
            get {
                return ResourceManager.GetString("SET_APPEARANCE_revert", resourceCulture);
            }
        }
        
        public static string SET_Apply {
            get {
                return ResourceManager.GetString("SET_Apply", resourceCulture);
            }
        }
        
        public static string SET_ApplySetting {
            get {
                return ResourceManager.GetString("SET_ApplySetting", resourceCulture);
            }
        }
        
        public static string SET_Balloon_Appearance {
            get {
                return ResourceManager.GetString("SET_Balloon_Appearance", resourceCulture);
            }
        }
        
        public static string SET_Balloon_Appearance1 {
            get {
                return ResourceManager.GetString("SET_Balloon_Appearance1", resourceCulture);
            }
        }
        
        public static string SET_Balloon_Appearance2 {
            get {
                return ResourceManager.GetString("SET_Balloon_Appearance2", resourceCulture);
            }
        }
        
        public static string SET_Balloon_Appearance3 {
            get {
                return ResourceManager.GetString("SET_Balloon_Appearance3", resourceCulture);
            }
        }
        
        public static string SET_Balloon_Appearance4 {
            get {
                return ResourceManager.GetString("SET_Balloon_Appearance4", resourceCulture);
            }
        }
        
        public static string SET_Balloon_Appearance5 {
            get {
                return ResourceManager.GetString("SET_Balloon_Appearance5", resourceCulture);
            }
        }
        
        public static string SET_Balloon_Appearance6 {
            get {
                return ResourceManager.GetString("SET_Balloon_Appearance6", resourceCulture);
            }
        }
        
        public static string SET_Balloon_General {
            get {
                return ResourceManager.GetString("SET_Balloon_General", resourceCulture);
            }
        }
        
        public static string SET_Balloon_General1 {
            get {
                return ResourceManager.GetString("SET_Balloon_General1", resourceCulture);
            }
        }
        
        public static string SET_Balloon_General10 {
            get {
                return ResourceManager.GetString("SET_Balloon_General10", resourceCulture);
            }
        }
        
        public static string SET_Balloon_General11 {
            get {
                return ResourceManager.GetString("SET_Balloon_General11", resourceCulture);
            }
        }
        
        public static string SET_Balloon_General12 {
            get {
                return ResourceManager.GetString("SET_Balloon_General12", resourceCulture);
            }
        }
        
        public static string SET_Balloon_General2 {
            get {
                return ResourceManager.GetString("SET_Balloon_General2", resourceCulture);
            }
        }
        
        public static string SET_Balloon_General3 {
            get {
                return ResourceManager.GetString("SET_Balloon_General3", resourceCulture);
            }
        }
        
        public static string SET_Balloon_General4 {
            get {
                return ResourceManager.GetString("SET_Balloon_General4", resourceCulture);
            }
        }
        
        public static string SET_Balloon_General5 {
            get {
                return ResourceManager.GetString("SET_Balloon_General5", resourceCulture);
            }
        }
        
        public static string SET_Balloon_General6 {
            get {
                return ResourceManager.GetString("SET_Balloon_General6", resourceCulture);
            }
        }
    }
}
