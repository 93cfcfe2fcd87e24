/*
 * Decides whether a drag coming from a widget may land on the target UI and, after the drop, hands
 * it to the enclosing WidgetDock. The accepted formats come from a comma-separated string that the
 * SupportedFormat setter also splits into FormatList. IsValidDataObject and GetDraggedData both
 * test the whole string first and then each piece in order. GetVisualFeedback and OnDropCompleted
 * both read the payload through GetDraggedData and ask IsSupportedRect whether the widget icon
 * under the mouse accepts its media type, so the feedback shown and the drop outcome agree.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.UI.Common;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// dragEnter 시에 feedback 효과를 발생시킬지를 결정하기 위해 Widget으로부터 넘어온 아이템들의 데이터포맷리스트를 검사한다.
    /// </summary>
    class WidgetDropTargetAdvisor : DropTargetAdvisorBase
    {
        List<String> formatList;
        string supportedFormats;
        public WidgetDropTargetAdvisor()
        {
            // Assigning through the setter also fills formatList, so these five names become the
            // list that the lookups walk in this order.
            SupportedFormat = "WidgetIconVM,ListFormat,MusicManager,VideoManager,PhotoManager";
        }

        public List<string> FormatList
        {
            get
            {
                return formatList;
            }
        }

        public override string SupportedFormat
        {
            get
            {
                return supportedFormats;
            }
            set
            {
                supportedFormats = value;
                // The list is rebuilt on every assignment, so FormatList always matches the last
                // string set.
                formatList = new List<string>(supportedFormats.Split(','));
            }
        }

        public override bool IsValidDataObject(IDataObject obj)
        {
            // The full comma-joined string is tried as one format name before its pieces, so a
            // source that registered it verbatim is accepted too.
            if (obj.GetDataPresent(SupportedFormat))
                return true;

            // Covers the case where the setter has not yet built the list.
            if (formatList == null)
                return false;

            foreach (var item in formatList)
            {
                if (obj.GetDataPresent(item))
                    return true;
            }

            return false;
        }

        public override void OnDropCompleted(IDataObject obj, Point dropPoint)
        {
            // GetDraggedData uses an as-cast, so a payload of any other type arrives as null and
            // the drop is ignored.
            var dragData = GetDraggedData(obj);
            if (dragData == null)
                return;

            // 지원하지 않는 미디어 타입
            if (!IsSupportedRect(dragData))
                return;
            
            // The drop is not handled here; it goes to the nearest WidgetDock ancestor of
            // TargetUI, and only if that ancestor implements IDropable.
            var parentObj = VisualTreeSearch.FindByParentType(TargetUI, typeof(WidgetDock));

            var uiElement = parentObj as IDropable;
            if (uiElement != null)
            {
                uiElement.DropTargetControl(obj, dropPoint);
            }
        }

        public override UIElement GetVisualFeedback(IDataObject obj)
        {
            var dragData = GetDraggedData(obj);

            var image = DragHelper.GetDragImage(dragData);

            var icon = dragData.Data as WidgetIconCtrlVM;
            if (icon != null)
            {
                // A widget icon drag hides the counter on the drag button, while media drags keep
                // it.
                if (image is DragButton)
                    (image as DragButton).CounterVisibility = Visibility.Collapsed;
            }

            // An unsupported payload still gets an image, but the button switches to the
            // NotAvailable look.
            if (!IsSupportedRect(dragData) && (image is DragButton))
            {
                (image as DragButton).DragType = DragMode.NotAvailable;
            }

            // Width and Height are read by reflection because the image's concrete type is only
            // known at run time; each must be a double property or the cast throws.
            var objType = image.GetType();
            // The image is painted through a VisualBrush onto a 70% opaque rectangle that ignores
            // hit testing, so the feedback takes no mouse input from the elements beneath it.
            return new Rectangle
            {
                Width = (double)objType.GetProperty("Width").GetValue(image, null),
                Height = (double)objType.GetProperty("Height").GetValue(image, null),
                Fill = new VisualBrush(image),
                Opacity = 0.7,
                IsHitTestVisible = false,
            };
        }

        /// <summary>
        /// 컨텍스트 테이터 분석하여 드래그 데이터 리턴
        /// </summary>
        /// <param name="obj">IDataObeject</param>
        /// <returns></returns>
        protected DraggedData GetDraggedData(IDataObject obj)
        {
            if (obj.GetDataPresent(SupportedFormat))
                return obj.GetData(SupportedFormat) as DraggedData;

            foreach (var item in formatList)
            {
                if (obj.GetDataPresent(item))
                    return obj.GetData(item) as DraggedData;
            }

            return null;
        }

        /// <summary>
        /// 드래그된 아이템이 드랍된 위젯에서 지원하는 Media여부 검사
        /// </summary>
        /// <param name="draggedData"></param>
        /// <returns></returns>
        private bool IsSupportedRect(DraggedData draggedData)
        {
            // Dragging a widget icon is always allowed, whatever widget lies under the pointer.
            var icon = draggedData.Data as WidgetIconCtrlVM;
            if (icon != null)
                return true;

            var widgetDock = VisualTreeSearch.FindByParentType(TargetUI, typeof(WidgetDock)) as WidgetDock;
            if (widgetDock == null)
                return false;
            
            // The target is the icon under the current mouse position relative to TargetUI, not
            // the drop point passed to OnDropCompleted.
            var item = widgetDock.GetWidgetIconVMFromPoint(MouseUtilities.GetMousePosition(TargetUI));
            if (item == null)
                return false;

            // Each player accepts a payload whose media flags include its own type; a payload
            // flagged both audio and video passes the music and video cases, and any other
            // namespace refuses every media drag.
            switch (item.WidgetNamespace)
            {
                case "CalleVex.Widget.MusicPlayer":
                    return ((EMediaType)draggedData.EMediaType & EMediaType.MT_AUDIO) == EMediaType.MT_AUDIO;
                case "CalleVex.Widget.VideoPlayer":
                    return ((EMediaType)draggedData.EMediaType & EMediaType.MT_VIDEO) == EMediaType.MT_VIDEO;
                case "CalleVex.Widget.ImageViewer":
                    return ((EMediaType)draggedData.EMediaType & EMediaType.MT_PHOTO) == EMediaType.MT_PHOTO;
                default:
                    return false;
            }
        }
    }
}
