/*
 * Holds one constant, a WPF pack URI pointing to an image resource in another assembly.
 */
using System.Data.SQLite;

namespace CalleVex.Common.Data
{
    public class MyDiaryBase
    {
        public const string DefaultImagePath = "pack://application:,,,/CalleVex.Widget.MyDiary;component/images/ImageEmpty.png";
    }
}
