/*
 * Produces the phone book's list of icon entries, each naming a bitmap by category and index under
 * a fixed pack URI folder. A device icon file starts with byte fields at offsets 0, 4 and 8,
 * followed by a 20-byte block of five type/count pairs that IconBytesToStruct marshals into
 * T_HSP_ICON; the five counts add up to the number of icons. MakeIconDynamicList uses only that
 * total and lets MakeIconStaticList generate the names, while MakeIconList also cuts the remaining
 * bytes into equal slices and saves each one as a bitmap. Every builder appends to the same
 * _iconList without clearing it.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Markup;
using CalleVex.Common.Util;


using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Windows.Media.Animation;
using CalleVex.Common;
using CalleVex.UI.Controls;

using UU = CalleVex.Common.Util;
using System.Drawing.Imaging;
using System.Drawing;
using CalleVex.UI.Events;
using CalleVex.UI;
using CalleVex.Services.DeviceDataServiceImpl.Phonebook;
namespace CalleVex.Widget.PhoneBook.Data
{
    /// <summary>
    /// Four-byte colour table entry; the constructor ignores its int argument and starts every
    /// field at zero.
    /// </summary>
    public struct tagRGBQUAD
    {
        public Byte rgbBlue;
        public Byte rgbGreen;
        public Byte rgbRed;
        public Byte rgbReserved;
        public tagRGBQUAD(int value)
        {
            this.rgbBlue =0;
            this.rgbGreen = 0;
            this.rgbRed = 0;
            this.rgbReserved =0;
        }
 
             
    };

    /// <summary>
    /// Pairs a file header with a single colour entry, both built by their zeroing constructors.
    /// </summary>
    public struct tagBITMAPINFO
    {
        public tagBITMAPFILEHEADER bmiHeader;
        public tagRGBQUAD bmiColors;
        public tagBITMAPINFO(int value)
        {
            this.bmiHeader =new tagBITMAPFILEHEADER(value);
            this.bmiColors = new tagRGBQUAD(value);
        }
     };

    /// <summary>
    /// Info header fields, all zeroed by the constructor whatever its argument; MakeIconList fills
    /// one through an object initializer instead.
    /// </summary>
    public struct tagBITMAPINFOHEADER
    {
        public UInt32 biSize;
        public Int64 biWidth;
        public Int64 biHeight;
        public UInt16 biPlanes;
        public UInt16 biBitCount;
        public UInt32 biCompression;
        public UInt32 biSizeImage;
        public Int64 biXPelsPerMeter;
        public Int64 biYPelsPerMeter;
        public UInt32 biClrUsed;
        public UInt32 biClrImportant;
        public tagBITMAPINFOHEADER(int value)
        {
            this.biSize=0;
            this.biWidth = 0;
            this.biHeight = 0;
            this.biPlanes = 0;
            this.biCompression = 0;
            this.biSizeImage = 0;
            this.biXPelsPerMeter = 0;
            this.biYPelsPerMeter = 0;
            this.biClrUsed = 0;
            this.biClrImportant = 0;
            this.biBitCount = 0;
        }
    };

    /// <summary>
    /// File header fields; MakeIconList sets the type, the total size and the pixel data offset.
    /// </summary>
    public struct tagBITMAPFILEHEADER
    {
        public UInt16 bfType;
        public UInt32 bfSize;
        public UInt16 bfReserved1;
        public UInt16 bfReserved2;
        public UInt32 bfOffBits;

        public tagBITMAPFILEHEADER(int value)
        {
            this.bfType = 0;
            this.bfSize = 0;
            this.bfReserved1 =0;
            this.bfReserved2 =0;
            this.bfOffBits =0 ;
        }
    };

    /// <summary>
    /// Five type/count pairs in the order they appear in the icon file; ten UInt16 fields make
    /// Marshal.SizeOf return 20, which is the minimum file length both parsers check. Only the
    /// counts are used, summed into the icon total or used as category ranges.
    /// </summary>
    public struct T_HSP_ICON
    {
        public UInt16 nType1;
        public UInt16 nCount1;
        public UInt16 nType2;
        public UInt16 nCount2;
        public UInt16 nType3;
        public UInt16 nCount3;
        public UInt16 nType4;
        public UInt16 nCount4;
        public UInt16 nType5;
        public UInt16 nCount5;
        public T_HSP_ICON(int value)
        {

            this.nType1 = 0;
            this.nCount1 = 0;
            this.nType2 = 0;
            this.nCount2 = 0;
            this.nType3 = 0;
            this.nCount3 = 0;
            this.nType4 = 0;
            this.nCount4 = 0;
            this.nType5 = 0;
            this.nCount5 = 0;
        }
    };

    public class PhoneIconParser
    {
        //액세스 접근자들
        public IconItems IconList { get { return _iconList; } set { _iconList = value; } }
        //아이템 목록
        private IconItems _iconList = new IconItems();

        /// <summary>
        /// Static base for every generated path; names are appended after a backslash as cc_ii.bmp,
        /// with category and index formatted to at least two digits.
        /// </summary>
        private static string _currentIconPath = "pack://application:,,,/CalleVex.Widget.PhoneBook;component/Images/PhonebookIconFiles";  //현재 아이콘의 위치
        //기본 생성자
        public PhoneIconParser()
        {
        }

        /// <summary>
        /// A non-empty path that names an existing file leads to the header-driven list, and a
        /// null, empty or missing path yields the fixed 37-entry list. The file actually parsed is
        /// the store's PhonebookIconCopyedPath; filePath only decides which branch runs.
        /// </summary>
        public PhoneIconParser(string filePath)
            : this()
        {
            if (filePath != null && filePath.Length > 0 && File.Exists(filePath)) // 복사된 파일이 존재한다면...
            {
                // 아이콘 파일 파싱을 복사된 파일에서만 하는 것으로
                MakeIconDynamicList(PhonebookDeviceDataStore.PhonebookIconCopyedPath);
                // Returning here keeps the static list from being appended after the dynamic one.
                return;
            }

            // With 37 entries, categories 0 and 1 get twelve icons each and category 2 gets the
            // remaining thirteen, indices 24 to 36.
            MakeIconStaticList(37);
        }

        /// <summary>
        /// If the file is absent, shorter than 20 bytes, or declares zero icons in total, nothing
        /// is added and the list stays as it was.
        /// </summary>
        private void MakeIconDynamicList(string filePath)
        {
            if (!File.Exists(filePath))
            {
                Log("PhoneIcon 파일이 존재하지 않는다");
                return;
            }
            FileStream fs = null;
            
                fs = File.OpenRead(filePath);
            
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, (int)fs.Length);
            fs.Close();

            int structSize = Marshal.SizeOf(typeof(T_HSP_ICON));

            if (buffer.Length < structSize)
            {
                Log("Phone Icon Size 보다 파일 크그가 더 작다");
                return;
            }
            byte[] temp = new byte[4];
            int j = 0;
            temp = new byte[21]; 
            // The count block sits at offsets 9 through 28, right after the nine header bytes; the
            // marshalled struct reads only the first 20 of the 21 bytes.
            for (j = 9; j < 9 + 20; j++)   // 9~28
                temp[j - 9] = buffer[j];
            T_HSP_ICON struct_hspIcon = IconBytesToStruct(temp);

            int totalcount = struct_hspIcon.nCount1 + struct_hspIcon.nCount2 + struct_hspIcon.nCount3 + struct_hspIcon.nCount4 + struct_hspIcon.nCount5;  //전체 아이콘 갯수
            if (totalcount != 0)
            {
                // Only the total matters here; how it splits across the five counts has no effect
                // on the generated names.
                MakeIconStaticList(totalcount);
            }
        }

        /// <summary>
        /// Index runs on across categories instead of restarting, and category advances every 12
        /// entries but stops at 2, so everything from index 24 on is category 2. Example with total
        /// 30: indices 0 to 11 give 00_00 to 00_11, 12 to 23 give 01_12 to 01_23, and 24 to 29 give
        /// 02_24 to 02_29.
        /// </summary>
        private void MakeIconStaticList(int total)
        {
            int category = -1;
            int index = 0;
            for (int i = 0; i < total; i++)
            {
                IconItem item = new IconItem();
                {
                    if (index % 12 == 0 && category != 2)   //재생목록은 무시한다.
                        category++;
                    item.Category = category;
                    string path = string.Format("{0}\\{1:d2}_{2:d2}.bmp", _currentIconPath, category, index);
                    string name = string.Format("{0:d2}_{1:d2}.bmp", category, index);
                    item.FilePath = path;
                    item.FileName = name;
                    item.Index = index;
                    index++;
                    _iconList.Add(item);
                }
            }
        }

        /// <summary>
        /// Same header handling as MakeIconDynamicList, but it also writes each icon's pixel data
        /// to a bitmap file and takes categories from the individual counts instead of fixed blocks
        /// of 12.
        /// </summary>
        private void MakeIconList(string filePath)
        {
            if (!File.Exists(filePath))
            {
                Log("PhoneIcon 파일이 존재하지 않는다");
                return;
            }
            FileStream fs = null;
           
                fs = File.OpenRead(filePath);
          
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, (int)fs.Length);
            fs.Close();

            int structSize = Marshal.SizeOf(typeof(T_HSP_ICON));
            if (buffer.Length < structSize)
            {
                Log("Phone Icon Size 보다 파일 크그가 더 작다");
                return;
            }
            if (!Directory.Exists(_currentIconPath))
            {
                Directory.CreateDirectory(_currentIconPath);
            }
            byte[] temp = new byte[4];
            int j = 0;

            // Width and height each take the single byte at offset 0 and offset 4 of their
            // four-byte fields, and depth is the byte at offset 8; these size every bitmap below.
            int width = buffer[0];//0~3
            int height = buffer[4];//4~7
            int depth = buffer[8];//8


            temp = new byte[21]; //T_HSP_ICON struct 사이즈 20  + 하나더..
            // After this loop j is 29, the offset where pixel data starts, and the slicing loop
            // further down continues from that value.
            for (j = 9; j < 9 + 20; j++)
                temp[j - 9] = buffer[j];
            T_HSP_ICON struct_hspIcon = IconBytesToStruct(temp);

            int totalcount = struct_hspIcon.nCount1 + struct_hspIcon.nCount2 + struct_hspIcon.nCount3 + struct_hspIcon.nCount4 + struct_hspIcon.nCount5;  //전체 아이콘 갯수

            if (totalcount != 0)
            {
                // Bytes after the 29-byte header are shared equally among the icons, and integer
                // division drops any remainder. Example: a 3629-byte file declaring 3 icons gives
                // 3600 data bytes and 1200 bytes per icon.
                int icondatasize = buffer.Length - 8 - 1 - structSize;
                int oneiconsize = icondatasize / totalcount;
                int filesize = oneiconsize;
                int iconNumber = 0;
                int byte_size1 = Marshal.SizeOf(typeof(tagBITMAPFILEHEADER));
                int byte_size2 = Marshal.SizeOf(typeof(tagBITMAPINFO));

                // Values follow the BMP layout, where an offset of 54 is a 14-byte file header
                // plus a 40-byte info header.
                tagBITMAPFILEHEADER BMP_FileHeader = new tagBITMAPFILEHEADER
                {
                    bfType = 0x4D42,
                    bfSize = (uint)(filesize + byte_size1 + byte_size2),
                    bfOffBits = 54
                };
                tagBITMAPINFOHEADER BMP_InfoHeader = new tagBITMAPINFOHEADER
                {
                    biSize = (uint)byte_size2,
                    biWidth = width,
                    biHeight = height,
                    biPlanes = 1,
                    biBitCount = (ushort)depth,
                    biCompression = 0,//BI_RGB,
                    biClrUsed = 0,
                    biSizeImage = (uint)filesize,
                    biXPelsPerMeter = 3780,  //기본값
                    biYPelsPerMeter = 3780   // 기본값
                };
                int count = 0;
                for (int i = 0; i < totalcount; i++)
                {
                    // Each pass copies the next filesize bytes starting at j into a fresh array
                    // and then moves j past them, so icon i reads from offset 29 + i * filesize.
                    temp = new byte[filesize];
                    do
                    {
                        temp[count] = buffer[j + count];
                        count++;
                    } while (count < filesize);
                    j += count;
                    count = 0;

                    int category = 1;
                    IconItem item = new IconItem();

                    // Ranges follow the counts in order: the first nCount1 icons are category 1,
                    // the next nCount2 category 0, then nCount3 category 2 and nCount4 category 3;
                    // anything past those, including the fifth range, stays at 1.
                    item.Category = 1;
                    if (struct_hspIcon.nCount1 <= i && i < struct_hspIcon.nCount1 + struct_hspIcon.nCount2)
                    {
                        category = 0;
                        item.Category = 0;
                    }
                    else if (struct_hspIcon.nCount1 + struct_hspIcon.nCount2 <= i && i < struct_hspIcon.nCount1 + struct_hspIcon.nCount2 + struct_hspIcon.nCount3)
                    {
                        category = 2;
                        item.Category = 2;
                    }
                    else if (struct_hspIcon.nCount1 + struct_hspIcon.nCount2 + struct_hspIcon.nCount3 <= i && i < struct_hspIcon.nCount1 + struct_hspIcon.nCount2 + struct_hspIcon.nCount3 + struct_hspIcon.nCount4)
                    {
                        category = 3;
                        item.Category = 3;
                    }

                    // Shifting by 12 swaps the first two blocks into the numbering MakeIconPath
                    // expects. Example with nCount1 = nCount2 = 12: i = 3 is category 1 with
                    // iconNumber 15 (01_15.bmp), and i = 15 is category 0 with iconNumber 3
                    // (00_03.bmp).
                    iconNumber = i;
                    if (category == 0)
                        iconNumber -= 12;
                    else if (category == 1)
                        iconNumber += 12;

                    string file_name = string.Format("{0}\\{1:d2}_{2:d2}.bmp", _currentIconPath, category, iconNumber);
                    // FileName uses the raw position i while FilePath uses the shifted iconNumber.
                    string name = string.Format("{0:d2}_{1:d2}.bmp", category, i);
                    item.FilePath = file_name;
                    item.FileName = name;
                    item.Index = iconNumber;

                    try
                    {
                        // The slice bytes are copied straight into the locked pixel memory of a
                        // 24-bit bitmap sized from the header, and the image is rotated 180
                        // degrees before it is saved to file_name.
                        using (MemoryStream ms = new MemoryStream(temp))
                        using (Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                        {
                            BitmapData bmpData = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);
                            System.Runtime.InteropServices.Marshal.Copy(temp, 0, bmpData.Scan0, temp.Length);
                            bmp.UnlockBits(bmpData);
                            bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
                            bmp.Save(file_name);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed write is only logged; the item is still added below, so the
                        // list can name a file that was never written.
                        Log(ex.ToString());
                    }

                    _iconList.Add(item);
                }
            }
        }


        /// <summary>
        /// Pins the array so the garbage collector can't move it while Marshal.PtrToStructure reads
        /// 20 bytes from its address, so the array must hold at least that many. Values come out in
        /// the machine's native byte order.
        /// </summary>
        public T_HSP_ICON IconBytesToStruct(Byte[] byteData)
        {
            GCHandle handle = GCHandle.Alloc(byteData, GCHandleType.Pinned);
            IntPtr bytesData = handle.AddrOfPinnedObject();
            T_HSP_ICON result =
                (T_HSP_ICON)Marshal.PtrToStructure(bytesData, typeof(T_HSP_ICON));
            handle.Free();
            return result;
        }

        /// <summary>
        /// Recovers the category from a numeric index string in blocks of 12, folding block 3
        /// (indices 36 to 47) into category 2 to match MakeIconStaticList. Example: "14" gives
        /// 01_14.bmp and "37" gives 02_37.bmp, while an index of 48 or more yields category 4 or
        /// higher. Int32.Parse throws on null or non-numeric text.
        /// </summary>
        public static string MakeIconPath(string iconindex)
        {
            int nindex = System.Int32.Parse(iconindex);

            int category = nindex / 12;
            if (category == 3)
                category -= 1;

            string path = string.Format("{0}\\{1:d2}_{2:d2}.bmp", _currentIconPath, category, nindex);
            return path;
        }

        /// <summary>
        /// Every parser message goes to OBRARENLogger with level 3.
        /// </summary>
        private void Log(string msg)
        {
            OBRARENLogger.Log(msg, 3);
        }
    }
}
