/*
 * Declares two enums with identical image formats, one carrying a COM Guid, with values from
 * Image_JPEG as 0 to Image_PNG as 5.
 */
namespace DevFileServiceLib
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("BD5EA48A-2AD7-426A-B41A-E2C46F0A82A3")]
    public enum ImageType
    {
        Image_JPEG,
        Image_EXIF,
        Image_JFIF,
        Image_BMP,
        Image_GIF,
        Image_PNG
    }

    public enum tagImageType
    {
        Image_JPEG,
        Image_EXIF,
        Image_JFIF,
        Image_BMP,
        Image_GIF,
        Image_PNG
    }
}
