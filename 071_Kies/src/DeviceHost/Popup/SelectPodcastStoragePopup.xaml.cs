/*
 * Popup content that lets the user pick internal or external storage for podcasts. The two paths
 * passed to the constructor are shown in text boxes once the control loads. Confirming copies the
 * path of the checked radio button into the SelectedMemoryResult dependency property, sets
 * DialogResult to true and raises Closed for the host.
 */
using Kies.Locale.Resources;
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace DeviceHost.Popup
{
    public partial class SelectPodcastStoragePopup : UserControl, IPopupFrame
    {
        public static readonly DependencyProperty SelectedMemoryResultProperty = DependencyProperty.Register(
            "SelectedMemoryResult", typeof(string), typeof(SelectPodcastStoragePopup), new PropertyMetadata(string.Empty));

        public bool _DialogResult = false;
 
        public string SelectedMemoryResult
        {
            get
            {
                return (string)GetValue(SelectedMemoryResultProperty);
            }
            set
            {
                SetValue(SelectedMemoryResultProperty, value);
            }
        }

        private string _internalPath = string.Empty;
        private string _externalPath = string.Empty;

        public SelectPodcastStoragePopup(string internalPath, string externalPath)
        {
            _internalPath = internalPath;
            _externalPath = externalPath;
            InitializeComponent();
            // The paths are only kept here and are written to the text boxes on Loaded, which also
            // preselects internal storage.
            Loaded += SelectPodcastStoragePopup_Loaded;
        }

        void SelectPodcastStoragePopup_Loaded(object sender, RoutedEventArgs e)
        {
            ui_rdbSelectInternalStorage.IsChecked = true;
            ui_tbx_InternalPath.Text = _internalPath;
            ui_tbx_ExternalPath.Text = _externalPath;
        }

        public event Close Closed;
        public void Close()
        {
            Closed();
        }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            TitleChange(title);
        }

        public bool DialogResult
        {
            get
            {
                return _DialogResult;
            }
            set { _DialogResult = value; }
        }

        private void OnConfirmClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so it is compared to true; if neither option is
            // checked, SelectedMemoryResult keeps its earlier value, which is empty by default.
            if (ui_rdbSelectInternalStorage.IsChecked == true)
            {
                SelectedMemoryResult = ui_tbx_InternalPath.Text;
            }
            else if (ui_rdbSelectExternalStorage.IsChecked == true)
            {
                SelectedMemoryResult = ui_tbx_ExternalPath.Text;
            }

            // The result is set before Close so Closed handlers see it.
            _DialogResult = true;
            Close();
        }
    }
}
