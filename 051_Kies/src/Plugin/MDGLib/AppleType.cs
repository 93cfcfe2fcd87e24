using System;

namespace Kies.Plugin.ContentsManagerLib.Key
{
    /// <summary>
    /// Kinds of data in an iPhone backup, one bit each; an export (AppleInterface.iPhone_ExportData)
    /// ORs together the kinds it takes. The content manager's namespace names it; it lives here
    /// beside the export, out of the content manager library, whose Key is the keyboard key.
    /// </summary>
    [Flags]
    public enum APPLE_TYPE : long
    {
        APPLE_TYPE_CONTACT = 0x0001,
        APPLE_TYPE_CALENDAR = 0x0002,
        APPLE_TYPE_BACKUPMESSAGE = 0x0004,
        APPLE_TYPE_LIVEMESSAGE = 0x0008,
        APPLE_TYPE_MEMO = 0x0010,
        APPLE_TYPE_PHOTO = 0x0020,
        APPLE_TYPE_VIDEO = 0x0040,
        APPLE_TYPE_LIBRARY_MUSIC = 0x0080,
        APPLE_TYPE_LIBRARY_VIDEO = 0x0100,
        APPLE_TYPE_LIBRARY_PHOTO = 0x0200
    }
}
