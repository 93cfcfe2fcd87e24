/*
 * Decides whether a drag payload may be dropped on a list and builds the image that follows the
 * cursor. GetDraggedData pulls a DraggedData from the payload and is shared by IsValidDataObject,
 * OnDropCompleted and GetVisualFeedback. It tries the base class's SupportedFormat first, which
 * the constructor sets to "ListFormat", and then the comma-separated SupportedFormats list. For
 * "ListFormat" payloads, MediaFormats narrows acceptance by media-type bit flags. For other
 * payloads, any listed format being present is enough. Both format lists stay null until their
 * string setters run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Util;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// DropPoint에 관해 처리한다.
    /// </summary>
    public class ListDropTargetAdvisor : DropTargetAdvisorBase
    {
        /// <summary>
        /// Filled only by the SupportedFormats setter; while null, the fallback path finds no
        /// payload and rejects.
        /// </summary>
        private List<string> formatList;
        private string supportedFormats;
        private List<string> _mediaFormatList;
        private string _mediaFormats;

        // 컨트롤 타입 (타겟 폴더가 디바이스 폴더 탭에 위치한지 체크)
        public bool _isMyComputerMode;   // 내컴 탭인지 여부 알려줌
        public bool _isDisableMusic;
        public bool _isDisablePhoto;
        public bool _isDisableVideo;

        /// <summary>
        /// 생성자
        /// </summary>
        public ListDropTargetAdvisor()
        {
            // "ListFormat" is the primary payload format, checked before any entry of
            // SupportedFormats.
            this.SupportedFormat = "ListFormat";
        }

        /// <summary>
        /// SupportedFormats List
        /// </summary>
        public List<string> FormatList
        {
            get
            {
                return this.formatList;
            }
        }

        /// <summary>
        /// SupportedFormats
        /// </summary>
        public string SupportedFormats
        {
            get { return this.supportedFormats; }
            set
            {
                this.supportedFormats = value;
                // Entries are kept exactly as split, so "A, B" yields " B" with a leading space;
                // assigning null throws at Split.
                this.formatList = new List<string>(this.supportedFormats.Split(new[] { ',' }));
            }
        }

        /// <summary>
        /// 등록된 미디어 포맷 리스트(List)
        /// </summary>
        public List<string> MediaFormatList
        {
            get
            {
                return this._mediaFormatList;
            }
        }

        /// <summary>
        /// 등록된 미디어 포맷(string).
        /// </summary>
        public string MediaFormats
        {
            get
            { return this._mediaFormats; }
            set
            {
                this._mediaFormats = value;
                // Entries are compared by exact text against "Audio", "Video" and "Photo" in
                // IsValidDataObject.
                this._mediaFormatList = new List<string>(this._mediaFormats.Split(new[] { ',' }));
            }
        }

        /// <summary>
        /// IsValidDataObject
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool IsValidDataObject(System.Windows.IDataObject obj)
        {

            // A null payload is rejected before any format is queried.
            if (obj == null)
            {
                OBRARENLogger.Log("[ListDropTargetAdvisor] IsValidDataObject : if (obj == null)");
                return false;
            }

            // GetDraggedData returns null both when no known format is present and when the data
            // is not a DraggedData, so both cases reject.
            DraggedData draggedData = this.GetDraggedData(obj);
            if (draggedData == null)
            {
                OBRARENLogger.Log("[ListDropTargetAdvisor] IsValidDataObject : if (draggedData == null)");
                return false;
            }

            if (obj.GetDataPresent(this.SupportedFormat))
            {
                // Without MediaFormats, every "ListFormat" payload that yields a DraggedData is
                // accepted.
                if (this._mediaFormatList == null)
                    return true;
                // Audio
                if (this._mediaFormatList.Contains("Audio") &&
                    (draggedData.EMediaType & (int)CalleVex.Media.EMediaType.MT_AUDIO) == (int)CalleVex.Media.EMediaType.MT_AUDIO)
                    return true;
                // Video
                if (this._mediaFormatList.Contains("Video") &&
                    (draggedData.EMediaType & (int)CalleVex.Media.EMediaType.MT_VIDEO) == (int)CalleVex.Media.EMediaType.MT_VIDEO)
                    return true;
                // Photo
                if (this._mediaFormatList.Contains("Photo") &&
                    (draggedData.EMediaType & (int)CalleVex.Media.EMediaType.MT_PHOTO) == (int)CalleVex.Media.EMediaType.MT_PHOTO)
                    return true;

                // Reached when no enabled category's bit is set in the payload's media type; e.g.
                // a video-only payload with MediaFormats "Audio,Photo".
                return false;

            }
            else
            {
                if (this.formatList == null)
                {
                    return false;
                }

                // GetDraggedData returned non-null here only because one of these formats was
                // present, so this loop finds a match.
                foreach (String format in this.formatList)
                {
                    if (obj.GetDataPresent(format))
                    {
                        return true;
                    }
                }

                return false;
            }

        }

        /// <summary>
        /// OnDropCompleted
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="dropPoint"></param>
        public override void OnDropCompleted(System.Windows.IDataObject obj, System.Windows.Point dropPoint)
        {
            // The payload is fetched but nothing is done with it on either outcome.
            DraggedData draggedData = this.GetDraggedData(obj);

            if (draggedData == null)
            {
                return;
            }
        }

        /// <summary>
        /// GetVisualFeedback
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override System.Windows.UIElement GetVisualFeedback(System.Windows.IDataObject obj)
        {
            // draggedData may be null here; it is passed to DragHelper unchecked.
            DraggedData draggedData = this.GetDraggedData(obj);

            FrameworkElement dragImage = DragHelper.GetDragImage(draggedData);
            if (dragImage == null)
                return null;

            // Width and Height are read by reflection on the runtime type, which must expose
            // double properties with those names or the casts fail.
            Type structType = dragImage.GetType();
            if (structType == null)
                return null;

            // The image is painted through a VisualBrush at 0.7 opacity and is excluded from hit
            // testing, so it does not take mouse hits from elements beneath it.
            return new Rectangle
                {
                    Width = (double)structType.GetProperty("Width").GetValue(dragImage, null),
                    Height = (double)structType.GetProperty("Height").GetValue(dragImage, null),
                    Fill = new VisualBrush(dragImage),
                    Opacity = 0.7,
                    IsHitTestVisible = false
                };

        }

        /// <summary>
        /// GetDraggedData
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected DraggedData GetDraggedData(System.Windows.IDataObject obj)
        {
            // "ListFormat" wins over the listed formats; the "as" cast yields null when that
            // format holds some other type.
            if (obj.GetDataPresent(this.SupportedFormat))
            {
                return obj.GetData(this.SupportedFormat) as DraggedData;
            }
            else
            {
                if (this.formatList == null)
                {
                    return null;
                }

                // Formats are tried in list order; the first present one decides, even when its
                // data is not a DraggedData and null is returned.
                foreach (String format in this.formatList)
                {
                    if (obj.GetDataPresent(format))
                    {
                        return obj.GetData(format) as DraggedData;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// AddToControl
        /// </summary>
        /// <param name="itemsControl"></param>
        /// <param name="itemData"></param>
        private static void AddToControl(ItemsControl itemsControl, object itemData)
        {
            // A null control is ignored and TreeViewItem targets are skipped; an IList payload is
            // added element by element, anything else as a single item.
            if (itemsControl == null)
            {
                return;
            }

            TreeViewItem tree = itemsControl as TreeViewItem;
            if (tree != null)
            {
                return;
            }

            IList list = itemData as IList;
            if (list != null)
            {
                foreach (object item in list)
                {
                    itemsControl.Items.Add(item);
                }
            }
            else
            {
                itemsControl.Items.Add(itemData);
            }
        }
    }
}
