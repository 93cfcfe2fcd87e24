using System;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Explicit values keep serialized data stable.
    /// </summary>
    [Serializable]
    public enum DecoType
    {
        NONE = 0,
        TEXT = 1,
        IMAGE = 2,
        PICTURE = 3,
        // Names that the widgets use.
        Memo,
        TextDeco,
        ImageCliped,
        ImageDeco,
        Picture = PICTURE,
        Image = IMAGE,
        // The device host's (071) name for a photo decoration (tagged "PICTURE" in a diary file).
        PHOTO = PICTURE,
    }
}
