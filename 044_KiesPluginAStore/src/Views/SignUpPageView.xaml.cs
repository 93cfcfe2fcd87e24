/*
 * Sign-up user control whose constructor only calls InitializeComponent; no fields, event handlers
 * or other members are declared in this code-behind.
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
    /// SignUpPageView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignUpPageView : UserControl
    {
        public SignUpPageView()
        {
            InitializeComponent();
        }
    }
}
