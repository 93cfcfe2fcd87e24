/*
 * Result codes for audio file operations: 1 is success, 0 is a general error, and negative values
 * name specific open, write, initialization or tag-read failures.
 */
namespace Kies.Common.Metadata
{
    internal enum AF_RESULT_TYPE
    {
        AF_RESULT_SUCCESS = 1,
        AF_RESULT_ERROR = 0,
        AF_RESULT_ERROR_FILEOPEN = -1,
        AF_RESULT_ERROR_NOT_INITIALIZED = -2,
        AF_RESULT_ERROR_OGGLIB_OPEN = -3,
        AF_RESULT_ERROR_OGGLIB_WRITE = -4,
        AF_RESULT_ERROR_MP3BASSLIB_OPEN = -5,
        AF_RESULT_ERROR_READTAG = -6
    }
}
