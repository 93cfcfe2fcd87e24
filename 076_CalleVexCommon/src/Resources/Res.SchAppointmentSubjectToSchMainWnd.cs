namespace CalleVex.Common.Resources {
    using System;
    
    
    public partial class Res {
        
        /// <summary>
        ///   Looks up a localized string similar to Subject 입력 :.
        /// </summary>
        public static string SCH_APPOINTMENT_Subject {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_Subject", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Subject :.
        /// </summary>
        public static string SCH_APPOINTMENT_Subject1 {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_Subject1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 제목 입력 :.
        /// </summary>
        public static string SCH_APPOINTMENT_Title {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 제목 :.
        /// </summary>
        public static string SCH_APPOINTMENT_Title1 {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_Title1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 일정 Type 입력 :.
        /// </summary>
        public static string SCH_APPOINTMENT_Type {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type :.
        /// </summary>
        public static string SCH_APPOINTMENT_Type1 {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_Type1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 참석자.
        /// </summary>
        public static string SCH_Attendees {
            get {
                return ResourceManager.GetString("SCH_Attendees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to back.
        /// </summary>
        public static string SCH_BACK {
            get {
                return ResourceManager.GetString("SCH_BACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 기준일자.
        /// </summary>
        public static string SCH_BasicDate {
            get {
                return ResourceManager.GetString("SCH_BasicDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 기준일자.
        /// </summary>
        public static string SCH_BasisDate {
            get {
                return ResourceManager.GetString("SCH_BasisDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 전.
        /// </summary>
        public static string SCH_Before {
            get {
                return ResourceManager.GetString("SCH_Before", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 以前.
        /// </summary>
        public static string SCH_Before1 {
            get {
                return ResourceManager.GetString("SCH_Before1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 범위 전 보기.
        /// </summary>
        public static string SCH_BreaceBefore {
            get {
                return ResourceManager.GetString("SCH_BreaceBefore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 前の範囲で見る.
        /// </summary>
        public static string SCH_BreaceBefore1 {
            get {
                return ResourceManager.GetString("SCH_BreaceBefore1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 다음 일정이 업데이트되고 있습니다.\r\n장치와의 연결을 해지하지 마십시오. 이 작업을 중단하면 올바르게 업데이트 되지 않을 가능성이 있습니다..
        /// </summary>
        public static string SCH_CallingDisconnect {
            get {
                return ResourceManager.GetString("SCH_CallingDisconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 저장을 취소하였습니다..
        /// </summary>
        public static string SCH_CanceledSaving {
            get {
                return ResourceManager.GetString("SCH_CanceledSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 일정을 대표선택으로 다중선택할 수 없습니다.\r\n시간을 변경해 주세요..
        /// </summary>
        public static string SCH_CannotChangeDDaysTime {
            get {
                return ResourceManager.GetString("SCH_CannotChangeDDaysTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 저장한 파일을 확인할 수 없습니다..
        /// </summary>
        public static string SCH_CannotConfirmSavedFile {
            get {
                return ResourceManager.GetString("SCH_CannotConfirmSavedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 쓰기 보호 모드에서는 덮어 쓸 수 없습니다..
        /// </summary>
        public static string SCH_CannotOverwrite {
            get {
                return ResourceManager.GetString("SCH_CannotOverwrite", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 스케줄러 분류 수정.
        /// </summary>
        public static string SCH_Category_Modify {
            get {
                return ResourceManager.GetString("SCH_Category_Modify", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 스케줄러 분류 추가.
        /// </summary>
        public static string SCH_Category_NewAdd {
            get {
                return ResourceManager.GetString("SCH_Category_NewAdd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 날짜 변경를 하시굿요.
        /// </summary>
        public static string SCH_ChangeDate {
            get {
                return ResourceManager.GetString("SCH_ChangeDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 날짜 변경.
        /// </summary>
        public static string SCH_ChangeDate2 {
            get {
                return ResourceManager.GetString("SCH_ChangeDate2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 저장할 파일을 확인해주세요.
        /// </summary>
        public static string SCH_CheckDevFile {
            get {
                return ResourceManager.GetString("SCH_CheckDevFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 일정관리 열린 상태에서는 EzStart를 시작할 수 없습니다.
        ///일정관리를 닫고 다시 맨 앞화면 왼쪽 아래의 “켈린더” 버튼을 선택해 주십시오..
        /// </summary>
        public static string SCH_CloseCalendarBeforeEzStart {
            get {
                return ResourceManager.GetString("SCH_CloseCalendarBeforeEzStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 현재 파일을 닫으시겠습니까?.
        /// </summary>
        public static string SCH_CloseCurrentFile {
            get {
                return ResourceManager.GetString("SCH_CloseCurrentFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 스케쥴 항목이 열린 상태에서 EzStart를 시작할 수 없습니다.
        ///화면 좌하단에 위치한 “스케쥴” 버튼을 선택하여 스케쥴창을 닫으시고 다시 시도하십시오..
        /// </summary>
        public static string SCH_CloseScheduleBeforeEzStart {
            get {
                return ResourceManager.GetString("SCH_CloseScheduleBeforeEzStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 완료일자.
        /// </summary>
        public static string SCH_CompleteDate {
            get {
                return ResourceManager.GetString("SCH_CompleteDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 연결중...
        /// </summary>
        public static string SCH_ConnectDevice {
            get {
                return ResourceManager.GetString("SCH_ConnectDevice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 복사 할 원본 장치의 파일을 선택합니다..
        /// </summary>
        public static string SCH_D2D_LoadSource {
            get {
                return ResourceManager.GetString("SCH_D2D_LoadSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 복사 할 대상 장치의 파일을 선택합니다..
        /// </summary>
        public static string SCH_D2D_LoadTarget {
            get {
                return ResourceManager.GetString("SCH_D2D_LoadTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 저장 할 대상 장치의 폴더를 선택합니다..
        /// </summary>
        public static string SCH_D2D_SaveTarget {
            get {
                return ResourceManager.GetString("SCH_D2D_SaveTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 선택된 항목을 삭제하시겠습니까?.
        /// </summary>
        public static string SCH_DataDelete {
            get {
                return ResourceManager.GetString("SCH_DataDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 選択した項目を削除しますか？.
        /// </summary>
        public static string SCH_DataDelete1 {
            get {
                return ResourceManager.GetString("SCH_DataDelete1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 일자.
        /// </summary>
        public static string SCH_Date {
            get {
                return ResourceManager.GetString("SCH_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 日付.
        /// </summary>
        public static string SCH_Date1 {
            get {
                return ResourceManager.GetString("SCH_Date1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 일.
        /// </summary>
        public static string SCH_DayView {
            get {
                return ResourceManager.GetString("SCH_DayView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to D-Day는 공유할 수 없기 때문에 일정을 선택해주십시오..
        /// </summary>
        public static string SCH_DDay_Select {
            get {
                return ResourceManager.GetString("SCH_DDay_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 디데이.
        /// </summary>
        public static string SCH_DDays {
            get {
                return ResourceManager.GetString("SCH_DDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ǥȣڸ ־.
        /// </summary>
        public static string SCH_DDays1 {
            get {
                return ResourceManager.GetString("SCH_DDays1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 이전의.
        /// </summary>
        public static string SCH_DetailWindow_Before {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Before", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 매일.
        /// </summary>
        public static string SCH_DetailWindow_Daily {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Daily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 일.
        /// </summary>
        public static string SCH_DetailWindow_Day {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Day", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Day of.
        /// </summary>
        public static string SCH_DetailWindow_Day1 {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Day1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 일.
        /// </summary>
        public static string SCH_DetailWindow_Days {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Days", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 마다.
        /// </summary>
        public static string SCH_DetailWindow_Every {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Every", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 시간.
        /// </summary>
        public static string SCH_DetailWindow_Hour {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Hour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 분.
        /// </summary>
        public static string SCH_DetailWindow_Minute {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Minute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 월.
        /// </summary>
        public static string SCH_DetailWindow_Month {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Month", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 매월.
        /// </summary>
        public static string SCH_DetailWindow_Monthly {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Monthly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 매월의.
        /// </summary>
        public static string SCH_DetailWindow_MonthlyNth {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_MonthlyNth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 월.
        /// </summary>
        public static string SCH_DetailWindow_Months {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Months", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ~ 에서.
        /// </summary>
        public static string SCH_DetailWindow_Of {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Of", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 매월.
        /// </summary>
        public static string SCH_DetailWindow_OfEvery {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_OfEvery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 대표선택.
        /// </summary>
        public static string SCH_DetailWindow_Target {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Target", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 는.
        /// </summary>
        public static string SCH_DetailWindow_The {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_The", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 주.
        /// </summary>
        public static string SCH_DetailWindow_Week {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Week", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 매주.
        /// </summary>
        public static string SCH_DetailWindow_Weekly {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Weekly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 주.
        /// </summary>
        public static string SCH_DetailWindow_Weeks {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Weeks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 년.
        /// </summary>
        public static string SCH_DetailWindow_Year {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Year", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Yearly.
        /// </summary>
        public static string SCH_DetailWindow_Yearly {
            get {
                return ResourceManager.GetString("SCH_DetailWindow_Yearly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 없음.
        /// </summary>
        public static string SCH_DetailWnd_None {
            get {
                return ResourceManager.GetString("SCH_DetailWnd_None", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 원래 기기와 연결을 유지해 주십시오..
        /// </summary>
        public static string SCH_DevApplyCancel {
            get {
                return ResourceManager.GetString("SCH_DevApplyCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PC와의 연결이 해제되었습니다..
        /// </summary>
        public static string SCH_DevInfo_ClosedConnect {
            get {
                return ResourceManager.GetString("SCH_DevInfo_ClosedConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PC와의 연결이 종료되었습니다..
        /// </summary>
        public static string SCH_DevInfo_ClosedConnect1 {
            get {
                return ResourceManager.GetString("SCH_DevInfo_ClosedConnect1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PC应用软件被关闭。
        ///正常保存设备。
        ///由于和设备的连接没有被正常解除，设备内数据可能会被损坏。
        ///该设备请恢复初始状态。
        ///由此造成的设备故障，会导致工作商品保修的取消。.
        /// </summary>
        public static string SCH_DevInfo_ClosedConnect2 {
            get {
                return ResourceManager.GetString("SCH_DevInfo_ClosedConnect2", resourceCulture);
            }
        }
        
        public static string SCH_DevInfo_ClosedConnect3 {
            get {
                return ResourceManager.GetString("SCH_DevInfo_ClosedConnect3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 썬더 프로그램이 갑작스럽게 끊어져서 문제가 발생하였습니다.\r\n정상적으로 끊어지지 않았을 경우 기기가 초기화 될 수 있으니 PC와 기기가 끊어지지 않도록 주의해 주시기 바랍니다.\r\n정상적으로 끊어지지 않았을 경우 기기가 부팅되지 않을 수 있으니 초기화 하시면 정상적으로 실행됩니다..
        /// </summary>
        public static string SCH_DevInfo_ClosedEdit {
            get {
                return ResourceManager.GetString("SCH_DevInfo_ClosedEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 썬더 프로그램이 갑작스럽게 끊어져서 문제가 발생하였습니다.\r\n정상적으로 끊어지지 않았을 경우 데이터가 손상될 가능성이 있으니 PC와 기기가 끊어지지 않도록 주의해 주시기 바랍니다..
        /// </summary>
        public static string SCH_DevInfo_ClosedEdit1 {
            get {
                return ResourceManager.GetString("SCH_DevInfo_ClosedEdit1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PC应用软件被关闭。
        ///没有正常保存设备。
        ///由于与设备的连接没有被正常解除，设备内数据可能会被损坏。因此，应保持PC与设备时刻连接状态。.
        /// </summary>
        public static string SCH_DevInfo_ClosedEdit2 {
            get {
                return ResourceManager.GetString("SCH_DevInfo_ClosedEdit2", resourceCulture);
            }
        }
        
        public static string SCH_DevInfo_ClosedEdit3 {
            get {
                return ResourceManager.GetString("SCH_DevInfo_ClosedEdit3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 연결중.
        /// </summary>
        public static string SCH_DevInfo_Connecting {
            get {
                return ResourceManager.GetString("SCH_DevInfo_Connecting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 数据被发送中 ....
        /// </summary>
        public static string SCH_DevInfo_DataSending {
            get {
                return ResourceManager.GetString("SCH_DevInfo_DataSending", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 现在连接的装置不支持“D-Day”。.
        /// </summary>
        public static string SCH_DevInfo_DDayNotSupport {
            get {
                return ResourceManager.GetString("SCH_DevInfo_DDayNotSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PC에 저장된 파일을 열 수 없습니다..
        /// </summary>
        public static string SCH_DevInfo_DeserializeFailed {
            get {
                return ResourceManager.GetString("SCH_DevInfo_DeserializeFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Eze Thunder - Problem with file loading..
        /// </summary>
        public static string SCH_DevInfo_DeserializeTitle {
            get {
                return ResourceManager.GetString("SCH_DevInfo_DeserializeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 이미 열려있는 파일입니다..
        /// </summary>
        public static string SCH_DevInfo_FileAlreadyOpened {
            get {
                return ResourceManager.GetString("SCH_DevInfo_FileAlreadyOpened", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 다른 장치에 연결을 시도하여야 합니다..
        /// </summary>
        public static string SCH_DevInfo_GotoOtherDevice {
            get {
                return ResourceManager.GetString("SCH_DevInfo_GotoOtherDevice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 数据导入。传送完成后，您可能会看到一些正常救生器人和异常 救生器。您正常救生器，异常 救生器的数据传输一直到终了。.
        /// </summary>
        public static string SCH_DevInfo_ImportData {
            get {
                return ResourceManager.GetString("SCH_DevInfo_ImportData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  일정이 적용되지 않았습니다.\r\n 다시 시도하십시오..
        /// </summary>
        public static string SCH_DevInfo_isApplied {
            get {
                return ResourceManager.GetString("SCH_DevInfo_isApplied", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 时间未被知悉。再次尝试。.
        /// </summary>
        public static string SCH_DevInfo_isApplied1 {
            get {
                return ResourceManager.GetString("SCH_DevInfo_isApplied1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 연결된 장치가 없습니다..
        /// </summary>
        public static string SCH_DevInfo_NoDevice {
            get {
                return ResourceManager.GetString("SCH_DevInfo_NoDevice", resourceCulture);
            }
        }

        /// <summary>
         /// Looks up a localized string similar to There is the device is not supported. Please try another device..
         /// </summary>
        public static string SCH_DevInfo_NotSupportedDevice {
            get {
                return ResourceManager.GetString("SCH_DevInfo_NotSupportedDevice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to It does not support the current mode. Switch to the storage mode..
        /// </summary>
        public static string SCH_DevInfo_NotSupportedMode {
            get {
                return ResourceManager.GetString("SCH_DevInfo_NotSupportedMode", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Eze Thunder - 发送文件选择.
        /// </summary>
        public static string SCH_DevInfo_OpenTitle {
            get {
                return ResourceManager.GetString("SCH_DevInfo_OpenTitle", resourceCulture);
            }
        }

        /// <summary>
         /// Looks up a localized string similar to Please select the folder to save the data..
         /// </summary>
        public static string SCH_DevInfo_SaveAll {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SaveAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to save the file.Please try again..
        /// </summary>
        public static string SCH_DevInfo_SaveAlltoPC {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SaveAlltoPC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select the data you want to save..
        /// </summary>
        public static string SCH_DevInfo_SaveTask {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SaveTask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The file has been saved.
        ///To change the save location of the "Export Settings" menu..
        /// </summary>
        public static string SCH_DevInfo_SaveTaskCompleted {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SaveTaskCompleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Eze Thunder - Save st file.
        /// </summary>
        public static string SCH_DevInfo_SaveTitle {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SaveTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PC에 데이터를 저장하시겠습니까?.
        /// </summary>
        public static string SCH_DevInfo_SavetoPC {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SavetoPC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 将数据保存到电脑，是吗 ?.
        /// </summary>
        public static string SCH_DevInfo_SavetoPC1 {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SavetoPC1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Eze Thunder - Log file save.
        /// </summary>
        public static string SCH_DevInfo_SavetoPC2 {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SavetoPC2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 저장 중인 기기입니다.\r\n저장을 취소하시고 다른 기기를 사용해주십시오..
        /// </summary>
        public static string SCH_DevInfo_Saving {
            get {
                return ResourceManager.GetString("SCH_DevInfo_Saving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 保存设备现在是.
        ///取消保存，然后使用另一个设备..
        /// </summary>
        public static string SCH_DevInfo_Saving1 {
            get {
                return ResourceManager.GetString("SCH_DevInfo_Saving1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 正在保存设备现在是..
        /// </summary>
        public static string SCH_DevInfo_Saving2 {
            get {
                return ResourceManager.GetString("SCH_DevInfo_Saving2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 连接的装置的选择。.
        /// </summary>
        public static string SCH_DevInfo_SelectDevice {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SelectDevice", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sending of data has been completed.
        ///Please check in the device.
        ///
        ///It is sending once again.
        ///The data you are sending in the device to be reflected..
        /// </summary>
        public static string SCH_DevInfo_SendCompleted {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SendCompleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Eze Thunder - Stop data transmission.
        /// </summary>
        public static string SCH_DevInfo_SendErr {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SendErr", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 发送中 ..
        /// </summary>
        public static string SCH_DevInfo_Sending {
            get {
                return ResourceManager.GetString("SCH_DevInfo_Sending", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to XML Serialization을 지원하지 않는 파일입니다..
        /// </summary>
        public static string SCH_DevInfo_SerializeFail {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SerializeFail", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Eze Thunder - 保存文件的问题。.
        /// </summary>
        public static string SCH_DevInfo_SerializeTitle {
            get {
                return ResourceManager.GetString("SCH_DevInfo_SerializeTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 해당 장치는 현재 선택한 스케쥴을 지원하지 않습니다.
        ///현재 선택한 스케쥴을 제외한 후 다시 전송해주십시오..
        /// </summary>
        public static string SCH_DevInfo_TaskNotSupport {
            get {
                return ResourceManager.GetString("SCH_DevInfo_TaskNotSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 다음 일정업데이트를 취소하시겠습니까?.
        /// </summary>
        public static string SCH_DevSendCancel {
            get {
                return ResourceManager.GetString("SCH_DevSendCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 年月.
        /// </summary>
        public static string SCH_DisplayYearMonth {
            get {
                return ResourceManager.GetString("SCH_DisplayYearMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 중복된 항목입니다..
        /// </summary>
        public static string SCH_DuplicateItem {
            get {
                return ResourceManager.GetString("SCH_DuplicateItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 현재 다음 파일이 다른 프로그램에 의해 열려있습니다.
        ///
        ///파일 명 : {0}
        ///
        ///다른 프로그램에서 파일을 닫은 후 다시 시도해 주십시오:.
        /// </summary>
        public static string SCH_EditingFile {
            get {
                return ResourceManager.GetString("SCH_EditingFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 종료일자.
        /// </summary>
        public static string SCH_EndDate {
            get {
                return ResourceManager.GetString("SCH_EndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 종료일자.
        /// </summary>
        public static string SCH_EndDateTime {
            get {
                return ResourceManager.GetString("SCH_EndDateTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 終了日付 が開始日付より前です。.
        /// </summary>
        public static string SCH_ERR_DURINGTIME {
            get {
                return ResourceManager.GetString("SCH_ERR_DURINGTIME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The End Date is prior to Start Date..
        /// </summary>
        public static string SCH_ERR_DURINGTIME2 {
            get {
                return ResourceManager.GetString("SCH_ERR_DURINGTIME2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 이벤트.
        /// </summary>
        public static string SCH_Event {
            get {
                return ResourceManager.GetString("SCH_Event", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 기념일 일정 추가.
        /// </summary>
        public static string SCH_Event_add_anniversary {
            get {
                return ResourceManager.GetString("SCH_Event_add_anniversary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 일정 추가.
        /// </summary>
        public static string SCH_Event_add_event {
            get {
                return ResourceManager.GetString("SCH_Event_add_event", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 하루종일.
        /// </summary>
        public static string SCH_Event_AllDay {
            get {
                return ResourceManager.GetString("SCH_Event_AllDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 내용.
        /// </summary>
        public static string SCH_Event_Contents {
            get {
                return ResourceManager.GetString("SCH_Event_Contents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 일.
        /// </summary>
        public static string SCH_Event_Days {
            get {
                return ResourceManager.GetString("SCH_Event_Days", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 종료일자.
        /// </summary>
        public static string SCH_Event_EndDate {
            get {
                return ResourceManager.GetString("SCH_Event_EndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 종료시간.
        /// </summary>
        public static string SCH_Event_EndTime {
            get {
                return ResourceManager.GetString("SCH_Event_EndTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 시간.
        /// </summary>
        public static string SCH_Event_Hours {
            get {
                return ResourceManager.GetString("SCH_Event_Hours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 분.
        /// </summary>
        public static string SCH_Event_Mins {
            get {
                return ResourceManager.GetString("SCH_Event_Mins", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 장소.
        /// </summary>
        public static string SCH_Event_Place {
            get {
                return ResourceManager.GetString("SCH_Event_Place", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 알림시간.
        /// </summary>
        public static string SCH_Event_Reminder {
            get {
                return ResourceManager.GetString("SCH_Event_Reminder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 반복.
        /// </summary>
        public static string SCH_Event_Repeat {
            get {
                return ResourceManager.GetString("SCH_Event_Repeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 시작일자.
        /// </summary>
        public static string SCH_Event_StartDate {
            get {
                return ResourceManager.GetString("SCH_Event_StartDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 시작시간.
        /// </summary>
        public static string SCH_Event_StartTime {
            get {
                return ResourceManager.GetString("SCH_Event_StartTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 제목.
        /// </summary>
        public static string SCH_Event_Title {
            get {
                return ResourceManager.GetString("SCH_Event_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 종류.
        /// </summary>
        public static string SCH_Event_Type {
            get {
                return ResourceManager.GetString("SCH_Event_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 까지.
        /// </summary>
        public static string SCH_Event_Until {
            get {
                return ResourceManager.GetString("SCH_Event_Until", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 주.
        /// </summary>
        public static string SCH_Event_Weeks {
            get {
                return ResourceManager.GetString("SCH_Event_Weeks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 마다.
        /// </summary>
        public static string SCH_Every {
            get {
                return ResourceManager.GetString("SCH_Every", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 일마다.
        /// </summary>
        public static string SCH_Every1 {
            get {
                return ResourceManager.GetString("SCH_Every1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 매일.
        /// </summary>
        public static string SCH_EveryDay {
            get {
                return ResourceManager.GetString("SCH_EveryDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 일마다.
        /// </summary>
        public static string SCH_EveryDay1 {
            get {
                return ResourceManager.GetString("SCH_EveryDay1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 100년.
        /// </summary>
        public static string SCH_EveryHundred {
            get {
                return ResourceManager.GetString("SCH_EveryHundred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 매월.
        /// </summary>
        public static string SCH_EveryMonth {
            get {
                return ResourceManager.GetString("SCH_EveryMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 주마다.
        /// </summary>
        public static string SCH_EveryWeek {
            get {
                return ResourceManager.GetString("SCH_EveryWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 평일.
        /// </summary>
        public static string SCH_ExceptWeekend {
            get {
                return ResourceManager.GetString("SCH_ExceptWeekend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 이 파일은 이미 존재합니다. 다시 선택해주세요..
        /// </summary>
        public static string SCH_ExistAlready {
            get {
                return ResourceManager.GetString("SCH_ExistAlready", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Calendar Data File (.st).
        /// </summary>
        public static string SCH_Extension_ALL {
            get {
                return ResourceManager.GetString("SCH_Extension_ALL", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 快速start画展文件（* .diy）.
        /// </summary>
        public static string SCH_Extension_DIF {
            get {
                return ResourceManager.GetString("SCH_Extension_DIF", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 导入设置文件（* .nps）.
        /// </summary>
        public static string SCH_Extension_NPS {
            get {
                return ResourceManager.GetString("SCH_Extension_NPS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scheduler Project 파일 (*.ssc).
        /// </summary>
        public static string SCH_Extension_SSC {
            get {
                return ResourceManager.GetString("SCH_Extension_SSC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 스케쥴러 레코드를 1.x 포맷으로 변환할 수 없습니다..
        /// </summary>
        public static string SCH_FailConvertO2Record {
            get {
                return ResourceManager.GetString("SCH_FailConvertO2Record", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 一部のスケジュールが正常に保存されていません。デバイスが接続されている場合は、接続を切断され、データが破損している可能性が保存されているかどうかを確認してください:\r\n{0}
        ///-再送信してみてください。
        ///スケジュールは一回でスケジュール 100までできます。
        ///スケジュールは 100まで、それぞれのスケジュール 5　ルールのそれぞれについて 100件までスケジュール登録ることができます。
        ///タスクは 100までできます。
        ///-重複連絡先を確認してください。
        ///-さらに、送信に成功したデータについては最新の状態カレンダーになります。.
        /// </summary>
        public static string SCH_FailSavingAppointment {
            get {
                return ResourceManager.GetString("SCH_FailSavingAppointment", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 저장되지 않은 일부 스케쥴이 있습니다.
        ///장치가 연결되어 있는 경우, 연결이 끊어진 상태로 저장된 데이터 확인이 손상될 수 있습니다.
        ///-다시 보내기를 시도
        ///스케쥴은 하나의 장치에 일정을 잡아 100 ~되었습니다.
        ///스케쥴러는 일정을 최대 100까지 보관하실 수 있습니다.
        ///- [스케쥴]은 (는) 100 % 전송할 수 있습니다.
        ///중복 스케쥴 확인 -
        ///- 추가로 전송보다 카드 최근의 데이터를 반영 데이터.
        ///{0}.
        /// </summary>
        public static string SCH_FailSavingTask {
            get {
                return ResourceManager.GetString("SCH_FailSavingTask", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 저장 중입니다..
        /// </summary>
        public static string SCH_FileSaving {
            get {
                return ResourceManager.GetString("SCH_FileSaving", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 첫번째.
        /// </summary>
        public static string SCH_First {
            get {
                return ResourceManager.GetString("SCH_First", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 네번째.
        /// </summary>
        public static string SCH_Fourth {
            get {
                return ResourceManager.GetString("SCH_Fourth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 금요일.
        /// </summary>
        public static string SCH_Friday {
            get {
                return ResourceManager.GetString("SCH_Friday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today.
        /// </summary>
        public static string SCH_GotoToday {
            get {
                return ResourceManager.GetString("SCH_GotoToday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 스케줄러를 저장하고 있습니다..
        /// </summary>
        public static string SCH_GuideText_CompleteSavingCalendar {
            get {
                return ResourceManager.GetString("SCH_GuideText_CompleteSavingCalendar", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 스케쥴러 ..
        /// </summary>
        public static string SCH_GuideText_LoadingCalendar {
            get {
                return ResourceManager.GetString("SCH_GuideText_LoadingCalendar", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 맥주.
        /// </summary>
        public static string SCH_Icon_Beer {
            get {
                return ResourceManager.GetString("SCH_Icon_Beer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 맥주병.
        /// </summary>
        public static string SCH_Icon_Beerbottle {
            get {
                return ResourceManager.GetString("SCH_Icon_Beerbottle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 생일.
        /// </summary>
        public static string SCH_Icon_Birthdaycake {
            get {
                return ResourceManager.GetString("SCH_Icon_Birthdaycake", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 느낌표1.
        /// </summary>
        public static string SCH_Icon_Blueexc {
            get {
                return ResourceManager.GetString("SCH_Icon_Blueexc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 책.
        /// </summary>
        public static string SCH_Icon_Book {
            get {
                return ResourceManager.GetString("SCH_Icon_Book", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 꽃다발.
        /// </summary>
        public static string SCH_Icon_Bouquet {
            get {
                return ResourceManager.GetString("SCH_Icon_Bouquet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 캘린더.
        /// </summary>
        public static string SCH_Icon_CalendarIcon {
            get {
                return ResourceManager.GetString("SCH_Icon_CalendarIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 자동차.
        /// </summary>
        public static string SCH_Icon_Car {
            get {
                return ResourceManager.GetString("SCH_Icon_Car", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 칵테일.
        /// </summary>
        public static string SCH_Icon_Cocktail {
            get {
                return ResourceManager.GetString("SCH_Icon_Cocktail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 느낌표2.
        /// </summary>
        public static string SCH_Icon_Greenexc {
            get {
                return ResourceManager.GetString("SCH_Icon_Greenexc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 하트.
        /// </summary>
        public static string SCH_Icon_Heart {
            get {
                return ResourceManager.GetString("SCH_Icon_Heart", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 조이 스틱.
        /// </summary>
        public static string SCH_Icon_Joystick {
            get {
                return ResourceManager.GetString("SCH_Icon_Joystick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 맥주잔.
        /// </summary>
        public static string SCH_Icon_Milk {
            get {
                return ResourceManager.GetString("SCH_Icon_Milk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 원숭이.
        /// </summary>
        public static string SCH_Icon_Monkey {
            get {
                return ResourceManager.GetString("SCH_Icon_Monkey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 선물상자.
        /// </summary>
        public static string SCH_Icon_Presentbox {
            get {
                return ResourceManager.GetString("SCH_Icon_Presentbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 토끼.
        /// </summary>
        public static string SCH_Icon_Rabbit {
            get {
                return ResourceManager.GetString("SCH_Icon_Rabbit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 꽃다발.
        /// </summary>
        public static string SCH_Icon_Redbouquet {
            get {
                return ResourceManager.GetString("SCH_Icon_Redbouquet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 느낌표3.
        /// </summary>
        public static string SCH_Icon_Redexc {
            get {
                return ResourceManager.GetString("SCH_Icon_Redexc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 별.
        /// </summary>
        public static string SCH_Icon_Star {
            get {
                return ResourceManager.GetString("SCH_Icon_Star", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 생일.
        /// </summary>
        public static string SCH_Icon_Yellowflower {
            get {
                return ResourceManager.GetString("SCH_Icon_Yellowflower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 전달 사항.
        /// </summary>
        public static string SCH_ImportantEvent {
            get {
                return ResourceManager.GetString("SCH_ImportantEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 새로운 제목를 삽입합니다. 계속하시겠습니까?.
        /// </summary>
        public static string SCH_Insert_New_Subject {
            get {
                return ResourceManager.GetString("SCH_Insert_New_Subject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 데이터를 범위 내를 다시 입력하시거나 \r\n기준일자 ( 아래에 위치한 달력 )를 다시 설정하세요. (기준일자에 현재일을 달력 하단에 설정하면 365일 내 범위 전후에 해당하는 데이터를 수신할 수 있습니다.).
        /// </summary>
        public static string SCH_InvalidityMessage {
            get {
                return ResourceManager.GetString("SCH_InvalidityMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 개의 일정이 있습니다.
        /// </summary>
        public static string SCH_item_count_tooltip {
            get {
                return ResourceManager.GetString("SCH_item_count_tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 마지막.
        /// </summary>
        public static string SCH_Last {
            get {
                return ResourceManager.GetString("SCH_Last", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 마지막 갱신시간.
        /// </summary>
        public static string SCH_LastSynced {
            get {
                return ResourceManager.GetString("SCH_LastSynced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 리스트.
        /// </summary>
        public static string SCH_List {
            get {
                return ResourceManager.GetString("SCH_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 파일을 열고 있습니다..
        /// </summary>
        public static string SCH_LoadingFile {
            get {
                return ResourceManager.GetString("SCH_LoadingFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 기기 보안모드를 해제하거나, 암호입력을 취소해주세요..
        /// </summary>
        public static string SCH_LockedDev {
            get {
                return ResourceManager.GetString("SCH_LockedDev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 음력.
        /// </summary>
        public static string SCH_Lunar {
            get {
                return ResourceManager.GetString("SCH_Lunar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 음력일자.
        /// </summary>
        public static string SCH_LunarDate {
            get {
                return ResourceManager.GetString("SCH_LunarDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 음력 일정추가.
        /// </summary>
        public static string SCH_LunarScheduleAdd {
            get {
                return ResourceManager.GetString("SCH_LunarScheduleAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 尽快导出SCH_DAILY选项卡会被插入到可选菜单中。
        ///可选菜单中可以导出的数据数量有限。 请尽可能重新输入您想要的数据.
        /// </summary>
        public static string SCH_MainDescription {
            get {
                return ResourceManager.GetString("SCH_MainDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 导出到Export菜单 - 일정.
        /// </summary>
        public static string SCH_MainTitle {
            get {
                return ResourceManager.GetString("SCH_MainTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 吗.
        /// </summary>
        public static string SCH_MainWnd_AtTheTime {
            get {
                return ResourceManager.GetString("SCH_MainWnd_AtTheTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 类型:.
        /// </summary>
        public static string SCH_MainWnd_CalTye_ {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 变更.
        /// </summary>
        public static string SCH_MainWnd_CalTye_1 {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 우승.
        /// </summary>
        public static string SCH_MainWnd_CalTye_2 {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 微笑.
        /// </summary>
        public static string SCH_MainWnd_CalTye_All {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 기념일.
        /// </summary>
        public static string SCH_MainWnd_CalTye_Anniversary {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Anniversary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 일정 추가.
        /// </summary>
        public static string SCH_MainWnd_CalTye_Appointment {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Appointment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 공부.
        /// </summary>
        public static string SCH_MainWnd_CalTye_Arcademy {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Arcademy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 경마.
        /// </summary>
        public static string SCH_MainWnd_CalTye_Bet {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Bet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 가족.
        /// </summary>
        public static string SCH_MainWnd_CalTye_BigFamily {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_BigFamily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 생일.
        /// </summary>
        public static string SCH_MainWnd_CalTye_Birthday {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Birthday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 모임.
        /// </summary>
        public static string SCH_MainWnd_CalTye_Circle {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Circle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 식사.
        /// </summary>
        public static string SCH_MainWnd_CalTye_Dinner {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Dinner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 운전.
        /// </summary>
        public static string SCH_MainWnd_CalTye_Driver {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Driver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 이벤트.
        /// </summary>
        public static string SCH_MainWnd_CalTye_Event {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Event", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 습관.
        /// </summary>
        public static string SCH_MainWnd_CalTye_Habit {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_Habit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 미용실.
        /// </summary>
        public static string SCH_MainWnd_CalTye_HairBeautyShop {
            get {
                return ResourceManager.GetString("SCH_MainWnd_CalTye_HairBeautyShop", resourceCulture);
            }
        }
    }
}
