/*
 * A ListBox whose item containers are ListItemControl. It adds four context-menu visibility flags,
 * a drag-drop flag and a read-only record of the most recently selected item. Handlers attached in
 * code do three things: cancel the context menu when nothing is selected or no menu flag is
 * Visible, clear a multi-selection when the user clicks empty space, and run
 * StoreUITemplate.PlaybackCommand on a double-clicked Song element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using StoreUI_ko_KR.Common;

namespace StoreUI_ko_KR.List
{
    /// <summary>
    /// 리스트 컨트롤 클래스
    /// 선택된 항목과 메뉴 가시화 여부에 따라 컨텍스트 메뉴 표시를 제어하고,
    /// 곡 항목을 더블 클릭하면 재생한다.
    /// 빈 영역을 클릭하면 선택을 해제한다.
    /// </summary>
    public partial class ListBoxControl : ListBox
    {
        #region Constructor
        public ListBoxControl()
        {
            InitializeComponent();
            // Handlers are attached in code and removed on Unloaded; a control that is loaded
            // again after unloading has them attached again on Loaded.
            AttachHandlers();
            this.Loaded += new RoutedEventHandler(ListBoxControl_Loaded);
        }

        /// <summary>
        /// Detaching before attaching keeps each handler attached only once. The constructor has
        /// already attached them, and removing a handler that is not attached does nothing.
        /// </summary>
        private void ListBoxControl_Loaded(object sender, RoutedEventArgs e)
        {
            ListBox_Unloaded(sender, e);
            AttachHandlers();
        }

        private void AttachHandlers()
        {
            this.ContextMenuOpening += new ContextMenuEventHandler(ListBoxControl_ContextMenuOpening);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(ListBoxControl_MouseLeftButtonDown);
            this.MouseDoubleClick += new MouseButtonEventHandler(ListBoxControl_MouseDoubleClick);
        }

        /// <summary>
        /// Fresh delegate instances still remove the earlier ones, because delegates compare equal
        /// by target and method.
        /// </summary>
        private void ListBox_Unloaded(object sender, RoutedEventArgs e)
        {
            this.ContextMenuOpening -= new ContextMenuEventHandler(ListBoxControl_ContextMenuOpening);
            this.MouseLeftButtonDown -= new MouseButtonEventHandler(ListBoxControl_MouseLeftButtonDown);
            this.MouseDoubleClick -= new MouseButtonEventHandler(ListBoxControl_MouseDoubleClick);
        }
        #endregion

        #region PROPERTY

        public static readonly DependencyProperty CanDragDropProperty = DependencyProperty.Register("CanDragDrop", typeof(bool), typeof(ListBoxControl), new PropertyMetadata(false));
        /// <summary>
        /// 리스트 박스 컨트롤에서 Drag Drop 가능 유무
        /// </summary>
        public bool CanDragDrop
        {
            get { return (bool)GetValue(CanDragDropProperty); }
            set { SetValue(CanDragDropProperty, value); }
        }

        /// <summary>
        /// Playback 컨텍스트 메뉴를 가시화 시킨다.
        /// </summary>
        public static readonly DependencyProperty PlaybackMenuVisibilityProperty = DependencyProperty.Register("PlaybackMenuVisibility", typeof(Visibility), typeof(ListBoxControl), new PropertyMetadata(Visibility.Collapsed));
        public Visibility PlaybackMenuVisibility
        {
            get { return (Visibility)GetValue(PlaybackMenuVisibilityProperty); }
            set { SetValue(PlaybackMenuVisibilityProperty, value); }
        }

        /// <summary>
        /// Download 컨텍스트 메뉴를 가시화 시킨다.
        /// </summary>
        public static readonly DependencyProperty DownloadMenuVisibilityProperty = DependencyProperty.Register("DownloadMenuVisibility", typeof(Visibility), typeof(ListBoxControl), new PropertyMetadata(Visibility.Collapsed));
        public Visibility DownloadMenuVisibility
        {
            get { return (Visibility)GetValue(DownloadMenuVisibilityProperty); }
            set { SetValue(DownloadMenuVisibilityProperty, value); }
        }

        /// <summary>
        /// Cart 컨텍스트 메뉴를 가시화 시킨다.
        /// </summary>
        public static readonly DependencyProperty CartMenuVisibilityProperty = DependencyProperty.Register("CartMenuVisibility", typeof(Visibility), typeof(ListBoxControl), new PropertyMetadata(Visibility.Collapsed));
        public Visibility CartMenuVisibility
        {
            get { return (Visibility)GetValue(CartMenuVisibilityProperty); }
            set { SetValue(CartMenuVisibilityProperty, value); }
        }

        /// <summary>
        /// Scrap 컨텍스트 메뉴를 가시화 시킨다.
        /// </summary>
        public static readonly DependencyProperty ScrapMenuVisibilityProperty = DependencyProperty.Register("ScrapMenuVisibility", typeof(Visibility), typeof(ListBoxControl), new PropertyMetadata(Visibility.Collapsed));
        public Visibility ScrapMenuVisibility
        {
            get { return (Visibility)GetValue(ScrapMenuVisibilityProperty); }
            set { SetValue(ScrapMenuVisibilityProperty, value); }
        }

        /// <summary>
        /// Only OnSelectionChanged sets this; the CLR wrapper has no setter.
        /// </summary>
        public static readonly DependencyProperty LastSelectedItemProperty = DependencyProperty.Register("LastSelectedItem", typeof(object), typeof(ListBoxControl), new PropertyMetadata(null));
        public object LastSelectedItem
        {
            get { return GetValue(LastSelectedItemProperty); }
        }

        #endregion

        #region OVERRIDE

        /// <summary>
        /// Every item container is a ListItemControl, whose mouse handling keeps an existing
        /// selection when an item is pressed.
        /// </summary>
        protected override System.Windows.DependencyObject GetContainerForItemOverride()
        {
            return new ListItemControl();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Example: selecting A gives A. Ctrl-clicking B leaves two selected with B added,
            // giving B. Ctrl-clicking B again leaves one selected, giving A. Removing one of
            // several items with nothing added, or clearing the selection, leaves the last value
            // in place.
            if (SelectedItems.Count == 1)
            {
                this.SetValue(LastSelectedItemProperty, SelectedItems[0]);
            }
            else if (e.AddedItems.Count > 0)
            {
                this.SetValue(LastSelectedItemProperty, e.AddedItems[e.AddedItems.Count - 1]);
            }
        }

        #endregion

        #region EVENT

        /// <summary>
        /// Context Menu를 표시한다. (Playback, Download, Cart, Scrap)
        /// </summary>
        private void ListBoxControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The menu is cancelled when nothing is selected or when none of the four flags is
            // Visible; Hidden counts the same as Collapsed.
            if (this.SelectedIndex == -1 ||
                    (PlaybackMenuVisibility != Visibility.Visible &&
                    DownloadMenuVisibility != Visibility.Visible &&
                    CartMenuVisibility != Visibility.Visible &&
                    ScrapMenuVisibility != Visibility.Visible))
            {
                e.Handled = true;
            }
        }

        private void ListBoxControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the left Ctrl and Shift keys are checked; a click with either one held is left
            // to the ListBox's own multi-select handling.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.LeftShift)) return;
            // A click that hits no ListBoxItem clears the selection, but only in Multiple or
            // Extended mode; in Single mode the selection stays.
            if (GetListBoxItemByPosition(sender as UIElement) == null && SelectionMode!=SelectionMode.Single)
                UnselectAll();
        }

        private void ListBoxControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton == MouseButtonState.Pressed) return;
            // The direct cast throws InvalidCastException if the selected item is not an
            // XmlElement. Only elements named Song are played, with the selected item passed as
            // the command parameter.
            System.Xml.XmlElement selectedItem = (System.Xml.XmlElement)((ListBox)sender).SelectedItem;
            if (selectedItem != null && selectedItem.Name == "Song")
            {
                StoreUITemplate.PlaybackCommand.Execute(((ListBox)sender).SelectedItem, null);
            }
        }

        #endregion

        #region METHOD

        private ListBoxItem GetListBoxItemByPosition(UIElement parent)
        {
            // Hit-tests at the mouse position relative to the list, then climbs visual parents
            // until it finds a ListBoxItem. The walk ends with null at the root or at any parent
            // that is not a FrameworkElement.
            HitTestResult result = VisualTreeHelper.HitTest(parent, Mouse.GetPosition(parent));
            FrameworkElement eleHit = null;
            if (result == null)
                return null;
            else
                eleHit = result.VisualHit as FrameworkElement;

            while (eleHit != null && !(eleHit is ListBoxItem))
            {
                eleHit = VisualTreeHelper.GetParent(eleHit) as FrameworkElement;
            }

            return (eleHit is ListBoxItem) ? eleHit as ListBoxItem : null;
        }
        #endregion
    }
}
