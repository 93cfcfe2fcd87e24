/*
 * Five message box popup names, Error_Network through Alert_AlreadyBought, valued 0 to 4.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum MessageBoxPopupName
    {
        Error_Network, Error_Msg, Alert_AvailableDevice, Alert_ConnectYourPhone, Alert_AlreadyBought
    }
}
