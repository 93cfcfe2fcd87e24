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
		WM_MASK_ALL = 511,
		// Names that the device host (071) uses; WM_CONTENTS_FINISH is the end of a run, not a mask.
		WM_CONTENTS_FINISH = WM_MASK_ALL + 1,
		WM_PIMS = WM_MASK_PIMS,
		WM_SMS = WM_MASK_MESSAGE,
		WM_MMS = WM_MASK_MMS,
		WM_MYDOCUMENTS = WM_MASK_MYDOC,
		WM_MEMO = WM_MASK_NOTES,
		WM_IMAGELOADER = WM_MASK_EX_PICTURE,
		WM_ALARM = WM_MASK_EX_ALARM,
		WM_NAMECARD = WM_MASK_EX_NAMECARD,
		WM_INTERNETFAVORITES = WM_MASK_BOOKMARK,
		_WM_CONTENTS_PHONEBOOK = WM_MASK_PIMS,
		_WM_CONTENTS_SMS = WM_MASK_MESSAGE,
		_WM_CONTENTS_MMS = WM_MASK_MMS,
		_WM_CONTENTS_MYDOCUMENT = WM_MASK_MYDOC,
		_WM_CONTENTS_MEMO = WM_MASK_NOTES,
		_WM_CONTENTS_PHOTO = WM_MASK_EX_PICTURE,
		_WM_CONTENTS_ALARM = WM_MASK_EX_ALARM,
		_WM_CONTENTS_NAMECARD = WM_MASK_EX_NAMECARD,
		_WM_CONTENTS_BOOKMARK = WM_MASK_BOOKMARK
	}
}
