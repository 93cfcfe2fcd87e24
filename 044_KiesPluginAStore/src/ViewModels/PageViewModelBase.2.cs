using System;
using System.Collections.Generic;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Interfaces;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// Base for store pages: holds the breadcrumb (line map) state and loads its model when
    /// activated while loading.
    /// </summary>
    public abstract class PageViewModelBase : ManagedViewModelBase, IAStoreModelLoadable
    {        
        #region Private members
        /// <summary>
        /// Plain fields without change notification; bindings will not see later changes to
        /// IsEnableHistory or CategoryID.
        /// </summary>
        private bool _isEnableHistory = true;
        private string _categoryID = string.Empty;
        private List<AStoreLineMapItem> _lineMapNavation;

        private bool _isEnableLineMapPrev;
        private bool _isEnableLineMapNext;

        // for loader
        protected AStoreManagedArgs _currentArgument;

        private string _pageTitle;
        #endregion

        #region Public Properties
        public bool IsEnableHistory
        {
            get { return _isEnableHistory; }
            set { _isEnableHistory = value; }
        }

        public string CategoryID
        {
            get { return _categoryID; }
            set { _categoryID = value; }
        }

        public List<AStoreLineMapItem> LineMapNavigation
        {
            get { return this._lineMapNavation; }
            set { this._lineMapNavation = value; OnPropertyChanged("LineMapNavigation"); }
        }

        public bool IsEnableLineMapLeft
        {
            get { return this._isEnableLineMapPrev; }
            set { this._isEnableLineMapPrev = value; OnPropertyChanged("IsEnableLineMapLeft"); }
        }
        public bool IsEnableLineMapRight
        {
            get { return this._isEnableLineMapNext; }
            set { this._isEnableLineMapNext = value; OnPropertyChanged("IsEnableLineMapRight"); }
        }

        public string PageTitle
        {
            get { return this._pageTitle; }
        }
        #endregion

        #region Constructor, Destructor
        protected PageViewModelBase(string pageTitle)
        {
            _pageTitle = pageTitle;
        }
        #endregion

        #region Abstract implementation
        public override void Activate()
        {
            base.Activate();

            // Only a page that is still loading reloads on activation, so returning to a loaded
            // page keeps its data.
            if (this.IsLoading == true)
            {
                LoadModel();
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Breadcrumb click. The more specific line map types are tested before the base
        /// AStoreLineMapItem because `is` would also match them as the base; any other parameter
        /// goes home.
        /// </summary>
        private void GotoLineMapHistory(object param)
        {
            if (param is AStoreSubCategoryListLineMapItem)
            {
                AStoreSubCategoryListLineMapItem lineMapItem = param as AStoreSubCategoryListLineMapItem;
                Navigate(lineMapItem.PageViewName, lineMapItem.SubCategoryArgs);
            } 
            else if (param is AStoreCategoryListLineMapItem)
            {
                AStoreCategoryListLineMapItem lineMapItem = param as AStoreCategoryListLineMapItem;
                Navigate(lineMapItem.PageViewName, lineMapItem.CategoryArgs);
            }
            else if (param is AStoreSearchResultListLineMapItem)
            {
                AStoreSearchResultListLineMapItem lineMapItem = param as AStoreSearchResultListLineMapItem;
                Navigate(lineMapItem.PageViewName, lineMapItem.SearchResultArgs);
            }
            else if (param is AStoreLineMapItem)
            {
                // From ReportAnIssue, the purchase-history-detail crumb goes back through history
                // so the detail's arguments are restored, which a plain navigate by name would
                // lose.
                if ((this.GetType() == typeof(ReportAnIssueViewModel)) 
                    && (((AStoreLineMapItem)param).PageViewName).Equals(PageName.PurchaseHistoryDetail))
                {
                    GotoLineMapPrev();
                } 
                else
                {
                    Navigate(((AStoreLineMapItem)param).PageViewName);
                }
            }
            else
            {
                Manager.NavigateHome();
            }
        }

        private void GotoLineMapPrev()
        {
             Manager.NavigateBack();
        }

        private void GotoLineMapNext()
        {
            Manager.NavigateForward();
        }


        #endregion

        #region Loadable implementation

        public virtual void LoadModel()
        {
            // Only logs; loading still goes ahead.
            if (this._canActivate)
            {
                AStoreLogger.Warning(string.Format("[PageViewModelBase] {0} is not activated!!", this.ToString()));
            }

            // These two pages skip the shared loader job.
            if (this is StoreMainViewModel || this is ProfileModifyViewModel)
            {
                return;
            }

            // Loads with whatever argument the subclass stored in _currentArgument, which may be
            // null.
            DoJob(AStoreManagerJob.LoadModel, _currentArgument);
        }
        #endregion

    }
}
