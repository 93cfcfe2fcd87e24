/*
 * Holds ripping helpers: a comparer that orders file-name field items by Index, and P/Invoke
 * declarations for two native libraries. CDRipping.dll receives its strings as Unicode. The MP3HD
 * encoder receives its two file paths as ANSI strings and returns an int code. ReturnErrorMessage
 * turns that code into message text.
 */
using System;
using System.Runtime.InteropServices;

namespace CalleVex.Widget.CDRip {
    public class FileNameTypeItemSort : System.Collections.IComparer {

        /// <summary>
        /// Casts both arguments, so any object that is not a FileNameTypeItem throws
        /// InvalidCastException; equal Index values compare as 0.
        /// </summary>
        public int Compare(Object x, Object y) {
            FileNameTypeItem t1 = (FileNameTypeItem)x;
            FileNameTypeItem t2 = (FileNameTypeItem)y;

            return t1.Index.CompareTo(t2.Index);
       }
    }

    public class CDRipWrapper {       
        [DllImport("CDRipping.dll", CharSet = CharSet.Unicode)]
        public static extern bool CDRip_Init(IntPtr mainPtr);

        [DllImport("CDRipping.dll", CharSet = CharSet.Unicode)]
        public static extern void CDRip_SetTargetPath(string targetPath);

        [DllImport("CDRipping.dll", CharSet = CharSet.Unicode)]
        public static extern void CDRip_CancelEncoding();

        [DllImport("CDRipping.dll", CharSet = CharSet.Unicode)]
        public static extern void CDRip_RippingData(Int32 nCD_Index, string title, Int32 nTrackNo, Int32 nTotalTracNo, Int32 nBitrate, Int32 nCommand);

    }

    public class MP3HDEncoderWrapper
    {
        /// <summary>
        /// CharSet.Ansi marshals both path strings as ANSI, unlike the Unicode imports above.
        /// </summary>
        [DllImport("MP3HDEncoder.dll", CharSet = CharSet.Ansi)]
        public static extern int encode_mp3HD(string intFile, string outFile, int bitrate);

        [DllImport("MP3HDEncoder.dll",CharSet = CharSet.Unicode)]
        public static extern string ReturnErrorMessage(int a);
    }
}
