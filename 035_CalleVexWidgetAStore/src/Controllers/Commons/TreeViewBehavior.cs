/*
 * Binds an ICommand to a TreeView's SelectedItemChanged event through an attached property
 * registered as "SelectedItemChanged". It follows the same pattern as the menu behavior: the
 * handler is subscribed on the first non-null value and removed when the value returns to null.
 * The command receives the TreeView, not the newly selected item, so the selection must be read
 * from the control. Any target other than a TreeView throws InvalidOperationException.
 */
namespace CalleVex.Widget.AStore.Controllers.Commons {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class TreeViewBehavior {
        public static DependencyProperty SelectedItemProperty =
            DependencyProperty.RegisterAttached("SelectedItemChanged", typeof(ICommand), typeof(TreeViewBehavior),
            new UIPropertyMetadata(SelectedItemChanged));

        /// <summary>
        /// There is no matching getter; the value is read back directly through GetValue in
        /// SelectionChanged.
        /// </summary>
        public static void SetSelectedItemChanged(DependencyObject target, ICommand value) {
            target.SetValue(TreeViewBehavior.SelectedItemProperty, value);
        }

        private static void SelectedItemChanged(DependencyObject target, DependencyPropertyChangedEventArgs e) {
            TreeView item = target as TreeView;
            if (item == null) {
                throw new InvalidOperationException("This behavior can be attached to TreeView item only.");
            }

            // Replacing a command with another one does not re-subscribe, because the handler
            // looks up the current value each time.
            if (e.NewValue != null && e.OldValue == null) {
                item.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(SelectionChanged);
            } else if (e.NewValue == null && e.OldValue != null) {
                item.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(SelectionChanged);
            }
        }

        private static void SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
            UIElement ele = (UIElement)sender;
            ICommand command = (ICommand)ele.GetValue(TreeViewBehavior.SelectedItemProperty);
            command.Execute(ele);
        }
    }
}
