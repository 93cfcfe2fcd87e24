using CalleVex.Media.DRM;

namespace CalleVex.Widget.ContentsManager
{
    /// <summary>
    /// The libraries that the scan dialog offers, as flags of its scan menu.
    /// </summary>
    public enum ScanType
    {
        Music = 1,
        Photo = 2,
        Video = 4
    }

    /// <summary>
    /// The scan that the empty photo library's register button starts: the choice of photo folders.
    /// </summary>
    public enum ProgressStatusType
    {
        PATH_SELECTIONING = ScanType.Photo
    }

    // The DRM kinds as the contents manager compares them with DRMManager.GetDRMType's answer.
    internal static class EDRMType
    {
        public const int DRM_NONE = (int)DRMManager._enumDRMType.NonDRM;
        public const int DRM = (int)DRMManager._enumDRMType.SyteBex;
    }

    internal static class E_DRM_TYPE
    {
        public const int DRM_NONE = EDRMType.DRM_NONE;
        public const int DRM_PC_TYPE = EDRMType.DRM;
    }

    internal static class EDRM
    {
        public const int UNDEFINED = EDRMType.DRM_NONE;
    }

    internal static class DataRowExtension
    {
        internal static class DRMFileType
        {
            public const int None = EDRMType.DRM_NONE;
        }
    }
}
