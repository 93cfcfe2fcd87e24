using System.Runtime.InteropServices;

namespace Kies.Common.Metadata
{
    /// <summary>
    /// A player's lyrics display, as Lyrics.PlayerInfoAddW hands it to the native converter.
    /// </summary>
    public struct LDBPlayerInfo
    {
        [MarshalAs(UnmanagedType.LPWStr)] public string szName;
        [MarshalAs(UnmanagedType.LPWStr)] public string szUnicodeInfoFile;
        public int nWidthsDot;
        public int nDisplayLines;
        public int nTwoByteDot;
        public int nOneByteDot;
        public int nHiVersion;
        public int nLoVersion;
        public int nVBRSupport;
        public int nWmDrm;
        [MarshalAs(UnmanagedType.LPWStr)] public string szLDBMarkType;
    }
}
