/*
 * Extends the list drag source for views built from MultiDragListViewItem rows. A drag may start
 * from a thumbnail or content presenter inside such a row, and it is refused while an
 * EditableTextBlock under the pointer is being edited. It records a coarse DragFileType, taken
 * from the first selected item whose masked media type is audio, video or photo. After setting
 * FileType it hands off to the base GetDataObject, which sets Data again and computes EMediaType.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Util;

namespace CalleVex.UI.Common
{
    public class MultiListDragSourceAdvisor : ListDragSourceAdvisor 
    {

        /// <summary>
        /// Inside a MultiDragListViewItem, a hit within a ThumbIconCtrl or directly on a
        /// ContentPresenter starts a drag, and any other hit follows the row's own IsDragable flag.
        /// Outside such rows only a ContentControl hit qualifies; the base class's container checks
        /// are not consulted.
        /// </summary>
        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            bool isDragable = false;
            if (source is MultiDragListViewItem)
            {
                MultiDragListViewItem item = source as MultiDragListViewItem;
                ThumbIconCtrl control = VisualTreeSearch.FindParentControlOfType(dragElt, typeof(ThumbIconCtrl)) as ThumbIconCtrl;
                if (control != null)
                    return true;
                else if (dragElt is System.Windows.Controls.ContentPresenter)
                    return true;

                return item.IsDragable;
            }
            else if (dragElt is ContentControl)
                return true;

            return isDragable;
        }

        /// <summary>
        /// Both the original hit element and the routed source are walked up separately, and a drag
        /// is refused if either lies inside an EditableTextBlock that is in edit mode. Pressing
        /// inside an open edit box therefore does not start a drag.
        /// </summary>
        public override bool CanDraggable(MouseButtonEventArgs e)
        {
            bool isDragable = true;
            EditableTextBlock control = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(EditableTextBlock)) as EditableTextBlock;

            if (control != null)
            {
                if (control.IsInEditMode)
                    isDragable = false;
            }

            EditableTextBlock control2 = VisualTreeSearch.FindParentControlOfType(e.Source, typeof(EditableTextBlock)) as EditableTextBlock;

            if (control2 != null)
            {
                if (control2.IsInEditMode)
                    isDragable = false;
            }
            return isDragable;
        }

        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            if (uiElement is ListViewItem)
            {
                ListView parent = VisualTreeSearch.FindByParentType(uiElement, typeof(ListView)) as ListView;
                // The scan stops at the first selected item that maps to audio, video or photo.
                // For example, a selection of [document, video, audio] yields Video. Selected
                // items with no matching type leave FileType as it was.
                draggedData.Data = parent.SelectedItems; //다중 선택 리스트 생성
                foreach (var item in parent.SelectedItems)
                {
                    bool isEnd = GetDragType(item as IFileSystemObject_, ref draggedData);
                    if (isEnd) break;
                }
            }
            else if (uiElement is TreeView)
            {
                // Data holds the bare item only briefly; the base call replaces it with a
                // one-entry list of the same selection.
                draggedData.Data = (uiElement as TreeView).SelectedItem ; //단일 선택 리스트 생성
                GetDragType(draggedData.Data as IFileSystemObject_, ref draggedData);
            }
            else if (uiElement is TreeViewItem)
            {
                IFileSystemObject_ file = (uiElement as TreeViewItem).DataContext as IFileSystemObject_;
                // A tree row whose DataContext is not a file object leaves FileType unchanged.
                if (file != null)
                    GetDragType(file, ref draggedData);
            }

            // The base class handles these element types again and overwrites Data before
            // packaging; a tree item becomes a one-entry list of its bound item.
            return base.GetDataObject(uiElement, draggedData);
        }

        /// <summary>
        /// The media type is masked with MT_MASK and then matched against the three category cases.
        /// A match sets FileType and returns true so the caller's loop can stop; any other value
        /// leaves FileType untouched and returns false.
        /// </summary>
        private bool GetDragType(IFileSystemObject_ file, ref DraggedData draggedData)
        {
            bool isEnd = false;
            switch ((EMediaType)file.FileMediaType & EMediaType.MT_MASK)
            {
                case EMediaType.MT_AUDIO:
                    draggedData.FileType = DragFileType.Music;
                    isEnd = true;
                    break;
                case EMediaType.MT_VIDEO:
                    draggedData.FileType = DragFileType.Video;
                    isEnd = true;
                    break;
                case EMediaType.MT_PHOTO:
                    draggedData.FileType = DragFileType.Image;
                    isEnd = true;
                    break;
            }
            return isEnd;
        }

    }
}
