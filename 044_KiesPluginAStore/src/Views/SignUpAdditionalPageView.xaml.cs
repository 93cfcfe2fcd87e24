/*
 * Code-behind for the additional sign-up step; it holds no fields or handlers, and its constructor
 * just runs InitializeComponent to build the control.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views
{
    /// <summary>
    /// SignUpAdditionalPageView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignUpAdditionalPageView : UserControl
    {
        public SignUpAdditionalPageView()
        {
            InitializeComponent();
        }
    }
}
