namespace CalleVex.UI.Events
{
    public enum EasyStartAction
    {
        ContentsSaveToPC,
        ContentsSync,
        PhoneBookSaveToPC,
        ScheduleSaveToPC,
        ScheduleSync,
        PhoneBookSync,
        Backup,
        Restore,
        MDGTrnasfer,
        PhoneBookSaveToOtherPhone,
        ScheduleSaveToOtherPhone,

        // Added for windows mobile
        BackupWM,
        /// <summary>
        /// BackupWM is 11 and RestoreWM is 12; both follow every other member, so earlier values
        /// are unchanged.
        /// </summary>
        RestoreWM,
        // Names the CalleVex.UI code uses.
        None
    }
}
