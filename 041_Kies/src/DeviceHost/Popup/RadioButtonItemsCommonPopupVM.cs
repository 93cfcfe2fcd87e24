/*
 * Holds the state for a popup that shows a message, two buttons, a check box and a list of
 * radio-button items. Callers fill the list with AddNewItem and then pick the starting selection
 * by position with SetFirstItemAsSelectedItem or SetSomeItemAsSelectedItem. IsBold,
 * IsCheckBoxCenterAligned and ItemsList raise change notifications, while the plain text
 * properties, IsCheckBoxChecked and SelectedItem do not.
 */
using Kies.MVVM;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace DeviceHost.Popup
{
    public class RadioButtonItemsCommonPopupVm : ViewModelBase
    {
        public RadioButtonItemsCommonPopupVm()
        {
        }
        public string LeftButtonText { set; get; }
        public string RightButtonText { set; get; }
        public string MessageText { set; get; }
        public string CheckBoxText { set; get; }
        public bool IsCheckBoxChecked { set; get; }

        /// <summary>
        /// Starts true, so text is bold unless a caller turns it off.
        /// </summary>
        private bool _isBold = true;
        private bool _isCheckBoxCenterAligned;
        private ObservableCollection<ItemVM> _itemsList;

        public bool IsBold
        {
            get
            {
                return _isBold;
            }
            set
            {
                _isBold = value;
                OnPropertyChanged("IsBold");
            }
        }
        public bool IsCheckBoxCenterAligned
        {
            get
            {
                return _isCheckBoxCenterAligned;
            }
            set
            {
                _isCheckBoxCenterAligned = value;
                OnPropertyChanged("IsCheckBoxCenterAligned");
            }
        }
        /// <summary>
        /// Created on first read, so AddNewItem and the selection methods never see null; assigning
        /// null lasts only until the next read, which makes a fresh empty collection.
        /// </summary>
        public ObservableCollection<ItemVM> ItemsList
        {
            get
            {
                if (_itemsList == null)
                {
                    _itemsList = new ObservableCollection<ItemVM>();
                }
                return _itemsList;
            }
            set
            {
                _itemsList = value;
                OnPropertyChanged("ItemsList");
            }
        }

        public ItemVM SelectedItem { get; set; }

        public void AddNewItem(string text)
        {
            ItemsList.Add(new ItemVM { ItemText = text });
        }

        public void SetFirstItemAsSelectedItem()
        {
            SetSomeItemAsSelectedItem(0);
        }

        /// <summary>
        /// Selection changes only when the list is non-empty and Index is below Count; with three
        /// items, Index 3 leaves the previous SelectedItem in place.
        /// </summary>
        public void SetSomeItemAsSelectedItem(int Index)
        {
            if (ItemsList.Count > 0 && Index < ItemsList.Count)
            {
                SelectedItem = ItemsList[Index];
            }
        }
    }
}
