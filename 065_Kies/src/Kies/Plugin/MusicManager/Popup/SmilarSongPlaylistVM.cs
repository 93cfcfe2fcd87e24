/*
 * View model for the SmilarSongPlaylist dialog: it supplies the limit-unit choices, the selected
 * unit index and the limit amount text for binding. The OK and Cancel commands expect the dialog
 * window as their parameter and report the choice through its DialogResult.
 */
using System;
using System.Windows;

using Kies.MVVM;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Kies.Locale.Resources;

namespace Kies.Plugin.MusicManager.Popup
{
    public class SmilarSongPlaylistVM:ViewModelBase
    {
        #region Bindind Object
        private ObservableCollection<string> _LimitPropertyComboSource;
        public ObservableCollection<string> LimitPropertyComboSource
        {
            get { return _LimitPropertyComboSource; }
            set
            {
                _LimitPropertyComboSource = value;
                OnPropertyChanged("LimitPropertyComboSource");
            }
        }


        private int _LimitPropertySelectedIndex;
        public int LimitPropertySelectedIndex
        {
            get { return _LimitPropertySelectedIndex; }
            set
            {
                // Skipping equal values stops re-selecting the same entry from raising a redundant
                // notification.
                if (_LimitPropertySelectedIndex != value)
                {
                    _LimitPropertySelectedIndex = value;
                    OnPropertyChanged("LimitPropertySelectedIndex");
                }
            }
        }
        /// <summary>
        /// Each entry's position is the value of LimitPropertySelectedIndex, so the default index 0
        /// picks the first entry; reordering this array changes what every stored index means.
        /// </summary>
        private string[] _LimitProperty = { Res.MNU_NumOfItems, Res.MNU_Time, Res.MNU_DetailWindowMinute, "MB", "GB" };

        public string LimitDetailText
        {
            get { return _LimitDetailText; }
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
        /// Default limit amount shown to the user; it is kept as a string and is not checked here.
        /// </summary>
        private string _LimitDetailText = "25";
        #endregion
        #region Property

        /// <summary>
        /// Smilar song playlist에서 설정할 리미트는 항목(개, 분, 시간등)의 리스트 정의.
        /// </summary>
        public SmilarSongPlaylistVM()
        {
            // The array is copied into an observable collection so the combo box can bind to it.
            LimitPropertyComboSource = new ObservableCollection<string>(_LimitProperty);
        }
        #endregion
        #region Command

        private RelayCommand _OKCommand;
        public ICommand OKCommand
        {
            get
            {
                if(_OKCommand==null)
                {
                    // Created on first read; the can-execute predicate always returns true, so OK
                    // is never disabled.
                    _OKCommand = new RelayCommand(param => OKCommand_Execute(param), 

                    canexecute => true
                    );
                }
                return _OKCommand;
            }
        }
        public void OKCommand_Execute(Object sender)
        {
            // Any parameter that is not the dialog window makes the cast null, and the command
            // then does nothing.
            SmilarSongPlaylist window = sender as SmilarSongPlaylist;

            if (window != null)
            {
                // ShowDialog then returns true to the code that opened the dialog.
                window.DialogResult = true;
                window.Close();
            }
        }


        private RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand == null)
                {
                    _CancelCommand = new RelayCommand(param => CancelCommand_Execute(param),
                        
                        canexecute => true
                    );
                }
                return _CancelCommand;
            }
        }
        public void CancelCommand_Execute(Object sender)
        {
            SmilarSongPlaylist window = sender as SmilarSongPlaylist;
            if (window != null)
            {
               // ShowDialog then returns false, marking the dialog as cancelled.
               window.DialogResult = false; 
               window.Close();
            }
        }
        #endregion



    }



}
