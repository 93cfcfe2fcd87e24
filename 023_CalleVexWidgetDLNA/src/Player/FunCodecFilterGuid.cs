/*
 * Holds fixed GUIDs for DirectShow filters and interfaces as static readonly fields, so other
 * player code can refer to them by name. The class has no state, and its constructor does nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Widget.DLNA.Player
{
    /// <summary>
    /// Class, contains Guids of DirectShow filters and interfaces
    /// </summary>
    [ComVisible(false)]
    public class FunCodecFilterGuid
    {
        public FunCodecFilterGuid()
        {
        }

        public static readonly Guid FunAsyncFilter = new Guid(0x490ADE72, 0xAEB5, 0x4E66, 0xB3, 0x89, 0xAD, 0x63, 0xFC, 0x37, 0x54, 0x31);
        public static readonly Guid FunVideoTransFilter = new Guid(0xEEAB9005, 0x46B5, 0x4CAA, 0xBA, 0x7D, 0xAF, 0xE7, 0x5B, 0x7E, 0xCE, 0x25);
        // Interfaces
        public static readonly Guid IFunFileStreamFilter = new Guid(0xEF71A478, 0x9E8D, 0x4EA1, 0xA6, 0x45, 0x89, 0x6F, 0xF1, 0x6E, 0xDF, 0xDA);
        /// <summary>
        /// Each value is an exact identifier, and changing any digit names a different filter or
        /// interface.
        /// </summary>
        public static readonly Guid ACMWrapper = new Guid(0x6a08cf80, 0x0E18, 0x11CF, 0xA2, 0x4D, 0x00, 0x20, 0xAF, 0xD7, 0x97, 0x67);
        public static readonly Guid PxtrSecH264DecoderFilter = new Guid(0x1207D683, 0x9D14, 0x4B35, 0xA4, 0x3E, 0x41, 0x05, 0x0F, 0xAB, 0x80, 0x25);

    }
}
