using System;
using System.Collections.ObjectModel;
using System.IO;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;

namespace Kies.Plugin.Phonebook
{
    /// <summary>
    /// One of the phone's group icons; its file is "cc_ii.bmp" after its category and index.
    /// </summary>
    public class IconItem
    {
        public int Category { get; set; }
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public int Index { get; set; }
    }

    public class IconItems : ObservableCollection<IconItem>
    {
    }

    /// <summary>
    /// Lists the group icons that the phone offers. The icon file copied from the phone tells how
    /// many there are; without it the 37 built-in ones are listed.
    /// </summary>
    public class PhoneIconParser
    {
        private const int DefaultIconCount = 37;
        private const int IconsPerCategory = 12;
        // The icon file starts with width, height and depth (9 bytes), then five type/count pairs
        // of 16-bit values.
        private const int CountTableOffset = 9;
        private const int CountTableSize = 20;

        private static string _currentIconPath = "pack://application:,,,/Kies.Plugin.Phonebook;component/Images/PhonebookIconFiles/";

        private IconItems _iconList = new IconItems();
        public IconItems IconList { get { return _iconList; } }

        /// <summary>
        /// An existing filePath means the phone's icon file was copied; the copy is read.
        /// </summary>
        public PhoneIconParser(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
            {
                MakeIconList(ReadIconCount(PhonebookDeviceDataStore.PhonebookIconCopyedPath));
                return;
            }

            MakeIconList(DefaultIconCount);
        }

        /// <summary>
        /// The sum of the five counts of the file's count table; 0 when the file is missing or too
        /// short.
        /// </summary>
        internal static int ReadIconCount(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return 0;
            }

            byte[] buffer = File.ReadAllBytes(filePath);
            if (buffer.Length < CountTableOffset + CountTableSize)
            {
                return 0;
            }

            int total = 0;
            for (int pair = 0; pair < 5; pair++)
            {
                total += BitConverter.ToUInt16(buffer, CountTableOffset + pair * 4 + 2);
            }
            return total;
        }

        /// <summary>
        /// Twelve icons a category; the third category takes all icons from index 24 on.
        /// </summary>
        private void MakeIconList(int total)
        {
            int category = -1;
            for (int index = 0; index < total; index++)
            {
                if (index % IconsPerCategory == 0 && category != 2)
                {
                    category++;
                }
                _iconList.Add(new IconItem
                {
                    Category = category,
                    Index = index,
                    FileName = string.Format("{0:d2}_{1:d2}.bmp", category, index),
                    FilePath = string.Format("{0}{1:d2}_{2:d2}.bmp", _currentIconPath, category, index)
                });
            }
        }

        /// <summary>
        /// The file of the icon with this index (a group's Photo holds the index as text).
        /// </summary>
        public static string MakeIconPath(string iconindex)
        {
            int nindex = Int32.Parse(iconindex);

            int category = nindex / IconsPerCategory;
            if (category == 3)
                category -= 1;

            return string.Format("{0}{1:d2}_{2:d2}.bmp", _currentIconPath, category, nindex);
        }
    }
}
