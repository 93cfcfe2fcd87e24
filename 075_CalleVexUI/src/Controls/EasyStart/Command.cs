/*
 * Easy start commands: main page, guidance window, backup or sync per data kind, and phone backup
 * and restore.
 */
namespace CalleVex.UI.Controls.EasyStart
{
    public enum Command 
    {
        MainPage,
        GuidanceWindow,
        ContentsBackup,
        ContentsSync,
        PhoneBookBackup,
        PhoneBookSync,
        ScheduleBackup,
        ScheduleSync,
        PhoneBakcup,
        PhoneRestore
    }
}
