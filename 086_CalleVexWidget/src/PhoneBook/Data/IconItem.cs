/*
 * Holds one phone book icon's category, position index, bitmap path and file name, and describes
 * the category, index and path as multi-line text.
 */
using System;
namespace CalleVex.Widget.PhoneBook.Data
{
    public class IconItem
    {
        public int Category { get; set; }
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public int Index { get; set; }

        public override string ToString()
        {
            return String.Format("카테고리는 {0}\n 인덱스는 {1}\n 파일 경로는 {2}", Category, Index, FilePath);
        }
    }
}
