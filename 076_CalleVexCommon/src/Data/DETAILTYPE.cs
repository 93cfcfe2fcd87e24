namespace CalleVex.Common.Data
{
    /// <summary>
    /// Values are implicit from 0 in declaration order, so the order must not change.
    /// </summary>
    public enum DETAILTYPE
    {   // 두페이스 C++ Enum 값에서 보고 수정한 Enum 값
        PHONE,                                 /* 전화번호 */
        EMAIL,                              /* 이메일 */
        URL,                                /* URL */
        DOMESTIC,                               /* 국내 */
        ABROAD,                                 /* 해외 */
    }
}
