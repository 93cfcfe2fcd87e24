/*
 * Helps plug-ins take part in drag and drop. A mouse-down sets two flags through the Check
 * methods, and a later file or data drag starts only when both are true. Drags started here carry
 * either a file drop list tagged as PC with an optional thumbnail, or the selected items stored
 * under the IList type. On the drop side, drag-over handlers set the allowed effect from the
 * files' media types or from a caller's check on typed data. Drop handlers then pass the files or
 * the typed data to a callback. GetDropSourceType reads the tag back, or falls back to the device
 * clipboard key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;

namespace Kies.MainFrame
{
    /// <summary>
    /// The host's drag and drop help for plug-ins (IDragDropHelper). A drag starts only when the
    /// mouse went down on a list item that is selected (the two Check calls of the mouse-down); a
    /// drag that a plug-in starts carries files as a file drop list marked as coming from the PC
    /// library (DragFromFormat), so a drop can tell it from files of the Explorer or a device.
    /// </summary>
    public class KiesDragDropHelper : IDragDropHelper
    {
        /// <summary>
        /// Holds a DragFromType value set on every file data object created here.
        /// </summary>
        public const string DragFromFormat = "Kies.DragFrom";
        /// <summary>
        /// Holds the byte array returned by the thumbnail converter.
        /// </summary>
        public const string ThumbnailFormat = "Kies.Thumbnail";

        /// <summary>
        /// Both flags persist until the next Check call, so the mouse-down must call both before
        /// any drag starts.
        /// </summary>
        private bool _isOnDraggableControl;
        private bool _isPointInSelectedItems;

        private static T FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            // Visuals climb the visual tree and anything else climbs the logical tree, so elements
            // such as text runs inside a list item still reach it. The start element is returned
            // when it is already a T.
            while (element != null && !(element is T))
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            return element as T;
        }

        /// <summary>
        /// An item of a list or tree can be dragged; a scroll bar or a column header can't.
        /// </summary>
        public void CheckIsOnDraggableControl(FrameworkElement source)
        {
            // A click on a scroll bar inside a list item gives false, because the ScrollBar check
            // wins over the ListBoxItem check.
            _isOnDraggableControl = source != null && FindAncestor<ScrollBar>(source) == null && FindAncestor<GridViewColumnHeader>(source) == null
                && (FindAncestor<ListBoxItem>(source) != null || FindAncestor<TreeViewItem>(source) != null);
        }

        public void CheckPointIsInSelecteItems(FrameworkElement obj, IList selectedItems)
        {
            // The item under the mouse is matched by its DataContext through IList.Contains, so
            // the list must hold the bound data objects.
            _isPointInSelectedItems = obj != null && selectedItems != null && selectedItems.Contains(obj.DataContext);
        }

        private bool CanStartDrag(DragInfo dragInfo)
        {
            if (_isOnDraggableControl && _isPointInSelectedItems)
                return true;
            // A refused drag is also marked as having no effect.
            dragInfo.Effects = DragDropEffects.None;
            return false;
        }

        public DragFromType? GetDropSourceType(DropInfo dropInfo)
        {
            DataObject dataObject = dropInfo.Data as DataObject;
            if (dataObject == null)
            {
                // Data that is not a DataObject is checked as an IDragInfoObject, and null is
                // returned if it is neither.
                IDragInfoObject dragInfoObject = dropInfo.Data as IDragInfoObject;
                return dragInfoObject != null ? dragInfoObject.DragFrom : (DragFromType?)null;
            }
            // The PC tag is checked first because those drags also hold a file drop list. Explorer
            // files carry neither the tag nor the device key, so they come out as Unknown.
            if (dataObject.GetDataPresent(DragFromFormat))
                return (DragFromType)dataObject.GetData(DragFromFormat);
            if (dataObject.GetDataPresent(DeviceMultimediaDataObject.DataObjectKey))
                return DragFromType.Device;
            return DragFromType.Unknown;
        }

        private static IList<string> GetDropFiles(DropInfo dropInfo)
        {
            DataObject dataObject = dropInfo.Data as DataObject;
            // Non-DataObject data or a missing file list gives an empty list, never null.
            if (dataObject == null || !dataObject.ContainsFileDropList())
                return new List<string>();
            return dataObject.GetFileDropList().Cast<string>().ToList();
        }

        public void OnFileDragOver(DropInfo dropInfo, IFileFormatManager formatManager)
        {
            // One recognised file is enough; dropping a.txt with one known media file still allows
            // Copy if .txt is unknown.
            dropInfo.Effects = GetDropFiles(dropInfo).Any(file => formatManager.RetrieveFileMediaType(file) != EMediaType.MT_UNKNOWN)
                ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Only files of the content type (by the category byte of their media type) are taken.
        /// </summary>
        public void OnFileDragOver(DropInfo dropInfo, IFileFormatManager formatManager, EContentsType targetContentsType)
        {
            dropInfo.Effects = GetDropFiles(dropInfo).Any(file => IsOfContentsType(formatManager.RetrieveFileMediaType(file), targetContentsType))
                ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private static bool IsOfContentsType(EMediaType mediaType, EContentsType contentsType)
        {
            // The mask keeps bits 24 to 30 only, so two media types that differ only in their low
            // 24 bits fall into the same category.
            EMediaType category = (EMediaType)((int)mediaType & 0x7F000000);
            switch (contentsType)
            {
                case EContentsType.Music:
                    return category == EMediaType.MT_AUDIO;
                case EContentsType.Video:
                    return category == EMediaType.MT_VIDEO;
                case EContentsType.Photo:
                    return category == EMediaType.MT_PHOTO;
                case EContentsType.Ebook:
                    return category == EMediaType.MT_EBOOK;
                case EContentsType.Podcast:
                    // Podcasts accept both audio and video.
                    return category == EMediaType.MT_AUDIO || category == EMediaType.MT_VIDEO;
                default:
                    // For any other contents type, every recognised media type is accepted.
                    return mediaType != EMediaType.MT_UNKNOWN;
            }
        }

        public void OnFileDrop(DropInfo dropInfo, Action<IEnumerable<string>> fileDropAction)
        {
            IList<string> files = GetDropFiles(dropInfo);
            // The callback is not called when nothing usable was dropped.
            if (files.Count > 0)
                fileDropAction(files);
        }

        private static DataObject CreateFileDataObject<T>(IEnumerable items, Converter<T, string> pathConverter, Converter<T, byte[]> thumbConverter)
        {
            StringCollection files = new StringCollection();
            byte[] thumbnail = null;
            // Items not of type T are skipped, as are items whose path is null or empty. The
            // thumbnail comes from the first kept item whose converter returns non-null.
            foreach (T item in items.OfType<T>())
            {
                string path = pathConverter(item);
                if (string.IsNullOrEmpty(path))
                    continue;
                files.Add(path);
                if (thumbnail == null && thumbConverter != null)
                    thumbnail = thumbConverter(item);
            }
            DataObject dataObject = new DataObject();
            dataObject.SetFileDropList(files);
            // The PC tag is set even when no path survived.
            dataObject.SetData(DragFromFormat, DragFromType.PC);
            if (thumbnail != null)
                dataObject.SetData(ThumbnailFormat, thumbnail);
            return dataObject;
        }

        public void OnStarFileDrag<T>(DragInfo dragInfo, IList selectedItems, Converter<T, string> pathConverter, Converter<T, byte[]> thumbConverter, Action<DataObject> setDataObject)
        {
            if (!CanStartDrag(dragInfo))
                return;
            setDataObject(CreateFileDataObject(selectedItems, pathConverter, thumbConverter));
            dragInfo.Effects = DragDropEffects.Copy;
        }

        /// <summary>
        /// Unlike file drags, this skips the mouse-down checks and always allows Copy.
        /// </summary>
        public void OnStarPlaylistDrag<T>(DragInfo dragInfo, PlaylistProperty playlist, ICollection playlistItems, Converter<T, string> pathConverter, Converter<T, byte[]> thumbConverter, Action<DataObject, PlaylistProperty> setDataObject)
        {
            setDataObject(CreateFileDataObject(playlistItems, pathConverter, thumbConverter), playlist);
            dragInfo.Effects = DragDropEffects.Copy;
        }

        private static bool TryGetData<T>(DropInfo dropInfo, out T data)
        {
            object value = dropInfo.Data;
            DataObject dataObject = value as DataObject;
            if (dataObject != null)
                value = dataObject.GetDataPresent(typeof(T)) ? dataObject.GetData(typeof(T)) : null;
            // The type check also rejects data that is not a DataObject and does not fit T.
            if (value != null && typeof(T).IsAssignableFrom(value.GetType()))
            {
                data = (T)value;
                return true;
            }
            data = default(T);
            return false;
        }

        public void OnDataDragOver<T>(DropInfo dropInfo, Func<T, bool> dataValidationCallback)
        {
            T data;
            // Only ever narrows the effect to None; on success the effect already set is left
            // unchanged.
            if (!TryGetData(dropInfo, out data) || !dataValidationCallback(data))
                dropInfo.Effects = DragDropEffects.None;
        }

        public void OnDataDrop<T>(DropInfo dropInfo, Action<T> dataDropAction)
        {
            T data;
            if (TryGetData(dropInfo, out data))
                dataDropAction(data);
        }

        /// <summary>
        /// The selected items themselves are dragged (as their list type), with the thumbnail of
        /// the first.
        /// </summary>
        public void OnStartDataDrag<T>(DragInfo dragInfo, IList selectedItems, Func<ICollection, bool> dataValidation, Converter<T, byte[]> thumbConverter, Action<DataObject> setDataObject)
        {
            if (!CanStartDrag(dragInfo) || !dataValidation(selectedItems))
            {
                // A drag refused by the caller's validation gets no effect even when the
                // mouse-down checks passed.
                dragInfo.Effects = DragDropEffects.None;
                return;
            }
            // Stored under the IList format, so receivers call OnDataDrop and OnDataDragOver with
            // T = IList.
            DataObject dataObject = new DataObject(typeof(IList), selectedItems);
            // The thumbnail is taken from the first selected item of type T, which need not be the
            // first in the list.
            T first = selectedItems.OfType<T>().FirstOrDefault();
            if (first != null && thumbConverter != null)
                dataObject.SetData(ThumbnailFormat, thumbConverter(first));
            setDataObject(dataObject);
            dragInfo.Effects = DragDropEffects.Copy | DragDropEffects.Move;
        }
    }
}
