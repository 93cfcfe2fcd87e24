namespace BackupRestoreLib
{
	using System;
	
	/// <summary>The _SYM_CONTENTS_TYPE defines the Symbian content types.</summary>
	/// <remarks>Use this type to set parameters and call methods instead of passing Int32 directly.</remarks>
	public enum _SYM_CONTENTS_TYPE
	{
		SYMBIAN_CONT_UNSPECIFIED = 0,
		SYMBIAN_CONTENTS_CONTACTS = 1,
		SYMBIAN_CONTENTS_CALENDAR = 2,
		SYMBIAN_CONTENTS_SETTINGS = 4,
		SYMBIAN_CONTENTS_MESSAGES = 8,
		SYMBIAN_CONTENTS_BOOKMARKS = 16,
		SYMBIAN_CONTENTS_NOTE = 32,
		SYMBIAN_CONTENTS_USERFILE = 4096,
		SYMBIAN_CONTENTS_BACKUPDATA = 16777216,
		/// <summary>
		/// The other values are single bits that can be combined, e.g. CONTACTS|CALENDAR = 3; -1
		/// sets all 32 bits.
		/// </summary>
		SYMBIAN_CONTENTS_FULL = -1
	}
}
