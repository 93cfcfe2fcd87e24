namespace BackupRestoreLib
{
	using System;
	
	/// <summary>The _ALL_SUPPORTED_CONTENTS_TYPE names the content masks that a whole-phone run takes.</summary>
	/// <remarks>Use this type to set parameters and call methods instead of passing Int32 directly.</remarks>
	public enum _ALL_SUPPORTED_CONTENTS_TYPE
	{
		/// <summary>
		/// Every Windows Mobile content mask of _WM_CONTENTS_TYPE.
		/// </summary>
		WM_ALL_CONTENTS_FOR_BACKUP = _WM_CONTENTS_TYPE.WM_MASK_ALL
	}
}
