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
        // Name that the podcast widget uses for dragged channels.
        CategorieChannel = MessageDataType + 2,
        // Names that the image viewer uses for its pictures and for folders.
        imageviewer = Image,
        Dir = FSO,
        // Names the main stage's My Computer (092) uses: a folder (dragged from the list or the
        // folder tree), a file, an item inside a folder and a track of a music CD.
        FOLDER = CategorieChannel + 1,
        Folder = FOLDER,
        LocalStorageNode = FOLDER,
        File = FSO,
        Folder_Item = CategorieChannel + 2,
        CD_MUSIC = CategorieChannel + 3,
        // Name that the contents manager (091) uses for a row of its track list.
        TrackRow = CD_MUSIC + 1
    }
}
