/*
 * Holds one player description as public fields: name and file strings, dot widths, the line
 * count, high and low version parts, and support flags. The WORD and DWORD notes name native
 * sizes, but every value here is stored in an int.
 */
using System.Windows;
using System.Windows.Forms;
using CalleVex.Common.Data;
using CalleVex.Common.Util;

namespace CalleVex.Common
{
    public class LDBPlayerInfo
    {
        public string szName;
        public string szUnicodeInfoFile;
        public int nWidthsDot;				// WORD
        public int nDisplayLines;			// WORD
        public int nTwoByteDot;				// WORD
        public int nOneByteDot;				// WORD
        public int nHiVersion;				// DWORD
        public int nLoVersion;				// DWORD
        public int nVBRSupport;			
        public int nWmDrm;					
        public string szLDBMarkType;
    }
}
