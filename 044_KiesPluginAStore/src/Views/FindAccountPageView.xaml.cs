/*
 * Code-behind for the account-lookup control; its constructor only builds the control from its
 * markup via InitializeComponent, and the class adds nothing else.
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
    /// FindAccountPageView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FindAccountPageView : UserControl
    {
        public FindAccountPageView()
        {
            InitializeComponent();
        }
    }
}
