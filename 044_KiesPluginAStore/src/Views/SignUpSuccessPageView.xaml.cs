/*
 * Code-behind for the sign-up success control, limited to a constructor that calls
 * InitializeComponent so the content declared in its markup is created.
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
    /// SignUpSuccessPageView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignUpSuccessPageView : UserControl
    {
        public SignUpSuccessPageView()
        {
            InitializeComponent();
        }
    }
}
