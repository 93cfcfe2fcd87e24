/*
 * Indexes the five device media plug-ins from 0 to 4, matching ConstDefine.CountOfDevicePlugin.
 */
namespace Kies.Interface.Framework
{
    public enum DevicePlugin
    {
        MUSIC = 0,
        PHOTO = 1,
        VIDEO = 2,
        EBOOK = 3,
        StoryAlbum = 4
    };
}
