/*
 * Lists media content kinds, numbered 0 to 3 with Content_All last.
 */
namespace DevFileServiceLib
{
    public enum tagContentType
    {
        Content_Music,
        Content_Video,
        Content_Photo,
        Content_All
    }
}
