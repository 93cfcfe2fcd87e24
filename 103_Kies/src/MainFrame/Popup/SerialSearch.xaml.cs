/*
 * Code-behind for the serial device picker plus the item type its list shows. A SerialDeviceItem
 * carries a hardware id, selection flag, connection state and icon.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Kies.UI.Dialogs;
using DeviceSearchLib;


namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// SerialSearch.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SerialSearch : UserControl, IPopupFrame
    {
        /// <summary>
        /// Serial device picker; selection is handed on to a SerialSearchVM set as
        /// DataContext.
        /// </summary>
        public SerialSearch()
        {
            InitializeComponent();
        }

        public event Kies.UI.Dialogs.Close Closed;
        public void Close()
        {
            if (Closed != null) Closed();
        }

        public event Kies.UI.Dialogs.SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null) TitleChange(title);
        }

        public bool DialogResult
        {
            get;
            set;
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SerialSearchVM VM = this.DataContext as SerialSearchVM;
            // If the DataContext is anything else, the change is silently dropped. The list's
            // current SelectedItem is passed rather than the event's added and removed items, so
            // it is null when the selection is cleared.
            if (VM != null)
                VM.ListBox_SelectionChanged(lsv_One.SelectedItem);                                
        }

    }

    public class SerialDeviceItem : Kies.MVVM.ViewModelBase
    {
        private string _HWID = string.Empty;
        /// <summary>
        /// Set with no change notification, so it is expected to be fixed before the item is
        /// displayed.
        /// </summary>
        public string HWID
        {
            set
            {
                _HWID = value;
            }
            get
            {
                return _HWID;
            }
        }

        private bool _isSelected;
        /// <summary>
        /// Raised on every assignment, even when the value is unchanged, so the list's selection
        /// template always refreshes.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        private SEARCHEDCONNECTIONSTATE _connectState;
        /// <summary>
        /// Stores a value from DeviceSearchLib's SEARCHEDCONNECTIONSTATE and notifies on every
        /// assignment, letting the view restyle the row when the state changes.
        /// </summary>
        public SEARCHEDCONNECTIONSTATE ConnectState
        {
            get
            {
                return this._connectState;
            }
            set
            {
                _connectState = value;
                OnPropertyChanged("ConnectState");
            }
        }

        private System.Windows.Media.Imaging.BitmapImage _iCon;
        /// <summary>
        /// The BitmapImage is held as given; assigning a new one notifies the row's image binding.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage ICon
        {
            get
            {
                return _iCon;
            }
            set
            {
                _iCon = value;
                OnPropertyChanged("ICon");
            }
        }

    }
    
    }
