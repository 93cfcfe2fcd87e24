namespace CalleVex.Common.Data
{
    /// <summary>
    /// Values are implicit from 0, so NoDRM is the default for a zeroed field.
    /// </summary>
    public enum DRMType
    {   // 두페이스 C++ Enum 값에서 보고 수정한 Enum 값
        NoDRM,                                     /* DRM 적용 파일이 아님. */
        ForwordLock,                               /* 컨텐츠 포워드 락 파일. */
        CombinedDelivery,                          /* 컨텐츠 콤바인드 전송. */
        SeparateDelivery,                          /* 컨텐츠 세퍼레이트 전송.*/
        // Names that the device data service (024/107) uses.
        NULL = 4,
        NODRM = NoDRM,
        // Name that the backup-file converter (051) uses.
        NotDRM = NoDRM,
    }
}
