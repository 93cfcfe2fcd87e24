/*
 * Abstract base for page view models. It holds the page title, category id, history flag and
 * line-map state, with change notification on the line-map members, and it drives navigation and
 * loading through the Manager it inherits. Activate calls the base first and then calls LoadModel
 * only while IsLoading is true. LoadModel dispatches a LoadModel job carrying _currentArgument,
 * which derived constructors set. GotoLineMapHistory picks a navigation target from the runtime
 * type of the clicked line-map item.
 */
using System;
using System.Collections.Generic;

using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Interfaces;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public abstract class PageViewModelBase : ManagedViewModelBase, IAStoreModelLoadable
    {
        #region Fields

        /// <summary>
        /// History is enabled by default; the property below has no change notification, so
        /// bindings won't see later changes.
        /// </summary>
        private bool _isEnableHistory = true;

        private List<AStoreLineMapItem> _lineMapNavation;

        private bool _isEnableLineMapPrev;

        private bool _isEnableLineMapNext;

        private string _categoryID = string.Empty;

        /// <summary>
        /// Derived pages set this in their constructor, and it is sent with every LoadModel job, so
        /// changing its contents and then calling LoadModel reloads with new parameters.
        /// </summary>
        protected AStoreManagedArgs _currentArgument;

        private string _pageTitle;
        #endregion

        #region Properties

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
            get { return _lineMapNavation; }
            set
            {
                _lineMapNavation = value;
                OnPropertyChanged("LineMapNavigation");
            }
        }

        public bool IsEnableLineMapLeft
        {
            get { return _isEnableLineMapPrev; }
            set
            {
                _isEnableLineMapPrev = value;
                OnPropertyChanged("IsEnableLineMapLeft");
            }
        }

        public bool IsEnableLineMapRight
        {
            get { return _isEnableLineMapNext; }
            set
            {
                _isEnableLineMapNext = value;
                OnPropertyChanged("IsEnableLineMapRight");
            }
        }
        /// <summary>
        /// Read-only: fixed by the constructor argument.
        /// </summary>
        public string PageTitle
        {
            get { return _pageTitle; }
        }
        #endregion

        protected PageViewModelBase(string pageTitle)
        {
            _pageTitle = pageTitle;
        }

        private void GotoLineMapHistory(object param)
        {
            // The three specific item types are tested before the general AStoreLineMapItem, so an
            // item matching one of them navigates with its stored arguments; an item matching only
            // the general type navigates by page name alone.
            if (param is AStoreSubCategoryListLineMapItem)
            {
                var subCategoryListLineMapItem = param as AStoreSubCategoryListLineMapItem;
                Navigate(subCategoryListLineMapItem.PageViewName, subCategoryListLineMapItem.SubCategoryArgs);
            }
            else if (param is AStoreCategoryListLineMapItem)
            {
                var categoryListLineMapItem = param as AStoreCategoryListLineMapItem;
                Navigate(categoryListLineMapItem.PageViewName, categoryListLineMapItem.CategoryArgs);
            }
            else if (param is AStoreSearchResultListLineMapItem)
            {
                var searchResultLineMapItem = param as AStoreSearchResultListLineMapItem;
                Navigate(searchResultLineMapItem.PageViewName, searchResultLineMapItem.SearchResultArgs);
            }
            else if (param is AStoreLineMapItem)
            {

                // On the report-an-issue popup, a PurchaseHistoryDetail item navigates back
                // instead of opening that page by name.
                if (GetType().Equals((typeof(ReportAnIssueViewModel)))
                    && (param as AStoreLineMapItem).PageViewName.Equals(PageName.PurchaseHistoryDetail))
                {
                    GotoLineMapPrev();
                    return;
                }
                Navigate((param as AStoreLineMapItem).PageViewName);
            }
            else
            {
                // A null or unrecognised parameter falls through to the home page.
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

        public override void Activate()
        {
            base.Activate();
            // Loading starts only when IsLoading is true at activation.
            if (IsLoading)
            {
                LoadModel();
            }
        }

        public virtual void LoadModel()
        {
            // If current viewmodel has not called activate yet, yell a warning
            if (_canActivate) AStoreLogger.Warning(string.Format("[PageViewModelBase] {0} is not activated!!", this.ToString()));

            // These two page types return here without dispatching a job, so for them this call
            // does at most the warning.
            if (this is StoreMainViewModel || this is ProfileModifyViewModel)
            {
                return;
            }

            DoJob(AStoreManagerJob.LoadModel, _currentArgument);
        }
    }
}
