/*
 * PhonebookIconHelper reads the header of an icon file and reports how many icons it holds.
 * GetIconCount copies 20 bytes starting at offset 9 into a packed T_HSP_ICON struct of five type
 * and count pairs through IconBytesToStruct, then returns the sum of the five counts. A null or
 * empty path, a missing file, or a file shorter than the struct gives the default 37.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook
{
    public static class PhonebookIconHelper
    {
        /// <summary>
        /// Pack = 1 with ten ushort fields makes the marshalled size exactly 20 bytes, matching the
        /// header copy in GetIconCount.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct T_HSP_ICON
        {
            public ushort nType1;
            public ushort nCount1;
            public ushort nType2;
            public ushort nCount2;
            public ushort nType3;
            public ushort nCount3;
            public ushort nType4;
            public ushort nCount4;
            public ushort nType5;
            public ushort nCount5;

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
        }

        private static T_HSP_ICON IconBytesToStruct(byte[] byteData)
        {
            // The array is pinned so PtrToStructure can read from a fixed address; the handle is
            // freed once the struct has been copied out.
            GCHandle gchandle = GCHandle.Alloc(byteData, GCHandleType.Pinned);
            IntPtr headerPtr = gchandle.AddrOfPinnedObject();
            T_HSP_ICON tHeader = (T_HSP_ICON)Marshal.PtrToStructure(headerPtr, typeof(T_HSP_ICON));
            gchandle.Free();
            return tHeader;
        }

        public static int GetIconCount(string iconPath)
        {
            int count = 37;
            if (string.IsNullOrEmpty(iconPath))
            {
                return count;
            }
            if (!System.IO.File.Exists(iconPath))
            {
                return count;
            }

            FileStream fs = File.OpenRead(iconPath);
            if (fs.Length < Marshal.SizeOf(typeof(T_HSP_ICON)))
            {
                fs.Close();
                return count;
            }
            byte[] allByte = new byte[fs.Length];
            fs.Read(allByte, 0, (int)fs.Length);
            fs.Close();

            byte[] headerByte = new byte[20];
            Array.Copy(allByte, 9, headerByte, 0, 20);
            T_HSP_ICON tHeader = IconBytesToStruct(headerByte);
            // Five ushort counts sum to at most 327675, so the int total cannot overflow.
            count = tHeader.nCount1 + tHeader.nCount2 + tHeader.nCount3 + tHeader.nCount4 + tHeader.nCount5;

            return count;
        }
    }
}
