/*
 * Row model for a category checkbox list. Only Checked raises PropertyChanged, and it does so even
 * when the value is unchanged. GroupName and RecordID are plain properties.
 */
using System;
using System.ComponentModel;

namespace CalleVex.Widget.PhonebookEditPopup
{
    public class CategoryListItem : INotifyPropertyChanged
    {
        #region [INotifyPropertyChanged Members]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        
        private bool _checked;
        public string GroupName { get; set; }
        public bool Checked { get { return _checked; } set { _checked = value; NotifyPropertyChanged("Checked"); } }
        public Int32 RecordID { get; set; }

        private void NotifyPropertyChanged(String PropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
    }
}
