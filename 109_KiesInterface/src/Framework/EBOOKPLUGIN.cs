namespace Kies.Interface.Framework
{
    /// <summary>
    /// Members are used as keys by ordinal, so adding one in the middle shifts every later value.
    /// </summary>
    public enum EBOOKPLUGIN
    {
        IsListing,		// 현재 리스팅중인지 검사
        LinkError,		// 디바이스 연결이 끊겼을때 (true 일때는 리스팅 사용불가)
        FilePath, FileName, FileSize,			// Contents,EbookMetaInfo	Editor에서 사용
        OriFileSize,	// E-Book FileSize 저장	
        Position, VolumeInfo, CreatedDate, ModifiedDate, Title, Author, Category, ReadDate, Publisher, PublishedDate, Copyright, ISBN, DRM, Cover,
        CoverPath,		// 내children 에서 사용
        PUOID,			// 내children 에서 사용
    }
}
