/*
 * Extends ListView with a bindable IsShowingContextMenu flag that two Closed handlers clear when a
 * context menu closes, unless IsShowingOtherContextMenu reports another menu still showing or a
 * skip-once flag is set. The handlers are protected, so subclasses can attach them to menus; on
 * acting, each removes ContextMenu_Closed from the closing menu and resets its matching has-set
 * flag.
 */
using System.Windows.Controls;
using System.Windows;

namespace Kies.UI.Controls
{
    public class KeepFocusStyleRegardlessContextMenuListView : ListView
    {
        /// <summary>
        /// Defaults to false; as a dependency property it can drive styles and bindings, unlike
        /// IsShowingOtherContextMenu, which is a plain field with no change notification.
        /// </summary>
        public static DependencyProperty IsShowingContextMenuProperty = DependencyProperty.Register("IsShowingContextMenu", typeof(bool), typeof(KeepFocusStyleRegardlessContextMenuListView), new UIPropertyMetadata(false));

        private bool _isShowingOtherContextMenu = false;

        /// <summary>
        /// Protected so derived classes can set them; while a skip flag is true its handler changes
        /// nothing, the flag itself included, since no code here clears it.
        /// </summary>
        protected bool skipHeaderContextMenuClosedEventHandlerOnce = false;
        protected bool hasSetHeaderContextMenuClosedEventHandler = false;

        protected bool skipContextMenuClosedEventHandlerOnce = false;
        protected bool hasSetContextMenuClosedEventHandler = false;

        public bool IsShowingContextMenu
        {
            get { return (bool)GetValue(IsShowingContextMenuProperty); }
            set { SetValue(IsShowingContextMenuProperty, value); }
        }

        public bool IsShowingOtherContextMenu
        {
            get { return _isShowingOtherContextMenu; }
            set { _isShowingOtherContextMenu = value; }
        }

        protected void OnHeaderContextMenuClosed(object sender, RoutedEventArgs e)
        {
            // Acts only when the flag is already true and no skip is pending; a sender that is not
            // a ContextMenu is ignored.
            if (this.IsShowingContextMenu && this.skipHeaderContextMenuClosedEventHandlerOnce == false)
            {
                ContextMenu menu = sender as ContextMenu;

                if (menu != null)
                {
                    if (!this.IsShowingOtherContextMenu)
                    {
                        IsShowingContextMenu = false;
                    }

                    menu.Closed -= new RoutedEventHandler(this.ContextMenu_Closed);
                    hasSetHeaderContextMenuClosedEventHandler = false;
                }
            }
        }

        protected void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;

            if (menu != null)
            {
                // Same rule as the header handler, except the sender's type is checked before the
                // flags.
                if (this.IsShowingContextMenu && this.skipContextMenuClosedEventHandlerOnce == false)
                {
                    if (!this.IsShowingOtherContextMenu)
                    {
                        IsShowingContextMenu = false;
                    }

                    menu.Closed -= new RoutedEventHandler(this.ContextMenu_Closed);
                    hasSetContextMenuClosedEventHandler = false;
                }
            }
        }
    }
}
