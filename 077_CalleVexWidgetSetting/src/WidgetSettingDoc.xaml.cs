using System.Windows;
using System.Windows.Controls;

namespace CalleVex.Widget.Setting
{
    /// <summary>
    /// WidgetSettingDoc.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WidgetSettingDoc : UserControl
    {
        public WidgetSettingDoc()
        {
            InitializeComponent();
        }
    }
}
