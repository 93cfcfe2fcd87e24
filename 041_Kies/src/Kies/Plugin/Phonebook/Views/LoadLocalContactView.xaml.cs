/*
 * Loading view for local contacts whose only behaviour is a DeviceName dependency property for
 * XAML binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace Kies.Plugin.Phonebook.Views
{
    public partial class LoadLocalContactView : UserControl
    {
        public LoadLocalContactView()
        {
            InitializeComponent();
        }

        #region DP
        /// <summary>
        /// Defaults to an empty string; bindings set the value directly and bypass the CLR wrapper
        /// below.
        /// </summary>
        public static readonly DependencyProperty DeviceNameProperty = DependencyProperty.Register("DeviceName", typeof(string), typeof(LoadLocalContactView), new FrameworkPropertyMetadata(""));
        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }
        #endregion
    }
}
