using System;
using System.Runtime.InteropServices;

namespace CalleVex.Media.MetaData
{
    /// <summary>
    /// Holds image data and additional information about it. Defined by 
    /// the Microsoft Windows SDK.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WM_PICTURE
    {
        /// <summary>
        /// Pack = 1 removes padding, so bPictureType sits right before the next pointer.
        /// </summary>
        public IntPtr pwszMIMEType;
        public Byte bPictureType;
        public IntPtr pwszDescription;
        /// <summary>
        /// dwDataLen is the byte count of the data at pbData.
        /// </summary>
        public UInt32 dwDataLen;
        public IntPtr pbData;
    }

    /// <summary>
    /// Holds artwork image data together with its MIME type and picture type.
    /// </summary>
    public struct WMA_ARTWORK
    {
        public String mimeType;
        public ID3_PictureType pictureType;
        public byte[] imgBuffer;
    }

    /// <summary>
    /// Holds mood defining values.
    /// </summary>
    /// <remarks>
    /// Microsoft WMA uses UTF16 encodings. To get a string out of a
    /// char[] use:
    /// 
    /// string myString = new string(WMA_MOOD.moodName).TrimEnd((char)0);
    /// </remarks>
    public struct WMA_MOOD
    {
        /// <summary>
        /// moodName may end in null characters, which the remark above strips.
        /// </summary>
        public char[] moodName;
        public byte moodType;
        public byte[] version;
    }

}
