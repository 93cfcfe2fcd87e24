/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CalleVex.Widget.DLNA.View
{
    public partial class NoticeNotShared : UserControl
    {
        public NoticeNotShared()
        {
            InitializeComponent();
        }
    }
}
