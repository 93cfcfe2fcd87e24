/*
 * Code-behind for the timetable view that turns the grid control's drag events into view-model
 * input. After a drag-move or drag-copy, the handlers pull the data items out of the dragged
 * elements, wrap them in DragItems or CopyItems and assign them to the TimetableWorkSpaceViewModel
 * held in the grid's DataContext. The context-menu handler switches menu entries between the
 * empty-slot set and the existing-subject set.
 */
namespace CalleVex.Widget.Timetable.View
{
    using CalleVex.Common.Resources;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.Widget.Timetable.Helper;
    using CalleVex.Widget.Timetable.Popup;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using CalleVex.Widget.Timetable.Controls;
    using CalleVex.UI.Events;
    using CalleVex.Widget.Timetable.ViewModel;

    /// <summary>
    /// PCView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PCView : UserControl
    {
        public PCView()
        {
            InitializeComponent();
            // The handlers are attached after InitializeComponent because timeTable is created by
            // the markup.
            this.timeTable.ItemDragMoved += this.timeTable_ItemDragMoved;
            this.timeTable.ItemDragCopied += this.timeTable_ItemDragCopied;
        }

        /// <summary>
        /// 드레그 앤 드롭 복사 완료시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void timeTable_ItemDragCopied(object sender, RoutedEventArgs e)
        {
            // Without a recorded drag source there is nothing to copy, so the event is ignored.
            if (this.timeTable.DragCopySourceItem == null) return;

            // Any exception is swallowed, including one from a grid DataContext that is not the
            // workspace view model, so a failed drop leaves the view model unchanged.
            try
            {
                // The source element's Content carries the data item. Any other type yields null,
                // and the copy is dropped.
                CalleVex.Common.Data.TimetableItem sourceItem = this.timeTable.DragCopySourceItem.Content as CalleVex.Common.Data.TimetableItem;
                
                if (sourceItem != null && this.timeTable.DragCopyItems.Count > 0)
                {
                    TimetableWorkSpaceViewModel workSpaceViewModel = this.timeTable.DataContext as TimetableWorkSpaceViewModel;
                    // Assigning the property hands the source and its list of copy targets to the
                    // view model. CopyItems keeps the same list instance.
                    workSpaceViewModel.DragCopyItems = new CopyItems(sourceItem, this.timeTable.DragCopyItems);
                }
            }
            catch { }
        }

        /// <summary>
        /// 드레그 앤 드롭 이동시
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void timeTable_ItemDragMoved(object sender, RoutedPropertyChangedEventArgs<TimetableItem> e)
        {
            // Exceptions, including a grid DataContext that is not a TimetableWorkSpaceViewModel,
            // are swallowed, so a failed move leaves the view model untouched.
            try
            {
                TimetableItem OldValueItem = e.OldValue;
                TimetableItem NewValueItem = e.NewValue;

                // OldValue becomes DragItems.MoveItem and NewValue becomes PutDownItem. A move
                // with either side missing is ignored.
                if (OldValueItem == null || NewValueItem == null)
                {
                    return;
                }

                // These elements hold their data items in DataContext, while the copy path reads
                // Content.
                CalleVex.Common.Data.TimetableItem oldValueTimetable = OldValueItem.DataContext as CalleVex.Common.Data.TimetableItem;
                CalleVex.Common.Data.TimetableItem newValueTimetable = NewValueItem.DataContext as CalleVex.Common.Data.TimetableItem;
                
                if (oldValueTimetable == null || newValueTimetable == null)
                {
                    return;
                }

                TimetableWorkSpaceViewModel workSpaceViewModel = this.timeTable.DataContext as TimetableWorkSpaceViewModel;
                workSpaceViewModel.DragMoveItems = new DragItems(oldValueTimetable, newValueTimetable);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 아이템 우클릭시 이벤트 핸들러
        /// 과목이 없으면 과목추가만 활성시키고 나머지 버튼은 비활성됨.
        /// 과목이 있으면 자르기,복사,삭제 모두 가능하고 과목추가만 비활성됨.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timetable_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The data item comes from the element under the pointer. If it is not a timetable
            // item, the menu entries keep whatever visibility they had the last time.
            CalleVex.Common.Data.TimetableItem item = (e.OriginalSource as FrameworkElement).DataContext as CalleVex.Common.Data.TimetableItem;

            if (item != null)
            {
                // A UniqueID of zero or below marks an empty slot, so only insert is offered. A
                // positive ID shows edit, cut, copy and delete, together with the delete
                // separator.
                if (item.UniqueID <= 0)
                {
                    this.ui_miInsertNewSubject.Visibility = Visibility.Visible;
                    this.ui_miEditSubject.Visibility = Visibility.Collapsed;
                    this.ui_miCut.Visibility = Visibility.Collapsed;
                    this.ui_miCopy.Visibility = Visibility.Collapsed;
                    this.ui_sprDelete.Visibility = Visibility.Collapsed;
                    this.ui_miDelete.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.ui_miInsertNewSubject.Visibility = Visibility.Collapsed;
                    this.ui_miEditSubject.Visibility = Visibility.Visible;
                    this.ui_miCut.Visibility = Visibility.Visible;
                    this.ui_miCopy.Visibility = Visibility.Visible;
                    this.ui_sprDelete.Visibility = Visibility.Visible;
                    this.ui_miDelete.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
