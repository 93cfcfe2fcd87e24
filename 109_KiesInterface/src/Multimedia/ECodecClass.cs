namespace Kies.Interface.Multimedia
{
    public enum ECodecClass
    {
        CODEC_TYPE_OTHER,
        CODEC_TYPE_MPEG,
        CODEC_TYPE_WINDOWMEDIA,
        /// <summary>
        /// Covers only the Ogg container.
        /// </summary>
        CODEC_TYPE_OGG //WebM and Mkv container are not applied.
    };
}
