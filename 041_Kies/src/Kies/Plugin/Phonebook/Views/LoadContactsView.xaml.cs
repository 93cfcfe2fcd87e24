/*
 * Loading view for contacts that shows a fixed message and exposes DeviceName and CurrentState for
 * XAML bindings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace Kies.Plugin.Phonebook.Views
{
    public partial class LoadContactsView : UserControl
    {
        public LoadContactsView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(LoadContactsView_Loaded);
        }

        void LoadContactsView_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes on the first Loaded, so the message is built only once even if the view
            // is loaded again.
            this.Loaded -= new RoutedEventHandler(LoadContactsView_Loaded);
            // The two resource strings are joined with two spaces before formatting, so a {0} in
            // either of them is filled with the contact menu label. A brace in either text that is
            // not a valid placeholder makes string.Format throw a FormatException.
            this.ui_txbAsyncLoading.Text = string.Format(Kies.Locale.Resources.Res.MSG_DataUpdateInDevice + "  " + Kies.Locale.Resources.Res.MSG_TryAgain, Locale.Resources.Res.MNU_Contact);
        }

        #region DP
        public static readonly DependencyProperty DeviceNameProperty = DependencyProperty.Register("DeviceName", typeof(string), typeof(LoadContactsView), new FrameworkPropertyMetadata(""));
        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }

        /// <summary>
        /// Defaults to ServiceIdle until a binding or a caller sets it.
        /// </summary>
        public static readonly DependencyProperty CurrentStateProperty = DependencyProperty.Register("CurrentState", typeof(ServiceState), typeof(LoadContactsView), new FrameworkPropertyMetadata(ServiceState.ServiceIdle));
        public ServiceState CurrentState
        {
            get { return (ServiceState)GetValue(CurrentStateProperty); }
            set { SetValue(CurrentStateProperty, value); }
        }
        #endregion
    }
}
