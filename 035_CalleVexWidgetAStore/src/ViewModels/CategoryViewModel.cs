/*
 * Backs the store's category tree: it requests the category list, copies each category's
 * subcategories into a bindable list, and keeps selection and expansion in step with category
 * changes reported by the manager. LoadModel sends a job with the device-info request arguments.
 * OnModelLoaded accepts only the category-list reply to the current request and rebuilds
 * CategoryList in place. Activate and DeActivate pair the subscription to Manager.CategoryChanged.
 * Picking a tree item runs TreeViewCommand, which navigates to the product list of the chosen
 * category or subcategory.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalleVex.UI.Common;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class CategoryViewModel : CalleVex.Widget.AStore.ViewModels.ManagedViewModelBase, CalleVex.Widget.AStore.Interfaces.IAStoreModelLoadable
    {
        public ObservableCollection<Category> CategoryList
        {
            get { return _categoryList; }
            // The setter raises no change notification. Loading clears and refills the existing
            // collection and raises CategoryList itself.
            set { _categoryList = value; }
        }
        /// <summary>
        /// Last accepted CategoryList reply. It is null until the first load and is read when a
        /// subcategory is opened, to look up its main category name.
        /// </summary>
        private CategoryList _currentCategoryList;
        protected AStoreManagedArgs _currentArgument;
        private ICommand treeViewCommand;
        public ICommand TreeViewCommand
        {
            get { return treeViewCommand ?? (treeViewCommand = new RelayCommand(param => OnTreeView(param))); }
        }

        private ObservableCollection<Category> _categoryList = new ObservableCollection<Category>();
        public string CurrentCategoryId
        {
            get
            {
                return _currentCategoryId;
            }
            set
            {
                _currentCategoryId = value;
                OnPropertyChanged("CurrentCategoryId");
            }
        }

        private String _currentCategoryId;

        public CategoryViewModel()
        {

            _currentArgument = new AStoreDeviceInfoRequstArgs();
        }

        ~CategoryViewModel()
        {

        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        /// <summary>
        /// Marks as selected exactly the items whose ID equals the reported one. Categories with a
        /// non-null SubCategories are expanded here but never collapsed, while subcategories are
        /// expanded only when they match.
        /// </summary>
        void Manager_CategoryChanged(object sender, ChangeCategoryArgs e)
        {
            CurrentCategoryId = e.CategoryId;
            foreach (Category c in CategoryList)
            {
                c.IsSelected = (c.CategoryID.Equals(CurrentCategoryId)) ? true : false;
                if(c.SubCategories != null)
                {
                    c.IsExpanded = true;
                }

                // Walks SubCategoryList, which OnModelLoaded filled, rather than the raw
                // SubCategories.
                foreach (SubCategory sub in c.SubCategoryList)
                {
                    sub.IsSelected = (sub.SubCategoryID.Equals(CurrentCategoryId)) ? true : false;
                    sub.IsExpanded = (sub.SubCategoryID.Equals(CurrentCategoryId)) ? true : false;
                }
            }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {

            // The RequestID check drops replies to earlier requests, so only the answer to the
            // latest LoadModel rebuilds the tree.
            if (e.ServiceType == AStoreServiceRequest.categoryList &&
                e.Model is CategoryList &&
                e.RequestID == _requestID)
            {
                _currentCategoryList = e.Model as CategoryList;
                // Clearing in place keeps the same collection instance that the view is bound to.
                _categoryList.Clear();
                foreach (Category c in _currentCategoryList.Categories)
                {
                    if (c.SubCategories != null)
                    {
                        foreach (SubCategory sub in c.SubCategories)
                        {
                            // 서브카테고리가 없는데 가져오면 NULL ERROR로 나온다.
                            // 이 경우 해당 서브 카테고리 목록을 폐기한다.
                            if (sub.SubCategoryName == "NULL ERROR")
                            {
                                c.SubCategories = null;
                                // Entries copied before the sentinel stay in SubCategoryList even
                                // though SubCategories becomes null.
                                break;
                            }
                            c.SubCategoryList.Add(sub);
                        }
                    }
                    
                    _categoryList.Add(c);
                }
                OnPropertyChanged("CategoryList");
                // The base handler runs only for an accepted reply.
                base.OnModelLoaded(sender, e);
            }
        }

        public override void Activate()
        {
            Manager.CategoryChanged += new EventHandler<ChangeCategoryArgs>(Manager_CategoryChanged);
            base.Activate();
        }

        public override void DeActivate()
        {
            // A fresh delegate for the same method on the same instance compares equal, so this
            // removes the handler added in Activate.
            Manager.CategoryChanged -= new EventHandler<ChangeCategoryArgs>(Manager_CategoryChanged);
            base.DeActivate();
        }



        private void OnTreeView(object param)
        {
            // Parameters that are not store models are ignored.
            AStoreModelBase model = param as AStoreModelBase;
            if (model != null)
            {
                OnMoveCategory(model);
            }
        }

        private void OnMoveCategory(AStoreModelBase model)
        {
            // Only Category and SubCategory navigate; any other model type does nothing.
            if (model is Category)
            {
                Category category = model as Category;

                AStoreCategoryProductListRequestArgs args = null;

                // Global Free Model : 기본 필터가 무료 > 지불
                if (!CommonResource.StoreCommon.IsGlobalFree)
                {
                    args = new AStoreCategoryProductListRequestArgs(category.CategoryID, category.CategoryName);
                }
                else
                {
                    args = new AStoreCategoryProductListRequestArgs(category.CategoryID, category.CategoryName, "1", "02", "06");
                }

                Navigate(PageName.CategoryProductList, args);

            }
            else if (model is SubCategory)
            {
                SubCategory subCategory = model as SubCategory;
                AStoreSubCategoryProductListRequestArgs args = null;

                // Global Free Model : 기본 필터가 무료 > 지불
                if (!CommonResource.StoreCommon.IsGlobalFree)
                {
                    args = new AStoreSubCategoryProductListRequestArgs(
                                subCategory.SubCategoryID, subCategory.SubCategoryName,
                                subCategory.MainCategoryID, CalleVex.Widget.AStore.Controllers.Utils.AStoreUtil.GetMainCategoryName(_currentCategoryList, subCategory.MainCategoryID));
                }
                else
                {
                    args = new AStoreSubCategoryProductListRequestArgs(
                                subCategory.SubCategoryID, subCategory.SubCategoryName,
                                subCategory.MainCategoryID, CalleVex.Widget.AStore.Controllers.Utils.AStoreUtil.GetMainCategoryName(_currentCategoryList, subCategory.MainCategoryID),
                                "1", "02", "06");
                }

                Navigate(PageName.SubCategoryProductList, args);
            }
        }
        public void LoadModel()
        {
            DoJob(AStoreManagerJob.LoadModel, _currentArgument);
        }
    }
}
