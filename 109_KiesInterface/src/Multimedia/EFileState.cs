namespace Kies.Interface.Multimedia
{
    /// <remarks>
    /// File State Flag.
    /// * LinkError인 경우 null로 초기화하지 않는다.
    /// </remarks>
    public enum EFileState
    {
        /// <summary>
        /// Declared values are 1, 2, 3 and 4. Value 3 overlaps bits 1 and 2, so test it with
        /// equality, not with a bit mask.
        /// </summary>
        LinkError = 0x0001, // Link 깨짐, Main template만 사용
        PlayError  = 0x0002, // Play Error
        DRMLicenseError  = 0x0003, // DRM file의 License Error, SMPProvider 에서만 사용
        NotLocalFile = 0x0004, // Streaming멀티 파일 중 로컬 파일이 아닐 경우, SMPProvider 에서만 사용
    }
}
