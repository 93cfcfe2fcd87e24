/*
 * View model for a single calendar item plus a list of workspace view models shown for it. The
 * constructor falls back to a new empty CalendarItem when none is given and names itself after the
 * item's view type. The Workspaces collection is created on first access and watches its own
 * changes. Each added workspace gets its RequestClose event hooked, and removed ones are unhooked.
 * A close request disposes the workspace and removes it from the list. Adding through AddItemVM or
 * CreateWorkSpaces also makes the new entry current in the collection's default view, so bound
 * lists select it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Data;
using CalleVex.Common.Data;
using CalleVex.UI.Common;
using System.ComponentModel;

namespace CalleVex.Widget.Calendar.ViewModel
{
    /// <summary>
    /// CalendarItemsViewModel クラス
    /// 2012/07/24 syncStart
    /// ItemのViewModelクラス
    /// </summary>
    public class CalendarItemsViewModel : ViewModelBase
    {
        private ObservableCollection<WorkspaceViewModel> _workspaces;

        public bool isCanceled;

        private CalendarItem _item;
        private CalendarItems _calendarItems;
        private CalendarWorkSpaceViewModel _calendarWorkSpaceViewModel;

        /// <summary>
        /// ItemのViewModelのコンストラクタ。CalendarItems　と　Viewモデル　をパラメータとする。
        /// <param name="item">CalendarItem</param>
        /// <param name="workspaceViewModel">CalendarWorkSpaceViewModel</param>
        /// $return CalendarItemsViewModel
        /// </summary>
        public CalendarItemsViewModel(CalendarItem item, CalendarWorkSpaceViewModel workspaceViewModel)
        {
            this._calendarWorkSpaceViewModel = workspaceViewModel;
            this._calendarItems = workspaceViewModel.CurrentCalendarItems;

            // A null item is replaced by a fresh CalendarItem, so _item is never null after this
            // constructor.
            if (item != null)
            {
                this._item = item;
            }
            else
            {
                this._item = new CalendarItem();
            }
            // DisplayName is the enum name of the item's CalendarItemViewType.
            this.DisplayName = this._item.CalendarItemViewType.ToString(); ;
        }

        /// <summary>
        /// ItemのViewModelのコンストラクタ。
        /// $return CalendarItemsViewModel
        /// </summary>
        public CalendarItemsViewModel()
        {
        }

        /// <summary>
        /// ItemのViewModelを追加する
        /// <param name="itemVM">CalendarEventViewModel</param>
        /// $return nothing
        /// </summary>
        public void AddItemVM(CalendarEventViewModel itemVM)
        {
            // Adding through the Workspaces property, rather than the field, ensures the
            // collection exists and that OnWorkspacesChanged hooks the item's RequestClose.
            this.Workspaces.Add(itemVM);
            // GetDefaultView returns the shared view that bound ItemsControls use, so
            // MoveCurrentTo selects this item in them.
            ICollectionView collectionView = CollectionViewSource.GetDefaultView(this.Workspaces);
            if (collectionView != null)
            {
                collectionView.MoveCurrentTo(itemVM);
            }
        }

        /// <summary>
        /// Workspaceプロパティ
        /// <param name="none">none</param>
        /// $return ObservableCollection{WorkspaceViewModel}
        /// </summary>
        public ObservableCollection<WorkspaceViewModel> Workspaces
        {
            get
            {
                // The collection is created lazily on first read, and the change handler is
                // attached once, at creation.
                if (this._workspaces == null)
                {
                    this._workspaces = new ObservableCollection<WorkspaceViewModel>();
                    this._workspaces.CollectionChanged += OnWorkspacesChanged;
                }

                return this._workspaces;
            }
        }

        /// <summary>
        /// テストプロパティ
        /// <param name="none">none</param>
        /// $return CalendarEventViewModel
        /// </summary>
        public CalendarEventViewModel testVM
        {
            get
            {
                // This reads the field directly, so it never creates the collection. It returns
                // null when the list is absent or empty, or when the first entry is not a
                // CalendarEventViewModel.
                if (this._workspaces != null && this._workspaces.Count > 0)
                {
                    return this._workspaces[0] as CalendarEventViewModel;
                }
                else
                {
                    return null;
                }
            }
            set
            {
            }
        }

        #region Private Helpers

        /// <summary>
        /// ワークスペースが変わったときのメソッド
        /// <param name="sender">sender</param>
        /// <param name="e">current object</param>
        /// $return nothing
        /// </summary>
        private void OnWorkspacesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Add and Remove fill one list each and Replace fills both. A Reset, as raised by
            // Clear, carries neither, so no handler changes for it.
            if (e.NewItems != null && e.NewItems.Count != 0)
            {
                foreach (WorkspaceViewModel workspace in e.NewItems)
                {
                    workspace.RequestClose += this.OnWorkspaceRequestClose;
                }
            }

            if (e.OldItems != null && e.OldItems.Count != 0)
            {
                foreach (WorkspaceViewModel workspace in e.OldItems)
                {
                    workspace.RequestClose -= this.OnWorkspaceRequestClose;
                }
            }
        }

        /// <summary>
        /// ワークスペースがもうリクエストしなくなったときのメソッド
        /// <param name="sender">sender</param>
        /// <param name="e">current object</param>
        /// $return nothing
        /// </summary>
        private void OnWorkspaceRequestClose(object sender, EventArgs e)
        {
            // The sender is the workspace that raised RequestClose. Removing it raises
            // CollectionChanged, and OnWorkspacesChanged then unhooks this handler from it.
            WorkspaceViewModel workspace = sender as WorkspaceViewModel;
            workspace.Dispose();
            this.Workspaces.Remove(workspace);
        }

        /// <summary>
        /// ViewModelを作成する
        /// $return nothing
        /// </summary>
        private void CreateWorkSpaces()
        {
            // Wraps this item in an event view model, adds it through Workspaces so its
            // RequestClose is hooked, and makes it the current entry.
            CalendarEventViewModel evM = new CalendarEventViewModel(this._item, this._calendarWorkSpaceViewModel);
            this.Workspaces.Add(evM);
            SetActiveWorkspace(evM);
        }

        /// <summary>
        /// Workspaceに対してカレント情報を選択する
        /// <param name="workspace">Workspace</param>
        /// $return nothing
        /// </summary>
        private void SetActiveWorkspace(CalendarEventViewModel workspace)
        {
            // The default view is shared by every binding to Workspaces, so the current item
            // changes for all of them.
            ICollectionView collectionView = CollectionViewSource.GetDefaultView(this.Workspaces);
            if (collectionView != null)
            {
                collectionView.MoveCurrentTo(workspace);
            }
        }

        #endregion Private Helpers
    }
}
