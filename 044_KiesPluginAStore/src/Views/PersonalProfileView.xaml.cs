/*
 * Code-behind for the personal profile view; it only loads the layout defined in XAML and adds no
 * logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Kies.Plugin.AStore.ViewModels;
using Kies.UI.Util;


namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// 개인정보 뷰
    /// </summary>
    public partial class PersonalProfileView : UserControl
    {
        public PersonalProfileView()
        {
            // XAML 정의 초기화
            InitializeComponent();
        }

    }
}
