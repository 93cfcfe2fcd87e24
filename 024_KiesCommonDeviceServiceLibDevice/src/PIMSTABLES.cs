namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// The values are implicit, 0 for CALENDAR_EVENT through 14 for VOICEMEMO. Inserting or
    /// reordering members changes every later value wherever they are cast or stored.
    /// </summary>
    public enum PIMSTABLES
    {
        CALENDAR_EVENT,     // 캘린더
        DDAY,               // 디데이
        FILE,               // 파일
        FOLDER,             // 폴더
        GROUP_MEMBERS,      // 그룹멤버
        PHONEBOOK,          // 연락처
        MEMOS,              // 메모
        MESSAGE,            // 메시지
        MESSAGE_MYFOLDER,   // 메시지 사용자 폴더
        SIM_PHONEBOOK,      // SIM카드 연락처
        TASK,               // Task
        TIMETABLE,          // 시간표
        TIMETABLE_INFO,     // 시간표 정보
        PB_GROUP,           // CALL GROUP
        VOICEMEMO           // 음성메모
    }

    /// <summary>
    /// None is 0 and the rest follow implicitly in order, so reordering changes their numeric
    /// values.
    /// </summary>
    public enum PlatformType
    {
        None,
        DeviceDataDU,
        DeviceDataObex,
        DeviceDataFenrilia2Obex,
        DeviceDataSYM,
        DeviceDataWM,
        DeviceDataATCDMA,
        DeviceDataCHINA2HSP,
        DeviceDataCHINAHSP,
        DeviceDataGM,
        DeviceDataGMOBEX,
        DeviceDataHsp,
        DeviceDataKOREAHSP,
        DeviceDataFenriliaObex,
        DeviceDataSW,
        DeviceDataATOBEX,
        DeviceDataParagonATGM,
        DeviceDataParagonOBEX,
        DeviceDataKoreaFenriliaObex,
        // Names that the device data service (024/107) uses.
        OWL = 19,
        // Names that the sync providers (116) use.
        WM = DeviceDataWM,
        SYMBIAN = DeviceDataSYM,
        DOMESTIC = DeviceDataKOREAHSP,
        WM65 = 20,
        WM70 = 21
    }
}
