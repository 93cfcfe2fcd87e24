/*
 * Code-behind for a user control whose only work is loading its XAML-defined content through
 * InitializeComponent; it holds no state or behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

using CalleVex.UI;
using CalleVex.UI.Common;
using CalleVex.MainStage;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;

namespace CalleVex.MainStage.Setting
{
    /// <summary>
    /// WidgetSettingIcon.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class WidgetSettingIcon : UserControl
    {
        public WidgetSettingIcon()
        {
            this.InitializeComponent();
        }
    }
}
