// The connection-type values that SetMobileInfo takes for the link to the phone: the PC sync flags
// that the widgets pass (0x10 USB, 0x08 serial, which a Bluetooth link uses).
namespace BackupRestoreLib
{
	public enum _INTERFACE_TYPE
	{
		BT_INTERFACE_TYPE = 0x08,
		USB_INTERFACE_TYPE = 0x10
	}
}
