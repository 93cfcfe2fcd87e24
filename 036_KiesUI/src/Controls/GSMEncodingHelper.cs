/*
 * Measures how many bytes text will take in a SIM-style format and converts characters to GSM
 * 7-bit alphabet bytes. WmGetSimCodeSizeN picks one of two sizing rules by code page: the UTF16
 * rule prices each character on its own, while the UCS2 rule first scans the non-GSM characters to
 * choose a header size and then counts one byte per character. Both rules use __WmLngIsGSMChar to
 * classify characters and WmConvertPCode2GSM, which wraps __WmLngConvertUCS2GSM, to learn whether
 * a GSM character needs the 0x1B escape. The parallel lookup tables at the bottom are read-only
 * state shared by every method.
 */
#region

using System.Text;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace Kies.UI.Controls
{
    public class GSMEncodingHelper
    {
        /// <summary>
        /// True only for the two code page numbers in the const region.
        /// </summary>
        public static bool IsSimCodePage(int codePage)
        {
            return codePage == _gsm7UCS2CodePage || codePage == _gsm7UTF16CodePage;
        }

        /// <summary>
        /// Code page 9998 selects the UTF16 rule; any other value, including ones IsSimCodePage
        /// rejects, falls through to the UCS2 rule.
        /// </summary>
        public static int WmGetSimCodeSizeN(int codePage, char[] mszInText, int charCount)
        {
            if (codePage == _gsm7UTF16CodePage)
                return WmGetSimCodeSizeNWithGSM7andUTF16(mszInText, charCount);
            return WmGetSimCodeSizeNWithGSM7andUCS2(mszInText, charCount);
        }

        /// <summary>
        /// Each GSM character costs one byte, or two when it converts to the 0x1B escape plus a
        /// second byte. Every other character costs whatever Encoding.Unicode reports for it alone.
        /// </summary>
        public static int WmGetSimCodeSizeNWithGSM7andUTF16(char[] mszInText, int charCount)
        {
            var outputSize = 0;
            var charPos = 0;
            // Two bytes hold an escape pair; the buffer is reused for each GSM character and only
            // its first byte is read.
            var _byte = new byte[2];
            while (charPos < charCount)
            {
                // For "a€中": 'a' costs 1, '€' converts to 0x1B plus a second byte and costs 2, and
                // '中' is not GSM so Encoding.Unicode counts 2, giving 5.
                if (__WmLngIsGSMChar(mszInText[charPos]))
                {
                    var readCharArray = new[] {mszInText[charPos]};
                    var place = 0;
                    // Conversion succeeds for every character __WmLngIsGSMChar accepts, since each
                    // one is in a lookup table.
                    if (WmConvertPCode2GSM(ref _byte, ref place, readCharArray, 1))
                    {
                        outputSize++;
                        if (_byte[0] == 0x1B)
                            outputSize++;
                    }
                }
                else
                {
                    var readCharArray = new[] {mszInText[charPos]};
                    outputSize += Encoding.Unicode.GetByteCount(readCharArray);
                }
                charPos++;
            }
            return outputSize;
        }

        /// <summary>
        /// Sizes the text as a header plus one byte per character; the non-GSM characters decide
        /// the header, and GSM characters needing the escape add one more byte each.
        /// </summary>
        public static int WmGetSimCodeSizeNWithGSM7andUCS2(char[] mszInText, int charCount)
        {
            var readCount = 0;
            uint minUCS2CodePoint = 0xFFFF;
            uint maxUCS2CodePoint = 0x0000;
            while (readCount < charCount)
            {
                if (__WmLngIsGSMChar(mszInText[readCount]))
                {
                    readCount++;
                    continue;
                }
                if (mszInText[readCount] < minUCS2CodePoint)
                    minUCS2CodePoint = mszInText[readCount];
                if (mszInText[readCount] > maxUCS2CodePoint)
                    maxUCS2CodePoint = mszInText[readCount];
                readCount++;
            }
            // Untouched bounds mean no non-GSM character was seen, so the text is sized as pure
            // GSM; an empty input also lands here and yields 0.
            if (maxUCS2CodePoint == 0x0000 && minUCS2CodePoint == 0xFFFF)
                return WmGetGSMCodeSizeN(mszInText, charCount);

            int outputSize;
            // Header is 3 when all non-GSM characters are below 0x8000 and share one 128-character
            // block (same value after >>7), 4 when they fit in a span of at most 0x7F, otherwise
            // each character costs 2 plus 1. E.g. 0x0431 alone gives 3; 0x0430 with 0x0480 sit in
            // blocks 8 and 9 but differ by 0x50, giving 4; 0x0430 with 0x0530 gives 2*2+1 = 5.
            if (maxUCS2CodePoint < 0x8000 && minUCS2CodePoint >> 7 == maxUCS2CodePoint >> 7)
                outputSize = 2 + 1;
            else if (maxUCS2CodePoint - minUCS2CodePoint <= 0x7F)
                outputSize = 2 + 2;
            else
                return charCount * 2 + 1;
            // Second pass: "Aб" gives 3 + 1 + 1 = 5, and "€б" gives 3 + 2 + 1 = 6 because '€'
            // converts with a leading 0x1B.
            readCount = 0;
            var _byte = new byte[2];
            while (readCount < charCount)
            {
                if (__WmLngIsGSMChar(mszInText[readCount]))
                {
                    var readCharArray = new[] {mszInText[readCount]};
                    var place = 0;
                    WmConvertPCode2GSM(ref _byte, ref place, readCharArray, 1);
                    if (_byte[0] == 0x1B)
                        outputSize++;
                }
                readCount++;
                outputSize += 1;
            }
            return outputSize;
        }

        /// <summary>
        /// Counts GSM bytes for the first charCount characters: 1 for a pass-through or main-table
        /// character, 2 for an escape-table character, and -1 at the first character in no table.
        /// byteCount counts characters and unicodePos indexes them.
        /// </summary>
        private static int WmGetGSMCodeSizeN(char[] mszInText, int charCount)
        {
            bool isFinded;

            var size = 0;
            var byteCount = 0;
            var unicodePos = 0;

            while (byteCount < charCount)
            {
                if (__WmLngIsInGSMCodeExceptTable(mszInText[unicodePos]))
                {
                    unicodePos++;
                    size++;
                    byteCount++;
                    continue;
                }

                isFinded = false;
                for (var j = 0; j < tabGsmUniMax; j++)
                    if (mszInText[unicodePos] == gsmUnicodeArray[j])
                    {
                        unicodePos++;
                        isFinded = true;
                        size++;
                        break;
                    }

                if (!isFinded)
                {
                    var isFinded2 = false;
                    for (var j = 0; j < tabGsmUniMax2; j++)
                        if (mszInText[unicodePos] == gsmUnicodeArray2[j])
                        {
                            unicodePos++;
                            isFinded = true;
                            isFinded2 = true;
                            size += 2;
                            break;
                        }

                    if (!isFinded2)
                        if (!__WmLngIsInGSMCodeExceptTable(mszInText[unicodePos]))
                            return -1;
                        else
                        {
                            unicodePos++;
                            size++;
                        }
                }

                byteCount++;
            }

            return size;
        }

        /// <summary>
        /// Converts up to charCount characters into pszOutText, whose length caps the output, and
        /// stores the bytes written in outBufSize, ignoring its incoming value. Returns false for a
        /// zero count or an unmappable character, leaving outBufSize at -1 in that case.
        /// </summary>
        public static bool WmConvertPCode2GSM(ref byte[] pszOutText, ref int outBufSize, char[] mszInText, int charCount)
        {
            if (charCount == 0)
                return false;
            if (charCount > mszInText.Length)
                charCount = mszInText.Length;
            if ((outBufSize = __WmLngConvertUCS2GSM(ref pszOutText, mszInText, charCount)) != -1)
                return true;
            return false;
        }

        /// <summary>
        /// Like WmGetGSMCodeSizeN but walks the whole array and skips 0xFFFC characters without
        /// counting them.
        /// </summary>
        private static int WmGetGSMCodeSize(char[] mszInText)
        {
            var size = 0;
            var unicodePos = 0;
            int unicodeStrLen;

            var isFind2 = false;
            unicodeStrLen = mszInText.Length;
            while (unicodeStrLen > 0)
            {
                if (mszInText[unicodePos] == 0xFFFC)
                {
                    unicodePos++;
                }
                else if (__WmLngIsInGSMCodeExceptTable(mszInText[unicodePos]))
                {
                    unicodePos++;
                    size++;
                }
                else
                {
                    var isFind1 = false;

                    for (var i = 0; i < tabGsmUniMax; i++)
                        if (mszInText[unicodePos] == gsmUnicodeArray[i])
                        {
                            unicodePos++;
                            isFind1 = true;
                            size++;
                            break;
                        }

                    if (!isFind1)
                    {
                        isFind2 = false;

                        for (var i = 0; i < tabGsmUniMax2; i++)
                            if (mszInText[unicodePos] == gsmUnicodeArray2[i])
                            {
                                unicodePos++;
                                isFind1 = true;
                                isFind2 = true;
                                size += 2;
                                break;
                            }

                        if (!isFind2)
                            if (!__WmLngIsInGSMCodeExceptTable(mszInText[unicodePos]))
                                return -1;
                            else
                            {
                                unicodePos++;
                                size++;
                            }
                    }
                }
                unicodeStrLen--;
            }

            return size;
        }


        /// <summary>
        /// Returns the number of bytes written, or -1 at the first character in no table, with
        /// earlier bytes left in pOutStr. Main-table characters map through gsmByteArray,
        /// escape-table ones to 0x1B plus a gsmByteArray2 byte, pass-through ones to the low byte
        /// of their code. A zero-length buffer returns 0 without reading input.
        /// </summary>
        private static int __WmLngConvertUCS2GSM(ref byte[] pOutStr, char[] pInputStr, int len)
        {
            var GSMPos = 0;
            var i = 0;
            bool isFinded;
            var isFinded2 = false;
            var outputSize = 0;
            var inputStrPos = 0;

            for (; len > 0; len--)
            {
                if (pOutStr.Length <= GSMPos || pOutStr.Length <= outputSize)
                    break;
                isFinded = false;
                for (i = 0; i < tabGsmUniMax; i++)
                    if (pInputStr[inputStrPos] == gsmUnicodeArray[i])
                    {
                        pOutStr[GSMPos] = gsmByteArray[i];
                        GSMPos++;
                        inputStrPos++;
                        isFinded = true;
                        outputSize++;
                        break;
                    }

                if (!isFinded)
                {
                    isFinded2 = false;
                    for (i = 0; i < tabGsmUniMax2; i++)
                        if (pInputStr[inputStrPos] == gsmUnicodeArray2[i])
                        {
                            pOutStr[GSMPos] = 0x1B;
                            GSMPos++;
                            outputSize++;
                            // If the escape fills the buffer, the loop ends with 0x1B as the last
                            // byte. With a 2-byte buffer and '€', the check passes after the
                            // escape, 0x65 follows, and 2 is returned.
                            if (pOutStr.Length <= GSMPos || pOutStr.Length <= outputSize)
                            {
                                isFinded = true;
                                isFinded2 = true;
                                break;
                            }
                            pOutStr[GSMPos] = gsmByteArray2[i];

                            GSMPos++;
                            inputStrPos++;
                            isFinded = true;
                            isFinded2 = true;
                            outputSize += 2;
                            break;
                        }

                    if (!isFinded2)
                    {
                        if (!__WmLngIsInGSMCodeExceptTable(pInputStr[inputStrPos]))
                            return -1;
                        pOutStr[GSMPos] = (byte)pInputStr[inputStrPos];
                        GSMPos++;
                        inputStrPos++;
                        outputSize++;
                    }
                }
                if (pOutStr.Length <= GSMPos || pOutStr.Length <= outputSize)
                    break;
            }

            return GSMPos;
        }

        /// <summary>
        /// Accepts printable ASCII from space to '~' except the backquote, plus every non-ASCII
        /// character in either table. LF and CR are not accepted, so the sizing methods treat them
        /// as non-GSM.
        /// </summary>
        private static bool __WmLngIsGSMChar(ushort mChar)
        {
            if ((mChar >= ' ' && mChar <= '_') || (mChar >= 'a' && mChar <= '~') || mChar == 0x00a3 || mChar == 0x00a5 || mChar == 0x00e8 || mChar == 0x00e9 || mChar == 0x00f9 || mChar == 0x00ec || mChar == 0x00f2 || mChar == 0x00e7 || mChar == 0x00d8 || mChar == 0x00f8 || mChar == 0xc5 || mChar == 0xe5 || mChar == 0x394 || mChar == 0x3a6 || mChar == 0x393 || mChar == 0x39b || mChar == 0x3a9 || mChar == 0x3a0 || mChar == 0x3a8 || mChar == 0x3a3 || mChar == 0x398 || mChar == 0x39e || mChar == 0xc6 || mChar == 0xe6 || mChar == 0xdf || mChar == 0xc9 || mChar == 0xa4 || mChar == 0xa1 ||
                mChar == 0x00c4 || mChar == 0x00d6 || mChar == 0x00d1 || mChar == 0x00dc || mChar == 0x00a7 || mChar == 0x00bf || mChar == 0x00e4 || mChar == 0x00f6 || mChar == 0x00f1 || mChar == 0x00fc || mChar == 0x00e0 || mChar == 0x20AC)
                return true;
            return false;
        }

        /// <summary>
        /// Characters written as the low byte of their own code; '$' and '@' are excluded because
        /// they map to other bytes through gsmUnicodeArray.
        /// </summary>
        private static bool __WmLngIsInGSMCodeExceptTable(ushort mszText)
        {
            if ((mszText >= ' ' && mszText <= '#') || (mszText >= '%' && mszText <= '?') || (mszText >= 'A' && mszText <= 'Z') || (mszText >= 'a' && mszText <= 'z') || mszText == 0x0A || mszText == 0x0D || mszText == 0x20Af)
                return true;
            return false;
        }

        #region SystemV Encoding8

        /// <summary>
        /// gsmByteArray[i] is the GSM byte for gsmUnicodeArray[i]; both hold 42 entries, e.g. '£'
        /// at index 1 maps to 0x01.
        /// </summary>
        private static readonly byte[] gsmByteArray =
        {
            0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0B, 0x0C,
            0x0E, 0x0F, 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19,
            0x1A, 0x1C, 0x1D, 0x1E, 0x1F, 0x24, 0x40, 0x5B, 0x5C, 0x5D, 0x5E, 0x5F,
            0x60, 0x7B, 0x7C, 0x7D, 0x7E, 0x7F
        };

        private static readonly char[] gsmUnicodeArray =
        {
            '@', '£', '$', '¥', 'è', 'é', 'ù', 'ì', 'ò', 'ç', 'Ø', 'ø', 'Å',
            'å', 'Δ', '_', 'Φ', 'Γ', 'Λ', 'Ω', 'Π', 'Ψ', 'Σ', 'Θ', 'Ξ', 'Æ',
            'æ', 'ß', 'É', '¤', '¡', 'Ä', 'Ö', 'Ñ', 'Ü', '§', '¿', 'ä', 'ö',
            'ñ', 'ü', 'à'
        };

        /// <summary>
        /// Second byte after 0x1B for gsmUnicodeArray2[i]; '€' (0x20AC, last entry) becomes 0x1B
        /// 0x65.
        /// </summary>
        private static readonly byte[] gsmByteArray2 =
        {
            0x14, 0x28, 0x29, 0x2F, 0x3C, 0x3D, 0x3E, 0x40, 0x65
        };

        private static readonly uint[] gsmUnicodeArray2 =
        {
            '^', '{',  '}',  '\\', '[', '~', ']', '|',  0x20AC
        };
        #endregion
        #region //

        /// <summary>
        /// Loop bounds for the table searches; they must equal the lengths of the parallel arrays.
        /// </summary>
        private const int tabGsmUniMax = 42;
        private const int tabGsmUniMax2 = 9;

        #endregion
        #region const

        /// <summary>
        /// Code page numbers recognized by IsSimCodePage; 9998 picks the UTF16 rule.
        /// </summary>
        private const int _gsm7UCS2CodePage = 9999; /// 0x270F;
        private const int _gsm7UTF16CodePage = 9998; /// 0x270E;

        #endregion
    }
}
