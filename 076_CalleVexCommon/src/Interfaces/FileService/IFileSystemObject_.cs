namespace CalleVex.Common.Interfaces.FileService
{
    using System;

    /// <summary>
    /// 설계 및 개발 참조
    /// PC Studio  IFileObject
    /// .NET IFileSytemObject
    /// 역직렬화 시 Parent를 조회 할 수 없어 순환 참조 배제 ( uri 참조 )
    /// 
    /// .PCstudio
    /// unsigned m_did
    /// bool m_listed
    /// 
    /// bool IsFolder
    /// void Begin ();
    /// void SetID ();
    /// const FILE_INFO *GetFileInfo()
    /// void SetFileInfo()
    /// wstring GetName()    
    /// ulong GetParentID()
    /// list&lt;IFileObject *&gt; GetObjectList()
    /// GetPath ()
    /// 삭제
    /// modified
    /// void SetFileObject ( DWORD ddid, const string path );
    /// void SetFileInfo (const FILE_INFO_FS &amp;info );
    /// const FILE_INFO_FS *GetFileInfo() const    
    /// void SetFileInfo()
    /// tstring GetName()    
    /// ulong GetParentID()
    /// GetPath ()
    /// path : non ext
    /// map id:title
    /// map title:id
    /// map title:image
    /// map title:sound
    /// map title:doc
    ///  
    /// UI IView
    /// ListView
    /// TreeView 
    /// Inherit
    /// DirectoryInfo
    /// .NET FileSystemEntry         = IFileSystemObject
    /// DirectoryInfo (.NET FileSytem) 삭제
    /// .PCstudio IFileObject
    /// </summary>
    public interface IFileSystemObject_
    {
        #region .NET

        /// <summary>
        /// parent = 전체; root path child path file path..
        /// </summary>
        IFileInfo_ FileInfo { get; set; }

        string ParentPath { get; }

        /// <summary>
        /// UI Text
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// UI RealTime BindingList_
        /// binding
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// unicode utf-16le
        /// </summary>
        string TreePath { get; }

        /// <summary>
        /// unicode utf-16le
        /// </summary>
        string FullPath { get; }

        /// <summary>
        /// 파일타입
        /// </summary>
        int FileType { get; }

        /// <summary>
        /// 파일 미디어 타입
        /// </summary>
        int FileMediaType { get; }

        System.DateTime TimeCreation { get; }
        System.DateTime TimeLastAccess { get; }
        System.DateTime TimeLastWrite { get; }

        IFileSystemObject_ Parent { get; }
        #endregion 

        #region .PCStudio
        /// <summary>
        /// 파일/폴더 확장
        /// </summary>
        /// <param name="fileJob"></param>
        /// <param name="name"></param>
        void Rename(ref IFileJob_ fileJob, string name);
        void Delete(ref IFileJob_ fileJob);
        void MoveTo(IFolder_ target, ref IFileJob_ fileJob);
        void CopyTo(IFolder_ target, ref IFileJob_ fileJob);
        #endregion 
    }
}
