/*
 * Base class for full-page view models. It holds the page title, the argument sent with load
 * requests, the category ID, the history flag and the line-map navigation state the view binds to.
 * LoadModel sends a LoadModel job carrying _currentArgument through DoJob, except for three page
 * types that return early. Activate runs the base activation and then loads while IsLoading is
 * still set. Derived pages assign _currentArgument, in their constructor or just before calling
 * base.LoadModel, so the job carries their request.
 */
using System.Collections.Generic;
using System.Windows;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Interfaces;
using Kies.Plugin.AStore.Controllers.Utils;


namespace Kies.Plugin.AStore.ViewModels
{
    public abstract partial class PageViewModelBase : ManagedViewModelBase, IAStoreModelLoadable
    {
        private bool _isEnableLineMapPrev;
        private bool _isEnableLineMapNext;
        private string _pageTitle;

        private List<AStoreLineMapItem> _lineMapNavation;

        /// <summary>
        /// The argument sent with each LoadModel job. StampEventViewModel, for example, replaces it
        /// just before calling base.LoadModel.
        /// </summary>
        protected AStoreManagedArgs _currentArgument;
        private bool _isEnableHistory = true;

        private string _categoryID = string.Empty;

        public List<AStoreLineMapItem> LineMapNavigation
        {
            get
            {
                return _lineMapNavation;
            }
            set
            {
                _lineMapNavation = value;
                this.OnPropertyChanged("LineMapNavigation");
            }
        }
        public bool IsEnableLineMapLeft
        {
            get
            {
                return _isEnableLineMapPrev;
            }
            set
            {
                _isEnableLineMapPrev = value;
                this.OnPropertyChanged("IsEnableLineMapLeft");
            }
        }

        public bool IsEnableLineMapRight
        {
            get
            {
                return _isEnableLineMapNext;
            }
            set
            {
                _isEnableLineMapNext = value;
                this.OnPropertyChanged("IsEnableLineMapRight");
            }
        }

        /// <summary>
        /// IsEnableHistory and CategoryID raise no change notification, so a bound view does not
        /// see later changes.
        /// </summary>
        public bool IsEnableHistory
        {
            get
            {
                return _isEnableHistory;
            }
            set
            {
                _isEnableHistory = value;
            }
        }

        public string CategoryID
        {
            get
            {
                return _categoryID;
            }
            set
            {
                _categoryID = value;
            }
        }

        /// <summary>
        /// Read-only; fixed by the constructor.
        /// </summary>
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
        }

        protected PageViewModelBase(string pageTitle)
        {
            _pageTitle = pageTitle;
        }

        public virtual void LoadModel()
        {
            // Only logs a warning when _canActivate is true; the load continues either way.
            if (this._canActivate)
            {
                AStoreLogger.Warning(string.Format("[PageViewModelBase] {0} is not activated!!", this.ToString()));
            }
         
            // These three page types return here without sending a job.
            if ((this as StoreMainViewModel != null) || (this as ProfileModifyViewModel != null) || (this as QnaListViewModel != null))
            {
                return;
            }
            DoJob(AStoreManagerJob.LoadModel, this._currentArgument);
        }

        public override void Activate()
        {
            base.Activate();

            // The load starts after the base activation and only while IsLoading is true.
            if (this.IsLoading)
            {
                this.LoadModel();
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

    }
}
