/*
 * Supplies drag-source behaviour for list, list-box and tree controls. It decides which pressed
 * elements may start a drag, collects the selected items as the payload, and wraps that payload in
 * a DataObject under the "ListFormat" key. Before returning, GetDataObject sorts the payload into
 * a media-type value: XML rows are matched by element name, and file-system objects have the media
 * types of their paths OR-ed together. The DraggedData passed in is changed in place, so callers
 * read both Data and EMediaType from it after the call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Media;
using CalleVex.UI.Controls;
using System.Xml;
using CalleVex.Common.Util;

namespace CalleVex.UI.Common
{
    public class ListDragSourceAdvisor : DragSourceAdvisorBase
    {
        #region CONSTRUCTORS

        public ListDragSourceAdvisor()
            : base()
        {
            // The same key is used by SetData in GetDataObject, so a drop target must ask for this
            // exact string to read the payload.
            SupportedFormat = "ListFormat";
        }

        #endregion // CONSTRUCTORS

        #region METHODS

        /// <summary>
        /// Nothing is released or updated after the drop, whatever the final effect was.
        /// </summary>
        public override void FinishDrag(DraggedData draggedElt, DragDropEffects finalEffects)
        {
        }

        #endregion // METHODS
        /// <summary>
        /// Any item container under the press is accepted on the source alone. Failing that, the
        /// hit element must itself be an ItemsControl or ContentControl, so a plain element such as
        /// a Border hit outside any item container returns false.
        /// </summary>
        public override bool IsDraggable(UIElement source, UIElement dragElt)
        {
            if (source is ListViewItem)
                return true;
            else if (source is ListBoxItem)
                return true;
            else if (source is TreeViewItem)
                return true;
            else if (dragElt is ItemsControl)
                return true;
            else if (dragElt is ContentControl)
                return true;

            return false;
        }

        /// <summary>
        /// Data is replaced according to the element type. The checks run in order, so a ListView
        /// is caught by the ListBox branch. For any type not listed, Data keeps whatever the caller
        /// put there before it is packaged.
        /// </summary>
        public override DataObject GetDataObject(UIElement uiElement, DraggedData draggedData)
        {
            if (uiElement is ListBox)
            {
                draggedData.Data = (uiElement as ListBox).SelectedItems;
            }
            else if (uiElement is TreeView)
            {
                // A TreeView has a single selected item, which is wrapped in a one-entry list so
                // the media-type scan can treat every case as an IList. A selection that is not an
                // IFileSystemObject_ becomes a null entry, which the scan skips.
                List<IFileSystemObject_> list = new List<IFileSystemObject_>();
                list.Add((uiElement as TreeView).SelectedItem as IFileSystemObject_);
                draggedData.Data = list;
            }
            else if (uiElement is ListViewItem)
            {
                // The pressed element is only one row, so the owning ListView is found by walking
                // up the visual tree, and the whole selection is dragged rather than just this
                // row.
                ListView parent = VisualTreeSearch.FindByParentType(uiElement, typeof(ListView)) as ListView;
                draggedData.Data = parent.SelectedItems; //다중 선택 리스트 생성
            }
            else if (uiElement is ListBoxItem)
            {
                // The same parent lookup is used for a plain list box row, so a multi-selection
                // moves together.
                ListBox parent = VisualTreeSearch.FindByParentType(uiElement, typeof(ListBox)) as ListBox;
                draggedData.Data = parent.SelectedItems; //다중 선택 리스트 생성
            }
            else if (uiElement is TreeViewItem)
            {
                // A tree item is stored as a one-entry list of its bound item, so the media-type
                // scan can read it.
                List<IFileSystemObject_> list = new List<IFileSystemObject_>();
                // Only the item under the pointer is dragged here, not the TreeView's current
                // selection.
                list.Add((uiElement as TreeViewItem).DataContext as IFileSystemObject_);
                draggedData.Data = list; //단일 선택 리스트 생성
            }

            DataObject dataObject = new DataObject();
            dataObject.SetData(SupportedFormat, draggedData);

            // The boolean result is not used, so the DataObject is returned even when
            // classification fails and leaves EMediaType at MT_UNKNOWN.
            SetEMediaTypeAtList(draggedData);

            return dataObject;
        }

        /// <summary>
        /// Returns false when there is no list to scan, or when the first XML row has an
        /// unrecognised name. Otherwise it returns true, including for an empty list, which leaves
        /// EMediaType at MT_UNKNOWN.
        /// </summary>
        private bool SetEMediaTypeAtList(DraggedData draggedData)
        {
            if (draggedData == null)
            {
                OBRARENLogger.Log("[ListDragSourceAdvisor] SetEMediaTypeAtList : if (draggedData == null)");
                return false;
            }

            // The loop below ORs into this field, so it is reset first; otherwise a value left
            // from an earlier drag would mix into this one.
            draggedData.EMediaType = (int)EMediaType.MT_UNKNOWN;

            IList draggedList = draggedData.Data as IList;

            if (draggedList == null)
            {
                OBRARENLogger.Log("[ListDragSourceAdvisor] SetEMediaTypeAtList : if (draggedList == null)");
                return false;
            }

            if (draggedList.Count > 0)
            {
                // Only the first entry decides whether the whole list is treated as XML rows. A
                // null first entry is typed as object, so it falls through to the file loop.
                var firstItemType = draggedList[0] != null ? draggedList[0].GetType() : typeof(object);
                
                // The check is made on the simple type name; the as-cast below still needs a real
                // XmlElement before any name is read.
                if (firstItemType.Name == "XmlElement")
                {
                    XmlElement item = draggedList[0] as XmlElement;

                    if (item != null)
                    {
                        // Only the first row's element name counts: Song and LiveBell map to
                        // audio, and MusicVideo maps to video. For example, a list that starts
                        // with a Song row is marked audio even if later rows are MusicVideo.
                        if (item.Name.Equals("Song"))
                        {
                            draggedData.EMediaType = (int)EMediaType.MT_AUDIO;
                            return true;
                        }
                        else if (item.Name.Equals("LiveBell"))
                        {
                            draggedData.EMediaType = (int)EMediaType.MT_AUDIO;
                            return true;
                        }
                        else if (item.Name.Equals("MusicVideo"))
                        {
                            draggedData.EMediaType = (int)EMediaType.MT_VIDEO;
                            return true;
                        }
                    }

                    // Any other element name ends here with EMediaType left at MT_UNKNOWN.
                    OBRARENLogger.Log("[ListDragSourceAdvisor] SetEMediaTypeAtList : if (t.Name == XmlElement)");
                    return false;
                }

                // foreach casts every entry to IFileSystemObject_, so the file branch expects each
                // entry to be such an object or null.
                foreach (IFileSystemObject_ item in draggedList)
                {
                    if (item == null)
                    {
                        OBRARENLogger.Log("[ListDragSourceAdvisor] SetEMediaTypeAtList : if (item == null)");
                        continue;
                    }

                    // Each file's media type is OR-ed in, so the result is the union of the bits
                    // from every file in the drag, not the last file's type.
                    draggedData.EMediaType |= (int)FileFormat.Instance.RetrieveFileMediaType(item.FullPath);

                    // The fallback lookup runs only while the accumulated value still equals
                    // MT_UNKNOWN. Once any file has produced another value, later unsupported
                    // files add nothing from this second lookup.
                    if (draggedData.EMediaType == (int)EMediaType.MT_UNKNOWN)
                    {
                        draggedData.EMediaType |= (int)FileFormat.Instance.RetrieveNotSupportMediaType(item.FullPath);
                    }
                }
            }

            return true;
        }
    }
}
