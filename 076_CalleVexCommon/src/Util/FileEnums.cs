namespace CalleVex.Common.Util
{
    public enum PIMSType
    {
        /// <summary>
        /// Only PIMS_MEMO is numbered. Inserting a member shifts the value of every member after
        /// it.
        /// </summary>
        PIMS_MEMO=0,PIMS_SCHEDULER, PIMS_TODO, PIMS_DDAY, PIMS_TIMETABLE,PIMS_TIMETABLE_INFO,PIMS_MEMORIAL,
    }

    public enum ZipType
    {
        non = 0, GZip = 1,
        // Names that the device data service uses.
        ZIP_NONE = 2,
        // Names that the device data service (024/107) uses.
        None = non,
        ZLib = 3,
    }
}
