namespace CalleVex.Widget.MusicPlayer
{
    /// <summary>
    /// DRM state of a music file as the music table keeps it (MediaProperty) and as
    /// DRMManager.GetDRMType reports it: 0 is a plain file, 1 a file whose licence is managed (MF),
    /// 2 a licence that counts plays down.
    /// </summary>
    public enum OBRAREN_DRM_STATE
    {
        OBRAREN_DRM_NON_DRM_FILE = 0,
        OBRAREN_DRM_MF_FILE = 1,
        OBRAREN_DRM_COUNT_DOWN = 2
    }

    /// <summary>
    /// Whether a file is DRM protected, in DRMManager.GetDRMType's terms.
    /// </summary>
    public enum DRM_FILE_TYPE
    {
        NO_DRM = 0,
        HAS_DRM = 1
    }
}
