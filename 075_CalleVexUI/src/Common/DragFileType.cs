namespace CalleVex.UI.Common
{
    /// <summary>
    /// File type list
    /// </summary>
    public enum DragFileType
    {
        /// <summary>
        /// Default value before the dragged file type is known.
        /// </summary>
        NotSet,
        Image,
        Music,
        Video,
        FSO,
        UnKnown,
        // Names the CalleVex.UI code uses.
        ect,
        Contents,
        // Name the video converter uses for files of the PC.
        FILE = FSO,
        // Names that the message viewer uses.
        MessageDataType = Contents + 1,
        // Name the video player uses for dragged files that are no folders.
        NoFolderFile = MessageDataType + 1,
        // Names that the contents manager (091) uses: a file, and a row of its track list.
        File = FSO,
        TrackRow = NoFolderFile + 1
    }
}
