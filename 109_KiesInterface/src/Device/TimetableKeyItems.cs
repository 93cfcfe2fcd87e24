namespace Kies.Interface.Device
{
    /// <summary>
    /// The timetable keys by the names the timetable service reads them with; each is the
    /// PROFILECATEGORY_TIMETABLE key of the same setting.
    /// </summary>
    public enum TimetableKeyItems
    {
        TimetableHakWon = (int)PROFILECATEGORY_TIMETABLE.InstituteTimeTable,
        TimetableStartClass = (int)PROFILECATEGORY_TIMETABLE.StartClass,
        TimetableIsSupportClassName = (int)PROFILECATEGORY_TIMETABLE.ClassName,
        TimetableIsSupportTeacherName = (int)PROFILECATEGORY_TIMETABLE.TeacherName,
        TimetableIsSupportContent = (int)PROFILECATEGORY_TIMETABLE.Content,
        TimetableIsSupportClassRoom = (int)PROFILECATEGORY_TIMETABLE.ClassRoom,
        TimetableEndMaxClass = (int)PROFILECATEGORY_TIMETABLE.EndMaxClass,
        TimetableEndMinClass = (int)PROFILECATEGORY_TIMETABLE.EndMinClass,
        TimetableItemColor = (int)PROFILECATEGORY_TIMETABLE.ColorTable,
        TimetableAlaramInfo = (int)PROFILECATEGORY_TIMETABLE.AlarmType,
        TimetableIsSupport24Hour = (int)PROFILECATEGORY_TIMETABLE.Support24hour,
        TimetableIsDispLunch = (int)PROFILECATEGORY_TIMETABLE.DispLunch,
        TimetableLunchMaxMinute = (int)PROFILECATEGORY_TIMETABLE.LunchMaxMinute
    }
}
