/*
 * Device platform kinds; Unknown is 0, so an unset field reads Unknown.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStorePlatformType
    {
        Unknown,
        Windows_Mobile,
        Symbian,
        Bada,
        LiMo
    }
}
