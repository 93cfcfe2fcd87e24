/*
 * Provides a base tree row that adds a nesting depth computed on first use and a Click event with
 * direct routing. It also adds an IsSelectedStatus dependency property kept apart from
 * TreeViewItem.IsSelected, and a plain IsClickedByUser flag. Its children are created as
 * TreeListViewItem too. The static constructor sets the default style key to TreeViewItem, so rows
 * take TreeViewItem's default style.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


namespace Kies.UI.Controls
{
    public class TreeListViewItem : TreeViewItem
    {
        /// <summary>
        /// Event that occurs when item clicked
        /// </summary>
        public static readonly RoutedEvent ClickEvent;

        /// <summary>
        /// -1 marks the depth as not yet computed; any other value is cached and returned as is.
        /// </summary>
        private int _Level = -1;

        /// <summary>
        /// Item level
        /// </summary>
        public int Level
        {
            get
            {
                // Computed on first read. A row owned by a TreeListViewItem is one level deeper
                // than its owner; any other owner, or none, gives 0. For example, a root row is 0,
                // its child 1 and its grandchild 2. The cache is never cleared, so a row read
                // before it is attached, or moved later, keeps its first value.
                if (_Level == -1)
                {
                    TreeListViewItem parent = ItemsControlFromItemContainer(this) as TreeListViewItem;
                    _Level = (parent != null) ? parent.Level + 1 : 0;
                }
                return _Level;
            }
        }

        /// <summary>
        /// Occurs when the item clicked
        /// </summary>
        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        static TreeListViewItem()
        {
            // Direct routing means only handlers attached to this very item receive Click; it does
            // not bubble up to the tree.
            ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(TreeListViewItem));
            IsSelectedStatusProperty = DependencyProperty.Register("IsSelectedStatus", typeof(bool), typeof(TreeListViewItem), new PropertyMetadata(false));
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListViewItem), new FrameworkPropertyMetadata(typeof(TreeViewItem)));
        }

        public TreeListViewItem()
        {
        }


        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }

        public static readonly DependencyProperty IsSelectedStatusProperty;
        public bool IsSelectedStatus
        {
            get { return (bool)GetValue(IsSelectedStatusProperty); }
            set { SetValue(IsSelectedStatusProperty, value); }
        }

        // 사용자에 의한 행위애 대한 구분자.
        // Mouse Click 에 의한 개체 선택 및 속성 창 Show
        private bool _IsClicked = false;
        /// <summary>
        /// BindableSupport.No tells designers not to offer it as a binding target; it is a
        /// field-backed property with no change notification.
        /// </summary>
        [System.ComponentModel.Bindable(System.ComponentModel.BindableSupport.No)]
        public bool IsClickedByUser
        {
            set { _IsClicked = value;  }
            get { return _IsClicked; }
        }
    }

}
