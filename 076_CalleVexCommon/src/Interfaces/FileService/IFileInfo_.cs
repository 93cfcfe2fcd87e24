namespace CalleVex.Common.Interfaces.FileService
{
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 파일 / 폴더 정보
    /// .NET IFileSystemInfo_
    /// .PC Studio 기능 
    /// FILEATTRIBUTE_DATA m_fileData
    /// WIN32_FILE_ATTRIBUTE_DATA m_fileData    
    /// unsigned m_parentId
    /// string m_parentPath
    /// string m_name
    /// bool m_isFile
    /// DWORD m_dwAttributes
    /// uint m_nSize
    /// SYSTEMTIME m_stLastModified
    /// </summary>
    public interface IFileInfo_
    {
        string ParentPath { get; }
        string Name { get; }

        bool IsDirectory { get; set; }
        bool IsHidden { get; set; }
        bool IsReadOnly { get; set; }
        bool IsSystem { get; set; }

        /// <summary>
        /// 폴더 사이즈는 ulong.MaxValue
        /// </summary>
        ulong Size { get; }

        /// <summary>
        /// 디바이스 UID
        /// string unicode
        /// </summary>
        string PUOID { get; }

        /// <summary>
        /// DateTime utc
        /// </summary>
        DateTime TimeCreation { get; }
        DateTime TimeLastAccess { get; }
        DateTime TimeLastWrite { get; }
    }
}
