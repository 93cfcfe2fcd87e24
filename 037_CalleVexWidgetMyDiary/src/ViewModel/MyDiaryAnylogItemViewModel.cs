/*
 * Wraps one AnyLogItem so WPF bindings can read its fields as read-only properties. Each getter
 * forwards directly to the same-named member of Item on every read, keeping no copy, so values
 * come from whatever Item holds at the moment a binding reads them. The item is taken in the
 * constructor and can later be replaced through the Item setter. Change notification is exposed
 * through INotifyPropertyChanged and a protected helper that raises the event.
 */
using System;

using CalleVex.Common.Data;
using System.ComponentModel;

namespace CalleVex.Widget.MyDiary.ViewModel
{
    public class MyDiaryAnylogItemViewModel : INotifyPropertyChanged
    {
        #region Constructor
        /// <summary>
        /// The item is not null-checked here, so with a null item every forwarding getter below
        /// throws NullReferenceException when read.
        /// </summary>
        public MyDiaryAnylogItemViewModel(AnyLogItem item)
        {
            Item = item;
        }
        #endregion // Constructor

        #region Properties
        /// <summary>
        /// Assigning a new item raises no PropertyChanged here, so bindings that have already read
        /// values are not told to refresh.
        /// </summary>
        public AnyLogItem Item { get; set; }

        public MyDiaryImage Image
        {
            get
            {
                return Item.Image;
            }
        }

        public string Title
        {
            get
            {
                return Item.Title;
            }
        }

        public DateTime Date
        {
            get
            {
                return Item.Date;
            }
        }

        public string DateString
        {
            get
            {
                return Item.DateString;
            }
        }

        public string Time
        {
            get
            {
                return Item.Time;
            }
        }

        public string TimeString
        {
            get
            {
                return Item.TimeString;
            }
        }

        public string BookTypeStr
        {
            get
            {
                return Item.BookTypeStr;
            }
        }

        public string Author
        {
            get
            {
                return Item.Author;
            }
        }

        public string Publish
        {
            get
            {
                return Item.Publish;
            }
        }

        public string RestaurantTypeStr
        {
            get
            {
                return Item.RestaurantTypeStr;
            }
        }

        public string Location
        {
            get
            {
                return Item.Location;
            }
        }

        public string Phone
        {
            get
            {
                return Item.Phone;
            }
        }

        public Category Type
        {
            get
            {
                return Item.Type;
            }
        }

        public string Price
        {
            get
            {
                return Item.Price;
            }
        }

        public string Memo
        {
            get
            {
                return Item.Memo;
            }
        }

        public int Score
        {
            get
            {
                return Item.Score;
            }
        }

        public string Store
        {
            get
            {
                return Item.Store;
            }
        }

        #endregion // Properties

        #region Property Change Notification
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no handlers attached the event field is null, so the check turns the call into a
        /// no-op instead of throwing.
        /// </summary>
        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        #endregion // Property Change Notification
    }
}
