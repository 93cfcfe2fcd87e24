/*
 * Holds a DRM manager, created by either constructor, and an optional file path set by the second
 * constructor. The private ReadPdfInfo turns text carrying a UTF-16 big-endian byte-order mark,
 * stored one byte per character, into a normal string.
 */
using System;
using System.Text;
using Kies.Interface.Multimedia;
using Kies.Common.Metadata.DRM;

namespace Kies.Common.Metadata
{
    public class PDFFileInfo : IDisposable
    {
        #region Data Members

        private DRMManager _drmManager;
        private string _filePath = string.Empty;
        
        #endregion

        #region Constructor (s)

        public PDFFileInfo() 
        {
            _drmManager = new DRMManager();
        }

        public PDFFileInfo(string filePath)
        {
            _drmManager = new DRMManager();
            _filePath = filePath;
        }

        #endregion

        #region IDisposable Implementations

        public void Dispose()
        {
        }

        #endregion

        #region Public Functions

        public bool GetFileInfo(ref EBookInfo eBookInfo)
        {
            return false;
        }

        public bool SetFileInfo(EBookInfo eBookInfo)
        {
            return false;
        }

        #endregion

        #region Privte Functions

        private string ReadPdfInfo(string pdfInfo)
        {
            if (string.IsNullOrEmpty(pdfInfo))
            {
                return string.Empty;
            }

            ASCIIEncoding ascii = new ASCIIEncoding();
            UnicodeEncoding unicode = new UnicodeEncoding();
            byte[] origin = unicode.GetBytes(pdfInfo);
            // Strings shorter than two characters come back unchanged. So do strings where the
            // first character's low byte is not 0xFE and the second's is not 0xFF.
            if (origin.Length < 4 || (origin[0] != 0xfe && origin[2] != 0xff))
            {
                return unicode.GetString(origin);
            }

            // Example: characters U+00FE U+00FF U+0000 U+0041 give the bytes FE 00 FF 00 00 00 41
            // 00. The two marker characters are skipped and the low bytes of each later pair are
            // swapped, so retByte is 41 00 and the result is "A".
            byte[] retByte = new byte[origin.Length / 2 - 2];

            for (int i = 0; i < origin.Length / 2 - 3; i += 2)
            {
                retByte[i] = origin[i * 2 + 6];
                retByte[i + 1] = origin[i * 2 + 4];
            }

            return unicode.GetString(retByte);
        }

        #endregion
    }
}
