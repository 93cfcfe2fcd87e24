using System.Runtime.InteropServices;

namespace CalleVex.Widget.CDRip
{
	/// <summary>
	/// Indicates the type, either physical or logical, of device for which
	/// this device change event occurred.
	/// </summary>
	enum DeviceType : uint
	{
		/// <summary>Indicates that the device type is defined by the OEM, and
		/// the EventSpecificData contains a pointer to a DEV_BROADCAST_OEM
		/// structure.</summary>
		DBT_DEVTYP_OEM = 0x00000000,

		/// <summary>Indicates that the device type is a physical device, and
		/// the EventSpecificData contains a pointer to a
		/// DEV_BROADCAST_DEVICEINTERFACE structure.</summary>
		DBT_DEVTYP_DEVNODE = 0x00000001,

		/// <summary>Indicates that the device type is a logical volume, and
		/// the EventSpecificData contains a pointer to a DEV_BROADCAST_VOLUME
		/// structure.</summary>
		DBT_DEVTYP_VOLUME = 0x00000002,

		/// <summary>Indicates that the device type is a port device, and the
		/// EventSpecificData contains a pointer to a DEV_BROADCAST_PORT
		/// structure.</summary>
		DBT_DEVTYP_PORT = 0x00000003,

		/// <summary>Indicates that the device type is a network volume, and
		/// the EventSpecificData contains a pointer to a DEV_BROADCAST_NET
		/// structure. Messages regarding specific handles are posted only to
		/// the registrant of the handle.</summary>
		DBT_DEVTYP_NET = 0x00000004,
	}

	/// <summary>
	/// A common header used in device change events.  This is a granular
	/// structure containing only the first three values (size, type, and
	/// reserved) of DEV_BROADCAST_VOLUME.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct DEV_BROADCAST_HDR
	{
		/// <summary>
		/// Size of the whole broadcast structure, which can be larger than this header.
		/// </summary>
		public uint dbch_size;
		/// <summary>
		/// Decides which larger structure the header starts; read it before casting to a specific
		/// type.
		/// </summary>
		public DeviceType dbch_devicetype;
		/// <summary>
		/// Kept so the layout matches the native header; must not be removed or reordered.
		/// </summary>
		uint dbch_reserved;
	}

	/// <summary>
	/// Specifies whether a device that is attached to the system is either a
	/// media or network device, which are all usually mounted upon insertion
	/// or attached.
	/// </summary>
	enum VolumeChangeFlags : ushort
	{
		/// <summary>A bitset value that indicates that the unit mask is
		/// identifying one or more removable media.</summary>
		DBTF_MEDIA = 0x0001,

		/// <summary>A bitset value that indicates that the unit mask is
		/// identifying one or more network resources.</summary>
		DBTF_NET = 0x0002
	}

	/// <summary>
	/// A method to handle device change events of an application.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="ea">A DeviceChangeEventArgs object.</param>
	internal delegate void DeviceChangeEventHandler(object sender,
		DeviceChangeEventArgs ea);

	/// <summary>
	/// Determines how device changes events are triggered.  Typically,
	/// device change events can be application generated (e.g.
	/// DBT_DEVTYP_OEM), but in the typical DBT_DEVTYP_VOLUME event is
	/// triggered by WndProc.
	/// </summary>
	enum DeviceChangeEventType
	{
		/// <summary>
		/// Emitted when a removable media is recognized and mounted as a
		/// drive, most commonly by a floppy container or CD tray.  This
		/// does not include or reflect mapped network drives.
		/// </summary>
		DeviceInserted = 0,

		/// <summary>
		/// Emitted when a removable media is removed without unmounting, such
		/// as the floppy drive door being opened or the CD tray being pushed in.
		/// This does not include events regarding network drive mappings.
		/// </summary>
		DeviceRemoved = 1,
	}
}
