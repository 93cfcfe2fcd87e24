/*
 * Defines a popup for choosing limits on a mood playlist built from the song selected in the music
 * manager, together with its view model. The control only raises Closed and TitleChange for its
 * host frame. The view model holds the limit choices, the chosen index, the numeric limit and the
 * checkbox state. Its OK and Cancel commands set the dialog's DialogResult and then close it.
 */
using Kies.UI.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Kies.MVVM;
using System.Collections.ObjectModel;
using Kies.Plugin.MusicManager.Popup;
using System.Data;
using Kies.Locale.Resources;

namespace Kies.Plugin.MusicManager.Popup
{   
    public partial class GetSimilarSongConditionDlg : UserControl, IPopupFrame
    {
        public GetSimilarSongConditionDlg()
        {
            InitializeComponent();
        }

        public event Close Closed;

        /// <summary>
        /// Raises Closed for the host frame and does nothing when no handler is attached.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public bool DialogResult { get; set; }

        public event SetTitle TitleChange;

        /// <summary>
        /// Passes title to TitleChange subscribers, if there are any.
        /// </summary>
        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }
    }

    public class GetSimilarSongConditionDlgVM : ViewModelBase
    {
        MusicManagerVM _musicManagerVM;
        /// <summary>
        /// Field initializers run before this body, so _LimitProperty is already filled when it is
        /// copied into the combo source.
        /// </summary>
        public GetSimilarSongConditionDlgVM(MusicManagerVM musicManagerVM)
        {
            _musicManagerVM = musicManagerVM;
            LimitPropertyComboSource = new ObservableCollection<String>(_LimitProperty);            
        }

        private ObservableCollection<String> _LimitPropertyComboSource;
        public ObservableCollection<String> LimitPropertyComboSource
        {
            get { return _LimitPropertyComboSource; }
            set
            {
                _LimitPropertyComboSource = value;
                OnPropertyChanged("LimitPropertyComboSource");
            }
        }

        private bool _limitCheked;
        public bool limitCheked
        {
            get
            {
                return _limitCheked;
            }
            set
            {
                _limitCheked = value;
                OnPropertyChanged("limitCheked");

            }
        }

        /// <summary>
        /// Requires the music manager's SelectedItem to be a DataRowView whose row has a Title
        /// column; that title is inserted into the localized message.
        /// </summary>
        public string GetSimilarText // MakeMoodPlaylist
        {
            get
            {
                string title = (_musicManagerVM.SelectedItem as DataRowView).Row.Field<string>("Title");
                return String.Format(Res.MSG_MakeMoodPlaylist, title);
            }
        }

        /// <summary>
        /// Five limit choices: three localized strings plus the literal units MB and GB, in the
        /// order copied into LimitPropertyComboSource.
        /// </summary>
        private string[] _LimitProperty = new string[] { Res.MNU_NumOfItems, Res.MNU_Time, Res.MNU_DetailWindowMinute, "MB", "GB"};
        
        /// <summary>
        /// Numeric limit, 25 by default; the setter raises a change notification only when the
        /// value actually changes.
        /// </summary>
        public int _LimitDetailText = 25;
        public int LimitDetailText
        {
            get
            {
                return _LimitDetailText;
            }
            set
            {
                if (_LimitDetailText != value)
                {
                    _LimitDetailText = value;
                    OnPropertyChanged("LimitDetailText");
                }
            }
        }

        /// <summary>
        /// Index into the limit choices, 0 by default.
        /// </summary>
        public int _LimitPropertySelectedIndex;
        public int LimitPropertySelectedIndex
        {
            get
            {
                return _LimitPropertySelectedIndex;    
            }
            set
            {
                if (_LimitPropertySelectedIndex != value)
                {
                    _LimitPropertySelectedIndex = value;
                    OnPropertyChanged("LimitPropertySelectedIndex");
                }
            }
        }


        /// <summary>
        /// Created once on first access and always executable.
        /// </summary>
        RelayCommand _OKCommand;
        public System.Windows.Input.ICommand OKCommand
        {
            get
            {
                if (_OKCommand == null)
                    _OKCommand = new RelayCommand(OKCommand_Execute, canexecute => true);

                return _OKCommand;
            }
        }
        /// <summary>
        /// Expects the dialog itself as the command parameter, and any other parameter does
        /// nothing. DialogResult is set to true before Close, so the host can read it when Closed
        /// fires.
        /// </summary>
        public void OKCommand_Execute(object sender)
        {
            GetSimilarSongConditionDlg wind = sender as GetSimilarSongConditionDlg;
            if (wind != null)
            {
                wind.DialogResult = true;
                wind.Close();
            }
        }

        RelayCommand _CancelCommand;
        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                    _CancelCommand = new RelayCommand(CancelCommand_Execute, canexecute => true);

                return _CancelCommand;
            }
        }
        /// <summary>
        /// Works like OK but sets DialogResult to false.
        /// </summary>
        public void CancelCommand_Execute(object sender)
        {
            GetSimilarSongConditionDlg wind = sender as GetSimilarSongConditionDlg;
            if (wind != null)
            {
                wind.DialogResult = false;
                wind.Close();
            }
        }
    }
}
