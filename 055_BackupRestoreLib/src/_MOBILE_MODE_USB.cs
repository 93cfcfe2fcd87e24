namespace BackupRestoreLib
{
	using System;
	
	/// <summary>The _MOBILE_MODE_USB defines the USB modes of a phone.</summary>
	/// <remarks>Use this type to set parameters and call methods instead of passing Int32 directly.</remarks>
	public enum _MOBILE_MODE_USB
	{
		/// <summary>
		/// The USB mode of the phone that SetMobileInfo takes as its connection type.
		/// </summary>
		MOBILE_MODE_NORMAL = 0,
		MOBILE_MODE_MTP = 1
	}
}
