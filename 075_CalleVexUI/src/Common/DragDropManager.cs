/*
 * Drives mouse-started drag and drop in the WPF window through two attached properties. Elements
 * given a drag-source advisor get mouse handlers, elements given a drop-target advisor get
 * drag-event handlers, and the advisors supply the data, the permission checks and the preview
 * visuals. A press records the dragged element, its start point in the main window's content and
 * the press offset inside the element. A later move that the advisor accepts as a drag gesture
 * calls DragStarted, which runs the blocking DoDragDrop and then cleans up, while one adorner
 * follows the cursor showing either the source's or the target's feedback. All state is static and
 * shared, so only one drag is tracked at a time, and some named lists keep a multi-selection for
 * dragging but collapse it to the clicked item on a release without a drag.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CalleVex.UI.Controls;
using CalleVex.Common.Util;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Holds no instance state; every field below is shared by all sources and targets, and the
    /// handlers expect press, move and release of one gesture to arrive in that order.
    /// </summary>
    public static class DragDropManager
    {
        /// <summary>
        /// Setting this attached property from null to an advisor wires the mouse handlers onto the
        /// element and stores the element in the advisor's SourceUI; clearing it unwires them again
        /// in OnDragSourceChanged.
        /// </summary>
        public static DependencyProperty DragSourceProperty = DependencyProperty.RegisterAttached("DragSource",
                                                                                                   typeof(DragSourceAdvisorBase),
                                                                                                   typeof(DragDropManager),
                                                                                                   new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDragSourceChanged)));

        /// <summary>
        /// Setting this attached property from null to an advisor wires the drag-event handlers,
        /// turns on AllowDrop and stores the element in the advisor's TargetUI; clearing it undoes
        /// both.
        /// </summary>
        public static DependencyProperty DropTargetProperty = DependencyProperty.RegisterAttached("DropTarget",
                                                                                                  typeof(DropTargetAdvisorBase),
                                                                                                  typeof(DragDropManager),
                                                                                                  new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDropTargetChanged)));


        /// <summary>
        /// Sender and dragged element captured at press time (or in sourceElt_MouseMove);
        /// DragStarted hands it to the advisor and sets it to null after DoDragDrop returns, and
        /// DragLeave rebuilds the source preview from it.
        /// </summary>
        private static DraggedData _draggedData;
        /// <summary>
        /// Reset to NoDragging by list presses and set to MusicListIsDragging by PreviewMouseMove
        /// after a drag gesture; the release handler only collapses a selection while it is
        /// NoDragging.
        /// </summary>
        public static DragDropStausType DragDropStatus { get; set; }
        /// <summary>
        /// Press position in the coordinates of the main window's content; IsDragGesture passes it
        /// with the current position to the advisor's IsDragArea.
        /// </summary>
        private static Point _dragStartPoint;
        /// <summary>
        /// Holds the list's ScrollViewer when a ListBox press landed directly on it, otherwise
        /// null; PreviewMouseMove will not start a ListBox drag in that case.
        /// </summary>
        private static FrameworkElement _dragStartElement;
        /// <summary>
        /// _isAllowedMainAdorner is true while the source preview is shown and ui_cvsMain handles
        /// drag-over; _isMouseDown marks a press that may still become a drag and is cleared on
        /// release or when the drag starts; _isDragStart keeps the LibraryChannelCtrlItem move path
        /// from repeating its setup within one press.
        /// </summary>
        private static bool _isAllowedMainAdorner, _isMouseDown, _isDragStart = false;
        /// <summary>
        /// Press position inside the dragged element; it travels to the target inside the data
        /// object under the key OffsetPoint.
        /// </summary>
        private static Point _offsetPoint;
        /// <summary>
        /// The single preview adorner currently on the top container's adorner layer, or null;
        /// every create call removes the previous one first.
        /// </summary>
        private static DropPreviewAdorner _overlayElt;

        // 드래그 시작할 때 shift 키 눌러졌는지
        //  값이 true로 바뀌는 것은 List의 SelectionMode가 Multiple 또는 Extended일때만 가능하다.
        // Behavior의 SelectedItems 가 2개이상일 때, 경우에 상관없이 true로 세팅됨
        private static bool _keyLeftShift, _keyLeftCtrl, _isListSelectionContainsIndex = false;

        // 마우스 다운이벤트 후, 마우스업 이벤트에서 조건이 충족하면 
        // 리스트의 Selected index를 하나로 지정해준다.
        //  Behavior의 IsListSelectionContainsIndex 은 DragDropManager에서 변경됨
        static int iListMouseDownPosition = -1;

        static DragDropManager()
        {
            // 드래그 상태를 평상시 상태로 초기화
            DragDropStatus = DragDropStausType.NoDragging;
        }

        public static void SetDragSource(DependencyObject depObj, DragSourceAdvisorBase advisor)
        {
            depObj.SetValue(DragSourceProperty, advisor);
        }

        public static void SetDropTarget(DependencyObject depObj, DropTargetAdvisorBase advisor)
        {
            depObj.SetValue(DropTargetProperty, advisor);
        }

        public static DragSourceAdvisorBase GetDragSource(DependencyObject depObj)
        {
            // Returns null when nothing is attached or the stored value is not a
            // DragSourceAdvisorBase.
            return depObj.GetValue(DragSourceProperty) as DragSourceAdvisorBase;
        }

        public static DropTargetAdvisorBase GetDropTarget(DependencyObject depObj)
        {
            return depObj.GetValue(DropTargetProperty) as DropTargetAdvisorBase;
        }
        private static void OnDragSourceChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            // Only a UIElement raises the mouse events, so any other object is ignored.
            UIElement uiElt = depObj as UIElement;

            if (uiElt == null)
            {
                return;
            }

            // Handlers are attached only on the null-to-advisor transition and detached only on
            // the advisor-to-null transition; replacing one advisor with another keeps the
            // existing handlers and does not set SourceUI on the new advisor.
            if (args.NewValue != null && args.OldValue == null)
            {
                uiElt.PreviewMouseLeftButtonDown += DragSource_PreviewMouseLeftButtonDown;
                uiElt.MouseMove += new MouseEventHandler(sourceElt_MouseMove);
                uiElt.PreviewMouseMove += DragSource_PreviewMouseMove;
                uiElt.PreviewMouseUp += DragSource_PreviewMouseUp;
                uiElt.GiveFeedback += sourceElt_GiveFeedback;

                // Sets the UI object in the DragSourceAdvisor.
                DragSourceAdvisorBase advisor = args.NewValue as DragSourceAdvisorBase;
                if (advisor == null)
                {
                    return;
                }
                advisor.SourceUI = uiElt;

            }
            else if (args.NewValue == null && args.OldValue != null)
            {
                uiElt.PreviewMouseLeftButtonDown -= DragSource_PreviewMouseLeftButtonDown;
                // Removing with a new delegate instance works because delegates to the same static
                // method compare equal.
                uiElt.MouseMove -= new MouseEventHandler(sourceElt_MouseMove);
                uiElt.PreviewMouseMove -= DragSource_PreviewMouseMove;
                uiElt.PreviewMouseUp -= DragSource_PreviewMouseUp;
                uiElt.GiveFeedback -= new GiveFeedbackEventHandler(sourceElt_GiveFeedback);
            }
        }

        // 아이콘이 바뀌지 않게 처리
        private static void sourceElt_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Turning off the default cursors and marking the event handled keeps the cursor
            // unchanged during the drag; the adorner is the only drag visual.
            e.UseDefaultCursors = false;
            e.Handled = true;
        }

        private static void OnDropTargetChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            UIElement uiElt = depObj as UIElement;

            if (uiElt == null)
            {
                return;
            }

            if (args.NewValue != null && args.OldValue == null)
            {
                uiElt.PreviewDragEnter += DropTarget_PreviewDragEnter;
                uiElt.PreviewDragOver += DropTarget_PreviewDragOver;
                uiElt.PreviewDragLeave += DropTarget_PreviewDragLeave;
                uiElt.PreviewDrop += DropTarget_PreviewDrop;
                // AllowDrop must be true for WPF to raise the drag events on this element at all.
                uiElt.AllowDrop = true;

                // Sets the UI object in the dropTargetAdvisor.
                DropTargetAdvisorBase advisor = args.NewValue as DropTargetAdvisorBase;
                if (advisor == null)
                {
                    return;
                }
                advisor.TargetUI = uiElt;
            }
            else if (args.NewValue == null && args.OldValue != null)
            {
                uiElt.PreviewDragEnter -= DropTarget_PreviewDragEnter;
                uiElt.PreviewDragOver -= DropTarget_PreviewDragOver;
                uiElt.PreviewDragLeave -= DropTarget_PreviewDragLeave;
                uiElt.PreviewDrop -= DropTarget_PreviewDrop;
                uiElt.AllowDrop = false;
            }
        }

        private static void DropTarget_PreviewDrop(object sender, DragEventArgs e)
        {
            // UpdateEffects rejects the event when no target advisor is attached or the advisor
            // refuses the data, so a refused drop completes nothing and leaves the preview in
            // place.
            if (!UpdateEffects(sender, e))
            {
                return;
            }

            DropTargetAdvisorBase advisor = GetDropTarget(sender as DependencyObject);

            if (advisor == null)
            {
                return;
            }

            if (!(sender is UIElement))
            {
                return;
            }

            // Gets the drop position related to target element.
            Point dropPoint = FlowDirectionManager.GetPosition(e, sender as FrameworkElement);
            // With a preview adorner shown, the point is moved 20 to the right and up by the
            // cursor's Y inside the adorner; e.g. a drop at (100, 50) over the target with the
            // cursor 12 down inside the adorner gives (120, 38).
            if (_overlayElt != null)
            {
                Point overlayPoint = FlowDirectionManager.GetPosition(e, _overlayElt);
                // 사용자 Drop UI상 이미지가 dropping 위치를 벗어나 있어
                // 보정함.
                dropPoint.X += 20;
                dropPoint.Y -= overlayPoint.Y;
            }
            else
            {
                // Without an adorner the point is passed on unchanged.
                dropPoint.X += 0;
                dropPoint.Y += 0;
            }

            // Calls DropTarget's OnDropCompleted method.
            advisor.OnDropCompleted(e.Data, dropPoint);

            // The adorner is removed only after the advisor has handled the drop, and the offset
            // is zeroed so the next DragEnter reads a fresh one.
            RemovePreviewAdorner();

            _offsetPoint = new Point(0, 0);
        }

        private static void DropTarget_PreviewDragLeave(object sender, DragEventArgs e)
        {
            if (!UpdateEffects(sender, e))
            {
                return;
            }

            DropTargetAdvisorBase advisor = GetDropTarget(sender as DependencyObject);

            if (advisor == null)
            {
                return;
            }

            // Leaving a target swaps the target's preview back to the source's preview, which also
            // re-enables drag-over on ui_cvsMain so the overlay keeps following the cursor.
            RemoveDragSourcePrivewAdorner();
            CreateDragSourcePreviewAdorner(_draggedData);
        }

        private static void DropTarget_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (!UpdateEffects(sender, e))
            {
                return;
            }

            // Preview(adorner) for drag & drop.
            if (_isAllowedMainAdorner || IsKeyChange())
            {
                // The target preview is rebuilt only while the source preview is still showing or
                // after Ctrl or Shift changed, so it is not recreated on every DragOver.
                CreateDropTargetAdorner(sender, e);
            }
            // The overlay is placed at the cursor in top-container coordinates on each DragOver.
            Point position = e.GetPosition(GetTopContainer());
            _overlayElt.Left = position.X;
            _overlayElt.Top = position.Y;
        }

        private static void DropTarget_PreviewDragEnter(object sender, DragEventArgs e)
        {
            if (!UpdateEffects(sender, e))
            {
                return;
            }
            // Reads back the press offset that DragStarted put into the data object.
            _offsetPoint = GetOffsetPoint(e.Data);
            DropTargetAdvisorBase advisor = GetDropTarget(sender as DependencyObject);

            if (advisor == null)
            {
                return;
            }

            // Replaces the source preview with the target's own feedback as soon as the cursor
            // enters.
            CreateDropTargetAdorner(sender, e);
        }

        // 드래그 시작 포인트 구하기
        private static Point GetOffsetPoint(IDataObject obj)
        {
            // A null data object gives (0, 0); otherwise the value stored under OffsetPoint is
            // unboxed as a Point.
            if (obj == null)
            {
                return new Point(0, 0);
            }

            var o = (Point)obj.GetData("OffsetPoint");
            return o;
        }

        /// <summary>
        /// Gate shared by all four target handlers: false when sender, arguments or advisor are
        /// missing or the advisor rejects the data; otherwise it sets Effects and returns true.
        /// </summary>
        private static bool UpdateEffects(object uiObject, DragEventArgs e)
        {
            // Checks if the uiObject and DragEventArgs are valid.
            if (uiObject == null)
            {
                return false;
            }

            if (e == null)
            {
                return false;
            }

            DropTargetAdvisorBase advisor = GetDropTarget(uiObject as DependencyObject);

            if (advisor == null)
            {
                return false;
            }

            // An XceedGridDropTargetAdvisor is told which element the event arrived on before it
            // validates the data.
            if (uiObject is FrameworkElement && advisor is XceedGridDropTargetAdvisor)
            {
                ((XceedGridDropTargetAdvisor)advisor).TargetElement = uiObject as FrameworkElement;
            }

            // Checks if data type is available in the IDataObject.
            if (!advisor.IsValidDataObject(e.Data))
            {
                return false;
            }

            bool isAllowedMove = (e.AllowedEffects & DragDropEffects.Move) != 0;
            bool isAllowedCopy = (e.AllowedEffects & DragDropEffects.Copy) != 0;

            // If the source allows neither Move nor Copy, Effects becomes None but the method
            // still returns true, so the caller goes on.
            if (!isAllowedMove && !isAllowedCopy)
            {
                e.Effects = DragDropEffects.None;
                return true;
            }

            // Is both moving and copying allowed?
            if (isAllowedMove && isAllowedCopy)
            {
                // With both allowed, holding Ctrl picks Copy and no Ctrl picks Move; with only one
                // of them allowed, Effects is left as WPF set it.
                e.Effects = (((e.KeyStates & DragDropKeyStates.ControlKey) != 0)) ? DragDropEffects.Copy : DragDropEffects.Move;
            }

            return true;
        }


        /// <summary>
        /// Requires sender to carry a drop-target advisor, since the result of GetDropTarget is
        /// used without a null check; the source preview is removed before the target's feedback is
        /// shown.
        /// </summary>
        public static void CreateDropTargetAdorner(object sender, DragEventArgs e)
        {
            RemoveDragSourcePrivewAdorner();
            var visualFeedback = GetDropTarget(sender as DependencyObject).GetVisualFeedback(e.Data);
            CreatePreviewAdorner(GetTopContainer(), visualFeedback);
        }

        /// <summary>
        /// 마우스 다운 이벤트(드래그 시작)
        /// 상태 : NoDragging -> MusicListIsDragging
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //  편집 음악 서비스 설정에서 이벤트를 핸들시 받음 top > 편집 음악 서비스 설정 listitem 드래그시 발생
            if (sender.GetType().ToString().Contains("LibraryChannelCtrlItem"))
            {
                // For a LibraryChannelCtrlItem the whole item is the dragged element and no
                // selection bookkeeping is done; the type is matched by its full name containing
                // LibraryChannelCtrlItem.
                _isMouseDown = true;
                DragSourceAdvisorBase advisor = GetDragSource(sender as DependencyObject);

                if (advisor == null)
                {
                    return;
                }
                UIElement dragElement = null;
                dragElement = sender as UIElement;
                if (!advisor.IsDraggable(sender as UIElement, dragElement))
                {
                    return;
                }

                _draggedData = new DraggedData { SenderElement = sender as UIElement, Element = dragElement };

                if (_draggedData == null)
                {
                    return;
                }

                // The start point is in top-container coordinates so IsDragGesture can compare it
                // with later positions in the same space; the offset is relative to the dragged
                // element.
                _dragStartPoint = FlowDirectionManager.GetPosition(e, GetTopContainer() as FrameworkElement);
                _dragStartElement = null;
                _offsetPoint = FlowDirectionManager.GetPosition(e, _draggedData.Element as FrameworkElement);
                _isDragStart = false;
            }
            else
            {
                //마우스 버튼이 눌러져 있는 상태라면 (사용자가 마우스 누른 상태라면) 
                if (e.ButtonState == MouseButtonState.Pressed)
                {
                    DragSourceAdvisorBase advisor = GetDragSource(sender as DependencyObject);

                    if (advisor == null)
                    {
                        return;
                    }

                    // The advisor's CanDraggable sees the raw mouse event first; a refusal leaves
                    // the earlier drag state as it was.
                    if (!advisor.CanDraggable(e))
                    {
                        return;
                    }
                    //만약 advisor가 위젯 아이콘의 advisor라면?
                    if (advisor is WidgetDragSourceAdvisor)
                    {
                        //트리구조를 뒤져서 WidgetIconCtrl형식으로 dragElement변수에 할당해준다.
                        //WIdgetIconCtrl은 위젯 아이콘의 사용자 컨트롤
                        WidgetIconCtrl dragElement = VisualTreeSearch.TryFindFromPoint<WidgetIconCtrl>(sender as UIElement, e.GetPosition(sender as UIElement));
                        // A widget drag needs a WidgetIconCtrl under the press point; pressing
                        // elsewhere on the sender starts nothing.
                        if (dragElement == null)
                        {
                            return;
                        }
                        if (!advisor.IsDraggable(sender as UIElement, dragElement))
                        {
                            return;
                        }
                        _draggedData = new DraggedData { SenderElement = sender as UIElement, Element = dragElement };
                    }
                    else
                    {
                        UIElement dragElement = null;
                        // Inside the list view named ui_lsvMusicList the element actually hit
                        // (OriginalSource) is recorded; elsewhere the element that raised the
                        // routed event (Source) is used.
                        if (sender is MultiDragListViewItem
                            && VisualTreeSearch.FindByParentType((sender as MultiDragListViewItem), typeof(MultiDragListView)) != null
                            && (VisualTreeSearch.FindByParentType((sender as MultiDragListViewItem), typeof(MultiDragListView)) as MultiDragListView).Name == "ui_lsvMusicList")
                        {
                            dragElement = e.OriginalSource as UIElement;
                        }
                        else
                        {
                            dragElement = e.Source as UIElement;
                        }

                        if (!advisor.IsDraggable(sender as UIElement, dragElement))
                        {
                            return;
                        }

                        _draggedData = new DraggedData { SenderElement = sender as UIElement, Element = dragElement };
                    }

                    if (_draggedData == null)
                    {
                        return;
                    }

                    // 마우스가 드래그 시작한 위치의 글로벌 포인트 구하기.
                    _dragStartPoint = FlowDirectionManager.GetPosition(e, GetTopContainer() as FrameworkElement);

                    // A ListBox press that lands on the ScrollViewer itself is remembered so
                    // PreviewMouseMove can refuse to start a drag from it.
                    if (sender is ListBox && e.OriginalSource is ScrollViewer)
                    {
                        _dragStartElement = e.OriginalSource as FrameworkElement;
                    }
                    else
                    {
                        _dragStartElement = null;
                    }
                    // 마우스가 드래그 시작한 위치의 엘리먼트의 포인트 구하기.
                    // dropping에 필요한 값으로 부모 엘리먼트 기준일 때 값을 구하려면
                    // e.GetPosition(부모 엘리먼트) 를 사용.
                    if (_draggedData != null)
                    {
                        _offsetPoint = FlowDirectionManager.GetPosition(e, _draggedData.Element as FrameworkElement);
                    }

                    // From here the press counts as a possible drag, even if the list checks below
                    // return early.
                    _isMouseDown = true;

                    if (sender is ListBox)
                    {
                        //Clip preview의 경우 어쩔 수 없이 preview list에 ListBox Control을 적용했지만(문제가 있으면 다시 수정 필요)
                        //실제 종류로 넘어가는 object는 MultiDragListBox Control을 사용하는것을 감안함.
                        ListBox listBoxSender = sender as ListBox;
                        // Other ListBox names return here, and PreviewMouseMove never starts a
                        // drag for them either.
                        if ((listBoxSender.Name != "ui_lsvMusicList") && (listBoxSender.Name != "ui_lbxCoverWrapView") && (listBoxSender.Name != "ui_lbxAlbumListBar"))
                        {
                            return;
                        }
                        // click한 리스트 컨트롤이 Music list, Cover List 이면서 Clickable items 이면 return
                        if (listBoxSender.Name == "ui_lsvMusicList" || listBoxSender.Name == "ui_lbxCoverWrapView")
                        {
                            // Presses on interactive parts, as listed in IsClickableItems, skip
                            // the selection handling below.
                            bool isClickableItems = IsClickableItems(e.OriginalSource);
                            if (isClickableItems)
                            {
                                return;
                            }
                        }

                        // 드래그 대상이 참일 때만 동작.
                        // 즉, 셀렉션된 아이템 중 어떠한 것이라도 선택된 후에 동작.
                        if (listBoxSender.SelectedItems.Count == 0 && listBoxSender.Name != "ui_lbxAlbumListBar")//audio clip 선택 삭제할때 index out of range
                        {
                            return;
                        }
                        // This flag lets PreviewMouseMove start a list drag and lets the release
                        // handler collapse the selection; it is set before the modifier check, so
                        // a press with Shift or Ctrl can still drag.
                        _isListSelectionContainsIndex = true;

                        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            return;
                        }
                        // Without modifiers the press resets the status and finds the item under
                        // the cursor; e.g. with items 1, 2 and 3 selected, a press on item 2 gives
                        // position 2.
                        DragDropStatus = DragDropStausType.NoDragging;
                        int position = GetCurrentIndex(listBoxSender, e.GetPosition);
                        IInputElement fousECtrl = Keyboard.FocusedElement;
                        bool isKeyboardFocusVaild = false;
                        // The press is only taken over when keyboard focus already sits on a
                        // ListBox or ListBoxItem.
                        if (fousECtrl is ListBox || fousECtrl is ListBoxItem)
                        {
                            isKeyboardFocusVaild = true;
                        }
                        else
                        {
                            isKeyboardFocusVaild = false;
                        }
                        // If the pressed item is already selected, marking the tunneling event
                        // handled stops the ListBox from replacing the multi-selection on press,
                        // so the whole selection can be dragged; the collapse to this one item
                        // then happens in DragSource_PreviewMouseUp.
                        foreach (object item in listBoxSender.SelectedItems)
                        {
                            if (listBoxSender.Items.IndexOf(item) == position)
                            {
                                if (isKeyboardFocusVaild)
                                {
                                    iListMouseDownPosition = position;
                                    e.Handled = true;
                                    break;
                                }
                            }
                        }

                    }
                    else if (sender is MultiDragListBoxItem)
                    {
                        MultiDragListBox parentListBox = null;
                        var presentMultiDragListBoxItem = sender as MultiDragListBoxItem;
                        if (presentMultiDragListBoxItem != null)
                        {
                            parentListBox = VisualTreeSearch.FindByParentType(presentMultiDragListBoxItem, typeof(MultiDragListBox)) as MultiDragListBox;
                        }
                        // Only the cover view checks for clickable parts; other MultiDragListBox
                        // parents go straight to setting the selection flag.
                        if (parentListBox.Name == "ui_lbxCoverWrapView")
                        {
                            // 드래그중 cover caption 부분이네 list item 부분이 선택되지 않도록
                            bool isClickableItems = IsClickableItems(e.OriginalSource);
                            if (isClickableItems)
                            {
                                return;
                            }
                        }
                        // Unlike the ListBox branch, the collapse index here comes from the
                        // parent's StartIndexOfSelection instead of hit-testing.
                        _isListSelectionContainsIndex = true;

                        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            return;
                        }
                        DragDropStatus = DragDropStausType.NoDragging;
                        // list 중에 index position 받아주는것 바꿈 
                        // 이전 position 을 받아올때 selected 이면 0 이아니면 index 로 받아왔는데 
                        // list 의 타입이 바뀌었으므로 select 초기화 할 index 받아오는 방식 바꿈 
                        iListMouseDownPosition = parentListBox.StartIndexOfSelection;
                    }
                    else if (sender is MultiDragListViewItem
                        && VisualTreeSearch.FindByParentType((sender as MultiDragListViewItem), typeof(MultiDragListView)) != null
                        && (VisualTreeSearch.FindByParentType((sender as MultiDragListViewItem), typeof(MultiDragListView)) as MultiDragListView).Name == "ui_lsvMusicList")
                    {
                        MultiDragListView parentListBox = null;
                        var presentMultiDragListViewItem = sender as MultiDragListViewItem;
                        if (presentMultiDragListViewItem != null)
                        {
                            parentListBox = VisualTreeSearch.FindByParentType(presentMultiDragListViewItem, typeof(MultiDragListView)) as MultiDragListView;
                        }
                        if (parentListBox.Name == "ui_lsvMusicList")
                        {
                            // 드래그중 cover caption 부분이네 list item 부분이 선택되지 않도록
                            // listview control의 size slider를 control하기 위함.
                            bool isClickableItems = IsClickableItems(e.OriginalSource);
                            if (isClickableItems)
                            {
                                return;
                            }
                        }
                        _isListSelectionContainsIndex = true;

                        if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            return;
                        }
                        DragDropStatus = DragDropStausType.NoDragging;
                        // list 중에 index position 받아주는것 바꿈 
                        // 이전 position 을 받아올때 selected 이면 0 이아니면 index 로 받아왔는데 
                        // list 의 타입이 바뀌었으므로 select 초기화 할 index 받아오는 방식 바꿈 
                        iListMouseDownPosition = parentListBox.StartIndexOfSelection;
                    }

                }
            }

        }

        /// <summary>
        /// listview, coverview 내에 클릭이 가능한 항목 클릭시 drag 하지 않는다. 
        /// </summary>
        /// <param name="obj">원래 돌아오는 item.</param>
        /// <returns>는 button, checkbox, popupwindow, image 인지를 return 한다.</returns>
        private static bool IsClickableItems(object obj)
        {
            // The hit element is matched against controls of each type found by FindByParentType
            // and against an Image whose own name contains starHolder; any match means the press
            // should neither drag nor change the selection.
            var cmb = VisualTreeSearch.FindByParentType(obj as DependencyObject, typeof(ComboBox)) as ComboBox;
            var btn = VisualTreeSearch.FindByParentType(obj as DependencyObject, typeof(Button)) as Button;
            var cc = VisualTreeSearch.FindByParentType(obj as DependencyObject, typeof(CheckBox)) as CheckBox;
            var tgbtn = VisualTreeSearch.FindByParentType(obj as DependencyObject, typeof(ToggleButton)) as ToggleButton;

            // CompareTo returning 0 means the names compare equal; the last clause needs no extra
            // parentheses because && binds tighter than ||.
            if ((cmb != null && cmb.Name.CompareTo("ui_equalizerCombobox") == 0)
                || (obj is Image && (((Image)obj).Name.Contains("starHolder")))
                || (btn != null && btn.Name.CompareTo("ui_btnBuy") == 0)
                || (btn != null && btn.Name.CompareTo("ui_btnLyrics") == 0)
                || (cc != null && cc.Name.CompareTo("ui_cellCheck") == 0)
                || tgbtn != null && tgbtn.Name.CompareTo("ui_btnThumbnailPlay") == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 마우스 버튼업 이벤트, 선택된 List의 Selection index를 하나로 바꿈
        /// 상태 : MusicListIsDragging -> NoDragging
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void DragSource_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Release always ends the press, so a later move cannot start a drag without a new
            // press.
            _isMouseDown = false;
            _isDragStart = false;
            if (sender is ListBox)
            {
                ListBox listBoxSender = sender as ListBox;
                // Only the music list and cover view collapse selections on release; the album
                // list bar is accepted by the press handler but not here.
                if ((listBoxSender.Name != "ui_lsvMusicList") && (listBoxSender.Name != "ui_lbxCoverWrapView"))
                {
                    return;
                }

                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightShift) || Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    return;
                }

                // 리스트가 선택되었고, 드래깅 중이 아닐 때.
                if (_isListSelectionContainsIndex && DragDropStatus == DragDropStausType.NoDragging)
                {
                    // 선택 시작할 때의 인덱스가 열린 상태의 position값과 다를 경우.
                    int position = GetCurrentIndex(listBoxSender, e.GetPosition);
                    // Collapse happens only when the release lands on the index the press
                    // recorded; e.g. press and release on item 2 of a 1 to 3 selection leave just
                    // item 2 selected, while releasing over item 4 leaves the selection as is.
                    if (iListMouseDownPosition == position)
                    {
                        // Switching to Single before setting SelectedIndex drops the other
                        // selected items, and Extended is restored right after so multi-selection
                        // keeps working.
                        listBoxSender.SelectionMode = SelectionMode.Single;
                        listBoxSender.SelectedIndex = position;
                        listBoxSender.SelectionMode = SelectionMode.Extended;
                        _isListSelectionContainsIndex = false;
                    }
                }
            }
        }

        private static void sourceElt_MouseMove(object sender, MouseEventArgs e)
        {
            // Handles only LibraryChannelCtrlItem senders: the first move with the button held
            // repeats the press setup once per press, guarded by _isDragStart, and marks the event
            // handled.
            if (sender.GetType().ToString().Contains("LibraryChannelCtrlItem"))
            {
                if (e.LeftButton == MouseButtonState.Pressed && _isMouseDown == true && _isDragStart == false)
                {
                    _isDragStart = true;
                    DragSourceAdvisorBase advisor = GetDragSource(sender as DependencyObject);

                    if (advisor == null)
                    {
                        return;
                    }
                    UIElement dragElement = null;
                    dragElement = sender as UIElement;
                    if (!advisor.IsDraggable(sender as UIElement, dragElement))
                    {
                        return;
                    }

                    _draggedData = new DraggedData { SenderElement = sender as UIElement, Element = dragElement };

                    if (_draggedData == null)
                    {
                        return;
                    }

                    _dragStartPoint = FlowDirectionManager.GetPosition(e, GetTopContainer() as FrameworkElement);
                    _dragStartElement = null;
                    _offsetPoint = FlowDirectionManager.GetPosition(e, _draggedData.Element as FrameworkElement);
                    _isMouseDown = true;
                    e.Handled = true;
                }
            }
        }

        //MusicList아이템에서 마우스 드래깅을 하면 실행되는 메서드
        //advisor선언해서 IsDragable 메서드로 Drag가 가능한지 boolean체크한 후
        //A: Drag가 가능하고 Mousebutton이 Pressed 상태이고 Begin dragging gesture 체크 이후
        //Drag로직 실행해주는 메서드 MusicListIsDragging으로 상태전환해줌

        //요약: Drag 하기 전 체크하는 소스.
        private static void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            //sender == Visible된 MusicList Panel
            UIElement maybeDragSource = sender as UIElement;

            if (maybeDragSource == null)
            {
                return;
            }

            //WidgetDock.IsPlayingAnimation 플래그가 true라면 MusicList Visible인 상태이므로 아래 조건을 탈 수 없게 막음
            if (WidgetDock.IsPlayingAnimation)
            {
                return;
            }

            // A drag can start only while the left button is held and a recorded press has not yet
            // been used up by DragStarted or a release.
            if (e.LeftButton == MouseButtonState.Pressed && _isMouseDown == true)
            {
                // The advisor decides through IsDragArea whether the distance from the press point
                // counts as a drag.
                if (IsDragGesture(maybeDragSource, FlowDirectionManager.GetPosition(e, GetTopContainer() as FrameworkElement)))
                {
                    try
                    {
                        if (sender is ListBox)
                        {
                            ListBox listBoxSender = sender as ListBox;
                            //Clip preview의 경우 어쩔 수 없이 preview list에 ListBox Control을 적용했지만(문제가 있으면 다시 수정 필요)
                            //실제 종류로 넘어가는 object는 MultiDragListBox Control을 사용하는것을 감안함.
                            if (listBoxSender.Name != "ui_lsvMusicList" && listBoxSender.Name != "ui_lbxCoverWrapView" && listBoxSender.Name != "ui_lbxAlbumListBar")
                            {
                                return;
                            }
                            // A drag that began in the cover view does not start again over the
                            // music list.
                            if (((ListBox)_draggedData.SenderElement).Name == "ui_lbxCoverWrapView" && listBoxSender.Name == "ui_lsvMusicList")
                            {
                                return;
                            }
                            // ListBox drags need the selection flag from the press, and a press on
                            // the bare ScrollViewer never starts one.
                            if (_isListSelectionContainsIndex == true)
                            {
                                if (_dragStartElement is ScrollViewer)
                                {
                                    return;
                                }
                                DragStarted(maybeDragSource);
                            }
                        }
                        else if (sender is MultiDragListBoxItem)
                        {
                            MultiDragListBox parentListBox = null;
                            var presentMultiDragListBoxItem = sender as MultiDragListBoxItem;
                            // Items of a MultiDragListBox start a drag only inside the cover view
                            // and only after the press set the selection flag.
                            parentListBox = VisualTreeSearch.FindByParentType(presentMultiDragListBoxItem, typeof(MultiDragListBox)) as MultiDragListBox;
                            // cover list 에서 아이템 드래그시 return 하지 않는다.
                            if (parentListBox.Name != "ui_lbxCoverWrapView")
                            {
                                return;
                            }
                            var draggedParentListBox = VisualTreeSearch.FindByParentType(_draggedData.SenderElement, typeof(MultiDragListBox)) as MultiDragListBox;
                            // cover view 에서 드래깅한 아이템이 다른곳에 드랍하는 중에 list view 쪽으로 이동할 경우 return 한다.
                            if (draggedParentListBox.Name == "ui_lbxCoverWrapView" && parentListBox.Name == "ui_lsvMusicList")
                            {
                                return;
                            }
                            if (_isListSelectionContainsIndex == true)
                            {
                                DragStarted(maybeDragSource);
                            }
                        }
                        else if (sender is MultiDragListViewItem 
                            && VisualTreeSearch.FindByParentType((sender as MultiDragListViewItem), typeof(MultiDragListView)) != null
                            && (VisualTreeSearch.FindByParentType((sender as MultiDragListViewItem), typeof(MultiDragListView)) as MultiDragListView).Name == "ui_lsvMusicList")
                        {
                            MultiDragListView parentListBox = null;
                            var presentMultiDragListViewItem = sender as MultiDragListViewItem;
                            parentListBox = VisualTreeSearch.FindByParentType(presentMultiDragListViewItem, typeof(MultiDragListView)) as MultiDragListView;
                            if (parentListBox.Name == "ui_lsvMusicList")
                            {
                                var draggedParentListBox = VisualTreeSearch.FindByParentType(_draggedData.SenderElement, typeof(MultiDragListView)) as MultiDragListView;
                                // cover view 에서 드래깅한 아이템이 다른곳에 드랍하는 중에 list view 쪽으로 이동할 경우 return 한다.
                                if (draggedParentListBox.Name == "ui_lsvMusicList" && parentListBox.Name == "ui_lbxCoverWrapView")
                                {
                                    return;
                                }
                                if (_isListSelectionContainsIndex == true)
                                {
                                    DragStarted(maybeDragSource);
                                }
                            }
                        }
                        else
                        {
                            // Any other source, such as a widget icon or a LibraryChannelCtrlItem,
                            // starts dragging as soon as the gesture is recognized.
                            DragStarted(maybeDragSource);
                        }
                    }
                    catch
                    {

                    }
                    {
                        // This block runs after the try whenever a gesture was recognized; since
                        // DoDragDrop blocks until the drop ends, the status becomes
                        // MusicListIsDragging only after the drag, which keeps the release handler
                        // from collapsing the selection.
                        if (sender is ListBox) // ListBox가 타입일 때
                        {
                            ListBox listBoxSender = sender as ListBox;
                            if (listBoxSender.Name != "ui_lsvMusicList" && listBoxSender.Name != "ui_lbxCoverWrapView")
                            {
                                return;
                            }
                            if (e.LeftButton == MouseButtonState.Pressed && _isListSelectionContainsIndex == true)
                            {
                                // Clearing the flag means the same press is no longer treated as a
                                // plain click on release.
                                DragDropStatus = DragDropStausType.MusicListIsDragging;
                                _isListSelectionContainsIndex = false;
                            }
                        }
                        else if (sender is MultiDragListBoxItem)
                        {
                            //화면 플래쉬 생기는 문제 수정을 위해 추가 
                            // item의 타입이 바뀌었으므로 타입이 변경되야 이전과 같은 방식으로 작동한다
                            if (e.LeftButton == MouseButtonState.Pressed && _isListSelectionContainsIndex == true)
                            {
                                DragDropStatus = DragDropStausType.MusicListIsDragging;
                                _isListSelectionContainsIndex = false;
                            }
                        }
                        else if (sender is MultiDragListViewItem)
                        {
                            MultiDragListView parentListBox = null;
                            var presentMultiDragListViewItem = sender as MultiDragListViewItem;
                            parentListBox = VisualTreeSearch.FindByParentType(presentMultiDragListViewItem, typeof(MultiDragListView)) as MultiDragListView;

                            if (parentListBox != null && parentListBox.Name == "ui_lsvMusicList" && e.LeftButton == MouseButtonState.Pressed
                                && _isListSelectionContainsIndex == true)
                            {
                                DragDropStatus = DragDropStausType.MusicListIsDragging;
                                _isListSelectionContainsIndex = false;
                            }
                        }
                    }
                }
            }
        }

        ///<summary>
        ///<para>2차 Drag & Drop.</para>
        ///<para>This method actually starts Drag progress.</para>
        ///<pram name="uiElt">uiElt An UIElement Object to create DataObject is the parameter for init Drag & Drop.</pram>
        ///</summary>
        private static void DragStarted(UIElement uiElt)
        {
            // Clearing the press first keeps the move events raised during the drag from starting
            // another one.
            _isMouseDown = false;
            // 캡쳐하는 이유?
            // 노는 화면에서 drag 입력을 받게 하기 위해
            // WF의 HotEdge 상호작용을 못하게 하기 위해
            // 19.16, wf는 마우스 컨트롤이 활성화 되어 있을 때 이벤트를 받지 못함 ***** 중요 *********
            Mouse.Capture(uiElt);

            DragSourceAdvisorBase advisor = GetDragSource(uiElt);

            if (advisor == null)
            {
                return;
            }

            // A null data object from the advisor ends here with no preview and no drag.
            DataObject dataObject = advisor.GetDataObject(uiElt, _draggedData);
            if (dataObject == null)
            {
                return;
            }
            // Passes drop point in the data object.
            dataObject.SetData("OffsetPoint", _offsetPoint);

            // Creates preview adorner UI with the draggeddata.
            CreateDragSourcePreviewAdorner(_draggedData);

            // The preview is shown before StartDrag and DoDragDrop so it is visible from the first
            // drag event.
            advisor.StartDrag(_draggedData);

            DragDropEffects supportedEffect = advisor.SupportedEffects;


            if (_draggedData == null)
            {
                return;
            }
            try
            {
                //WA 영역에서 WinForm Interop 이 이 함수에서 Halting 되는 문제 발생
                DragDropEffects effects = DragDrop.DoDragDrop(_draggedData.Element, dataObject, supportedEffect);
                // FinishDrag receives the effect the drop reported; if DoDragDrop or FinishDrag
                // throws, the catch lets the cleanup below still run.
                advisor.FinishDrag(_draggedData, effects);
            }
            catch
            {
            }

            // Remove the preview adorner UI.
            RemovePreviewAdorner();
            Mouse.Capture(null);
            // Dropping the reference ends this drag's state; the next press creates new
            // DraggedData.
            _draggedData = null;
        }

        /// <summary>
        /// Check if it is dragging gesture.
        /// </summary>
        /// <param name="dragSource"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private static bool IsDragGesture(DependencyObject dragSource, Point point)
        {
            // Without a source advisor no movement counts as a drag.
            DragSourceAdvisorBase advisor = GetDragSource(dragSource);

            if (advisor == null)
            {
                return false;
            }

            // Checks whether or not the gesture is dragging.
            return advisor.IsDragArea(_dragStartPoint, point);
        }

        /// <summary>
        /// Returns Top container UI element.
        /// </summary>
        /// <returns></returns>
        private static UIElement GetTopContainer()
        {
            // All positions and adorners use the main window's Content as their shared coordinate
            // space and adorner host.
            return Application.Current.MainWindow.Content as UIElement;
        }

        /// <summary>
        /// Creates preview adorner UI at original position.
        /// </summary>
        /// <param name="draggedData"></param>
        private static void CreateDragSourcePreviewAdorner(DraggedData draggedData)
        {
            if (draggedData == null)
            {
                return;
            }

            // The sender element, not the dragged child, carries the advisor, so the lookup uses
            // SenderElement.
            DragSourceAdvisorBase advisor = GetDragSource(draggedData.SenderElement);

            if (advisor == null)
            {
                return;
            }
            //여기가 드래그 썸네일
            UIElement visualFeedback = advisor.GetNotDropVisualFeedback(draggedData);

            // Creates preview(adorner) UI.
            CreatePreviewAdorner(GetTopContainer(), visualFeedback);

            // Allows to drop on main UI.
            AllowDropOfMain();
        }

        /// <summary>
        /// Called whenever a target preview replaces the source preview: removes the overlay and
        /// stops ui_cvsMain from handling drag-over.
        /// </summary>
        private static void RemoveDragSourcePrivewAdorner()
        {
            RemovePreviewAdorner();
            DisallowDropOfMain();
        }

        private static void CreatePreviewAdorner(UIElement adornedElt, UIElement feedbackUI)
        {
            // if there is an existing preview adorner, removes it.
            RemovePreviewAdorner();

            // Disables DragOver handler of main container.
            DisallowDropOfMain();
            // Snapshots the left Ctrl and Shift keys so IsKeyChange can detect a change during the
            // drag.
            _keyLeftCtrl = Keyboard.IsKeyDown(Key.LeftCtrl);
            _keyLeftShift = Keyboard.IsKeyDown(Key.LeftShift);

            UIElement topContainer = GetTopContainer();

            AdornerLayer layer = AdornerLayer.GetAdornerLayer(topContainer);
            // With no adorner layer above the top container there is no preview, and _overlayElt
            // stays null.
            if (layer == null)
            {
                return;
            }
            // The layer is forced left-to-right while the preview is shown; RemovePreviewAdorner
            // restores the direction from FlowDirectionManager.IsReverse.
            layer.FlowDirection = FlowDirection.LeftToRight;
            _overlayElt = new DropPreviewAdorner(feedbackUI, adornedElt);
            layer.Add(_overlayElt);
        }

        private static void RemovePreviewAdorner()
        {
            if (_overlayElt != null)
            {
                UIElement topContainer = GetTopContainer();

                AdornerLayer layer = AdornerLayer.GetAdornerLayer(topContainer);
                if (layer != null)
                {
                    layer.Remove(_overlayElt);
                    if (FlowDirectionManager.IsReverse)
                    {
                        layer.FlowDirection = FlowDirection.RightToLeft;
                    }
                    else
                    {
                        layer.FlowDirection = FlowDirection.LeftToRight;
                    }
                }

                _overlayElt = null;
            }
        }

        private static void AllowDropOfMain()
        {
            // ui_cvsMain is looked up by name under the top container; if it is missing, nothing
            // changes and _isAllowedMainAdorner keeps its value.
            UIElement topContainer = VisualTreeSearch.GetDescendantByName(GetTopContainer(), "ui_cvsMain") as UIElement;

            if (topContainer == null)
            {
                return;
            }

            topContainer.AllowDrop = true;
            // Because CreatePreviewAdorner always calls DisallowDropOfMain first, this handler is
            // attached at most once per shown source preview.
            topContainer.DragOver += new DragEventHandler(TopContainer_DragOver);
            _isAllowedMainAdorner = true;
        }

        private static void DisallowDropOfMain()
        {
            UIElement topContainer = VisualTreeSearch.GetDescendantByName(GetTopContainer(), "ui_cvsMain") as UIElement;

            if (topContainer == null)
            {
                return;
            }
            topContainer.DragOver -= new DragEventHandler(TopContainer_DragOver);
            topContainer.AllowDrop = false;
            _isAllowedMainAdorner = false;
        }

        /// <summary>
        /// Moves the source preview with the cursor over areas that are not drop targets, and marks
        /// the event handled.
        /// </summary>
        private static void TopContainer_DragOver(object sender, DragEventArgs e)
        {
            if (_overlayElt == null)
            {
                return;
            }
            Point position = e.GetPosition(GetTopContainer());
            _overlayElt.Left = position.X;
            _overlayElt.Top = position.Y;

            e.Handled = true;
        }

        /// <summary>
        /// Ctrl 또는 Shift Key가 변경 되었는지?
        /// 변경되었다면 DoDragDrop에서 처리가 안되기 때문에.. 직접 처리한다 ;;-_-!!
        /// </summary>
        /// <returns></returns>
        private static bool IsKeyChange()
        {
            // Returns true once per change, because the snapshot is updated before returning; e.g.
            // pressing Ctrl mid-drag makes exactly one DragOver rebuild the target preview. Only
            // the left-hand keys are watched.
            if (_keyLeftCtrl != Keyboard.IsKeyDown(Key.LeftCtrl) || _keyLeftShift != Keyboard.IsKeyDown(Key.LeftShift))
            {
                _keyLeftCtrl = Keyboard.IsKeyDown(Key.LeftCtrl);
                _keyLeftShift = Keyboard.IsKeyDown(Key.LeftShift);

                return true;
            }
            return false;
        }

        /// <summary>
        /// 라이브러리 리스트의 현재 Index 가져오기.
        /// </summary>
        /// <param name="lbx"></param>
        /// <param name="getPosition"></param>
        /// <returns></returns>
        private static int GetCurrentIndex(ListBox lbx, GetPositionDelegate getPosition)
        {
            // Linear scan that returns the first realized item whose bounds contain the cursor, or
            // -1 when none does or containers are not generated; e.g. with the cursor over the
            // third item the result is 2.
            int index = -1;

            for (int i = 0; i < lbx.Items.Count; i++)
            {
                ListBoxItem item = GetListBoxItem(lbx, i);

                if (item != null && IsMouseOverTarget(item, getPosition))
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// List Box Item 에 마우스가 걸려있는 지를 판단한다.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="getPosition"></param>
        /// <returns>bool값</returns>
        private static bool IsMouseOverTarget(Visual target, GetPositionDelegate getPosition)
        {
            // The bounds and the mouse position are both in the item's own coordinate space, so no
            // transform is needed.
            Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
            Point mousePos = getPosition((IInputElement)target);
            return bounds.Contains(mousePos);
        }

        /// <summary>
        /// 해당 인덱스의 ListBoxItem 정보.
        /// </summary>
        /// <param name="lbx"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private static ListBoxItem GetListBoxItem(ListBox lbx, int index)
        {
            // Until the generator has produced containers no item can be looked up and the caller
            // gets null; ContainerFromIndex also returns null for items that are not realized,
            // such as virtualized ones off screen.
            if (lbx.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return null;
            }

            return lbx.ItemContainerGenerator.ContainerFromIndex(index) as ListBoxItem;
        }

        private static ListBoxItem GetListBoxItem(ListBox lbx, DataRowView item)
        {
            // Same generator check, but the container is found by its DataRowView item instead of
            // by index.
            if (lbx.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return null;
            }

            return lbx.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
        }
    }
}
