using System.Collections.ObjectModel;

namespace CalleVex.Common.Interfaces.FileService
{

    /// <summary>
    /// PCStudio IFileObject
    /// .NET DirectoryInfo
    /// bool m_is_Root, m_isValid
    /// list&lt;IFileObject *&gt; m_fileObjList        
    /// define THUMBNAIL_PATH   "!@#$%^&amp;*AmberWebStorageThumbnailDirectory.ext"    
    /// </summary>
    public interface IFolder_ : IFileSystemObject_
    {
        /// <summary>
        /// observable collections : UI 실시간 갱신
        /// </summary>
        ObservableCollection<IFileSystemObject_> ChildList { get; }

        /// <summary>
        /// IsChildListed stays false until ListChild has filled ChildList.
        /// </summary>
        bool IsChildListed { get; }
       
        void CreateChildFolder(ref IFileJob_ fileJob, string name);
        void ListChild(ref IFileJob_ fileJob);
        void ListChildChild(ref IFileJob_ fileJob);

        void MoveFrom(IFileSystemObject_ source, ref IFileJob_ fileJob);
        void CopyFrom(IFileSystemObject_ source, ref IFileJob_ fileJob);

        /// <summary>
        /// ChangeParentPath updates the stored parent path, since a parent is referred to by path
        /// rather than by reference.
        /// </summary>
        void ChangeParentPath(string path);
    }
}
