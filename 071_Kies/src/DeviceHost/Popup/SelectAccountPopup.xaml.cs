/*
 * Popup content for choosing a sync account: the OK and Cancel handlers record a boolean result
 * and raise Closed, so a host that subscribes to Closed can close the frame and then read
 * DialogResult. SelectAccountPopupVM holds the texts, the account list and the selection for
 * binding, and only its SelectSyncAccount flag raises change notifications.
 */
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DeviceHost.Popup
{
    public partial class SelectAccountPopup : UserControl, IPopupFrame
    {
        public SelectAccountPopup()
        {
            InitializeComponent();
            // Focus is set once the control is loaded, so keyboard focus starts on the OK button.
            Loaded += SelectAccountPopup_Loaded;
        }

        void SelectAccountPopup_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.Focus();
        }

        public event Close Closed;

        public void Close()
        {
            // With no subscriber nothing happens, so the popup only closes when a host has
            // attached to Closed.
            if (Closed != null)
            {
                Closed();
            }
        }

        public Window Owner
        {
            get;
            set;
        }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        private bool _dialogResult = false;
        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The result is set before Close so a Closed handler already sees true.
            DialogResult = true;
            this.Close();
        }
        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }

    public class SelectAccountPopupVM : INotifyPropertyChanged
    {
        /// <summary>
        /// These plain auto-properties raise no PropertyChanged, so set them before the view binds;
        /// later changes will not show.
        /// </summary>
        public string Text1 { get; set; }
        public string Text2 { get; set; }

        public SyncAccountInfos ItemsList { get; set; }
        public object SelectedItem { get; set; }

        private bool _selectSyncAccount;
        public bool SelectSyncAccount
        {
            get
            {
                return _selectSyncAccount;
            }
            set
            {
                if (_selectSyncAccount != value)
                {
                    _selectSyncAccount = value;
                    OnPropertyChanged("SelectSyncAccount");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }
    }
}
