/*
 * Three server result kinds; OK is 0 and so the default.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum ServerErrorCodeType
    {
        OK,
        Not_Found_404,
        Unknown
    };
}
