/*
 * Enumerates outcomes of adding a file to an MMS, with Success as zero and the rest counting
 * upward.
 */
namespace CalleVex.Common.Data
{
    public enum AddFileToMMSResult
    {
        Success = 0,
        Conflict,
        Overflow,
        NotExist,
        NotSupport,
        InvalidPage
    }
}
