/*
 * View model for an automatic scan options dialog. It chooses whether found items are added or
 * skipped, and whether they are added from everywhere or from one chosen folder. The setters of
 * the radio-button booleans update one another, so checking one option clears its partner and
 * enables or disables the controls that depend on it. iTunesUsedVisbility is computed on each
 * read, and the FolderPath and IsCheckedRadioAddItemAll setters raise its change so bindings read
 * it again. The constructor takes the folder dialog and starting folder from the plugin host, and
 * FolderOpenCommand uses that dialog to change FolderPath.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.MVVM;



namespace Kies.Plugin.ContentsManagerLib
{
    class AutoScanVM : ViewModelBase
    {
        #region Property
        /// <summary>
        /// Folder picker shown by FolderOpenCommand_Execute. Only the constructor assigns it, and
        /// only when a plugin is given, so with a null plugin it stays null.
        /// </summary>
        public IOpenFolderDialog folderdialog;

        #endregion

        #region variable
        private IPlugin _plugin;

        /// <summary>
        /// Empty until the constructor copies the host's default folder in.
        /// FolderOpenCommand_Execute treats empty as having no starting path.
        /// </summary>
        private string _FolderPath = "";
        /// <summary>
        /// Defaults: add (not skip) and folder (not all) are checked, every dependent control
        /// starts enabled, and the additional-contents option is on.
        /// </summary>
        private bool _IsCheckedRadioAddItem = true;
        private bool _IsCheckedRadioSkipItem = false;
        private bool _IsCheckedRadioAddItemAll = false;
        private bool _IsCheckedRadioAddItemFolder = true;
        private bool _IsFolderOpenButtonEnabled = true;
        private bool _IsAddItemAllRadioButtonEnabled = true;
        private bool _IsAddItemFolderRadioButtonEnabled = true;
        private bool _IsAddItemiTunesContents = true;

        #endregion

        #region function
        public string FolderPath
        {
            get
            {
                return _FolderPath;
            }
            set
            {
                if (_FolderPath != value)
                {
                    _FolderPath = value;
                    OnPropertyChanged("FolderPath");
                }
                // Raised on every assignment, even an unchanged one, so each set makes bindings
                // re-evaluate the visibility, which reads the disk.
                OnPropertyChanged("iTunesUsedVisbility");
            }
        }
        public bool IsCheckedRadioAddItem
        {
            get
            {
                return _IsCheckedRadioAddItem;
            }
            set
            {
                // The change guard keeps the mutual updates from looping. Clearing the partner
                // option re-enters only the partner's setter, and that setter's guard or false
                // branch stops there. Unchecking this option does not check the other one; only
                // checking starts the cascade.
                if (_IsCheckedRadioAddItem != value)
                {
                    _IsCheckedRadioAddItem = value;
                    OnPropertyChanged("IsCheckedRadioAddItem");

                    if (_IsCheckedRadioAddItem)
                    {
                        // Checking Add unchecks Skip and re-enables both scope radios.
                        IsCheckedRadioSkipItem = false;
                        IsAddItemFolderRadioButtonEnabled = true;
                        IsAddItemAllRadioButtonEnabled = true;
                    }

                }

            }
        }
        public bool IsCheckedRadioSkipItem
        {
            get
            {
                return _IsCheckedRadioSkipItem;
            }
            set
            {
                if (_IsCheckedRadioSkipItem != value)
                {
                    _IsCheckedRadioSkipItem = value;
                    OnPropertyChanged("IsCheckedRadioSkipItem");

                    if (_IsCheckedRadioSkipItem)
                    {
                        // Checking Skip mirrors this: Add is cleared and the scope radios are
                        // disabled, while their checked state is kept.
                        IsCheckedRadioAddItem = false;
                        IsAddItemFolderRadioButtonEnabled = false;
                        IsAddItemAllRadioButtonEnabled = false;
                    }

                }
            }
        }
        public bool IsCheckedRadioAddItemAll
        {
            get
            {
                return _IsCheckedRadioAddItemAll;
            }
            set
            {
                if (_IsCheckedRadioAddItemAll != value)
                {
                    _IsCheckedRadioAddItemAll = value;
                    OnPropertyChanged("IsCheckedRadioAddItemAll");

                    if (_IsCheckedRadioAddItemAll)
                    {
                        // Checking All clears Folder and disables the folder button. The button's
                        // setter does nothing more on false.
                        IsCheckedRadioAddItemFolder = false;
                        IsFolderOpenButtonEnabled = false;
                    }

                    // Raised for any change of All, checked or unchecked, because the first branch
                    // of the visibility depends on it.
                    OnPropertyChanged("iTunesUsedVisbility");
                }
            }
        }
        public bool IsCheckedRadioAddItemFolder
        {
            get
            {
                return _IsCheckedRadioAddItemFolder;
            }
            set
            {
                if (_IsCheckedRadioAddItemFolder != value)
                {
                    _IsCheckedRadioAddItemFolder = value;
                    OnPropertyChanged("IsCheckedRadioAddItemFolder");

                    if (_IsCheckedRadioAddItemFolder)
                    {
                        // Checking Folder clears All and re-enables the folder button. Trace with
                        // All checked: Folder = true sets All to false, which raises the
                        // visibility change. The button setter then sets All to false again, and
                        // the guard ignores it.
                        IsCheckedRadioAddItemAll = false;
                        IsFolderOpenButtonEnabled = true;
                    }
                }
            }
        }

        public bool IsFolderOpenButtonEnabled
        {
            get
            {
                return _IsFolderOpenButtonEnabled;
            }
            set
            {
                if (_IsFolderOpenButtonEnabled != value)
                {
                    _IsFolderOpenButtonEnabled = value;
                    OnPropertyChanged("IsFolderOpenButtonEnabled");

                    if (_IsFolderOpenButtonEnabled)
                    {
                        // Enabling the button also forces All off, so these setters never leave
                        // the button enabled while All is checked.
                        IsCheckedRadioAddItemAll = false;
                    }
                }
            }
        }

        public bool IsAddItemAllRadioButtonEnabled
        {
            get
            {
                return _IsAddItemAllRadioButtonEnabled;
            }
            set
            {
                if (_IsAddItemAllRadioButtonEnabled != value)
                {
                    _IsAddItemAllRadioButtonEnabled = value;
                    OnPropertyChanged("IsAddItemAllRadioButtonEnabled");
                }
            }
        }
        public bool IsAddItemFolderRadioButtonEnabled
        {
            get
            {
                return _IsAddItemFolderRadioButtonEnabled;
            }
            set
            {
                if (_IsAddItemFolderRadioButtonEnabled != value)
                {
                    _IsAddItemFolderRadioButtonEnabled = value;
                    OnPropertyChanged("IsAddItemFolderRadioButtonEnabled");
                }
            }
        }
        /// <summary>
        /// Computed on every read rather than stored. It looks for the library XML under the user's
        /// Music special folder, at &lt;Music&gt;\iTunes\iTunes Music Library.xml. The result is
        /// Visible when that file exists and either All is checked, or Folder is checked and
        /// FolderPath is among the folders returned by ParseMusicFolder. Every other case,
        /// including a missing file, gives Collapsed.
        /// </summary>
        public Visibility iTunesUsedVisbility
        {
            get
            {
                if (System.IO.File.Exists(string.Format("{0}\\iTunes\\iTunes Music Library.xml", System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic))))
                {
                    if (IsCheckedRadioAddItemAll)
                    {
                        return System.Windows.Visibility.Visible;
                    }
                    else if (IsCheckedRadioAddItemFolder)
                    {
                        // A new helper is built and the library is parsed on each read in Folder
                        // mode, so every raised change costs one parse.
                        ITunesHelper itunesHelper = new ITunesHelper();
                        if (itunesHelper.ParseMusicFolder().Contains(FolderPath))
                        {
                            return System.Windows.Visibility.Visible;
                        }
                    }
                }
                return System.Windows.Visibility.Collapsed;
                
            }
        }
        public bool IsAddItemiTunesContents
        {
            get
            {
                return _IsAddItemiTunesContents;
            }
            set
            {
                if (_IsAddItemiTunesContents != value)
                {
                    _IsAddItemiTunesContents = value;
                    OnPropertyChanged("IsAddItemiTunesContents");
                }
            }
        }

        #region Command
        //FolderOpen
        private RelayCommand _FolderOpenCommand;
        /// <summary>
        /// Created on first access and reused afterward. It can always execute.
        /// </summary>
        public ICommand FolderOpenCommand
        {
            get
            {
                if (this._FolderOpenCommand == null)
                {
                    this._FolderOpenCommand = new RelayCommand(
                        execute => FolderOpenCommand_Execute(),
                        canexecute => true);
                }

                return _FolderOpenCommand;
            }
        }
        public void FolderOpenCommand_Execute()
        {
            // An empty path leaves the dialog's SelectedPath as it already is.
            if (FolderPath != "")
            {
                this.folderdialog.SelectedPath = FolderPath;
            }

            // FolderPath changes only when the dialog reports success. Its setter then raises both
            // the FolderPath change and the visibility change.
            if (this.folderdialog.ShowDialog())
            {
                FolderPath = this.folderdialog.SelectedPath;
            }
        }

        //Confirm
        private RelayCommand _ConfirmCommand;
        public ICommand ConfirmCommand
        {
            get
            {
                if (this._ConfirmCommand == null)
                {
                    this._ConfirmCommand = new RelayCommand(
                        execute => ConfirmCommand_Execute(),
                        canexecute => true);
                }

                return _ConfirmCommand;
            }
        }
        public void ConfirmCommand_Execute()
        {

        }

        //Cancel
        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (this._CancelCommand == null)
                {
                    this._CancelCommand = new RelayCommand(
                        execute => CancelCommand_Execute(),
                        canexecute => true);
                }

                return _CancelCommand;
            }
        }
        public void CancelCommand_Execute()
        {

        }
        #endregion
        #endregion
        #region Constructor
        /// <summary>
        /// Only a non-null plugin supplies the dialog and the default folder. The FolderPath
        /// assignment goes through the setter, so it raises change notifications as well.
        /// </summary>
        public AutoScanVM(IPlugin plugin)
        {
            if (plugin != null)
            {
                this.folderdialog = plugin.PluginHost.CommonDialog.OpenFolderDlg;
                FolderPath = plugin.PluginHost.EnvironVar.DefaultFolder;
                this._plugin = plugin;
            }
        }
        #endregion
    }
}
