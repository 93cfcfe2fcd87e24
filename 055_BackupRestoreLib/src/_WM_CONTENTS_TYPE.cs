namespace BackupRestoreLib
{
	using System;
	
	/// <summary>The _WM_CONTENTS_TYPE defines the Windows Mobile content masks.</summary>
	/// <remarks>Use this type to set parameters and call methods instead of passing Int32 directly.</remarks>
	public enum _WM_CONTENTS_TYPE
	{
		WM_MASK_PIMS = 1,
		WM_MASK_MESSAGE = 2,
		WM_MASK_MMS = 4,
		WM_MASK_MYDOC = 8,
		WM_MASK_NOTES = 16,
		WM_MASK_EX_PICTURE = 32,
		WM_MASK_EX_ALARM = 64,
		WM_MASK_EX_NAMECARD = 128,
		WM_MASK_BOOKMARK = 256,
		/// <summary>
		/// 511 is the OR of the nine masks above, 1 through 256; a new mask must be added into it.
		/// </summary>
		WM_MASK_ALL = 511
	}
}
