/*
 * Sign-in user control; construction only calls InitializeComponent, and no state, handlers or
 * logic are defined in this code-behind.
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
    /// SignInPageView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignInPageView : UserControl
    {
        public SignInPageView()
        {
            InitializeComponent();
        }
    }
}
