/*
 * Lists five personal-data kinds, from Calendar at 0 to Mydiary at 4.
 */
namespace DeviceHost.Popup
{
    public enum PimsTypeEnum
    {
        Calendar,
        Task,
        Memo,
        Phonebook,
        Mydiary
    }
}
