/*
 * Links each controller to one ListBox through a static dictionary of Link objects. Setting the
 * attached property unhooks the old controller, then hooks the new one to a fresh Link, which
 * turns each controller event into the matching ListBox call. Because the dictionary is keyed by
 * controller, a controller drives one list box at a time. Setting it on a second list box moves it
 * there.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Kies.MVVM
{
    public delegate void ScrollToViewEventHandler(object sender, object item);

    public delegate void SelectAllEventHandler(object sender);

    public delegate void UnSelectAllEventHandler(object sender);

    /// <summary>
    /// A view model that asks its list box to scroll to an item, or to select or unselect all.
    /// </summary>
    public interface IListBoxController
    {
        event ScrollToViewEventHandler ScrollToView;
        event SelectAllEventHandler SelectAll;
        event UnSelectAllEventHandler UnSelectAll;
    }

    /// <summary>
    /// Joins a ListBox to its IListBoxController through the attached ListBoxController property,
    /// and carries the controller's requests to the list box until RemoveListBoxController.
    /// </summary>
    public static class ListBoxAttatch
    {
        /// <summary>
        /// A static dictionary, so each hooked controller and its list box stay reachable until
        /// RemoveListBoxController drops the entry.
        /// </summary>
        private static readonly Dictionary<IListBoxController, Link> _links = new Dictionary<IListBoxController, Link>();

        public static readonly DependencyProperty ListBoxControllerProperty =
            DependencyProperty.RegisterAttached("ListBoxController", typeof(IListBoxController), typeof(ListBoxAttatch),
                new PropertyMetadata(null, OnListBoxControllerChanged));

        public static IListBoxController GetListBoxController(DependencyObject obj)
        {
            return (IListBoxController)obj.GetValue(ListBoxControllerProperty);
        }

        public static void SetListBoxController(DependencyObject obj, IListBoxController value)
        {
            obj.SetValue(ListBoxControllerProperty, value);
        }

        /// <summary>
        /// Unhooks the three handlers of the stored Link and forgets it; a null or unknown
        /// controller does nothing.
        /// </summary>
        public static void RemoveListBoxController(IListBoxController controller)
        {
            Link link;
            if (controller == null || !_links.TryGetValue(controller, out link))
                return;

            controller.ScrollToView -= link.OnScrollToView;
            controller.SelectAll -= link.OnSelectAll;
            controller.UnSelectAll -= link.OnUnSelectAll;
            _links.Remove(controller);
        }

        private static void OnListBoxControllerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Set on anything but a ListBox, the value is stored but nothing is hooked.
            ListBox listBox = d as ListBox;
            if (listBox == null)
                return;

            RemoveListBoxController(e.OldValue as IListBoxController);

            IListBoxController controller = e.NewValue as IListBoxController;
            if (controller == null)
                return;

            // Removing first keeps a controller from being hooked twice; if it was linked to
            // another list box, that link is dropped, so only the newest list box gets its
            // requests.
            RemoveListBoxController(controller);
            Link link = new Link(listBox);
            controller.ScrollToView += link.OnScrollToView;
            controller.SelectAll += link.OnSelectAll;
            controller.UnSelectAll += link.OnUnSelectAll;
            _links[controller] = link;
        }

        /// <summary>
        /// One Link is made per hooking, and the same instance's methods are removed later, so the
        /// -= calls match the += calls.
        /// </summary>
        private class Link
        {
            private readonly ListBox _listBox;

            public Link(ListBox listBox)
            {
                _listBox = listBox;
            }

            public void OnScrollToView(object sender, object item)
            {
                _listBox.ScrollIntoView(item);
            }

            public void OnSelectAll(object sender)
            {
                // ListBox.SelectAll throws in Single mode, so there the request is ignored.
                if (_listBox.SelectionMode != SelectionMode.Single)
                    _listBox.SelectAll();
            }

            public void OnUnSelectAll(object sender)
            {
                _listBox.UnselectAll();
            }
        }
    }
}
