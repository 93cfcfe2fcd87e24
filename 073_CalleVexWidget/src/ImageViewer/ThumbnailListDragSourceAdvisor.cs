/*
 * Supplies the drag data when thumbnails are dragged out of a list box. It decides which elements
 * may start a drag, gathers the selected rows as file system objects, and packs them into a
 * DataObject under the "ImageViewer" format. Once packed, the same DraggedData is tagged with the
 * combined media type of all gathered files.
 */
namespace CalleVex.Widget.ImageViewer
{
    using Common.Interfaces.FileService;
    using Media;
    using CalleVex.Common.Util;
    using CalleVex.Services.FileServiceImpl;
    using CalleVex.UI.Common;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;

    public class ThumbnailListDragSourceAdvisor : DragSourceAdvisorBase
    {
        #region Constructor

        public ThumbnailListDragSourceAdvisor()
        {
            // GetDataObject stores the DraggedData under this format name, so a drop target has to
            // ask for this same string.
            this.SupportedFormat = "ImageViewer";
        }

        #endregion

        #region Override DragSourceAdvisorBase

        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
            // nothing to do
        }

        /// <summary>
        /// A drag may start from a list item itself or from any content control being dragged;
        /// every other pair is refused.
        /// </summary>
        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            if (source is ListBoxItem)
            {
                return true;
            }
            else if (dragElt is ContentControl)
            {
                return true;
            }

            return false;
        }

        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            // Dragging the whole list takes every selected row. Each row must be a CustomDataRow,
            // since its FilePath is read without a type check.
            if (uiElement is ListBox)
            {
                var draggedList = new ObservableCollection<IFileSystemObject_>();
                foreach (var item in ((ListBox)uiElement).SelectedItems)
                {
                    draggedList.Add(FileService_.GetFileSystemObject(null, (item as CustomDataRow).FilePath));
                }
                draggedData.Data = draggedList;
            }
            else if (uiElement is ListBoxItem)
            {
                // get the ListBox
                var thevisual = VisualTreeSearch.FindByParentType(uiElement, typeof(ListBox));
                // The nearest ListBox ancestor supplies the selection, so dragging one item
                // carries all selected items, not just that one. In this branch, paths that yield
                // no object are dropped, and the drag is marked as a directory type.
                var thelistBox = (ListBox)thevisual;
                var draggedList = new ObservableCollection<IFileSystemObject_>();
                foreach (var item in thelistBox.SelectedItems)
                {
                    var fileSystemObject = FileService_.GetFileSystemObject(null, (item as CustomDataRow).FilePath);
                    if (fileSystemObject != null)
                    {
                        draggedList.Add(fileSystemObject);
                    }
                }
                draggedData.Data = draggedList;
                draggedData.FileType = DragFileType.Dir;
            }

            var dataObject = new DataObject();
            dataObject.SetData(this.SupportedFormat, draggedData);

            #region 設定類別

            if (draggedData == null)
            {
                OBRARENLogger.Log("[ListDragSourceAdvisor] GetDataObject : if (draggedData == null)");
                return dataObject;
            }

            // The media type is rebuilt from zero and each file's type is ORed in, so two files
            // giving 1 and 4 produce 5. Null entries are logged and skipped.
            draggedData.EMediaType = 0;

            var list = draggedData.Data as System.Collections.IList;
            if (list == null)
            {
                OBRARENLogger.Log("[ListDragSourceAdvisor] GetDataObject : if (draggedList == null)");
                return dataObject;
            }

            foreach (IFileSystemObject_ item in list)
            {
                if (item == null)
                {
                    OBRARENLogger.Log("[ListDragSourceAdvisor] GetDataObject : if (item == null)");
                    continue;
                }
                else
                {
                    draggedData.EMediaType = draggedData.EMediaType | (int)FileFormat.Instance.RetrieveFileMediaType(item.FullPath);
                }
            }

            return dataObject;

            #endregion
        }

        #endregion
    }
}
