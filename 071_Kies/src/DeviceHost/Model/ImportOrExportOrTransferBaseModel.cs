/*
 * Holds the bindable state of one action panel: a main button and a folder button (label and
 * command), a loading flag, button images, help text, a title and three message visibilities.
 * Every setter stores the value and raises OnPropertyChanged with the property's name, so a bound
 * view updates on any assignment, even one that repeats the current value. Strings start empty and
 * visibilities start Collapsed, so the panel shows blank labels and hidden messages until a
 * derived model fills them. ImportOrExportPimsModel.RefreshBaseModel fills them by copying its
 * import or export values in.
 */
using Kies.MVVM;
using System.Windows.Input;
using System.Windows;

namespace DeviceHost.Model
{
    public class ImportOrExportOrTransferBaseModel : ViewModelBase
    {
        bool _showLoading = false;
        /// <summary>
        /// Both commands start null, so a button bound to either has no command to invoke until one
        /// is assigned.
        /// </summary>
        ICommand _buttonCommand;
        ICommand _FolderbuttonCommand;
        string _buttonContent = string.Empty;
        string _FolderbuttonContent = string.Empty;
        string _NormalImage = string.Empty;
        string _DisabledImage = string.Empty;
        string _helpMsg = string.Empty;
        Visibility _IsExcludesItemsMessaege = Visibility.Collapsed;
        Visibility _CurrentPhonebookAddedMessageVisibility = Visibility.Collapsed;
        Visibility _PhonebookAddedMessageVisibility = Visibility.Collapsed;
        string _title = string.Empty;


        public ImportOrExportOrTransferBaseModel()
        {
        }
        public string ButtonContent
        {
            get { return _buttonContent; }
            set
            {
                _buttonContent = value;
                OnPropertyChanged("ButtonContent");
            }
        }

        public string FolderButtonContent
        {
            get { return _FolderbuttonContent; }
            set
            {
                _FolderbuttonContent = value;
                OnPropertyChanged("FolderButtonContent");
            }
        }


        /// <summary>
        /// ShowLoading is not touched by the refresh logic in the derived models, so callers switch
        /// it directly around long operations.
        /// </summary>
        public bool ShowLoading
        {
            get { return _showLoading; }
            set
            {
                _showLoading = value;
                OnPropertyChanged("ShowLoading");
            }
        }

        /// <summary>
        /// 버튼 마우스 오버 이미지
        /// </summary>
        public string NormalImage
        {
            get { return _NormalImage; }
            set
            {
                _NormalImage = value;
                OnPropertyChanged("NormalImage");
            }
        }
        /// <summary>
        /// 버튼 Disable 될 때의 이미지
        /// </summary>
        public string DisabledImage
        {
            get { return _DisabledImage; }
            set
            {
                _DisabledImage = value;
                OnPropertyChanged("DisabledImage");
            }
        }
        /// <summary>
        /// Helper의 메시지
        /// </summary>
        public string HelpMsg
        {
            get { return _helpMsg; }
            set
            {
                _helpMsg = value;
                OnPropertyChanged("HelpMsg");
            }
        }

        /// <summary>
        /// Visibility of the excluded-items message. RefreshBaseModel never assigns it, so it keeps
        /// its value across tab switches.
        /// </summary>
        public Visibility IsExcludesItemsMessaege
        {
            get { return _IsExcludesItemsMessaege; }
            set
            {
                _IsExcludesItemsMessaege = value;
                OnPropertyChanged("IsExcludesItemsMessaege");
            }
        }
        /// <summary>
        /// This is the visibility the panel actually shows. RefreshBaseModel forces it to Collapsed
        /// on the import tab, and on an export whose title contains the contact label it copies the
        /// value from PhonebookAddedMessageVisibility.
        /// </summary>
        public Visibility CurrentPhonebookAddedMessageVisibility
        {
            get { return _CurrentPhonebookAddedMessageVisibility; }
            set
            {
                _CurrentPhonebookAddedMessageVisibility = value;
                OnPropertyChanged("CurrentPhonebookAddedMessageVisibility");
            }
        }
        /// <summary>
        /// This is the requested state, set by callers. It takes effect only through the copy into
        /// CurrentPhonebookAddedMessageVisibility during a refresh.
        /// </summary>
        public Visibility PhonebookAddedMessageVisibility
        {
            get { return _PhonebookAddedMessageVisibility; }
            set
            {
                _PhonebookAddedMessageVisibility = value;
                OnPropertyChanged("PhonebookAddedMessageVisibility");
            }
        }
        /// <summary>
        /// On every refresh this becomes ImportCommand or ExportCommand, depending on IsImportTab.
        /// </summary>
        public ICommand ButtonCommand
        {
            get { return _buttonCommand; }
            set
            {
                _buttonCommand = value;
                OnPropertyChanged("ButtonCommand");
            }
        }

        /// <summary>
        /// Only the MVP import branch of RefreshBaseModel assigns this, together with
        /// FolderButtonContent.
        /// </summary>
        public ICommand FolderButtonCommand
        {
            get { return _FolderbuttonCommand; }
            set
            {
                _FolderbuttonCommand = value;
                OnPropertyChanged("FolderButtonCommand");
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }
    }
}
