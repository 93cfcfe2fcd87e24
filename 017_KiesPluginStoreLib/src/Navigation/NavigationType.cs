/*
 * Navigation direction, with back and forward as -1 and 1 around normal 0.
 */
namespace Kies.Plugin.StoreLib.Navigation
{
    public enum NavigationType
    {
        BACK = -1,
        NORMAL = 0,
        FORWARD = 1,
    }
}
