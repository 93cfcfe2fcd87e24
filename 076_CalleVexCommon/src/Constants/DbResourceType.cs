namespace CalleVex.Common.Constants
{
    /// <summary>
    /// Media categories of a file as the media database and the file service keep them: the
    /// category byte of its media type (TYPE masks it out).
    /// </summary>
    public enum DbResourceType
    {
        TYPE = unchecked((int)0xFF000000),
        AUDIO = 0x01000000,
        VIDEO = 0x02000000,
        IMAGE = 0x04000000
    }
}
