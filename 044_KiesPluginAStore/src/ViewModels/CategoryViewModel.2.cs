using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Kies.Plugin.AStore.ViewModels
{
    public class CategoryViewModel : ManagedViewModelBase, Kies.Plugin.AStore.Interfaces.IAStoreModelLoadable
    {
        private string _currentCategoryId;
        private ObservableCollection<Category> _categoryList = new ObservableCollection<Category>();
        private ICommand treeViewCommand;
        private CategoryList _currentCategoryList;

        #region Properties
        public ObservableCollection<Category> CategoryList
        {
            get { return _categoryList; }
            set
            {
                _categoryList = value;
            }
        }

        public ICommand TreeViewCommand
        {
            get { return treeViewCommand ?? (treeViewCommand = new RelayCommand(param => this.OnTreeView(param))); }
        }

        public string CurrentCategoryId
        {
            get { return _currentCategoryId; }
            set { _currentCategoryId = value; OnPropertyChanged("CurrentCategoryId"); }
        }

        #endregion
        protected AStoreManagedArgs _currentArgument;
        public CategoryViewModel()
        {
            // This default request argument is what LoadModel sends.
            _currentArgument = new AStoreDeviceInfoRequstArgs();
            // Stays true until the first valid category list arrives.
            this.IsLoading = true;
        }

        ~CategoryViewModel()
        {
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }

        private void Manager_CategoryChanged(object sender, ChangeCategoryArgs e)
        {
            this.CurrentCategoryId = e.CategoryId;
            // Exactly one entry, a category or a subcategory, ends up selected. All the others are
            // cleared.
            foreach (Category item in CategoryList)
            {
                item.IsSelected = item.CategoryID.Equals(CurrentCategoryId) ? true : false;

                foreach (var item2 in item.SubCategoryList)
                {
                    item2.IsSelected = item2.SubCategoryID.Equals(CurrentCategoryId) ? true : false;
                    // Only the selected subcategory is expanded; every other subcategory
                    // collapses.
                    item2.IsExpanded = item2.SubCategoryID.Equals(CurrentCategoryId) ? true : false;
                }
            }
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
           // Only category-list replies carrying this view model's request id are handled. Other
           // replies skip even the base handler.
           if (e.ServiceType == AStoreServiceRequest.categoryList && e.RequestID == _requestID)
           {
                // A null model or one of another type leaves the tree and IsLoading as they were,
                // but the base handler still runs.
                if (e.Model != null && e.Model is CategoryList)
                {
                    this._currentCategoryList = e.Model as CategoryList;
                    // Clear before refilling so that a repeated load does not duplicate
                    // categories.
                    _categoryList.Clear();
                    foreach (Category cate in _currentCategoryList.Categories)
                    {
                        if (cate.SubCategories != null)
                        {
                            foreach (SubCategory subCategory in cate.SubCategories)
                            {
                                // A subcategory with this name stands for a server error. The
                                // whole subcategory set is dropped, but entries already copied
                                // into SubCategoryList are kept.
                                if (subCategory.SubCategoryName == "NULL ERROR") // server error return. ignore this subcategory
                                {
                                    cate.SubCategories = null;
                                    // Leave at once. The collection being enumerated was just
                                    // replaced, so the loop must not continue.
                                    break;
                                }

                                cate.SubCategoryList.Add(subCategory);
                            }
                        }
                        _categoryList.Add(cate);
                    }

                    // Raised after the whole tree is rebuilt, so bindings refresh once. IsLoading
                    // turns false only on a successful load.
                    OnPropertyChanged("CategoryList");
                    this.IsLoading = false;
                }
                base.OnModelLoaded(sender, e);
           }
        }

        public override void Activate()
        {
            // Subscribed only while active and removed in DeActivate. Activating twice without a
            // DeActivate would attach the handler twice.
            Manager.CategoryChanged += Manager_CategoryChanged;
            base.Activate();
        }
        public override void DeActivate()
        {
            Manager.CategoryChanged -= Manager_CategoryChanged;
            base.DeActivate();
        }

        private void OnTreeView(object param)
        {
            AStoreModelBase model = param as AStoreModelBase;
            if (model != null)
            {
                this.OnMoveCategory(model);
            }
        }

        private void OnMoveCategory(AStoreModelBase model)
        {
            if (model is Category)
            {
                Category cate = model as Category;
                AStoreCategoryProductListRequestArgs args = null;
                // In global-free mode the product list request gets the fixed extra arguments "1"
                // and "06" and an order code chosen by IsFreeFirst.
                if (!CommonResource.StoreCommon.IsGlobalFree)
                {
                    args = new AStoreCategoryProductListRequestArgs(cate.CategoryID, cate.CategoryName);
                }
                else
                {
                    // "02" is sent when free-first is on, "03" otherwise.
                    string orderBy = CommonResource.StoreCommon.IsFreeFirst ? "02" : "03";
                    args = new AStoreCategoryProductListRequestArgs(cate.CategoryID, cate.CategoryName, "1", orderBy, "06");//global free
                }
                Navigate(PageName.CategoryProductList, args);
            }
            else if (model is SubCategory)
            {
                SubCategory subCate = model as SubCategory;
                AStoreSubCategoryProductListRequestArgs args = null;

                if (!CommonResource.StoreCommon.IsGlobalFree)
                {
                    // The main category name is looked up in the last loaded list, so it depends
                    // on OnModelLoaded having stored one.
                    args = new AStoreSubCategoryProductListRequestArgs(subCate.SubCategoryID, subCate.SubCategoryName, subCate.MainCategoryID, AStoreUtil.GetMainCategoryName(this._currentCategoryList, subCate.MainCategoryID));
                }
                else
                {
                    string orderBy = CommonResource.StoreCommon.IsFreeFirst ? "02" : "03";
                    args = new AStoreSubCategoryProductListRequestArgs(subCate.SubCategoryID, subCate.SubCategoryName, subCate.MainCategoryID, AStoreUtil.GetMainCategoryName(this._currentCategoryList, subCate.MainCategoryID), "1", orderBy, "06");//global free
                }
                Navigate(PageName.SubCategoryProductList, args);
            }
        }

        public void LoadModel()
        {
            // The tree is emptied first, so the old entries are not shown while the new request is
            // pending.
            CategoryList.Clear();
            DoJob(AStoreManagerJob.LoadModel, _currentArgument);
        }
    }
}
