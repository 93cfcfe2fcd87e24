namespace DevFileServiceLib
{
    /// <summary>
    /// Kind of a node in the file service's tree, as IFileSystemObject_.FileType stores it.
    /// </summary>
    public enum FileType
    {
        FILE,
        FOLDER,
        DRIVE,
        MYPC
    }
}
