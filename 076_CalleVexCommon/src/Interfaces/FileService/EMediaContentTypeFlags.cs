namespace CalleVex.Common.Interfaces.FileService
{
    /// <summary>
    /// Content kinds in a file system object's FileMediaType: its category byte (TypeAll masks
    /// it out) for music, video and pictures.
    /// </summary>
    public enum EMediaContentTypeFlags
    {
        TypeAll = unchecked((int)0xFF000000),
        Audio = 0x01000000,
        Video = 0x02000000,
        Image = 0x04000000
    }
}
