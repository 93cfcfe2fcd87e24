/*
 * Shows a notice that the device's desktop sync software is missing. It names "Windows Mobile
 * Device Center" when the OS major version is 6 or higher and "ActiveSync" otherwise, and puts
 * either name into the same localized message. OK and Cancel store true or false in DialogResult
 * and then call Close, which raises Closed so the hosting dialog can read the result.
 */
using System;
using System.Windows;
using Kies.UI.Dialogs;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Kies.Common.DeviceService.ViewModel;

namespace Kies.Common.DeviceService.Popup
{
    /// <summary>
    /// ActiveSyncPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ActiveSyncPopup : UserControl, IPopupFrame
    {
        public event Kies.UI.Dialogs.Close Closed;

        /// <summary>
        /// Raises Closed without a null check, so the host must subscribe before either button is
        /// clicked.
        /// </summary>
        public void Close()
        {
            Closed();
        }

        public event Kies.UI.Dialogs.SetTitle TitleChange;

        public void SetTitle(string title)
        {
            TitleChange(title);
        }

        bool _DialogResult = false;
        public bool DialogResult
        {
            set
            {
                _DialogResult = value;
            }

            get
            {
                return _DialogResult;
            }
        }

        public ActiveSyncPopup()
        {
            InitializeComponent();
            this.Loaded += OnLoaded;
            OperatingSystem OS = Environment.OSVersion;
            if (OS.Version.Major >= 6)
            {
                ui_tbDesc.Text = String.Format(Kies.Locale.Resources.Res.MSG_WindowMobileNotInstallActiveSync, "Windows Mobile Device Center");
            }
            else
            {
                ui_tbDesc.Text = String.Format(Kies.Locale.Resources.Res.MSG_WindowMobileNotInstallActiveSync, "ActiveSync");
            }  
        }

        void OnLoaded(object sender, RoutedEventArgs args)
        {
            // Unsubscribes itself so the handler runs only once, even if the control is loaded
            // again.
            this.Loaded -= OnLoaded;

        }

        void OnOK(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
