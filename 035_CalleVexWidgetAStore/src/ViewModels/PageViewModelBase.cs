/*
 * Serves as the common base for page view models. It gives them four navigation commands (home,
 * line-map history, back and forward), each created on first read and enabled only while
 * CanInteraction allows it. It also holds the line-map list and the left and right enable flags
 * that the view binds to. Activate reruns LoadModel whenever IsLoading is set. The base LoadModel
 * posts a LoadModel job carrying _currentArgument, so a subclass must set that field before
 * activation or override LoadModel, as the profile page does.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Interfaces;
using CalleVex.UI.Common;

namespace CalleVex.Widget.AStore.ViewModels
{
    public abstract class PageViewModelBase : ManagedViewModelBase, IAStoreModelLoadable
    {
        private List<AStoreLineMapItem> _lineMapNavation;
        private bool _isEnableLineMapPrev;
        private bool _isEnableLineMapNext;
        /// <summary>
        /// Argument handed to the LoadModel job; subclasses assign it in their constructors.
        /// </summary>
        protected AStoreManagedArgs _currentArgument;

        private ICommand gotoHomeCommand;
        public ICommand GotoHomeCommand
        {
            get
            {
                // Built once and cached, so every binding reads the same command instance, and its
                // CanExecute always defers to CanInteraction.
                if (gotoHomeCommand == null)
                    gotoHomeCommand = new RelayCommand((param) => GotoHome(param), (param) => CanInteraction());
                return gotoHomeCommand;
            }
        }

        private ICommand gotoLineMapHistoryCommand;
        public ICommand GotoLineMapHistoryCommand
        {
            get
            {
                if (gotoLineMapHistoryCommand == null)
                    gotoLineMapHistoryCommand = new RelayCommand((param) => GotoLineMapHistory(param), (param) => CanInteraction());
                return gotoLineMapHistoryCommand;
            }
        }

        private ICommand gotoLineMapPrevCommand;
        public ICommand GotoLineMapPrevCommand
        {
            get
            {
                if (gotoLineMapPrevCommand == null)
                    gotoLineMapPrevCommand = new RelayCommand((param) => GotoLineMapPrev(), (param) => CanInteraction());
                return gotoLineMapPrevCommand;
            }
        }

        private ICommand gotoLineMapNextCommand;
        public ICommand GotoLineMapNextCommand
        {
            get
            {
                if (gotoLineMapNextCommand == null)
                    gotoLineMapNextCommand = new RelayCommand((param) => GotoLineMapNext(), (param) => CanInteraction());
                return gotoLineMapNextCommand;
            }
        }

        private string _categoryID = string.Empty;
        public string CategoryID
        {
            get { return _categoryID; }
            // Unlike the line-map properties, this setter raises no change notification, so a
            // binding will not see later assignments.
            set
            {
                _categoryID = value;
            }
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
        /// <summary>
        /// Backed by _isEnableLineMapPrev; the notified name must match this property name, not the
        /// field name, for bindings to refresh.
        /// </summary>
        public bool IsEnableLineMapLeft 
        {
            get { return _isEnableLineMapPrev; }
            set
            {
                _isEnableLineMapPrev = value;
                OnPropertyChanged("IsEnableLineMapLeft");
            }
        }
        /// <summary>
        /// Backed by _isEnableLineMapNext, and raises change notification under the property name
        /// for the same reason.
        /// </summary>
        public bool IsEnableLineMapRight 
        {
            get { return _isEnableLineMapNext; }
            set
            {
                _isEnableLineMapNext = value;
                OnPropertyChanged("IsEnableLineMapRight");
            }
        }

        protected PageViewModelBase()
        {
        }

        public override void Activate()
        {
            // The base activation runs first, so the IsLoading check sees the state as it stands
            // after it.
            base.Activate();
            if (IsLoading) // HACK LoadModel을 구현한 페이지뷰 모델들의 ViewModel에 대해 shallow copy가 이루어지므로(arg를 사용할 수 있도록 하기 위해 필요), 페이지 전환이 후 데이터가 초기화 되지 않는다. 해당 현상을 방지하기위해 loading은 매 페이지 전환시에 수행되도록 한다.
                LoadModel();
        }

        private void GotoHome(object param)
        {
            Manager.NavigateHome();
        }
        /// <summary>
        /// Branches run from the most specific item type down, so each item navigates with the
        /// arguments its type carries. If those types derive from AStoreLineMapItem, moving that
        /// general branch up would catch them first and drop their arguments. A null or
        /// unrecognised param falls through to home.
        /// </summary>
        private void GotoLineMapHistory(object param)
        {
            if (param is AStoreSubCategoryListLineMapItem)
            {
                AStoreSubCategoryListLineMapItem item = param as AStoreSubCategoryListLineMapItem;
                Navigate(item.PageViewName, item.SubCategoryArgs);
            }
            else if (param is AStoreCategoryListLineMapItem)
            {
                AStoreCategoryListLineMapItem item = param as AStoreCategoryListLineMapItem;
                Navigate(item.PageViewName, item.CategoryArgs);
            }
            else if (param is AStoreSearchResultListLineMapItem)
            {
                AStoreSearchResultListLineMapItem item = param as AStoreSearchResultListLineMapItem;
                Navigate(item.PageViewName, item.SearchResultArgs);
            }
            else if (param is AStoreLineMapItem)
            {
                // From the report page, a history item pointing at PurchaseHistoryDetail steps
                // back through history instead of navigating to that page by name.
                if (this.GetType().Equals(typeof(ReportAnIssueViewModel)) && (param as AStoreLineMapItem).PageViewName.Equals(PageName.PurchaseHistoryDetail))
                    GotoLineMapPrev();
                else
                    Navigate((param as AStoreLineMapItem).PageViewName);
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
        public virtual void LoadModel()
        {
            // A true _canActivate only logs a warning; the job is still posted either way.
            if (_canActivate)
            {
                AStoreLogger.Warning(String.Format("[PageViewModelBase] {0} is not activated!!", ToString()));
            }
            DoJob(AStoreManagerJob.LoadModel, _currentArgument);
        }
    }
}
