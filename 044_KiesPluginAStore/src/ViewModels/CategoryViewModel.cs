/*
 * Loads the category tree for the current device and keeps its selection in step with the manager.
 * LoadModel starts a manager job, and OnModelLoaded accepts only the categoryList response whose
 * request id matches, then rebuilds CategoryList. While active, the view model listens to the
 * manager: a category change marks the matching node, and a device change reloads the tree.
 * TreeViewCommand sends a clicked Category or SubCategory to its product list page and skips the
 * move when that list is already shown.
 */
namespace Kies.Plugin.AStore.ViewModels
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Input;
    using Kies.MVVM;
    using Kies.Plugin.AStore.Controllers;
    using Kies.Plugin.AStore.Interfaces;
    using Kies.Plugin.AStore.Models;

    public partial class CategoryViewModel : ManagedViewModelBase, IAStoreModelLoadable
    {
        /// <summary>
        /// Id of the category the manager last reported. OnMoveCategory compares a clicked node
        /// against it, and because it starts empty nothing matches before the first report.
        /// </summary>
        private string _currentCategoryId = string.Empty;
        private ObservableCollection<Category> _categoryList;
        /// <summary>
        /// One argument object is reused for every load; the phone-change handler only swaps its
        /// DeviceId, so each LoadModel asks for the latest device.
        /// </summary>
        private AStoreDeviceInfoRequstArgs _currentArgument = new AStoreDeviceInfoRequstArgs();
        private ICommand _treeViewCommand;

        public ICommand TreeViewCommand
        {
            get
            {
                // The command is built once and cached; its parameter is the clicked tree item.
                return this._treeViewCommand ?? (this._treeViewCommand = new RelayCommand(param => this.OnTreeView(param)));
            }
        }

        public ObservableCollection<Category> CategoryList
        {
            get
            {
                return this._categoryList;
            }

            set
            {
                this._categoryList = value;
                this.OnPropertyChanged("CategoryList");
            }
        }

        public string CurrentCategoryId
        {
            get
            {
                return this._currentCategoryId;
            }

            set
            {
                this._currentCategoryId = value;
                this.OnPropertyChanged("CurrentCategoryId");
            }
        }

        public void LoadModel()
        {
            // The result comes back asynchronously through OnModelLoaded, not from this call.
            this.DoJob(AStoreManagerJob.LoadModel, (AStoreManagedArgs)this._currentArgument);
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Drops responses for other services and stale requests; the base handler runs only
            // for a matching response, even when its model is null or of another type.
            if (e.ServiceType == AStoreServiceRequest.categoryList && e.RequestID == this._requestID)
            {
                if (e.Model != null)
                {
                    if (e.Model is CategoryList)
                    {
                        var model = e.Model as CategoryList;
                        if (model != null)
                        {
                            var models = new ObservableCollection<Category>();
                            foreach (var category in model.Categories)
                            {
                                // Sub categories are copied into SubCategoryList, the list the
                                // selection handler walks.
                                if (category.SubCategories != null)
                                {
                                    foreach (var subCategory in category.SubCategories)
                                    {
                                        category.SubCategoryList.Add(subCategory); 
                                    }
                                }

                                models.Add(category);
                            }

                            // Assigning null before the new collection raises two change
                            // notifications, so bound views first drop the old tree and then take
                            // the new one.
                            this.CategoryList = null;
                            this.CategoryList = models;
                        }
                    }
                }

                base.OnModelLoaded(sender, e);
            }
        }

        public override void Activate()
        {
            // Subscribing requires both the manager and _canActivate, while DeActivate
            // unsubscribes whenever the manager exists; removing a handler that was never added
            // does nothing.
            if (ManagedViewModelBase.Manager != null && this._canActivate)
            {
                ManagedViewModelBase.Manager.CategoryChanged += this.Manager_CategoryChanged;
                ManagedViewModelBase.Manager.SelectedPhoneChanged += this.Manager_SelectedPhoneChanged;
            }

            base.Activate();
        }

        public override void DeActivate()
        {
            if (ManagedViewModelBase.Manager != null)
            {
                ManagedViewModelBase.Manager.CategoryChanged -= this.Manager_CategoryChanged;
                ManagedViewModelBase.Manager.SelectedPhoneChanged -= this.Manager_SelectedPhoneChanged;
            }

            base.DeActivate();
        }

        protected override void OnDispose()
        {
            if (this.CategoryList != null)
            {
                // Clearing before dropping the reference also empties the collection for anything
                // else still holding it.
                this.CategoryList.Clear();
            }

            this.CategoryList = null;
        }

        private void Manager_CategoryChanged(object sender, ChangeCategoryArgs e)
        {
            if (e != null && this.CategoryList != null)
            {
                // One id is tested against top-level and sub-category ids alike. If it equals a
                // sub category's id, that node is selected and expanded and every top-level
                // category is deselected unless its own id is the same.
                this.CurrentCategoryId = e.CategoryId;
                foreach (var category in this.CategoryList)
                {
                    category.IsSelected = category.CategoryID == this.CurrentCategoryId;

                    if (category.SubCategoryList != null)
                    {
                        foreach (var subCategory in category.SubCategoryList)
                        {
                            subCategory.IsSelected = subCategory.SubCategoryID == this.CurrentCategoryId;
                            subCategory.IsExpanded = subCategory.SubCategoryID == this.CurrentCategoryId;
                        }
                    }
                }
            }
        }

        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            // Reloads only when the device really changes, so repeated notices for the same phone
            // do not refetch.
            if (e != null && this._currentArgument != null && e.deviceId != this._currentArgument.DeviceId)
            {
                this._currentArgument.DeviceId = e.deviceId;
                this.LoadModel();
            }
        }

        private void OnTreeView(object param)
        {
            var model = param as AStoreModelBase;
            if (model != null)
            {
                this.OnMoveCategory(model);
            }
        }

        private void OnMoveCategory(AStoreModelBase model)
        {
            if (model is Category)
            {
                var cate = model as Category;
                // On a category or sub-category product list page, clicking the node already shown
                // does nothing.
                if (ManagedViewModelBase.Manager.CurrentPageName == PageName.CategoryProductList ||
                    ManagedViewModelBase.Manager.CurrentPageName == PageName.SubCategoryProductList)
                {
                    if (this.CurrentCategoryId == cate.CategoryID)
                    {
                        return;
                    }
                }

                AStoreCategoryProductListRequestArgs args = null;

                // Without global free, only id and name are sent. Otherwise the extra arguments
                // are "1", then "02" or "03" chosen by IsFreeFirst, then "03".
                if (!CommonResource.StoreCommon.IsGlobalFree)
                {
                    args = new AStoreCategoryProductListRequestArgs(cate.CategoryID, cate.CategoryName);
                }
                else
                {
                    var productOrderID = CommonResource.StoreCommon.IsFreeFirst ? "02" : "03";
                    args = new AStoreCategoryProductListRequestArgs(cate.CategoryID, cate.CategoryName, "1", productOrderID, "03");
                }

                this.Navigate(PageName.CategoryProductList, args);
            }
            else if (model is SubCategory)
            {
                var cate = model as SubCategory;
                if (ManagedViewModelBase.Manager.CurrentPageName == PageName.CategoryProductList ||
                    ManagedViewModelBase.Manager.CurrentPageName == PageName.SubCategoryProductList)
                {
                    if (this.CurrentCategoryId == cate.SubCategoryID)
                    {
                        return;
                    }
                }

                AStoreSubCategoryProductListRequestArgs args = null;

                if (CommonResource.StoreCommon.IsGlobalFree == false)
                {
                    // The parent's name is looked up in the loaded list from MainCategoryID.
                    args = new AStoreSubCategoryProductListRequestArgs(cate.SubCategoryID, cate.SubCategoryName, cate.MainCategoryID, this.GetMainCategoryName(cate.MainCategoryID));
                }
                else
                {
                    var productOrderID = CommonResource.StoreCommon.IsFreeFirst ? "02" : "03";
                    args = new AStoreSubCategoryProductListRequestArgs(cate.SubCategoryID, cate.SubCategoryName, cate.MainCategoryID, this.GetMainCategoryName(cate.MainCategoryID), "1", productOrderID, "03");
                }

                this.Navigate(PageName.SubCategoryProductList, args);
            }
        }

        /// <summary>
        /// Returns the name of the first category whose id matches, or an empty string.
        /// CategoryList must not be null here.
        /// </summary>
        private string GetMainCategoryName(string mainCategoryID)
        {
            foreach (var cate in this.CategoryList)
            {
                if (mainCategoryID == cate.CategoryID)
                {
                    return cate.CategoryName;
                }
            }

            return string.Empty;
        }
    }
}
