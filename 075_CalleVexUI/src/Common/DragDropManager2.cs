/*
 * Attached properties turn WPF elements into drag sources and drop targets that are driven by
 * advisor objects. Setting an advisor hooks mouse or drag events onto the element that actually
 * receives input, which for data grids and items controls is the content of their inner scroll
 * viewer. A mapping from that input element back to the element holding the advisor lets the
 * handlers find the advisor. A drag starts after a mouse-down on a source and a move the advisor
 * accepts, then runs DragDrop.DoDragDrop while one preview adorner floats over the main window
 * content. Drop-target handlers swap the source's preview for the target's feedback and pass the
 * drop to the target advisor, and all drag state lives in static fields, so one drag is tracked at
 * a time.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Linq;
using System.Windows.Documents;

using CalleVex.Common.Util;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Common
{
    public static class DragDropManager2
    {
        /// <summary>
        /// Created on mouse-down of a draggable source, handed to the advisor and the source
        /// preview during the drag, and set back to null once DoDragDrop returns.
        /// </summary>
        private static DraggedData2 _draggedData;
        /// <summary>
        /// Mouse-down position relative to the main window content; the advisor's IsDragArea
        /// compares it with later positions to decide when a drag begins.
        /// </summary>
        private static Point _dragStartPoint;

        /// <summary>
        /// True while the source's no-drop preview is shown and the main canvas accepts drags; it
        /// makes DragOver on a target swap in the target's own feedback.
        /// </summary>
        private static bool _isAllowedMainAdorner;

        /// <summary>
        /// Cleared on mouse-up and again as the drag starts, so one press starts at most one drag.
        /// </summary>
        private static bool _isMouseDown = false;   // Represents whether the mouse is down or not

        /// <summary>
        /// Taken from the mouse-down position within the clicked element, stored in the data object
        /// as "OffsetPoint", read back on drag enter and reset to (0,0) after a drop.
        /// </summary>
        private static Point _offsetPoint = new Point(0, 0);    // Used for preserving the offset clicked on the draged items

        #region Dependency Properties

        /// <summary>
        /// Its change callback hooks or unhooks the mouse handlers that start drags.
        /// </summary>
        public static DependencyProperty DragSourceProperty = DependencyProperty.RegisterAttached(
            "DragSource", typeof(DragSourceAdvisorBase2), typeof(DragDropManager2),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDragSourceChanged)));
        /// <summary>
        /// Its change callback hooks or unhooks the preview drag events and AllowDrop on the
        /// resolved input element.
        /// </summary>
        public static DependencyProperty DropTargetProperty = DependencyProperty.RegisterAttached(
            "DropTarget", typeof(DropTargetAdvisorBase2), typeof(DragDropManager2),
            new FrameworkPropertyMetadata(new PropertyChangedCallback(OnDropTargetChanged)));
        #endregion

        #region Dependency Property Helper
        // Sets the advisor that makes the UIElement a drag source of drag and drop operation
        public static void SetDragSource(DependencyObject depObj, DragSourceAdvisorBase2 advisor)
        {
            depObj.SetValue(DragSourceProperty, advisor);
        }

        // Sets the advisor that makes the UIElement a drop target of drag and drop operation
        public static void SetDropTarget(DependencyObject depObj, DropTargetAdvisorBase2 advisor)
        {
            depObj.SetValue(DropTargetProperty, advisor);
        }

        /// <summary>
        /// Returns null when the property is unset.
        /// </summary>
        public static DragSourceAdvisorBase2 GetDragSource(DependencyObject depObj)
        {
            return (depObj.GetValue(DragSourceProperty) as DragSourceAdvisorBase2);
        }

        public static DropTargetAdvisorBase2 GetDropTarget(DependencyObject depObj)
        {
            return (depObj.GetValue(DropTargetProperty) as DropTargetAdvisorBase2);
        }
        #endregion

        #region Dependency Property Changed Event Handler
        /// <summary>
        /// Handlers are hooked only on a change from null to an advisor and unhooked only on a
        /// change from an advisor to null; replacing one advisor with another goes through neither
        /// branch. Every change, clears included, subscribes one more LayoutUpdated handler.
        /// </summary>
        private static void OnDragSourceChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            UIElement uiElt = depObj as UIElement;

            // After each layout pass the input element is resolved again, so the handlers move
            // when templated parts such as a scroll viewer's content appear or change.
            uiElt.LayoutUpdated += (s, ev) => sourceElt_LayoutUpdated(uiElt, ev);

            if (args.NewValue != null && args.OldValue == null)
            {
                AddSourceAdvisorUI(uiElt, (args.NewValue as DragSourceAdvisorBase2));
            }
            else if(args.NewValue == null && args.OldValue != null)
            {
                RemoveSourceAdvisorUI(uiElt);
            }
        }

        /// <summary>
        /// Resolves the current input element and unhooks from it, together with its mapping entry.
        /// </summary>
        private static void RemoveSourceAdvisorUI(UIElement sourceElt)
        {
            UIElement dragableUI = GetDragAdnDropUIWitdSourceUIStrategy(sourceElt);

            RemoveDragableUI(dragableUI);
        }

        /// <summary>
        /// Takes the drag handlers off the element that receives them and drops its mapping.
        /// </summary>
        private static void RemoveDragableUI(UIElement dragableUI)
        {
            // Removing a new delegate works because delegates to the same static method compare
            // equal; removing a handler that was never added does nothing.
            dragableUI.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(DragSource_PreviewMouseLeftButtonDown);
            dragableUI.PreviewMouseMove -= new MouseEventHandler(DragSource_PreviewMouseMove);
            dragableUI.PreviewMouseUp -= new MouseButtonEventHandler(DragSource_PreviewMouseUp);

            SouceUIDragUIMapper.RemoveDragableUI(dragableUI);
        }

        /// <summary>
        /// Handlers are attached even with a null advisor, but the mapping is only written when an
        /// advisor exists, and without a mapping GetSourceAdvisor finds no advisor for the input
        /// element.
        /// </summary>
        private static void AddSourceAdvisorUI(UIElement sourceElt, DragSourceAdvisorBase2 advisor)
        {
            UIElement dragableUI = GetDragAdnDropUIWitdSourceUIStrategy(sourceElt);

            dragableUI.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(DragSource_PreviewMouseLeftButtonDown);
            dragableUI.PreviewMouseMove += new MouseEventHandler(DragSource_PreviewMouseMove);
            dragableUI.PreviewMouseUp += new MouseButtonEventHandler(DragSource_PreviewMouseUp);

            if (advisor != null)
            {
                advisor.AdvisorUI = sourceElt;
                advisor.DragedSourceUI = dragableUI;

                // Handlers receive the input element as sender, so this entry is how they get back
                // to the element that carries the advisor.
                SouceUIDragUIMapper.AddMapInfo(dragableUI, sourceElt);
            }
        }

        /// <summary>
        /// Sender is the element holding the advisor. If the mapped input element still equals the
        /// freshly resolved one, nothing happens. Otherwise both are unhooked, the new one too so
        /// it is never subscribed twice, then hooked again. For example, a DataGridControl resolves
        /// to itself before its template exists and to its scroll viewer's content afterwards, so
        /// the handlers move there.
        /// </summary>
        private static void sourceElt_LayoutUpdated(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            UIElement source = sender as UIElement;

            UIElement appliedUI = SouceUIDragUIMapper.GetDragableUI(source);
            UIElement dragDropUI = GetDragAdnDropUIWitdSourceUIStrategy(source);
            if (object.Equals(appliedUI, dragDropUI))
            {
                return;
            }

            // Once the property has been cleared, nothing is hooked again.
            var sourceAdvisor = GetDragSource(sender as DependencyObject); 
            if (sourceAdvisor == null)
                return;

            if (appliedUI != null)
                RemoveDragableUI(appliedUI);

            RemoveDragableUI(dragDropUI);
            AddSourceAdvisorUI(source, sourceAdvisor);
        }

        /// <summary>
        /// Picks the element that receives input: for an Xceed DataGridControl the content of its
        /// "PART_ScrollViewer", for a TreeView the tree itself, for other ItemsControls the content
        /// of a ScrollViewer found below them. When none of these apply or no part is found, as
        /// before a template is applied, the element itself is used.
        /// </summary>
        private static UIElement GetDragAdnDropUIWitdSourceUIStrategy(UIElement element)
        {
            if (element is Xceed.Wpf.DataGrid.DataGridControl)
            {
                // The named part must be a DataGridScrollViewer; otherwise this falls through to
                // returning the grid itself.
                UIElement descendant = VisualTreeSearch.GetDescendantByName(element, "PART_ScrollViewer")
                    as Xceed.Wpf.DataGrid.Views.DataGridScrollViewer;
                if (descendant != null)
                {
                    return (descendant as ContentControl).Content as UIElement;
                }
            }
            // itemscontrol is parent of treeview 
            // use the treeview itself rather than its scrollviewer.
            else if (element is TreeView)
            {
                return element;
            }
            else if (element is ItemsControl)
            {
                var descendant = VisualTreeSearch.GetDescendantByType(element, typeof(ScrollViewer)) as ScrollViewer;
                if (descendant != null)
                {
                    return descendant.Content as UIElement;
                }
            }
            return element;
        }

        /// <summary>
        /// Same null/non-null transitions as for sources, but with no LayoutUpdated step, so the
        /// input element is resolved once at the time the property is set.
        /// </summary>
        private static void OnDropTargetChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            UIElement uiElt = depObj as UIElement;

            if (args.NewValue != null && args.OldValue == null)
            {
                UIElement dropableUI = GetDragAdnDropUIWitdSourceUIStrategy(uiElt);

                dropableUI.PreviewDragEnter += new DragEventHandler(DropTarget_PreviewDragEnter);
                dropableUI.PreviewDragOver += new DragEventHandler(DropTarget_PreviewDragOver);
                dropableUI.PreviewDragLeave += new DragEventHandler(DropTarget_PreviewDragLeave);
                dropableUI.PreviewDrop += new DragEventHandler(DropTarget_PreviewDrop);
                // Without AllowDrop, WPF raises no drag events on the element.
                dropableUI.AllowDrop = true;

                DropTargetAdvisorBase2 advisor = args.NewValue as DropTargetAdvisorBase2;
                if (advisor != null)
                {
                    advisor.AdvisorUI = uiElt;
                    advisor.DropTargetUI = dropableUI;
                    // Dictionary.Add throws if the same input element is registered twice without
                    // being removed in between.
                    DragDropManager2.TargetUIDropUIMapper.AddMapInfo(dropableUI, uiElt);
                }
            }
            else if (args.NewValue == null && args.OldValue != null)
            {
                UIElement dropableUI = GetDragAdnDropUIWitdSourceUIStrategy(uiElt);

                dropableUI.PreviewDragEnter -= new DragEventHandler(DropTarget_PreviewDragEnter);
                dropableUI.PreviewDragOver -= new DragEventHandler(DropTarget_PreviewDragOver);
                dropableUI.PreviewDragLeave -= new DragEventHandler(DropTarget_PreviewDragLeave);
                dropableUI.PreviewDrop -= new DragEventHandler(DropTarget_PreviewDrop);
                dropableUI.AllowDrop = false;

                DragDropManager2.TargetUIDropUIMapper.RemoveDropableUI(dropableUI);
            }
        }
        #endregion

        #region DropTarget_Event Handler
        /// <summary>
        /// Runs only for data the advisor accepts. The drop position is the pointer relative to the
        /// target minus the pointer relative to the preview adorner, which is the adorner's origin
        /// within the target: a pointer at (120,80) in the target and (20,10) in the adorner gives
        /// (100,70).
        /// </summary>
        static void DropTarget_PreviewDrop(object sender, DragEventArgs e)
        {
            if (UpdateEffects(sender, e) == false)
                return;

            DropTargetAdvisorBase2 advisor = GetTargetAdvisor(sender);
            Point dropPosition = e.GetPosition(sender as UIElement);

            Point relativeDropPoint = e.GetPosition(_overlayElt);

            dropPosition.X -= relativeDropPoint.X;
            dropPosition.Y -= relativeDropPoint.Y;

            advisor.OnDropCompleted(e.Data, dropPosition);

            RemovePreviewAdorner();
            _offsetPoint = new Point(0, 0);
        }

        /// <summary>
        /// WPF also raises DragLeave when the pointer crosses between child elements, so the
        /// target's bounds are checked with a 2-pixel margin. The source preview returns only near
        /// or past the edge: on a 300-wide target, X = 299 is above 298 and counts as leaving.
        /// </summary>
        static void DropTarget_PreviewDragLeave(object sender, DragEventArgs e)
        {
            if (IsScrollViewer(sender))
                return;

            if (UpdateEffects(sender, e) == false)
                return;

            DropTargetAdvisorBase2 tAdvisor = GetTargetAdvisor(sender);
            Point pt = MouseUtilities.GetMousePosition(tAdvisor.DropTargetUI);
            if (pt.X < 2 || pt.Y < 2 || pt.X > ((FrameworkElement)tAdvisor.DropTargetUI).ActualWidth - 2 || pt.Y > ((FrameworkElement)tAdvisor.DropTargetUI).ActualHeight - 2)
            {
                RemoveDragSourcePrivewAdorner();
                CreateDragSourcePreviewAdorner(_draggedData);
            }
        }

        /// <summary>
        /// The target adorner is rebuilt while the source preview is still up, or when left Ctrl or
        /// Shift changes state; in every case the current adorner then follows the pointer in
        /// main-content coordinates.
        /// </summary>
        private static void DropTarget_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (IsScrollViewer(sender))
                return;

            if (UpdateEffects(sender, e) == false)
                return;

            if (_isAllowedMainAdorner || IsKeyChange())
                CreateDropTargetAdorner(sender, e);

            Point position = e.GetPosition(GetTopContainer());
            _overlayElt.Left = position.X;
            _overlayElt.Top = position.Y;
        }

        /// <summary>
        /// Reads the grab offset and creates the target adorner when the pointer is within 2 pixels
        /// of the target's edge, that is, a real entry from outside, or when no adorner exists;
        /// entries from inner child elements keep the current one.
        /// </summary>
        static void DropTarget_PreviewDragEnter(object sender, DragEventArgs e)
        {
            if (IsScrollViewer(sender))
                return;

            if (UpdateEffects(sender, e) == false)
                return;

            _offsetPoint = GetOffsetPoint(e.Data);

            DropTargetAdvisorBase2 tAdvisor = GetTargetAdvisor(sender);
            var pt = MouseUtilities.GetMousePosition(tAdvisor.DropTargetUI);
            if (pt.X < 2 || pt.Y < 2 || pt.X > ((FrameworkElement)tAdvisor.DropTargetUI).ActualWidth - 2 || pt.Y > ((FrameworkElement)tAdvisor.DropTargetUI).ActualHeight - 2
                || _overlayElt == null)
            {
                CreateDropTargetAdorner(sender, e);
            }
        }

        /// <summary>
        /// Expects the "OffsetPoint" entry written by DragStarted; the cast to Point needs that
        /// entry to be present.
        /// </summary>
        private static Point GetOffsetPoint(IDataObject obj)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException("obj");
            }
            Point offsetPoint = (Point)obj.GetData("OffsetPoint");

            return offsetPoint;
        }

        /// <summary>
        /// Returns false only when the target advisor rejects the data. Neither Move nor Copy
        /// allowed gives None; both allowed gives Copy with Ctrl held and Move without, so
        /// Move|Copy plus Ctrl yields Copy. With only one of them allowed, Effects is left as WPF
        /// set it.
        /// </summary>
        private static bool UpdateEffects(object uiObject, DragEventArgs e)
        {
            if (uiObject == null)
            {
                throw new System.ArgumentNullException("uiObject");
            }
            if (e == null)
            {
                throw new System.ArgumentNullException("e");
            }

            DropTargetAdvisorBase2 advisor = GetTargetAdvisor(uiObject);
            if (advisor.IsValidDataObject(e.Data) == false)
            {
                return false;
            }
            if ((e.AllowedEffects & DragDropEffects.Move) == 0 &&
                (e.AllowedEffects & DragDropEffects.Copy) == 0)
            {
                e.Effects = DragDropEffects.None;
                return true;
            }
            if (((e.AllowedEffects & DragDropEffects.Move) != 0) &&
                ((e.AllowedEffects & DragDropEffects.Copy) != 0))
            {
                // CTRL        -> DragDropEffects.Copy
                // otherwise   -> DragDropEffects.Move
                if ((e.KeyStates & DragDropKeyStates.ControlKey) !=0)
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = DragDropEffects.Move;
                }
            }
            return true;
        }

        /// <summary>
        /// Removing the source preview also clears _isAllowedMainAdorner, which stops DragOver from
        /// rebuilding the adorner on every event.
        /// </summary>
        private static void CreateDropTargetAdorner(object sender, DragEventArgs e)
        {
            RemoveDragSourcePrivewAdorner(); // Remove Drag Source Preview 

            UIElement feedbackUI = GetTargetAdvisor(sender).GetVisualFeedback(e.Data);

            CreatePreviewAdorner(GetTopContainer(), feedbackUI);
        }

        #endregion

        #region RegionDragSource_Event Handler
        /// <summary>
        /// Only a pressed left button that both advisor checks accept records the drag's starting
        /// state; the drag itself waits for a move.
        /// </summary>
        public static void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                var advisor = GetSourceAdvisor(sender);
                // The advisor sees both the input element and the element the event originated
                // from.
                if (advisor.IsDraggable(sender as UIElement, e.Source as UIElement) == false)
                    return;

                if (advisor.CanDraggable(e) == false)
                    return;

                _draggedData = new DraggedData2 { AdvisorElement = advisor.AdvisorUI, SourceWidgetName = advisor.SourceWidgetName, DraggedItems = new DraggedItemCollection() };

                _dragStartPoint = e.GetPosition(GetTopContainer());

                // Measured against the clicked element, so the preview can keep the grab point
                // under the pointer.
                _offsetPoint = e.GetPosition(e.Source as UIElement);

                _isMouseDown = true;
            }
        }

        private static void DragSource_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            _isMouseDown = false;
        }

        /// <summary>
        /// A drag starts on the first move after mouse-down that the advisor counts as leaving the
        /// drag area.
        /// </summary>
        private static void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            UIElement sourceUI = sender as UIElement;

            if (_isMouseDown && IsDragGesture(sourceUI, e.GetPosition(GetTopContainer())))
            {
                if (IsScrollViewer(sender))
                    return;

                DragStarted(sourceUI);
            }
        }

        /// <summary>
        /// The mouse is captured, the data object is built with the grab offset, and the source
        /// preview is shown before StartDrag. DoDragDrop blocks until drop or cancel, with all
        /// target handlers running inside it; FinishDrag then gets the resulting effects, and the
        /// adorner, capture and dragged data are cleared.
        /// </summary>
        private static void DragStarted(UIElement uiElt)
        {
            _isMouseDown = false;

            Mouse.Capture(uiElt);

            var advisor = GetSourceAdvisor(uiElt);
            DataObject dataObj = advisor.GetDataObject(uiElt, _draggedData);
            dataObj.SetData("OffsetPoint", _offsetPoint);

            CreateDragSourcePreviewAdorner(_draggedData);

            advisor.StartDrag(_draggedData);

            DragDropEffects supportedEffects = advisor.SupportedEffects;

            DragDropEffects resultEffects = DragDrop.DoDragDrop(advisor.DragedSourceUI as DependencyObject, dataObj, supportedEffects);

            advisor.FinishDrag(_draggedData, resultEffects);

            RemovePreviewAdorner();

            Mouse.Capture(null);

            _draggedData = null;
        }

        /// <summary>
        /// The threshold is the advisor's; the start point comes from mouse-down in main-content
        /// coordinates.
        /// </summary>
        private static bool IsDragGesture(DependencyObject dragSource, Point point)
        {
            var advisor = GetSourceAdvisor(dragSource);
            return advisor.IsDragArea(_dragStartPoint, point);
        }

        #endregion

        #region Drag Drop Manager Helper

        #region Advisor Helper


        /// <summary>
        /// Two parallel lists: index i pairs an input element with its advisor element, so adds and
        /// removes must change both lists at the same index. Duplicates are allowed; lookups and
        /// removal use the first match.
        /// </summary>
        internal class SouceUIDragUIMapper
        {
            static readonly List<UIElement> _advisorUIs = new List<UIElement>();
            static readonly List<UIElement> _dragableUIs = new List<UIElement>();
            static readonly List<AdvisorUIInfo> _advisorUIInfos = new List<AdvisorUIInfo>();
            public static void AddMapInfo(UIElement dragableUI, UIElement sourceAdvisorUI)
            {
                _advisorUIs.Add(sourceAdvisorUI);
                _dragableUIs.Add(dragableUI);
            }

            /// <summary>
            /// Linear search by input element; null if it is not mapped.
            /// </summary>
            public static UIElement GetSourceAdvisorUI(UIElement dragableUI)
            {
                int findIdx = _dragableUIs.FindIndex(
                    new Predicate<UIElement>(d => { return object.Equals(d, dragableUI); }));

                if(findIdx>=0)
                    return _advisorUIs[findIdx];

                return null;
            }

            public static void RemoveDragableUI(UIElement dragableUI)
            {
                int findIdx = _dragableUIs.FindIndex(
                    new Predicate<UIElement>(d => { return object.Equals(d, dragableUI); }));

                if (findIdx >= 0)
                {
                    _advisorUIs.RemoveAt(findIdx);
                    _dragableUIs.RemoveAt(findIdx);
                }
            }

            public static bool IsPartOfAdvisorUI(UIElement dragableUI)
            {
                return _dragableUIs.Contains(dragableUI);
            }

            /// <summary>
            /// Reverse lookup by advisor element, used to detect that the input element has changed
            /// after layout.
            /// </summary>
            public static UIElement GetDragableUI(UIElement advisorUI)
            {
                int findIdx = _advisorUIs.FindIndex(
                    new Predicate<UIElement>(d => { return object.Equals(d, advisorUI); }));

                if (findIdx >= 0)
                    return _dragableUIs[findIdx];

                return null;
            }
        }
        /// <summary>
        /// One entry per input element, keyed by it, pointing to the element that carries the drop
        /// advisor.
        /// </summary>
        internal class TargetUIDropUIMapper
        {
            static readonly Dictionary<UIElement, UIElement> _maps = new Dictionary<UIElement, UIElement>();

            public static void AddMapInfo(UIElement dropableUI, UIElement targetAdvisorUI)
            {

                _maps.Add(dropableUI, targetAdvisorUI);
            }

            public static UIElement GetTargetAdvisorUI(UIElement dropableUI)
            {
                UIElement advisorUI;
                if (_maps.TryGetValue(dropableUI, out advisorUI))
                    return advisorUI;
                else
                    return null;
            }

            public static void RemoveDropableUI(UIElement dropableUI)
            {
                _maps.Remove(dropableUI);
            }
        }

        internal class AdvisorUIInfo
        {
            public UIElement AdvisorUI { get; set; }
            public UIElement ActionUI { get; set; }
        }
       
        
        

        #endregion

        #region Source Target Uiobject Functions

        /// <summary>
        /// Compares the current left Ctrl and Shift states with the last snapshot, which
        /// CreatePreviewAdorner also takes. With a snapshot of Ctrl up, pressing left Ctrl returns
        /// true once and updates the snapshot; later calls return false until a key changes again.
        /// Right-hand keys are not checked.
        /// </summary>
        private static bool IsKeyChange()
        {
            if (_keyLeftCtrl == Keyboard.IsKeyDown(Key.LeftCtrl) &&
                _keyLeftShift == Keyboard.IsKeyDown(Key.LeftShift))
                return false;

            _keyLeftCtrl = Keyboard.IsKeyDown(Key.LeftCtrl);
            _keyLeftShift = Keyboard.IsKeyDown(Key.LeftShift);

            return true;
        }

        /// <summary>
        /// Exact type match, so subclasses of ScrollViewer return false.
        /// </summary>
        private static bool IsScrollViewer(object element)
        {
            return element.GetType().Equals(typeof(ScrollViewer));
        }

        #endregion

        #endregion

        #region Adorner_Region

        /// <summary>
        /// The single preview adorner, showing either the source's no-drop feedback or the target's
        /// feedback; null when none is shown.
        /// </summary>
        private static DropPreviewAdorner _overlayElt;
        private static bool _keyLeftShift;
        private static bool _keyLeftCtrl;

        /// <summary>
        /// All positions and the adorner layer are taken relative to the main window's content.
        /// </summary>
        private static UIElement GetTopContainer()
        {
            return Application.Current.MainWindow.Content as UIElement;
        }

        /// <summary>
        /// Goes from the input element through the mapping to the advisor element, then reads its
        /// attached property.
        /// </summary>
        private static DragSourceAdvisorBase2 GetSourceAdvisor(object sender)
        {
            var uiElt = SouceUIDragUIMapper.GetSourceAdvisorUI(sender as UIElement);
            return GetDragSource(uiElt as DependencyObject);
        }

        private static DropTargetAdvisorBase2 GetTargetAdvisor(object sender)
        {
            var uiElt = TargetUIDropUIMapper.GetTargetAdvisorUI(sender as UIElement);
            return GetDropTarget(uiElt as DependencyObject);
        }

        /// <summary>
        /// Does nothing without dragged data or a source advisor. Otherwise it shows the source's
        /// no-drop feedback and opens the main canvas to drags so the adorner follows the pointer
        /// outside any target.
        /// </summary>
        private static void CreateDragSourcePreviewAdorner(DraggedData2 draggedData)
        {
            if (draggedData == null)
                return;

            var advisor = GetDragSource(draggedData.AdvisorElement);
            if (advisor == null)
                return;

            UIElement feedbackUI = advisor.GetNotDropVisualFeedback(draggedData);
            CreatePreviewAdorner(GetTopContainer(), feedbackUI);
            AllowDropOfMain();
        }

        private static void RemoveDragSourcePrivewAdorner()
        {
            RemovePreviewAdorner();
            DisallowDropOfMain();  // Disallow drops onto the main window.
        }

        /// <summary>
        /// At most one adorner exists, since any previous one is removed first; the key snapshot
        /// taken here is the baseline for IsKeyChange.
        /// </summary>
        private static void CreatePreviewAdorner(UIElement adornedElt, UIElement feedbackUI)
        {
            RemovePreviewAdorner();

            _keyLeftCtrl = Keyboard.IsKeyDown(Key.LeftCtrl);
            _keyLeftShift = Keyboard.IsKeyDown(Key.LeftShift);

            UIElement topContainer = GetTopContainer();

            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(topContainer);
            _overlayElt = new DropPreviewAdorner(feedbackUI, adornedElt);
            adornerLayer.Add(_overlayElt);
        }

        private static void RemovePreviewAdorner()
        {
            if (_overlayElt != null)
            {
                UIElement topContainer = GetTopContainer();
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(topContainer);
                adornerLayer.Remove(_overlayElt);
                _overlayElt = null;
            }
        }

        /// <summary>
        /// Each call adds one DragOver handler to the "ui_cvsMain" canvas, and DisallowDropOfMain
        /// removes one.
        /// </summary>
        private static void AllowDropOfMain()
        {
            var ui_cvsMain = VisualTreeSearch.GetDescendantByName(GetTopContainer(), "ui_cvsMain") as UIElement;
            ui_cvsMain.AllowDrop = true;
            ui_cvsMain.DragOver += new DragEventHandler(TopContainer_DragOver);

            _isAllowedMainAdorner = true;
        }

        private static void DisallowDropOfMain()
        {
            var ui_cvsMain = VisualTreeSearch.GetDescendantByName(GetTopContainer(), "ui_cvsMain") as UIElement;
            ui_cvsMain.DragOver -= new DragEventHandler(TopContainer_DragOver);
            ui_cvsMain.AllowDrop = false;

            _isAllowedMainAdorner = false;
        }

        /// <summary>
        /// Target handlers use tunneling preview events and run first; this one moves the adorner
        /// over the rest of the canvas and marks the event handled.
        /// </summary>
        private static void TopContainer_DragOver(object sender, DragEventArgs e)
        {
            if (_overlayElt == null)
                return;

            Point position = e.GetPosition(GetTopContainer());
            _overlayElt.Left = position.X;
            _overlayElt.Top = position.Y;
            e.Handled = true;
        }
        #endregion


    }
}
