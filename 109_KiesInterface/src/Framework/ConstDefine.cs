/*
 * Holds one shared constant. Its value, 5, equals the number of DevicePlugin members, MUSIC 0 to
 * StoryAlbum 4.
 */
namespace Kies.Interface.Framework
{
    public static class ConstDefine
    {
        public const int CountOfDevicePlugin = 5;
    }
}
