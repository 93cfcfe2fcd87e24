/*
 * Orders file path keys by the Title column of the rows they identify in FilePathTable.
 */
using System.Collections;
using System.Data;

namespace CalleVex.Widget.MusicPlayer
{
    /// <summary>
    /// 사용자 정의 FilePathTitleComparer class, Sorting을 위해 사용.
    /// </summary>
    public class FilePathTitleComparer : IComparer
    {
        public DataTable FilePathTable
        {
            get;
            set;
        }

        /// <summary>
        /// Rows.Find needs a primary key on FilePathTable; a missing row, table or key throws
        /// inside the try, and the result is then -1.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            try
            {
                string titleX = FilePathTable.Rows.Find(x.ToString())["Title"] as string;
                string titleY = FilePathTable.Rows.Find( y.ToString())["Title"] as string;
                return string.Compare(titleX, titleY);
            }
            catch (System.Exception)
            {
                return -1;
            }
        }
    }
}
