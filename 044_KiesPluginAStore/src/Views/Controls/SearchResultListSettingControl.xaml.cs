/*
 * Code-behind for a user control that only loads its XAML layout; it holds no state or logic of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers;

namespace Kies.Plugin.AStore.Views.Controls
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// SearchResultListSettingControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SearchResultListSettingControl : UserControl
    {
        public SearchResultListSettingControl()
        {
            InitializeComponent();
        }
    }
}
