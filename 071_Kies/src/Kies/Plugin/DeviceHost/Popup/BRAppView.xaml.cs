/*
 * Code-behind for an application list popup, plus the per-application row model it displays. The
 * view ties its X button to the loading animation and forwards checkbox changes to its BRAppVM.
 * Close asks that view model to cancel its work before raising Closed, unless bbeforeflag is set.
 * Each BnRApplicationListInfo row raises PropertyChanged for most of its properties, and
 * AppListInfo is an observable collection of such rows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;
using Kies.UI.Controls;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Kies.MVVM;

namespace Kies.Plugin.DeviceHost.Popup
{
    public partial class BRAppView : UserControl, IPopupFrame, IPopupFrameXButton
    {
        public bool bflag;

        public BRAppView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(BRAppView_Loaded);
            // Subscribed in the constructor, so the X button follows the animation from the start,
            // even before the control is loaded.
            ui_LoadAni.IsVisibleChanged += ui_LoadAni_IsVisibleChanged;
        }

        void ui_LoadAni_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue arrives boxed, and the type test keeps the cast from throwing; a hidden
            // animation disables the X button and a visible one enables it.
            if (e.NewValue is bool)
            {
                if ((bool)e.NewValue == false)
                {
                    this.SetXButtonEnable(false);
                }
                else
                {
                    this.SetXButtonEnable(true);
                }
            }
        }

        private void BRAppView_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself so it runs on the first Loaded only, and it does no
            // other work.
            this.Loaded -= new RoutedEventHandler(BRAppView_Loaded);
        }
        public event Close Closed;
        public void Close()
        {
            // With no Closed subscriber the whole method does nothing, so the view model is not
            // cancelled either.
            if (Closed != null)
            {
                BRAppVM viewModel = this.DataContext as BRAppVM;
                // The cancel is skipped when the DataContext is not a BRAppVM or when bbeforeflag
                // is true; Closed fires in both cases.
                if (viewModel != null && viewModel.bbeforeflag == false)
                {
                    viewModel.CancelCommand_Execute();
                }
                Closed();
            }
        }
        public bool DialogResult { get; set; }
        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }
        public event SetXButtonEnable XButtonEnabled;
        public void SetXButtonEnable(bool isEnabled)
        {
            if (XButtonEnabled != null)
                XButtonEnabled(isEnabled);
        }

        private void Confirm_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // DialogResult is set before Close so Closed handlers read it, and Close may cancel
            // the view model before that event fires.
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        private void CheckBox_Event(object sender, RoutedEventArgs e)
        {
            // Only a BRAppVM DataContext is told to refresh its window; any other context is
            // ignored.
            if (this.DataContext is BRAppVM)
            {
                BRAppVM viewModel = this.DataContext as BRAppVM;
                viewModel.BRAppViewUpdateWindow();
            }
        }
    }
    /// <summary>
    /// One row in the application list; its setters raise PropertyChanged so bound list items
    /// refresh in place.
    /// </summary>
    public class BnRApplicationListInfo : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name, and does nothing while there are no
        /// subscribers.
        /// </summary>
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        private string _applicationDataPath = string.Empty;
        private string _applicationPath = string.Empty;
        private bool _IsEnable = true;
        /// <summary>
        /// Every string starts empty rather than null. _loadCount is assigned directly, bypassing
        /// its setter, so TotalVisibility keeps its default of Visible until LoadCount is first
        /// set.
        /// </summary>
        public BnRApplicationListInfo()
        {
            _applicationID = string.Empty;
            _applicationName = string.Empty;
            _applicationType = string.Empty;
            _applicationVersion = string.Empty;
            _applicaionSize = string.Empty;
            _loadCount = string.Empty;
            _isApplicationChecked = false;
        }
        private string _applicationID;
        public string ApplicationID
        {
            get { return _applicationID; }
            set
            {
                _applicationID = value;
                Notify("ApplicationID");
            }
        }
        /// <summary>
        /// Unlike most properties here, this setter raises no PropertyChanged; the same holds for
        /// ApplicationPath.
        /// </summary>
        public string ApplicationDataPath
        {
            get { return _applicationDataPath; }
            set
            {
                _applicationDataPath = value;
            }
        }
        private string _applicationName;
        public string ApplicationName
        {
            get { return _applicationName; }
            set
            {
                _applicationName = value;
                Notify("ApplicationName");
            }
        }
        private string _applicaionSize;
        public string ApplicaionSize
        {
            get { return _applicaionSize; }
            set
            {
                _applicaionSize = value;
                Notify("ApplicaionSize");
            }
        }
        public string ApplicationPath
        {
            get { return _applicationPath; }
            set
            {
                _applicationPath = value;
            }
        }
        private string _applicationType;
        public string ApplicationType
        {
            get { return _applicationType; }
            set
            {
                _applicationType = value;
                Notify("ApplicationType");
            }
        }
        private string _applicationVersion;
        public string ApplicationVersion
        {
            get { return _applicationVersion; }
            set
            {
                _applicationVersion = value;
                Notify("ApplicationVersion");
            }
        }
        private bool _isApplicationChecked;
        public bool IsApplicationChecked
        {
            get { return _isApplicationChecked; }
            set
            {
                _isApplicationChecked = value;
                Notify("IsApplicationChecked");
            }
        }
        private Visibility _TotalVisibility;
        public Visibility TotalVisibility
        {
            get { return _TotalVisibility; }
            set
            {
                _TotalVisibility = value;
                Notify("TotalVisibility");
            }
        }
        private string _loadCount;
        public string LoadCount
        {
            get { return _loadCount; }
            set
            {
                _loadCount = value;
                // Only the exact string "-1" collapses the total: "-1" gives Collapsed, while "0"
                // or "3" gives Visible. A null value throws here after the field is already
                // assigned, and no notification is sent.
                if (_loadCount.CompareTo("-1") == 0)
                {
                    TotalVisibility = Visibility.Collapsed;
                }
                else
                {
                    TotalVisibility = Visibility.Visible;
                }
                // TotalVisibility has already raised its own notification above, so bindings see
                // the new visibility before the new count.
                Notify("LoadCount");
            }
        }
        private byte[] _appIcon;
        public byte[] AppIcon
        {
            get { return _appIcon; }
            set
            {
                _appIcon = value;
                Notify("AppIcon");
            }
        }
        public bool IsEnable
        {
            get { return _IsEnable; }
            set
            {
                _IsEnable = value;
                Notify("IsEnable");
            }
        }
    }
    /// <summary>
    /// An ObservableCollection, so adding or removing rows raises collection-changed notifications
    /// to a bound list.
    /// </summary>
    class AppListInfo : System.Collections.ObjectModel.ObservableCollection<BnRApplicationListInfo>
    {
    }
}
