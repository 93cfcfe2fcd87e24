namespace CalleVex.UI.Events
{
    #region using


    #endregion using

    /// <summary>
    /// None is 0, so a default value selects none of Backup, Restore or Firmware.
    /// </summary>
    public enum BackupNRestoreType { None, Backup, Restore, Firmware,
        BackUp = Backup,
        // Names that the phone book widget uses.
        OnlySave = Firmware + 1,
        // Name the main stage's firmware update message (092) uses for a phone book backup.
        PhoneBook = Firmware + 2 }


}
