/*
 * Base view model for one editable detail entry: its text, a type chosen from a combo list, and
 * flags for focus, delete button, custom type and dummy data. The IsForceFocus,
 * HasCustomTypeSetting and IsDummyData setters always raise PropertyChanged, while
 * DeleteButtonVisibility raises it only when the value changes.
 */
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.MVVM;
using System;
using System.Windows;

namespace Kies.Plugin.Phonebook
{
    public abstract class DetailEntryViewModelBase : ViewModelBase, ICanMakeDummyData
    {
        /// <summary>
        /// Codes for which button an entry shows: add, delete, or none.
        /// </summary>
        protected const int SHOW_BTN_ADD = 0;
        protected const int SHOW_BTN_DEL = 1;
        protected const int SHOW_NONE = 2;

        private Visibility _DeleteButtonVisibility = Visibility.Collapsed;

        public virtual string Text { get; set; }
        public virtual pbComboItem Type { get; set; }
        public virtual pbComboItems TypeList { get; set; }
        public int PlusFlag { get; set; }

        private bool _isForceFocus;
        public bool IsForceFocus
        {
            get { return _isForceFocus; }
            set
            {
                _isForceFocus = value;
                OnPropertyChanged("IsForceFocus");
            }
        }

        //custom 추가란 뜻
        protected bool _hasCustomTypeSetting = false;

        public virtual bool HasCustomTypeSetting
        {
            get
            {
                // With a null TypeList, the getter returns whatever value was last stored or set.
                if (TypeList != null)
                {
                    foreach (pbComboItem item in TypeList)
                    {
                        // An item value of 5 marks the custom type. Once it is found the flag
                        // stays true, even after TypeList loses that item, because this getter
                        // never sets it back to false.
                        if (item.ItemValue == 5)
                        {
                            _hasCustomTypeSetting = true;
                            break;
                        }
                    }
                }
                return _hasCustomTypeSetting;
            }
            set
            {
                _hasCustomTypeSetting = value;
                OnPropertyChanged("HasCustomTypeSetting");
            }
        }

        public virtual string ValidationRegEx { get; set; }

        public Visibility DeleteButtonVisibility
        {
            get { return _DeleteButtonVisibility; }
            set
            {
                // Comparing first means that setting the same visibility again raises no event.
                if (_DeleteButtonVisibility != value)
                {
                    _DeleteButtonVisibility = value;
                    OnPropertyChanged("DeleteButtonVisibility");
                }
            }
        }

        private bool _isDummyData = false;
        public bool IsDummyData
        {
            get
            {
                return _isDummyData;
            }
            set
            {
                _isDummyData = value;
                OnPropertyChanged("IsDummyData");
            }
        }

        /// <summary>
        /// Derived classes must override this, because the base getter throws
        /// NotImplementedException.
        /// </summary>
        public virtual bool IsEmpty
        {
            get { throw new NotImplementedException(); }
        }

    }
}
