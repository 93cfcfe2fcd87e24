/*
 * Result codes for audio-file tag operations: 1 means success, 0 a general error, and each
 * negative value names the step that failed, such as opening a file or reading a tag.
 */
#region Using Directives


#endregion Using Directives

namespace CalleVex.Media.MetaData 
{
    #region AF_RESULT_TYPE

    internal enum AF_RESULT_TYPE : int
	{	AF_RESULT_SUCCESS					= 1,
		AF_RESULT_ERROR						= 0,
		AF_RESULT_ERROR_FILEOPEN			= -1,
		AF_RESULT_ERROR_NOT_INITIALIZED		= -2,
		AF_RESULT_ERROR_OGGLIB_OPEN			= -3,
		AF_RESULT_ERROR_OGGLIB_WRITE		= -4,
		AF_RESULT_ERROR_MP3BASSLIB_OPEN		= -5,
		AF_RESULT_ERROR_READTAG			= -6,
	}
    #endregion AF_RESULT_TYPE
}
