/*
 * Code-behind for the device timetable view. It turns drag-move and drag-copy events from the
 * timeTable control into DragItems and CopyItems on the TimetableWorkSpaceViewModel found in the
 * control's DataContext. It also switches the context-menu entries according to the clicked item's
 * UniqueID.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.Widget.Timetable.Helper;
using CalleVex.Common.Data;

namespace CalleVex.Widget.Timetable.View
{
    /// <summary>
    /// DeviceView.xaml の相互作用ロジック
    /// </summary>
    public partial class DeviceView : UserControl
    {
        public DeviceView()
        {
            InitializeComponent();
            this.timeTable.ItemDragMoved += this.timeTable_ItemDragMoved;
            this.timeTable.ItemDragCopied += this.timeTable_ItemDragCopied;
        }

        /// <summary>
        /// The source item is read from Content, not from DataContext as in the move handler. A
        /// copy is recorded only when DragCopyItems has at least one entry. Any exception,
        /// including a DataContext that is not the expected view model, is swallowed.
        /// </summary>
        private void timeTable_ItemDragCopied(object sender, RoutedEventArgs e)
        {
            if (this.timeTable.DragCopySourceItem == null)
            {
                return;
            }
            try
            {
                var tag = this.timeTable.DragCopySourceItem.Content as TimetableItem;
                if (tag != null && this.timeTable.DragCopyItems.Count > 0)
                {
                    var vm = this.timeTable.DataContext as ViewModel.TimetableWorkSpaceViewModel;
                    vm.DragCopyItems = new ViewModel.CopyItems(tag, this.timeTable.DragCopyItems);
                }
            }
            catch
            {
            }
        }

        private void timeTable_ItemDragMoved(object sender, RoutedPropertyChangedEventArgs<Controls.TimetableItem> e)
        {
            try
            {
                var oldItem = e.OldValue;
                var newItem = e.NewValue;
                // Both controls must exist and carry a TimetableItem as DataContext before the
                // pair is passed to the view model as DragMoveItems; any failure is ignored.
                if (oldItem == null || newItem == null)
                {
                    return;
                }
                var oldTag = oldItem.DataContext as TimetableItem;
                var newTag = newItem.DataContext as TimetableItem;
                if (oldTag == null || newTag == null)
                {
                    return;
                }
                var vm = this.timeTable.DataContext as ViewModel.TimetableWorkSpaceViewModel;
                vm.DragMoveItems = new ViewModel.DragItems(oldTag, newTag);
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// コンテキストメニュー表示時の動作.
        /// </summary>
        private void Timetable_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Uses the DataContext of the element actually clicked. If that is not a
            // TimetableItem, the menu opens with the visibility it had last time.
            var tag = ((FrameworkElement)e.OriginalSource).DataContext as TimetableItem;
            if (tag == null)
            {
                return;
            }
            // A UniqueID of zero or below shows only the insert entry. A positive UniqueID hides
            // insert and shows edit, cut, copy, the delete separator and delete.
            if (tag.UniqueID <= 0)
            {
                this.ui_miInsertNewSubject.Visibility = System.Windows.Visibility.Visible;
                this.ui_miEditSubject.Visibility = System.Windows.Visibility.Collapsed;
                this.ui_miCut.Visibility = System.Windows.Visibility.Collapsed;
                this.ui_miCopy.Visibility = System.Windows.Visibility.Collapsed;
                this.ui_sprDelete.Visibility = System.Windows.Visibility.Collapsed;
                this.ui_miDelete.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }
            this.ui_miInsertNewSubject.Visibility = System.Windows.Visibility.Collapsed;
            this.ui_miEditSubject.Visibility = System.Windows.Visibility.Visible;
            this.ui_miCut.Visibility = System.Windows.Visibility.Visible;
            this.ui_miCopy.Visibility = System.Windows.Visibility.Visible;
            this.ui_sprDelete.Visibility = System.Windows.Visibility.Visible;
            this.ui_miDelete.Visibility = System.Windows.Visibility.Visible;
        }

    }
}
