/*
 * Models one menu entry with bindable header, shortcut, command, check, enabled and visible state,
 * plus child entries for submenus. Each property setter stores the value and calls
 * OnPropertyChanged only when the value differs, so data bindings refresh only on real changes.
 * The fields start as an empty child collection, no command, unchecked, enabled and visible.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

namespace Kies.Interface.MainUI
{
    public class MenuItemModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as an empty collection so bindings and callers can add children without a null
        /// check; holding object lets an item mix child entries of any type.
        /// </summary>
        ObservableCollection<object> _ChildItems = new ObservableCollection<object>();
        string _DisplayHeader = null;
        string _ShortKeyGesture = null;
        ICommand _ShortKeyCommand = null;
        object _CommandParameter = null;
        bool _IsCheckable = false;
        bool _IsChecked = false;
        /// <summary>
        /// Enabled and visible default to true, so a newly built item shows and responds until told
        /// otherwise.
        /// </summary>
        bool _IsEnabled = true;
        bool _IsVisible = true;
        object _Tag = null;

        #region Properties

        public ObservableCollection<object> ChildItems
        {
            get
            {
                return _ChildItems;
            }
            set
            {
                // Replacing the collection raises ChildItems, but adding to or removing from it
                // raises the collection's own change events, not this one.
                if (_ChildItems != value)
                {
                    _ChildItems = value;
                    OnPropertyChanged("ChildItems");
                }
            }
        }

        public string DisplayHeader
        {
            get
            {
                return _DisplayHeader;
            }
            set
            {
                // For strings != compares text, so assigning an equal string that is a different
                // instance raises no event.
                if (_DisplayHeader != value)
                {
                    _DisplayHeader = value;
                    OnPropertyChanged("DisplayHeader");
                }
            }
        }

        public string ShortKeyGesture
        {
            get
            {
                return _ShortKeyGesture;
            }
            set
            {
                if (_ShortKeyGesture != value)
                {
                    _ShortKeyGesture = value;
                    OnPropertyChanged("ShortKeyGesture");
                }
            }
        }

        public ICommand ShortKeyCommand
        {
            get
            {
                return _ShortKeyCommand;
            }
            set
            {
                // For ICommand and object properties != compares references, so only a different
                // instance raises the event, even if it looks equal.
                if (_ShortKeyCommand != value)
                {
                    _ShortKeyCommand = value;
                    OnPropertyChanged("ShortKeyCommand");
                }
            }
        }

        public object CommandParameter
        {
            get
            {
                return _CommandParameter;
            }
            set
            {
                if (_CommandParameter != value)
                {
                    _CommandParameter = value;
                    OnPropertyChanged("CommandParameter");
                }
            }
        }

        public bool IsCheckable
        {
            get
            {
                return _IsCheckable;
            }
            set
            {
                if (_IsCheckable != value)
                {
                    _IsCheckable = value;
                    OnPropertyChanged("IsCheckable");
                }               
            }
        }

        public bool IsChecked
        {
            get
            {
                return _IsChecked;
            }
            set
            {
                if (_IsChecked != value)
                {
                    _IsChecked = value;
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                if (_IsVisible != value)
                {
                    _IsVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public object Tag
        {
            get
            {
                return _Tag;
            }
            set
            {
                if (_Tag != value)
                {
                    _Tag = value;
                    OnPropertyChanged("Tag");
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The name strings passed in must match the property names exactly, or bound views will
        /// not refresh; with no subscribers nothing is raised.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
