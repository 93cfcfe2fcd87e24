/*
 * Defines log severity levels and the two registry hives that entries can target.
 */
namespace KiesLogger_RegistrySetting
{
    public enum LOG_LEVEL
    {
        DEBUG = 0,
        INFO = 1,
        WARN = 2,
        ERROR = 3,
        FATAL = 4
    }

    public enum RootType
    {
        CURRENTUSER = 0,
        LOCALMACHINE
    }
}
