using System;
using System.Text;

namespace CalleVex.Common.Util
{
    /// <summary>
    /// Helpers for reading PIMS data as a device profile describes it.
    /// </summary>
    public static class ImportPrePIMSData
    {
        /// <summary>
        /// The code page of a charset name as a profile gives it ("UTF-8", "EUC-KR", "utf-16",
        /// ...). A name the system does not know, or none, gives UTF-8 (65001).
        /// </summary>
        public static int Charset2CodePage(string charset)
        {
            if (string.IsNullOrEmpty(charset))
                return 65001;

            try
            {
                return Encoding.GetEncoding(charset).CodePage;
            }
            catch (ArgumentException)
            {
                return 65001;
            }
        }
    }
}
