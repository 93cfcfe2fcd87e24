namespace BackupRestoreLib
{
	using System;
	
	/// <summary>The _MOBILE_TYPE defines the mobile platform types.</summary>
	/// <remarks>Use this type to set parameters and call methods instead of passing Int32 directly.</remarks>
	public enum _MOBILE_TYPE
	{
		/// <summary>
		/// These cross COM as plain integers, so the numbers must not change.
		/// </summary>
		SYMBIAN = 0,
		WINDOWS_MOBILE = 1,
		UNKNOWN = 2,
		/// <summary>A Galaxy phone in PC sync (MTP or PTP) mode, backed up with the Windows Mobile content masks.</summary>
		MOBILE_GALAXY = 3,
		// Names that the device host (071) uses.
		WM_BRMAIN = WINDOWS_MOBILE,
		_MOBILE_TYPE_QUAVILOR = 4
	}
}
