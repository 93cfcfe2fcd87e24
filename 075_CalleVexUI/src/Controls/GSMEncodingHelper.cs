/*
 * Sizes and converts text for a GSM-style short message byte format. Two parallel table pairs
 * drive it: gsmUnicodeArray[i] becomes the byte gsmByteArray[i], and gsmUnicodeArray2[i] becomes
 * 0x1B followed by gsmByteArray2[i]. Other chars passing __WmLngIsInGSMCodeExceptTable become
 * their own code as one byte. WmGetSimCodeSizeN sizes text made only of __WmLngIsGSMChar chars
 * through WmGetGSMCodeSizeN; other text gets a per-char count on top of a 3- or 4-byte header, or
 * two bytes per char plus one. WmConvertPCode2GSM does the conversion and is also called by the
 * size count to find two-byte chars.
 */
namespace CalleVex.UI.Controls
{
    /// <summary>
    /// short message encoding helper method.
    /// </summary>
    internal class GSMEncodingHelper
    {
        /// <summary>
        /// Must equal the length of both gsmUnicodeArray and gsmByteArray, which are indexed in
        /// step.
        /// </summary>
        private const int tabGsmUniMax = 42;
        /// <summary>
        /// Must equal the length of both gsmUnicodeArray2 and gsmByteArray2.
        /// </summary>
        private const int tabGsmUniMax2 = 9;

        /// <summary>
        /// get encoding byte size of the target string.
        /// </summary>
        /// <param name="mszInText">target string array.</param>
        /// <param name="charCount">char count of target string.</param>
        /// <returns>get byte size if it can be ecoded.</returns>
        public static int WmGetSimCodeSizeN(char[] mszInText, int charCount)
        {
            // Returns the byte size of the first charCount chars, or -1 when the pure GSM path
            // meets a char in no table. The first pass tracks the lowest and highest code among
            // chars that __WmLngIsGSMChar rejects and skips the others. A newline (0x0A) is
            // rejected by that check, so a line break alone moves text off the pure GSM path.
            int i = 0;
            // The start values are reversed extremes, so any rejected char updates both; if both
            // survive the pass, no char was rejected and the pure GSM count is used.
            uint tmpMin = 0xffff;
            uint tmpMax = 0x0000;
            int nCnt = 0;
            for (; i < charCount; )
            {
                if (__WmLngIsGSMChar((ushort)mszInText[i]))
                {
                    ++i;
                    continue;
                }

                if (mszInText[i] < tmpMin)
                {
                    tmpMin = mszInText[i];
                }
                if (mszInText[i] > tmpMax)
                {
                    tmpMax = mszInText[i];
                }

                ++i;
            }

            if (tmpMax == 0x0000 && tmpMin == 0xffff)
            {
                return WmGetGSMCodeSizeN(mszInText, charCount);
            }

            // The header size depends on how tightly the rejected chars cluster. Example: 0x416
            // and 0x429 are both below 0x8000 and both shift right by 7 to 8, so the header is 3.
            // 0x7FF0 and 0x8010 fail that test but differ by only 0x20, so the header is 4.
            if (tmpMax < 0x8000 && (tmpMin >> 7) == (tmpMax >> 7))
            {
                nCnt = 3;
            }
            else if ((tmpMax - tmpMin) <= 0x7f)
            {
                nCnt = 4;
            }
            else
            {
                // Rejected chars that spread too widely cost two bytes per char plus one. Example:
                // 0x4E00 and 0x4F00 shift to 0x9C and 0x9E and differ by 0x100, so two chars give
                // 5.
                return (charCount * 2 + 1);
            }

            // A two-byte scratch buffer, wide enough for the longest conversion of one char,
            // reused for every char.
            byte[] pText = new byte[2];
            byte[] pText2 = pText;
            i = 0;

            for (; i < charCount; )
            {
                if (__WmLngIsGSMChar((ushort)mszInText[i]))
                {

                    char[] pData = new char[1] { mszInText[i] };
                    int size = 0;
                    WmConvertPCode2GSM(ref pText2, ref size, pData, 1);

                    // A GSM char whose conversion starts with 0x1B takes a second byte.
                    if (pText2[0] == 0x1b)
                    {
                        ++nCnt;
                    }
                }

                ++i;
                // Every char costs one byte on top of the header. Example: 'A' followed by 0x416
                // and 0x429 gives 3 + 3 = 6.
                ++nCnt;
            }

            return nCnt;
        }

        /// <summary>
        /// get encoding byte size.
        /// </summary>
        /// <param name="mszInText">char array of the input string.</param>
        /// <param name="charCount">char count of the input string.</param>
        /// <returns></returns>
        private static int WmGetGSMCodeSizeN(char[] mszInText, int charCount)
        {
            // Counts bytes for text expected to hold only GSM chars. A char in the except table or
            // in gsmUnicodeArray counts one, a char in gsmUnicodeArray2 counts two, and the method
            // returns -1 as soon as a char is in none of them. The except table is tested first,
            // so those chars skip the table scans. Example: 'a' and '{' (0x7B, in
            // gsmUnicodeArray2) give 1 + 2 = 3.
            bool bMatched;
            int i;
            bool bIsGsmUni2Char = false;
            int outBufSize = 0;
            int j = 0;

            int charLen = charCount;
            int k = j;

            while (k < charLen)
            {
                if (__WmLngIsInGSMCodeExceptTable((ushort)mszInText[k]))
                {
                    ++k;
                    ++outBufSize;
                    ++j;
                    continue;
                }

                bMatched = false;
                for (i = 0; i < tabGsmUniMax; ++i)
                {
                    if (mszInText[k] == gsmUnicodeArray[i])
                    {
                        ++k;
                        bMatched = true;
                        ++outBufSize;
                        break;
                    }
                }


                if (!bMatched)
                {
                    bIsGsmUni2Char = false;
                    for (i = 0; i < tabGsmUniMax2; ++i)
                    {
                        if (mszInText[k] == gsmUnicodeArray2[i])
                        {
                            ++k;
                            bMatched = true;
                            bIsGsmUni2Char = true;
                            outBufSize += 2;
                            break;
                        }
                    }
                    if (!bIsGsmUni2Char)
                    {
                        // The except table already failed at the top of the loop, so reaching here
                        // means the char is in no table.
                        if (!__WmLngIsInGSMCodeExceptTable((ushort)mszInText[k]))
                        {
                            return -1;
                        }

                        ++k;
                        ++outBufSize;
                    }
                }

                ++j;
            }


            return outBufSize;
        }

        /// <summary>
        /// conver char array of the string to byte
        /// </summary>
        /// <param name="pszOutText">converted string.</param>
        /// <param name="outBufSize">input string length.</param>
        /// <param name="mszInText">input string.</param>
        /// <param name="charCount">input string length.</param>
        /// <returns>true for success otherwise fail.</returns>
        public static bool WmConvertPCode2GSM(ref byte[] pszOutText, ref int outBufSize, char[] mszInText, int charCount)
        {
            // Returns false for zero chars without touching outBufSize.
            if (charCount == 0)
            {
                return false;
            }

            // A charCount larger than the array is cut to the array length instead of failing.
            if (charCount > mszInText.Length)
            {
                charCount = mszInText.Length;
            }

            // outBufSize receives the bytes written, or -1 when a char is in no table. pszOutText
            // needs room for two bytes per char in the worst case, because table writes do not
            // check its length.
            if((outBufSize = __WmLngConvertUCS2GSM(ref pszOutText, mszInText, charCount)) != -1)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Bytes paired by index with gsmUnicodeArray.
        /// </summary>
        private static readonly byte[] gsmByteArray = {
                                    0x00,0x01,0x02,0x03,0x04,0x05,0x06,0x07,0x08,0x09,0x0b,0x0c,0x0e,0x0f,0x10,0x11,
                                    0x12,0x13,0x14,0x15,0x16,0x17,0x18,0x19,0x1a,0x1c,0x1d,0x1e,0x1f,0x24,0x40,0x5b,
                                    0x5c,0x5d,0x5e,0x5f,0x60,0x7b,0x7c,0x7d,0x7e,0x7f                                   
                                  };

        private static readonly char[] gsmUnicodeArray = {
                               '@','£','$','¥','è','é','ù','ì','ò','ç','Ø','ø','Å','å','Δ','_',
                               'Φ','Γ','Λ','Ω','Π','Ψ','Σ','Θ','Ξ','Æ','æ','ß','É','¤','¡','Ä',
                               'Ö','Ñ','Ü','§','¿','ä','ö','ñ','ü','à'
                              };

        /// <summary>
        /// Second bytes, paired by index with gsmUnicodeArray2 and written after an 0x1B byte.
        /// </summary>
        private static readonly byte[] gsmByteArray2 = { 
                                   0x14,0x28,0x29,0x2f,0x3C,0x3D,0x3E,0x40,0x65                                  
                                 };

        /// <summary>
        /// Stored as uint; chars are compared against these values as numbers.
        /// </summary>
        private static readonly uint[] gsmUnicodeArray2 = { 
                               0x5e,0x7b,0x7d,0x5c,0x5b,0x7e,0x5d,0x7c,0x20AC
                             };

        /// <summary>
        /// Judge the Unicode format.
        /// if Unicode is ok, return the value.
        /// </summary>
        /// <param name="mChar">the char need to convert.</param>
        /// <returns></returns>
        private static bool __WmLngIsGSMChar(ushort mChar)
        {
            // True for 0x20 to 0x7E except 0x60, and for the listed further code points. Codes
            // below 0x20, newline included, are false.
            if (((mChar >= 0x20) && (mChar <= 0x5f)) || ((mChar >= 0x61) && (mChar <= 0x7e)) ||
                 (mChar == 0xA3) || (mChar == 0xA5) || (mChar == 0xE8) || (mChar == 0xE9) || (mChar == 0xF9) || (mChar == 0xEC) || (mChar == 0xF2) ||
                 (mChar == 0xE7) || (mChar == 0xD8) || (mChar == 0xF8) || (mChar == 0xC5) || (mChar == 0xE5) || (mChar == 0x394) || (mChar == 0x3A6) ||
                 (mChar == 0x393) || (mChar == 0x39b) || (mChar == 0x3A9) || (mChar == 0x3A0) || (mChar == 0x3A8) || (mChar == 0x3A3) || (mChar == 0x398) ||
                 (mChar == 0x39E) || (mChar == 0xC6) || (mChar == 0xE6) || (mChar == 0xDF) || (mChar == 0xC9) || (mChar == 0xA4) || (mChar == 0xA1) ||
                 (mChar == 0xC4) || (mChar == 0xD6) || (mChar == 0xD1) || (mChar == 0xDC) || (mChar == 0xA7) || (mChar == 0xBF) || (mChar == 0xE4) ||
                 (mChar == 0xF6) || (mChar == 0xF1) || (mChar == 0xFC) || (mChar == 0xE0) || (mChar == 0x20AC))
            {
                return true;
            }
            return false;
        }

        private static bool __WmLngIsInGSMCodeExceptTable(ushort mszText)
        {
            // Chars that convert to their own code as one byte: 0x20 to 0x7A minus 0x24, 0x40 and
            // 0x5B to 0x60, plus 0x0A and 0x0D. Several excluded codes, such as 0x24 and 0x5B, are
            // found in the tables instead.
            if (((mszText >= 0x20) && (mszText <= 0x23)) ||
                ((mszText >= 0x25) && (mszText <= 0x3F)) ||
                ((mszText >= 0x41) && (mszText <= 0x5A)) ||
                ((mszText >= 0x61) && (mszText <= 0x7A)) ||
                (mszText == 0x0A) || (mszText == 0x0D))
            {
                return true;
            }

            return false;
        }

        private static int WmGetGSMCodeSize(char[] mszInText)
        {

            // Same count as WmGetGSMCodeSizeN over the whole array, except that 0xFFFC chars are
            // skipped and add no bytes.
            bool bMatched;
            int i;
            bool bIsGsmUni2Char = false;
            int outBufSize = 0;

            int j = 0;
            int charCount = mszInText.Length;
            while (charCount-- > 0)
            {
                if (mszInText[j] == (char)0xFFFC)
                {
                    ++j;
                    continue;
                }

                if (__WmLngIsInGSMCodeExceptTable((ushort)mszInText[j]))
                {
                    ++j;
                    ++outBufSize;
                    continue;
                }

                bMatched = false;
                for (i = 0; i < tabGsmUniMax; ++i)
                {
                    if (mszInText[j] == gsmUnicodeArray[i])
                    {
                        ++j;
                        bMatched = true;
                        ++outBufSize;
                        break;
                    }
                }
                if (!bMatched)
                {
                    bIsGsmUni2Char = false;
                    for (i = 0; i < tabGsmUniMax2; ++i)
                    {
                        if (mszInText[j] == gsmUnicodeArray2[i])
                        {
                            ++j;
                            bMatched = true;
                            bIsGsmUni2Char = true;
                            outBufSize += 2;
                            break;
                        }
                    }
                    if (!bIsGsmUni2Char)
                    {
                        if (!__WmLngIsInGSMCodeExceptTable((ushort)mszInText[j]))
                        {
                            return -1;
                        }
                        ++j;
                        ++outBufSize;
                    }
                }
            }

            return outBufSize;
        }

        /// <summary>
        /// encode char to byte.
        /// </summary>
        /// <param name="pOutStr">out put of the byte.</param>
        /// <param name="pInputStr">char to be converted.</param>
        /// <param name="len"></param>
        /// <returns>encode byte count; if not match</returns>
        private static int __WmLngConvertUCS2GSM(ref byte[] pOutStr, char[] pInputStr, int len)
        {
            // Writes the conversion of the first len chars into pOutStr and returns the bytes
            // written. It returns -1 at the first char in no table, leaving the bytes already
            // written in place. gsmUnicodeArray is searched before gsmUnicodeArray2 and the except
            // table. Example: 'a' then 0x20AC writes 0x61, 0x1B, 0x65 and returns 3.
            int j = 0;
            int i;
            bool bMatched = false;
            bool bIsGsmUni2Char = false;
            int wrote = 0;

            int k = 0;
            while (len-- > 0)
            {
                bMatched = false;
                for (i = 0; i < tabGsmUniMax; ++i)
                {
                    if (pInputStr[k] == gsmUnicodeArray[i])
                    {
                        pOutStr[j] = gsmByteArray[i];
                        j = j + 1;
                        ++k;
                        bMatched = true;
                        ++wrote;
                        break;
                    }
                }

                if (!bMatched)
                {
                    bIsGsmUni2Char = false;
                    for (i = 0; i < tabGsmUniMax2; ++i)
                    {
                        if (pInputStr[k] == gsmUnicodeArray2[i])
                        {
                            pOutStr[j] = 0x1B;
                            ++j;
                            pOutStr[j] = gsmByteArray2[i];
                            ++j;
                            ++k;
                            bMatched = true;
                            bIsGsmUni2Char = true;
                            wrote += 2;
                            break;
                        }
                    }
                    if (!bIsGsmUni2Char)
                    {
                        if (!__WmLngIsInGSMCodeExceptTable((ushort)pInputStr[k]))
                        {
                            return -1;
                        }
                        // An except-table char is written as the low byte of its own code; all
                        // those codes are below 0x80.
                        pOutStr[j] = (byte)pInputStr[k];
                        ++j;
                        k++;
                        ++wrote;
                        // Stops once the buffer is full; this check follows single-byte writes
                        // only.
                        if (pOutStr.Length == j)
                        {
                            break;
                        }
                    }
                }
            }

            return wrote;
        }
    }
}
