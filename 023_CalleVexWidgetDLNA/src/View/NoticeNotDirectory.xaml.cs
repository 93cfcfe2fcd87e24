/*
 * Code-behind for the notice shown when no file directory is found; it only loads its XAML layout.
 */
using System.Windows.Controls;


namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// 为处理【没扫描到文件目录】时的情况
    /// </summary>
    public partial class NoticeNotDirectory : UserControl
    {
        public NoticeNotDirectory()
        {
            InitializeComponent();
        }
        
    }
}
