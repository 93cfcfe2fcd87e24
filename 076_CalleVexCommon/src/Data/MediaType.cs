/*
 * Media kinds 0 to 2, with NotSupport last as 3.
 */
namespace CalleVex.Common.Data
{
    public enum MediaType
    {
        Image,
        Sound,
        Video,
        NotSupport
    }
}
