using System.Collections.Generic; 
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Kies.Plugin.AStore.Models
{
    public class Category : AStoreModelBase, INotifyPropertyChanged
    {
        public string CategorySpecialOpt { get; set; }

        public string CategoryID { get; set; }
        public string CategoryCount { get; set; }
        public string CategoryName { get; set; }
        public bool NameAuthYn { get; set; }

        private ObservableCollection<SubCategory> subCategoryList = new ObservableCollection<SubCategory>(); // xml 에서 받아온 SubCategorylist를 나타내는 model class
        private bool isSelected;

        // ComboBox가 refresh될때마다 ui_cbxSubCategory_SelectionChanged 이벤트를 발생시키지 않으려면
        // 이벤트 핸들러에서 구독 취소를 하든가 여기서처럼 no-op 비교를 vm에서 해야한다.
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // If the new value is same as the old value, don't do anything.
                if (value != isSelected)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        private bool isExpanded = true;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                // If the new value is same as the old value, don't do anything.
                if (value != isExpanded)
                {
                    isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        private IEnumerable<SubCategory> subCategories;

        public IEnumerable<SubCategory> SubCategories
        {
            get { return subCategories; }
            set { subCategories = value; OnPropertyChanged("SubCategories"); }
        }

        public ObservableCollection<SubCategory> SubCategoryList
        {
            get { return subCategoryList; }
            set
            {
                subCategoryList = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
