/*
 * Code-behind for the notice shown when no supporting device is found; it only loads its XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// 为处理【没扫描到支持Dmr的设备】时的情况
    /// </summary>
    public partial class NoticeNotDMR : UserControl
    {
        public NoticeNotDMR()
        {
            InitializeComponent();
        }
       
    }
}
