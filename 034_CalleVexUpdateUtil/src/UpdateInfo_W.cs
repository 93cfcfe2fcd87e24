/*
 * Bit flags that say how each update file is handled and where it goes, plus the record that
 * carries one file's names, paths, sizes, checksum and those flags.
 */
using System;

namespace CalleVex.Update.Util
{
    //ファイルコピー属性列挙型
    public enum FILE_ATTRIBUTE
    {
        /// <summary>
        /// Each member is a distinct single bit, so values combine with |: FCOPY | FSYSTEM32 is
        /// 0x0011, and a bit is tested with &amp;.
        /// </summary>
        FCOPY = 0x0001, 
        FREGISTER = 0x0002,
        FEXECUTE = 0x0004,
        FDELETE = 0x0008,
        FSYSTEM32 = 0x0010,
        FPROGRAMFILES = 0x0020,
        FUSBDRIVER = 0x0040,
        FXP = 0x0080,
        FVISTA = 0x0100,
        FX86 = 0x0200,
        FX64 = 0x0400,
        FAPPDATA = 0x0800,
        FCOMMONAPPDATA = 0x1000,
        FTRAYAGENT = 0x2000,
        FSYMBIAN = 0x4000,

        // the names under which BackgroundProcess reads the same bits
        REGISTRATION = FREGISTER,
        EXECUTE = FEXECUTE,
        WINDOWS_BINARY = FSYSTEM32,
        PROGRAM_FILES = FPROGRAMFILES,
        USB_DRIVER = FUSBDRIVER,
        NON_WIN7_DEPENDENCY = FXP,
        WIN7_DEPENDENCY = FVISTA,
        WIN_X86_DEPENDENCY = FX86,
        APPLICATION_DATA = FAPPDATA,
        COMMON_APPLICATION_DATA = FCOMMONAPPDATA,
        SYMBIAN_SETUP = FSYMBIAN,
    }


    public struct	FileInfo_S		//ファイル情報構造体
	{
		
		public string	fileRealName;   //アップデートファイル（リアルファイル名）
		public string	fileCabName;    //アップデートファイル（キャビネットファイル名）
		public string	destFolder;     //アップデートファイルの転送先パス
        public string   filePath;   //アップデートファイルのダウンロードURL
        public string   downloadPath;   //アップデートファイルのダウンロードURL
		/// <summary>
		/// Holds the OR of FILE_ATTRIBUTE bits as a plain UInt32, so tests need a cast, e.g.
		/// (fileAttribute &amp; (uint)FILE_ATTRIBUTE.FEXECUTE) != 0.
		/// </summary>
		public UInt32	fileAttribute;      //FileAttribute
		public UInt32	realSize;   //リアルファイルのサイズ
		public UInt32	cabSize;    //キャビネットファイルのサイズ
		public UInt32  CRC;            //CRC check sum
		
	}

}
