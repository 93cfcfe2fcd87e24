/*
 * Lets the image viewer's main view be dragged out as a file. IsDraggable records a Grid source,
 * and IsDragArea starts the drag only once the pointer leaves that grid. GetDataObject packs the
 * shown file into the drag payload, and FinishDrag clears the recorded grid. _dragElement is the
 * state these calls share, so IsDraggable must run before IsDragArea for a drag to begin.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Media;
using CalleVex.Common.Util;

namespace CalleVex.Widget.ImageViewer
{
    /// <summary>
    /// Drag source advisor for the image viewer's main view.
    /// </summary>
    public class MainViewDragSourceAdvisor : DragSourceAdvisorBase
    {
        /// <summary>
        /// The Grid being dragged, set by IsDraggable and cleared by FinishDrag; while it is null,
        /// IsDragArea reports false.
        /// </summary>
        Grid _dragElement;
        public MainViewDragSourceAdvisor()
        {
            SupportedFormat = "ImageViewer";
        }

        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
            _dragElement = null;
        }

        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            if(source is Grid)
            {
                _dragElement = source as Grid;
                return true;
            }

            // Other sources are allowed when the dragged element is a ContentControl, but
            // _dragElement is not set for them here.
            return (dragElt is ContentControl);
        }

        public override bool IsDragArea(Point dragStartPoint, Point currentMousePoint)
        {
            if (_dragElement == null)
            {
                return false;
            }

            Window win = Application.Current.MainWindow;

            // The mouse point is treated as main-window coordinates and moved into the grid's
            // space; for a grid 300 wide, X = -5 or X = 310 counts as outside.
            Point point = win.TranslatePoint(currentMousePoint, _dragElement);
            if (point.X < 0 || point.X > _dragElement.ActualWidth
                || point.Y < 0 || point.Y > _dragElement.ActualHeight)
            {
                return true;
            }
            return false;
        }

        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            if (uiElement is Grid)
            {
                // The file to drag is taken from the path text shown in this named TextBlock;
                // without the TextBlock, no data object is built.
                TextBlock uiOpenedFilePath = VisualTreeSearch.GetDescendantByName(uiElement,"ui_tbOpenedFilePath") as TextBlock;
                if (uiOpenedFilePath == null)
                {
                    return null;
                }
                string openedFilePath = uiOpenedFilePath.Text;
                ObservableCollection<IFileSystemObject_> openedFiles = new ObservableCollection<IFileSystemObject_>();
                // If no file object comes back for the path, the payload is an empty collection
                // rather than null.
                IFileSystemObject_ openedFile =  FileService_.GetFileSystemObject(null, openedFilePath);
                if (openedFile != null)
                {
                    openedFiles.Add(openedFile);
                }
                draggedData.Data = openedFiles;
                Border uiBorder = VisualTreeSearch.GetDescendantByName(uiElement, "ui_bdrMainDrag") as Border;
                if (uiBorder != null)
                {
                    draggedData.Element = uiBorder;
                }
                draggedData.FileType = DragFileType.imageviewer;
            }
            
            DataObject dataObject = new DataObject();
            dataObject.SetData(SupportedFormat, draggedData);

            if (draggedData == null)
            {
                CalleVex.Common.Util.OBRARENLogger.Log("[ListDragSourceAdvisor] GetDataObject : if (draggedData == null)");
                return dataObject;
            }

            // Cleared before OR-ing so the flags describe only the items in this payload.
            draggedData.EMediaType = 0;

            IList draggedList = draggedData.Data as IList;
            if (draggedList == null)
            {
                CalleVex.Common.Util.OBRARENLogger.Log("[ListDragSourceAdvisor] GetDataObject : if (draggedList == null)");
                return dataObject;
            }

            foreach (IFileSystemObject_ media in draggedList)
            {
                if (media == null)
                {
                    CalleVex.Common.Util.OBRARENLogger.Log("[ListDragSourceAdvisor] GetDataObject : if (item == null)");
                    continue;
                }

                // Each non-null item's media type is OR-ed in, so two items of types A and B give
                // A | B.
                draggedData.EMediaType = (int)draggedData.EMediaType | (int)FileFormat.Instance.RetrieveFileMediaType(media.FullPath);
            }

            return dataObject;
        }
     }
}
