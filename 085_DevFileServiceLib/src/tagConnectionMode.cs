/*
 * Lists the connection kinds for a device, numbered from 0 with ConnectionMode_Error first.
 */
namespace DevFileServiceLib
{
    public enum tagConnectionMode
    {
        ConnectionMode_Error,
        ConnectionMode_Modem,
        ConnectionMode_FENLEVEL,
        ConnectionMode_MTP,
        ConnectionMode_MMDA,
        ConnectionMode_WM,
        ConnectionMode_Symbian
    }
}
